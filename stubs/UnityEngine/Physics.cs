// Stand-in for the Unity engine: box colliders, the character controller and rays.
namespace UnityEngine
{
    // A collider is an axis-aligned box around its object's position.
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual Vector3 Size => Vector3.one;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Size => size;
    }

    // The ground is the plane y = 0.
    public class CharacterController : Collider
    {
        public bool isGrounded;
        internal override Vector3 Size => new Vector3(1f, 2f, 1f);

        public void Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            isGrounded = p.y < 0f;
            if (isGrounded) p.y = 0f;
            transform.position = p;
        }
    }

    // There is no scene geometry, so no ray hits anything.
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, LayerMask layerMask)
        {
            hitInfo = default;
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => false;
    }

    public struct RaycastHit { public Vector3 point; }

    public struct LayerMask { }
}

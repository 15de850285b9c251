// Stand-in for the Unity engine: objects, components and the scene they live in.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        static bool IsNull(Object o) => o is null || o.destroyed;
        public override string ToString() => name;

        public static GameObject Instantiate(GameObject original) => Host.Clone(original);
        public static void Destroy(Object obj, float t = 0f) => Host.Destroy(obj, t);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Host.objects.Add(this);
            AddComponent<Transform>();
        }

        public GameObject gameObject => this;
        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component c)
        {
            c.gameObject = this;
            c.name = name;
            // A RectTransform takes the place of the object's Transform.
            if (c is Transform t)
            {
                if (transform != null)
                {
                    t.position = transform.position; t.rotation = transform.rotation; t.parent = transform.parent;
                    components.Remove(transform); Host.components.Remove(transform);
                }
                transform = t;
            }
            components.Add(c);
            Host.Register(c);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return null;
        }

        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws; as in
        /// Unity, inactive objects are left out.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.FindAll(o => o.activeSelf && o.tag == tag).ToArray();
        // Finds inactive objects too, so that the host can show them.
        public static GameObject Find(string name) => Host.objects.Find(o => o.name == name);

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour) Host.Call(c, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        /// <summary>
        /// Unlike Unity, whose default search passes over inactive objects, this search ignores
        /// activeSelf. It finds children by scanning every object for a matching parent.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            foreach (GameObject o in Host.objects)
                if (found == null && o.transform.parent == transform) found = o.transform.GetComponentInChildren<T>();
            return found;
        }

        public T GetComponentInParent<T>() where T : Component
        {
            T found = GetComponent<T>();
            return found == null && transform.parent != null ? transform.parent.GetComponentInParent<T>() : found;
        }

        internal bool awake, started;
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
    }

    // Positions are world positions.
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
    }

    public class RectTransform : Transform { }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int frame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}

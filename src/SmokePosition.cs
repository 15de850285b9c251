using UnityEngine;

public class SmokePosition : MonoBehaviour
{
    public GameObject Target; //объект за которым следует клуб дама камня
    public Vector3 offset; //смещение клуба дыма by x, y, z

    // Update is called once per frame
    void Update()
    {
        // The offset is applied along the target's own axes, so the smoke keeps its place as the
        // target turns. For example, (0, 1, 2) puts it 1 unit up and 2 ahead.
        transform.position = Target.transform.position + Target.transform.forward * offset.z + Target.transform.up * offset.y + Target.transform.right * offset.x; //конвертируем смещения в радиусов относительно игрока
    }
}

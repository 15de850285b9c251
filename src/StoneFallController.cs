using UnityEngine;

/// <summary>
/// After PlayEvent, spawns Quantity stones, one every InstantTimer seconds.
/// </summary>
public class StoneFallController : MonoBehaviour
{
    public GameObject _prefab;

    public int Quantity = 20; //количество инстанцирований
    private int InstantQuantity; //рабочее число, уменьшается автоматически
    public float InstantTimer = 1f; //время инстанцирования
    private float currentTime;

    public float RadiusMin = 10f; //минимальная дистанция спавна предмета
    public float RadiusMax = 30f; //максимальная дистанция
    private Vector3 InstantOffset;

    private void Start()
    {
        // Starting at Quantity keeps the spawner idle until PlayEvent.
        InstantQuantity = Quantity; //при запуске рабочее число равняется стандартному числу
    }

    // Update is called once per frame
    void Update()
    {
        Timers();

        if (Input.GetKeyDown(KeyCode.P)) //для проверки запуск абилки
        {
            PlayEvent();
        }
    }

    private void Timers()
    {
        if (InstantQuantity < Quantity) //пока не исчернпаем запас инстанцирования
        {
            // If currentTime is already zero or less, the first stone appears on the same frame as
            // the event.
            if (currentTime > 0)
            {
                currentTime -= Time.deltaTime;
            }

            else
            {
                GameObject instance = Instantiate(_prefab); //храним в скобках префаб
                                                            //размер радиуса инстанцирования от 10 до 30
                InstantOffset.x = Random.Range(-RadiusMax, RadiusMax); //вдаёт рандомное значение в пределах радиусов, минус чтобы вписывать и в плюс и минус
                InstantOffset.z = Random.Range(-RadiusMax, RadiusMax); //вдаёт рандомное значение в пределах радиусов
                // ClampMagnitude limits the offset to RadiusMin, so no stone appears farther than
                // RadiusMin from this object.
                instance.transform.position = transform.position + Vector3.ClampMagnitude(InstantOffset, RadiusMin); //указываем в какой точке должен инстаниццировать камни, Vector3.ClampMagnitude - ограничиваем расстояние (мин)

                InstantQuantity += 1; //каждое инстанцирование наращиваем на 0 + 1
                currentTime = InstantTimer; //текущее время становится равно времени инстанцирования
            }
        }
    }

    public void PlayEvent()
    {
        // Calling this during a run starts the full count over.
        InstantQuantity = 0;
    }
}

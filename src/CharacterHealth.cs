using UnityEngine;

public class CharacterHealth : MonoBehaviour
{
    public int MaxHealth; // максимальное значение хп
    public int CurrentHealth; //текущее значение хп

    private void OnTriggerEnter(Collider other)
    {
        //если тег "Сердце" и текущее хп меньше максимального
        if (other.CompareTag("Health") && CurrentHealth < MaxHealth)
        {
            HealthCure(other.GetComponent<HealthElement>().HealthPoints); //бонус взятый по скрипту от лица в сердце
            // The pickup is destroyed even when HealthCure ignores it because health is 0.
            Destroy(other.gameObject); //уничтожаем лут
        }
    }

    //метод хилки
    private void HealthCure(int hp)
    {
        // Healing is ignored at 0 HP, so a pickup cannot bring the character back.
        if (CurrentHealth > 0) // если теккущее хп больше 0
        {
            HealthControl(hp); //при пополении здоровья общее хп + входящее хп
        }
    }

    //метод урона
    public void Dammage(int dammage)
    {
        // Damage at 0 HP is ignored, so health reaches 0 only once and DeathRegistry is called
        // once.
        if (CurrentHealth > 0)
        {
            HealthControl(-dammage); // вычитаем доходящее хп
        }
    }

    //общая логика
    private void HealthControl(int num)
    {
        CurrentHealth += num; //к текущему здоровью прибавляем либо плюс либо минус ( если лечение - плюс, урон - минус)
        // With a maximum of 100, 90 + 25 gives 100 and 10 - 30 gives 0.
        CurrentHealth = Mathf.Clamp(CurrentHealth, 0, MaxHealth);// обхявление вне класса, текущее здоровье будет равняться от 0 до макс значения

        if (CurrentHealth == 0)
        {
            GetComponent<Movement>().DeathRegistry(true); //если текущее поинты = 0, вызываем анимацию смерти по скрипту движения 
        }
    }
}

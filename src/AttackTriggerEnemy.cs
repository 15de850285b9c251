using UnityEngine;

public class AttackTriggerEnemy : MonoBehaviour
{
   public int Dammage;

    //метод при входе в триггер
    private void OnTriggerEnter(Collider other)
    {
        //если тег "Игрок"
        if (other.CompareTag("Player"))
        {
            // Any object tagged Player has to carry CharacterHealth.
            other.GetComponent<CharacterHealth>().Dammage(Dammage); //урон взятый по скрипту от лица в неком обхекте
        }

        // The trigger is destroyed on any contact, not only with the player, so it hurts at most
        // once.
        Destroy(gameObject); //уничтожение
    }
}

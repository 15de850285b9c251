using UnityEngine;

public class AttackTriggerPlayer : MonoBehaviour
{
    public int Dammage;
    public int swordLevel;
    public GameObject Player;

    //метод при входе в триггер
    private void OnTriggerEnter(Collider other)
    {
        //если тег "Враг"
        if (other.CompareTag("Enemy"))
        {
            // Any object tagged Enemy has to carry EnemyHealth. The sword level and the attacker
            // are passed along with the damage.
            other.GetComponent<EnemyHealth>().Dammage(Dammage, swordLevel, Player); //урон взятый по скрипту от лица в неком обхекте
        }

        // The trigger is destroyed on any contact, so one swing hits at most one target.
        Destroy(gameObject); //уничтожение
    }
}

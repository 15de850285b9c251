using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    public int EnemyLevel; //уровень меча, нужный чтобы ранить врага
    public int Health; //текущее значение хп
    public bool Death; //враг мёртв

    //метод урона
    public void Dammage(int dammage, int swordLevel, GameObject player)
    {
        // A sword below EnemyLevel does no damage, and a dead enemy takes none.
        if (Health > 0 && swordLevel >= EnemyLevel)
        {
            Health -= dammage;

            if (Health <= 0)
            {
                Health = 0;
                Death = true;
            }
        }
    }
}

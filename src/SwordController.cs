using UnityEngine;

/// <summary>
/// The sword the player holds. Movement reads it for combos, lock machines and damage.
/// </summary>
public class SwordController : MonoBehaviour
{
    public bool SwordInHand; //меч в руке
    public int SwordLevel; //уровень меча
    public int Dammage; //урон меча
}

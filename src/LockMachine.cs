using UnityEngine;

/// <summary>
/// A machine the player opens with E when the sword level equals RequiredLevel.
/// </summary>
public class LockMachine : MonoBehaviour
{
    public enum Tupe { horizontal, vertical }

    public Tupe _tupe; //тип механизма, выбирает анимацию открытия
    public int RequiredLevel; //требуемый уровень меча
    public Transform PositionPoint; //точка, где стоит игрок
    public bool Status; //открыт или нет
}

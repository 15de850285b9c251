using UnityEngine;

/// <summary>
/// Holds only a value; Scene sets 25 for the heart.
/// </summary>
public class HealthElement : MonoBehaviour
{
    public int HealthPoints; //сколько хп лечит сердце
}

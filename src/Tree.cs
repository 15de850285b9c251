using UnityEngine;

/// <summary>
/// Use hides the tree and its collider and plays the effect. After Timer seconds Update shows them
/// again.
/// </summary>
public class Tree : MonoBehaviour
{
    public GameObject TreeObject; //объект дерева
    public BoxCollider _collider; //обьект коллайдера дерева
    public ParticleSystem Effect; //эффект падения веток
    public float Timer; //начальный отсчёт для восстановления
    public float Totaltimer; //конечный отсчёт для восстановления
    private bool Regen; //регенерация дерева

    private void Update()
    {
        if (Regen == true)
        {
            // The countdown runs only while Regen is set, and deltaTime makes Timer a number of
            // seconds.
            if (Totaltimer > 0) //если полный таймер больше 0 (пока он не ноль, обратный отсчёт будет происходить)
            { 
                Totaltimer -= 1 * Time.deltaTime; //обратный отсчёт
            }
            else //иначе
            {
                // если текущий таймер будет меньше 0 (то есть таймер закончится (0, < 0))
                TreeObject.SetActive(true); //дерево активно
                _collider.enabled = true; //коллайдер данного дерева активен
                Totaltimer = Timer; //текущий таймер будет равен начальному
                Regen = false; //регенерация неактивна
            }
        }
    }

    //метод использования
    public void Use()
    {
        Effect.Play(); //эффект воспроизводится

        TreeObject.SetActive(false); //дерево неактивно
        _collider.enabled = false; //коллайдер данного дерева неактивен

        // Calling Use during regrowth restarts the full countdown.
        Totaltimer = Timer; // текущий таймер будет равен начальному
        Regen = true; //регенерация включена
    }
}

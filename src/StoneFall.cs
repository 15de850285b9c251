using UnityEngine;

public class StoneFall : MonoBehaviour
{
    public ParticleSystem[]particles; //эффекты камня
    public AudioSource[]audioSource; //звуки камня

    //анимация камня
    public void AnimationParticles()
    {
        foreach (var item in particles)
        {
            item.Play(); //для каждого эффекта воспроизводится эффект
        }

        // A random pitch from 0.8 to 1.2 keeps repeated stones from sounding the same. Index 0 is
        // used here and index 1 in FallSound, so the array needs at least two sources.
        audioSource[0].pitch = Random.Range(0.8f, 1.2f); //высота взрыва, рандомное воспроизведение, диапазон на +-
        audioSource[0].Play(); // сразу воспроизводим звук

        // The delay lets the particles and sound play before the object goes.
        Destroy(gameObject, 3f); //удаляем объект через 3 секунды
    }

    //звук падения камня
    public void FallSound()
    {
        audioSource[1].pitch = Random.Range(0.8f, 1.2f); //высота звука, рандомное воспроизведение, диапазон на +-
        audioSource[1].Play();
    }
}

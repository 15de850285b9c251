using UnityEngine;
using UnityEngine.UI;

public class DialogController : MonoBehaviour
{
    public static DialogController instance; //ссылка на этот скрипт
    public Image Speaker; //портрет говорящего
    public Sprite DefaultSprite; //спрайт по умолчанию

    /// <summary>
    /// The instance is set in Awake so that LitterEffect can read it in its Start.
    /// </summary>
    private void Awake()
    { instance = this; }

    //сброс спрайта говорящего
    public void ResetSprite()
    { Speaker.sprite = DefaultSprite; }
}

using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Typewriter dialog box. SetText reveals a string one character every letterAppearTime seconds.
/// Space either shows the rest at once or, once all of it is shown, hides the box and ends the
/// dialog.
/// Runs after Movement, so the Space that closes the box does not also make the player jump.
/// </summary>
[DefaultExecutionOrder(100)]
public class LitterEffect : MonoBehaviour
{
    private DialogController dialogController; //скрипт диалога
    public float letterAppearTime = 0.1f; //время появления символов
    public Movement characterMovement; //скрипт управления персонажем
    public static LitterEffect instance; //ссылка на этот скрипт
    public Text text; //компонент текста
    public GameObject infoText; //текст продолжения
    private string originalText; //текст диалога
    private string displayedText = ""; //текст отображения
    public AudioSource _audio; //источник звука
    public int letterIndex; //индекс символа
    public float TimeToInvisible = 1; //время перед исчезновением окна текста
    public Color Visible; //цвет видимого окна текста
    public Color Invisible; //цвет невидимого окна текста

    /// <summary>
    /// The instance is set in Awake so that other scripts can read it in their Start.
    /// </summary>
    private void Awake()
    { instance = this; } //получает ссылка на скрипт из этого обхекта

    // Start is called before the first frame update
    void Start()
    { dialogController = DialogController.instance; } //сопоставляем ссылку на скрипт диалога с функцией из этого скрипта

    // Update is called once per frame
    public void Update()
    {
        // originalText stays null until the first SetText, so Space does nothing before any dialog
        // has been given.
        if (Input.GetKeyDown(KeyCode.Space) && originalText != null) //если нажимается кнопка "Пробел" и текст не пустой
        {
             // letterIndex reaches the full length only after the reveal finishes or is skipped,
             // so this press closes the box.
             if (letterIndex == originalText.Length) //если индекс равен длине текста
            {
                GetComponent<Image>().color = Invisible; //задаём невидимый цвет боксу
                text.text = ""; //текст заменяем на пустой 
                infoText.SetActive(false); //убираем текст продолжения
                // SetText sets this flag and only this branch clears it.
                characterMovement.DialogWindowOpen = false; //завершаем диалог
                if (dialogController != null) //если ссылка на скрипт диалога существует
                    dialogController.ResetSprite(); //активируем сброс спрайта говорящего
            }
            else //иначе
            {
                StartCoroutine(AppearLetters()); //запускаем метод по ссылке
                // The coroutine just started has already run to its first yield. Setting the full
                // length here makes it and any earlier reveal leave their loops on the next step
                // and show the continue text.
                letterIndex = originalText.Length; //задаём длину оригинального текста индексу
                text.text = originalText; // задаём тексту объекта оригинальный текст
            }
        }
    }

    //метод по передаче текста
    public void SetText(string newtext)
    {
        text.text = ""; //текст пустой
        // AppearLetters only appends to displayedText, so it has to be cleared here.
        displayedText = ""; // задаём тексту пустоту
        letterIndex = 0; //задаём индексу 0
        originalText = newtext; //отображаемый текст равняется текст диалога
        StartCoroutine(AppearLetters()); //запускаем метод появления
        GetComponent<Image>().color = Visible; //задаём видимый цвет боксу

        characterMovement.DialogWindowOpen = true; //открываем диалог
    }

    //посимвольное появление текста
    private IEnumerator AppearLetters()
    {
        text.text = ""; //текст пустой
        letterIndex = 0; //индекс 0
        while (letterIndex < originalText.Length) //создание цикла пока индекс не будет равен длине текста
        {
            displayedText += originalText[letterIndex]; //прибавляем индесу текст
            text.text = displayedText; //меняем объекту текст 
            letterIndex++; //служит повтором, счётчик
            _audio.Play(); //появление буквы - воспроизведение звука
            // With the default 0.1 s, a 40-character line takes about 4 seconds.
            yield return new WaitForSeconds(letterAppearTime); //ожидание перед прорисовкой новой буквы
        } 

        // This holds after a full reveal and after a skip, since a skip sets letterIndex to the
        // length.
        if (letterIndex == originalText.Length) //если индекс равен длине текста
        {
            infoText.SetActive(true); //появление текста продолжения
        }
    }
}

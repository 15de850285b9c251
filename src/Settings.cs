using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Settings menu with paged windows, display options, mixer volumes and two mouse speeds, all kept
/// in PlayerPrefs between sessions.
/// </summary>
public class Settings : MonoBehaviour
{
    private SettingWindow settingWindow;
    public static Settings instance;
    public GameObject[] Windows;
    private int windowNum;
    public Text[] ButtonText;
    public string[] NameButtons;

    [Space]
    public Dropdown ResolutionsDroper;
    public Dropdown QualityDroper;
    public Toggle FullscreenToggle;
    private Resolution[] resolutions;

    [Space]
    public AudioMixer MainMixer;
    public Slider MainValue;
    public Slider MusicValue;
    public Slider EffectValue;
    public Slider VoiceValue;

    [Space]
    public Slider MainMouseForce;
    public Slider FocusMouseForce;

    public float _mainValue;
    public float _musicValue;
    public float _effectValue;
    public float _voiceValue;

    public float _mainSpeed;
    public float _focusSpeed;
    private const float _multiplier = 20f;

    /// <summary>
    /// Listeners are added before Start runs LoadSettings. When LoadSettings changes a slider
    /// value, the listener fires and the loaded volume reaches the mixer.
    /// </summary>
    private void Awake()
    {
        MainValue.onValueChanged.AddListener(MainValSlider);
        MusicValue.onValueChanged.AddListener(MusicValSlider);
        EffectValue.onValueChanged.AddListener(EffectValSlider);
        VoiceValue.onValueChanged.AddListener(VoiceValSlider);

        MainMouseForce.onValueChanged.AddListener(MainMouseSpeedSlider);
        FocusMouseForce.onValueChanged.AddListener(FocusMouseSpeedSlider);

        settingWindow = transform.GetComponentInParent<SettingWindow>();
    }

    private void Start()
    {
        // instance stays null for other scripts until this Start has run.
        instance = this;

        ResolutionsDroper.ClearOptions();
        List<string> options = new List<string>(); // создаём опции разрешения, в который мы отправляем информацию по разрешению

        // The same width and height can appear several times, once per refresh rate.
        resolutions = Screen.resolutions; // получаем массив возможных разрешений

        int currentResolutionIndex = 0; //номер текущего фактического разрешения
        for (int i = 0; i < resolutions.Length; i++) //для создания опций, для выбора разрешения в опциях
        {
            string option = resolutions[i].width + "x" + resolutions[i].height + " " + resolutions[i].refreshRate + "Hz"; // формируем информацию в опции
            options.Add(option); // создаём опцию

            // Only width and height are compared, so the last entry of the current size is chosen
            // whatever its refresh rate.
            if (resolutions[i].width == Screen.currentResolution.width && resolutions[i].height == Screen.currentResolution.height) // сравниваем ширину, передавая текущую ширину
            { currentResolutionIndex = i;} // запоминаем номер текущего разрешения
        }

        ResolutionsDroper.AddOptions(options); //добавляем в список
        ResolutionsDroper.RefreshShownValue(); //обновляем значение

        // The options must exist before loading, since the saved resolution is an index into this
        // list.
        LoadSettings(currentResolutionIndex);

        SetWindow(windowNum); SetButtonName();
    }

    //фулскрин и размер окна
    public void SetFullscreen(bool isFullscreen)
    { Screen.fullScreen = isFullscreen; } // устанавливаем полноэкранный вариант игры

    public void SetReslution(int resolutionIndex)
    {
        Resolution resolution = resolutions[resolutionIndex]; // по номеру запускаем массив разрешений
        // The current fullscreen mode is kept.
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen); //устанавливает разрешение с шириной, высотой и режимом заполнения
    }

    //дропидаун качество
    public void SetQuality(int qualityIndex)
    {
        QualitySettings.SetQualityLevel(qualityIndex); // установка качества и защелкиваем номер с дропидауна
    }

    //логика передачи настроек
    public void SaveSettinds()
    {
        PlayerPrefs.SetInt("QualitySettinggPreference", QualityDroper.value); // получаем номер из дропидауна
        PlayerPrefs.SetInt("ResolutoinPreference", ResolutionsDroper.value);
        // Fullscreen is stored as 0 or 1.
        PlayerPrefs.SetInt("FullscreenPreference", System.Convert.ToInt32(Screen.fullScreen));

        // Volumes are stored in decibels, not as slider positions.
        PlayerPrefs.SetFloat("MainVol", _mainValue);
        PlayerPrefs.SetFloat("MusicVol", _musicValue);
        PlayerPrefs.SetFloat("EffectVol", _effectValue);
        PlayerPrefs.SetFloat("VoiceVol", _voiceValue);

        PlayerPrefs.SetFloat("MainMouseSpeed", _mainSpeed);
        PlayerPrefs.SetFloat("FocusMouseSpeed", _focusSpeed);
    }

    public void LoadSettings(int currentResolutionIndex) // передаём текущее разрешение, которое мы записали выше (чтобы сделать начальные настройки)
    {
        if (PlayerPrefs.HasKey("QualitySettinggPreference")) // если есть сохранения
        { QualityDroper.value = PlayerPrefs.GetInt("QualitySettinggPreference"); } // указываем в созданном экземпляре dropdown (он помещён в этом же классе) значение по номеру (по ключу сохранения), как только он будет запущен, активируется событие записи значения, которое мы указали выше
        else
        { QualityDroper.value = 3; } //если нет, то качество на 3 пункте

        if (PlayerPrefs.HasKey("ResolutoinPreference"))
        { ResolutionsDroper.value = PlayerPrefs.GetInt("ResolutoinPreference"); }
        else
        { ResolutionsDroper.value = currentResolutionIndex; }

        if (PlayerPrefs.HasKey("FullscreenPreference"))
        { Screen.fullScreen = System.Convert.ToBoolean(PlayerPrefs.GetInt("FullscreenPreference")); }
        else
        { Screen.fullScreen = true; }
        // Screen.fullScreen changes only at the end of the frame, so the toggle takes the loaded value.
        FullscreenToggle.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("FullscreenPreference", 1));

        if (PlayerPrefs.HasKey("MainVol"))
        { _mainValue = PlayerPrefs.GetFloat("MainVol", Mathf.Log10(MainValue.value) * _multiplier); } // если ключ был записан с названием, то в дефолтном значении будет таким
        else
        { _mainValue = Mathf.Log10(MainValue.value) * _multiplier; }
        
        if (PlayerPrefs.HasKey("MusicVol"))
        { _musicValue = PlayerPrefs.GetFloat("MusicVol", Mathf.Log10(MusicValue.value) * _multiplier); }
        else
        { _musicValue = Mathf.Log10(MusicValue.value) * _multiplier; }

        if (PlayerPrefs.HasKey("EffectVol"))
        { _effectValue = PlayerPrefs.GetFloat("EffectVol", Mathf.Log10(EffectValue.value) * _multiplier); }
        else
        { _effectValue = Mathf.Log10(EffectValue.value) * _multiplier; }

        if (PlayerPrefs.HasKey("VoiceVol"))
        { _voiceValue = PlayerPrefs.GetFloat("VoiceVol", Mathf.Log10(VoiceValue.value) * _multiplier); }
        else
        { _voiceValue = Mathf.Log10(VoiceValue.value) * _multiplier; }

        if (PlayerPrefs.HasKey("MainMouseSpeed"))
        { _mainSpeed = PlayerPrefs.GetFloat("MainMouseSpeed"); }
        else { _mainSpeed = 0.5f; }

        if(PlayerPrefs.HasKey("FocusMouseSpeed"))
        {_focusSpeed = PlayerPrefs.GetFloat("FocusMouseSpeed"); }
        else { _focusSpeed = 0.5f; }

        // Decibels are turned back into a position as 10 to the power dB/20, so -6 dB gives about
        // 0.5 and 0 dB gives 1.
        MainValue.value = Mathf.Pow(10, _mainValue / _multiplier);
        MusicValue.value = Mathf.Pow(10, _musicValue / _multiplier); 
        EffectValue.value = Mathf.Pow(10, _effectValue / _multiplier); 
        VoiceValue.value = Mathf.Pow(10, _voiceValue / _multiplier);

        // Both mouse speeds default to 0.5.
        MainMouseForce.value = _mainSpeed;
        FocusMouseForce.value = _focusSpeed;
    }

    //логика смены окна
    private void SetWindow(int _num) //логика смены окна в зависимости от переданной числа
    {
        for (int i = 0; i < Windows.Length; i++) 
        {
            if (i == _num)
                Windows[i].SetActive(true); //переданное число будет соответствовать активированному окну
            else
                Windows[i].SetActive(false); //остальные окна будут неактивны
        }
    }

    //работа кнопок для смены
    public void SelectWindow(int _num)
    {
        // The step is added and the index wraps at both ends. With 3 windows, 2 + 1 gives 0 and 0
        // - 1 gives 2.
        windowNum += _num;

        if (windowNum < 0)
        {
            windowNum = Windows.Length - 1;
        }

        if (windowNum >= Windows.Length)
        {
            windowNum = 0;
        }

        SetWindow(windowNum); //передаём windownum в SetWIndow
        SetButtonName(); 
    }

    //логика смены текста кнопок для смены
    private void SetButtonName() //логика смены текста кнопок
    {
        for (int i = 0; i < ButtonText.Length; i++) // цикл проходит по всем текстам кнопок, каждый цикл записывает текст в ButtonText
        {

            // Button i shows the name of the window i places after the current one, wrapping past
            // the end. With 3 windows and windowNum 2, button 1 shows NameButtons[0].
            int buttonNum = i + windowNum; // Левая и правая кнопка вертят циферки по окнам

            if (buttonNum < 0)
            {
                windowNum = buttonNum + Windows.Length + 1;
            } 

            if (buttonNum > Windows.Length - 1)
            {
                buttonNum -= Windows.Length;
            }

            ButtonText[i].text = NameButtons[buttonNum]; //Текст кнопки равен тексту по буттон нум, передаём буттон нум в циферку окна
        }
    }

    //работа ползунков
    private void MainValSlider(float value) //десибеллы (по логарифму чтобы ровнее воспринималоось ухом), умножение приводит в нужный диапазон (чтобы получить -80 и 20), в окне две переммены: микшер, текст в тегах = название переменной слайдера
    { _mainValue = Mathf.Log10(value) * _multiplier; 
        // log10 of the slider times 20 gives decibels: 1 gives 0 dB, 0.1 gives -20 dB, 0.0001
        // gives -80 dB. The slider minimum has to stay above 0, because Log10(0) is negative
        // infinity. Each string has to match an exposed mixer parameter.
        MainMixer.SetFloat("MainVol", _mainValue);
    }

    private void MusicValSlider(float value)
    { _musicValue = Mathf.Log10(value) * _multiplier;
        MainMixer.SetFloat("MusicVol", _musicValue);
    }

    private void EffectValSlider(float value)
    { _effectValue = Mathf.Log10(value) * _multiplier;
        MainMixer.SetFloat("EffectVol", _effectValue);
    }

    private void VoiceValSlider(float value)
    { _voiceValue = Mathf.Log10(value) * _multiplier;
        MainMixer.SetFloat("VoiceVol", _voiceValue);
    }

    private void MainMouseSpeedSlider(float value)
    {
        // The value is only stored; SaveSettinds persists it, and other scripts can read the
        // public field.
        _mainSpeed = value;
    }

    private void FocusMouseSpeedSlider(float value)
    {
        _focusSpeed = value;
    }
}

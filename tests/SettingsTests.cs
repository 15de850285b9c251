using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : SceneTest
{
    // The menu as the editor has it, built before the player so that its instances exist when
    // Movement starts.
    static Settings Menu()
    {
        var menu = new GameObject("Menu");
        var window = menu.AddComponent<SettingWindow>();
        window.Windows = new[] { new GameObject("Window") };
        window.Windows[0].SetActive(false);
        var s = menu.AddComponent<Settings>();
        s.Windows = new[] { new GameObject("Screen"), new GameObject("Sound"), new GameObject("Mouse") };
        s.NameButtons = new[] { "Screen", "Sound", "Mouse" };
        s.ButtonText = new[] { Add<Text>("Left"), Add<Text>("Right") };
        s.ResolutionsDroper = Add<Dropdown>("Resolution");
        s.QualityDroper = Add<Dropdown>("Quality");
        s.QualityDroper.AddOptions(new List<string> { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" });
        s.FullscreenToggle = Add<Toggle>("Fullscreen");
        s.ResolutionsDroper.onValueChanged.AddListener(s.SetReslution);
        s.QualityDroper.onValueChanged.AddListener(s.SetQuality);
        s.FullscreenToggle.onValueChanged.AddListener(s.SetFullscreen);
        s.MainMixer = new AudioMixer();
        s.MainValue = Volume("MainVolume");
        s.MusicValue = Volume("MusicVolume");
        s.EffectValue = Volume("EffectVolume");
        s.VoiceValue = Volume("VoiceVolume");
        s.MainMouseForce = Add<Slider>("MouseSpeed");
        s.FocusMouseForce = Add<Slider>("FocusSpeed");
        return s;
    }

    static Slider Volume(string name)
    {
        var slider = Add<Slider>(name);
        slider.minValue = 0.0001f;
        slider.value = 1f;
        return slider;
    }

    static Slider[] Volumes(Settings s) => new[] { s.MainValue, s.MusicValue, s.EffectValue, s.VoiceValue };
    static readonly string[] Parameters = { "MainVol", "MusicVol", "EffectVol", "VoiceVol" };

    [Fact]
    public void EscapeOpensAndClosesTheMenuAndMovementFreezesWhileItIsOpen()
    {
        var window = Menu().GetComponent<SettingWindow>();
        var move = Player();
        Press(KeyCode.Escape);
        Assert.Equal(0, window.currentWindow);
        Assert.True(window.Windows[0].activeSelf);
        Input.SetAxis("HorizontalY", 1f);
        Run(0.2f);
        Assert.Equal(Vector3.zero, move.transform.position);

        Press(KeyCode.Escape);
        Assert.Equal(-1, window.currentWindow);
        Assert.False(window.Windows[0].activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        Run(0.2f);
        Assert.True(move.transform.position.z > 0.5f);
    }

    [Fact]
    public void PagesWrapAroundAndTheButtonsNameTheNextPages()
    {
        var s = Menu();
        Run(0.02f);
        Assert.Equal(new[] { true, false, false }, s.Windows.Select(w => w.activeSelf));
        Assert.Equal(new[] { "Screen", "Sound" }, s.ButtonText.Select(t => t.text));
        s.SelectWindow(1);
        s.SelectWindow(1);
        Assert.Equal(new[] { false, false, true }, s.Windows.Select(w => w.activeSelf));
        Assert.Equal(new[] { "Mouse", "Screen" }, s.ButtonText.Select(t => t.text));
        s.SelectWindow(1);
        Assert.True(s.Windows[0].activeSelf);
        s.SelectWindow(-1);
        Assert.True(s.Windows[2].activeSelf);
    }

    [Fact]
    public void TheDisplayOptionsListTheResolutionsAndSetResolutionQualityAndFullscreen()
    {
        var s = Menu();
        Run(0.02f);
        Assert.Equal(new[] { "1280x720 60Hz", "1920x1080 60Hz", "1920x1080 144Hz" }, s.ResolutionsDroper.options);
        Assert.Equal(2, s.ResolutionsDroper.value);
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.True(s.FullscreenToggle.isOn && Screen.fullScreen);

        s.ResolutionsDroper.value = 0;
        s.QualityDroper.value = 5;
        s.FullscreenToggle.isOn = false;
        Assert.Equal((1280, 720), (Screen.width, Screen.height));
        Assert.Equal(5, QualitySettings.GetQualityLevel());
        Assert.False(Screen.fullScreen);
    }

    [Fact]
    public void VolumeSlidersSetTheMixerInDecibelsAndTheMouseSpeedReachesTheCamera()
    {
        var s = Menu();
        var move = Player();
        Assert.All(Volumes(s), v => Assert.Equal(1f, v.value));
        Assert.Equal(0f, s._mainValue);
        Assert.Equal(0.5f, s.MainMouseForce.value);
        Assert.Equal(0.5f, s.FocusMouseForce.value);

        foreach (var (slider, parameter) in Volumes(s).Zip(Parameters))
        {
            slider.value = 0.1f;
            Assert.True(s.MainMixer.GetFloat(parameter, out float decibels));
            Near(-20f, decibels, 0.001f);
        }
        s.MainMouseForce.value = 0.8f;
        Input.SetAxis("Mouse X", 1f);
        Run(1f);
        Near(48f, move.CameraHolder.rotation.eulerAngles.y, 0.5f);
    }

    [Fact]
    public void SavedSettingsAreRestoredByAFreshMenu()
    {
        var s = Menu();
        Run(0.02f);
        s.ResolutionsDroper.value = 1;
        s.QualityDroper.value = 1;
        s.FullscreenToggle.isOn = false;
        float[] positions = { 0.1f, 0.2f, 0.5f, 0.8f };
        for (int i = 0; i < 4; i++) Volumes(s)[i].value = positions[i];
        s.MainMouseForce.value = 0.8f;
        s.FocusMouseForce.value = 0.3f;
        s.SaveSettinds();

        Host.Clear();
        QualitySettings.SetQualityLevel(0);
        Screen.fullScreen = true;
        s = Menu();
        Run(0.02f);
        Assert.Equal(1, s.ResolutionsDroper.value);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.False(s.FullscreenToggle.isOn || Screen.fullScreen);
        for (int i = 0; i < 4; i++)
        {
            Near(positions[i], Volumes(s)[i].value, 0.001f);
            Assert.True(s.MainMixer.GetFloat(Parameters[i], out float decibels));
            Near(20f * Mathf.Log10(positions[i]), decibels, 0.001f);
        }
        Near(0.8f, s.MainMouseForce.value, 0.001f);
        Near(0.3f, s.FocusMouseForce.value, 0.001f);
    }
}

/*
 * Builds the settings menu from Scene.Menu, sometimes alongside the player, and checks what its
 * controls do. The tests cover Escape opening the menu and freezing movement, and page switching
 * that wraps around. They also cover display options reaching Screen and QualitySettings, volume
 * sliders writing decibels to the mixer, and mouse speed reaching the camera. The last test saves
 * the settings, rebuilds the menu and checks that every value comes back. Most controls are driven
 * by assigning their value properties, which fire the onValueChanged listeners the menu wires up.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : SceneTest
{
    /// <summary>
    /// The order of this array must match Parameters index for index; the Zip and indexed loops
    /// below pair them by position.
    /// </summary>
    static Slider[] Volumes(Settings s) => new[] { s.MainValue, s.MusicValue, s.EffectValue, s.VoiceValue };
    static readonly string[] Parameters = { "MainVol", "MusicVol", "EffectVol", "VoiceVol" };

    [Fact]
    public void EscapeOpensAndClosesTheMenuAndMovementFreezesWhileItIsOpen()
    {
        var window = Scene.Menu().GetComponent<SettingWindow>();
        var move = Player();
        // With a menu present, Escape opens page 0 instead of locking the cursor. Forward input
        // held for 10 frames must leave the player at zero.
        Press(KeyCode.Escape);
        Assert.Equal(0, window.currentWindow);
        Assert.True(window.Windows[0].activeSelf);
        Input.SetAxis("HorizontalY", 1f);
        Run(0.2f);
        Assert.Equal(Vector3.zero, move.transform.position);

        // Closing sets currentWindow to -1 and locks and hides the cursor. Movement then resumes,
        // carrying the player past 0.5 in 0.2 s.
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
        var s = Scene.Menu();
        Run(0.02f);
        Assert.Equal(new[] { true, false, false }, s.Windows.Select(w => w.activeSelf));
        Assert.Equal(new[] { "Screen", "Sound" }, s.ButtonText.Select(t => t.text));
        // Two steps forward from page 0 reach page 2, and one more wraps back to 0. A step back
        // from 0 wraps to page 2. The two labels name the other two pages, so "Mouse" is page 0,
        // "Screen" page 1 and "Sound" page 2.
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
        var s = Scene.Menu();
        Run(0.02f);
        Assert.Equal(new[] { "1280x720 60Hz", "1920x1080 60Hz", "1920x1080 144Hz" }, s.ResolutionsDroper.options);
        // The dropdown starts on the last of the three listed resolutions, and quality starts at
        // 3.
        Assert.Equal(2, s.ResolutionsDroper.value);
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.True(s.FullscreenToggle.isOn && Screen.fullScreen);

        // Each assignment fires the control's listener, which applies the resolution, the quality
        // level or the windowed mode at once.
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
        var s = Scene.Menu();
        var move = Player();
        Assert.All(Volumes(s), v => Assert.Equal(1f, v.value));
        // A slider at 1 corresponds to 0 dB.
        Assert.Equal(0f, s._mainValue);
        Assert.Equal(0.5f, s.MainMouseForce.value);
        Assert.Equal(0.5f, s.FocusMouseForce.value);

        foreach (var (slider, parameter) in Volumes(s).Zip(Parameters))
        {
            // 20·log10(0.1) = -20, so a slider at 0.1 must write -20 dB to its own mixer
            // parameter.
            slider.value = 0.1f;
            Assert.True(s.MainMixer.GetFloat(parameter, out float decibels));
            Near(-20f, decibels, 0.001f);
        }
        s.MainMouseForce.value = 0.8f;
        Input.SetAxis("Mouse X", 1f);
        Run(1f);
        // Mouse force 0.8 yields 48 degrees, which is 0.8 times the 60 degrees the player tests
        // get with no menu in the scene.
        Near(48f, move.CameraHolder.rotation.eulerAngles.y, 0.5f);
    }

    [Fact]
    public void SavedSettingsAreRestoredByAFreshMenu()
    {
        var s = Scene.Menu();
        Run(0.02f);
        s.ResolutionsDroper.value = 1;
        s.QualityDroper.value = 1;
        s.FullscreenToggle.isOn = false;
        float[] positions = { 0.1f, 0.2f, 0.5f, 0.8f };
        for (int i = 0; i < 4; i++) Volumes(s)[i].value = positions[i];
        s.MainMouseForce.value = 0.8f;
        s.FocusMouseForce.value = 0.3f;
        s.SaveSettinds();

        // Host.Clear empties the scene, while PlayerPrefs is cleared only by the base constructor.
        // Quality and fullscreen are reset first, so each restored value must come from what
        // SaveSettinds stored.
        Host.Clear();
        QualitySettings.SetQualityLevel(0);
        Screen.fullScreen = true;
        s = Scene.Menu();
        Run(0.02f);
        Assert.Equal(1, s.ResolutionsDroper.value);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.False(s.FullscreenToggle.isOn || Screen.fullScreen);
        for (int i = 0; i < 4; i++)
        {
            Near(positions[i], Volumes(s)[i].value, 0.001f);
            Assert.True(s.MainMixer.GetFloat(Parameters[i], out float decibels));
            // 0.5, for example, must come back as 20·log10(0.5), about -6.02 dB.
            Near(20f * Mathf.Log10(positions[i]), decibels, 0.001f);
        }
        Near(0.8f, s.MainMouseForce.value, 0.001f);
        Near(0.3f, s.FocusMouseForce.value, 0.001f);
    }
}

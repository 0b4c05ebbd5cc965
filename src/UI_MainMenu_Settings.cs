/*
 * Settings window that binds three volume sliders to MainManager.Instance.Settings. OnEnable
 * copies the stored values into the sliders each time the window is shown, and each slider
 * callback writes its new value straight back. The window also shows the application version and
 * opens the credits window.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_MainMenu_Settings : WindowBase
{
    public Slider SfxSlider;
    public Slider MusicSlider;
    public Slider DialogSlider;
    public Text VersionText;
    public CreditsWindow Credits;

    private void OnEnable()
    {
        this.VersionText.text = Application.version + " ﻪﺨﺴﻧ";
        this.SfxSlider.value = MainManager.Instance.Settings.SfxV;
        this.MusicSlider.value = MainManager.Instance.Settings.MusicV;
        this.DialogSlider.value = MainManager.Instance.Settings.DialogV;
    }

    public void OnClickCredits()
    {
        this.Credits.Activate();
    }

    public void OnChangeSfxSlider(float s)
    {
        MainManager.Instance.Settings.SfxV = s;
    }

    public void OnChangeMusicSlider(float s)
    {
        MainManager.Instance.Settings.MusicV = s;
    }

    public void OnChangeDialogSlider(float s)
    {
        MainManager.Instance.Settings.DialogV = s;
    }

    public void OnCloseClick()
    {
        this.Deactive();
    }
}

/*
 * Main options menu. The sound and music toggles mirror the mute flags of SFXManager and
 * BGMManager. The other buttons open the notification, language, support, FAQ and credits windows,
 * or the localized privacy link. Player stats are saved whenever the window hides.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class OptionsWindow : Window
{
    #region UI Stuff
    public Toggle MusicToggle;
    public Toggle SoundToggle;
    #endregion

    #region Local Vars
    LocalizedString privacyURL;
    #endregion

    #region Window Stuff
    public override void Show()
    {
        base.Show();

        // A toggle is on when its audio is not muted, so the handlers below invert the value again
        // when they write Mute.
        SoundToggle.isOn = !SFXManager.Instance.Mute;
        MusicToggle.isOn = !BGMManager.Instance.Mute;

        SoundToggle.onValueChanged.AddListener(OnSoundToggleChanged);
        MusicToggle.onValueChanged.AddListener(OnMusicToggleChanged);

        // Holds a localization key rather than an address. OnPrivacyPolicyButtonPressed opens the
        // localized Text as the URL.
        privacyURL = "TutorialText01Link";
    }

    protected override void OnHide()
    {
        base.OnHide();
        PlayerStats.SaveData();
    }

    private void OnSoundToggleChanged(bool value)
    {
        SFXManager.Instance.Mute = !value;
    }

    private void OnMusicToggleChanged(bool value)
    {
        BGMManager.Instance.Mute = !value;
    }
    #endregion

    #region Window Stuff
    public override void OnBackButtonPressed()
    {
        base.OnBackButtonPressed();
        WindowManager.Instance.HideActiveWindow();
    }

    public void OnCloseButtonPressed()
    {
        WindowManager.Instance.HideActiveWindow();
    }

    public void OnNotificationButtonPressed()
    {
        WindowManager.Instance.ShowWindow<NotificationOptionWindow>();
    }

    public void OnLanguageButtonPressed()
    {
        WindowManager.Instance.ShowWindow<LanguageWindow>();
    }

    public void OnSupportButtonPressed()
    {
        // Records the support request with tracking before the support window opens.
        TrackingFlurry.Instance.CustomerSupportTriggered();
        WindowManager.Instance.ShowWindow<SupportWindow>();
    }

    public void OnFaqButtonPressed()
    {
        WindowManager.Instance.ShowWindow<FaqWindow>();
    }

    public void OnCreditsButtonPressed()
    {
        WindowManager.Instance.ShowWindow<CreditsWindow>();
    }

    public void OnPrivacyPolicyButtonPressed()
    {
        Application.OpenURL(privacyURL.Text);
    }
    #endregion
}

/*
 * Legal-terms window: accepting records acceptance, saves player data and closes the window, while
 * back quits the application.
 */
using UnityEngine;

public class LegalTerms : Window
{
    public LocalizedString privacyURL;

    public void Start()
    {
        // Replaces any value set in the inspector with this key on Start.
        privacyURL = "TutorialText01Link";
    }

    public void OpenPrivacyURL()
    {
        Application.OpenURL(privacyURL.Text);
    }

    public void OnButtonPressed()
    {
        TrackingFlurry.Instance.LegalTriggered();

        PlayerStats.Instance.HasAcceptedLegalTerms = true;
        PlayerStats.SaveData();
        WindowManager.Instance.HideActiveWindow();
    }

    public override void OnBackButtonPressed()
    {
        base.OnBackButtonPressed();
        Application.Quit();
    }
}

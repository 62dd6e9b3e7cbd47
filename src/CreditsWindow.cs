/*
 * Loads the credits and fills the box when shown, and starts its scrolling only once the show
 * transition has completed; back and close both hide the active window.
 */
using UnityEngine;

public class CreditsWindow : Window
{
    CreditsElementBox container;

    protected override void OnShow()
    {
        base.OnShow();
        var elements = CreditsIO.LoadAndParse();
        container = GetComponentInChildren<CreditsElementBox>();
        container.FillBox(elements);
    }

    protected override void OnShowComplete()
    {
        base.OnShowComplete();
        // Set here instead of in OnShow so the text does not scroll during the opening transition.
        container.TweenStarted = true;
    }

    public override void OnBackButtonPressed()
    {
        base.OnBackButtonPressed();
        WindowManager.Instance.HideActiveWindow();
    }

    public void OnCloseButtonPressed()
    {
        WindowManager.Instance.HideActiveWindow();
    }
}

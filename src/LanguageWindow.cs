/*
 * Lets the player choose a language by setting LocalizationManager.GlobalLanguage directly. The
 * back and close buttons just hide the window.
 */
using UnityEngine;

public partial class LanguageWindow : Window
{
    #region Methods and Functions
    public void OnLanguageButtonPressed(ELanguage lang)
    {
        LocalizationManager.GlobalLanguage = lang;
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
    #endregion
}

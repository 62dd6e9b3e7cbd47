/*
 * Edits three push-notification switches. OnShow copies the PushNotificationManager flags into the
 * toggles, and SaveChanges writes them back before hiding, but only when the back or close button
 * is used.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class NotificationOptionWindow : Window
{
    #region UI Stuff

    public Toggle inactivityToggle;
    public Toggle energyToggle;
    public Toggle cometToggle;

    #endregion

    #region Vars

    PushNotificationManager pushManager;

    #endregion

    protected override void OnShow()
    {
        base.OnShow();

        // Looked up again on each show. It must exist in the scene, because the lines below and
        // SaveChanges dereference it.
        pushManager = FindObjectOfType<PushNotificationManager>();

        inactivityToggle.isOn = pushManager.InactivityNotificationActivated;
        energyToggle.isOn = pushManager.EnergyNotificationActivated;
        cometToggle.isOn = pushManager.CometNotificationActivated;
    }

    #region Window Stuff
    public override void OnBackButtonPressed()
    {
        base.OnBackButtonPressed();

        SaveChanges();
        WindowManager.Instance.HideActiveWindow();
    }

    public void OnCloseButtonPressed()
    {
        SaveChanges();

        WindowManager.Instance.HideActiveWindow();
    }
    #endregion

    /// <summary>
    /// The assignments copy the toggle states straight across, with no comparison against the old
    /// values.
    /// </summary>
    private void SaveChanges()
    {
        pushManager.InactivityNotificationActivated = inactivityToggle.isOn;
        pushManager.EnergyNotificationActivated = energyToggle.isOn;
        pushManager.CometNotificationActivated = cometToggle.isOn;
    }
}

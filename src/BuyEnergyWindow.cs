/*
 * Shows a dialog that refills energy for hard currency. Showing it caches the localized timer
 * template, subscribes to energy changes to redraw the energy label and price, and draws the
 * countdown; hiding it removes that subscription. While it is open, Update redraws the countdown
 * about once a second. The price comes from the seconds still needed to reach full energy, so it
 * drops as energy regenerates.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BuyEnergyWindow : Window
{
    public Text Countdown, Energy, Costs;

    /// <summary>
    /// Seconds gathered since the last countdown redraw; reset to zero on each show.
    /// </summary>
    private float timer;
    private string stdTimerText;

    protected override void OnShow()
    {
        base.OnShow();
        timer = 0;
        stdTimerText = LocalizationManager.GetLocalizedText("RechargeEnergyTimer", LocalizationManager.GlobalLanguage);

        EnergyManager.Instance.OnEnergyChanged += UpdateEnergyAndCosts;
        UpdateEnergyAndCosts();

        UpdateCountdown();
    }

    public void Update()
    {
        timer += Time.deltaTime;
        if (timer > 1)
        {
            // Subtracting one instead of zeroing keeps the leftover fraction, so a frame at 1.02
            // leaves 0.02 and the redraws do not drift.
            timer -= 1;
            UpdateCountdown();
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        EnergyManager.Instance.OnEnergyChanged -= UpdateEnergyAndCosts;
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

    public void OnBuyButtonPressed()
    {
        // With nothing missing the window just closes and nothing is charged.
        if (EnergyManager.Instance.MissingEnergy == 0)
        {
            WindowManager.Instance.HideActiveWindow();
            return;
        }

        var costs = CalculateCostsForMissingEnergy();
        // In a debug build the refill goes ahead even when the player lacks the hard currency.
        if (ResourceManager.Instance.HasSufficientHardCurrency(costs) || Debug.isDebugBuild)
        {
            ResourceManager.Instance.DecreaseHardCurrency(costs);
            EnergyManager.Instance.RefillEnergyComplete();
            TrackingDNA.Instance.EnergyRecharge(costs);
            WindowManager.Instance.HideActiveWindow();
        }
        else
        {
            WindowManager.Instance.ShowWindow<DiamondShop>();
        }
    }

    private void UpdateEnergyAndCosts()
    {
        Costs.text = CalculateCostsForMissingEnergy().ToString();
        Energy.text = EnergyManager.Instance.Energy + "/" + EnergyManager.Instance.MaxValue;
    }

    private void UpdateCountdown()
    {
        if (EnergyManager.Instance.HasFullEnergy)
            Countdown.text = "00:00";
        else
        {
            var time = EnergyManager.Instance.SecondsToNextEnergy();
            var timeString = String.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
            // The template's [VAR_ENERGYTIMER] placeholder gets minutes and seconds padded to two
            // digits, so 2 minutes 5 seconds shows as "02:05".
            Countdown.text = stdTimerText.Replace("[VAR_ENERGYTIMER]", timeString);
        }
    }

    private int CalculateCostsForMissingEnergy()
    {
        // The int cast drops the fraction, so 90.7 seconds are priced as 90.
        var missingEnergySeconds = (int)EnergyManager.Instance.TimeToFullEnergy(false).TotalSeconds;
        var costs = ResourceConverter.EnergyInSecondsToHardCurrency(missingEnergySeconds);
        return costs;
    }
}

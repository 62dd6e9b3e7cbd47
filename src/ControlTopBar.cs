/*
 * Keeps the credit, diamond and energy labels current by subscribing to three change events in
 * Start, drawing each once right away and unsubscribing in OnDestroy. The plus buttons open the
 * energy or diamond shop only when no window is active. Back and options are passed on to the game
 * and window managers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ControlTopBar : MonoBehaviour
{
    public Text Credits;
    public Text Diamonds;
    public Text Energy;
    public Button BuyEnergyButton;

    public void Start()
    {
        EnergyManager.Instance.OnEnergyChanged += OnEnergyChanged;
        ResourceManager.Instance.OnHardCurrencyChanged += OnHardCurrencyChanged;
        ResourceManager.Instance.OnCreditsChanged += OnCreditsChanged;
        OnEnergyChanged();
        OnHardCurrencyChanged();
        OnCreditsChanged();
    }

    public void OnDestroy()
    {
        EnergyManager.Instance.OnEnergyChanged -= OnEnergyChanged;
        ResourceManager.Instance.OnHardCurrencyChanged -= OnHardCurrencyChanged;
        ResourceManager.Instance.OnCreditsChanged -= OnCreditsChanged;
    }

    void OnEnergyChanged()
    {
        Energy.text = String.Format("{0}/{1}", EnergyManager.Instance.Energy, EnergyManager.Instance.MaxValue);
        // The buy-energy button is hidden while energy is full.
        BuyEnergyButton.gameObject.SetActive(!EnergyManager.Instance.HasFullEnergy);
    }

    void OnHardCurrencyChanged()
    {
        Diamonds.text = ResourceManager.Instance.GetHardCurrency().ToUINumber();
    }

    void OnCreditsChanged()
    {
        Credits.text = ResourceManager.Instance.GetCredits().ToUINumber();
    }

    public void OnEnergyPlusPressed()
    {
        // Opens the energy window only when no other window is active, so it never stacks on top
        // of one.
        if (!WindowManager.Instance.HasActiveWindow)
            WindowManager.Instance.ShowWindow<BuyEnergyWindow>();
    }

    public void OnDiamondPlusPressed()
    {
        if (!WindowManager.Instance.HasActiveWindow)
            WindowManager.Instance.ShowWindow<DiamondShop>();
    }

    public void OnBackButtonPressed()
    {
        GameManager.Instance.GoBack();
    }

    public void OnOptionButtonPressed()
    {
        WindowManager.Instance.ShowWindow<OptionsWindow>();
    }
}

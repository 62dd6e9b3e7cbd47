/*
 * Runs the research panel like the item laboratory: it gathers the research cards at Awake and
 * refreshes them on show. It either unlocks a research at once or opens BuyResourcesWindow for the
 * shortfall, retrying the unlock after a successful purchase. A maxed research is refused before
 * any window opens, and raising the Energy research also refreshes the maximum energy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ResearchUI : BasePanel
{
    private Dictionary<EResearchType, Sprite> researchIcons; 

    SpaceStation SpaceStation;
    ResearchMiniInfo[] infoPanels;
    EResearchType researchToUpgrade;

    public override void Awake()
    {
        base.Awake();
        // Only cards active at Awake are found, since FindObjectsOfType skips inactive objects.
        infoPanels = FindObjectsOfType<ResearchMiniInfo>();
        this.SpaceStation = FindObjectOfType<SpaceStation>();
    }

    public void Update()
    {
        // Pressing Escape closes the active window, if any, and shows this panel again.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HideResearchDetailWindow();
        }
    }

    protected override void OnShow()
    {
        ActCosts();
    }

    public bool TryUnlockUpgrade(EResearchType type)
    {
        if (ResearchConfigManager.Instance.IsMaxed(type))
            return false;

        ResearchConfig upgradeToBuy = ResearchConfigManager.Instance.GetUpgrade(type);

        // Debug.isDebugBuild is true in the editor and in development builds, where every research
        // passes this check whether or not it is affordable.
        if (upgradeToBuy.CanBeAfforded() || Debug.isDebugBuild)
        {
            HideResearchDetailWindow();
            ResearchConfigManager.Instance.SetAsActivatedConfig(upgradeToBuy);
            SFXManager.Instance.PlaySound(SFXManager.Instance.FeatureBoughtSFX, 1f);
            upgradeToBuy.Afford();
            ActCosts();

            // Only the Energy research changes the maximum energy; other types skip this refresh.
            if (upgradeToBuy.Type == EResearchType.Energy)
                EnergyManager.Instance.RefreshMaxEnergy();

            return true;
        }

        // The type is stored for OnPurchaseComplete, whose event arguments carry no research type.
        researchToUpgrade = upgradeToBuy.Type;
        ShowBuyResourceWindow(upgradeToBuy);

        return false;
    }

    public void ActCosts()
    {
        foreach(ResearchMiniInfo info in infoPanels)
        {
            info.RefreshValues();            
        }
    }

    public void ShowBuyResourceWindow(UpgradeConfig upgradeToBuy)
    {
        BuyResourcesWindow window = WindowManager.Instance.ShowWindow<BuyResourcesWindow>();
        window.InitValues(upgradeToBuy);
        window.OnPurchaseComplete += OnPurchaseComplete;

        gameObject.SetActive(false);
        this.SpaceStation.InputActive = false;
    }

    public void HideBuyResourceWindow()
    {
        BuyResourcesWindow window = WindowManager.Instance.ActiveWindow as BuyResourcesWindow;
        window.OnPurchaseComplete -= OnPurchaseComplete;
        WindowManager.Instance.HideActiveWindow();
        gameObject.SetActive(true);

        this.SpaceStation.InputActive = true;
    }

    private void OnPurchaseComplete(object sender, bool success, int amountOfHardCurrency)
    {
        // A successful purchase retries the unlock, which closes any open window and reactivates
        // this panel through HideResearchDetailWindow.
        if (success && TryUnlockUpgrade(this.researchToUpgrade))
        {
            ResearchConfig purchased = ResearchConfigManager.Instance.GetUpgrade(this.researchToUpgrade);
        }
        // A cancel with no detail window below (opened from the cost row) shows this panel again.
        else if (!success && FindObjectOfType<ResearchDetailWindow>() == null)
        {
            gameObject.SetActive(true);
            this.SpaceStation.InputActive = true;
        }
    }

    public void ShowResearchDetailWindow(int index)
    {
        ResearchDetailWindow detail = WindowManager.Instance.ShowWindow<ResearchDetailWindow>();
        detail.InitValues(index);

        gameObject.SetActive(false);
        this.SpaceStation.InputActive = false;
    }

    public void HideResearchDetailWindow()
    {
        // The guard lets Escape and successful unlocks call this with no window open; the panel is
        // re-enabled either way.
        if (WindowManager.Instance.HasActiveWindow)
            WindowManager.Instance.HideActiveWindow();
        gameObject.SetActive(true);

        this.SpaceStation.InputActive = true;
    }
}

/*
 * Runs the item upgrade panel: it collects the upgrade cards at Awake and refreshes them whenever
 * it shows. Unlocking an affordable upgrade activates and charges it at once. Otherwise the panel
 * hides itself, blocks space station input and opens BuyResourcesWindow. A successful purchase
 * there calls back into TryUnlockUpgrade for the remembered type.
 */
using System;
using UnityEngine;

public class LaboratoryUI : BasePanel
{
    SpaceStation SpaceStation;
    ItemUpgradeMiniInfo[] infoPanels;
    EBlockType itemToUpgrade;
    public override void Awake()
    {
        base.Awake();
        // FindObjectsOfType returns only active objects, so cards inactive at this point are never
        // refreshed.
        infoPanels = FindObjectsOfType<ItemUpgradeMiniInfo>();
        this.SpaceStation = FindObjectOfType<SpaceStation>();
    }

    protected override void OnShow()
    {
        ActCosts();
    }

    public bool TryUnlockUpgrade(EBlockType type)
    {
        var upgradeToBuy = ItemConfigManager.Instance.GetUpgrade(type);

        if (upgradeToBuy.CanBeAfforded())
        {
            HideItemDetailWindow();
            ItemConfigManager.Instance.SetAsActivatedConfig(upgradeToBuy);
            SFXManager.Instance.PlaySound(SFXManager.Instance.FeatureBoughtSFX, 1f);
            // Costs are deducted after the config is activated, and the cards are refreshed last
            // so they show the next upgrade.
            upgradeToBuy.Afford();
            ActCosts();

            return true;
        }

        // The type is kept here because the purchase event carries none; OnPurchaseComplete
        // retries with it.
        itemToUpgrade = upgradeToBuy.Type;

        ShowBuyResourceWindow(upgradeToBuy);

        return false;
    }

    public void ActCosts()
    {
        foreach(ItemUpgradeMiniInfo info in infoPanels)
        {
            info.RefreshValues();            
        }
    }

    public void ShowBuyResourceWindow(ItemConfig upgradeToBuy)
    {
        BuyResourcesWindow window = WindowManager.Instance.ShowWindow<BuyResourcesWindow>();
        window.InitValues(upgradeToBuy);
        window.OnPurchaseComplete += OnPurchaseComplete;

        // The panel is switched off directly rather than slid away, and the station takes no input
        // until a matching Hide method re-enables both.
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
        if (success)
            TryUnlockUpgrade(itemToUpgrade);
    }

    public void ShowItemDetailWindow(int index)
    {
        UpgradeDetailWindow detail = WindowManager.Instance.ShowWindow<UpgradeDetailWindow>();
        detail.InitValues(index);

        gameObject.SetActive(false);
        this.SpaceStation.InputActive = false;

        TutorialManager.Instance.TryExecuteGameAction(EGameAction.ShowItemDetailWindow, new object[]{index});
    }

    public void HideItemDetailWindow()
    {
        gameObject.SetActive(true);

        this.SpaceStation.InputActive = true;
        WindowManager.Instance.HideActiveWindow();
    }
}

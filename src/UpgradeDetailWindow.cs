using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Detail page for one item type of the laboratory: its level, stats and the cost of the next
/// upgrade, which the upgrade button buys.
/// </summary>
public class UpgradeDetailWindow : Window
{
    public Text Level;
    public Text MinChainLength;
    public Text BonusDamage;
    public Text EffectArea;
    public GameObject UpgradeButton;
    public Text CostsCredits;
    public Text CostsIridium;
    public Text CostsPetroChemicals;
    public Text CostsMagnetites;
    public Text CostsNanoTubes;

    LaboratoryUI laboratoryUI;
    EBlockType itemType;

    /// <summary>
    /// index is the position in ItemConfigManager.ItemTypes (Water, Gold, Crystal, Minerals,
    /// Deuterium).
    /// </summary>
    public void InitValues(int index)
    {
        laboratoryUI = FindObjectOfType<LaboratoryUI>();
        itemType = ItemConfigManager.Instance.ItemTypes[index];

        var activeConfig = ItemConfigManager.Instance.GetActiveConfig(itemType);
        // Null at the last level: the upgrade button and the costs are hidden.
        var nextConfig = ItemConfigManager.Instance.GetUpgrade(itemType);

        Level.text = (activeConfig.Level + 1).ToString();
        MinChainLength.text = Stat(activeConfig.MinChainLength, nextConfig != null ? nextConfig.MinChainLength : activeConfig.MinChainLength);
        BonusDamage.text = Stat(activeConfig.BonusDamage, nextConfig != null ? nextConfig.BonusDamage : activeConfig.BonusDamage);
        EffectArea.text = Stat(activeConfig.EffectArea, nextConfig != null ? nextConfig.EffectArea : activeConfig.EffectArea);

        UpgradeButton.SetActive(nextConfig != null);
        Cost(CostsCredits, nextConfig != null ? nextConfig.CostsCredits : 0);
        Cost(CostsIridium, nextConfig != null ? nextConfig.CostsIridium : 0);
        Cost(CostsPetroChemicals, nextConfig != null ? nextConfig.CostsPetroChemicals : 0);
        Cost(CostsMagnetites, nextConfig != null ? nextConfig.CostsMagnetites : 0);
        Cost(CostsNanoTubes, nextConfig != null ? nextConfig.CostsNanoTubes : 0);
    }

    /// <summary>
    /// The current value, followed by the value after the upgrade when that differs.
    /// </summary>
    static string Stat(int current, int next)
    {
        return next != current ? current + " > " + next : current.ToString();
    }

    /// <summary>
    /// As in ItemUpgradeMiniInfo, the parent row of a zero cost is hidden.
    /// </summary>
    static void Cost(Text text, int amount)
    {
        text.text = amount.ToString();
        text.transform.parent.gameObject.SetActive(amount != 0);
    }

    /// <summary>
    /// On success LaboratoryUI closes this window; otherwise it opens the buy-resources window.
    /// </summary>
    public void UnlockUpgrade()
    {
        var upgrade = ItemConfigManager.Instance.GetUpgrade(itemType);
        if (upgrade != null && laboratoryUI.TryUnlockUpgrade(itemType))
        {
            TrackingDNA.Instance.UpgradeItem(itemType.ToString(), upgrade.Level, 0);
            TutorialManager.Instance.TryExecuteGameAction(EGameAction.ItemUnlock);
        }
    }

    public override void OnBackButtonPressed()
    {
        base.OnBackButtonPressed();
        laboratoryUI.HideItemDetailWindow();
    }

    public void OnCloseButtonPressed()
    {
        laboratoryUI.HideItemDetailWindow();
    }
}

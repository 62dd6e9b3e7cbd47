/*
 * Fills one item upgrade card from the ItemConfigManager. When GetUpgrade returns a next upgrade,
 * each cost is written out and only the nonzero ones stay visible. When it returns null, the
 * card's image switches to the matching full sprite and every cost row is hidden. The level label
 * always shows the active config's level plus one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemUpgradeMiniInfo : MonoBehaviour
{
    public EBlockType ItemType;
    public Text Headline;
    public Text Level;
    public Text CostsCredits;
    public Text CostsIridium;
    public Text CostsPetroChemicals;
    public Text CostsMagnetites;
    public Text CostsNanoTubes;
    public Image ImageContainer;

    public void RefreshValues()
    {
        var itemConfig = ItemConfigManager.Instance.GetUpgrade(ItemType);

        if (itemConfig != null)
        {
            this.CostsCredits.text = itemConfig.CostsCredits.ToString();
            this.CostsIridium.text = itemConfig.CostsIridium.ToString();
            this.CostsPetroChemicals.text = itemConfig.CostsPetroChemicals.ToString();
            this.CostsMagnetites.text = itemConfig.CostsMagnetites.ToString();
            this.CostsNanoTubes.text = itemConfig.CostsNanoTubes.ToString();
        }
        else
        {
            // Only these five block types have a full sprite; any other type keeps its current
            // image.
            switch (ItemType)
            {
                case EBlockType.Water:
                    ImageContainer.sprite = AssetHandler.Instance.ItemUpgradeFull_1;
                    break;
                case EBlockType.Gold:
                    ImageContainer.sprite = AssetHandler.Instance.ItemUpgradeFull_2;
                    break;
                case EBlockType.Crystal:
                    ImageContainer.sprite = AssetHandler.Instance.ItemUpgradeFull_3;
                    break;
                case EBlockType.Minerals:
                    ImageContainer.sprite = AssetHandler.Instance.ItemUpgradeFull_4;
                    break;
                case EBlockType.Deuterium:
                    ImageContainer.sprite = AssetHandler.Instance.ItemUpgradeFull_5;
                    break;
            }
        }

        // Each call toggles the parent of a cost text, so the whole row hides rather than just the
        // number; with no upgrade every row goes off.
        CostsCredits.transform.parent.gameObject.SetActive(itemConfig != null && itemConfig.CostsCredits != 0);
        CostsIridium.transform.parent.gameObject.SetActive(itemConfig != null && itemConfig.CostsIridium != 0);
        CostsPetroChemicals.transform.parent.gameObject.SetActive(itemConfig != null && itemConfig.CostsPetroChemicals != 0);
        CostsMagnetites.transform.parent.gameObject.SetActive(itemConfig != null && itemConfig.CostsMagnetites != 0);
        CostsNanoTubes.transform.parent.gameObject.SetActive(itemConfig != null && itemConfig.CostsNanoTubes != 0);

        var activeConfig = ItemConfigManager.Instance.GetActiveConfig(ItemType);
        // GetActiveConfig must return a config for this type; an active level of 0 is displayed as
        // level 1.
        Level.text = (activeConfig.Level + 1).ToString();
    }
}

/*
 * Fills one research card from the ResearchConfigManager and forwards its unlock button to the
 * ResearchUI found at Awake. With a next upgrade available, every cost is written and only the
 * nonzero ones stay visible. With none, the image switches to that research's full sprite and all
 * cost rows hide. The headline is the enum name, and the level label shows the active level plus
 * one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResearchMiniInfo : MonoBehaviour
{
    public EResearchType ResearchType;
    public Text Headline;
    public Text Level;
    public Text CostsCredits;
    public Text CostsIridium;
    public Text CostsPetroChemicals;
    public Text CostsMagnetites;
    public Text CostsNanoTubes;
    public Image ImageContainer;

    private ResearchUI researchUI;

    public void Awake()
    {
        // This takes the first active ResearchUI in the scene, and TryToUnlock relies on one being
        // present.
        researchUI = FindObjectOfType<ResearchUI>();
    }

    public void RefreshValues()
    {
        var researchConfig = ResearchConfigManager.Instance.GetUpgrade(ResearchType);

        if (researchConfig != null)
        {
            this.CostsCredits.text = researchConfig.CostsCredits.ToString();
            this.CostsIridium.text = researchConfig.CostsIridium.ToString();
            this.CostsPetroChemicals.text = researchConfig.CostsPetroChemicals.ToString();
            this.CostsMagnetites.text = researchConfig.CostsMagnetites.ToString();
            this.CostsNanoTubes.text = researchConfig.CostsNanoTubes.ToString();
        }
        else
        {
            // Research types outside these five keep whatever sprite the card already shows.
            switch (ResearchType)
            {
                case EResearchType.Energy:
                    ImageContainer.sprite = AssetHandler.Instance.ResearchSkillFull_1;
                    break;
                case EResearchType.Comet:
                    ImageContainer.sprite = AssetHandler.Instance.ResearchSkillFull_2;
                    break;
                case EResearchType.Mining:
                    ImageContainer.sprite = AssetHandler.Instance.ResearchSkillFull_3;
                    break;
                case EResearchType.Diamond:
                    ImageContainer.sprite = AssetHandler.Instance.ResearchSkillFull_4;
                    break;
                case EResearchType.Container:
                    ImageContainer.sprite = AssetHandler.Instance.ResearchSkillFull_5;
                    break;
            }    
        }

        // Each row is the cost text's parent, so the label and its icon hide together.
        CostsCredits.transform.parent.gameObject.SetActive(researchConfig != null && researchConfig.CostsCredits != 0);
        CostsIridium.transform.parent.gameObject.SetActive(researchConfig != null && researchConfig.CostsIridium != 0);
        CostsPetroChemicals.transform.parent.gameObject.SetActive(researchConfig != null && researchConfig.CostsPetroChemicals != 0);
        CostsMagnetites.transform.parent.gameObject.SetActive(researchConfig != null && researchConfig.CostsMagnetites != 0);
        CostsNanoTubes.transform.parent.gameObject.SetActive(researchConfig != null && researchConfig.CostsNanoTubes != 0);

        var activeConfig = ResearchConfigManager.Instance.GetActiveConfig(ResearchType);
        // The enum member name is the shown text, for example Mining, rather than a localized
        // string.
        Headline.text = ResearchType.ToString();
        Level.text = (activeConfig.Level + 1).ToString();
    }

    public void TryToUnlock()
    {
        // The bool result is ignored; ResearchUI itself opens the purchase window when the
        // research cannot be afforded.
        researchUI.TryUnlockUpgrade(ResearchType);
    }
}

/*
 * Detail page for one research type, paged by swipes or buttons across the unlocked types. Init
 * runs once, lazily from InitValues, to find ResearchUI, hook the swipe event and build the sprite
 * tables. InitValues reads the active, next, first and last configs and fills text IDs, icons, the
 * bar and the cost; a null next config means max level. UnlockUpgrade leaves the purchase to
 * ResearchUI and tracks the new level on success. Page steps wrap around and skip locked types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResearchDetailWindow : Window
{
    public Image ImageContainer;
    public LocalizedText Headline;
    public LocalizedText Description;
    public ItemStatsBar PropertyBar;
    public GameObject UpgradeButton;
    public Image HeadlineIcon;
    public Image BarIcon;
    public Text CostCredits;
    /// <summary>
    /// Index into researchTypes of the page shown.
    /// </summary>
    int currentPage;

    /// <summary>
    /// Keeps Init from adding the swipe handler or building the tables a second time.
    /// </summary>
    bool isInitialized = false;
    ResearchUI researchUI;

    Dictionary<EResearchType, Sprite> researchSprites;
    Dictionary<EResearchType, Dictionary<int, int>> previewIndexes;
    Dictionary<EResearchType, Sprite> previewImages;

    /// <summary>
    /// This order sets the page index and the numbers in the localization keys.
    /// </summary>
    private readonly EResearchType[] researchTypes = new EResearchType[] { EResearchType.Energy, EResearchType.Comet, EResearchType.Mining, EResearchType.Diamond, EResearchType.Container };

    public void Init()
    {
        if (isInitialized)
            return;
        isInitialized = true;

        researchUI = FindObjectOfType<ResearchUI>();
        // Added once; OnHide turns the SwipeWindow off but leaves this handler attached.
        GetComponent<SwipeWindow>().OnSwipeComplete += OnSwipeComplete;

        researchSprites = new Dictionary<EResearchType, Sprite>{
            { EResearchType.Energy, AssetHandler.Instance.ResearchSkillUnlock_1 },
            { EResearchType.Comet, AssetHandler.Instance.ResearchSkillUnlock_2 },
            { EResearchType.Mining, AssetHandler.Instance.ResearchSkillUnlock_3 },
            { EResearchType.Diamond, AssetHandler.Instance.ResearchSkillUnlock_4 },
            { EResearchType.Container, AssetHandler.Instance.ResearchSkillUnlock_5 } };
        previewImages = new Dictionary<EResearchType, Sprite>{
            { EResearchType.Energy, AssetHandler.Instance.ResearchPreview_1 },
            { EResearchType.Comet, AssetHandler.Instance.ResearchPreview_2 },
            { EResearchType.Mining, AssetHandler.Instance.ResearchPreview_3 },
            { EResearchType.Diamond, AssetHandler.Instance.ResearchPreview_4 },
            { EResearchType.Container, AssetHandler.Instance.ResearchPreview_5 } };
    }

    public override void OnBackButtonPressed()
    {
        base.OnBackButtonPressed();
        researchUI.HideResearchDetailWindow();
    }

    public void OnCloseButtonPressed()
    {
        researchUI.HideResearchDetailWindow();
    }

    public void InitValues(int index)
    {
        Init();

        currentPage = index;
        var type = researchTypes[index];
        var activeConfig = ResearchConfigManager.Instance.GetActiveConfig(type);
        var nextConfig = ResearchConfigManager.Instance.GetUpgrade(type);
        var firstConfig = ResearchConfigManager.Instance.GetFirstConfig(type);
        var lastConfig = ResearchConfigManager.Instance.GetLastConfig(type);

        // The index plus 7 gives description keys 07 to 11, so Mining at index 2 uses
        // "Department02Info09".
        Description.Identifier = string.Format("Department02Info{0:D2}", Array.IndexOf(researchTypes, type) + 7);//7-11
        HeadlineIcon.sprite = researchSprites[type];
        BarIcon.sprite = researchSprites[type];
        ImageContainer.sprite = previewImages[type];

        if (nextConfig == null)
        {
            // Max level: following the argument order of the other call, the bar shows value 1 in
            // a 0 to 1 range with no gain.
            PropertyBar.ShowValue(1f, 0f, 0f, 1f, false);
            Headline.Identifier = "DepartmentMaxlevel";
        }
        else
        {
            // Active 10 and next 15 give a gain of 5, drawn on the bar from the first to the last
            // level's value.
            var diff = nextConfig.Value1 - activeConfig.Value1;
            PropertyBar.ShowValue(activeConfig.Value1, diff, firstConfig.Value1, lastConfig.Value1, true);
            // The index plus 1 gives headline keys 01 to 05, so Energy uses "Department02Info01".
            Headline.Identifier = string.Format("Department02Info{0:D2}", Array.IndexOf(researchTypes, type) + 1);//1-5
        }

        // At max level the button is hidden and no cost is written.
        UpgradeButton.SetActive(nextConfig != null);
        if (nextConfig != null)
            CostCredits.text = nextConfig.CostsCredits.ToString();
    }

    public void UnlockUpgrade()
    {
        var type = researchTypes[currentPage];
        // The level tracked is the one bought, active after a successful unlock, as for items.
        if (researchUI.TryUnlockUpgrade(researchTypes[currentPage]))
        {
            var upgrade = ResearchConfigManager.Instance.GetActiveConfig(type);
            TrackingDNA.Instance.UpgradeResearch(type.ToString(), upgrade.Level, 0);
        }
    }

    void OnSwipeComplete(int swipeDirection)
    {
        // -1 goes to the next page; any other direction goes to the previous one.
        if (swipeDirection == -1)
            ShowNextPage();
        else
            ShowPrevPage();
    }

    public void ShowNextPage()
    {
        // The do-while moves at least once and wraps from the last index to 0; if only the current
        // type is unlocked, the loop comes back to it.
        do
        {
            currentPage++;
            if (currentPage >= researchTypes.Length)
                currentPage = 0;
        } while (!IsResearchUnlocked());
        InitValues(currentPage);
    }

    public void ShowPrevPage()
    {
        do
        {
            // Wraps from 0 to the last index, 4.
            currentPage--;
            if (currentPage < 0)
                currentPage = researchTypes.Length - 1;
        } while (!IsResearchUnlocked());
        InitValues(currentPage);
    }

    bool IsResearchUnlocked()
    {
        return UnlockManager.Instance.IsResearchUnlocked(researchTypes[currentPage]);
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Turns swiping off while the window is hidden.
        GetComponent<SwipeWindow>().enabled = false;
    }
}

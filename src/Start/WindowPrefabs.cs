/*
 * Builds the pop-up windows of the galaxy, station and splash scenes. Each builder asks the
 * SceneKit for a window of a given component type, adds its children at fixed screen coordinates,
 * and assigns the Texts, Images and Buttons the window component reads. Button clicks go straight
 * to that component's methods. Galaxy, Station and Legal are the entry points a scene calls.
 * Station's Options builder also makes the notification, language, support, FAQ and credits
 * windows. Some children are found by name or path at run time rather than by field, so several
 * object names must stay as written.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The window prefabs the WindowManagers open: each a centred panel (x 80..1000, y 310..1610 when
/// shown) with the children and fields its class reads, and its buttons wired to its methods.
/// </summary>
public static class WindowPrefabs
{
    /// <summary>
    /// Layout for the full-size window (x 80..1000, y 310..1610). Right and CloseY put the close
    /// button 50 px inside the top-right corner, Top puts the title 90 px under the top edge, and
    /// Bottom puts the lowest button row 110 px above the bottom edge.
    /// </summary>
    const float X = W / 2, Top = 1520, Right = 950, CloseY = 1560, Bottom = 420;

    /// <summary>
    /// A 90 px "X" at the full-size window's top-right corner. Smaller windows place their own
    /// close button instead.
    /// </summary>
    static Button Close(Window w, string name, UnityEngine.Events.UnityAction a)
    {
        return Cap(Btn(name, w.transform, Right, CloseY, 90, 90, a), "X");
    }

    public static void Galaxy(SceneKit k)
    {
        // Both Galaxy and Station build DiamondShop and BuyEnergy, so each of those scenes gets
        // its own copy of these windows.
        Pause(k); Result(k); OutOfMoves(k); BuyEnergy(k); DiamondShop(k); Rewards(k); Dialog(k);
        CometPause(k); CometResult(k);
    }

    public static void Station(SceneKit k)
    {
        ResearchDetail(k); UpgradeDetail(k); BuyResources(k); DiamondShop(k); BuyEnergy(k); Options(k);
    }

    public static void Legal(SceneKit k)
    {
        // The splash scene calls this before it builds its splash screen.
        var w = k.Window<LegalTerms>("LegalTerms");
        Loc("LegalTermsTitle", w.transform, X, Top, 800, 100, "LegalHeadline");
        Loc("LegalTermsText", w.transform, X, 1100, 800, 600, "LegalDescription");
        Cap(Btn("LegalPrivacyButton", w.transform, X, 640, 600, 110, w.OpenPrivacyURL), "OptionsPrivacy", true);
        Cap(Btn("LegalAcceptButton", w.transform, X, Bottom, 600, 130, w.OnButtonPressed), "LegalAccept", true);
    }

    public static void Dialog(SceneKit k)
    {
        // 900 x 800, centred like the others, covers y 560..1360, so the title at 1250 sits 110 px
        // under its top edge.
        var w = k.Window<DialogWindow>("DialogWindow", 900, 800);
        var t = w.transform;
        w.TitleTextfield = Loc("DialogTitle", t, X, 1250, 800, 100, "AttentionPanelHeadline");
        w.ContentTextfield = Loc("DialogContent", t, X, 1000, 800, 300, "AttentionPanelDescription");
        // Both dialog buttons are built with no action here, and their captions are separate
        // "Label" children exposed through the TextField fields.
        w.OkButton = Btn("DialogOkButton", t, 320, 680, 360, 110, null);
        w.OkButtonTextfield = Loc("Label", w.OkButton.transform, 320, 680, 360, 110, "AttentionPanelAccept");
        w.CancelButton = Btn("DialogCancelButton", t, 760, 680, 360, 110, null);
        w.CancelButtonTextfield = Loc("Label", w.CancelButton.transform, 760, 680, 360, 110, "AttentionPanelDeny");
    }

    /// <summary>Objective rows, health bar and cost text that OutOfMovesWindow finds by name and PauseWindow by path.</summary>
    static void Objectives(Transform t)
    {
        for (int i = 1; i <= 3; i++)
        {
            // The three rows sit at y 1380, 1240 and 1100.
            float y = 1380 - (i - 1) * 140;
            var b = UI("ResultScreen_ObjectiveBase_" + i, t, X, y, 800, 120);
            Img("ResultScreen_ObjectiveItem_" + i, b, 240, y, 100, 100);
            Txt("ResultScreen_ObjectiveText_" + i, b, X, y, 300, 100);
            Img("ResultScreen_ObjectiveHook_" + i, b, 840, y, 80, 80);
        }
        var bar = Img("ResultScreen_AsteroidHealthBar", t, X, 930, 800, 50).rectTransform;
        var health = Img("ResultScreen_AsteroidHealthBar_Health", bar, X, 930, 800, 50).rectTransform;
        // With the pivot on the left edge and the position at X - 400, the fill's left edge lines
        // up with the left edge of the 800-wide bar. A change in its width or x-scale then moves
        // only its right end.
        health.pivot = new Vector2(0f, 0.5f);
        health.position = new Vector3(X - 400, 930, 0);
    }

    static void Pause(SceneKit k)
    {
        var w = k.Window<PauseWindow>("PauseWindow");
        Objectives(w.transform);
        Cap(Btn("PauseContinueButton", w.transform, X, 740, 600, 110, w.OnContinuePressed), "Continue");
        var restart = Cap(Btn("PauseRestartButton", w.transform, X, 590, 600, 110, w.OnRestartButtonPressed), "Restart");
        // Cost labels in several windows share the name "ResultScreenButton_Text_Cost" and sit on
        // the right of their button.
        Txt("ResultScreenButton_Text_Cost", restart.transform, 820, 590, 100, 80);
        Cap(Btn("PauseEndLevelButton", w.transform, X, Bottom, 600, 110, w.OnEndLevelButtonPressed), "End level");
        Close(w, "PauseCloseButton", w.OnCloseButtonPressed);
    }

    static void OutOfMoves(SceneKit k)
    {
        var w = k.Window<OutOfMovesWindow>("OutOfMovesWindow");
        Objectives(w.transform);
        var more = Cap(Btn("OutOfMovesMoreButton", w.transform, X, 620, 600, 110, w.OnMoreMovesButtonPressed), "5 more moves");
        Txt("ResultScreenButton_Text_Cost", more.transform, 820, 620, 100, 80);
        Cap(Btn("OutOfMovesEndLevelButton", w.transform, X, Bottom, 600, 110, w.OnEndLevelButtonPressed), "End level");
        Close(w, "OutOfMovesCloseButton", w.OnCloseButtonPressed);
    }

    static void Result(SceneKit k)
    {
        var w = k.Window<ResultWindow>("ResultWindow");
        var t = w.transform;
        Loc("ResultScreenTitleText", t, X, Top, 800, 100, "ResultscreenWonTitle");
        Loc("ResultScreenBubbleText", UI("Dialogue", t, X, 1350, 800, 160), X, 1350, 800, 160, "ResultscreenWonBubbletext");
        var res = UI("ResultScreenResources", t, X, 1000, 800, 400);
        string[,] rows = { { "ResultScreenCredits", "ResultScreenCreditsText_1" }, { "ResultScreenResource", "ResultScreenResourceText" },
                           { "ResultScreenResourceDiamond", "ResultScreenDiamondText" }, { "ResultScreenResourceEnergy", "ResultScreenEnergyText" } };
        // Four rows at y 1150, 1050, 950 and 850. Each value starts at "0", and only the second
        // row's icon is kept as ResourceIcon.
        for (int i = 0; i < 4; i++)
        {
            float y = 1150 - i * 100;
            var row = UI(rows[i, 0], res, X, y, 800, 90);
            var icon = Img(rows[i, 0] + "Icon", row, 300, y, 80, 80);
            if (i == 1) w.ResourceIcon = icon;
            Txt(rows[i, 1], row, 600, y, 300, 90, "0");
        }
        // Both this button and Replay sit at (X, 600) and call OnFirstButtonPressed.
        Cap(Btn("NextLevelButton", t, X, 600, 600, 110, w.OnFirstButtonPressed), "Continue");
        var replay = Cap(Btn("ReplayButton", t, X, 600, 600, 110, w.OnFirstButtonPressed), "Replay");
        Txt("ResultScreenButton_Text_Cost", replay.transform, 820, 600, 100, 80);
        Cap(Btn("EndLevelButton", t, X, Bottom, 600, 110, w.OnSecondButtonPressed), "End level");
        Close(w, "ResultCloseButton", w.OnCloseButtonPressed);
    }

    static void BuyEnergy(SceneKit k)
    {
        // 900 tall, so the window spans y 510..1410, and the close button below at 1360 keeps the
        // usual 50 px inset.
        var w = k.Window<BuyEnergyWindow>("BuyEnergyWindow", 900, 900);
        Loc("BuyEnergyTitle", w.transform, X, 1300, 800, 100, "EnergyHeadline");
        w.Energy = Txt("BuyEnergyEnergy", w.transform, X, 1180, 600, 90);
        w.Countdown = Txt("BuyEnergyCountdown", w.transform, X, 1060, 800, 90);
        var buy = Cap(Btn("BuyEnergyBuyButton", w.transform, X, 750, 600, 120, w.OnBuyButtonPressed), "EnergyRefill", true);
        w.Costs = Txt("BuyEnergyCosts", buy.transform, 820, 750, 120, 90);
        Cap(Btn("BuyEnergyCloseButton", w.transform, Right, 1360, 90, 90, w.OnCloseButtonPressed), "X");
    }

    static void DiamondShop(SceneKit k)
    {
        var w = k.Window<DiamondShop>("DiamondShop");
        Loc("DiamondShopTitle", w.transform, X, Top, 800, 100, "ShopHeadline");
        var prices = new Text[5]; var amounts = new Text[5]; var rebates = new Text[5]; var titles = new Text[5];
        for (int i = 0; i < 5; i++)
        {
            // Packs are spaced 200 px apart at y 1340, 1140, 940, 740 and 540. The copy in pack
            // gives each lambda its own index, 0..4.
            float y = 1340 - i * 200;
            int pack = i;
            var b = Btn("BuyDiamonds_" + (i + 1), w.transform, X, y, 800, 170, () => w.OnClickBuyDiamonds(pack));
            titles[i] = Txt("DiamondTitle_" + (i + 1), b.transform, 250, y, 300, 80);
            amounts[i] = Txt("DiamondAmount_" + (i + 1), b.transform, 500, y, 200, 80);
            rebates[i] = Txt("DiamondRebate_" + (i + 1), b.transform, 650, y, 120, 80);
            prices[i] = Txt("DiamondPrice_" + (i + 1), b.transform, 820, y, 200, 80);
        }
        // The four arrays are indexed like the packs, so entry i of each belongs to button
        // BuyDiamonds_(i+1).
        w.TextDiamondPrices = prices; w.TextDiamondAmounts = amounts; w.TextDiamondRebateAmounts = rebates; w.TextDiamondTitles = titles;
        Close(w, "DiamondShopCloseButton", w.OnCloseButtonPressed);
    }

    static void Rewards(SceneKit k)
    {
        var unlock = k.Window<RewardUnlockWindow>("RewardUnlockWindow", 800, 900);
        // A decorative image with no field, built behind the 240 px unlock sprite at the same
        // centre.
        Img("Japanese Star", unlock.transform, X, 1050, 500, 500);
        unlock.UnlockSprite = Img("RewardUnlockSprite", unlock.transform, X, 1050, 240, 240);
        unlock.ItemUnlockedName = Loc("RewardUnlockName", unlock.transform, X, 720, 700, 100, "UnlockTextItem01");
        var power = k.Window<RewardPowerupWindow>("RewardPowerupWindow", 800, 900);
        power.UnlockSprite = Img("RewardPowerupSprite", power.transform, X, 1050, 240, 240);
        power.ItemUnlockedName = Loc("RewardPowerupName", power.transform, X, 720, 700, 100, "UnlockTextPowerItem01");
        var resource = k.Window<RewardResourceWindow>("RewardResourceWindow", 800, 900);
        // Amounts are added in names order, so list index 0 is Iridium and index 3 is Magnetites.
        resource.resourceAmounts = new List<Text>();
        string[] names = { "Iridium", "Nanotubes", "Petrochemicals", "Magnetites" };
        for (int i = 0; i < 4; i++)
        {
            Img("RewardResourceIcon_" + names[i], resource.transform, 300, 1250 - i * 130, 100, 100, names[i]);
            resource.resourceAmounts.Add(Txt("RewardResourceAmount_" + names[i], resource.transform, 600, 1250 - i * 130, 300, 100));
        }
        var diamond = k.Window<RewardDiamondWindow>("RewardDiamondWindow", 800, 900);
        Img("RewardDiamondIcon", diamond.transform, X, 1050, 240, 240, "Diamond");
        diamond.AmountText = Txt("RewardDiamondAmount", diamond.transform, X, 800, 400, 100);
        // Each OK button is named after its window's object name with "Window" swapped for "Tap",
        // e.g. "RewardUnlockWindow" gives "RewardUnlockTap". All four share the same spot and call
        // their own window's OnTapped.
        foreach (RewardBaseWindow w in new RewardBaseWindow[] { unlock, power, resource, diamond })
            Cap(Btn(w.name.Replace("Window", "Tap"), w.transform, X, 600, 600, 110, w.OnTapped), "OK");
    }

    static void CometPause(SceneKit k)
    {
        // Has no close button; the window is left only through Continue or End level.
        var w = k.Window<CometPauseWindow>("CometPauseWindow", 900, 900);
        Txt("CometPauseTitle", w.transform, X, 1300, 800, 100, "Pause");
        w.ScoreText = Txt("CometPauseScore", w.transform, X, 1150, 400, 100);
        Cap(Btn("CometPauseContinueButton", w.transform, X, 900, 600, 110, w.OnContinuePressed), "Continue");
        Cap(Btn("CometPauseEndLevelButton", w.transform, X, 740, 600, 110, w.OnEndLevelButtonPressed), "End level");
    }

    static void CometResult(SceneKit k)
    {
        var w = k.Window<CometResultWindow>("CometResultWindow");
        Txt("CometResultTitle", w.transform, X, Top, 800, 100, "Comet");
        string[] texts = { "HighscoreText", "ResultScreenCreditsText", "ResultScreenDiamondText", "ResultScreenIridiumText",
                           "ResultScreenGrapheneText", "ResultScreenPetrochemicalsText", "ResultScreenMagnetitesText" };
        for (int i = 0; i < texts.Length; i++)
        {
            // For each name, a label and a value are built on one row. "HighscoreText" gives the
            // label "HighscoreLabel" with caption "Highscore", and "ResultScreenCreditsText" gives
            // "ResultScreenCreditsLabel" with "Credits". The seven rows run from y 1380 down to
            // 720.
            Txt(texts[i].Replace("Text", "Label"), w.transform, 320, 1380 - i * 110, 400, 90, texts[i].Replace("ResultScreen", "").Replace("Text", ""));
            Txt(texts[i], w.transform, 720, 1380 - i * 110, 300, 90, "0");
        }
        Cap(Btn("ResultScreenButton_1", w.transform, X, Bottom, 600, 120, w.OnFirstButtonPressed), "ResultscreenNext", true);
        Close(w, "CometResultCloseButton", w.OnCloseButtonPressed);
    }

    // ---------------------------------------------------------------- space station

    /// <summary>A cost Text inside its own row, which the windows show or hide by the Text's parent.</summary>
    public static Text CostRow(string name, Transform parent, float x, float y)
    {
        // The Text has the same size and centre as its row and is named after it with "Text"
        // added. Hiding the row therefore hides the cost along with it.
        return Txt(name + "Text", UI(name, parent, x, y, 90, 70), x, y, 90, 70);
    }

    static void ResearchDetail(SceneKit k)
    {
        var w = k.Window<ResearchDetailWindow>("ResearchDetailWindow");
        // Adds a SwipeWindow component next to the Prev and Next buttons built below.
        w.gameObject.AddComponent<SwipeWindow>();
        var t = w.transform;
        w.HeadlineIcon = Img("ResearchHeadlineIcon", t, 200, Top, 100, 100);
        w.Headline = Loc("ResearchHeadline", t, 580, Top, 640, 100, "Department02Info01");
        w.ImageContainer = Img("ResearchPreviewImage", t, X, 1250, 500, 350);
        w.Description = Loc("ResearchDescription", t, X, 960, 800, 200, "Department02Info07");
        var bar = UI("ResearchPropertyBar", t, X, 780, 800, 80);
        w.BarIcon = Img("ResearchBarIcon", bar, 160, 780, 70, 70);
        var stats = bar.gameObject.AddComponent<ItemStatsBar>();
        stats.propertyLabel = Txt("ResearchPropertyLabel", bar, 300, 780, 200, 70);
        foreach (var n in new[] { "ResearchStatsBar", "ResearchBonusBar" })
        {
            // Both bars are left-pivoted at x 420 and 480 wide, spanning x 420..900, so the bonus
            // bar lies over the stats bar.
            var rt = Img(n, bar, 0, 780, 480, 40).rectTransform;
            rt.pivot = new Vector2(0f, 0.5f);
            rt.position = new Vector3(420, 780, 0);
            if (n == "ResearchStatsBar") stats.statsBar = rt; else stats.bonusBar = rt;
        }
        w.PropertyBar = stats;
        var upgrade = Cap(Btn("ResearchUpgradeButton", t, X, 560, 600, 120, w.UnlockUpgrade), "Research");
        w.UpgradeButton = upgrade.gameObject;
        w.CostCredits = Txt("ResearchCostCredits", upgrade.transform, 820, 560, 120, 80);
        Cap(Btn("ResearchPrevButton", t, 200, Bottom, 200, 100, w.ShowPrevPage), "<");
        Cap(Btn("ResearchNextButton", t, 880, Bottom, 200, 100, w.ShowNextPage), ">");
        Close(w, "ResearchCloseButton", w.OnCloseButtonPressed);
    }

    static void UpgradeDetail(SceneKit k)
    {
        var w = k.Window<UpgradeDetailWindow>("UpgradeDetailWindow");
        var t = w.transform;
        Txt("UpgradeTitle", t, X, Top, 800, 100, "Item upgrade");
        string[] labels = { "Level", "Min. chain", "Bonus damage", "Effect area" };
        var values = new Text[4];
        // Label and value pairs at y 1380, 1270, 1160 and 1050. The values are assigned to the
        // window fields in labels order.
        for (int i = 0; i < 4; i++)
        {
            Txt("UpgradeLabel_" + (i + 1), t, 330, 1380 - i * 110, 400, 90, labels[i]);
            values[i] = Txt("UpgradeValue_" + (i + 1), t, 730, 1380 - i * 110, 300, 90);
        }
        w.Level = values[0]; w.MinChainLength = values[1]; w.BonusDamage = values[2]; w.EffectArea = values[3];
        // The five cost rows run along y 850 at x 160, 330, 500, 670 and 840.
        w.CostsCredits = CostRow("UpgradeCostCredits", t, 160, 850);
        w.CostsIridium = CostRow("UpgradeCostIridium", t, 330, 850);
        w.CostsPetroChemicals = CostRow("UpgradeCostPetroChemicals", t, 500, 850);
        w.CostsMagnetites = CostRow("UpgradeCostMagnetites", t, 670, 850);
        w.CostsNanoTubes = CostRow("UpgradeCostNanoTubes", t, 840, 850);
        w.UpgradeButton = Cap(Btn("button_upgrade ", t, X, 600, 600, 120, w.UnlockUpgrade), "Upgrade").gameObject;
        Close(w, "UpgradeCloseButton", w.OnCloseButtonPressed);
    }

    static void BuyResources(SceneKit k)
    {
        var w = k.Window<BuyResourcesWindow>("BuyResourcesWindow");
        var t = w.transform;
        Txt("BuyResourcesTitle", t, X, Top, 800, 100, "Missing resources");
        // Returns the whole row object rather than its Text, so the window gets the row. Rows fall
        // at y 1350 - i * 120, from 1350 for Credits down to 870 for Nanotubes.
        GameObject Row(string n, int i)
        {
            var row = UI("BuyResources" + n, t, X, 1350 - i * 120, 800, 100);
            Img("BuyResources" + n + "Icon", row, 300, 1350 - i * 120, 90, 90, n);
            Txt("BuyResources" + n + "Amount", row, 600, 1350 - i * 120, 300, 90);
            return row.gameObject;
        }
        w.Credits = Row("Credits", 0); w.Iridium = Row("Iridium", 1); w.PetroChemicals = Row("PetroChemicals", 2);
        w.Magnetites = Row("Magnetites", 3); w.Nanotubes = Row("Nanotubes", 4);
        var buy = Cap(Btn("BuyResourcesBuyButton", t, X, 600, 600, 120, w.TryBuyResources), "Buy");
        w.DiamondsText = Txt("BuyResourcesDiamonds", buy.transform, 820, 600, 120, 80);
        Close(w, "BuyResourcesCloseButton", w.CloseButtonPressed);
    }

    static void Options(SceneKit k)
    {
        var w = k.Window<OptionsWindow>("OptionsWindow");
        var t = w.transform;
        Loc("OptionsTitle", t, X, Top, 800, 100, "OptionsHeadline");
        Loc("OptionsMusicLabel", t, 400, 1380, 400, 80, "OptionsMusic");
        w.MusicToggle = Tgl("MusicToggle", t, 750, 1380);
        Loc("OptionsSoundLabel", t, 400, 1270, 400, 80, "OptionsSound");
        w.SoundToggle = Tgl("SoundToggle", t, 750, 1270);
        // Each entry is (object name, localisation id, click action). The loop stacks them 120 px
        // apart at y 1130, 1010, 890, 770, 650 and 530.
        var buttons = new (string, string, UnityEngine.Events.UnityAction)[] {
            ("OptionsNotificationButton", "OptionsNotifications", w.OnNotificationButtonPressed), ("OptionsLanguageButton", "OptionsLanguage", w.OnLanguageButtonPressed),
            ("OptionsSupportButton", "OptionsSupport", w.OnSupportButtonPressed), ("OptionsFaqButton", "OptionsFAQ", w.OnFaqButtonPressed),
            ("OptionsCreditsButton", "OptionsCredits", w.OnCreditsButtonPressed), ("OptionsPrivacyButton", "OptionsPrivacy", w.OnPrivacyPolicyButtonPressed) };
        for (int i = 0; i < buttons.Length; i++)
            Cap(Btn(buttons[i].Item1, t, X, 1130 - i * 120, 600, 100, buttons[i].Item3), buttons[i].Item2, true);
        Close(w, "OptionsCloseButton", w.OnCloseButtonPressed);

        var n = k.Window<NotificationOptionWindow>("NotificationOptionWindow");
        Loc("NotificationTitle", n.transform, X, Top, 800, 100, "OptionsNotifications");
        var toggles = new Toggle[3];
        string[] names = { "Inactivity", "Energy", "Comet" };
        for (int i = 0; i < 3; i++)
        {
            Loc(names[i] + "NotificationLabel", n.transform, 400, 1350 - i * 130, 400, 90, "Notification" + names[i]);
            toggles[i] = Tgl(names[i] + "NotificationToggle", n.transform, 750, 1350 - i * 130);
        }
        // Toggle order follows names: Inactivity, Energy, Comet.
        n.inactivityToggle = toggles[0]; n.energyToggle = toggles[1]; n.cometToggle = toggles[2];
        Close(n, "NotificationCloseButton", n.OnCloseButtonPressed);

        var l = k.Window<LanguageWindow>("LanguageWindow");
        Loc("LanguageTitle", l.transform, X, Top, 800, 100, "OptionsLanguage");
        var langs = new[] { ELanguage.English, ELanguage.German, ELanguage.French, ELanguage.Polish, ELanguage.Russian, ELanguage.Spanish };
        for (int i = 0; i < langs.Length; i++)
        {
            // Built with no action. The LanguageButton added next carries the window and the
            // language, six buttons from y 1380 down to 730.
            var b = Cap(Btn("Language" + langs[i], l.transform, X, 1380 - i * 130, 600, 110, null), langs[i].ToString());
            var lb = b.gameObject.AddComponent<LanguageButton>();
            lb.LanguageWindow = l;
            lb.Language = langs[i];
        }
        Close(l, "LanguageCloseButton", l.OnCloseButtonPressed);

        // 800 tall, so the window spans y 560..1360. The close button at 1310 keeps the 50 px
        // inset.
        var s = k.Window<SupportWindow>("SupportWindow", 900, 800);
        Loc("SupportTitle", s.transform, X, 1250, 800, 100, "OptionsSupport");
        Cap(Btn("SupportFaqButton", s.transform, X, 1000, 600, 110, s.OnFaqButtonPressed), "OptionsFAQ", true);
        Cap(Btn("SupportReportButton", s.transform, X, 840, 600, 110, s.OnReportButtonPressed), "OptionsSupportReport", true);
        Cap(Btn("SupportCloseButton", s.transform, Right, 1310, 90, 90, s.OnCloseButtonPressed), "X");

        var f = k.Window<FaqWindow>("FaqWindow");
        Loc("FaqTitle", f.transform, X, Top, 800, 100, "OptionsFAQ");
        // Zero height with a top pivot, so the container's top edge stays at y 1400.
        f.Container = UI("FaqContainer", f.transform, X, 1400, 860, 0);
        f.Container.pivot = new Vector2(0.5f, 1f);
        // The entry and answer are parented under k.Prefabs, not the window, and reach the window
        // only through its FaqEntry and FaqAnwer fields.
        var entry = UI("FaqEntry", k.Prefabs, X, 1400, 860, 80);
        entry.gameObject.AddComponent<LayoutElement>();
        f.FaqEntry = Art(entry.gameObject.AddComponent<FaqEntry>());
        f.FaqEntry.Body = Loc("FaqQuestion", entry, 480, 1400, 700, 80, "OptionsFAQ01Q");
        f.FaqEntry.HeadlineGlow = Img("FaqHeadlineGlow", entry, X, 1400, 860, 80);
        var plus = Btn("FaqPlusButton", entry, 900, 1400, 80, 80, f.FaqEntry.OnPlusButtonPressed);
        f.FaqEntry.ButtonImage = plus.gameObject.AddComponent<Image>();
        var answer = UI("FaqAnswer", k.Prefabs, X, 1300, 860, 100);
        answer.gameObject.AddComponent<LayoutElement>();
        Loc("FaqAnswerText", answer, X, 1300, 820, 100, "OptionsFAQ01A");
        f.FaqAnwer = answer.gameObject;
        Close(f, "FaqCloseButton", f.OnCloseButtonPressed);

        var c = k.Window<CreditsWindow>("CreditsWindow");
        // The category, headline, body and logo go under k.Prefabs at y 0, not inside the box. The
        // box holds them only through its fields.
        var box = UI("CreditsBox", c.transform, X, H / 2, 860, 1200).gameObject.AddComponent<CreditsElementBox>();
        box.Category = Txt("CreditsCategory", k.Prefabs, X, 0, 800, 80);
        box.Headline = Txt("CreditsHeadline", k.Prefabs, X, 0, 800, 60);
        box.Body = Txt("CreditsBody", k.Prefabs, X, 0, 800, 50);
        box.Logo = Img("CreditsLogo", k.Prefabs, X, 0, 300, 150);
        Close(c, "CreditsCloseButton", c.OnCloseButtonPressed);
    }
}

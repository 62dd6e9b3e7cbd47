/*
 * Builds the space station scene in one pass: the shared scene setup and station windows, then the
 * 3D station and galaxy jumper, then the canvas with compartment icons, top and resource bars and
 * the compartment panels, and finally activation. Each UI object is created and then handed to the
 * component that reads it, so the wiring sits next to the creation. Parallel arrays tie the parts
 * together by index: compartment i gets icon i and switch action i, and list row i gets item type
 * i, research type i and buttons in slot i of the unlock handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// "SpaceStation": the station (five compartments, 40 units around its centre at (0, 30, 200))
/// with a compartment icon over each, the top bar, the resource bar, and one panel per compartment
/// in the lower 780 px. The way back is the "galaxy_button_3D 1" collider at screen (110, 1650).
/// </summary>
public static class StationScene
{
    /// <summary>
    /// The order matters: icon i calls switches[i] in Build, so these names must stay in the same
    /// order as the SpaceStation switch methods listed there.
    /// </summary>
    static readonly string[] Compartments = { "Laboratories", "ResearchCenter", "CommunicationHub", "HallOfFame", "ControlCenter" };
    /// <summary>
    /// Laboratory row i shows Items[i], so row 1 is Water and row 5 is Deuterium.
    /// </summary>
    static readonly EBlockType[] Items = { EBlockType.Water, EBlockType.Gold, EBlockType.Crystal, EBlockType.Minerals, EBlockType.Deuterium };

    public static void Build()
    {
        var k = new SceneKit();
        k.Common(true);
        WindowPrefabs.Station(k);

        // Activated before the canvas: PanelNavigator.Awake looks the station up.
        var stationGo = k.World("spacestation_01", new Vector3(0, 30, 200), 0f, true);
        var station = stationGo.AddComponent<SpaceStation>();
        // Passing false to SetParent keeps the new object's local position at zero, so all five
        // anchors, such as "LaboratoriesAnchor", start at the station's own origin.
        foreach (var n in Compartments) new GameObject(n + "Anchor").transform.SetParent(stationGo.transform, false);
        k.World("galaxy_button_3D 1", new Vector3(-52, 83, 200), 12f).AddComponent<GalaxyJumper>();
        // Creates a handler only when Instance is null, so building the scene again keeps the
        // existing one.
        if (MSDKHandler.Instance == null) new MSDKHandler();
        var misc = k.Root("StationServices");
        misc.AddComponent<PushNotificationManager>();
        Art(misc.AddComponent<AssetHandler>());
        misc.AddComponent<SceneSoundStarter>().Music = SceneSoundStarter.SceneMusic.SpaceStation;

        var c = k.Canvas;
        // Same order as Compartments; the loop below pairs them by index.
        var switches = new UnityEngine.Events.UnityAction[] { station.SwitchToLaboratories, station.SwitchToResearchCenter,
            station.SwitchToCommunicationHub, station.SwitchToHallOfFame, station.SwitchToControlCenter };
        for (int i = 0; i < Compartments.Length; i++)
        {
            // All five icons start at the same point (W / 2, 1200), 130 px square.
            var icon = Img(Compartments[i] + "Icon", c, W / 2, 1200, 130, 130);
            icon.gameObject.AddComponent<Button>().onClick.AddListener(switches[i]);
        }
        TopBar(c);

        var navigator = c.gameObject.AddComponent<PanelNavigator>();
        var lab = Panel<LaboratoryUI>(c, "LaboratoryPanel", "StationLaboratories");
        var research = Panel<ResearchUI>(c, "ResearchPanel", "StationResearchCenter");
        var hub = Panel<BasePanel>(c, "CommunicationHubPanel", "StationCommunicationHub");
        Cap(Btn("ConnectButton", hub.transform, W / 2, 400, 500, 120, navigator.ShowConnectUI), "StationConnect", true);
        var profile = UI("Profile", hub.transform, W / 2, 600, 1000, 120).gameObject.AddComponent<ProfileUI>();
        profile.AvatarImage = Img("AvatarImage", profile.transform, 110, 600, 100, 100);
        profile.PlayerName = Txt("PlayerName", profile.transform, 420, 600, 480, 90);
        profile.LogoutButton = Cap(Btn("LogoutButton", profile.transform, 860, 600, 260, 100, () => PlaygroundHandler.Instance.Logout()), "StationLogout", true);
        profile.OnLogout(); // before a sign-in the hub shows the name that a logout leaves
        // PlaygroundInitializer is looked up when the button is clicked, not at build time. The
        // splash scene puts it on the UbiServices root.
        Cap(Btn("SignInButton", hub.transform, W / 2, 250, 500, 120, () => Object.FindObjectOfType<PlaygroundInitializer>().LaunchAuthentication()), "StationSignIn", true);
        var hall = Panel<HallOfFameUI>(c, "HallOfFamePanel", "StationHallOfFame");
        var control = Panel<ControlUI>(c, "ControlCenterPanel", "StationControlCenter");
        var connection = Panel<ConnectionUI>(c, "ConnectionPanel", "StationConnection");
        connection.StatusText = Txt("ConnectionStatus", connection.transform, W / 2, 500, 900, 90);
        var fill = Img("TransferBar", connection.transform, W / 2, 350, 800, 50);
        connection.Bar = fill.gameObject.AddComponent<TransferProgressBar>();
        connection.Bar.Fill = fill;
        // The connection panel stays out of this list and is kept in its own field.
        navigator.Panels = new List<BasePanel> { lab, research, hub, hall, control };
        navigator.ConnectionPanel = connection;

        var items = Art(lab.gameObject.AddComponent<ItemUnlockUIHandler>());
        items.ItemImages = new Image[5];
        items.ItemButtons = new Button[5];
        // This handler gets only ItemButtons. The Art-wired ResearchUnlockUIHandler below, on the
        // same panel, gets both images and buttons.
        var unlocks = research.gameObject.AddComponent<ResearchUnlockUIHandler>(); // each row's "+" follows the lock as its icon does
        unlocks.ItemButtons = new Button[5];
        var researches = Art(research.gameObject.AddComponent<ResearchUnlockUIHandler>());
        researches.ItemImages = new Image[5];
        researches.ItemButtons = new Button[5];
        for (int i = 0; i < 5; i++)
        {
            // A copy per pass is needed because C# lambdas capture the loop variable itself.
            // Without it, every row's click would see i == 5.
            int index = i;
            // Rows sit at y 640, 500, 360, 220 and 80. The lowest row stays inside the panel's
            // 0..780 span, and the top row stays below the title at 740.
            float y = 640 - i * 140;
            var row = UI("ItemRow_" + (i + 1), lab.transform, W / 2, y, 1040, 130);
            var info = row.gameObject.AddComponent<ItemUpgradeMiniInfo>();
            info.ItemType = Items[i];
            var b = Btn("Laboratory_icon " + (i + 1), row, 100, y, 110, 110, () => lab.ShowItemDetailWindow(index));
            info.ImageContainer = items.ItemImages[i] = b.gameObject.AddComponent<Image>();
            items.ItemButtons[i] = b;
            // The headline starts as the enum name, e.g. "Water".
            info.Headline = Txt("ItemHeadline_" + (i + 1), row, 280, y, 220, 70, Items[i].ToString());
            info.Level = Txt("ItemLevel_" + (i + 1), row, 430, y, 80, 70);
            Costs(info, row, "Item", i, y);

            row = UI("ResearchRow_" + (i + 1), research.transform, W / 2, y, 1040, 130);
            var rinfo = row.gameObject.AddComponent<ResearchMiniInfo>();
            // Relies on research types 0..4 lining up with rows 1..5.
            rinfo.ResearchType = (EResearchType)i;
            b = Btn("Research_icon " + (i + 1), row, 100, y, 110, 110, () => research.ShowResearchDetailWindow(index));
            rinfo.ImageContainer = researches.ItemImages[i] = b.gameObject.AddComponent<Image>();
            researches.ItemButtons[i] = b;
            rinfo.Headline = Txt("ResearchHeadline_" + (i + 1), row, 280, y, 220, 70);
            rinfo.Level = Txt("ResearchLevel_" + (i + 1), row, 430, y, 80, 70);
            Costs(rinfo, row, "Research", i, y);
            // The "+" at x 1000 lies past the last cost column, which is centred at 890.
            unlocks.ItemButtons[i] = Cap(Btn("ResearchUnlock_" + (i + 1), row, 1000, y, 80, 80, rinfo.TryToUnlock), "+");
        }
        k.Activate();
    }

    /// <summary>
    /// Builds the rect centred at y 390 and 780 tall, then moves the pivot to the bottom centre and
    /// puts it at y 0, so the panel covers y 0..780. The title goes 40 px below its top edge.
    /// </summary>
    static T Panel<T>(Transform c, string name, string titleId) where T : BasePanel
    {
        var rt = UI(name, c, W / 2, 390, W, 780);
        rt.pivot = new Vector2(0.5f, 0f);
        rt.position = new Vector3(W / 2, 0, 0);
        Loc(name + "Title", rt, W / 2, 740, 900, 60, titleId);
        return rt.gameObject.AddComponent<T>();
    }

    /// <summary>The five cost Texts of a mini info, each in its own row (shown only for a cost).</summary>
    static void Costs(Component info, Transform row, string prefix, int i, float y)
    {
        // Each kind gives both a field name and an object name. With prefix "Item" and i = 1, kind
        // "Iridium" sets "CostsIridium" to the Text of row "ItemCostIridium_2". Columns fall at x
        // 530, 620, 710, 800 and 890.
        string[] kinds = { "Credits", "Iridium", "PetroChemicals", "Magnetites", "NanoTubes" };
        for (int j = 0; j < 5; j++)
            Set(info, "Costs" + kinds[j], WindowPrefabs.CostRow(prefix + "Cost" + kinds[j] + "_" + (i + 1), row, 530 + j * 90, y));
    }

    static void TopBar(Transform c)
    {
        // The bar sits at y 1860, 120 tall. Its buttons and texts are laid out left to right from
        // x 70 to 990.
        var bar = UI("TopBar", c, W / 2, 1860, W, 120);
        var top = bar.gameObject.AddComponent<ControlTopBar>();
        Cap(Btn("StationBackButton", bar, 70, 1860, 120, 100, top.OnBackButtonPressed), "StationBack", true);
        top.Credits = Txt("CreditsText", bar, 240, 1860, 200, 80);
        top.Diamonds = Txt("DiamondsText", bar, 450, 1860, 160, 80);
        Cap(Btn("DiamondPlusButton", bar, 560, 1860, 80, 80, top.OnDiamondPlusPressed), "+");
        top.Energy = Txt("EnergyText", bar, 700, 1860, 160, 80);
        top.BuyEnergyButton = Cap(Btn("EnergyPlusButton", bar, 810, 1860, 80, 80, top.OnEnergyPlusPressed), "+");
        Cap(Btn("OptionsButton", bar, 990, 1860, 120, 100, top.OnOptionButtonPressed), "OptionsHeadline", true);

        // The resource bar hangs under a zero-size "TopAnchor" at (W / 2, H), at y 1740, just
        // below the top bar.
        var res = UI("ResourceBar", UI("TopAnchor", c, W / 2, H, 0, 0), W / 2, 1740, W, 100);
        var bottom = Art(res.gameObject.AddComponent<ControlBottomBar>());
        bottom.Iridium = Txt("IridiumText", res, 150, 1740, 180, 80);
        bottom.Nanotubes = Txt("NanotubesText", res, 360, 1740, 180, 80);
        bottom.PetroChemicals = Txt("PetroChemicalsText", res, 570, 1740, 180, 80);
        bottom.Magnetites = Txt("MagnetitesText", res, 780, 1740, 180, 80);
        // An Image with a Button added, rather than a Btn, so the same Image can be handed to the
        // bar as ButtonImage.
        var toggle = Img("ResourceToggle", res, 990, 1740, 90, 90);
        toggle.gameObject.AddComponent<Button>().onClick.AddListener(bottom.SwitchResourcePanel);
        bottom.ButtonImage = toggle;
    }
}

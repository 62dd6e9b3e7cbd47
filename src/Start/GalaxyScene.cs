/*
 * Builds a galaxy scene in code through a SceneKit: the common roots, the camera posed toward belt
 * slot 1, the canvas with back and pause buttons, the level preview and the board, then the
 * "Level" root whose managers are wired to those UI objects, and last the asteroid and debris
 * managers before Activate turns the roots on. A comet build flips a few switches: no preview
 * updates, a hidden preview, no spawned or cleared asteroids, a CometNavigator and one pre-placed
 * comet. Preview and Board must run before the Level managers, which find board objects by path or
 * take Board's return value.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// "GalaxyRock", "GalaxyGas", "GalaxyIce", "GalaxyFire" and "GalaxyComet": the asteroid belt and the
/// board. Asteroid n sits at 100 units from the origin, turned -30n degrees about y; the camera
/// starts at (0, 40, 230) facing asteroid 1, and CameraHandler orbits that pose. In the belt view
/// the preview and Start_button show in the lower half; once a level starts, the board slides up
/// into the lower 1640 px (power-ups at y 150, grid centred at (540, GridY), summary and HP above it).
/// The canvas scales by 2 (CanvasScaler, 540 x 960 reference); the start lays the UI out in pixels
/// at scale 1, except the grid and its borders, which the game sizes in canvas units, and the
/// tutorial pointer's targets (Start_button, the objective bases, HPBasePanel), whose sizes the
/// pointer reads as canvas units: drawn at 2x.
/// </summary>
public static class GalaxyScene
{
    /// <summary>
    /// Screen-pixel y of the grid centre; the grid, its effect and reward layers, the start
    /// sequence and the finger indicator all sit here, and the 2x grid (970 px) spans y 405 to
    /// 1375.
    /// </summary>
    const float GridY = 890f;

    public static void Build(EAsteroidType type)
    {
        bool comet = type == EAsteroidType.Comet;
        var k = new SceneKit();
        k.Common(true);
        WindowPrefabs.Galaxy(k);
        // The reference is exactly half of SceneKit's W x H, which gives the factor 2 on a 1080 x
        // 1920 screen.
        var scaler = k.Canvas.gameObject.AddComponent<CanvasScaler>();
        scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        scaler.referenceResolution = new Vector2(540, 960);

        var start = new Vector3(0, 40, 230);
        k.Camera.transform.position = start;
        // With the 30 degrees and 100 units stated above, Belt(1) is about (-50, 0, 86.6), so the
        // camera looks along roughly (-50, -40, -143.4).
        k.Camera.transform.rotation = Quaternion.LookRotation(Belt(1) - start);
        // Both handlers go into one variable so either takes UpdateAsteroidPreview; it is off for
        // a comet, whose preview is hidden.
        var cameraHandler = comet ? k.Camera.AddComponent<GalaxyCameraHandler>() : k.Camera.AddComponent<CameraHandler>();
        cameraHandler.UpdateAsteroidPreview = !comet;
        Art(k.Camera.AddComponent<FlashPostEffect>());

        k.Root("LockIcons");
        var scanner = k.Root("3D_asteroid_scanner_effect");
        scanner.AddComponent<SpriteRenderer>();
        new GameObject("scanner_ring").transform.SetParent(scanner.transform, false);
        // GetChild(0) is the scanner_ring just parented, as the scanner root has no other
        // children.
        scanner.transform.GetChild(0).gameObject.AddComponent<SpriteRenderer>();
        k.World("galaxy_button_3D", Vector3.zero, 10f).AddComponent<GalaxyButton>();

        var c = k.Canvas;
        // Btn gets null because the BackButton that owns the handler exists only after the button
        // does; its listener is added next.
        var back = Cap(Btn("BackButton", c, 90, 1850, 140, 100, null), "Back");
        back.onClick.AddListener(back.gameObject.AddComponent<BackButton>().BackButtonPressed);
        // k.Game is set only by Common(true), so this listener depends on the game flag above.
        Cap(Btn("PauseButton", c, 990, 1850, 140, 100, k.Game.TogglePauseGame), "||");
        UI("GalaxyButtonAnchor", c, 90, 1700, 0, 0);
        Preview(c, comet);
        var bases = Board(k, c);
        // Created after the preview and the board, so as a later sibling it draws over both; alpha
        // 0 and no raycast blocking make it invisible and click-through.
        var pausePanel = Img("PausePanel", c, W / 2, H / 2, W, H);
        Group(pausePanel.transform, false).alpha = 0f;

        var level = k.Root("Level");
        Art(level.AddComponent<AssetHandler>());
        var factory = Art(level.AddComponent<AsteroidFactory>());
        // Template under the inactive Prefabs holder; child "Unlockable" gets UnknownIcon and
        // "Lock" gets LockIcon.
        var anchor = new GameObject("AsteroidUIAnchor").transform;
        anchor.SetParent(k.Prefabs, false);
        foreach (var n in new[] { "Unlockable", "Lock" })
        {
            var child = new GameObject(n);
            child.transform.SetParent(anchor, false);
            child.AddComponent<SpriteRenderer>().sprite = Sprite(n == "Lock" ? "LockIcon" : "UnknownIcon");
        }
        factory.AsteroidUIAnchor = anchor;
        level.AddComponent<AsteroidPreviewHandler>();
        level.AddComponent<UpgradeHandler>();
        level.AddComponent<PowerupUnlockUIHandler>().Powerups = bases;
        var hazards = level.AddComponent<HazardManager>();
        var effects = level.AddComponent<EffectManager>();
        Templates(k, hazards, effects);
        // These Find paths rely on Board's object names, so Board must have run; renaming
        // BoardAnchor or GridBasePanel makes Find return null here and for RewardContainer below.
        effects.ContainerBottom = UI("EffectsBottom", c.Find("BoardAnchor/GridBasePanel"), W / 2, GridY, 0, 0);
        effects.ContainerTop = UI("EffectsTop", c.Find("BoardAnchor/GridBasePanel"), W / 2, GridY, 0, 0);
        level.AddComponent<SpriteSheetFactory>();
        var feedback = Art(level.AddComponent<RewardFeedbackUI>());
        feedback.Container = c.Find("BoardAnchor/GridBasePanel/RewardContainer");
        var asset = UI("RewardFeedback", k.Prefabs, 0, 0, 100, 100);
        Img("RewardIcon", asset, 0, 0, 80, 80);
        Txt("RewardAmount", asset, 0, -60, 120, 50);
        asset.gameObject.AddComponent<RewardMover>();
        feedback.Asset = asset.gameObject;
        var levels = level.AddComponent<LevelManager>();
        levels.AsteroidType = type;
        // A comet neither spawns nor clears asteroids; its single one is placed below.
        levels.SpawnAsteroids = levels.ClearAsteroids = !comet;
        level.AddComponent<BaseGrid>();
        level.AddComponent<SceneSoundStarter>().Music = SceneSoundStarter.SceneMusic.Galaxy;
        if (comet) level.AddComponent<CometNavigator>();

        var manager = k.Root("AsteroidManagerGO").AddComponent<AsteroidManager>();
        manager.AsteroidMeshes = new[] { Asteroid("Asteroid", k.Prefabs) };
        if (comet)
        {
            manager.CollectExistingAsteroids = true;
            manager.MaxAsteroids = 1;
            // Unlike the template this comet is a child of the manager root, so it turns active
            // with the roots, and it sits at Belt(1), where the camera starts looking.
            Asteroid("Comet", manager.transform).position = Belt(1);
        }
        var debris = k.Root("DebrisManagerGO").AddComponent<DebrisManager>();
        var piece = new GameObject("Debris");
        piece.transform.SetParent(k.Prefabs, false);
        piece.AddComponent<Debris>();
        debris.DebrisPrefab = piece.transform;
        debris.NumberOfDebris = 8;
        k.Activate();
    }

    /// <summary>Where AsteroidFactory puts asteroid n.</summary>
    static Vector3 Belt(int n) { return Quaternion.Euler(0, -n * AsteroidFactory.DegreeBetweenAsteroids, 0) * (Vector3.forward * AsteroidFactory.XZSpread); }

    /// <summary>
    /// Shared by the mesh template and the comet: a unit sphere collider and an AsteroidBase of
    /// Size 12.
    /// </summary>
    static Transform Asteroid(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.AddComponent<SphereCollider>().radius = 1f;
        go.AddComponent<AsteroidBase>().Size = 12f;
        return go.transform;
    }

    /// <summary>
    /// Sets the pivot first, then the position, which puts the pivot itself at (x, y); for the
    /// board panel, pivot (0.5, 0) at (540, 0) puts its bottom edge on the screen bottom so its
    /// 1640 px reach up to y 1640.
    /// </summary>
    static void Pivot(RectTransform rt, float px, float py, float x, float y)
    {
        rt.pivot = new Vector2(px, py);
        rt.position = new Vector3(x, y, 0);
    }

    /// <summary>The belt view's level preview with the start button.</summary>
    static void Preview(Transform c, bool comet)
    {
        // A comet hides the preview with alpha 0 instead of leaving it out, so the named objects
        // still exist.
        var anchor = UI("AsteroidPreviewAnchor", c, W / 2, 450, 1000, 700);
        Group(anchor).alpha = comet ? 0f : 1f;
        var p = UI("AsteroidPreview", anchor, W / 2, 450, 1000, 700);
        Loc("AsteroidPreviewName", p, W / 2, 760, 700, 90, "AsteroidPlay");
        Txt("AsteroidPreviewNumber", p, 140, 760, 120, 90);
        Txt("AsteroidPreviewEnergyCost", p, 880, 760, 240, 90);
        for (int i = 1; i <= 3; i++)
        {
            // Columns at x 240, 540 and 840: 300 px apart with 280 px bases, leaving 20 px gaps.
            float x = 240 + (i - 1) * 300;
            var b = UI("AsteroidPreviewItemBase_" + i, p, x, 560, 280, 200);
            Img("AsteroidPreviewItemIcon_" + i, b, x, 610, 90, 90);
            Txt("AsteroidPreviewItemName_" + i, b, x, 530, 280, 50);
            Txt("AsteroidPreviewItemRequired_" + i, b, x, 480, 280, 50);
        }
        var startButton = Btn("Start_button", p, W / 2, 300, 210, 65, null);
        // Scaled before its children are made, so the Image and Label keep the given centre but
        // draw at 420 x 130.
        startButton.transform.localScale = new Vector3(2, 2, 1);
        startButton.onClick.AddListener(startButton.gameObject.AddComponent<StartButton>().StartButtonPressed);
        Img("Image", startButton.transform, W / 2, 300, 210, 65, "StartButton");
        Cap(startButton, "AsteroidPlay", true);
    }

    /// <summary>The board panel that slides in with the zoom; returns the three power-up bases.</summary>
    static GameObject[] Board(SceneKit k, Transform c)
    {
        var panel = UI("GridBasePanel", UI("BoardAnchor", c, W / 2, 0, 0, 0), W / 2, 0, W, 1640);
        Pivot(panel, 0.5f, 0f, W / 2, 0);
        // 485 x 485 at 2x draws a 970 px square, from x 55 to 1025 and y 405 to 1375.
        var grid = Img("GridPanel", panel, W / 2, GridY, 485, 485);
        grid.transform.localScale = new Vector3(2, 2, 1);
        Group(grid.transform, false);
        foreach (var n in new[] { "Cells", "AffectedCells", "LineBlockers", "ItemIndicators" })
            UI(n, grid.transform, W / 2, GridY, 0, 0);
        // One seventh of the grid's unscaled side, about 69.3, so seven border cells match its
        // length.
        const float cell = 485f / 7;
        // Centres lie half the scaled grid plus half a scaled cell from the middle: the left
        // border at x about -14.3, whose 138.6 px scaled width ends at x 55, flush with the grid;
        // the right and bottom ones meet x 1025 and y 405 likewise.
        foreach (var (n, x, y, w, h) in new[] { ("LeftBorder", W / 2 - 485f - cell, GridY, cell, 485f),
                                                 ("RightBorder", W / 2 + 485f + cell, GridY, cell, 485f),
                                                 ("BottomBorder", W / 2, GridY - 485f - cell, 485f, cell) })
        {
            var border = UI(n, panel, x, y, w, h);
            border.gameObject.AddComponent<GridLayoutGroup>();
            for (int i = 0; i < 7; i++)
            {
                float o = (i - 3) * cell;
                // Children are placed before the border is scaled, so the 2x below doubles their
                // offsets too; side borders run top-down (i 0 at y + 3 cells), the bottom one left
                // to right, each reaching 970 px.
                Img(n + "_" + (i + 1), border, w > h ? x + o : x, w > h ? y : y - o, cell, cell);
            }
            border.localScale = new Vector3(2, 2, 1);
        }
        UI("RewardContainer", panel, W / 2, GridY, 0, 0);
        Group(Txt("StartSequence", panel, W / 2, GridY, 400, 200).transform, false).alpha = 0f;
        var finger = UI("FingerIndicator", panel, W / 2, GridY, 120, 120);
        Group(finger, false).alpha = 0f;
        Txt("FingerIndicatorText", finger, W / 2, GridY + 60, 160, 50);

        var bases = new GameObject[3];
        string[] icons = { "PowerupRecolor", "PowerupCross", "PowerupHazard" };
        for (int i = 1; i <= 3; i++)
        {
            // Bases at x 270, 540 and 810 along y 150; Index and index are zero-based.
            float x = 270 * i;
            var b = UI("PowerupBaseInSession_" + i, panel, x, 150, 220, 220);
            var update = b.gameObject.AddComponent<PowerupUpdateHandler>();
            update.Index = i - 1;
            // The cost branch and the count branch share one rect 90 px below the base centre.
            update.HardCurrencyBranch = UI("PowerupDiamonds_" + i, b, x, 60, 200, 60);
            update.ItemCosts = Txt("PowerupCost_" + i, update.HardCurrencyBranch, x, 60, 200, 60);
            update.CountBranch = UI("PowerupCount_" + i, b, x, 60, 200, 60);
            update.ItemCount = Txt("PowerupCountText_" + i, update.CountBranch, x, 60, 200, 60);
            var icon = Img("PowerupIconInSession_" + i, b, x, 170, 130, 130, icons[i - 1]).gameObject.AddComponent<PowerupIconHandler>();
            icon.index = i - 1;
            PointerDownUp(icon.gameObject, icon.OnPointerDown, icon.OnPointerUp);
            bases[i - 1] = b.gameObject;
        }

        var summary = UI("SummaryPanel", panel, W / 2, 900, W, 180);
        Group(summary);
        for (int i = 1; i <= 3; i++)
        {
            float x = 120 + (i - 1) * 200;
            var b = UI("AsteroidPreviewBaseInSession_" + i, summary, x, 900, 90, 80);
            // Unlike the borders, scaled before its children are made, so icon, text and hook keep
            // their given screen positions and only draw at double size.
            b.localScale = new Vector3(2, 2, 1);
            Group(b);
            Img("AsteroidPreviewIconInSession_" + i, b, x, 920, 40, 40);
            Group(Txt("AsteroidPreviewTextInSession_" + i, b, x, 850, 80, 25).transform, false);
            Group(Img("AsteroidPreviewHook_" + i, b, x + 50, 850, 25, 25).transform, false).alpha = 0f;
        }
        Txt("HighScoreText", summary, 720, 900, 200, 100);
        Loc("AsteroidTimer", summary, 920, 900, 300, 160, "AsteroidMoves");
        summary.position += new Vector3(0, 570, 0); // above the grid and its 2x scale: y 1470

        var hp = UI("HPBasePanel", panel, W / 2, 990, 400, 25); // the bar's width, so the pointer lands beside the bar
        hp.localScale = new Vector3(2, 2, 1);
        Group(hp, false);
        foreach (var n in new[] { "HPDamagePanel", "HPPanel" })
            Pivot(Img(n, hp, W / 2, 990, 400, 18).rectTransform, 0f, 0.5f, 140, 990);
        Txt("HPText", hp, W / 2, 990, 200, 25);
        hp.position += new Vector3(0, 605, 0); // y 1595
        return bases;
    }

    /// <summary>Hazard overlays and sprite-sheet effects as prefabs named after their fields.</summary>
    static void Templates(SceneKit k, HazardManager hazards, EffectManager effects)
    {
        // Every public instance Transform field of HazardManager, inherited ones included, gets a
        // 70 x 70 image prefab whose name and sprite come from the field name.
        foreach (var f in typeof(HazardManager).GetFields(BindingFlags.Public | BindingFlags.Instance))
            if (f.FieldType == typeof(Transform)) f.SetValue(hazards, Img(f.Name, k.Prefabs, 0, 0, 70, 70).transform);
        foreach (var f in typeof(EffectManager).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType != typeof(SpriteSheetAni)) continue;
            var ani = Img(f.Name, k.Prefabs, 0, 0, 100, 100).gameObject.AddComponent<SpriteSheetAni>();
            ani.Rows = ani.Columns = 2;
            ani.Images = 4;
            // ItemSelection and every field starting with "Connector" loop and stay; all others
            // play once and destroy themselves when done.
            bool loop = f.Name == "ItemSelection" || f.Name.StartsWith("Connector");
            ani.Type = loop ? LoopType.Normal : LoopType.PlayOnce;
            ani.DestroyWhenFinished = !loop;
            f.SetValue(effects, ani);
        }
    }
}

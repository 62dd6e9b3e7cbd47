using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

/// <summary>
/// "galaxy_map": four galaxies on a ring that GalaxyMap turns about its y axis, seen by a camera at
/// the origin looking along +z. The galaxy in front sits at (0, 0, 220), i.e. the screen centre;
/// its neighbours show at the left and right edges. The station and the comet float above.
/// </summary>
public static class GalaxyMapScene
{
    const float Radius = 80f;
    static readonly EAsteroidType[] Types = { EAsteroidType.Rock, EAsteroidType.Gas, EAsteroidType.Ice, EAsteroidType.Fire };
    static readonly string[] Objects = { "standard_system_main_object", "gas_system_main_object", "ice_system_main_object", "fire_system_main_object" };
    static readonly string[] Indicators = { "Indicator_Iridium", "Indicator_Nanotubes", "Indicator_Petrochemicals", "Indicator_Magnetite" };
    static readonly string[] Rare = { "Iridium", "OrganicNanotubes", "Petrochemicals", "Magnetite" };

    public static void Build()
    {
        var k = new SceneKit();
        k.Common(true);
        WindowPrefabs.Dialog(k);

        var map = k.World("GalaxyMap", new Vector3(0, 0, 300));
        var galaxyMap = map.AddComponent<GalaxyMap>();
        galaxyMap.distScale = 260;
        galaxyMap.Indicators = new List<RectTransform>();
        map.AddComponent<SceneSoundStarter>().Music = SceneSoundStarter.SceneMusic.Galaxy;
        var overlay = UI("Indicators", k.Canvas, W / 2, H / 2, 0, 0);
        for (int i = 0; i < Types.Length; i++)
        {
            // At rest the map is turned by (i + 0.5) segments for galaxy i, which brings it to the front.
            float a = (i + 0.5f) * 2 * Mathf.PI / Types.Length;
            var g = new GameObject(Objects[i]);
            g.transform.SetParent(map.transform, false);
            g.transform.localPosition = new Vector3(Radius * Mathf.Sin(a), 0, -Radius * Mathf.Cos(a));
            g.AddComponent<SphereCollider>().radius = 20f;
            var h = Art(g.AddComponent<GalaxyHandler>());
            h.Index = i;
            h.GalaxyNameID = "GalaxyName0" + (i + 1);
            h.RareResourceID = "Resource" + Rare[i];
            h.RareResource = (EBlockType)System.Enum.Parse(typeof(EBlockType), Rare[i]);
            h.RareResourceImage = Sprite(Rare[i]);
            h.DestinationScene = "Galaxy" + Types[i];
            h.DestinationAsteroidType = Types[i];
            galaxyMap.Indicators.Add(Img(Indicators[i], overlay, W / 2, H / 2, 120, 120).rectTransform);
        }

        k.World("spacestation_01", new Vector3(-55, 75, 260), 18f);
        var comet = k.World("Comet", new Vector3(55, 75, 260), 18f);
        var cometGone = k.World("CometDisabled", new Vector3(55, 75, 260));

        Loc("Galaxy Name", k.Canvas, W / 2, 1800, 900, 90, "GalaxyName01");
        Loc("Rare resources name", k.Canvas, W / 2, 1710, 900, 70, "ResourceIridium");
        Img("RareResourceImage", k.Canvas, W / 2, 1620, 90, 90);
        var info = Txt("CometInfo", overlay, 892, 1300, 300, 120).gameObject.AddComponent<CometInfoUI>();
        info.yOffset = 150;
        info.cometEnabledTransform = comet;
        info.cometDisabledTransform = cometGone;
        k.Activate();
    }
}

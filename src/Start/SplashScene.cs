using UnityEngine;
using static SceneKit;

/// <summary>
/// "splash": the splash art, the tap-to-start panel (shown after 1.5 s) and the legal terms
/// window. It is the first scene, so it also makes the objects kept across scenes.
/// </summary>
public static class SplashScene
{
    public static void Build()
    {
        var k = new SceneKit();
        k.Common(false);
        // The online services, kept across scenes. Awake order: values, handler, initializer.
        var ubi = k.Root("UbiServices");
        ubi.AddComponent<PlaygroundValueInitializer>();
        ubi.AddComponent<UnitySingleton>().Key = ubi.AddComponent<UbiServiceHandler>();
        ubi.AddComponent<PlaygroundInitializer>();
        Art(ubi.AddComponent<BlackFade>());
        WindowPrefabs.Legal(k);
        var splash = k.Root("SplashScreen").AddComponent<SplashScreenScript>();
        splash.AsteroidMinerKayArt = Img("AsteroidMinerKayArt", k.Canvas, W / 2, H / 2, W, H);
        var panel = UI("TapToStartPanel", k.Canvas, W / 2, 400, W, 500);
        splash.TapToStartText = Loc("TapToStartText", panel, W / 2, 500, 900, 120, "SplashTapToStart");
        Cap(Btn("PrivacyButton", panel, W / 2, 250, 500, 100, splash.OpenPrivacyURL), "OptionsPrivacy", true);
        panel.gameObject.SetActive(false);
        splash.TapTopStartPanel = panel;
        k.Activate(false);
    }
}

/*
 * Copies application ids, build id, social app id and editor login defaults from MSDKConfig onto
 * the PlaygroundInitializer on the same GameObject during Awake, so they are set before any Start
 * runs.
 */
using UnityEngine;

public class PlaygroundValueInitializer : MonoBehaviour
{
    public void Awake()
    {
        PlaygroundInitializer pg = GetComponent<PlaygroundInitializer>();

        pg.applicationIdIOS = MSDKConfig.APPLICATION_ID_IOS;
        pg.applicationIdAndroid = MSDKConfig.APPLICATION_ID_ANDROID;
        pg.applicationIdWinPhone = string.Empty;
        pg.applicationIdEditor = MSDKConfig.APPLICATION_ID_EDITOR;
        pg.buildId = MSDKConfig.BUILD_ID;
        pg.facebookAppId = MSDKConfig.FACEBOOK_APP_ID;
        pg.uplayEmailEditor = MSDKConfig.UPLAY_DEFAULT_EDITOR_EMAIL;
        pg.uplayPasswordEditor = MSDKConfig.UPLAY_DEFAULT_EDITOR_PASSWORD;
        pg.blurMethod = PlaygroundInitializer.BlurMethod.BlackFading;
    }
}

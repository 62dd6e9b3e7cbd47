/*
 * Holds the fixed identifiers and credentials the MSDK setup reads, grouped by platform and
 * service. It also holds the game's own application and space ids, which the web services put in
 * their headers and bodies. Every value is a static readonly string except BUILD_ID, a property
 * that derives the build id from Debug.isDebugBuild each time it is read. MSDKHandler compares
 * BUILD_ID with PROD to choose between live and UAT initialization.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

/// <summary>
/// Contains configuration values necessary to get MSDK running on an android device
/// </summary>
public static class MSDKConfig
{
    public static readonly string MSDK_SQLITE_KEY = "<MSDK_SQLITE_KEY>";
    public static readonly string APPLICATION_ID_IOS = "<APPLICATION_ID_IOS>";
    public static readonly string APPLICATION_ID_ANDROID = "<APPLICATION_ID_ANDROID>";
    public static readonly string SPACE_ID_ANDROID = "<SPACE_ID_ANDROID>";
    public static readonly string APPLICATION_ID_EDITOR = "<APPLICATION_ID_ANDROID>";
    public static readonly string PSN_CLIENT_ID_IOS = "<PSN_CLIENT_ID_IOS>";
    public static readonly string PSN_CLIENT_SECRET_IOS = "<PSN_CLIENT_SECRET_IOS>";
    public static readonly string PSN_CLIENT_ID_ANDROID = "<PSN_CLIENT_ID_ANDROID>";
    public static readonly string PSN_CLIENT_SECRET_ANDROID = "<PSN_CLIENT_SECRET_ANDROID>";
    public static readonly string XBL_CLIENT_ID = "<XBL_CLIENT_ID>";
    public static readonly string XBL_APP_KEY = "<XBL_APP_KEY>";
    /// <summary>
    /// The configuration is a JSON-like text block built by string concatenation, and its title id
    /// entries stay hexadecimal literals inside that text.
    /// </summary>
    public static readonly string XBL_CONFIGURATION = "{\r\n" +
                                                      "\"name\": \"SG Native SDK Samples\",\r\n" +
                                                      "\"allowedTitleIds\": [\r\n" +
                                                      "    0x1237ABCD,\r\n" +
                                                      "    0x2230ABCD,\r\n" +
                                                      "    0x2231ABCD,\r\n" +
                                                      "    0x2232ABCD,\r\n" +
                                                      "    0x2233ABCD,\r\n" +
                                                      "    0x2234ABCD,\r\n" +
                                                      "    0x1238ABCD,\r\n" +
                                                      "    0x1239ABCD,\r\n" +
                                                      "    0x1231ABCD,\r\n" +
                                                      "    0x1232ABCD,\r\n" +
                                                      "    0x1233ABCD,\r\n" +
                                                      "    0x1236ABCD,\r\n" +
                                                      "    0x2235ABCD,\r\n" +
                                                      "    0x1235ABCD,\r\n" +
                                                      "    0x1234ABCD,\r\n" +
                                                      "    0x1234ABCC\r\n" +
                                                      "]\r" +
                                                      "}\r\n";
    public static readonly string FACEBOOK_APP_ID = "<FACEBOOK_APP_ID>";
    public static readonly string UPLAY_DEFAULT_EDITOR_EMAIL = "editor.tester@mail.example";
    public static readonly string UPLAY_DEFAULT_EDITOR_PASSWORD = "<EDITOR_PASSWORD>";

    /// <summary>
    /// ANNO6_APP_ID is the Ubi-AppId header for the logout and notification requests and also the
    /// id GetGamesService looks for among a profile's applications.
    /// </summary>
    public static readonly string ANNO6_APP_ID = "<ANNO6_APP_ID>";
    public static readonly string ANNO6_SPACE_ID = "<ANNO6_SPACE_ID>";

    public static string BUILD_ID
    {
        // Debug.isDebugBuild is true in the editor and in development builds, so those report
        // TEST_PROD and MSDKHandler initializes them against UAT instead of live.
        get { return Debug.isDebugBuild ? "TEST_PROD" : "PROD"; }
    }
}

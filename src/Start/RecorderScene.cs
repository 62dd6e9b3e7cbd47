using UnityEngine;

/// <summary>
/// "recorder": the alpha recorder's own scene, loaded when the program is given its name. The
/// camera carries AlphaRecorder, one effect plays for a second, the device console shows the log and
/// the version label sits above it.
/// </summary>
public static class RecorderScene
{
    public const string Name = "recorder";

    public static void Build()
    {
        var cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        // A frame is half the screen in float pixels, so a few frames make the sheet.
        cam.AddComponent<AlphaRecorder>().MaxFramesCaptures = 4;
        var effect = new GameObject("Effect").AddComponent<ParticleSystem>();
        effect.loop = false;
        effect.duration = 1f;
        effect.Play();
        new GameObject("DeviceConsole").AddComponent<DeviceConsole>();
        new GameObject("ProjectVersion").AddComponent<ProjectVersionScript>();
    }
}

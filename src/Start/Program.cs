using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The start: registers one builder per scene with the engine stand-in, starts the log files,
/// loads "splash" and runs the commands from the file named by args[0], else from standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        LogOutput.Instance.Init();
        LogFileOutputHandler.Active = true;
        Boot();
        using (TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In)
            Engine.Run(input, Console.Out);
        LogOutput.Instance.Dispose();
        var cam = Camera.main; Console.WriteLine("CAM " + (cam == null ? "null" : cam.transform.position + " " + cam.transform.rotation + " rect " + cam.rect));
        foreach (var c in Object.FindObjectsOfType<Collider>()) Console.WriteLine("COL " + c.name + " " + c.transform.position + " en=" + c.enabled + " scr=" + (cam == null ? "" : cam.WorldToScreenPoint(c.transform.position).ToString()));
    }

    /// <summary>Registers the scene builders and loads the first scene (tests call this in-process).</summary>
    public static void Boot()
    {
        Engine.RegisterScene("splash", SplashScene.Build);
        Engine.RegisterScene("galaxy_map", GalaxyMapScene.Build);
        foreach (var type in new[] { EAsteroidType.Rock, EAsteroidType.Gas, EAsteroidType.Ice, EAsteroidType.Fire })
            Engine.RegisterScene("Galaxy" + type, () => GalaxyScene.Build(type));
        Engine.RegisterScene("SpaceStation", StationScene.Build);
        Engine.RegisterScene("GalaxyComet", () => GalaxyScene.Build(EAsteroidType.Comet));
        Engine.LoadScene("splash");
    }
}

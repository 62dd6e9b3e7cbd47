using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: registers one builder per scene with the engine stand-in, starts the log files,
/// loads "splash" (or the scene named by a first argument "recorder") and runs the commands from the
/// file named by the next argument, else from standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        LogOutput.Instance.Init();
        LogFileOutputHandler.Active = true;
        int n = args.Length > 0 && args[0] == RecorderScene.Name ? 1 : 0;
        Boot(n > 0 ? args[0] : "splash");
        using (TextReader input = args.Length > n ? new StreamReader(args[n]) : Console.In)
            Engine.Run(input, Console.Out);
        LogOutput.Instance.Dispose();
    }

    /// <summary>Registers the scene builders and loads the first scene (tests call this in-process).</summary>
    public static void Boot(string scene = "splash")
    {
        Engine.RegisterScene("splash", SplashScene.Build);
        Engine.RegisterScene("galaxy_map", GalaxyMapScene.Build);
        foreach (var type in new[] { EAsteroidType.Rock, EAsteroidType.Gas, EAsteroidType.Ice, EAsteroidType.Fire })
            Engine.RegisterScene("Galaxy" + type, () => GalaxyScene.Build(type));
        Engine.RegisterScene("SpaceStation", StationScene.Build);
        Engine.RegisterScene("GalaxyComet", () => GalaxyScene.Build(EAsteroidType.Comet));
        Engine.RegisterScene(RecorderScene.Name, RecorderScene.Build);
        Engine.LoadScene(scene);
    }
}

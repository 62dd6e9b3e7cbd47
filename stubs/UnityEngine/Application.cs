// Stand-in for UnityEngine.Application, Debug, SystemInfo, Handheld and UnityEngine.SceneManagement.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
        French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian,
        Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian,
        Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
    }
    public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
    public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            var h = logMessageReceived;
            if (h == null) return;
            try { h(condition, stackTrace, type); } catch (Exception e) { Console.Error.WriteLine("log handler failed: " + e.Message); }
        }

        public static void LoadLevel(string name) { Engine.LoadScene(name); }
        public static void LoadLevel(int index) { Engine.LoadScene(Engine.SceneName(index) ?? "#" + index); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadSceneAsync(name); }
        public static AsyncOperation LoadLevelAsync(int index) { return Engine.LoadSceneAsync(Engine.SceneName(index) ?? "#" + index); }
        public static string loadedLevelName { get { return Engine.loadedLevelName; } }
        public static int loadedLevel { get { return Engine.loadedLevel; } }

        public static string dataPath { get { return Engine.DataPath; } }
        public static string persistentDataPath { get { return Engine.PersistentDataPath; } }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        /// <summary>
        /// Fixed to local-network reachability, unlike Unity, which reports the device's actual
        /// connection.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        /// <summary>
        /// Always Android here, whatever the host; Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// A fixed string; Unity returns the application version set in the player settings.
        /// </summary>
        public static string version { get { return "1.0"; } }
        public static int targetFrameRate { get; set; } = 30;
        public static bool runInBackground { get; set; }

        /// <summary>
        /// Only logs the URL; Unity opens it in the platform's browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void Quit()
        {
            if (Engine.HasQuit) return;
            Engine.SendToAll("OnApplicationQuit", null);
            PlayerPrefs.Save();
            Engine.HasQuit = true;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Always false, unlike Unity, where it is true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }

        static void Write(LogType type, string message, bool trace)
        {
            string prefix = type == LogType.Log ? "" : type + ": ";
            Console.Error.WriteLine(prefix + message);
            Application.RaiseLog(message, trace ? new StackTrace(2, false).ToString() : "", type);
        }
        public static void Log(object message) { Write(LogType.Log, message?.ToString() ?? "Null", false); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message?.ToString() ?? "Null", false); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write(LogType.Error, message?.ToString() ?? "Null", true); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
            Application.RaiseLog(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed", true); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message?.ToString() ?? "Assertion failed", true); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return "Android OS (stand-in)"; } }
    }

    public static class Handheld
    {
        /// <summary>
        /// Plays nothing and reports success at once; Unity plays the movie full screen on the
        /// device.
        /// </summary>
        public static bool PlayFullScreenMovie(string path) { return true; }
        public static bool PlayFullScreenMovie(string path, Color bgColor) { return true; }
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return true; }
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { return true; }
        public static void Vibrate() { }
    }
}

namespace UnityEngine.SceneManagement
{
    /// Present because src imports the namespace; src calls none of it.
    internal static class SceneManagementPlaceholder { }
}

using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

namespace Game.Tests
{
    /// <summary>
    /// Runs a test body the way a new start of the program runs: the game, the engine stand-in and
    /// the other stand-ins are loaded afresh into their own AssemblyLoadContext, so every static
    /// starts anew, and the engine keeps its PlayerPrefs and logs in the given persistent-data folder.
    /// The body is a lambda without captured variables (it is re-bound inside the new context).
    /// </summary>
    public static class Sandbox
    {
        static readonly string Bin = AppContext.BaseDirectory;
        static readonly string[] Own = { "Game", "UnityEngine", "iTween", "JSONObject", "MSDK", "Playground", "Game.Tests" };

        class Context : AssemblyLoadContext
        {
            public Context() : base(isCollectible: true) { }
            protected override Assembly Load(AssemblyName name) =>
                Array.IndexOf(Own, name.Name) >= 0 ? LoadFromAssemblyPath(Path.Combine(Bin, name.Name + ".dll")) : null;
        }

        public static string NewDataDir()
        {
            var dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Runs body in a fresh start with a fresh persistent-data folder.</summary>
        public static void Run(Action body) => Run(NewDataDir(), body);

        public static void Run(string dataDir, Action body)
        {
            var context = new Context();
            try
            {
                var engine = context.LoadFromAssemblyName(new AssemblyName("UnityEngine")).GetType("UnityEngine.Engine");
                engine.GetProperty("PersistentDataPath").SetValue(null, dataDir);
                var tests = context.LoadFromAssemblyName(new AssemblyName("Game.Tests"));
                var method = (MethodInfo)tests.ManifestModule.ResolveMethod(body.Method.MetadataToken);
                object target = method.IsStatic ? null : method.DeclaringType.GetField("<>9", BindingFlags.Static | BindingFlags.Public)?.GetValue(null);
                if (!method.IsStatic && target == null)
                    throw new ArgumentException("the test body must not capture variables");
                try { method.Invoke(target, null); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
            finally { context.Unload(); }
        }
    }
}

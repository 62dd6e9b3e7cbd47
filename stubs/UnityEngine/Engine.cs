// Stand-in for the Unity player itself: object registry, lifecycle, player loop, scenes, commands and text screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for the Unity player: objects and components are registered here, and Frame drives
    /// one tick of Starts, input, FixedUpdate, Update, invokes, coroutines, LateUpdate,
    /// OnPostRender, OnGUI, end-of-frame coroutines, timed destroys and scene activation, in that
    /// order. Messages are looked up by reflection and cached per type, name and argument count,
    /// and a message that returns an IEnumerator becomes a coroutine. A scene load requested during
    /// a frame waits until that frame ends. Execute turns text commands into queued input and
    /// frames, and Show prints the UI, OnGUI records and on-screen colliders as text.
    /// </summary>
    public static class Engine
    {
        // ---- paths ----
        static string persistentPath, dataPath;
        public static string PersistentDataPath
        {
            get
            {
                if (persistentPath == null)
                {
                    var env = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA");
                    persistentPath = string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "persistent-data") : env;
                }
                Directory.CreateDirectory(persistentPath);
                return persistentPath;
            }
            set { persistentPath = value; PlayerPrefs.Unload(); }
        }
        public static string DataPath
        {
            get { return dataPath ?? (dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\')); }
            set { dataPath = value; }
        }
        public static bool HasQuit { get; internal set; }

        // ---- registry ----
        internal static GameObject constructing;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        static int serialCounter;

        internal static void RegisterObject(GameObject go) { go.serial = ++serialCounter; objects.Add(go); }
        internal static void RegisterComponent(Component c)
        {
            c.serial = ++serialCounter;
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            else if (c is Camera cam) cameras.Add(cam);
            else if (c is Collider col) colliders.Add(col);
        }
        internal static IEnumerable<GameObject> AllObjects()
        {
            for (int i = 0; i < objects.Count; i++) if (!objects[i].destroyed) yield return objects[i];
        }
        static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(o => o.destroyed);
            cameras.RemoveAll(o => o.destroyed);
            colliders.RemoveAll(o => o.destroyed);
        }

        // ---- reflection messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// Most-derived method of that name with argCount parameters (any access, base classes too).
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            lock (methodCache)
            {
                if (methodCache.TryGetValue(key, out var cached)) return cached;
                MethodInfo found = null;
                for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                {
                    foreach (var m in t.GetMethods(AnyInstance))
                        if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition) { found = m; break; }
                    if (found != null) break;
                }
                methodCache[key] = found;
                return found;
            }
        }

        /// Calls a message (0 args, or 1 arg when given and a 1-parameter method exists). Returns true if a method was found.
        internal static bool Message(MonoBehaviour b, string name, object arg, bool hasArg)
        {
            MethodInfo m = hasArg ? FindMethod(b.GetType(), name, 1) : null;
            object[] args = m != null ? new[] { arg } : null;
            if (m == null) m = FindMethod(b.GetType(), name, 0);
            if (m == null) return false;
            Invoke(b, m, args);
            return true;
        }
        static bool Call(MonoBehaviour b, string name) { var m = FindMethod(b.GetType(), name, 0); if (m == null) return false; Invoke(b, m, null); return true; }
        /// Invokes a message; one returning IEnumerator (e.g. `IEnumerator Start()`) runs as a coroutine.
        static object Invoke(MonoBehaviour target, MethodInfo m, object[] args)
        {
            try
            {
                var r = m.Invoke(target, args);
                if (r is IEnumerator e && !target.destroyed && target.gameObject.activeInHierarchy) StartCoroutine(target, e, m.Name);
                return r;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        // ---- lifecycle ----
        internal static void AwakeAndEnable(MonoBehaviour b)
        {
            if (b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (!b.destroyed && b.enabledField && b.gameObject.activeInHierarchy) EnableBehaviour(b);
        }
        internal static void EnableBehaviour(MonoBehaviour b)
        {
            if (b.enableCalled || b.destroyed) return;
            b.enableCalled = true;
            Call(b, "OnEnable");
        }
        internal static void DisableBehaviour(MonoBehaviour b)
        {
            if (!b.enableCalled) return;
            b.enableCalled = false;
            Call(b, "OnDisable");
        }

        /// Runs a change (SetActive / reparent) and then sends the activation messages it caused.
        internal static void ChangeActivation(GameObject go, Action change)
        {
            var before = go.Subtree(true).Select(g => (g, g.activeInHierarchy)).ToList();
            change();
            foreach (var (g, was) in before)
            {
                if (g.destroyed) continue;
                bool now = g.activeInHierarchy;
                if (was == now) continue;
                foreach (var c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                    if (g.activeInHierarchy != now) break;
                    if (now) AwakeAndEnable(mb);
                    else { DisableBehaviour(mb); StopCoroutines(mb, x => true); }
                }
            }
        }
        /// Awake/OnEnable for a freshly made (cloned) hierarchy that is active.
        internal static void Activate(GameObject root)
        {
            foreach (var g in root.Subtree(false).ToList())
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb && g.activeInHierarchy) AwakeAndEnable(mb);
        }

        // ---- destroy ----
        static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        internal static void ScheduleDestroy(Object o, float at) { pendingDestroy.Add((o, at)); }
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                var all = go.Subtree(true).ToList();
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour mb) DisableBehaviour(mb);
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) { StopCoroutines(mb, x => true); Call(mb, "OnDestroy"); }
                go.transform.AttachRaw(null);
                foreach (var g in all) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            }
            else if (o is Transform t) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    DisableBehaviour(mb);
                    if (mb.awoken) { StopCoroutines(mb, x => true); Call(mb, "OnDestroy"); }
                }
                c.destroyed = true;
                c.gameObject?.components.Remove(c);
            }
            else o.destroyed = true;
        }

        // ---- coroutines and invokes ----
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string name, float at, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, root = routine, methodName = methodName };
            co.stack.Push(routine);
            Advance(co, false);
            if (!co.done) coroutines.Add(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in coroutines) if (ReferenceEquals(co.owner, owner) && which(co)) co.done = true;
        }
        static void Advance(Coroutine co, bool atEndOfFrame)
        {
            co.waitingOn = null;
            while (true)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                co.waitingOn = y;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                co.lastFrame = Time.frameCount;
                co.lastAtEndOfFrame = atEndOfFrame;
                return;
            }
        }
        static bool Ready(Coroutine co, bool endOfFrame)
        {
            var w = co.waitingOn;
            if (w is WaitForEndOfFrame) return endOfFrame && !(co.lastFrame == Time.frameCount && co.lastAtEndOfFrame);
            if (endOfFrame) return false;
            if (co.lastFrame == Time.frameCount) return false;
            switch (w)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= co.resumeAt;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                case WWW www: return www.isDone;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                default: return true;
            }
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co, endOfFrame)) Advance(co, endOfFrame);
            }
            coroutines.RemoveAll(c => c.done);
        }
        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat) { invokes.Add((owner, name, Time.time + time, repeat)); }
        internal static void CancelInvoke(MonoBehaviour owner, string name) { invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (name == null || i.name == name)); }
        internal static bool IsInvoking(MonoBehaviour owner, string name) { return invokes.Any(i => ReferenceEquals(i.owner, owner) && (name == null || i.name == name)); }
        static void RunInvokes()
        {
            for (int i = 0; i < invokes.Count; i++)
            {
                var inv = invokes[i];
                if (inv.owner.destroyed) { invokes.RemoveAt(i--); continue; }
                if (Time.time < inv.at) continue;
                if (inv.repeat > 0) invokes[i] = (inv.owner, inv.name, inv.at + inv.repeat, inv.repeat);
                else invokes.RemoveAt(i--);
                if (!Message(inv.owner, inv.name, null, false))
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.name + " couldn't be called.");
            }
        }

        // ---- scenes ----
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static string pendingScene;
        static readonly List<AsyncOperation> asyncOps = new List<AsyncOperation>();
        static bool inFrame, launched;
        internal static string loadedLevelName = "";
        internal static int loadedLevel = -1;

        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
            scenes[name] = build;
        }
        internal static string SceneName(int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null; }
        public static void LoadScene(string name)
        {
            if (name == null || !scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
            if (inFrame) pendingScene = name; else DoLoad(name);
        }
        internal static AsyncOperation LoadSceneAsync(string name)
        {
            // Progress starts at 0.9 and nothing loads in the background: the next frame that
            // finds allowSceneActivation true finishes the operation and builds the scene after
            // that frame ends, unlike Unity's gradual loading.
            var op = new AsyncOperation { sceneName = name, progressValue = 0.9f };
            if (name == null || !scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings."); op.done = true; op.progressValue = 1; return op; }
            asyncOps.Add(op);
            return op;
        }
        static void DoLoad(string name)
        {
            // Saving PlayerPrefs on every scene load is this stub's own step; Unity writes them to
            // disk on quit or on an explicit Save.
            PlayerPrefs.Save();
            foreach (var go in objects.ToArray())
                if (!go.destroyed && ReferenceEquals(go.transform.parentField, null) && !go.keepOnLoad) DestroyNow(go);
            pendingDestroy.RemoveAll(p => p.obj.destroyed);
            Compact();
            loadedLevelName = name;
            loadedLevel = sceneOrder.IndexOf(name);
            try { scenes[name](); }
            catch (Exception e) { Debug.LogException(e); }
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && b.gameObject.activeInHierarchy) Message(b, "OnLevelWasLoaded", loadedLevel, true);
        }

        // ---- the loop ----
        static readonly List<(string kind, string text, Rect rect, Color color)> guiRecords = new List<(string, string, Rect, Color)>();
        static List<(string kind, string text, Rect rect, Color color)> lastGui = new List<(string, string, Rect, Color)>();

        public static void RecordGui(string kind, string text, Rect r) { guiRecords.Add((kind, text, r, GUI.contentColor)); }

        /// <summary>
        /// A fixed order by type name stands in for Unity's script execution order: InputHandler
        /// behaviours go first, any WindowManager placed before the last GameManager moves to just
        /// after it, and the rest keep registration order.
        /// </summary>
        static List<MonoBehaviour> Ordered()
        {
            var list = behaviours.Where(b => !b.destroyed).ToList();
            var input = list.Where(b => b.GetType().Name == "InputHandler").ToList();
            list.RemoveAll(b => b.GetType().Name == "InputHandler");
            list.InsertRange(0, input);
            int lastGm = list.FindLastIndex(b => b.GetType().Name == "GameManager");
            if (lastGm >= 0)
            {
                var wms = list.Take(lastGm).Where(b => b.GetType().Name == "WindowManager").ToList();
                if (wms.Count > 0)
                {
                    foreach (var w in wms) list.Remove(w);
                    list.InsertRange(list.FindLastIndex(b => b.GetType().Name == "GameManager") + 1, wms);
                }
            }
            return list;
        }
        static bool Live(MonoBehaviour b) { return !b.destroyed && b.enableCalled && b.enabledField && b.gameObject.activeInHierarchy; }

        static void RunStarts()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var pending = behaviours.Where(b => !b.started && b.awoken && Live(b)).ToList();
                if (pending.Count == 0) return;
                foreach (var b in pending)
                    if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
            }
        }

        public static void Frame()
        {
            if (inFrame) return;
            inFrame = true;
            try
            {
                Time.BeginFrame();
                Input.BeginFrame();
                RunStarts();
                // As the player does once at launch, after the first scene's Awakes and Starts.
                if (!launched) { launched = true; SendToAll("OnApplicationPause", false); SendToAll("OnApplicationFocus", true); }
                PointerEvents.Dispatch();
                var order = Ordered();
                // FixedUpdate runs exactly once per frame here, in step with Update; Unity runs it
                // zero or more times per frame on a fixed timestep.
                foreach (var b in order) if (b.started && Live(b)) Call(b, "FixedUpdate");
                foreach (var b in order) if (b.started && Live(b)) Call(b, "Update");
                RunInvokes();
                RunCoroutines(false);
                foreach (var b in order) if (b.started && Live(b)) Call(b, "LateUpdate");
                foreach (var b in order) if (b.started && Live(b) && FindMethod(b.GetType(), "OnPostRender", 0) != null && b.GetComponent<Camera>() != null) Call(b, "OnPostRender");
                guiRecords.Clear();
                // OnGUI is called once per frame here; Unity calls it once for each GUI event,
                // such as layout and repaint, so several times a frame.
                foreach (var b in order) if (b.started && Live(b)) Call(b, "OnGUI");
                lastGui = guiRecords.ToList();
                RunCoroutines(true);
                foreach (var p in pendingDestroy.ToArray())
                    if (p.at <= Time.time) { pendingDestroy.Remove(p); DestroyNow(p.obj); }
                foreach (var op in asyncOps.ToArray())
                    if (op.allowSceneActivation) { asyncOps.Remove(op); pendingScene = op.sceneName; op.done = true; op.progressValue = 1f; }
                Compact();
            }
            finally { inFrame = false; }
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; DoLoad(s); }
        }

        internal static void SendToAll(string message, object arg)
        {
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && b.gameObject.activeInHierarchy) Message(b, message, arg, true);
        }

        // ---- commands ----
        public static string Execute(string commandLine)
        {
            var line = (commandLine ?? "").Trim();
            if (line.Length == 0 || line.StartsWith("#")) return "";
            var parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            var cmd = parts[0].ToLowerInvariant();
            try
            {
                switch (cmd)
                {
                    case "frames":
                        for (int i = int.Parse(parts[1], CultureInfo.InvariantCulture); i > 0 && !HasQuit; i--) Frame();
                        return "";
                    case "wait":
                    {
                        float s = float.Parse(parts[1], CultureInfo.InvariantCulture), elapsed = 0;
                        for (int guard = 0; elapsed < s - 1e-4f && guard < 1000000 && !HasQuit; guard++)
                        {
                            Frame();
                            elapsed += Time.timeScale > 0 ? Time.deltaTime : Time.unscaledDeltaTime;
                        }
                        return "";
                    }
                    case "tap":
                    {
                        var p = new Vector2(F(parts[1]), F(parts[2]));
                        Input.Queue(p, TouchPhase.Began); Input.Queue(p, TouchPhase.Ended);
                        Frame(); Frame();
                        return "";
                    }
                    case "drag":
                    {
                        var pts = new List<Vector2>();
                        for (int i = 1; i + 1 < parts.Length; i += 2) pts.Add(new Vector2(F(parts[i]), F(parts[i + 1])));
                        if (pts.Count < 2) return "error: drag needs at least two points\n";
                        Input.Queue(pts[0], TouchPhase.Began);
                        for (int i = 0; i + 1 < pts.Count; i++)
                            for (int k = 1; k <= 4; k++) Input.Queue(Vector2.Lerp(pts[i], pts[i + 1], k / 4f), TouchPhase.Moved);
                        Input.Queue(pts[pts.Count - 1], TouchPhase.Ended);
                        while (Input.HasQueued) Frame();
                        return "";
                    }
                    case "key":
                    {
                        KeyCode k;
                        if (parts.Length < 2 || !Enum.TryParse(parts[1], true, out k)) return "error: unknown key '" + (parts.Length > 1 ? parts[1] : "") + "'\n";
                        Input.QueueKey(k);
                        Frame(); Frame();
                        return "";
                    }
                    case "click":
                    {
                        var name = line.Substring(line.IndexOf(' ') + 1).Trim();
                        var go = GameObject.Find(name) ?? AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.name.Trim() == name);
                        if (go == null) return "error: click: no active object named '" + name + "'\n";
                        string result = null;
                        PointerEvents.pendingClick = () => result = PointerEvents.Click(go);
                        Frame();
                        return result ?? "";
                    }
                    case "pause": SendToAll("OnApplicationPause", true); SendToAll("OnApplicationFocus", false); return "";
                    case "resume": SendToAll("OnApplicationPause", false); SendToAll("OnApplicationFocus", true); return "";
                    case "show": return Show();
                    case "quit": Application.Quit(); return "";
                    default: return "error: unknown command '" + parts[0] + "'\n";
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                return "error: bad arguments in '" + line + "'\n";
            }
        }
        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        public static void Run(TextReader input, TextWriter output)
        {
            string line;
            while (!HasQuit && (line = input.ReadLine()) != null)
            {
                var r = Execute(line);
                if (r.Length > 0) { output.Write(r.EndsWith("\n") ? r : r + "\n"); output.Flush(); }
            }
        }

        // ---- the screen as text ----
        public static string Show()
        {
            var sb = new StringBuilder();
            sb.Append("== scene ").Append(loadedLevelName).Append(" (frame ").Append(Time.frameCount)
              .Append(", t=").Append(Time.time.ToString("0.00", CultureInfo.InvariantCulture)).Append("s)\n");
            foreach (var go in PointerEvents.UiDrawOrder())
            {
                var line = new StringBuilder();
                var txt = go.GetComponent<UnityEngine.UI.Text>();
                if (txt != null && txt.enabled) line.Append("  text=\"").Append(Esc(txt.text)).Append('"');
                var img = go.GetComponent<UnityEngine.UI.Image>();
                if (img != null && img.enabled) line.Append("  sprite=").Append(img.sprite != null ? img.sprite.name : "none");
                var btn = go.GetComponent<UnityEngine.UI.Button>();
                if (btn != null) line.Append("  button(").Append(btn.interactable ? "interactable" : "disabled").Append(')');
                var tog = go.GetComponent<UnityEngine.UI.Toggle>();
                if (tog != null) line.Append("  toggle(").Append(tog.isOn ? "on" : "off").Append(')');
                if (line.Length == 0) continue;
                var graphic = go.GetComponent<UnityEngine.UI.Graphic>();
                if (graphic != null && btn == null && tog == null && graphic.color.a <= 0f && (txt == null || txt.text == "")) continue;  // fully transparent
                float alpha = PointerEvents.GroupAlpha(go);
                if (alpha < 1f) line.Append("  alpha=").Append(alpha.ToString("0.##", CultureInfo.InvariantCulture));
                var r = ((RectTransform)go.transform).ScreenRect();
                var p = go.transform.position;
                sb.Append("[ui] ").Append(PathOf(go.transform)).Append(line)
                  .Append("  @(").Append(I(p.x)).Append(',').Append(I(p.y)).Append(") ").Append(I(r.width)).Append('x').Append(I(r.height)).Append('\n');
            }
            foreach (var g in lastGui)
                sb.Append("[gui] ").Append(g.kind.ToLowerInvariant()).Append(" \"").Append(Esc(g.text)).Append("\" @(").Append(I(g.rect.x)).Append(',').Append(I(g.rect.y))
                  .Append(") ").Append(I(g.rect.width)).Append('x').Append(I(g.rect.height))
                  .Append(g.color == Color.white ? "" : "  color=" + Hex(g.color)).Append('\n');
            var cam = Camera.main;
            if (cam != null)
                foreach (var col in colliders.ToArray())
                {
                    if (col.destroyed || !col.enabled || !col.gameObject.activeInHierarchy) continue;
                    var sp = cam.WorldToScreenPoint(col.WorldCenter);
                    if (sp.z <= 0) continue;
                    sb.Append("[3d] ").Append(col.gameObject.name).Append(" collider @screen(").Append(I(sp.x)).Append(',').Append(I(sp.y)).Append(")\n");
                }
            return sb.ToString();
        }
        static string Hex(Color32 c) { return string.Format("#{0:x2}{1:x2}{2:x2}{3:x2}", c.r, c.g, c.b, c.a); }
        static string I(float f) { return ((int)Math.Round(f)).ToString(CultureInfo.InvariantCulture); }
        static string Esc(string s) { return (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "").Replace("\n", "\\n"); }
        internal static string PathOf(Transform t)
        {
            var names = new List<string>();
            for (; !ReferenceEquals(t, null); t = t.parentField) names.Add(t.gameObject.name);
            names.Reverse();
            return string.Join("/", names);
        }
    }
}

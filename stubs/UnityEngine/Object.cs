// Stand-in for UnityEngine.Object: Unity null, names, Instantiate (deep clone), Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Follows Unity's null rules, where a destroyed object compares equal to null and tests false,
    /// and hands Destroy and DestroyImmediate to Engine. Instantiate builds a fresh GameObject tree
    /// with one new component for each source component. It then copies field values through a map
    /// from originals to copies, so references inside the tree land on the clones.
    /// </summary>
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        internal static int nextId;
        internal bool destroyed;
        string objName;
        internal int instanceId = ++nextId;
        public HideFlags hideFlags;

        public virtual string name { get { return objName; } set { objName = value; } }
        public int GetInstanceID() { return instanceId; }
        public override string ToString() { return (name ?? "") + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return other is Object o ? this == o : (other == null && destroyed); }
        public override int GetHashCode() { return instanceId; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        // ---- Instantiate ----
        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
        public static Object Instantiate(Object original, Transform parent) { var c = Cloner.Clone(original, null, null); Cloner.Reparent(c, parent); return c; }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, position, rotation); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

        // ---- Destroy ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, Time.time + t);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        /// <summary>
        /// allowDestroyingAssets is ignored here, unlike Unity, which refuses to destroy assets
        /// unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (ReferenceEquals(go, null)) return;
            go.transform.root.gameObject.keepOnLoad = true;
        }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var result = new List<Object>();
            foreach (var go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                // Asked for UnityEngine.Object itself, this returns only GameObjects, unlike
                // Unity, which also returns components and other loaded objects.
                if (type.IsAssignableFrom(typeof(GameObject))) { result.Add(go); continue; }
                foreach (var c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) result.Add(c);
            }
            return result.ToArray();
        }
    }

    /// Deep clone of GameObject hierarchies for Instantiate: every field of any access is copied (also event
    /// listeners, as the start wires prefab buttons in code); references into the original hierarchy, also
    /// inside lists, arrays, [Serializable] objects, delegates and closures, are re-pointed at the copies.
    static class Cloner
    {
        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static void Reparent(Object clone, Transform parent)
        {
            var t = clone as GameObject != null ? ((GameObject)clone).transform : (clone as Component)?.transform;
            if (!ReferenceEquals(t, null)) t.SetParent(parent, false);
        }

        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (ReferenceEquals(srcGo, null))
            {
                var copy = (Object)memberwise.Invoke(original, null);
                copy.name = original.name + "(Clone)";
                copy.instanceId = ++Object.nextId;
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component src, Component dst)>();
            var newRoot = CloneTree(srcGo, null, map, pairs);
            newRoot.name = srcGo.name + "(Clone)";
            foreach (var (src, dst) in pairs) CopyFields(src, dst, map);
            // transform values after fields (transform fields are handled here, not copied raw)
            foreach (var (src, dst) in pairs)
                if (src is Transform st) ((Transform)dst).CopyFrom(st);
            if (pos.HasValue) newRoot.transform.position = pos.Value;
            if (rot.HasValue) newRoot.transform.rotation = rot.Value;
            Engine.Activate(newRoot);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, src.transform is RectTransform, src.activeSelf, false);
            go.layer = src.layer; go.tag = src.tag;
            map[src] = go;
            map[src.transform] = go.transform;
            pairs.Add((src.transform, go.transform));
            if (!ReferenceEquals(parent, null)) go.transform.AttachRaw(parent);
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = go.AddComponentRaw(c.GetType());
                map[c] = nc;
                pairs.Add((c, nc));
            }
            foreach (var child in src.transform.children.ToArray())
                if (!child.gameObject.destroyed) CloneTree(child.gameObject, go.transform, map, pairs);
            return go;
        }

        static FieldInfo[] Fields(Type t)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(t, out var fs)) return fs;
                var list = new List<FieldInfo>();
                for (var b = t; b != null && b != typeof(object); b = b.BaseType)
                {
                    if (b == typeof(Object) || b == typeof(Component) || b == typeof(MonoBehaviour) || b == typeof(Transform) || b == typeof(RectTransform)) continue;
                    foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        list.Add(f);
                }
                return fieldCache[t] = list.ToArray();
            }
        }

        /// <summary>
        /// Values come from every instance field that Fields finds, not only serialized fields as
        /// in Unity, so private and non-serialized state carries over too.
        /// </summary>
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in Fields(src.GetType()))
                f.SetValue(dst, CloneValue(f.GetValue(src), map));
        }

        static object CloneValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType || t.IsPointer) return v;
            if (map.TryGetValue(v, out var mapped)) return mapped;
            if (v is Object) return v;
            if (v is Type || v is MemberInfo) return v;
            if (v is Array arr)
            {
                var na = (Array)arr.Clone();
                map[v] = na;
                if (arr.Rank == 1 && !t.GetElementType().IsPrimitive)
                    for (int i = 0; i < arr.Length; i++) na.SetValue(CloneValue(arr.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (var e in (IList)v) nl.Add(CloneValue(e, map));
                return nl;
            }
            if (v is Delegate d)
            {
                Delegate result = null;
                foreach (var part in d.GetInvocationList())
                {
                    var target = part.Target == null ? null : CloneValue(part.Target, map);
                    var nd = ReferenceEquals(target, part.Target) ? part : Delegate.CreateDelegate(part.GetType(), target, part.Method);
                    result = Delegate.Combine(result, nd);
                }
                map[v] = result;
                return result;
            }
            string ns = t.Namespace ?? "";
            bool deep = t.IsDefined(typeof(SerializableAttribute), false) && !ns.StartsWith("System")
                || ns.StartsWith("UnityEngine.Events")
                || t.IsDefined(typeof(CompilerGeneratedAttribute), false) && t.Name.Contains("DisplayClass");
            if (!deep) return v;
            // a fresh instance (field initializers run), then the serialized fields copied over it
            var copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            map[v] = copy;
            CopyFields(v, copy, map);
            return copy;
        }
    }
}

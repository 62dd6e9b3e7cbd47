// Stand-in for UnityEngine.Camera (plain perspective/orthographic projection), Physics raycasts against
// sphere and box colliders, Collider types and Renderer types.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float depth;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>
        /// With no enabled, active camera tagged MainCamera, this stub falls back to the first
        /// enabled, active camera it finds; Unity returns null in that case.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (var c in Engine.cameras)
                {
                    if (c.destroyed || !c.enabled || !c.gameObject.activeInHierarchy) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    if (any == null) any = c;
                }
                return any;
            }
        }

        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
            set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }
        public float aspect { get { var r = pixelRect; return r.height == 0 ? 1f : r.width / r.height; } }

        float HalfHeight(float depth)
        {
            return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = local.z, hh = HalfHeight(z), hw = hh * aspect;
            var r = pixelRect;
            if (hh == 0) return new Vector3(r.x + r.width / 2, r.y + r.height / 2, z);
            return new Vector3(r.x + r.width * (0.5f + 0.5f * local.x / hw), r.y + r.height * (0.5f + 0.5f * local.y / hh), z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var r = pixelRect;
            float z = position.z, hh = HalfHeight(z), hw = hh * aspect;
            float nx = r.width == 0 ? 0 : (position.x - r.x) / r.width * 2f - 1f, ny = r.height == 0 ? 0 : (position.y - r.y) / r.height * 2f - 1f;
            var local = new Vector3(nx * hw, ny * hh, z);
            return transform.position + transform.rotation * local;
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            if (orthographic)
            {
                var o = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
                return new Ray(o, transform.forward);
            }
            var far = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
            var origin = transform.position;
            var dir = far - origin;
            return new Ray(origin + dir * nearClipPlane, dir);
        }
    }

    public struct Ray
    {
        Vector3 o, d;
        public Ray(Vector3 origin, Vector3 direction) { o = origin; d = Norm(direction); }
        public Vector3 origin { get { return o; } set { o = value; } }
        public Vector3 direction { get { return d; } set { d = Norm(value); } }
        public Vector3 GetPoint(float distance) { return o + d * distance; }
        static Vector3 Norm(Vector3 v)
        {
            float m = (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
            return m > 1e-9f ? new Vector3(v.x / m, v.y / m, v.z / m) : new Vector3(0, 0, 0);
        }
        public override string ToString() { return "Origin: " + o + ", Dir: " + d; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            var hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }
        public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            var list = new List<RaycastHit>();
            foreach (var c in Engine.colliders.ToArray())
            {
                if (c.destroyed || !c.enabled || !c.gameObject.activeInHierarchy || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
                float t;
                // The hit's normal is never filled in, so it stays zero; Unity gives the surface
                // normal at the hit point.
                if (c.Intersect(ray, out t) && t <= maxDistance)
                    list.Add(new RaycastHit { collider = c, distance = t, point = ray.GetPoint(t) });
            }
            // Hits come back sorted by distance here; Unity does not guarantee any order for
            // RaycastAll.
            return list.OrderBy(h => h.distance).ToArray();
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual Vector3 WorldCenter { get { return transform.position; } }
        /// <summary>
        /// A collider type that does not override this is never hit by a raycast in this stub;
        /// Unity tests every collider shape.
        /// </summary>
        internal virtual bool Intersect(Ray ray, out float t) { t = 0; return false; }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;
        internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal override bool Intersect(Ray ray, out float t)
        {
            var s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            var oc = ray.origin - WorldCenter;
            var d = ray.direction;
            float b = oc.x * d.x + oc.y * d.y + oc.z * d.z;
            float c = oc.x * oc.x + oc.y * oc.y + oc.z * oc.z - r * r;
            float disc = b * b - c;
            t = 0;
            if (disc < 0) return false;
            float sq = (float)Math.Sqrt(disc);
            t = -b - sq;
            // A ray that starts inside the sphere hits it at the far side here; Unity does not
            // report colliders that contain the ray's origin.
            if (t < 0) t = -b + sq;
            return t >= 0;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public Vector3 center;
        internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal override bool Intersect(Ray ray, out float t)
        {
            var o = transform.InverseTransformPoint(ray.origin);
            var p = transform.InverseTransformPoint(ray.origin + ray.direction);
            float[] oo = { o.x, o.y, o.z }, dd = { p.x - o.x, p.y - o.y, p.z - o.z };
            float[] lo = { center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2 };
            float[] hi = { center.x + size.x / 2, center.y + size.y / 2, center.z + size.z / 2 };
            float tmin = 0, tmax = float.PositiveInfinity;
            t = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-9f) { if (oo[i] < lo[i] || oo[i] > hi[i]) return false; continue; }
                float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            // A ray that starts inside the box gets a hit at distance 0 here; Unity does not
            // report colliders that contain the ray's origin.
            t = tmin;
            return true;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material sharedMaterial;
        /// <summary>
        /// The getter returns the shared material itself; Unity's material getter gives the
        /// renderer its own copy of the shared material on first use.
        /// </summary>
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
        public Material[] materials { get { return sharedMaterial == null ? new Material[0] : new[] { sharedMaterial }; } set { sharedMaterial = value != null && value.Length > 0 ? value[0] : null; } }
        /// <summary>
        /// This stub only checks enabled and active; Unity's isVisible is true only while some
        /// camera actually renders the object.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public bool flipX, flipY;
    }
}

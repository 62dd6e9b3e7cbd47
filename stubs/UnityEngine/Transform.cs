// Stand-in for UnityEngine.Transform and RectTransform: hierarchy, local/world space, Find, siblings.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = new Quaternion(0, 0, 0, 1);
        Vector3 localScl = new Vector3(1, 1, 1);

        internal Transform() { }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return ReferenceEquals(parentField, null) ? localPos : parentField.TransformPoint(localPos); }
            set { localPos = ReferenceEquals(parentField, null) ? value : parentField.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return ReferenceEquals(parentField, null) ? localRot : parentField.rotation * localRot; }
            set { localRot = ReferenceEquals(parentField, null) ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale
        {
            get { var s = localScl; return ReferenceEquals(parentField, null) ? s : Vector3.Scale(parentField.lossyScale, s); }
        }

        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } set { rotation = Quaternion.LookRotation(value, new Vector3(0, 1, 0)); } }
        public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
        public Vector3 up { get { return rotation * new Vector3(0, 1, 0); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = localPos + localRot * Vector3.Scale(localScl, p);
            return ReferenceEquals(parentField, null) ? local : parentField.TransformPoint(local);
        }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var inParent = ReferenceEquals(parentField, null) ? p : parentField.InverseTransformPoint(p);
            var v = Quaternion.Inverse(localRot) * (inParent - localPos);
            return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        // ---- hierarchy ----
        public Transform parent { get { return parentField; } set { SetParent(value, true); } }
        public Transform root { get { var t = this; while (!ReferenceEquals(t.parentField, null)) t = t.parentField; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { for (int i = 0; i < children.Count; i++) yield return children[i]; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentField)) return;
            for (var a = p; !ReferenceEquals(a, null); a = a.parentField)
                if (ReferenceEquals(a, this)) { Debug.LogError("SetParent: cannot parent an object to its own child"); return; }
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            Engine.ChangeActivation(gameObject, () => AttachRaw(p));
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var ps = ReferenceEquals(parentField, null) ? new Vector3(1, 1, 1) : parentField.lossyScale;
                localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
        }
        internal void AttachRaw(Transform p)
        {
            if (!ReferenceEquals(parentField, null)) parentField.children.Remove(this);
            parentField = p;
            if (!ReferenceEquals(p, null)) p.children.Add(this);
        }

        public Transform Find(string path)
        {
            if (path == null) return null;
            Transform cur = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in cur.children) if (!c.gameObject.destroyed && c.gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }
        public Transform FindChild(string path) { return Find(path); }

        /// <summary>
        /// A transform without a parent always reports sibling index 0 here, and SetSiblingIndex
        /// does nothing for it, whereas Unity keeps an order among a scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return ReferenceEquals(parentField, null) ? 0 : parentField.children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            if (ReferenceEquals(parentField, null)) return;
            var list = parentField.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        // ---- motion ----
        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo) { position = position + (relativeTo == Space.World ? translation : TransformDirection(translation)); }
        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) { Translate(new Vector3(x, y, z), relativeTo); }
        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRot = localRot * q; else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self) localRot = localRot * q; else rotation = q * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) { LookAt(target.position, new Vector3(0, 1, 0)); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, new Vector3(0, 1, 0)); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = worldPosition - position;
            if (d.x != 0 || d.y != 0 || d.z != 0) rotation = Quaternion.LookRotation(d, worldUp);
        }

        internal virtual void CopyFrom(Transform src) { localPos = src.localPos; localRot = src.localRot; localScl = src.localScl; }
        internal void TakeOver(Transform old)
        {
            CopyFrom(old);
            parentField = old.parentField;
            if (!ReferenceEquals(parentField, null)) parentField.children[parentField.children.IndexOf(old)] = this;
            foreach (var c in old.children) { c.parentField = this; children.Add(c); }
            old.children.Clear();
            old.parentField = null;
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }

        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        /// <summary>
        /// The rect is built from sizeDelta and pivot alone, and anchorMin and anchorMax never
        /// enter it, so SetSizeWithCurrentAnchors just stores the size; in Unity, anchors that are
        /// spread apart make the rect size depend on the parent rect.
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
        /// <summary>
        /// anchoredPosition here is just localPosition's x and y, with anchors and the parent rect
        /// ignored, whereas Unity measures it from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition { get { var p = localPosition; return new Vector2(p.x, p.y); } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
        }
        public void GetWorldCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = TransformPoint(new Vector3(r.x, r.y, 0));
            corners[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0));
            corners[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0));
            corners[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0));
        }

        /// The rect in screen pixels (axis-aligned box of the world corners).
        internal Rect ScreenRect()
        {
            var c = new Vector3[4];
            GetWorldCorners(c);
            float x0 = Math.Min(c[0].x, c[2].x), x1 = Math.Max(c[0].x, c[2].x), y0 = Math.Min(c[0].y, c[2].y), y1 = Math.Max(c[0].y, c[2].y);
            return new Rect(x0, y0, x1 - x0, y1 - y0);
        }

        internal override void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            if (src is RectTransform r) { sizeDelta = r.sizeDelta; pivot = r.pivot; anchorMin = r.anchorMin; anchorMax = r.anchorMax; }
        }
    }
}

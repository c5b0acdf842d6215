// Stand-in for UnityEngine.Transform and RectTransform (Unity engine, not available here): ordered hierarchy and local/world position, rotation, scale.
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform par;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        internal Transform() { }

        public Transform parent { get { return par; } set { SetParent(value); } }
        public Transform root { get { var t = this; while (t.par != null) t = t.par; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index)
        {
            // a placeholder stands for a prefab whose children exist: missing ones are made blank
            while (index >= children.Count && index >= 0 && gameObject.IsPlaceholder) FindPath("child" + children.Count, true);
            return children[index];
        }
        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
        public int GetSiblingIndex() { return par != null ? par.children.IndexOf(this) : Engine.roots.IndexOf(gameObject); }
        public void SetSiblingIndex(int index)
        {
            // Root objects keep their order here, unlike Unity, which reorders a root object among
            // the scene's root objects.
            if (par == null) return;
            par.children.Remove(this);
            par.children.Insert(Mathf.Clamp(index, 0, par.children.Count), this);
        }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p == par) return;
            if (p != null && IsAncestorOf(p)) { Debug.LogError("SetParent: a parent can't be its own child"); return; }
            Vector3 wp = position, wsc = lossyScale; Quaternion wr = rotation;
            bool wasLive = gameObject.Live, wasWorld = gameObject.World;
            if (par != null) par.children.Remove(this); else Engine.roots.Remove(gameObject);
            par = p;
            if (p != null) p.children.Add(this);
            else { gameObject.world = wasWorld; if (wasWorld) Engine.roots.Add(gameObject); }
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var ps = p != null ? p.lossyScale : Vector3.one;
                ls = new Vector3(Div(wsc.x, ps.x), Div(wsc.y, ps.y), Div(wsc.z, ps.z));
            }
            if (wasLive != gameObject.Live) Lifecycle.Propagate(gameObject, !wasLive);
        }
        bool IsAncestorOf(Transform t) { for (; t != null; t = t.par) if (t == this) return true; return false; }
        static float Div(float a, float b) { return b == 0f ? a : a / b; }
        internal Transform ParentRaw { set { par = value; } }

        /// <summary>
        /// On a placeholder, each missing part of the path is made as a blank child, where Unity
        /// gives null.
        /// </summary>
        public Transform Find(string path) { return FindPath(path, gameObject.IsPlaceholder); }
        public Transform FindChild(string path) { return Find(path); }
        internal Transform FindPath(string path, bool create)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.children) if (c.gameObject.name == part) { next = c; break; }
                if (next == null)
                {
                    if (!create) return null;
                    var go = new GameObject(part, false, true) { phDepth = t.gameObject.PlaceholderDepth };
                    go.transform.SetParent(t, false);
                    next = go.transform;
                }
                t = next;
            }
            return t;
        }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
        public Vector3 position
        {
            get { return par == null ? lp : par.TransformPoint(lp); }
            set { lp = par == null ? value : par.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return par == null ? lr : par.rotation * lr; }
            set { lr = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale(par.lossyScale, ls); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = lp + lr * Vector3.Scale(ls, p);
            return par == null ? v : par.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(lr) * ((par == null ? p : par.InverseTransformPoint(p)) - lp);
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }

        public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }
        public void Rotate(Vector3 euler, Space space)
        {
            var q = Quaternion.Euler(euler);
            if (space == Space.Self) lr = lr * q; else rotation = q * rotation;
        }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
        public void Rotate(Vector3 axis, float angle, Space space)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            if (space == Space.Self) lr = lr * q; else rotation = q * rotation;
        }
        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
        }

        internal virtual void CopyFrom(Transform s) { lp = s.lp; lr = s.lr; ls = s.ls; }
    }

    public enum Space { World = 0, Self = 1 }

    public sealed class RectTransform : Transform
    {
        Vector2 size = new Vector2(100f, 100f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// This reads and writes localPosition x and y directly, with no part played by anchors and
        /// pivot, unlike Unity, which measures from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { var p = localPosition; return new Vector2(p.x, p.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector2 sizeDelta { get { return size; } set { size = value; } }
        /// <summary>
        /// The size comes from sizeDelta alone, while Unity adds the span between the anchors times
        /// the parent's size, so stretched anchors give a different rect here.
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y); } }
        internal override void CopyFrom(Transform s)
        {
            base.CopyFrom(s);
            if (s is RectTransform r) { size = r.size; anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; }
        }
    }
}

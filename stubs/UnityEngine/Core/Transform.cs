// Part of the Unity engine stand-in: Transform hierarchy with local/world position, rotation and scale; RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }
        internal override void Bind(GameObject go) { base.Bind(go); m_Alive = true; }

        internal static void CopyLocal(Transform from, Transform to)
        {
            to.m_LocalPosition = from.m_LocalPosition; to.m_LocalRotation = from.m_LocalRotation; to.m_LocalScale = from.m_LocalScale;
            if (from is RectTransform a && to is RectTransform b) { b.m_SizeDelta = a.m_SizeDelta; b.m_Pivot = a.m_Pivot; b.m_AnchorMin = a.m_AnchorMin; b.m_AnchorMax = a.m_AnchorMax; }
        }

        public bool hasChanged { get; set; }
        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; hasChanged = true; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; hasChanged = true; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; hasChanged = true; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        /// <summary>
        /// The scales are multiplied component by component and rotation is ignored, so under a
        /// rotated parent with non-uniform scale the result can differ from Unity, which derives
        /// lossyScale from the world matrix.
        /// </summary>
        public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = m_LocalRotation * Vector3.Scale(m_LocalScale, p) + m_LocalPosition;
            return m_Parent == null ? v : m_Parent.TransformPoint(v);
        }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
            v = Quaternion.Inverse(m_LocalRotation) * (v - m_LocalPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }
        public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
        public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.FromAffine(TransformPoint); } }
        public Matrix4x4 worldToLocalMatrix { get { return Matrix4x4.FromAffine(InverseTransformPoint); } }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
        public Vector3 TransformVector(Vector3 v) { return TransformPoint(v) - TransformPoint(Vector3.zero); }
        public Vector3 InverseTransformVector(Vector3 v) { return InverseTransformPoint(v) - InverseTransformPoint(Vector3.zero); }

        public void Translate(Vector3 t) { Translate(t, Space.Self); }
        public void Translate(Vector3 t, Space relativeTo) { position += relativeTo == Space.World ? t : TransformDirection(t); }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Translate(float x, float y, float z, Space s) { Translate(new Vector3(x, y, z), s); }
        public void Translate(Vector3 t, Transform relativeTo) { position += relativeTo == null ? t : relativeTo.TransformDirection(t); }
        public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }
        public void Rotate(Vector3 euler, Space s)
        {
            var q = Quaternion.Euler(euler);
            if (s == Space.Self) localRotation = m_LocalRotation * q; else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(float x, float y, float z, Space s) { Rotate(new Vector3(x, y, z), s); }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
        public void Rotate(Vector3 axis, float angle, Space s)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            if (s == Space.Self) localRotation = m_LocalRotation * q; else rotation = q * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition) { var d = worldPosition - position; if (d != Vector3.zero) rotation = Quaternion.LookRotation(d); }
        public void LookAt(Vector3 worldPosition, Vector3 up) { var d = worldPosition - position; if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, up); }

        // hierarchy
        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount { get { return m_Children.Count; } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent)) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot make " + name + " a child of itself or of its own child."); return; }
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            bool was = gameObject.activeInHierarchy;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            if (p != null && !gameObject.m_InScene && p.gameObject.m_IsAsset == false) { }
            Scene.ParentChanged(gameObject, was);
        }
        internal void SetParentRaw(Transform p)
        {
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
        }
        public Transform GetChild(int index)
        {
            if (index >= 0 && index < m_Children.Count) return m_Children[index];
            // On a placeholder GameObject, an index past the end adds empty children named child0,
            // child1 and so on up to that index, instead of throwing as Unity does; for example,
            // index 2 with no children creates child0, child1 and child2 and returns child2.
            if (gameObject.m_Placeholder && index >= 0)
            {
                while (m_Children.Count <= index) Placeholder.MakeChild(this, "child" + m_Children.Count);
                return m_Children[index];
            }
            throw new UnityException("Transform child out of bounds");
        }
        public Transform Find(string n)
        {
            var t = FindPath(n, false);
            // Under a placeholder GameObject, a path that is not found is built instead: each
            // missing segment is created as a new placeholder child, so a non-empty path never
            // gives null here, whereas Unity returns null.
            if (t == null && gameObject.m_Placeholder && !string.IsNullOrEmpty(n))
            {
                t = this;
                foreach (var part in n.Split('/'))
                {
                    var c = t.FindDirect(part, false);
                    t = c ?? Placeholder.MakeChild(t, part);
                }
            }
            return t;
        }
        public Transform FindChild(string n) { return Find(n); }
        internal Transform FindActive(string path) { return FindPath(path, true); }
        Transform FindPath(string path, bool activeOnly)
        {
            if (path == null) return null;
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                if (part == "..") { t = t.m_Parent; if (t == null) return null; continue; }
                t = t.FindDirect(part, activeOnly);
                if (t == null) return null;
            }
            return t;
        }
        Transform FindDirect(string n, bool activeOnly)
        {
            foreach (var c in m_Children) if (c.name == n && (!activeOnly || c.gameObject.m_ActiveSelf)) return c;
            return null;
        }
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.m_Parent) if (ReferenceEquals(t, p)) return true; return false; }
        public int GetSiblingIndex() { return m_Parent == null ? Scene.RootIndex(gameObject) : m_Parent.m_Children.IndexOf(this); }
        public void SetSiblingIndex(int i)
        {
            // On a root transform this does nothing, so SetAsFirstSibling and SetAsLastSibling
            // leave the order of the roots unchanged; Unity reorders the roots of the scene.
            if (m_Parent == null) return;
            var l = m_Parent.m_Children; l.Remove(this);
            l.Insert(Mathf.Clamp(i, 0, l.Count), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public void DetachChildren() { foreach (var c in m_Children.ToArray()) c.SetParent(null); }
        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 m_SizeDelta = new Vector2(100, 100);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f);
        public enum Edge { Left, Right, Top, Bottom }
        public enum Axis { Horizontal, Vertical }

        /// <summary>
        /// The anchored position is just the local x and y; in Unity it is measured from the anchor
        /// reference point, so the two agree only when that point lies at the parent's local
        /// origin, as with centred anchors under a parent whose pivot is centred.
        /// </summary>
        public Vector2 anchoredPosition { get { return new Vector2(localPosition.x, localPosition.y); } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
        public Vector2 offsetMin { get { return anchoredPosition - Vector2.Scale(size, m_Pivot); } set { var max = offsetMax; SetOffsets(value, max); } }
        public Vector2 offsetMax { get { return anchoredPosition + Vector2.Scale(size, Vector2.one - m_Pivot); } set { var min = offsetMin; SetOffsets(min, value); } }
        void SetOffsets(Vector2 min, Vector2 max)
        {
            var ps = ParentSize() * 1f;
            var anchorSize = Vector2.Scale(ps, m_AnchorMax - m_AnchorMin);
            var s = max - min;
            m_SizeDelta = s - anchorSize;
            anchoredPosition = min + Vector2.Scale(s, m_Pivot);
        }
        Vector2 ParentSize()
        {
            var p = m_Parent as RectTransform;
            if (p != null) return p.rect.size;
            return new Vector2(Screen.width, Screen.height);
        }
        Vector2 size { get { return m_SizeDelta + Vector2.Scale(ParentSize(), m_AnchorMax - m_AnchorMin); } }
        public Rect rect { get { var s = size; return new Rect(-m_Pivot.x * s.x, -m_Pivot.y * s.y, s.x, s.y); } }
        public void SetSizeWithCurrentAnchors(Axis axis, float s)
        {
            var ps = ParentSize();
            if (axis == Axis.Horizontal) m_SizeDelta.x = s - ps.x * (m_AnchorMax.x - m_AnchorMin.x);
            else m_SizeDelta.y = s - ps.y * (m_AnchorMax.y - m_AnchorMin.y);
        }
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float s)
        {
            int axis = edge == Edge.Left || edge == Edge.Right ? 0 : 1;
            bool end = edge == Edge.Right || edge == Edge.Top;
            var ps = ParentSize();
            float a = end ? 1 : 0;
            var amin = m_AnchorMin; var amax = m_AnchorMax; var sd = m_SizeDelta; var lp = localPosition;
            amin[axis] = a; amax[axis] = a; sd[axis] = s;
            float parentEdge = (a - 0.5f) * ps[axis];
            lp[axis] = end ? parentEdge - inset - s * (1 - m_Pivot[axis]) : parentEdge + inset + s * m_Pivot[axis];
            m_AnchorMin = amin; m_AnchorMax = amax; m_SizeDelta = sd; localPosition = lp;
        }
        public void GetLocalCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin); corners[1] = new Vector3(r.xMin, r.yMax);
            corners[2] = new Vector3(r.xMax, r.yMax); corners[3] = new Vector3(r.xMax, r.yMin);
        }
        public void GetWorldCorners(Vector3[] corners)
        {
            GetLocalCorners(corners);
            for (int i = 0; i < 4; i++) corners[i] = TransformPoint(corners[i]);
        }
        public void ForceUpdateRectTransforms() { }
    }
}

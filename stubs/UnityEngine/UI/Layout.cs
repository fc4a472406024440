// Part of the Unity engine stand-in: UnityEngine.UI auto-layout (layout groups, fitters, LayoutElement, LayoutRebuilder, LayoutUtility).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
        public Rect Add(Rect rect) { return new Rect(rect.x - left, rect.y - top, rect.width + horizontal, rect.height + vertical); }
        public Rect Remove(Rect rect) { return new Rect(rect.x + left, rect.y + top, rect.width - horizontal, rect.height - vertical); }
        public override string ToString() { return string.Format("RectOffset (l:{0} r:{1} t:{2} b:{3})", left, right, top, bottom); }
    }
}

namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }
    }
    public interface ILayoutController { void SetLayoutHorizontal(); void SetLayoutVertical(); }
    public interface ILayoutGroup : ILayoutController { }
    public interface ILayoutSelfController : ILayoutController { }
    public interface ILayoutIgnorer { bool ignoreLayout { get; } }

    public static class LayoutUtility
    {
        public static float GetMinSize(RectTransform rect, int axis) { return axis == 0 ? GetMinWidth(rect) : GetMinHeight(rect); }
        public static float GetPreferredSize(RectTransform rect, int axis) { return axis == 0 ? GetPreferredWidth(rect) : GetPreferredHeight(rect); }
        public static float GetFlexibleSize(RectTransform rect, int axis) { return axis == 0 ? GetFlexibleWidth(rect) : GetFlexibleHeight(rect); }
        public static float GetMinWidth(RectTransform rect) { return GetLayoutProperty(rect, e => e.minWidth, 0); }
        public static float GetPreferredWidth(RectTransform rect) { return Mathf.Max(GetMinWidth(rect), GetLayoutProperty(rect, e => e.preferredWidth, 0)); }
        public static float GetFlexibleWidth(RectTransform rect) { return GetLayoutProperty(rect, e => e.flexibleWidth, 0); }
        public static float GetMinHeight(RectTransform rect) { return GetLayoutProperty(rect, e => e.minHeight, 0); }
        public static float GetPreferredHeight(RectTransform rect) { return Mathf.Max(GetMinHeight(rect), GetLayoutProperty(rect, e => e.preferredHeight, 0)); }
        public static float GetFlexibleHeight(RectTransform rect) { return GetLayoutProperty(rect, e => e.flexibleHeight, 0); }
        public static float GetLayoutProperty(RectTransform rect, Func<ILayoutElement, float> property, float defaultValue)
        {
            ILayoutElement source;
            return GetLayoutProperty(rect, property, defaultValue, out source);
        }
        /// The value of the highest-priority elements on the object (the largest among equals); negative values don't count.
        public static float GetLayoutProperty(RectTransform rect, Func<ILayoutElement, float> property, float defaultValue, out ILayoutElement source)
        {
            source = null;
            if (rect == null) return 0;
            float value = defaultValue;
            int best = int.MinValue;
            foreach (var c in rect.GetComponents<Component>())
            {
                var e = c as ILayoutElement;
                if (e == null || (c is Behaviour b && !b.isActiveAndEnabled)) continue;
                int p = e.layoutPriority;
                if (p < best) continue;
                float v = property(e);
                if (v < 0) continue;
                if (p > best) { value = v; best = p; source = e; }
                else if (v > value) { value = v; source = e; }
            }
            return value;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour, ILayoutElement, ILayoutIgnorer
    {
        [SerializeField] bool m_IgnoreLayout;
        [SerializeField] float m_MinWidth = -1, m_MinHeight = -1, m_PreferredWidth = -1, m_PreferredHeight = -1, m_FlexibleWidth = -1, m_FlexibleHeight = -1;
        [SerializeField] int m_LayoutPriority = 1;
        protected LayoutElement() { }
        public virtual bool ignoreLayout { get { return m_IgnoreLayout; } set { m_IgnoreLayout = value; } }
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        /// <summary>
        /// These setters only store the value and mark no layout dirty, unlike Unity, where a
        /// changed value marks the layout for rebuild; here a group notices a change only when it
        /// alters the child's preferred or flexible size in the group's Signature.
        /// </summary>
        public virtual float minWidth { get { return m_MinWidth; } set { m_MinWidth = value; } }
        public virtual float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
        public virtual float preferredWidth { get { return m_PreferredWidth; } set { m_PreferredWidth = value; } }
        public virtual float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; } }
        public virtual float flexibleWidth { get { return m_FlexibleWidth; } set { m_FlexibleWidth = value; } }
        public virtual float flexibleHeight { get { return m_FlexibleHeight; } set { m_FlexibleHeight = value; } }
        public virtual int layoutPriority { get { return m_LayoutPriority; } set { m_LayoutPriority = value; } }
    }

    /// Layout controllers re-run when what they depend on changes (checked each LateUpdate, as Unity does when it is
    /// marked dirty), so positions code gives a laid-out child stand until the layout's inputs change.
    public abstract class LayoutController : UIBehaviour
    {
        string m_Signature;
        internal bool m_Dirty = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        internal abstract string Signature();
        internal void CheckAndRebuild()
        {
            if (!isActiveAndEnabled || rectTransform == null) return;
            if (!m_Dirty && Signature() == m_Signature) return;
            LayoutRebuilder.ForceRebuildLayoutImmediate(LayoutRebuilder.LayoutRoot(rectTransform));
        }
        internal void Applied() { m_Dirty = false; m_Signature = Signature(); }
        protected override void OnEnable() { base.OnEnable(); m_Dirty = true; }
        protected override void OnDisable() { LayoutRebuilder.MarkLayoutForRebuild(rectTransform); base.OnDisable(); }
        protected virtual void LateUpdate() { CheckAndRebuild(); }
        protected void SetDirty() { m_Dirty = true; }
        protected void SetProperty<T>(ref T field, T value) { if (Equals(field, value)) return; field = value; SetDirty(); }
        internal abstract void Apply(int axis);
    }

    [DisallowMultipleComponent, RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : LayoutController, ILayoutElement, ILayoutGroup
    {
        RectOffset m_PaddingField = new RectOffset();
        int m_OwnPadding;
        protected RectOffset m_Padding
        {
            get
            {
                if (UIUtil.Reown(this, ref m_OwnPadding) && m_PaddingField != null)
                    m_PaddingField = new RectOffset(m_PaddingField.left, m_PaddingField.right, m_PaddingField.top, m_PaddingField.bottom);
                return m_PaddingField;
            }
            set { var p = m_Padding; m_PaddingField = value; }
        }
        [SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;
        protected LayoutGroup() { }
        public RectOffset padding { get { return m_Padding; } set { if (m_Padding == value) return; m_Padding = value; SetDirty(); } }
        public TextAnchor childAlignment { get { return m_ChildAlignment; } set { SetProperty(ref m_ChildAlignment, value); } }

        protected List<RectTransform> rectChildren
        {
            get
            {
                var list = new List<RectTransform>();
                var rt = rectTransform;
                if (rt == null) return list;
                for (int i = 0; i < rt.childCount; i++)
                {
                    var c = rt.GetChild(i) as RectTransform;
                    if (c == null || !c.gameObject.activeInHierarchy) continue;
                    bool ignore = false;
                    foreach (var comp in c.GetComponents<Component>())
                        if (comp is ILayoutIgnorer ig && (!(comp is Behaviour b) || b.isActiveAndEnabled) && ig.ignoreLayout) ignore = true;
                    if (!ignore) list.Add(c);
                }
                return list;
            }
        }

        /// <summary>
        /// These are empty here, unlike Unity, where they gather the children and cache the totals
        /// that the size properties then return; here each size property recomputes through Totals
        /// on every read.
        /// </summary>
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return Totals(0).x; } }
        public virtual float preferredWidth { get { return Totals(0).y; } }
        public virtual float flexibleWidth { get { return Totals(0).z; } }
        public virtual float minHeight { get { return Totals(1).x; } }
        public virtual float preferredHeight { get { return Totals(1).y; } }
        public virtual float flexibleHeight { get { return Totals(1).z; } }
        public virtual int layoutPriority { get { return 0; } }
        /// (min, preferred, flexible) of the whole group on an axis.
        protected abstract Vector3 Totals(int axis);
        public virtual void SetLayoutHorizontal() { Apply(0); }
        public virtual void SetLayoutVertical() { Apply(1); }

        protected float GetAlignmentOnAxis(int axis) { return axis == 0 ? ((int)m_ChildAlignment % 3) * 0.5f : ((int)m_ChildAlignment / 3) * 0.5f; }
        protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
        {
            float required = requiredSpaceWithoutPadding + (axis == 0 ? m_Padding.horizontal : m_Padding.vertical);
            float surplus = rectTransform.rect.size[axis] - required;
            return (axis == 0 ? m_Padding.left : m_Padding.top) + surplus * GetAlignmentOnAxis(axis);
        }
        /// Places a child with its left/top edge `pos` from the group's left/top edge; a size >= 0 also sets its size.
        protected void SetChildAlongAxis(RectTransform child, int axis, float pos, float size = -1f)
        {
            if (child == null) return;
            if (size >= 0) child.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, size);
            else size = child.rect.size[axis];
            var r = rectTransform.rect;
            // Unlike Unity, which first moves the child's anchors to the group's top-left corner
            // and then writes anchoredPosition, this keeps the child's anchors and writes
            // localPosition. It also always multiplies the size by the child's localScale, where
            // Unity's overload without a scale argument uses a factor of one.
            var lp = child.localPosition;
            float s = child.localScale[axis];
            if (axis == 0) lp.x = r.xMin + pos + size * s * child.pivot.x;
            else lp.y = r.yMax - pos - size * s * (1f - child.pivot.y);
            child.localPosition = lp;
        }

        internal override string Signature()
        {
            var sb = new StringBuilder();
            var rt = rectTransform;
            sb.Append(rt.rect.size).Append(rt.pivot).Append(m_Padding).Append(m_ChildAlignment).Append(Settings());
            foreach (var c in rectChildren)
                sb.Append('|').Append(c.GetInstanceID()).Append(c.rect.size).Append(c.pivot).Append(c.localScale)
                  .Append(LayoutUtility.GetPreferredWidth(c)).Append(',').Append(LayoutUtility.GetPreferredHeight(c))
                  .Append(',').Append(LayoutUtility.GetFlexibleWidth(c)).Append(',').Append(LayoutUtility.GetFlexibleHeight(c));
            return sb.ToString();
        }
        protected abstract string Settings();
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;
        [SerializeField] protected bool m_ChildForceExpandWidth = true, m_ChildForceExpandHeight = true;
        [SerializeField] protected bool m_ChildControlWidth = true, m_ChildControlHeight = true;
        /// <summary>
        /// childScaleWidth and childScaleHeight only feed Settings here, and no child size reads
        /// them, unlike Unity, where they scale each child's sizes by its localScale.
        /// </summary>
        [SerializeField] protected bool m_ChildScaleWidth, m_ChildScaleHeight, m_ReverseArrangement;
        public float spacing { get { return m_Spacing; } set { SetProperty(ref m_Spacing, value); } }
        public bool childForceExpandWidth { get { return m_ChildForceExpandWidth; } set { SetProperty(ref m_ChildForceExpandWidth, value); } }
        public bool childForceExpandHeight { get { return m_ChildForceExpandHeight; } set { SetProperty(ref m_ChildForceExpandHeight, value); } }
        public bool childControlWidth { get { return m_ChildControlWidth; } set { SetProperty(ref m_ChildControlWidth, value); } }
        public bool childControlHeight { get { return m_ChildControlHeight; } set { SetProperty(ref m_ChildControlHeight, value); } }
        public bool childScaleWidth { get { return m_ChildScaleWidth; } set { SetProperty(ref m_ChildScaleWidth, value); } }
        public bool childScaleHeight { get { return m_ChildScaleHeight; } set { SetProperty(ref m_ChildScaleHeight, value); } }
        public bool reverseArrangement { get { return m_ReverseArrangement; } set { SetProperty(ref m_ReverseArrangement, value); } }
        protected abstract bool IsVertical { get; }
        protected override string Settings() { return string.Join(",", m_Spacing, m_ChildForceExpandWidth, m_ChildForceExpandHeight, m_ChildControlWidth, m_ChildControlHeight, m_ChildScaleWidth, m_ChildScaleHeight, m_ReverseArrangement); }

        void ChildSizes(RectTransform child, int axis, out float min, out float pref, out float flex)
        {
            bool control = axis == 0 ? m_ChildControlWidth : m_ChildControlHeight;
            bool expand = axis == 0 ? m_ChildForceExpandWidth : m_ChildForceExpandHeight;
            // An uncontrolled child keeps its rect size here, where Unity reads its sizeDelta; the
            // two agree only when the child's anchors meet on that axis.
            if (!control) { min = pref = child.rect.size[axis]; flex = 0; }
            else { min = LayoutUtility.GetMinSize(child, axis); pref = LayoutUtility.GetPreferredSize(child, axis); flex = LayoutUtility.GetFlexibleSize(child, axis); }
            if (expand) flex = Mathf.Max(flex, 1);
        }

        List<RectTransform> Ordered() { var l = rectChildren; if (m_ReverseArrangement) l.Reverse(); return l; }

        protected override Vector3 Totals(int axis)
        {
            float pad = axis == 0 ? m_Padding.horizontal : m_Padding.vertical;
            float tMin = pad, tPref = pad, tFlex = 0;
            bool across = IsVertical ^ (axis == 1);
            var kids = rectChildren;
            foreach (var c in kids)
            {
                float min, pref, flex;
                ChildSizes(c, axis, out min, out pref, out flex);
                if (across) { tMin = Mathf.Max(min + pad, tMin); tPref = Mathf.Max(pref + pad, tPref); tFlex = Mathf.Max(flex, tFlex); }
                else { tMin += min + m_Spacing; tPref += pref + m_Spacing; tFlex += flex; }
            }
            if (!across && kids.Count > 0) { tMin -= m_Spacing; tPref -= m_Spacing; }
            return new Vector3(tMin, Mathf.Max(tMin, tPref), tFlex);
        }

        internal override void Apply(int axis)
        {
            float size = rectTransform.rect.size[axis];
            bool control = axis == 0 ? m_ChildControlWidth : m_ChildControlHeight;
            float align = GetAlignmentOnAxis(axis);
            bool across = IsVertical ^ (axis == 1);
            float pad = axis == 0 ? m_Padding.horizontal : m_Padding.vertical;
            var kids = Ordered();
            if (across)
            {
                float inner = size - pad;
                foreach (var c in kids)
                {
                    float min, pref, flex;
                    ChildSizes(c, axis, out min, out pref, out flex);
                    float required = Mathf.Clamp(inner, min, flex > 0 ? size : pref);
                    float start = GetStartOffset(axis, required);
                    if (control) SetChildAlongAxis(c, axis, start, required);
                    else SetChildAlongAxis(c, axis, start + (required - c.rect.size[axis]) * align);
                }
                return;
            }
            var totals = Totals(axis);
            float pos = axis == 0 ? m_Padding.left : m_Padding.top;
            float flexMul = 0, surplus = size - totals.y;
            if (surplus > 0)
            {
                if (totals.z == 0) pos = GetStartOffset(axis, totals.y - pad);
                else flexMul = surplus / totals.z;
            }
            float lerp = totals.x != totals.y ? Mathf.Clamp01((size - totals.x) / (totals.y - totals.x)) : 0;
            foreach (var c in kids)
            {
                float min, pref, flex;
                ChildSizes(c, axis, out min, out pref, out flex);
                float childSize = Mathf.Lerp(min, pref, lerp) + flex * flexMul;
                if (control) SetChildAlongAxis(c, axis, pos, childSize);
                else SetChildAlongAxis(c, axis, pos + (childSize - c.rect.size[axis]) * align);
                pos += childSize + m_Spacing;
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { protected HorizontalLayoutGroup() { } protected override bool IsVertical { get { return false; } } }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { protected VerticalLayoutGroup() { } protected override bool IsVertical { get { return true; } } }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft = 0, UpperRight = 1, LowerLeft = 2, LowerRight = 3 }
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }
        [SerializeField] protected Corner m_StartCorner = Corner.UpperLeft;
        [SerializeField] protected Axis m_StartAxis = Axis.Horizontal;
        [SerializeField] protected Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;
        [SerializeField] protected Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] protected int m_ConstraintCount = 2;
        protected GridLayoutGroup() { }
        public Corner startCorner { get { return m_StartCorner; } set { SetProperty(ref m_StartCorner, value); } }
        public Axis startAxis { get { return m_StartAxis; } set { SetProperty(ref m_StartAxis, value); } }
        public Vector2 cellSize { get { return m_CellSize; } set { SetProperty(ref m_CellSize, value); } }
        public Vector2 spacing { get { return m_Spacing; } set { SetProperty(ref m_Spacing, value); } }
        public Constraint constraint { get { return m_Constraint; } set { SetProperty(ref m_Constraint, value); } }
        public int constraintCount { get { return m_ConstraintCount; } set { SetProperty(ref m_ConstraintCount, Mathf.Max(1, value)); } }
        protected override string Settings() { return string.Join(",", m_StartCorner, m_StartAxis, m_CellSize, m_Spacing, m_Constraint, m_ConstraintCount); }

        protected override Vector3 Totals(int axis)
        {
            int n = rectChildren.Count;
            if (axis == 0)
            {
                int minCols, prefCols;
                if (m_Constraint == Constraint.FixedColumnCount) minCols = prefCols = m_ConstraintCount;
                else if (m_Constraint == Constraint.FixedRowCount) minCols = prefCols = Mathf.CeilToInt(n / (float)m_ConstraintCount - 0.001f);
                else { minCols = 1; prefCols = Mathf.CeilToInt(Mathf.Sqrt(n)); }
                return new Vector3(m_Padding.horizontal + (m_CellSize.x + m_Spacing.x) * minCols - m_Spacing.x,
                                   m_Padding.horizontal + (m_CellSize.x + m_Spacing.x) * prefCols - m_Spacing.x, -1);
            }
            int rows;
            if (m_Constraint == Constraint.FixedColumnCount) rows = Mathf.CeilToInt(n / (float)m_ConstraintCount - 0.001f);
            else if (m_Constraint == Constraint.FixedRowCount) rows = m_ConstraintCount;
            else
            {
                float width = rectTransform.rect.width;
                int cols = Mathf.Max(1, Mathf.FloorToInt((width - m_Padding.horizontal + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x)));
                rows = Mathf.CeilToInt(n / (float)cols);
            }
            float h = m_Padding.vertical + (m_CellSize.y + m_Spacing.y) * rows - m_Spacing.y;
            return new Vector3(h, h, -1);
        }

        internal override void Apply(int axis)
        {
            var kids = rectChildren;
            int n = kids.Count;
            var size = rectTransform.rect.size;
            int cellsX, cellsY;
            if (m_Constraint == Constraint.FixedColumnCount) { cellsX = m_ConstraintCount; cellsY = n > cellsX ? n / cellsX + (n % cellsX > 0 ? 1 : 0) : 1; }
            else if (m_Constraint == Constraint.FixedRowCount) { cellsY = m_ConstraintCount; cellsX = n > cellsY ? n / cellsY + (n % cellsY > 0 ? 1 : 0) : 1; }
            else
            {
                cellsX = m_CellSize.x + m_Spacing.x <= 0 ? int.MaxValue : Mathf.Max(1, Mathf.FloorToInt((size.x - m_Padding.horizontal + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x)));
                cellsY = m_CellSize.y + m_Spacing.y <= 0 ? int.MaxValue : Mathf.Max(1, Mathf.FloorToInt((size.y - m_Padding.vertical + m_Spacing.y + 0.001f) / (m_CellSize.y + m_Spacing.y)));
            }
            int cornerX = (int)m_StartCorner % 2, cornerY = (int)m_StartCorner / 2;
            int perMain, actualX, actualY;
            if (m_StartAxis == Axis.Horizontal)
            {
                perMain = cellsX;
                actualX = Mathf.Clamp(cellsX, 1, Mathf.Max(1, n));
                actualY = Mathf.Clamp(cellsY, 1, Mathf.Max(1, Mathf.CeilToInt(n / (float)perMain)));
            }
            else
            {
                perMain = cellsY;
                actualY = Mathf.Clamp(cellsY, 1, Mathf.Max(1, n));
                actualX = Mathf.Clamp(cellsX, 1, Mathf.Max(1, Mathf.CeilToInt(n / (float)perMain)));
            }
            var required = new Vector2(actualX * m_CellSize.x + (actualX - 1) * m_Spacing.x, actualY * m_CellSize.y + (actualY - 1) * m_Spacing.y);
            float start = GetStartOffset(axis, required[axis]);
            for (int i = 0; i < n; i++)
            {
                int px, py;
                if (m_StartAxis == Axis.Horizontal) { px = i % perMain; py = i / perMain; }
                else { px = i / perMain; py = i % perMain; }
                if (cornerX == 1) px = actualX - 1 - px;
                if (cornerY == 1) py = actualY - 1 - py;
                int cell = axis == 0 ? px : py;
                SetChildAlongAxis(kids[i], axis, start + (m_CellSize[axis] + m_Spacing[axis]) * cell, m_CellSize[axis]);
            }
        }
    }

    [ExecuteAlways, RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : LayoutController, ILayoutSelfController
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        [SerializeField] protected FitMode m_HorizontalFit = FitMode.Unconstrained;
        [SerializeField] protected FitMode m_VerticalFit = FitMode.Unconstrained;
        protected ContentSizeFitter() { }
        public FitMode horizontalFit { get { return m_HorizontalFit; } set { SetProperty(ref m_HorizontalFit, value); } }
        public FitMode verticalFit { get { return m_VerticalFit; } set { SetProperty(ref m_VerticalFit, value); } }
        public virtual void SetLayoutHorizontal() { Apply(0); }
        public virtual void SetLayoutVertical() { Apply(1); }
        float Wanted(int axis)
        {
            var fit = axis == 0 ? m_HorizontalFit : m_VerticalFit;
            if (fit == FitMode.Unconstrained) return -1;
            return fit == FitMode.MinSize ? LayoutUtility.GetMinSize(rectTransform, axis) : LayoutUtility.GetPreferredSize(rectTransform, axis);
        }
        internal override void Apply(int axis)
        {
            float w = Wanted(axis);
            if (w >= 0) rectTransform.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, w);
        }
        internal override string Signature()
        {
            var s = rectTransform.rect.size;
            float w = Wanted(0), h = Wanted(1);
            // settled when every fitted axis already has its wanted size
            bool ok = (w < 0 || Mathf.Abs(s.x - w) < 0.01f) && (h < 0 || Mathf.Abs(s.y - h) < 0.01f);
            return ok ? "ok" + m_HorizontalFit + m_VerticalFit : "dirty";
        }
    }

    [ExecuteAlways, RequireComponent(typeof(RectTransform)), DisallowMultipleComponent]
    public class AspectRatioFitter : LayoutController, ILayoutSelfController
    {
        public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }
        [SerializeField] AspectMode m_AspectMode = AspectMode.None;
        [SerializeField] float m_AspectRatio = 1;
        protected AspectRatioFitter() { }
        public AspectMode aspectMode { get { return m_AspectMode; } set { SetProperty(ref m_AspectMode, value); } }
        public float aspectRatio { get { return m_AspectRatio; } set { SetProperty(ref m_AspectRatio, value); } }
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
        internal override string Signature()
        {
            var p = rectTransform.parent as RectTransform;
            return rectTransform.rect.size + "/" + (p != null ? p.rect.size.ToString() : "") + m_AspectMode + m_AspectRatio;
        }
        internal override void Apply(int axis)
        {
            if (axis != 0 || m_AspectRatio <= 0) return;
            var rt = rectTransform;
            var size = rt.rect.size;
            var p = rt.parent as RectTransform;
            var ps = p != null ? p.rect.size : new Vector2(Screen.width, Screen.height);
            switch (m_AspectMode)
            {
                case AspectMode.WidthControlsHeight: rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.x / m_AspectRatio); break;
                case AspectMode.HeightControlsWidth: rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.y * m_AspectRatio); break;
                case AspectMode.FitInParent:
                case AspectMode.EnvelopeParent:
                    bool fitW = (ps.y * m_AspectRatio < ps.x) ^ (m_AspectMode == AspectMode.FitInParent);
                    float w = fitW ? ps.x : ps.y * m_AspectRatio, h = fitW ? ps.x / m_AspectRatio : ps.y;
                    // Unlike Unity, which stretches the anchors to the parent's corners and sets
                    // only the sizeDelta that differs on one axis, this centers both anchors and
                    // sets the full size. The rect comes out the same, but the anchors are left
                    // different.
                    rt.anchorMin = rt.anchorMax = new Vector2(0.5f, 0.5f);
                    rt.sizeDelta = new Vector2(w, h);
                    rt.anchoredPosition = Vector2.zero;
                    break;
            }
        }
    }

    public class LayoutRebuilder
    {
        LayoutRebuilder() { }

        /// The highest ancestor still inside the chain of layout groups above rect.
        internal static RectTransform LayoutRoot(RectTransform rect)
        {
            var root = rect;
            for (var p = rect.parent as RectTransform; p != null; p = p.parent as RectTransform)
            {
                var g = UIUtil.Get<LayoutGroup>(p);
                if (g == null || !g.isActiveAndEnabled) break;
                root = p;
            }
            return root;
        }

        /// Runs every layout controller of the subtree: widths top-down, then heights top-down.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null) return;
            var ctrls = new List<LayoutController>();
            Collect(layoutRoot, ctrls);
            for (int axis = 0; axis < 2; axis++)
                foreach (var c in ctrls)
                {
                    if (c == null || !c.isActiveAndEnabled) continue;
                    // An exception from one controller is logged here and the remaining
                    // controllers still run, unlike Unity's rebuild, which does not catch it.
                    try { c.Apply(axis); } catch (Exception e) { Debug.LogException(e); }
                }
            foreach (var c in ctrls) if (c != null) c.Applied();
        }
        static void Collect(Transform t, List<LayoutController> into)
        {
            if (!t.gameObject.activeInHierarchy) return;
            var own = t.GetComponents<LayoutController>();
            // a node's own size (fitters) comes before the layout of its children
            foreach (var c in own) if (!(c is LayoutGroup)) into.Add(c);
            foreach (var c in own) if (c is LayoutGroup) into.Add(c);
            // This descends into every active child, even below a node with no layout controller,
            // unlike Unity, which stops descending at such a node. Only LayoutController
            // subclasses are gathered here, where Unity calls any ILayoutController component.
            for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), into);
        }

        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            for (Transform t = rect; t != null; t = t.parent)
            {
                bool any = false;
                // Unlike Unity, which climbs to the layout root and queues that root for the next
                // canvas update, this sets the dirty flag on every controller of rect and its
                // ancestors. It stops at the first ancestor that has no controller.
                foreach (var c in t.GetComponents<LayoutController>()) { c.m_Dirty = true; any = true; }
                if (!any && t != rect) break;
            }
        }

        internal static void RebuildAllDirty()
        {
            foreach (var c in Object.FindObjectsOfType<LayoutController>()) c.CheckAndRebuild();
        }
    }
}

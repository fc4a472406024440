// Part of the Unity engine stand-in: UnityEngine.UI graphics (Graphic, Image, RawImage, Text, Mask, effects) and GraphicRaycaster.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// UI graphics that keep colours, sprites and layout sizes but draw, mask and clip nothing,
    /// while GraphicRaycaster hit-tests every active raycast-target Graphic in the scene against
    /// its RectTransform and orders the hits by canvas sorting order, then by hierarchy path.
    /// </summary>
    public interface ICanvasElement { void Rebuild(CanvasUpdate executing); Transform transform { get; } void LayoutComplete(); void GraphicUpdateComplete(); bool IsDestroyed(); }
    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }
    public interface IMaskable { void RecalculateMasking(); }
    public interface IClippable { GameObject gameObject { get; } void RecalculateClipping(); RectTransform rectTransform { get; } void Cull(Rect clipRect, bool validRect); void SetClipRect(Rect value, bool validRect); }

    /// Base of every UI visual: colour, material, raycast target. Nothing is drawn; colour fades act on the CanvasRenderer.
    [RequireComponent(typeof(RectTransform)), RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour, ICanvasElement
    {
        static Material s_DefaultUI;
        public static Material defaultGraphicMaterial
        {
            get { if (s_DefaultUI == null) s_DefaultUI = new Material(Shader.Find("UI/Default")); return s_DefaultUI; }
        }

        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        [NonSerialized] IEnumerator m_Fade;
        int m_OwnFade;

        public virtual Color color { get { return m_Color; } set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public Vector4 raycastPadding { get; set; }
        public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }
        public virtual Material material { get { return m_Material != null ? m_Material : defaultMaterial; } set { if (m_Material == value) return; m_Material = value; SetMaterialDirty(); } }
        public virtual Material materialForRendering { get { return material; } }
        public virtual Texture mainTexture { get { return null; } }
        /// <summary>
        /// Fixed at 0 in this stub; in Unity it is the CanvasRenderer's absolute depth, -1 for a
        /// graphic the canvas does not draw.
        /// </summary>
        public int depth { get { return 0; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Canvas canvas
        {
            get
            {
                for (var t = transform; t != null; t = t.parent) { var c = UIUtil.Get<Canvas>(t); if (c != null && c.enabled) return c; }
                return null;
            }
        }
        public CanvasRenderer canvasRenderer
        {
            get { var r = UIUtil.Get<CanvasRenderer>(this); if (r == null && gameObject != null) r = gameObject.AddComponent<CanvasRenderer>(); return r; }
        }

        /// <summary>
        /// These dirty and rebuild hooks do nothing here, and the Register callbacks drop their
        /// action; in Unity, dirtying queues a canvas rebuild and calls the registered callbacks.
        /// </summary>
        public virtual void SetAllDirty() { SetLayoutDirty(); SetVerticesDirty(); SetMaterialDirty(); }
        public virtual void SetLayoutDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }
        public virtual void Rebuild(CanvasUpdate update) { }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }
        public virtual void SetNativeSize() { }
        public virtual void OnCullingChanged() { }
        public virtual void RegisterDirtyLayoutCallback(Events.UnityAction action) { }
        public virtual void UnregisterDirtyLayoutCallback(Events.UnityAction action) { }
        public virtual void RegisterDirtyVerticesCallback(Events.UnityAction action) { }
        public virtual void UnregisterDirtyVerticesCallback(Events.UnityAction action) { }
        public virtual void RegisterDirtyMaterialCallback(Events.UnityAction action) { }
        public virtual void UnregisterDirtyMaterialCallback(Events.UnityAction action) { }
        protected virtual void UpdateGeometry() { }
        protected virtual void UpdateMaterial() { }

        public Rect GetPixelAdjustedRect() { return rectTransform != null ? rectTransform.rect : new Rect(); }
        /// <summary>
        /// Returns the point unchanged, and GetPixelAdjustedRect returns the plain rect; Unity
        /// snaps both to pixels on a pixel-perfect canvas.
        /// </summary>
        public Vector2 PixelAdjustPoint(Vector2 point) { return point; }

        /// Hit test at a screen point: inside the rect, and passing every raycast filter (masks, canvas groups) up to the canvas.
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            // Unlike Unity, whose Graphic.Raycast leaves the rectangle test to GraphicRaycaster,
            // this stub rejects points outside the rect here and ignores raycastPadding.
            if (!isActiveAndEnabled || rectTransform == null || !RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera)) return false;
            bool groupsCount = true;
            for (var t = transform; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (var c in t.GetComponents<Component>())
                {
                    if (c is Canvas cv && cv.enabled && cv.overrideSorting) stop = true;
                    var filter = c as ICanvasRaycastFilter;
                    if (filter == null) continue;
                    if (c is Behaviour b && !b.enabled) continue;
                    if (c is CanvasGroup g)
                    {
                        if (!groupsCount) continue;
                        if (g.ignoreParentGroups) groupsCount = false;
                    }
                    if (!filter.IsRaycastLocationValid(sp, eventCamera)) return false;
                }
                if (stop) break;
            }
            return true;
        }

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true); }
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            var cr = canvasRenderer;
            if (cr == null || (!useRGB && !useAlpha)) return;
            Color from = cr.GetColor();
            Color to = useRGB ? targetColor : new Color(from.r, from.g, from.b, targetColor.a);
            if (!useAlpha) to.a = from.a;
            if (UIUtil.Reown(this, ref m_OwnFade)) m_Fade = null;
            if (m_Fade != null) { StopCoroutine(m_Fade); m_Fade = null; }
            if (duration <= 0f || !isActiveAndEnabled) { cr.SetColor(to); return; }
            m_Fade = Fade(cr, from, to, duration, ignoreTimeScale);
            StartCoroutine(m_Fade);
        }
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            CrossFadeColor(new Color(1f, 1f, 1f, alpha), duration, ignoreTimeScale, true, false);
        }
        IEnumerator Fade(CanvasRenderer cr, Color from, Color to, float duration, bool unscaled)
        {
            for (float t = 0f; t < duration;)
            {
                t += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                if (cr == null) yield break;
                cr.SetColor(Color.Lerp(from, to, Mathf.Clamp01(t / duration)));
                yield return null;
            }
            m_Fade = null;
        }

        protected override void OnDisable() { if (m_Fade != null) { StopCoroutine(m_Fade); m_Fade = null; } base.OnDisable(); }
    }

    public abstract class MaskableGraphic : Graphic, IMaskable, IClippable
    {
        [Serializable] public class CullStateChangedEvent : Events.UnityEvent<bool> { }
        CullStateChangedEvent m_OnCullStateChanged;
        int m_Own;
        public CullStateChangedEvent onCullStateChanged
        {
            get { if (UIUtil.Reown(this, ref m_Own)) m_OnCullStateChanged = new CullStateChangedEvent(); return m_OnCullStateChanged; }
            set { var e = onCullStateChanged; m_OnCullStateChanged = value; }
        }
        public bool maskable { get; set; } = true;
        public bool isMaskingGraphic { get; set; }
        /// <summary>
        /// Masking, clipping and culling are no-ops in this stub; Unity builds a stencil material
        /// here for graphics under a Mask and culls or clips them under a RectMask2D.
        /// </summary>
        public virtual Material GetModifiedMaterial(Material baseMaterial) { return baseMaterial; }
        public virtual void RecalculateMasking() { }
        public virtual void RecalculateClipping() { }
        public virtual void Cull(Rect clipRect, bool validRect) { }
        public virtual void SetClipRect(Rect value, bool validRect) { }
        public virtual void SetClipSoftness(Vector2 clipSoftness) { }
    }

    public class Image : MaskableGraphic, ILayoutElement, ICanvasRaycastFilter
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public enum OriginHorizontal { Left, Right }
        public enum OriginVertical { Bottom, Top }
        public enum Origin90 { BottomLeft, TopLeft, TopRight, BottomRight }
        public enum Origin180 { Bottom, Left, Top, Right }
        public enum Origin360 { Bottom, Right, Top, Left }

        [SerializeField] Sprite m_Sprite;
        [NonSerialized] Sprite m_OverrideSprite;
        [SerializeField] Type m_Type = Type.Simple;
        [SerializeField] float m_FillAmount = 1f;
        [SerializeField] FillMethod m_FillMethod = FillMethod.Radial360;

        protected Image() { }
        public Sprite sprite { get { return m_Sprite; } set { if (m_Sprite == value) return; m_Sprite = value; SetAllDirty(); } }
        public Sprite overrideSprite { get { return activeSprite; } set { m_OverrideSprite = value; SetAllDirty(); } }
        Sprite activeSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; } }
        public Type type { get { return m_Type; } set { m_Type = value; SetVerticesDirty(); } }
        public bool preserveAspect { get; set; }
        public bool fillCenter { get; set; } = true;
        public FillMethod fillMethod { get { return m_FillMethod; } set { m_FillMethod = value; fillOrigin = 0; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public bool fillClockwise { get; set; } = true;
        public int fillOrigin { get; set; }
        public bool useSpriteMesh { get; set; }
        public float pixelsPerUnitMultiplier { get; set; } = 1f;
        public float alphaHitTestMinimumThreshold { get; set; }
        [Obsolete] public float eventAlphaThreshold { get { return 1 - alphaHitTestMinimumThreshold; } set { alphaHitTestMinimumThreshold = 1 - value; } }
        /// <summary>
        /// Fixed here, so SetNativeSize and the preferred sizes use raw sprite pixels; Unity reads
        /// the sprite border and derives pixelsPerUnit from the sprite and the canvas.
        /// </summary>
        public bool hasBorder { get { return false; } }
        public float pixelsPerUnit { get { return 1f; } }
        public override Texture mainTexture { get { var s = activeSprite; return s != null ? s.texture : null; } }
        public static Material defaultETC1GraphicMaterial { get { return defaultGraphicMaterial; } }

        public override void SetNativeSize()
        {
            var s = activeSprite;
            if (s == null || rectTransform == null) return;
            var r = s.rect;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(r.width, r.height) / pixelsPerUnit;
            SetAllDirty();
        }

        /// <summary>
        /// Always accepts the point, unlike Unity, which tests the sprite's alpha there when
        /// alphaHitTestMinimumThreshold is above 0.
        /// </summary>
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) { return true; }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return 0; } }
        public virtual float preferredWidth { get { var s = activeSprite; return s == null ? 0 : s.rect.width / pixelsPerUnit; } }
        public virtual float flexibleWidth { get { return -1; } }
        public virtual float minHeight { get { return 0; } }
        public virtual float preferredHeight { get { var s = activeSprite; return s == null ? 0 : s.rect.height / pixelsPerUnit; } }
        public virtual float flexibleHeight { get { return -1; } }
        public virtual int layoutPriority { get { return 0; } }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        [SerializeField] Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);
        protected RawImage() { }
        public Texture texture { get { return m_Texture; } set { if (m_Texture == value) return; m_Texture = value; SetAllDirty(); } }
        public Rect uvRect { get { return m_UVRect; } set { m_UVRect = value; SetVerticesDirty(); } }
        public override Texture mainTexture { get { return m_Texture; } }
        public override void SetNativeSize()
        {
            var tex = mainTexture;
            if (tex == null || rectTransform == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(Mathf.Round(tex.width * uvRect.width), Mathf.Round(tex.height * uvRect.height));
        }
    }

    /// Text with a rough size estimate (no font metrics here): a CJK character is fontSize wide, others about half of it.
    public class Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] Font m_Font;
        protected Text() { }

        public virtual string text { get { return m_Text; } set { value = value ?? string.Empty; if (m_Text == value) return; m_Text = value; SetLayoutDirty(); } }
        public Font font { get { return m_Font; } set { m_Font = value; SetAllDirty(); } }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
        public bool alignByGeometry { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public bool supportRichText { get; set; } = true;
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMinSize { get; set; } = 10;
        public int resizeTextMaxSize { get; set; } = 40;
        public HorizontalWrapMode horizontalOverflow { get; set; } = HorizontalWrapMode.Wrap;
        public VerticalWrapMode verticalOverflow { get; set; } = VerticalWrapMode.Truncate;
        public float pixelsPerUnit { get { return 1f; } }
        public override Texture mainTexture { get { return null; } }
        public void FontTextureChanged() { }

        static readonly Regex s_Tags = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>", RegexOptions.IgnoreCase);
        string PlainText { get { return supportRichText ? s_Tags.Replace(m_Text ?? "", "") : (m_Text ?? ""); } }
        /// <summary>
        /// At the default fontSize 14, a character from 0x2E80 up counts 14, a space 4.2 and any
        /// other character 7.7, so "ab c" has a preferredWidth of 27.3; Unity measures real glyphs.
        /// </summary>
        static float CharWidth(char ch, int size) { return ch >= 0x2E80 ? size : ch == ' ' ? size * 0.3f : size * 0.55f; }
        float LineHeight { get { return fontSize * 1.15f * lineSpacing; } }
        float LineWidth(string line) { float w = 0; foreach (char ch in line) w += CharWidth(ch, fontSize); return w; }
        int LineCount(float wrapWidth)
        {
            int n = 0;
            foreach (var line in PlainText.Split('\n'))
            {
                n++;
                if (wrapWidth <= 0f) continue;
                float w = 0;
                foreach (char ch in line) { float cw = CharWidth(ch, fontSize); if (w + cw > wrapWidth && w > 0) { n++; w = 0; } w += cw; }
            }
            return n;
        }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return 0; } }
        public virtual float preferredWidth { get { float m = 0; foreach (var l in PlainText.Split('\n')) m = Mathf.Max(m, LineWidth(l)); return m; } }
        public virtual float flexibleWidth { get { return -1; } }
        public virtual float minHeight { get { return 0; } }
        public virtual float preferredHeight
        {
            get
            {
                if (PlainText.Length == 0) return 0;
                float wrap = horizontalOverflow == HorizontalWrapMode.Wrap && rectTransform != null ? rectTransform.rect.width : 0f;
                return LineCount(wrap) * LineHeight;
            }
        }
        public virtual float flexibleHeight { get { return -1; } }
        public virtual int layoutPriority { get { return 0; } }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Mask : UIBehaviour, ICanvasRaycastFilter
    {
        [SerializeField] bool m_ShowMaskGraphic = true;
        protected Mask() { }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public bool showMaskGraphic { get { return m_ShowMaskGraphic; } set { m_ShowMaskGraphic = value; } }
        public Graphic graphic { get { return UIUtil.Get<Graphic>(this); } }
        public virtual bool MaskEnabled() { return IsActive() && graphic != null; }
        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return !isActiveAndEnabled || RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
        }
        /// <summary>
        /// Returns the material unchanged; Unity's Mask swaps in stencil materials here.
        /// </summary>
        public virtual Material GetModifiedMaterial(Material baseMaterial) { return baseMaterial; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class RectMask2D : UIBehaviour, ICanvasRaycastFilter
    {
        protected RectMask2D() { }
        public Vector4 padding { get; set; }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Rect canvasRect { get { return rectTransform.rect; } }
        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return !isActiveAndEnabled || RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
        }
        /// <summary>
        /// Clippables are not tracked and PerformClipping does nothing, so nothing under a
        /// RectMask2D is clipped, unlike Unity; only raycasts are limited, through
        /// IsRaycastLocationValid.
        /// </summary>
        public void AddClippable(IClippable clippable) { }
        public void RemoveClippable(IClippable clippable) { }
        public virtual void PerformClipping() { }
    }

    public interface IMeshModifier { }
    [ExecuteAlways]
    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        public Graphic graphic { get { return UIUtil.Get<Graphic>(this); } }
    }
    public class Shadow : BaseMeshEffect
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] Vector2 m_EffectDistance = new Vector2(1f, -1f);
        protected Shadow() { }
        public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }
        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set { m_EffectDistance = new Vector2(Mathf.Clamp(value.x, -600f, 600f), Mathf.Clamp(value.y, -600f, 600f)); }
        }
        public bool useGraphicAlpha { get; set; } = true;
    }
    public class Outline : Shadow { protected Outline() { } }
    public class PositionAsUV1 : BaseMeshEffect { protected PositionAsUV1() { } }

    /// Finds the Graphics under a screen point, topmost first (canvas sorting order, then hierarchy draw order).
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public enum BlockingObjects { None = 0, TwoD = 1, ThreeD = 2, All = 3 }
        protected GraphicRaycaster() { }
        public bool ignoreReversedGraphics { get; set; } = true;
        public BlockingObjects blockingObjects { get; set; }
        public LayerMask blockingMask { get; set; }
        Canvas canvas { get { return UIUtil.Get<Canvas>(this); } }
        public override int sortOrderPriority { get { var c = canvas; return c != null && c.renderMode == RenderMode.ScreenSpaceOverlay ? c.sortingOrder : base.sortOrderPriority; } }
        public override Camera eventCamera
        {
            // Unlike Unity, a ScreenSpaceCamera canvas with no worldCamera gets Camera.main here
            // rather than null.
            get { var c = canvas; if (c == null || c.renderMode == RenderMode.ScreenSpaceOverlay) return null; return c.worldCamera != null ? c.worldCamera : Camera.main; }
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var all = new List<RaycastResult>();
            RaycastScene(eventData.position, all);
            foreach (var r in all) if (r.module == this) resultAppendList.Add(r);
        }

        struct Hit { public Graphic g; public Canvas canvas; public int order; public List<int> path; }

        static List<int> DrawPath(Transform t)
        {
            var p = new List<int>();
            for (; t != null; t = t.parent) p.Add(t.GetSiblingIndex());
            p.Reverse();
            return p;
        }
        static int ComparePaths(List<int> a, List<int> b)
        {
            for (int i = 0; i < a.Count && i < b.Count; i++) if (a[i] != b[i]) return a[i].CompareTo(b[i]);
            return a.Count.CompareTo(b.Count);
        }

        /// <summary>
        /// Unlike Unity's per-canvas raycast, every Graphic in the scene is tested with a null
        /// camera, and blockingObjects, blockingMask and ignoreReversedGraphics have no effect.
        /// </summary>
        internal static void RaycastScene(Vector2 screen, List<RaycastResult> results)
        {
            var hits = new List<Hit>();
            foreach (var g in Object.FindObjectsOfType<Graphic>())
            {
                if (!g.raycastTarget || !g.isActiveAndEnabled) continue;
                var c = g.canvas;
                if (c == null) continue;
                var gr = UIUtil.Get<GraphicRaycaster>(c);
                if (gr != null && !gr.enabled) continue;
                if (!g.Raycast(screen, null)) continue;
                hits.Add(new Hit { g = g, canvas = c, order = c.EffectiveSortingOrder, path = DrawPath(g.transform) });
            }
            // Ties in sorting order go by hierarchy path, later siblings first, where Unity uses
            // render depth: path [0,2] sorts above [0,1,5] because 2 > 1 at the second step.
            hits.Sort((a, b) => a.order != b.order ? b.order.CompareTo(a.order) : ComparePaths(b.path, a.path));
            Vector2 w = EventSystem.ScreenToWorld(screen);
            for (int i = 0; i < hits.Count; i++)
            {
                var h = hits[i];
                Vector3 wp;
                RectTransformUtility.ScreenPointToWorldPointInRectangle(h.g.rectTransform, screen, null, out wp);
                results.Add(new RaycastResult
                {
                    gameObject = h.g.gameObject, module = UIUtil.Get<GraphicRaycaster>(h.canvas), distance = 0f, index = results.Count,
                    depth = hits.Count - i, sortingLayer = h.canvas.sortingLayerID, sortingOrder = h.order,
                    worldPosition = wp, worldNormal = -h.g.transform.forward, screenPosition = screen
                });
            }
        }
    }

    /// <summary>
    /// None of these settings are applied in this stub; Unity's CanvasScaler sets the canvas scale
    /// factor from them.
    /// </summary>
    [RequireComponent(typeof(Canvas)), ExecuteAlways, DisallowMultipleComponent]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }
        public enum Unit { Centimeters, Millimeters, Inches, Points, Picas }
        protected CanvasScaler() { }
        public ScaleMode uiScaleMode { get; set; } = ScaleMode.ConstantPixelSize;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public ScreenMatchMode screenMatchMode { get; set; } = ScreenMatchMode.MatchWidthOrHeight;
        public float matchWidthOrHeight { get; set; }
        public Unit physicalUnit { get; set; } = Unit.Points;
        public float fallbackScreenDPI { get; set; } = 96f;
        public float defaultSpriteDPI { get; set; } = 96f;
        public float dynamicPixelsPerUnit { get; set; } = 1f;
    }
}

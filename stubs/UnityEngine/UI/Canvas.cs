// Part of the Unity engine stand-in: Canvas, CanvasGroup, CanvasRenderer, RectTransformUtility and the UI enums of namespace UnityEngine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }
    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress, NintendoNetworkAccount, Social, Search }
    [Flags] public enum AdditionalCanvasShaderChannels { None = 0, TexCoord1 = 1, TexCoord2 = 2, TexCoord3 = 4, Normal = 8, Tangent = 16 }

    public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }

    /// A UI root or nested canvas. Nothing is drawn; sortingOrder (root or overrideSorting) orders raycasts.
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public delegate void WillRenderCanvases();
        public static event WillRenderCanvases willRenderCanvases;

        int m_SortingOrder;
        public RenderMode renderMode { get; set; }
        public bool overrideSorting { get; set; }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public bool pixelPerfect { get; set; }
        public bool overridePixelPerfect { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public int targetDisplay { get; set; }
        public AdditionalCanvasShaderChannels additionalShaderChannels { get; set; }
        public float normalizedSortingGridSize { get; set; } = 0.1f;
        /// <summary>
        /// A fixed 0 in this stub. In Unity, renderOrder is the order in which the canvas is
        /// emitted for rendering.
        /// </summary>
        public int renderOrder { get { return 0; } }
        /// <summary>
        /// Also a fixed 0 here, where Unity reports a value derived from the canvas's sorting
        /// layer.
        /// </summary>
        public int cachedSortingLayerValue { get { return 0; } }
        /// <summary>
        /// This is always the whole screen in this stub, whatever the render mode. Unity gives the
        /// canvas's own rect in pixels.
        /// </summary>
        public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }

        public bool isRootCanvas
        {
            get
            {
                for (var t = transform.parent; t != null; t = t.parent)
                    if (UI.UIUtil.Get<Canvas>(t) is Canvas c && c.enabled) return false;
                return true;
            }
        }
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (var t = transform.parent; t != null; t = t.parent)
                    if (UI.UIUtil.Get<Canvas>(t) is Canvas c && c.enabled) root = c;
                return root;
            }
        }
        /// The order this canvas draws at: its own when root or overriding, else its parent canvas's.
        internal int EffectiveSortingOrder
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var c = UI.UIUtil.Get<Canvas>(t);
                    if (c == null || !c.enabled) continue;
                    if (c.overrideSorting || c.isRootCanvas) return c.sortingOrder;
                }
                return m_SortingOrder;
            }
        }

        public static void ForceUpdateCanvases()
        {
            UI.LayoutRebuilder.RebuildAllDirty();
            willRenderCanvases?.Invoke();
        }
        public static Material GetDefaultCanvasMaterial() { return UI.Graphic.defaultGraphicMaterial; }
        /// <summary>
        /// This returns the same default material as GetDefaultCanvasMaterial in this stub. Unity
        /// returns a material that supports ETC1 textures with a split alpha channel.
        /// </summary>
        public static Material GetETC1SupportedCanvasMaterial() { return UI.Graphic.defaultGraphicMaterial; }
    }

    /// Alpha, interactable and blocksRaycasts for a subtree; EventSystem and Selectable read them.
    public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        float m_Alpha = 1f;
        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) { return blocksRaycasts; }
    }

    /// Per-graphic render state: the colour/alpha that CrossFadeColor/CrossFadeAlpha act on.
    public sealed class CanvasRenderer : Component
    {
        Color m_Color = Color.white;
        public bool cull { get; set; }
        public bool cullTransparentMesh { get; set; }
        public bool hasMoved { get { return false; } }
        public bool hasPopInstruction { get; set; }
        /// <summary>
        /// Both depths are a fixed 0 in this stub. Unity gives the renderer's depth in the canvas
        /// hierarchy.
        /// </summary>
        public int absoluteDepth { get { return 0; } }
        public int relativeDepth { get { return 0; } }
        public int materialCount { get; set; }
        public int popMaterialCount { get; set; }
        public Color GetColor() { return m_Color; }
        public void SetColor(Color color) { m_Color = color; }
        public float GetAlpha() { return m_Color.a; }
        public void SetAlpha(float alpha) { m_Color.a = alpha; }
        public float GetInheritedAlpha()
        {
            float a = m_Color.a;
            for (var t = transform; t != null; t = t.parent)
            {
                var g = UI.UIUtil.Get<CanvasGroup>(t);
                if (g != null && g.enabled) { a *= g.alpha; if (g.ignoreParentGroups) break; }
            }
            return a;
        }
        /// <summary>
        /// The material and texture setters, Clear and the rect clipping calls do nothing in this
        /// stub. In Unity they change what the renderer draws.
        /// </summary>
        public void SetMaterial(Material material, int index) { }
        public void SetMaterial(Material material, Texture texture) { }
        /// <summary>
        /// These give null here even after SetMaterial. Unity returns the material that was set at
        /// that index.
        /// </summary>
        public Material GetMaterial() { return null; }
        public Material GetMaterial(int index) { return null; }
        public void SetTexture(Texture texture) { }
        public void Clear() { }
        public void EnableRectClipping(Rect rect) { }
        public void DisableRectClipping() { }
    }

    /// Screen <-> UI plane conversions with the stand-in's camera rule: screen (x, y) is world (x - width/2, y - height/2),
    /// looking along +z, whatever the camera.
    public sealed class RectTransformUtility
    {
        RectTransformUtility() { }

        // The point where the view ray through a screen point meets the rect's plane.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            if (rect == null) return false;
            Vector2 w = EventSystems.EventSystem.ScreenToWorld(screenPoint);
            Vector3 p0 = rect.TransformPoint(Vector3.zero);
            Vector3 n = Vector3.Cross(rect.TransformPoint(Vector3.right) - p0, rect.TransformPoint(Vector3.up) - p0);
            if (Mathf.Abs(n.z) < 1e-8f) return false; // plane seen edge-on
            // ray (w.x, w.y, z) along z meets the plane where dot(p - p0, n) = 0
            float z = p0.z - ((w.x - p0.x) * n.x + (w.y - p0.y) * n.y) / n.z;
            worldPoint = new Vector3(w.x, w.y, z);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world)) return false;
            Vector3 l = rect.InverseTransformPoint(world);
            localPoint = new Vector2(l.x, l.y);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) { return RectangleContainsScreenPoint(rect, screenPoint, null); }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local) && rect.rect.Contains(local);
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return new Vector2(worldPoint.x + Screen.width * 0.5f, worldPoint.y + Screen.height * 0.5f);
        }

        public static Ray ScreenPointToRay(Camera cam, Vector2 screenPos)
        {
            Vector2 w = EventSystems.EventSystem.ScreenToWorld(screenPos);
            return new Ray(new Vector3(w.x, w.y, -10000f), Vector3.forward);
        }

        /// <summary>
        /// Both return their input unchanged in this stub. Unity snaps the point or rect to whole
        /// pixels when the canvas is pixel perfect.
        /// </summary>
        public static Vector2 PixelAdjustPoint(Vector2 point, Transform elementTransform, Canvas canvas) { return point; }
        public static Rect PixelAdjustRect(RectTransform rectTransform, Canvas canvas) { return rectTransform.rect; }

        public static Bounds CalculateRelativeRectTransformBounds(Transform root, Transform child)
        {
            var rts = child.GetComponentsInChildren<RectTransform>(false);
            if (rts.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
            var corners = new Vector3[4];
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            foreach (var rt in rts)
            {
                rt.GetWorldCorners(corners);
                foreach (var c in corners) { var p = root.InverseTransformPoint(c); min = Vector3.Min(min, p); max = Vector3.Max(max, p); }
            }
            var b = new Bounds(min, Vector3.zero);
            b.Encapsulate(max);
            return b;
        }
        public static Bounds CalculateRelativeRectTransformBounds(Transform trans) { return CalculateRelativeRectTransformBounds(trans, trans); }

        public static void FlipLayoutOnAxis(RectTransform rect, int axis, bool keepPositioning, bool recursive)
        {
            if (rect == null) return;
            if (recursive) for (int i = 0; i < rect.childCount; i++) FlipLayoutOnAxis(rect.GetChild(i) as RectTransform, axis, false, true);
            var pivot = rect.pivot; pivot[axis] = 1f - pivot[axis]; rect.pivot = pivot;
            if (keepPositioning) return;
            var ap = rect.anchoredPosition; ap[axis] = -ap[axis]; rect.anchoredPosition = ap;
            var amin = rect.anchorMin; var amax = rect.anchorMax; float t = amin[axis];
            amin[axis] = 1f - amax[axis]; amax[axis] = 1f - t; rect.anchorMin = amin; rect.anchorMax = amax;
        }
        public static void FlipLayoutAxes(RectTransform rect, bool keepPositioning, bool recursive)
        {
            if (rect == null) return;
            if (recursive) for (int i = 0; i < rect.childCount; i++) FlipLayoutAxes(rect.GetChild(i) as RectTransform, false, true);
            Func<Vector2, Vector2> sw = v => new Vector2(v.y, v.x);
            rect.pivot = sw(rect.pivot); rect.sizeDelta = sw(rect.sizeDelta);
            if (keepPositioning) return;
            rect.anchoredPosition = sw(rect.anchoredPosition); rect.anchorMin = sw(rect.anchorMin); rect.anchorMax = sw(rect.anchorMax);
        }
    }
}

namespace UnityEngine.UI
{
    /// Engine-internal helpers: component look-ups that never create placeholder components.
    internal static class UIUtil
    {
        internal static T Get<T>(Component c) where T : class { return c == null ? null : Get<T>(c.gameObject); }
        internal static T Get<T>(GameObject go) where T : class { return go == null ? null : go.GetComponentRaw(typeof(T)) as T; }
        /// True when self's state was copied from another instance by Instantiate (or is new): Unity does not copy
        /// runtime listeners or runtime lists, so the caller replaces them with its own.
        internal static bool Reown(Object self, ref int owner) { int id = self.GetInstanceID(); if (owner == id) return false; owner = id; return true; }
        internal static T Enabled<T>(Component c) where T : Behaviour { var b = Get<T>(c); return b != null && b.enabled ? b : null; }
    }
}

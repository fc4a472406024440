/*
 * Extension helpers for RectTransform anchors and pivots, plus a switch that turns clicks on or
 * off for a whole UI subtree through a CanvasGroup on its root. SetAnchor and SetPivot handle only
 * the presets named in their switches; any other preset leaves the anchors or the pivot unchanged.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// UGUI工具
/// </summary>
public static class UguiTool
{
    /// <summary>
    /// 整个节点树能否点击：通过根节点上的CanvasGroup挡住射线，
    /// 不改子节点各自的raycastTarget，恢复后各自的设置不变
    /// </summary>
    public static void SetCanClk(bool can, Transform root)
    {
        // A null root is ignored.
        if (null == root)
            return;
        CanvasGroup group = root.GetComponent<CanvasGroup>();
        if (null == group)
            group = root.gameObject.AddComponent<CanvasGroup>();
        // With false, clicks go through the whole subtree; the CanvasGroup stays on the root after
        // clicks are turned back on.
        group.blocksRaycasts = can;
    }

    /// <summary>
    /// 设置锚点，并把锚点位置设为(offsetX, offsetY)
    /// </summary>
    public static void SetAnchor(this RectTransform source, AnchorPresets allign, int offsetX = 0, int offsetY = 0)
    {
        // Setting anchors from script keeps this anchoredPosition value, so the offset is measured
        // from the new anchor: TopRight with (-50, -50) puts the pivot 50 units in from the
        // parent's top-right corner.
        source.anchoredPosition = new Vector2(offsetX, offsetY);

        switch (allign)
        {
            case AnchorPresets.TopCenter:
                source.anchorMin = new Vector2(0.5f, 1);
                source.anchorMax = new Vector2(0.5f, 1);
                break;
            case AnchorPresets.TopRight:
                source.anchorMin = new Vector2(1, 1);
                source.anchorMax = new Vector2(1, 1);
                break;
            case AnchorPresets.MiddleCenter:
                source.anchorMin = new Vector2(0.5f, 0.5f);
                source.anchorMax = new Vector2(0.5f, 0.5f);
                break;
            case AnchorPresets.BottomRight:
                source.anchorMin = new Vector2(1, 0);
                source.anchorMax = new Vector2(1, 0);
                break;
            // With the anchors spanning the parent, sizeDelta means the size difference from the
            // parent rather than the element's own size.
            case AnchorPresets.StretchAll:
                source.anchorMin = new Vector2(0, 0);
                source.anchorMax = new Vector2(1, 1);
                break;
        }
    }

    /// <summary>
    /// 设置轴心
    /// </summary>
    public static void SetPivot(this RectTransform source, PivotPresets preset)
    {
        switch (preset)
        {
            case PivotPresets.MiddleCenter:
                source.pivot = new Vector2(0.5f, 0.5f);
                break;
        }
    }
}

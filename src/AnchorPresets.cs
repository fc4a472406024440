using UnityEngine;

/// <summary>
/// RectTransform锚点预设，配合 RectTransform.SetAnchor 使用
/// </summary>
public enum AnchorPresets
{
    TopCenter,
    TopRight,
    MiddleCenter,
    BottomRight,
    StretchAll,
}

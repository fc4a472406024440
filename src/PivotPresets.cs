using UnityEngine;

/// <summary>
/// RectTransform轴心预设，配合 RectTransform.SetPivot 使用
/// </summary>
public enum PivotPresets
{
    MiddleCenter,
}

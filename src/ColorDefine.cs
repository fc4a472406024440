/*
 * Holds shared Color32 values as static readonly fields, including one color in a fully opaque and
 * a fully transparent form.
 */
using UnityEngine;
/// <summary>
/// COLOR定义
/// </summary>
public static class ColorDefine
{
    public static readonly Color32 green_text255 = new Color32(0, 255, 233, 255);
    public static readonly Color32 green_text0 = new Color32(0, 255, 233, 0);

    public static readonly Color32 zi_255 = new Color32(255, 88, 177, 255);
}

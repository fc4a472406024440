/*
 * Holds appearance values for a number keypad and has no logic of its own; every field stays unset
 * until a caller fills it.
 */
using UnityEngine;

/// <summary>
/// 数字键盘 EquationInput 的外观配置：图集名、中间键、列数、数字缩放、格子大小、底板大小和各部分颜色
/// </summary>
public class InputData
{
    public string strAlatsName;
    //底行中间那个键的数字
    public string mid;
    //每行几个键
    public int nConstraintCount;
    public float fNumScale;
    public Vector2 vCellSize;
    public Vector2 vBgSize;
    public Color bgcolor;
    public Color color_blockBG;
    public Color color_blockNum;
    //键抬起、按下时的颜色
    public Color color_blockUp;
    public Color color_blockDown;
}

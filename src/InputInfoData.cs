using UnityEngine;

/// <summary>
/// 数字键盘的颜色信息
/// </summary>
public class InputInfoData
{
    public Color color_blockNum;
}

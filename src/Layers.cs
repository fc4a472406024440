using UnityEngine;
using System.Collections;

/// <summary>
/// 工程里设置的层(射线检测用)
/// </summary>
public enum Layers
{
    /// <summary>
    /// Values must equal the layer numbers set in the Unity project.
    /// </summary>
    OddOrEven_Tree_Layer1 = 10,//可拖动的动物
    OddOrEven_BottomLayer1 = 11,//放置的虚线框
}

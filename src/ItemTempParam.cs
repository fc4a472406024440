/*
 * Holds general-purpose values on an object; the component has no logic and only stores what
 * callers assign.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 挂在题目物体上的临时数据（预制体里可预设，如期望值），也作点击/射线的标记
/// </summary>
public class ItemTempParam : MonoBehaviour
{
    public int tempInt0;
    public int tempInt1;
    public string tempStr1;
    public string tempStr2;
    public bool tempBool0;
    public Image tempImage0;
}

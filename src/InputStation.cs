using UnityEngine;

/// <summary>
/// 放置位置的标记（和碰撞体一起挂在格子上，getMouseHitObj/射线找到它）
/// </summary>
public class InputStation : MonoBehaviour
{
}

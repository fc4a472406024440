using UnityEngine;

/// <summary>
/// 连线的端点：Obj 是它代表的物体（积木或影子），mBox 是点击检测用的碰撞盒
/// </summary>
public class OnLinePoint : MonoBehaviour
{
    public Transform Obj;
    public BoxCollider mBox;
}

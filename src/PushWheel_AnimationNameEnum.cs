using UnityEngine;
using System.Collections;

/// <summary>
/// 推轮子:动物 spine 动画名
/// </summary>
public enum PushWheel_AnimationNameEnum
{
    face_idle,
    face_sayno,
    face_sayyes,
    face_walk,
    push,
}

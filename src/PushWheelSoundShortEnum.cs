using UnityEngine;
using System.Collections;

/// <summary>
/// 推轮子:短音效名(pushwheel_sound)
/// </summary>
public enum PushWheelSoundShortEnum
{
    /// <summary>
    /// Each member names a short clip in pushwheel_sound, so spelling and case must match the
    /// bundle.
    /// </summary>
    ErrorBack,//放错退回
    boxFrameEnter,//花坛出现
    shake,//轮子晃动
}

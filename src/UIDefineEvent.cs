/*
 * String keys for scene-load results and for events raised from Android-side calls, matched by
 * value when dispatched.
 */
using UnityEngine;

public class UIDefineEvent
{
    //个人信息场景事件
    public const string eSceneLoadFinish = "eSceneLoadFinish";
    public const string eSceneSuccese = "eSceneSuccese";
    public const string eSceneFaile = "eSceneFaile";

    //调用AndroidJavaObject，激发类中定义事件
    public const string AndroidCall = "eAndroidCall";
}

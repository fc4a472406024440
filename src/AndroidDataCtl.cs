using UnityEngine;

/// <summary>
/// 调用安卓原生方法（UnityPlayer 的 currentActivity 上的同名方法）；原生的结果用 UnitySendMessage 发回
/// （如 FeedBackTalk_CallbackAndroid.UpLoad）。非安卓平台只打印日志。
/// </summary>
public static class AndroidDataCtl
{
    /// <summary>
    /// 调用主 Activity 的方法
    /// </summary>
    public static void DoFromMainArr(string method, params object[] args)
    {
        Debug.Log("DoFromMainArr:" + method + " " + string.Join(",", System.Array.ConvertAll(args, a => a + "")));
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call(method, args);
            }
        }
    }

    /// <summary>
    /// 调用主 Activity 的方法（如 "OpenApp" 包名, Activity 名）
    /// </summary>
    public static void DoAndroidFunc(string method, params object[] args)
    {
        DoFromMainArr(method, args);
    }
}

/*
 * Declares native iOS functions that are linked into the app binary through __Internal.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class IOSDataCtrl
{
    [DllImport("__Internal")]
    public static extern void CancelAccountTakePhone();

    //复制
    [DllImport("__Internal")]
    public static extern void CopyContent(string cont);
}

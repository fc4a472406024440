/*
 * Forwards a button click to funcObj with this object, and does nothing when no handler is set.
 */
using System;
using UnityEngine;

/// <summary>
/// 把按钮点击转成带自身物体的回调
/// </summary>
public class ButtonItem : MonoBehaviour
{
    public Action<GameObject> funcObj;

    public void ClkBtn()
    {
        if (null != funcObj)
            funcObj(gameObject);
    }
}

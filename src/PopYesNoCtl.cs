/*
 * Asks a yes/no question. SetData fills the message and both button labels and stores the two
 * callbacks. Either button plays a click sound, closes the popup through PopUIManager and then
 * runs its callback if one was given.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 是/否 询问弹窗：msg 文本，yes、no 两个按钮。
/// </summary>
public class PopYesNoCtl : PopBase
{
    Action mYes;
    Action mNo;

    public override void Open()
    {
    }

    public override void Close()
    {
        Destroy(gameObject);
    }

    public void SetData(string msg, string yes, string no, Action callback_yes, Action callback_no)
    {
        mYes = callback_yes;
        mNo = callback_no;
        transform.Find("msg").GetComponent<Text>().text = msg;
        Button btn_yes = transform.Find("yes").GetComponent<Button>();
        Button btn_no = transform.Find("no").GetComponent<Button>();
        btn_yes.transform.Find("Text").GetComponent<Text>().text = yes;
        btn_no.transform.Find("Text").GetComponent<Text>().text = no;
        btn_yes.onClick.RemoveAllListeners();
        btn_no.onClick.RemoveAllListeners();
        btn_yes.onClick.AddListener(ClkYes);
        btn_no.onClick.AddListener(ClkNo);
    }

    public void ClkYes()
    {
        SoundManager.instance.PlayShort("进去", 1f);
        // Closing before the callback lets the callback open another YesNo popup, which then gets
        // a fresh instance instead of this one.
        PopUIManager.Close(PopEnum.YesNo);
        if (null != mYes)
            mYes();
    }

    public void ClkNo()
    {
        SoundManager.instance.PlayShort("进去", 1f);
        PopUIManager.Close(PopEnum.YesNo);
        if (null != mNo)
            mNo();
    }
}

/*
 * Parent gate popup. Open shows a random multiplication question. ClkOk compares the typed answer:
 * on a match it closes the popup through the popup manager and then runs mCallback; on a mismatch
 * it shows a tip and asks a new question. The close button only closes the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 家长锁：出一道乘法题，家长答对后关闭并执行 mCallback（进入商城、家长中心）；答错换一道题。
/// </summary>
public class LockChildCtl : PopBase
{
    /// <summary>
    /// 通过家长验证后执行
    /// </summary>
    public Action mCallback;

    int mAnswer;

    public override void Open()
    {
        Flush();
    }

    public override void Close()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// 换一道题，清空输入
    /// </summary>
    void Flush()
    {
        // Random.Range with ints excludes the upper bound, so both factors are 2–9 and answers
        // range from 4 to 81.
        int a = UnityEngine.Random.Range(2, 10);
        int b = UnityEngine.Random.Range(2, 10);
        mAnswer = a * b;
        transform.Find("question").GetComponent<Text>().text = a + " × " + b + " = ?";
        transform.Find("input").GetComponent<InputField>().text = string.Empty;

        Button btn_ok = transform.Find("ok").GetComponent<Button>();
        Button btn_close = transform.Find("close").GetComponent<Button>();
        // Flush runs again after each wrong answer, so old listeners are removed first to stop
        // handlers stacking up.
        btn_ok.onClick.RemoveAllListeners();
        btn_close.onClick.RemoveAllListeners();
        btn_ok.onClick.AddListener(ClkOk);
        btn_close.onClick.AddListener(ClkClose);
    }

    public void ClkOk()
    {
        SoundManager.instance.PlayShort("button_down");
        int answer;
        // Input that is empty or not a number makes TryParse fail, which goes to the wrong-answer
        // branch just like a wrong product.
        if (int.TryParse(transform.Find("input").GetComponent<InputField>().text.Trim(), out answer) && answer == mAnswer)
        {
            // The callback is held in a local before the popup is closed and is run afterwards.
            Action callback = mCallback;
            PopUIManager.Close(PopEnum.LockChild);
            if (null != callback)
                callback();
        }
        else
        {
            TipServer.Create().SetMsg("回答错误，请家长重新作答");
            Flush();
        }
    }

    public void ClkClose()
    {
        SoundManager.instance.PlayShort("button_down");
        PopUIManager.Close(PopEnum.LockChild);
    }
}

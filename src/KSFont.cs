/*
 * Drives a number label in two ways. SetNum writes a new count and plays a short swell.
 * CtrlFreshNum counts down once a second from whatever number the label shows, then asks the
 * parent KnowSemicircleLevel2 to stop.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 第二关的数字：计时器从自身文字的数值每秒减一，到 0 时结束本轮切披萨；计数板用 SetNum 刷新半圆个数。
/// </summary>
public class KSFont : MonoBehaviour
{
    private Text txt { get; set; }

    /// <summary> 刷新计数，数字放大一下再弹回 </summary>
    public void SetNum(int _num)
    {
        if (txt == null)
            txt = GetComponent<Text>();
        txt.text = _num.ToString();
        StartCoroutine(Punch());
    }

    IEnumerator Punch()
    {
        var wf = new WaitForSeconds(0.01f);
        // The scale follows half a sine wave and peaks near 1.3 midway; it is reset to exactly 1
        // afterwards.
        for (float i = 0; i <= 1; i += 0.1f)
        {
            float k = 1 + Mathf.Sin(Mathf.PI * i) * 0.3f;
            transform.localScale = new Vector3(k, k, 1);
            yield return wf;
        }
        transform.localScale = Vector3.one;
    }

    /// <summary> 开始倒计时 </summary>
    public void CtrlFreshNum()
    {
        if (txt == null)
            txt = GetComponent<Text>();
        StartCoroutine(FreshNum());
    }

    IEnumerator FreshNum()
    {
        // The label must hold a whole number when the countdown starts, or int.Parse throws. A
        // label of 0 ends the countdown at once.
        int num = int.Parse(txt.text);
        WaitForSeconds ws = new WaitForSeconds(1f);
        while (num > 0)
        {
            yield return ws;
            num--;
            txt.text = num.ToString();
        }
        KnowSemicircleLevel2 level = GetComponentInParent<KnowSemicircleLevel2>();
        // isStop prevents Stop from being called again when the level has already ended.
        if (level != null && !level.isStop)
        {
            level.Stop();
        }
    }
}

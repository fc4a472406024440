/*
 * Builds two numbered boxes and moves them as one group. Init creates the boxes one at a time, 0.1
 * s apart, then calls CtrlEnter. NumEnter tells the controller's RF that entry is finished and
 * slides the group to its resting spot. CtrlDown waits 1 s, drops the group lower, returns it to
 * the position NumEnter last started from, and can start the entry again. The field init is shared
 * between NumEnter and MoveDown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 两位数形式的（13）
/// </summary>
public class RNumber : MonoBehaviour
{
    private Vector3 target = Vector3.zero;
    private Vector3 init = Vector3.zero;
    /// <summary>
    /// 初始化函数
    /// </summary>
    public void Init()
    {
        StartCoroutine(TInit());
    }

    private IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wf = new WaitForSeconds(0.1f);
        for (int i = 0; i < 2; i++)
        {
            Image img = UguiMaker.newImage("round"/*名字随便起一个没有其他用处*/, this.transform, "rectangularfeature_sprite", "roundRect", false, LoadResourcesEnum.Ab);
            // The boxes sit at x 0 and x 190; the digits 3 and 4 are placed inside them.
            UguiMaker.InitGameObj(img.gameObject, this.transform, "roundRect" + i, new Vector3(190 * i, 0, 0), Vector3.one);
            img.SetNativeSize();

            BoxCollider bc = img.gameObject.AddComponent<BoxCollider>();
            bc.center = Vector3.zero;
            // The size is read after SetNativeSize, so the collider matches the sprite's native
            // size.
            bc.size = img.rectTransform.sizeDelta;

            Image num = UguiMaker.newImage("round"/*名字随便起一个没有其他用处*/, img.transform, "rectangularfeature_sprite", (3 + i).ToString(), false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(num.gameObject, img.transform, (3 + i).ToString(), Vector3.zero, Vector3.one);
            num.SetNativeSize();
            yield return wf;
        }
        CtrlEnter();
    }

    /// <summary>
    /// 数字框的进入
    /// </summary>
    public void CtrlEnter()
    {
        StartCoroutine(NumEnter());
    }

    private IEnumerator NumEnter()
    {
        yield return new WaitForSeconds(0.1f);
        // EnterFinish is called before the slide begins, not after it lands.
        RectangularFeatureCtrl.gInstanse.RF.EnterFinish();

        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float p = 0;
        // This records where each entry starts. MoveDown returns the group here, so it must not
        // run before NumEnter, or the group jumps to zero.
        init = this.transform.localPosition;
        target = new Vector3(83, -318, 0);
        // 0.05 steps make this slide about twice as long as the 0.08-step moves.
        for (float i = 0; i <= 1; i += 0.05f)
        {
            p = Mathf.Sin(1.57f * i);
            this.transform.localPosition = Vector3.Lerp(init, target, p);
            yield return wf;
        }
        this.transform.localPosition = target;
    }


    /// <summary>
    /// 让数字框下落的控制函数
    /// </summary>
    /// <param name="enter">是否激活在下落到位置之后再进入的函数</param>
    public void CtrlDown(bool enter = true)
    {
        StartCoroutine(MoveDown(enter));
    }

    private IEnumerator MoveDown(bool enter = true)
    {
        yield return new WaitForSeconds(1);
        float p = 0;
        Vector3 _init = this.transform.localPosition;
        Vector3 _target = new Vector3(83, -480, 0);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0; i <= 1f; i += 0.08f)
        {
            p = Mathf.Sin(1.57f * i);
            this.transform.localPosition = Vector3.Lerp(_init, _target, p);
            yield return wf;
        }
        // After easing down to y -480, the group jumps back to the last entry start rather than
        // staying at the drop point, so CtrlEnter can slide it in again and call EnterFinish once
        // more.
        this.transform.localPosition = init;
        if (enter)
        {
            CtrlEnter();
        }
    }
}

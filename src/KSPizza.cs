/*
 * Moves a two-piece pizza down the screen in a loop and can split it. CtrlFall records the start
 * position and runs Fall, which steps down each tick. Past the bottom, the pizza jumps back above
 * the top and is mended. CutTwos separates the pieces over time and, in play, doubles the fall
 * speed afterwards. CtrlScale stops both and shrinks the pizza away.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 从上方落下的披萨，由两块半圆（子物体 "1_1" 在上、"2_2" 在下）拼成。
/// 被切开后两块沿切线分开；落出屏幕底部后回到顶部、重新拼好再落，所以 30 秒内可以反复切。
/// </summary>
public class KSPizza : MonoBehaviour
{
    /// <summary> 每步下落的距离 </summary>
    [HideInInspector]
    public float speed = 4;
    /// <summary> 是否被切过（拿走过） </summary>
    [HideInInspector]
    public bool isTake = false;
    /// <summary> 当前是否处于切开状态 </summary>
    [HideInInspector]
    public bool mIsCut = false;

    private Vector3 startPos;
    private bool fast = false;
    private Vector3[] halfPos;

    /// <summary> 开始下落 </summary>
    public void CtrlFall()
    {
        startPos = transform.localPosition;
        StartCoroutine(Fall());
    }

    IEnumerator Fall()
    {
        var wf = new WaitForSeconds(0.01f);
        while (true)
        {
            Vector3 pos = transform.localPosition;
            // speed is a distance per tick, not per second. WaitForSeconds(0.01f) resumes at most
            // once per frame, so the fall speed follows the frame rate.
            pos.y -= fast ? speed * 2 : speed;
            // Below the bottom edge the pizza goes back to the top, whole again.
            if (pos.y < -Common.gHeight * 0.5f - 150)
            {
                // The pizza wraps once it is 150 units below the bottom edge and reappears 150
                // units above the top, at the start x with z reset to 0. With a gHeight of 1000,
                // for example, anything below -650 goes to 650.
                pos = new Vector3(startPos.x, Common.gHeight * 0.5f + 150, 0);
                Mend();
            }
            transform.localPosition = pos;
            yield return wf;
        }
    }

    /// <summary>
    /// 切成两半：两块半圆沿自身的上下方向分开，_time 秒完成。
    /// _fall 为真时（游戏中）切开后加速落下；为假时（示范）停在原处。
    /// </summary>
    public void CutTwos(bool _fall, float _time)
    {
        mIsCut = true;
        // Rest positions are captured once, on the first cut while the pieces are still together.
        // Every later cut, and Mend, reuses them.
        if (halfPos == null)
        {
            halfPos = new Vector3[transform.childCount];
            for (int i = 0; i < transform.childCount; i++)
                halfPos[i] = transform.GetChild(i).localPosition;
        }
        StartCoroutine(TCut(_fall, _time));
    }

    IEnumerator TCut(bool _fall, float _time)
    {
        var wf = new WaitForSeconds(0.01f);
        float t = 0;
        while (t < _time)
        {
            t += Time.deltaTime;
            // t is clamped, so eased progress reaches exactly 1 on the last step and each piece
            // ends 40 units from rest. A _time of 0 or less skips the movement.
            float p = Mathf.Sin(Mathf.PI * 0.5f * Mathf.Clamp01(t / _time));
            for (int i = 0; i < transform.childCount && i < halfPos.Length; i++)
            {
                // A piece above the centre moves up and one below moves down, so the two halves
                // part along the cut.
                Vector3 dir = halfPos[i].y >= 0 ? Vector3.up : Vector3.down;
                transform.GetChild(i).localPosition = halfPos[i] + dir * 40 * p;
            }
            yield return wf;
        }
        // The speed doubles only after the pieces have finished parting.
        fast = _fall;
    }

    /// <summary> 重新拼成一整块 </summary>
    void Mend()
    {
        // halfPos is set whenever mIsCut is true, so the loop below never meets null.
        if (!mIsCut)
            return;
        mIsCut = false;
        fast = false;
        transform.rotation = Quaternion.identity;
        for (int i = 0; i < transform.childCount && i < halfPos.Length; i++)
            transform.GetChild(i).localPosition = halfPos[i];
    }

    /// <summary> 结束时缩小消失 </summary>
    public void CtrlScale()
    {
        // This also stops falling and cutting, so the pizza shrinks where it is.
        StopAllCoroutines();
        StartCoroutine(Scale());
    }

    IEnumerator Scale()
    {
        var wf = new WaitForSeconds(0.01f);
        Vector3 init = transform.localScale;
        for (float i = 0; i <= 1; i += 0.08f)
        {
            transform.localScale = Vector3.Lerp(init, Vector3.zero, Mathf.Sin(Mathf.PI * 0.5f * i));
            yield return wf;
        }
        transform.localScale = Vector3.zero;
    }
}

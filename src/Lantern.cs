/*
 * Animates one lantern hanging on a string: a fly-in, an endless bob, a short shake and a final
 * fly-off, with the string's height kept in step with the lantern's y. Fly, FlyUp and FlyDown each
 * store their successor in mbob, so stopping mbob halts whichever one owns the lantern. Init must
 * run before any other call, because it looks up the "lantern" and "line" children that every
 * coroutine uses. FlyOff ends the cycle by setting isFlyOff and reporting to the game controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One lantern on a string: it flies in, then bobs between uplimit and downlimit until it flies
/// off, and the string height follows its y.
/// </summary>
public class Lantern : MonoBehaviour
{
    /// <summary>
    /// Working size of the string; the bob coroutines add their step to its y or subtract it, then
    /// copy the size to line.
    /// </summary>
    private Vector2 mline = Vector2.zero;
    private RectTransform line { get; set; }
    private float speed;
    /// <summary>
    /// This is the top of the bob. It is not assigned in the shown code, so it stays 0 and the bob
    /// peaks at the anchor.
    /// </summary>
    private float uplimit;
    private float downlimit = -180f;
    /// <summary>
    /// The first Shake captures this rest position and later shakes reuse it, so repeated shakes
    /// return to the same point.
    /// </summary>
    private Vector3 pause = Vector2.zero;
    private Vector2 init_line = Vector2.zero;
    private Transform mlantern { get; set; }
    private Coroutine mbob;
    [HideInInspector]
    public bool isFlyOff;

    void Start() 
    {
        
    }

    /// <summary>
    /// _speed 移动速度
    /// </summary>
    public void Init(float _speed, int _index)
    {
        mlantern = transform.Find("lantern");
        line = transform.Find("line").GetComponent<RectTransform>();

        // Random.Range with ints excludes the maximum, so x falls in -200..199 and y = -600 -
        // (-100..-51), which is -549..-500. A draw of -80 gives y -520.
        mlantern.localPosition = new Vector3(Random.Range(-200, 200), -600 - Random.Range(-100, -50));

        Vector3 targetPos = Vector3.zero;

        mline = line.sizeDelta;
        speed = _speed;
        mbob = StartCoroutine(Fly(targetPos));
    }

    /// <summary>
    /// Stops the running bob and starts a new Fly, which on finishing starts the endless bob
    /// again, so only one up/down loop runs.
    /// </summary>
    public void FlyCtrl(Vector3 _tar) 
    {
        if (mbob != null) StopCoroutine(mbob);
        mbob = StartCoroutine(Fly(_tar));
    }

    public void UpDownCtrl() 
    {
        if (mbob != null) StopCoroutine(mbob);
        mbob = StartCoroutine(FlyUp());
    }

    public void ShakeCtrl() 
    {
        WatchLanternCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-3-2-4-1" + ApkInfo.GetTipsLastName());
        StartCoroutine(Shake());
    }

    public void FlyOffCtrl() 
    {
        if (mbob != null) StopCoroutine(mbob);
        mbob = null;
        StartCoroutine(FlyOff());
    }

    IEnumerator Fly(Vector3 _targetPos)//正式飞入
    {
        float p = 0;
        Vector3 temp = Vector3.zero;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // Up to about 2000 frames. Each frame slerps a waypoint a fraction p toward the target,
        // and the inner loop then lerps the lantern about 100 times within that one frame, so it
        // ends almost on the waypoint.
        for (float t = 0; t <= 1; t += 0.0005f) 
        {
            p = Mathf.Sin((Mathf.PI / 2) * t);
            temp = Vector3.Slerp(mlantern.localPosition, _targetPos, p);
            for (float i = 0; i <= 1; i += 0.01f)
            {
                p = Mathf.Sin((Mathf.PI / 2) * i);
                mlantern.localPosition = Vector3.Lerp(mlantern.localPosition, temp, p);
            }
            if (Vector3.Distance(mlantern.localPosition, _targetPos) < 0.1f) 
            {
                mlantern.localPosition = _targetPos;
                break;
            }
            yield return wf;
        }
        // Fly ends by snapping to its target, and the string reaches from the anchor to it before
        // the bob starts.
        mlantern.localPosition = _targetPos;
        // The anchor is at 0, so the length is |y| + 1: a target y of -150 gives 151, and the
        // default target 0 gives 1.
        mline.y = Mathf.Abs(mlantern.localPosition.y - (Vector3.zero).y) + 1;
        line.sizeDelta = mline;
        mbob = StartCoroutine(FlyDown());
    }

    IEnumerator FlyUp() 
    {
        float p = 0;
        Vector3 down = new Vector3(0, -200 + Random.Range(-50, -10));
        Vector3 up = Vector3.zero;
        up.y += uplimit;
        // Both points have x 0, so dir points straight up; each step raises the lantern by speed
        // and shortens the string by the same amount.
        Vector3 dir = up - down;
        dir = Vector3.Normalize(dir);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float t = 0; t <= 1; t += 0.001f) 
        {
            mlantern.localPosition += dir * speed;
            mline.y -= speed;
            line.sizeDelta = mline;
            // Stops once the floored distance to uplimit is under one step, then trims the string
            // by that floored remainder. With speed 2, going from -180 to 0 takes about 90 steps.
            if (Mathf.Floor(Mathf.Abs(mlantern.localPosition.y - uplimit)) < speed)
            {
                mline.y -= Mathf.Floor(Mathf.Abs(mlantern.localPosition.y - uplimit));
                line.sizeDelta = mline;
                break;
            }
            yield return wf;
        }
        mlantern.localPosition = up;

        mbob = StartCoroutine(FlyDown());
    }

    IEnumerator FlyDown() 
    {
        float p = 0;
        Vector3 down = new Vector3(0, downlimit);
        Vector3 dir = down - Vector3.zero;
        dir = Vector3.Normalize(dir);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float t = 0; t <= 1; t += 0.001f) 
        {
            mlantern.localPosition += dir * speed;
            mline.y +=  speed;
            line.sizeDelta = mline;
            // Mirrors FlyUp's end test: the string grows by the last floored remainder before the
            // lantern snaps to downlimit.
            if (Mathf.Floor(Mathf.Abs(mlantern.localPosition.y - down.y)) < speed) 
            {
                mline.y += Mathf.Floor(Mathf.Abs(mlantern.localPosition.y - down.y));
                line.sizeDelta = mline;
                break;
            }
            yield return wf;
        }
        mlantern.localPosition = down;

        // FlyDown and FlyUp restart each other, so the bob never stops on its own; only stopping
        // mbob or disabling the object ends it.
        mbob = StartCoroutine(FlyUp());
    }

    IEnumerator Shake() 
    {
        if (pause == Vector3.zero) 
        {
            pause = mlantern.localPosition;
        }
        float init_y = pause.y;
        float delta_y = 0;
        Vector3 temp = pause;
         
        init_line.y = Mathf.Abs(pause.y);
        init_line.x = 20;
        float init_liney = init_line.y;
        float delta_liney = 0;
        Vector2 temp_line = init_line;

        float p = 0;
        float k = 5;
        WatchLanternCtrl.gInstanse.mSound.PlayShortDefaultAb("shapeShake", 0.5f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float t = 0; t <= 1; t += 0.05f) 
        {
            // sin(8πt) with t stepping by 0.05 from 0 to 1 gives 21 frames and four full
            // oscillations of ±5 units, applied to both the lantern and the string.
            p = Mathf.Sin(8 * Mathf.PI * t);
            delta_y = k * p;
            temp.y = init_y + delta_y;
            delta_liney = k * p;
            temp_line.y = init_liney + delta_liney;
            line.sizeDelta = temp_line;
            mlantern.localPosition = temp;
            yield return wf;
        }
        mlantern.localPosition = pause;
        line.sizeDelta = init_line;
    }

    IEnumerator FlyOff()
    {
        yield return new WaitForSeconds(3);
        line.gameObject.SetActive(false);
        WatchLanternCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-3-2-8" + ApkInfo.GetTipsLastName(), 0.7f);
        // Target x drifts up to 200 units either way from the current x, and y sits 100 above the
        // top edge (half the screen height), so the lantern leaves the view.
        Vector3 tar = new Vector3(mlantern.localPosition.x + Random.Range(-200, 200), Common.gHeight * 0.5f + 100);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float p = 0;
        Vector3 temp = Vector3.zero;
        for (float t = 0; t <= 1; t += 0.001f) 
        {
            p = Mathf.Sin((Mathf.PI / 2) * t);
            temp = Vector3.Lerp(mlantern.localPosition, tar, p); 
            for (float i = 0; i <= 1; i += 0.001f)
            {
                p = Mathf.Sin((Mathf.PI / 2) * i);
                mlantern.localPosition = Vector3.Lerp(mlantern.localPosition, temp, p);
            }
            if (Mathf.Abs(mlantern.localPosition.y - tar.y) < 1) 
            {
                break;
            }
            yield return wf;
        }
        mlantern.localPosition = tar;
        isFlyOff = true;
        WatchLanternCtrl.gInstanse.WFS.CallBackFinish();
    }
}

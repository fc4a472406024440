/*
 * Drives simple UI animations on a RectTransform through coroutines that advance a parameter each
 * step and wait 0.01 seconds between steps, so the real duration also depends on frame rate. Most
 * routines act on the shared target mRtran, which SetRtran must assign before they run; the move
 * and shake routines can take their own target instead. The scale and click routines are started
 * by name through PlayThread, the rest through typed wrappers, and most end by snapping to a final
 * value.
 */
using UnityEngine;
using System.Collections;

public class AnimationThread : MonoBehaviour
{
    public RectTransform mRtran;
    /// <summary>
    /// Target point for TResetPos; it stays at the origin until SetResetPos changes it.
    /// </summary>
    public Vector3 mDataResetPos = Vector3.zero;

    //设置动画目标
    public void SetRtran(RectTransform rtran)
    {
        mRtran = rtran;
    }

    public void PlayThread(string thread_name)
    {
        // Takes a method name such as "TScaleBig"; Unity's StopCoroutine with a string only stops
        // coroutines begun by name, so StopThread cannot halt the routines started by the typed
        // wrappers.
        StartCoroutine(thread_name);
    }

    public void StopThread(string thread_name)
    {
        StopCoroutine(thread_name);
    }

    public void StopAllThread()
    {
        // Within this class, this is the way to end TShake_UpDown, which never finishes by itself.
        StopAllCoroutines();
    }

    //缩放-放大
    IEnumerator TScaleBig()
    {
        for (float i = 0; i < 1; i += 0.07f)
        {
            // The sine bump adds up to 0.5 on top of the linear ramp, giving an overshoot: at i =
            // 0.7 the scale is 0.7 + 0.5 × 0.81 ≈ 1.10. With step 0.07 the loop runs 15 times.
            float p = Mathf.Sin(Mathf.PI * i) * 0.5f;
            mRtran.localScale = Vector3.Lerp(new Vector3(0, 0, 1), Vector3.one, i) + new Vector3(p, p, 0);
            yield return new WaitForSeconds(0.01f);
        }
        mRtran.localScale = Vector3.one;
    }

    //缩放-缩小
    IEnumerator TScaleSmall()
    {
        for (float i = 0; i < 1; i += 0.07f)
        {
            float p = Mathf.Sin(Mathf.PI * i) * 0.5f;
            mRtran.localScale = Vector3.Lerp(Vector3.one, new Vector3(0, 0, 1), i) + new Vector3(p, p, 0);
            yield return new WaitForSeconds(0.01f);
        }
        // Ends at zero on all axes, while the loop keeps z at 1.
        mRtran.localScale = Vector3.zero;
    }

    //点击
    IEnumerator TClick()
    {
        for (float i = 0; i < 1; i += 0.13f)
        {
            // Dips the scale to about 0.7 at mid-loop and back, over 8 steps of 0.13.
            float p = 1 - Mathf.Sin(Mathf.PI * i) * 0.3f;
            mRtran.localScale = new Vector3(p, p, 1);
            yield return new WaitForSeconds(0.01f);
        }
        mRtran.localScale = Vector3.one;
    }

    //缩放-报错
    public void Error1(Vector3 pos)
    {
        StartCoroutine(TError1(pos));
    }

    public void Error2()
    {
        StartCoroutine(TError2());
    }

    //左右晃动
    IEnumerator TError1(Vector3 pos)
    {
        for (float i = 0; i < 1; i += 0.08f)
        {
            // 4π·i gives two full left-right swings of up to 50 units, after which the position is
            // restored to pos.
            mRtran.anchoredPosition3D = pos + new Vector3(Mathf.Sin(Mathf.PI * 4 * i) * 50, 0, 0);
            yield return new WaitForSeconds(0.01f);
        }
        mRtran.anchoredPosition3D = pos;
    }

    //左右旋转
    IEnumerator TError2()
    {

        for (float i = 0; i < 1; i += 0.08f)
        {
            // Same two-cycle sine as TError1, as a ±10 degree tilt about z; the rotation is reset
            // to zero, not to an earlier angle.
            mRtran.localEulerAngles = new Vector3(0, 0, Mathf.Sin(Mathf.PI * 4 * i) * 10);
            yield return new WaitForSeconds(0.01f);
        }
        mRtran.localEulerAngles = Vector3.zero;
    }

    public void MoveSin(Vector2 pos_begin, Vector2 pos_end, float speed, float delay = 0f, RectTransform rtran = null)
    {
        StartCoroutine(TMoveSin(pos_begin, pos_end, speed, delay, rtran));
    }

    //匀速
    IEnumerator TMoveSin(Vector2 pos_begin, Vector2 pos_end, float speed, float delay, RectTransform rtran)
    {
        yield return new WaitForSeconds(delay);
        // The target is chosen after the delay, so a change to mRtran during the wait is picked
        // up.
        RectTransform rtran_temp = null;
        if (null == rtran)
        {
            rtran_temp = mRtran;
        }
        else
        {
            rtran_temp = rtran;
        }


        // Takes about 1/speed steps; a speed of zero or less never ends.
        for (float i = 0; i < 1; i += speed)
        {
            // sin(π/2·i) rises fast and flattens near 1, so the move slows toward pos_end; at i =
            // 0.5 it already covers 71% of the path.
            rtran_temp.anchoredPosition = Vector2.Lerp(pos_begin, pos_end, Mathf.Sin(Mathf.PI * 0.5f * i));
            yield return new WaitForSeconds(0.01f);
        }
        rtran_temp.anchoredPosition = pos_end;
    }

    public void MoveCos(Vector2 pos_begin, Vector2 pos_end, float speed, float delay = 0f, RectTransform rtran = null)
    {
        StartCoroutine(TMoveCos(pos_begin, pos_end, speed, delay, rtran));
    }

    //先匀速，快到结点时变减速
    IEnumerator TMoveCos(Vector2 pos_begin, Vector2 pos_end, float speed, float delay, RectTransform rtran)
    {
        yield return new WaitForSeconds(delay);
        RectTransform rtran_temp = null;
        if (null == rtran)
        {
            rtran_temp = mRtran;
        }
        else
        {
            rtran_temp = rtran;
        }


        for (float i = 0; i < 1; i += speed)
        {
            // This equals 1 − cos(π/2·i), which starts slow and speeds up; at i = 0.5 only 29% of
            // the path is covered.
            rtran_temp.anchoredPosition = Vector2.Lerp(pos_begin, pos_end, 1 + Mathf.Sin(Mathf.PI * 0.5f * i - Mathf.PI * 0.5f));
            yield return new WaitForSeconds(0.01f);
        }
        rtran_temp.anchoredPosition = pos_end;
    }

    public void Shake_UpDown(float height, float speed, float delay = 0f, RectTransform rtran = null)
    {
        StartCoroutine(TShake_UpDown(height, speed, delay, rtran));
    }


    //无限上下震动
    IEnumerator TShake_UpDown(float height, float speed, float delay, RectTransform rtran)
    {
        yield return new WaitForSeconds(delay);
        RectTransform rtran_temp = null;
        if (null == rtran)
        {
            rtran_temp = mRtran;
        }
        else
        {
            rtran_temp = rtran;
        }
        // The position after the delay becomes the centre of the oscillation; one cycle takes
        // 2π/speed steps.
        Vector2 pos = rtran_temp.anchoredPosition;
        float p = 0;
        while (true)
        {
            rtran_temp.anchoredPosition = pos + new Vector2(0, Mathf.Sin(p) * height);
            p += speed;
            yield return new WaitForSeconds(0.01f);
        }
    }

    public void Jump(Vector2 pos_begin, Vector2 pos_end, float height, float speed)
    {
        StartCoroutine(TJump(pos_begin, pos_end, height, speed));
    }

    //跳跃
    IEnumerator TJump(Vector2 pos_begin, Vector2 pos_end, float height, float speed)
    {
        // The cross product with Vector3.back yields (−dy, dx, 0): a jump from (0,0) to (1,0) arcs
        // along +y. Equal endpoints give a zero vector, so there is no arc.
        Vector3 vertical = Vector3.Cross((Vector3)(pos_end - pos_begin), Vector3.back).normalized;
        for (float i = 0; i < 1; i += speed)
        {
            mRtran.anchoredPosition3D = Vector3.Lerp(pos_begin, pos_end, i) + vertical * Mathf.Sin(Mathf.PI * i) * height;
            yield return new WaitForSeconds(0.01f);
        }
        mRtran.anchoredPosition = pos_end;
    }

    public void RotAngle(Vector3 begin_angle, Vector3 end_angel, float speed)
    {
        StartCoroutine(TRotAngle(begin_angle, end_angel, speed));
    }

    IEnumerator TRotAngle(Vector3 begin_angle, Vector3 end_angel, float speed)
    {
        for (float i = 0; i < 1; i += speed)
        {
            // Each Euler component is lerped on its own, so going from 350 to 10 degrees turns
            // back through 180.
            mRtran.localEulerAngles = Vector3.Lerp(begin_angle, end_angel, i);
            yield return new WaitForSeconds(0.01f);
        }
        mRtran.localEulerAngles = end_angel;
    }

    public void SetResetPos(Vector3 pos)
    {
        mDataResetPos = pos;
    }

    public void ResetPos(float speed, System.Action callback = null)
    {
        StartCoroutine(TResetPos(speed, callback));
    }

    //从当前位置运动回初始位置
    IEnumerator TResetPos(float speed, System.Action callback)
    {
        while (true)
        {
            // Moves a fixed distance of speed per step toward the target; a zero difference
            // normalizes to zero, so nothing moves.
            mRtran.anchoredPosition3D += (mDataResetPos - mRtran.anchoredPosition3D).normalized * speed;
            yield return new WaitForSeconds(0.01f);
            // Stops once within speed of the target without snapping to it: from 100 units away at
            // speed 30 it steps to 70, 40, then 10. A speed of zero or less never stops.
            if (speed > Vector3.Distance(mRtran.anchoredPosition3D, mDataResetPos))
            {
                break;
            }
        }
        // Runs only after the loop ends, so it is skipped if the routine is stopped early.
        if (null != callback)
        {
            callback.Invoke();
        }
    }
}

/*
 * Drives one maze character's Spine animations and moves it along a list of points. setData must
 * run before SetSpineName, because the walk-or-fly choice reads the prefab name, and both must run
 * before any Play call, which needs mSpine and the names. Every Play method clears all tracks and
 * then plays on track 1. moToEnd replaces any walk already running with a coroutine that walks
 * point by point at a fixed speed, then goes back to idle and calls the callback. While a walk
 * runs, mMove is set and PlayErr is ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 迷宫大冒险里的角色（小猫、小狗、蜜蜂）：播放待机/成功/失败动画，沿路点走（飞）到终点。
/// mCurrLockID 是已经打开的最后一个锁的编号，还没打开锁时为 -1。
/// </summary>
public class AdventureSpine : MonoBehaviour
{
    public int mCurrLockID = -1;
    private string mPrefab = string.Empty;
    private SkeletonGraphic mSpine;
    //0 待机 1 成功 2 失败 3 走/飞
    private string[] spine_name = new string[4];
    /// <summary>
    /// Not null only while a walk coroutine is running; PlayErr uses it to tell that the character
    /// is moving.
    /// </summary>
    private Coroutine mMove;

    public void setData(string _prefab)
    {
        mPrefab = _prefab;
        mSpine = gameObject.GetComponent<SkeletonGraphic>();
        mCurrLockID = -1;
    }

    public void SetSpineName()
    {
        spine_name[0] = "Idle";
        spine_name[1] = "Succeed";
        spine_name[2] = "Defeated";
        // 蜜蜂是飞的
        spine_name[3] = mPrefab.Equals("bee") ? "Fly" : "Walk";
    }

    public void PlayIdle()
    {
        mSpine.AnimationState.ClearTracks();
        mSpine.AnimationState.SetAnimation(1, spine_name[0], true);
    }

    public void PlaySuc()
    {
        mSpine.AnimationState.ClearTracks();
        mSpine.AnimationState.SetAnimation(1, spine_name[1], true);
    }

    public void PlayErr()
    {
        // 走路时不打断
        if (null != mMove)
            return;
        mSpine.AnimationState.ClearTracks();
        mSpine.AnimationState.SetAnimation(1, spine_name[2], false);
        mSpine.AnimationState.AddAnimation(1, spine_name[0], true, 0);
    }

    public void setCurrNodle(int _id)
    {
        mCurrLockID = _id;
    }

    /// <summary>
    /// 依次走过路点（父物体里的本地坐标），走完回调
    /// </summary>
    public void moToEnd(List<Vector3> _poss, Action _callback)
    {
        // Stopping the earlier walk means its callback never runs; only the newest callback fires.
        if (null != mMove)
            StopCoroutine(mMove);
        mMove = StartCoroutine(TMoveToEnd(_poss, _callback));
    }

    IEnumerator TMoveToEnd(List<Vector3> _poss, Action _callback)
    {
        mSpine.AnimationState.ClearTracks();
        mSpine.AnimationState.SetAnimation(1, spine_name[3], true);
        if (null != AdventureCtr.mTransform)
            AdventureCtr.mTransform.playMove();
        float speed = 300f;
        for (int i = 0; i < _poss.Count; i++)
        {
            Vector3 start = transform.localPosition;
            Vector3 end = _poss[i];
            // 朝前进方向
            Vector3 scale = transform.localScale;
            // Facing flips only when the horizontal change is more than 1 unit, so mostly vertical
            // steps keep the current direction.
            if (Mathf.Abs(end.x - start.x) > 1f)
            {
                scale.x = Mathf.Abs(scale.x) * (end.x > start.x ? 1 : -1);
                transform.localScale = scale;
            }
            // Duration is distance divided by 300, so a 150-unit step takes 0.5 s whatever the
            // frame rate.
            float time = Vector3.Distance(start, end) / speed;
            for (float t = 0; t < time; t += Time.deltaTime)
            {
                transform.localPosition = Vector3.Lerp(start, end, t / time);
                yield return null;
            }
            // The loop can stop just short of the end, so the position is set exactly to the end
            // point.
            transform.localPosition = end;
        }
        // Cleared before the callback, so the callback can start a new walk or play the failure
        // animation.
        mMove = null;
        PlayIdle();
        if (null != _callback)
            _callback();
    }
}

/*
 * Gives a UI element a 3D collider so a raycast can pick it, and lets it glide back to a stored
 * position. Awake records the starting anchored position as the return point and finds imgMain.
 * Start adds a BoxCollider sized to the RectTransform when none exists, and ResetPos keeps at most
 * one return coroutine running.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 可拖动的物体（getMouseHitObj 用3D射线找到它）：没有碰撞体时按 mRtran 的大小加一个 BoxCollider。
/// mDataResetPos 是回去的位置（醒来时的位置，或 SetResetPos 设置），ResetPos 按速度移回去
/// </summary>
public class DragItem : MonoBehaviour
{
    /// <summary>
    /// 主图，预制体里设置；没设置时用子节点 "imgMain"（有的话）
    /// </summary>
    public Image imgMain;
    public RectTransform mRtran;
    public Vector3 mDataResetPos;

    Coroutine mReset = null;

    void Awake()
    {
        if (null == mRtran)
            mRtran = GetComponent<RectTransform>();
        if (null != mRtran)
            mDataResetPos = mRtran.anchoredPosition3D;
        if (null == imgMain)
        {
            Transform img = transform.Find("imgMain");
            if (null != img)
                imgMain = img.GetComponent<Image>();
        }
    }

    void Start()
    {
        if (null == GetComponent<Collider>() && null != mRtran)
        {
            BoxCollider box = gameObject.AddComponent<BoxCollider>();
            box.size = new Vector3(mRtran.sizeDelta.x, mRtran.sizeDelta.y, 1);
            // Offsets the box so it covers the rect whatever its pivot: a pivot of (0,0) with size
            // 200×100 gives a center of (100,50).
            box.center = new Vector3((0.5f - mRtran.pivot.x) * mRtran.sizeDelta.x, (0.5f - mRtran.pivot.y) * mRtran.sizeDelta.y, 0);
        }
    }

    public void SetRtran(RectTransform rtran)
    {
        mRtran = rtran;
    }

    public void SetResetPos(Vector3 pos)
    {
        mDataResetPos = pos;
    }

    /// <summary>
    /// 每帧最多移动speed，回到mDataResetPos后回调
    /// </summary>
    public void ResetPos(float speed = 40, Action callback = null)
    {
        // A new call replaces a running return, so two coroutines never pull the item at once.
        if (null != mReset)
            StopCoroutine(mReset);
        mReset = StartCoroutine(TResetPos(speed, callback));
    }

    IEnumerator TResetPos(float speed, Action callback)
    {
        // With speed 40 and 100 units to go, the item moves to 60 and then to 20, snaps into place
        // on the third pass and then calls back.
        while (Vector3.Distance(transform.localPosition, mDataResetPos) > speed)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, mDataResetPos, speed);
            yield return null;
        }
        transform.localPosition = mDataResetPos;
        mReset = null;
        if (null != callback)
            callback();
    }
}

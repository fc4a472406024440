/*
 * Holds one draggable measuring piece. It can switch its pivot and box collider between its left
 * and right ends, and it can glide back to a stored home position.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class GageHomeTool : MonoBehaviour {
    public RectTransform mRtran;
    public BoxCollider mBox;
    public int mLenth { get; set; }
    public bool mSide { get; set; }

    public bool mIsRight { get; set; }

    public Vector3 mResetPos = Vector3.zero;

    void Start()
    {
        // SetAnchor and TResetPos use mRtran, so they depend on Start having run first.
        mRtran = this.gameObject.GetComponent<RectTransform>();
    }
    public void SetAnchor(bool is_right)
    {
        if (null == mBox)
        {
            mBox = gameObject.GetComponent<BoxCollider>();
        }
        mIsRight = is_right;
        if (is_right)
        {
            mRtran.pivot = new Vector2(1, 0.5f);
            // With the pivot on the right end the piece extends toward negative x. For example,
            // mLenth 200 puts the collider centre at -100.
            mBox.center = new Vector3(mLenth * -0.5f, 0, 0);
        }
        else
        {
            mRtran.pivot = new Vector2(0, 0.5f);
            mBox.center = new Vector3(mLenth * 0.5f, 0, 0);
        }
    }
    public void ResetPos()
    {
        Debug.LogError("ResetPos");
        StartCoroutine(TResetPos());
    }
    IEnumerator TResetPos()
    {
        GageHomeCtl.instance.mSound.PlayShort("move_reset");
        // The pivot and rotation are reset first so that mResetPos refers to the left end of an
        // unrotated piece.
        SetAnchor(false);
        mRtran.localEulerAngles = Vector3.zero;
        while (true)
        {
            // Moves 40 units per step. From 100 units away, it goes to 60, then to 20, the loop
            // breaks, and the next line snaps it to mResetPos.
            mRtran.anchoredPosition3D += (mResetPos - mRtran.anchoredPosition3D).normalized * 40.0f;
            if (40 > Vector3.Distance(mRtran.anchoredPosition3D, mResetPos))
            {
                break;
            }
            yield return new WaitForSeconds(0.01f);
        }
        mRtran.anchoredPosition3D = mResetPos;
    }
}

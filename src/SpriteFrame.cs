/*
 * Cycles an Image through sprites named prefix+index from a bundle, advancing one index every
 * frame_step Update calls and wrapping from end-1 back to begin. Example: begin 1, end 4, step 2
 * shows 1, 2, 3, 1 and so on, each held for two frames.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 序列帧动画：循环播放图集里 prefix+begin .. prefix+(end-1) 的精灵，每张停留 frame_step 帧
/// </summary>
public class SpriteFrame : MonoBehaviour
{
    private Image mImage;
    private string mAbName;
    private string mPrefix;
    private int mBegin;
    private int mEnd;
    private int mFrameStep = 1;
    private int mIndex;
    private int mCount;

    public void SetData(string ab_name, string prefix, int begin, int end, int frame_step)
    {
        mImage = gameObject.GetComponent<Image>();
        mAbName = ab_name;
        mPrefix = prefix;
        mBegin = begin;
        mEnd = end;
        mFrameStep = Mathf.Max(1, frame_step);
        mIndex = begin;
        mCount = 0;
    }

    void Update()
    {
        // Does nothing before SetData finds an Image, or when the range is empty.
        if (null == mImage || mEnd <= mBegin)
            return;
        mCount++;
        if (mCount < mFrameStep)
            return;
        mCount = 0;
        mImage.sprite = ResManager.GetSprite(mAbName, mPrefix + mIndex);
        mIndex++;
        if (mIndex >= mEnd)
            mIndex = mBegin;
    }
}

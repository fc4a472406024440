/*
 * Holds one replay action; Play runs it if set, and after Clean, Play does nothing.
 */
using System;

/// <summary>
/// 标题栏提示按钮要重播的提示
/// </summary>
public class SoundTipData
{
    Action mPlayTip;

    public void SetData(Action play_tip)
    {
        mPlayTip = play_tip;
    }

    public void Clean()
    {
        mPlayTip = null;
    }

    public void Play()
    {
        if (null != mPlayTip)
            mPlayTip();
    }
}

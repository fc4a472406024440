/*
 * Plays a sequence of title clips, each entry written as bundle:clip or delay:seconds, through the
 * global sound manager's tip source. It waits for each tip to finish before the next. Clicks
 * replay the sequence while mCanPlay is true, and each new play stops the previous sequence
 * coroutine. It also keeps the values entered for numbered blanks and mirrors them into optional
 * texts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 题目标题的语音：InvokePlaySound/PlaySound 按顺序播放 mClipNames（提示声道），点标题重播。
/// 每一项是 "声音包:声音名"（如 "5-406:5-406-1"、"date:今天是"），或 "delay:秒数" 停一下。
/// SetNum/GetNum：标题里的数字空（键盘填入的值）
/// </summary>
public class TitleSound : MonoBehaviour
{
    /// <summary>
    /// 预制体里设置，或由 SetClipName 换掉
    /// </summary>
    public List<string> mClipNames = new List<string>();
    /// <summary>
    /// 数字空显示用的文字（预制体里设置，可空）
    /// </summary>
    public List<Text> mNumTexts = new List<Text>();

    Dictionary<int, int> mNums = new Dictionary<int, int>();
    bool mCanPlay = true;
    Coroutine mPlaying = null;

    void Start()
    {
        EventTriggerListener.Get(gameObject).onClick = OnClk;
    }

    void OnClk(GameObject go)
    {
        if (mCanPlay)
            PlaySound();
    }

    public void SetCanPlay(bool can)
    {
        mCanPlay = can;
    }

    public void SetClipName(List<string> clip_names)
    {
        mClipNames = clip_names;
    }

    public void InvokePlaySound(float delay = 0)
    {
        if (null != mPlaying)
            StopCoroutine(mPlaying);
        mPlaying = StartCoroutine(TPlay(delay));
    }

    public void PlaySound()
    {
        InvokePlaySound(0);
    }

    IEnumerator TPlay(float delay)
    {
        if (0 < delay)
            yield return new WaitForSeconds(delay);
        // Any running tip or tip list is stopped before the sequence starts.
        SoundManager.instance.StopTip();
        for (int i = 0; i < mClipNames.Count; i++)
        {
            string[] strs = mClipNames[i].Split(':');
            // Entries without exactly one colon are skipped, e.g. a:b:c or plain text.
            if (2 != strs.Length)
                continue;
            if ("delay" == strs[0])
            {
                // e.g. delay:0.5 waits half a second before the next entry.
                yield return new WaitForSeconds(float.Parse(strs[1]));
                continue;
            }
            SoundManager.instance.PlayTip(strs[0], strs[1]);
            // One frame passes before polling is_playing_tip, which stays true while the clip or a
            // tip list plays.
            yield return null;
            while (SoundManager.instance.is_playing_tip)
                yield return null;
        }
        mPlaying = null;
    }

    public void SetNum(int index, int num)
    {
        mNums[index] = num;
        // The value is stored even when no text exists for that index.
        if (index < mNumTexts.Count && null != mNumTexts[index])
            mNumTexts[index].text = num.ToString();
    }

    /// <summary>
    /// 没填过时为 -1
    /// </summary>
    public int GetNum(int index)
    {
        int num;
        if (mNums.TryGetValue(index, out num))
            return num;
        return -1;
    }
}

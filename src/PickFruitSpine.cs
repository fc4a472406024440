/*
 * Drives one animal's Spine animations on track 1 and stores the fruit type, count and animal id
 * it wants. PlayIdle must run first, because it is the only place that finds the child "spine" and
 * caches it. PlaySuc and PlayErr use the cached skeleton. Success, failure and random idles all
 * return to PlayIdle when they complete, so the animal always falls back into its idle cycle.
 * playNum shows the wanted count above the head with a short pop.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// 摘水果:树下等水果的小动物（aa_animal_person_prefab 的 spine）
/// </summary>
public class PickFruitSpine : MonoBehaviour
{
    public SkeletonGraphic mSpine { get; set; }
    public RectTransform mrtran { get; set; }
    //要的水果种类
    public string mFruitType { get; set; }
    //要的水果个数
    public int mNum { get; set; }
    //动物 id（MDefine 的动物声音）
    public int mID { get; set; }
    /// <summary>
    /// 0 idle, 1/2 随机 idle, 3 失败, 4 成功, 5 走
    /// </summary>
    string[] spine_name = new string[6];
    Text mNumText { get; set; }

    public void setData(int num, string fruitType, int animalId)
    {
        mNum = num;
        mFruitType = fruitType;
        mID = animalId;
    }
    public void SetSpineName(string idle_name0, string idle_name1, string idle_name2, string defeated_name, string succeed_name, string walk_name)
    {
        spine_name[0] = idle_name0;
        spine_name[1] = idle_name1;
        spine_name[2] = idle_name2;
        spine_name[3] = defeated_name;
        spine_name[4] = succeed_name;
        spine_name[5] = walk_name;
    }
    public void PlayIdle()
    {
        if (null == mSpine)
        {
            mrtran = GetComponent<RectTransform>();
            mSpine = transform.Find("spine").GetComponent<SkeletonGraphic>();
        }
        // Clearing first cuts off whatever was playing, so the new animation starts from its
        // beginning.
        mSpine.AnimationState.ClearTracks();
        TrackEntry mTrack = mSpine.AnimationState.SetAnimation(1, spine_name[0], true);
        //没有随机 idle 名时一直播放 idle
        if (!string.IsNullOrEmpty(spine_name[1]))
        {
            mTrack.Complete += new Spine.AnimationState.CompleteDelegate(callbackIdle0);
        }
    }
    public void PlaySuc()
    {
        mSpine.AnimationState.ClearTracks();
        TrackEntry mTrack = mSpine.AnimationState.SetAnimation(1, spine_name[4], false);
        mTrack.Complete += new Spine.AnimationState.CompleteDelegate(callbackBackIdle);
    }
    public void PlayErr()
    {
        mSpine.AnimationState.ClearTracks();
        TrackEntry mTrack = mSpine.AnimationState.SetAnimation(1, spine_name[3], false);
        mTrack.Complete += new Spine.AnimationState.CompleteDelegate(callbackBackIdle);
    }
    //在动物头上显示它要的个数
    public void playNum()
    {
        if (null == mNumText)
        {
            mNumText = UguiMaker.newText("num", transform);
            mNumText.transform.localPosition = new Vector3(0, 260, 0);
        }
        mNumText.text = mNum.ToString();
        mNumText.gameObject.SetActive(true);
        StartCoroutine(TplayNum());
    }
    IEnumerator TplayNum()
    {
        for (float k = 0f; k < 1f; k += 0.1f)
        {
            // k runs 0 to 0.9 in ten steps, and the scale peaks at 1.5 when k is 0.5.
            mNumText.transform.localScale = Vector3.one * (1 + Mathf.Sin(k * Mathf.PI) * 0.5f);
            yield return new WaitForSeconds(0.01f);
        }
        mNumText.transform.localScale = Vector3.one;
    }
    void callbackIdle0(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // The looping idle runs on until its Complete event reports a loopCount of 2, and only
        // then does a random idle replace it.
        if (loopCount == 2)
        {
            // Random.Range(0, 1000) % 2 + 1 is 1 or 2, picking one of the two random idles. For
            // example, 537 gives 1 + 1 = index 2.
            TrackEntry mTrack = mSpine.AnimationState.SetAnimation(1, spine_name[Random.Range(0, 1000) % 2 + 1], false);
            mTrack.Complete += new Spine.AnimationState.CompleteDelegate(callbackBackIdle);
        }
    }
    void callbackBackIdle(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        PlayIdle();
    }
}

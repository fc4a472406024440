/*
 * Models a colored sorting box that items of type ThingSortOutStation are dropped into. Init
 * builds a back image, a holder for items and a front image, and sizes them for one of three
 * colors. PushIn parents an item into the holder at the first free slot, PopOut removes it, and
 * GetResult reports whether all held items share one type. ToBig and ToSmall scale the box up or
 * back, each stopping any running coroutine first, while PlayThread starts a private coroutine by
 * name. mStations is the list these methods share, and Init clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ThingSortOutPlace : MonoBehaviour
{
    /// <summary>
    /// Set by ToBig and cleared by ToSmall and Init; it stops either method from starting its
    /// animation twice in a row.
    /// </summary>
    public bool mdata_is_big;   // 记录是否是大的
    private int mdata_color;    // 记录颜色

    private Image mBg0;
    private Image mBg1;
    private RectTransform mRtran;
    private RectTransform mSet;
    private BoxCollider mBox;

    /// <summary>
    /// Items currently inside the box, in push order; GetResult compares their types and PushIn
    /// uses their positions to find taken slots.
    /// </summary>
    public List<ThingSortOutStation> mStations = new List<ThingSortOutStation>();

    public ThingSortOutPlace()
    {
    }
    ///<summary>
    /// 设置颜色
    /// 0蓝色，1绿色，2紫色
    ///</summary>
    public void Init(int color)
    {
        mdata_color = color;
        mdata_is_big = false;
        this.transform.localScale = Vector3.one;
        // Clearing only drops the references; items already parented under mSet stay there.
        mStations.Clear();
        // Child objects and the collider are built only on the first call; later calls reuse them
        // and only re-apply the color layout below.
        if (null == mRtran)
        {
            mRtran = gameObject.GetComponent<RectTransform>();
            mRtran.pivot = new Vector2(0.5f, 0f);

            mBox = gameObject.AddComponent<BoxCollider>();
            // Creation order sets sibling order: back image first, then the item holder, then the
            // front image, so held items draw between the two halves of the box.
            mBg0 = UguiMaker.newImage("mBg0", transform, "thingsortout_sprite", "box_lan_back", false, LoadResourcesEnum.Ab);
            mSet = UguiMaker.newGameObject("mSet", transform).GetComponent<RectTransform>();
            mBg1 = UguiMaker.newImage("mBg1", transform, "thingsortout_sprite", "box_lan_back", false, LoadResourcesEnum.Ab);

            mBg0.type = Image.Type.Sliced;
            mBg1.type = Image.Type.Sliced;
            // All children are anchored and pivoted at bottom centre, matching the box pivot set
            // above, so sizes grow upward from the base and ToBig scales around the base.
            mBg0.rectTransform.anchorMax = new Vector2(0.5f, 0f);
            mBg0.rectTransform.anchorMin = new Vector2(0.5f, 0f);
            mBg1.rectTransform.anchorMax = new Vector2(0.5f, 0f);
            mBg1.rectTransform.anchorMin = new Vector2(0.5f, 0f);
            mSet.anchorMax = new Vector2(0.5f, 0f);
            mSet.anchorMin = new Vector2(0.5f, 0f);

            mBg0.rectTransform.pivot = new Vector2(0.5f, 0f);
            mBg1.rectTransform.pivot = new Vector2(0.5f, 0f);
            mSet.pivot = new Vector2(0.5f, 0f);
        }

        // Colors other than 0, 1 and 2 hit no case and keep the layout and sprites left by
        // creation or the previous Init.
        switch (color)
        {
            case 0:
                {
                    mRtran.sizeDelta = new Vector2(821f, 133f);
                    mRtran.anchoredPosition = new Vector2(-7.94f, -199.1f);
                    mBox.center = new Vector3(0, 66.26f, 0);
                    mBox.size = new Vector3(900, 119.54f, 1);
                    mBg0.sprite = ResManager.GetSprite("thingsortout_sprite", "box_lan_back", LoadResourcesEnum.Ab);
                    mBg1.sprite = ResManager.GetSprite("thingsortout_sprite", "box_lan_front", LoadResourcesEnum.Ab);
                    mBg0.rectTransform.sizeDelta = new Vector2(888.1f, 88f);
                    mBg0.rectTransform.anchoredPosition = new Vector2(0f, 41.3f);
                    mBg1.rectTransform.sizeDelta = new Vector2(910.8f, 60f);
                    mBg1.rectTransform.anchoredPosition = new Vector2(0f, 0f);
                }
                break;
            case 1:
                {
                    mRtran.sizeDelta = new Vector2(746.7f, 120.2f);
                    mRtran.anchoredPosition = new Vector2(-11f, -56.7f);
                    mBox.center = new Vector3(0, 59f, 0);
                    mBox.size = new Vector3(840, 117, 1);
                    mBg0.sprite = ResManager.GetSprite("thingsortout_sprite", "box_lv_back", LoadResourcesEnum.Ab);
                    mBg1.sprite = ResManager.GetSprite("thingsortout_sprite", "box_lv_front", LoadResourcesEnum.Ab);
                    mBg0.rectTransform.sizeDelta = new Vector2(839.31f, 83f);
                    mBg0.rectTransform.anchoredPosition = new Vector2(-1.3f, 34f);
                    mBg1.rectTransform.sizeDelta = new Vector2(853.15f, 62f);
                    mBg1.rectTransform.anchoredPosition = new Vector2(0f, -4.74f);
                }
                break;
            case 2:
                {
                    mRtran.sizeDelta = new Vector2(684.9f, 116.3f);
                    mRtran.anchoredPosition = new Vector2(-7.94f, 70.4f);
                    mBox.center = new Vector3(0, 56.3f, 0);
                    mBox.size = new Vector3(774.8f, 117.1f, 1);
                    mBg0.sprite = ResManager.GetSprite("thingsortout_sprite", "box_zi_back", LoadResourcesEnum.Ab);
                    mBg1.sprite = ResManager.GetSprite("thingsortout_sprite", "box_zi_front", LoadResourcesEnum.Ab);
                    mBg0.rectTransform.sizeDelta = new Vector2(769.76f, 78f);
                    mBg0.rectTransform.anchoredPosition = new Vector2(-2.3f, 35.4f);
                    mBg1.rectTransform.sizeDelta = new Vector2(781.81f, 52f);
                    mBg1.rectTransform.anchoredPosition = new Vector2(0f, 0f);
                }
                break;
        }
    }
    /// <summary>
    /// 获取结果 -1未赋值，-2不合法
    /// </summary>
    public int GetResult()
    {
        // Returns -1 when empty, the shared type when all items match, or -2 at the first
        // mismatch; for example, types 2,2,2 give 2, while 2,1,2 give -2 at the second item.
        int result = -1;
        if (mStations.Count > 0)
        {
            result = mStations[0].mdata_type;
            for (int i = 0; i < mStations.Count; i++)
            {
                if (mStations[0].mdata_type != mStations[i].mdata_type)
                {
                    result = -2;
                    break;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// 播放
    /// </summary>
    public void PlayThread(string thread_name)
    {
        // Starts a coroutine by its method name, which is how TOverPlay and the other private
        // coroutines can be launched from outside the class.
        this.StartCoroutine(thread_name);
    }
    public void ToBig()
    {
        if (mdata_is_big)
        {
            return;
        }
        mdata_is_big = true;
        // Stops a still-running shrink, or any other coroutine on this box, so two animations
        // never write localScale at the same time.
        this.StopAllCoroutines();
        this.StartCoroutine("TToBig");
    }
    public void ToSmall()
    {
        if (!mdata_is_big)
        {
            return;
        }
        mdata_is_big = false;
        this.StopAllCoroutines();
        this.StartCoroutine("TToSmall");
    }
    private IEnumerator TToBig()
    {
        ThingSortOutCtl.instance.mSound.PlayShort("开关切换驾驶舱1");
        // Making it the last sibling draws the enlarged box over neighbouring boxes.
        this.transform.SetAsLastSibling();
        Vector3 s0 = Vector3.one;
        Vector3 s1 = new Vector3(1.1f, 1.1f, 1f);
        // Steps of 0.2 about 0.01 s apart; i never lands exactly on 1, so the line after the loop
        // snaps the scale to exactly 1.1.
        for (float i = 0; i < 1F; i += 0.2F)
        {
            mRtran.localScale = Vector2.Lerp(s0, s1, i);
            yield return new WaitForSeconds(0.01f);
        }
        mRtran.localScale = s1;
    }
    private IEnumerator TToSmall()
    {
        this.transform.SetAsLastSibling();
        Vector3 s0 = Vector3.one;
        Vector3 s1 = new Vector3(1.1f, 1.1f, 1f);
        for (float i = 0; i < 1F; i += 0.2F)
        {
            // Same steps as TToBig but from 1.1 back to 1.
            mRtran.localScale = Vector2.Lerp(s1, s0, i);
            yield return new WaitForSeconds(0.01f);
        }
        mRtran.localScale = s0;
    }

    // 播放一个压一下的动画
    private IEnumerator TOverPlay()
    {
        for (float i = 0; i < 1F; i += 0.05F)
        {
            // Scale is 1 + 0.15·sin(πi): it rises from 1 to 1.15 at i = 0.5 and falls back, giving
            // a short pulse; the last line restores exactly 1.
            float pos = Mathf.Sin(Mathf.PI * i) * 0.15f + 1;
            mRtran.localScale = new Vector3(pos, pos, 1);
            yield return new WaitForSeconds(0.01f);
        }
        mRtran.localScale = Vector3.one;
    }

    /// <summary>
    /// 向内添加一个格子
    /// </summary>
    public void PushIn(ThingSortOutStation station)
    {
        // A station already in the box is ignored, so pushing it twice neither duplicates nor
        // moves it.
        if (mStations.Contains(station) == false)
        {
            // One flag per slot; a slot is marked taken when an existing item sits nearest to it.
            bool[] isXPosOk = { true, true, true, true, true, true, true };

            // Candidate positions are computed from the box width; the flag array above assumes
            // seven of them.
            List<Vector3> lists = Common.PosSortByWidth(mRtran.sizeDelta.x, 7, 19);
            for (int i = 0; i < mStations.Count; i++)
            {
                float mindis = 100000;
                int index = -1;
                for (int ii = 0; ii < lists.Count; ii++)
                {
                    // Uses the nearest slot, so an item that was nudged still claims the slot it
                    // is closest to.
                    float dis = Vector3.Distance(mStations[i].mRtran.anchoredPosition3D, lists[ii]);
                    if (dis < mindis)
                    {
                        index = ii;
                        mindis = dis;
                    }
                }

                if (index != -1)
                {
                    isXPosOk[index] = false;
                }
            }

            // The new item is added only after the scan, so the scan saw just the items already
            // held.
            mStations.Add(station);
            station.transform.SetParent(mSet);
            // Items shrink to 0.65 inside the box; PopOut and ThingSortOutStation.Select set them
            // back to 1.
            station.transform.localScale = new Vector3(0.65f, 0.65f, 1f);
            // Takes the lowest-numbered free slot; if all seven are taken, the item keeps whatever
            // position it had.
            for (int i = 0; i < isXPosOk.Length; i++)
            {
                if (isXPosOk[i])
                {
                    station.mRtran.anchoredPosition = lists[i];
                    break;
                }
            }
        }
    }
    /// <summary>
    /// 向外取出一个格子
    /// </summary>
    public void PopOut(ThingSortOutStation station)
    {
        if (mStations.Contains(station))
        {
            // An item that is not in the list is skipped here, but its scale is still reset to
            // full size.
            mStations.Remove(station);
        }
        station.transform.localScale = new Vector3(1f, 1f, 1f);
    }
}

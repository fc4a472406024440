/*
 * Represents one sortable item. Init splits a two-digit id into type and index and picks a sprite
 * named type-index-state, Click toggles the selected state, and Select lifts the item to the
 * controller's root and makes it gSelect. Coroutines started by name through PlayThread move it:
 * TFallDown drops it and records the new reset point, TReset walks it back there with its collider
 * off, and TAutoPop takes it out of its box and arcs it home.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ThingSortOutStation : MonoBehaviour
{
    /// <summary>
    /// The item most recently passed through Select, shared by every item.
    /// </summary>
    public static ThingSortOutStation gSelect;

    public RectTransform mRtran;
    public int mdata_id;
    public int mdata_type;
    public int mdata_index;
    public int mdata_select;
    public AnimationThread mAnimThread;
    public Image mThing;
    public Button mClick;
    public BoxCollider mBox;
    /// <summary>
    /// Target for TReset and TAutoPop; updated by SetResetPos and at the end of TFallDown.
    /// </summary>
    public Vector2 mResetPos = Vector2.zero;    // 复位点

    public ThingSortOutStation()
    {
    }
    /// <summary>
    /// 初始化
    /// id=(type,index)
    /// </summary>
    public void Init(int id)
    {
        mdata_id = id;
        // The tens digit is the type and the units digit is the index: id 23 gives type 2, index 3
        // and the first sprite 2-3-0.
        mdata_type = id / 10;
        mdata_index = id % 10;
        mdata_select = 0;

        string sprite_name = mdata_type + "-" + mdata_index + "-" + mdata_select;  // 0-0-0,表示状态选择0，不亮
        // Children and components are created once; a repeat Init only swaps the sprite and
        // recentres the image.
        if (null == mRtran)
        {
            mRtran = gameObject.GetComponent<RectTransform>();
            mThing = UguiMaker.newImage("mThing", transform, "thingsortout_sprite", sprite_name, true, LoadResourcesEnum.Ab);
            mClick = mThing.gameObject.AddComponent<Button>();
            mClick.onClick.AddListener(Click);
            mAnimThread = this.gameObject.AddComponent<AnimationThread>();  // 动画线程
            mBox = this.gameObject.AddComponent<BoxCollider>();
            mBox.size = new Vector3(120, 120, 1);
        }
        mThing.sprite = ResManager.GetSprite("thingsortout_sprite", sprite_name, LoadResourcesEnum.Ab);
        mThing.rectTransform.anchoredPosition = Vector2.zero;
        mAnimThread.SetRtran(mThing.rectTransform);
    }
    ///<summary>
    /// 重设置颜色
    ///</summary>
    public void ResetSprite()
    {
        string sprite_name = mdata_type + "-" + mdata_index + "-0"; // 表示不选择
        mThing.sprite = ResManager.GetSprite("thingsortout_sprite", sprite_name, LoadResourcesEnum.Ab);
    }
    ///<summary>
    /// 选择
    ///</summary>
    public void Select()
    {
        // Reparenting to the controller root takes the item out of its box's holder, and full
        // scale undoes the 0.65 set by PushIn.
        gSelect = this;
        this.transform.localScale = new Vector3(1f, 1f, 1f);
        this.transform.SetParent(ThingSortOutCtl.instance.transform);
        this.transform.SetAsLastSibling();
        string sprite_name = mdata_type + "-" + mdata_index + "-1"; // 表示选择
        mThing.sprite = ResManager.GetSprite("thingsortout_sprite", sprite_name, LoadResourcesEnum.Ab);
    }
    ///<summary>
    /// 设置复位点
    ///</summary>
    public void SetResetPos(Vector2 pos)
    {
        mResetPos = pos;
    }
    ///<summary>
    /// 控制碰撞
    ///</summary>
    public void BoxEnable(bool _enable)
    {
        // Adds a collider if none exists yet, so collision can be toggled even before Init has
        // run.
        if (null == mBox)
        {
            mBox = gameObject.AddComponent<BoxCollider>();
        }
        mBox.enabled = _enable;
    }
    public void Click()
    {
        ThingSortOutCtl.instance.mSound.PlayShort("同步硝化反硝化1");
        // Flips between 0 and 1 and loads the matching sprite, for example from 2-3-0 to 2-3-1.
        if (mdata_select == 0)
        {
            mdata_select = 1;
        }
        else
        {
            mdata_select = 0;
        }
        string sprite_name = mdata_type + "-" + mdata_index + "-" + mdata_select;
        mThing.sprite = ResManager.GetSprite("thingsortout_sprite", sprite_name, LoadResourcesEnum.Ab);
    }
    /// <summary>
    /// 播放
    /// </summary>
    public void PlayThread(string thread_name)
    {
        this.StartCoroutine(thread_name);
    }
    /// <summary>
    /// 下降一屏
    /// </summary>
    private IEnumerator TFallDown()
    {
        Vector2 pos0 = mRtran.anchoredPosition;
        Vector2 pos1 = Vector2.zero;
        // Items above the origin drop 340 units and others drop 260; the sin easing makes the
        // motion slow near the end.
        if (pos0.y > 0)
        {
            pos1 = new Vector2(pos0.x, pos0.y - 342 + 2);
        }
        else
        {
            pos1 = new Vector2(pos0.x, pos0.y - 255 - 5);
        }
        for (float i = 0; i < 1F; i += 0.04F)
        {
            mRtran.anchoredPosition = Vector2.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI / 2 * i));
            yield return new WaitForSeconds(0.01f);
        }
        mRtran.anchoredPosition = pos1;
        // The landing point becomes the new reset point for a later TReset or TAutoPop.
        SetResetPos(pos1);
    }
    /// <summary>
    /// 复位
    /// </summary>
    private IEnumerator TReset()
    {
        ThingSortOutCtl.instance.mSound.PlayShort("move_reset");
        // The collider stays off during the move and is switched back on only after the item
        // arrives.
        BoxEnable(false);
        while (true)
        {
            // Moves in fixed 40-unit steps and stops once within 40, then snaps; a target 100
            // units away takes two steps, to 60 and then 20, before the snap.
            mRtran.anchoredPosition = mRtran.anchoredPosition + (mResetPos - mRtran.anchoredPosition).normalized * 40;
            yield return new WaitForSeconds(0.01f);
            if (40 > Vector2.Distance(mResetPos, mRtran.anchoredPosition))
            {
                break;
            }
        }
        mRtran.anchoredPosition = mResetPos;
        BoxEnable(true);
    }
    /// <summary>
    /// 掉出去，然后自动复位
    /// </summary>
    private IEnumerator TAutoPop()
    {
        // Expects the parent to be a box's item holder, so the box is the grandparent; PopOut also
        // resets the item's scale to 1.
        ThingSortOutPlace place = this.transform.parent.parent.GetComponent<ThingSortOutPlace>();
        place.PopOut(this);
        this.transform.SetParent(ThingSortOutCtl.instance.transform);
        this.transform.SetAsLastSibling();
        string sprite_name = mdata_type + "-" + mdata_index + "-0"; // 表示不选择
        mThing.sprite = ResManager.GetSprite("thingsortout_sprite", sprite_name, LoadResourcesEnum.Ab);
        Vector3 pos = mRtran.anchoredPosition;
        for (float i = 0; i < 1F; i += 0.05F)
        {
            // A straight line to the reset point plus a sin hump that peaks 100 units up at i =
            // 0.5.
            mRtran.anchoredPosition = Vector2.Lerp(pos, mResetPos, i) + new Vector2(0, Mathf.Sin(Mathf.PI * i) * 100);
            yield return new WaitForSeconds(0.01f);
        }
        mRtran.anchoredPosition = mResetPos;
    }
}

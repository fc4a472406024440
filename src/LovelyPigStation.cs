/*
 * Runs one pig on screen: its Spine animation, an item pinned to a head bone, a shadow, a click
 * collider and three movement coroutines. Start caches the RectTransform and SkeletonGraphic and
 * creates the shadow, so every other member needs Start to have run first. TShootOut flies the pig
 * in and stores the landing spot in mResetPos. TReset later returns the pig to that spot.
 * TFlyToPaizi sends the pig to a given point and, near the end, asks LovelyPigUI to shake a slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

public class LovelyPigStation : MonoBehaviour
{
    public static LovelyPigStation gSelect;
    public int mdata_size, mdata_hat, mdata_flower, mdata_stand, mdata_forward;
    public RectTransform mRtran;
    public Image mHeadThing;
    public Vector3 mHeadOffset = Vector2.zero;
    public float mHeadScale = 1;
    public float mHeadAngle;
    private SkeletonGraphic mSpine;
    private Bone mSpineBone;
    private BoxCollider mBox { get; set; }
    private Image mShadow;
    public Vector2 mResetPos = Vector2.zero;

	void Start()
    {
        mRtran = gameObject.GetComponent<RectTransform>();
        // This expects a child named "spine" holding a SkeletonGraphic.
        mSpine = transform.Find("spine").gameObject.GetComponent<SkeletonGraphic>();
        PlayIdle();

        mShadow = UguiMaker.newImage("shadow", transform, "lovelypig_sprite", "shadow", false, LoadResourcesEnum.Ab);
        // UGUI draws children in sibling order, so placing the shadow first draws it behind the
        // spine graphic.
        mShadow.transform.SetAsFirstSibling();
	}

    void Update()
    {
        if (null != mHeadThing)
        {
            // The bone is looked up again on every frame the head item exists. The item follows
            // the bone's world position, scaled by mHeadScale and shifted by mHeadOffset, and
            // turns with the bone plus mHeadAngle.
            mSpineBone = mSpine.Skeleton.FindBone("bang");
            mHeadThing.rectTransform.anchoredPosition3D = new Vector3(mSpineBone.WorldX, mSpineBone.WorldY, 0) * mHeadScale + mHeadOffset;
            mHeadThing.rectTransform.localEulerAngles = new Vector3(0, 0, mSpineBone.WorldRotationX + mHeadAngle);
        }
    }

    /// <summary>
    /// mdata_size 0 selects the small 0.45 scale. Any other value selects 0.7. The coroutines below
    /// use the same rule for their target size.
    /// </summary>
    public void ResetSize()
    {
        if (0 == mdata_size)
        {
            transform.localScale = new Vector3(0.45f, 0.45f, 1);
        }
        else
        {
            transform.localScale = new Vector3(0.7f, 0.7f, 1);
        }
    }
	
    public void PlayIdle()
    {
        string[] s = { "Idle", "Idle_random1", "Idle_random2" };
        // Range(0, 1000) gives 0 to 999, so %3 yields 0, 1 or 2, giving 334, 333 and 333 chances.
        // Track 1 loops the chosen clip.
        mSpine.AnimationState.SetAnimation(1, s[Random.Range(0, 1000) % 3], true);
    }

    public void PlayClick()
    {
        mSpine.AnimationState.SetAnimation(1, "Click", true);
    }
    public void ShowShadow(bool show)
    {
        mShadow.gameObject.SetActive(show);
    }

    // 开启关闭box
    public void BoxEnable(bool _enable)
    {
        if (null == mBox)
        {
            mBox = gameObject.AddComponent<BoxCollider>();
            if (0 == mdata_stand)
            {
                mBox.size = new Vector3(145, 165, 1);
                mBox.center = new Vector3(-8.1f, 103.28f, 0);
            }
            else
            {
                mBox.size = new Vector3(209, 165, 1);
                mBox.center = new Vector3(-17.4f, 82.4f, 0);
            }
        }
        mBox.enabled = _enable;
    }

    /// <summary>
    /// The string overload finds an IEnumerator method on this component by name, such as "TReset".
    /// Renaming that method breaks these callers. StopCoroutine(string) only stops coroutines
    /// started this way.
    /// </summary>
    public void PlayThread(string thread_name)
    {
        StartCoroutine(thread_name);
    }

    public void StopThread(string thread_name)
    {
        StopCoroutine(thread_name);
    }

    public void ShootOut(Vector3 end_pos)
    {
        StartCoroutine(TShootOut(end_pos));
    }

    /// <summary>
    /// Phase one slides the pig from just past the right edge to (500, 100) in 25 steps. Phase two
    /// arcs it to end_pos. The step count is time/0.05, and time is distance/350 with a minimum of
    /// 0.7. For a distance of 700, time is 2, giving 40 steps and a peak lift of sin(π·0.5)·100·2 =
    /// 200.
    /// </summary>
    IEnumerator TShootOut(Vector3 end_pos)
    {
        mResetPos = end_pos;
        Vector3 pos0 = new Vector3(Common.gWidth*0.5f+100, 200, 0);
        Vector3 pos1 = new Vector3(500, 100, 0);
        float dis = Vector3.Distance(end_pos, pos1);
        float time = dis / 350f;
        if (0.7f > time)
        {
            time = 0.7f;
        }
        Vector3 size0 = new Vector3(0.4f, 0.4f, 1);
        Vector3 size1 = Vector3.zero;
        if (0 == mdata_size)
        {
            size1 = new Vector3(0.45f, 0.45f, 1);
        }
        else
        {
            size1 = new Vector3(0.7f, 0.7f, 1);
        }
        mRtran.localScale = size0;
        mShadow.color = new Color(1, 1, 1, 0);

        for (float i = 0; i < 1; i += 0.04f)
        {
            mRtran.anchoredPosition3D = Vector3.Lerp(pos0, pos1, i);
            yield return new WaitForSeconds(0.01f);
        }

        ShowShadow(true);

        for (float i = 0; i < time; i += 0.05f)
        {
            float p = i / time;
            mRtran.anchoredPosition = Vector2.Lerp(pos1, end_pos, p) + new Vector2(0, Mathf.Sin(Mathf.PI * p) * 100 * time);

            mRtran.localScale = Vector3.Lerp(size0, size1, p);

            // The shadow is a child of the pig. Subtracting the pig's current height keeps the
            // shadow on the landing line while the pig arcs.
            mShadow.rectTransform.anchoredPosition3D = new Vector3(0, end_pos.y - mRtran.anchoredPosition.y + 15.27f, 0);
            if (p > 0.7f)
            {
                // This applies from p > 0.7. At p = 0.8, alpha is 0.8 − 0.59 ≈ 0.21. It rises
                // toward 0.8 as p nears 1.
                mShadow.color = new Color(1, 1, 1, 0.8f - Mathf.Sin(Mathf.PI * p));
            }
            yield return new WaitForSeconds(0.01f);
        }
        mRtran.anchoredPosition = end_pos;
        mRtran.localEulerAngles = Vector3.zero;
        mRtran.localScale = size1;
        mShadow.color = new Color(1, 1, 1, 0.8f);
        if (1 == mdata_stand)
        {
            mShadow.rectTransform.anchoredPosition3D = new Vector3(0, 15.27f, 0);
        }
        else
        {
            mShadow.rectTransform.anchoredPosition3D = new Vector3(0, 30, 0);
        }
    }

    IEnumerator TReset()
    {
        LovelyPigCtl.instance.mSound.PlayShortDefaultAb("move_reset", 1);
        BoxEnable(false);

        while (true)
        {
            // Each step moves 40 units toward mResetPos. The loop stops once the distance is under
            // 40, and the position is then snapped to the target.
            mRtran.anchoredPosition = mRtran.anchoredPosition + (mResetPos - mRtran.anchoredPosition).normalized * 40;
            yield return new WaitForSeconds(0.01f);
            if (40 > Vector2.Distance(mResetPos, mRtran.anchoredPosition))
            {
                break;
            }
        }

        ShowShadow(true);
        mRtran.anchoredPosition = mResetPos;
        // Reparenting and SortFont run only after the pig has arrived. The collider stays off
        // until then, so clicks can't interrupt the move.
        this.transform.SetParent(LovelyPigCtl.instance.mPigs);
        LovelyPigCtl.instance.SortFont();
        BoxEnable(true);
    }

    public void FlyToPaizi(Vector2 end_pos)
    {
        StartCoroutine(TFlyToPaizi(end_pos));
    }

    IEnumerator TFlyToPaizi(Vector2 end_pos)
    {
        ShowShadow(false);

        Vector2 pos0 = mRtran.anchoredPosition3D;
        Vector3 size0 = new Vector3(0.3f, 0.3f, 1);
        Vector3 size1 = Vector3.zero;
        if (0 == mdata_size)
        {
            size1 = new Vector3(0.45f, 0.45f, 1);
        }
        else
        {
            size1 = new Vector3(0.7f, 0.7f, 1);
        }

        float dis = Vector3.Distance(end_pos, mRtran.anchoredPosition3D);
        float time = dis / 350f;
        bool play_sound = false;

        if (0.7f > time)
        {
            time = 0.7f;
        }

        for (float i = 0; i < time; i += 0.05f)
        {
            float p = i / time;
            mRtran.anchoredPosition = Vector2.Lerp(pos0, end_pos, p) + new Vector2(0, Mathf.Sin(Mathf.PI * p) * 100 * time);

            // The lerp runs from size1 down to 0.3, the reverse of TShootOut, so the pig shrinks
            // while it flies.
            mRtran.localScale = Vector3.Lerp(size1, size0, p);
            if (false == play_sound && p > 0.8f)
            {
                play_sound = true;
                LovelyPigCtl.instance.mSound.PlayShortDefaultAb("魔法-恢复-轻", 0.5f);
                // TPlayShake scales the slot at LovelyPigUI's temp_index, which is whatever
                // LightUp last stored.
                LovelyPigCtl.instance.mUI.PlayThread("TPlayShake");
            }
            yield return new WaitForSeconds(0.01f);
        }

        mRtran.anchoredPosition = end_pos;
        this.transform.SetParent(LovelyPigCtl.instance.mPigs);
        // After landing, the pig is reparented and moved to (2000, 2000).
        mRtran.anchoredPosition3D = new Vector3(2000, 2000, 0);
    }
}

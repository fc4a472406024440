/*
 * Drives a Spine caterpillar skeleton and overlays it with UI pieces: for each of 12 segments
 * there is a clickable ColorCaterBody and two foot images. Every frame these pieces copy the
 * position, scale and rotation of their matching bones. Awake loads the skeleton and fills the
 * bone-name arrays, and Start then looks up the bones and builds the pieces, so Start relies on
 * Awake having run. Movement queues Shrink/Stretch animations on track 1. Each Stretch start fires
 * a coroutine slide, and entering or looping the final Idle calls hooks on ColorCaterCtl.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using UnityEngine.UI;

public class ColorCaterCater : MonoBehaviour {

    public RectTransform mRtran;
    SkeletonGraphic mSpine;

    string[] mdata_str_b;
    string[] mdata_str_r;
    string[] mdata_str_l;
    public float mdata_angle;

    Dictionary<string, Bone> mDicBones = new Dictionary<string, Bone>();

    public float mdata_scale = 1;
    public Vector3 mdata_offset = Vector3.zero;
    public Vector3 mdata_offset_foot = Vector3.zero;


    /// <summary>
    /// Keyed by the same bone names as mDicBones, so Update can pair each bone with the UI piece
    /// that follows it.
    /// </summary>
    Dictionary<string, RectTransform> mDicCom = new Dictionary<string, RectTransform>();
    public List<ColorCaterBody> mBodys = new List<ColorCaterBody>();
    public float delay_time = 0.1f;

    /// <summary>
    /// 1920X1080效果浮动0.06
    /// </summary>
    public float sub_add = 0.06f;

    /// <summary>
    /// 1920X1080效果浮动330
    /// </summary>
    public float move_x = 330;

    /// <summary>
    /// These fixed values replace any inspector values for scale, angle and offsets before the
    /// first Update uses them.
    /// </summary>
    private void Awake()
    {
        mdata_scale = 85;
        mdata_angle = 67.4f;
        mdata_offset = new Vector3(-11,-29.88f,0);
        mdata_offset_foot = new Vector3(-8.66f, -1.72f, 0);
        mRtran = gameObject.GetComponent<RectTransform>();
        mSpine = ResManager.GetPrefab("colorcater_prefab", "cater").GetComponent<SkeletonGraphic>();
        // With raycasts off on the skeleton, clicks pass through to the body buttons beneath it.
        mSpine.raycastTarget = false;
        UguiMaker.InitGameObj(mSpine.gameObject, transform, "spine", new Vector3(0, 0, 0), new Vector3(0.8f, 0.8f, 1));

        //done-1 输出骨骼列表
        string str = string.Empty;
        foreach (Bone item in mSpine.Skeleton.Bones)
        {
            str += item.Data.Name+"\n";
        }
        Debug.Log(str);

        SetBones();

    }

	// Use this for initialization
	void Start () {

        // Dictionary.Add throws on a repeated key, so the 36 bone names from SetBones must stay
        // distinct.
        for (int i = 0; i < 12; i++)
        {
            Bone bb = mSpine.Skeleton.FindBone(mdata_str_b[i]);
            mDicBones.Add(mdata_str_b[i], bb);

            Bone br = mSpine.Skeleton.FindBone(mdata_str_r[i]);
            mDicBones.Add(mdata_str_r[i], br);

            Bone bl = mSpine.Skeleton.FindBone(mdata_str_l[i]);
            mDicBones.Add(mdata_str_l[i], bl);
        }

        // Building from segment 11 down to 0 makes segment 0 the last sibling and so drawn in
        // front. Within a segment, the left foot is drawn over the body and the body over the
        // right foot.
        for (int i = 11; i >=0; i--)
        {
            //1 右脚
            Image r = UguiMaker.newImage(mdata_str_r[i], transform, "colorcater_sprite", "foot", false, LoadResourcesEnum.Ab);
            //2 身体
            ColorCaterBody b = UguiMaker.newGameObject(mdata_str_b[i], transform).AddComponent<ColorCaterBody>();
            b.SetColor(0);
            //3 左脚
            Image l = UguiMaker.newImage(mdata_str_l[i], transform, "colorcater_sprite", "foot", false, LoadResourcesEnum.Ab);

            mDicCom.Add(mdata_str_l[i], l.rectTransform);
            mDicCom.Add(mdata_str_b[i], b.mRtran);
            mDicCom.Add(mdata_str_r[i], r.rectTransform);

            // Inserting at the front undoes the reverse loop, so mBodys[i] is segment i, which
            // SetBodyColor depends on.
            mBodys.Insert(0,b);
        }

        // The skeleton is moved to the end of the sibling list, so it draws over every body and
        // foot piece.
        mSpine.transform.SetAsLastSibling();
    }
	
	// Update is called once per frame
	void Update () {
        for (int i = 0; i < mdata_str_b.Length; i++)
        {
            Bone b_bone = mDicBones[mdata_str_b[i]];
            Bone l_bone = mDicBones[mdata_str_l[i]];
            Bone r_bone = mDicBones[mdata_str_r[i]];

            // Bone world coordinates are scaled by 85 and shifted. Example: a body bone at (2, -1)
            // lands at (170-11, -85-29.88) = (159, -114.88). Feet add a further (-8.66, -1.72).
            mDicCom[mdata_str_b[i]].anchoredPosition3D = new Vector3(b_bone.WorldX * mdata_scale, b_bone.WorldY * mdata_scale, 0) + mdata_offset;
            mDicCom[mdata_str_l[i]].anchoredPosition3D = new Vector3(l_bone.WorldX * mdata_scale, l_bone.WorldY * mdata_scale, 0) + mdata_offset + mdata_offset_foot;
            mDicCom[mdata_str_r[i]].anchoredPosition3D = new Vector3(r_bone.WorldX * mdata_scale, r_bone.WorldY * mdata_scale, 0) + mdata_offset + mdata_offset_foot;

            mDicCom[mdata_str_b[i]].localScale = new Vector3(b_bone.ScaleX, b_bone.scaleY, 1);
            mDicCom[mdata_str_l[i]].localScale = new Vector3(l_bone.ScaleX, l_bone.scaleY, 1);
            mDicCom[mdata_str_r[i]].localScale = new Vector3(r_bone.ScaleX, r_bone.scaleY, 1);

            // Each piece's rotation is the bone rotation plus a fixed 67.4 degrees.
            mDicCom[mdata_str_b[i]].localEulerAngles = new Vector3(0, 0, b_bone.Rotation + mdata_angle);
            mDicCom[mdata_str_l[i]].localEulerAngles = new Vector3(0, 0, l_bone.Rotation + mdata_angle);
            mDicCom[mdata_str_r[i]].localEulerAngles = new Vector3(0, 0, r_bone.Rotation + mdata_angle);
        }
    }
    #region SetBones
    public void SetBones()
    {
         mdata_str_l = new string[] { "L_leg_01", "L_leg_02", "L_leg_03", "L_leg_04", "L_leg_05", "L_leg_06", "L_leg_07", "L_leg_08", "L_leg_09", "L_leg_10", "L_leg_11", "L_leg_12" };
         mdata_str_r = new string[] { "R_leg_01", "R_leg_02", "R_leg_03", "R_leg_04", "R_leg_05", "R_leg_06", "R_leg_07", "R_leg_08", "R_leg_09", "R_leg_10", "R_leg_11", "R_leg_12" };
         mdata_str_b = new string[] { "body_01", "body_02", "body_03", "body_04", "body_05", "body_06", "body_07", "body_08", "body_09", "body_10", "body_11", "body_12" };
    }
    #endregion
    public void ClearSpine()
    {
        // Stopping coroutines ends any slide in progress, and clearing the tracks drops queued
        // steps before their hooks can fire.
        StopAllCoroutines();
        mSpine.AnimationState.ClearTracks();
    }

    #region 动画效果
    //1 move动画
    public void Move(int move_number)
    {
        // Each step is a Shrink followed by a Stretch; when a Stretch starts, the Move(state,
        // trackIndex) overload below starts one slide.
        for (int i = 0; i < move_number; i++)
        {
            mSpine.AnimationState.AddAnimation(1, "Shrink", false, 0);

            TrackEntry s1 = mSpine.AnimationState.AddAnimation(1, "Stretch", false, 0);
            s1.Start += Move;
        }
        mSpine.AnimationState.AddAnimation(1, "Shrink", false, 0);
        TrackEntry s2 = mSpine.AnimationState.AddAnimation(1, "Shrink_to_Idle", false, 0);

        TrackEntry s3 = mSpine.AnimationState.AddAnimation(1, "Idle", true, 0);

        // Shrink_to_Idle ending calls m_func_move. The looping Idle fires Complete on every
        // finished loop, so m_func_move_idle runs on each one.
        s2.End += BeginIdle;
        s3.Complete += CompleteDelegate;
    }

    void Move(Spine.AnimationState state, int trackIndex)
    {

        StartCoroutine("TMove");
    }
        IEnumerator TMove()
    {
        yield return new WaitForSeconds(delay_time);

        // Volume falls with distance from center: x 0 gives 1.0, |x| 1250 gives 0.65 and |x| 2500
        // gives 0.3. Beyond 2500 it drops below 0.3.
        float volume = (1-Mathf.Abs(mRtran.anchoredPosition.x)/2500)*0.7f+0.3f;
        ColorCaterCtl.instance.mSound.PlayShortDefaultAb("小花 涂色",volume);

        //6 锚点位移
        Vector2 pos0 = mRtran.anchoredPosition;
        // Each step slides left by move_x and up by 20, in increments of sub_add, starting from
        // wherever the previous slide left the anchor.
        Vector2 pos1 = pos0 + new Vector2(-move_x, 20);
        for (float i = 0; i < 1; i+= sub_add)
        {
            mRtran.anchoredPosition = Vector3.Lerp(pos0, pos1, i);
            yield return new WaitForSeconds(0.01f);
        }
    }

        //动画开始待机后
        void BeginIdle(Spine.AnimationState state, int trackIndex)
    {
        Debug.Log("开始待机");
        if(null!= ColorCaterCtl.instance.m_func_move)
        {
            ColorCaterCtl.instance.m_func_move();
        }
    }
    //动画已经完全完成后
    public void CompleteDelegate(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if(null!= ColorCaterCtl.instance.m_func_move_idle)
        {
            ColorCaterCtl.instance.m_func_move_idle();
        }
    }

    #endregion
    public void SetBodyColor(int index, int color)
    {
        mBodys[index].SetColor(color);
    }

    #region SetSpinePlay
    public void PlaySad()
    {
        mSpine.AnimationState.ClearTracks();

        mSpine.AnimationState.AddAnimation(1, "Defeated", false, 0);
        mSpine.AnimationState.AddAnimation(1, "Idle", true, 0);
    }

    public void PlayHappy(bool finish_go_out)
    {
        if(finish_go_out)
        {
            mSpine.AnimationState.ClearTracks();
            // The looping Succeed raises Complete after each loop, and callbackHappy then decides
            // when to leave.
            TrackEntry e = mSpine.AnimationState.SetAnimation(1, "Succeed", true);
            e.Complete += callbackHappy;
        }
        else
        {
            mSpine.AnimationState.ClearTracks();
            mSpine.AnimationState.AddAnimation(1, "Succeed", false, 0);
            mSpine.AnimationState.AddAnimation(1, "Idle", true, 0);
        }

    }
    void callbackHappy(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // On level 1, each completion calls Move(4). Otherwise mCater1 leaves after the first loop
        // and mCater0 after the second, so the two leave one after the other. Any other instance
        // never leaves from here.
        if(ColorCaterCtl.instance.mdata_guanka == 1)
        {
            Move(4);

        }
        else
        {
            if(ColorCaterCtl.instance.mCater1 == this)
            {
                if (loopCount == 1)
                {
                    Move(6);
                }
            }
            else if(ColorCaterCtl.instance.mCater0 == this)
            {
                if (loopCount == 2)
                {
                    Move(6);
                }
            }
        }
    }

    /// <summary>
    /// Works like Move, but starts from a single Idle and hooks no Complete handler, so only
    /// m_func_move is called.
    /// </summary>
    public void PlayIdleAndGoout(int move_number)
    {
        mSpine.AnimationState.SetAnimation(1, "Idle", false);

        for (int i = 0; i < move_number; i++)
        {
            mSpine.AnimationState.AddAnimation(1, "Shrink", false, 0);

            TrackEntry s1 = mSpine.AnimationState.AddAnimation(1, "Stretch", false, 0);
            s1.Start += Move;
        }



        mSpine.AnimationState.AddAnimation(1, "Shrink", false, 0);
        TrackEntry s2 = mSpine.AnimationState.AddAnimation(1, "Shrink_to_Idle", false, 0);

        TrackEntry s3 = mSpine.AnimationState.AddAnimation(1, "Idle", true, 0);

        s2.End += BeginIdle;
    }


    #endregion
}

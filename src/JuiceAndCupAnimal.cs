/*
 * Drives a cat that carries, sets down and fills a bottle. It has a front pair and a side pair of
 * Spine skeletons, each a cat body plus a hand. SetBottle must run first: it attaches the bottle,
 * caches the side hand's "beizi" bone and empties the liquid image. PlayGo, PlayIdleCe and PlayLay
 * each switch to their own skeleton pair. Each also sets exactly one of three flags, and
 * LateUpdate uses that flag to move the bottle along with the matching hand bone. FullWaster grows
 * the liquid back and then notifies the level-one controller.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using Spine;
using UnityEngine.UI;
using System.Collections.Generic;
public class JuiceAndCupAnimal : MonoBehaviour {

    public AudioClip mHappy;
    public AudioClip mSad;
    public SkeletonGraphic mCatFront;
    public SkeletonGraphic mCatCe;
    public SkeletonGraphic mHandFront;
    public SkeletonGraphic mHandCe;
    public Transform mBottle;
    Bone mBoneHandCe;
    Vector2 mSizeWaster = Vector2.zero;
    public float go_speed = 5f;
    public float go_left_posx = 0f;
    public float mBoneHandCeScale = 98f;
    public Vector3 mBoneHandCeOffset = new Vector3(0f, 0f, 0f);
    public float mBoneHandCeAngle = 0f;
    public float mBoneHandCeAngle_wait = 0f;
    public bool control_cup_ce = false;
    public bool control_cup_ce_wait = false;
    Bone mBoneHandLay;
    public float mBoneHandLayScale = 98f;
    public Vector3 mBoneHandLayOffset = new Vector3(0f, 0f, 0f);
    public float mBoneHandLayAngle = 0f;
    public bool control_cup_lay = false;

    AudioSource mAudio;

    /// <summary>
    /// This runs in LateUpdate so the bottle follows the bone pose after this frame's animation
    /// update. In each active mode, the bone's world coordinates are multiplied by a scale, shifted
    /// by an offset, and rotated by the bone rotation plus a mode-specific angle.
    /// </summary>
    void LateUpdate() {
        if (control_cup_ce && null != mBottle)
        {
            Vector3 ceV3 = new Vector3(mBoneHandCe.WorldX, mBoneHandCe.WorldY, 0) * mBoneHandCeScale + mBoneHandCeOffset;
            mBottle.localPosition = ceV3;
            mBottle.localEulerAngles = new Vector3(0, 0, mBoneHandCe.Rotation + mBoneHandCeAngle);
        }
        if (control_cup_ce_wait && null != mBottle)
        {
            Vector3 ceV3 = new Vector3(mBoneHandCe.WorldX, mBoneHandCe.WorldY, 0) * mBoneHandCeScale + mBoneHandCeOffset;
            mBottle.localPosition = ceV3;
            mBottle.localEulerAngles = new Vector3(0, 0, mBoneHandCe.Rotation + mBoneHandCeAngle_wait);
        }
        if (control_cup_lay && null != mBottle)
        {
            // The lay mode scales by mBoneHandCeScale and adds the cat's own localPosition, so the
            // bottle sits relative to the cat's parent.
            Vector3 ceV3 = new Vector3(mBoneHandLay.WorldX, mBoneHandLay.WorldY, 0) * mBoneHandCeScale + mBoneHandLayOffset;
            mBottle.localPosition = ceV3 + transform.localPosition;
            mBottle.localEulerAngles = new Vector3(0, 0, mBoneHandLay.Rotation + mBoneHandLayAngle);
        }
    }

    /// <summary>
    /// Converts the liquid image's anchored position from the bottle's local space to world space
    /// with the bottle's matrix.
    /// </summary>
    public Vector3 GetBottleBottomWorldPos() {
        Vector3 v3a = mBottle.Find("waster").GetComponent<Image>().rectTransform.anchoredPosition3D;
        return mBottle.localToWorldMatrix.MultiplyPoint(v3a);
    }

    public void SetBottle(GameObject bottle)
    {
        mBottle = bottle.transform;
        UguiMaker.InitGameObj(bottle.gameObject, transform.Find("bottle_parent"), "bottle", new Vector3(0f, 0f, 0f), Vector3.one);
        mBoneHandCe = mHandCe.Skeleton.FindBone("beizi");
        Image waster = mBottle.Find("waster").GetComponent<Image>();
        // The full liquid size is stored before the height is set to zero. TFullWaster later grows
        // the height back toward this stored size.
        mSizeWaster = waster.rectTransform.sizeDelta;
        waster.rectTransform.sizeDelta = new Vector2(mSizeWaster.x, 0);
    }

    public void PlayGo()
    {
        mCatFront.gameObject.SetActive(false);
        mHandFront.gameObject.SetActive(false);

        mCatCe.gameObject.SetActive(true);
        mHandCe.gameObject.SetActive(true);
        mCatCe.AnimationState.SetAnimation(1, "Go", true);
        mHandCe.AnimationState.SetAnimation(1, "Go", true);

        control_cup_ce = true;
        control_cup_ce_wait = false;
        control_cup_lay = false;
    }

    public void PlayIdleCe() {
        mCatFront.gameObject.SetActive(false);
        mHandFront.gameObject.SetActive(false);

        mCatCe.gameObject.SetActive(true);
        mHandCe.gameObject.SetActive(true);
        mCatCe.AnimationState.SetAnimation(1, "Idle", true);
        mHandCe.AnimationState.SetAnimation(1, "Idle", true);

        control_cup_ce = false;
        control_cup_ce_wait = true;
        control_cup_lay = false;
    }

    public void PlayLay()
    {
        mCatFront.gameObject.SetActive(true);
        mHandFront.gameObject.SetActive(true);

        mCatCe.gameObject.SetActive(false);
        mHandCe.gameObject.SetActive(false);
        mCatFront.AnimationState.SetAnimation(1, "Lay", false);

        // When the hand's one-shot Lay ends, CallbackLayEnd hides the hand and stops lay tracking.
        // The cat body is queued to go back to looping Idle.
        mHandFront.AnimationState.SetAnimation(1, "Lay", false).End += CallbackLayEnd;
        mCatFront.AnimationState.AddAnimation(1, "Idle", true, 0f);

        mBoneHandLay = mHandFront.Skeleton.FindBone("beizi");
        control_cup_ce = false;
        control_cup_ce_wait = false;
        control_cup_lay = true;

        JuiceAndCupCtl.instance.mSound.PlayShortDefaultAb("放下杯子", 1f);
    }

    public void CallbackLayEnd(Spine.AnimationState state, int trackIndex)
    {
        mHandFront.gameObject.SetActive(false);
        control_cup_lay = false;
    }

    public void FullWaster() {
        StartCoroutine(TFullWaster());
    }
    IEnumerator TFullWaster() {
        yield return new WaitForSeconds(1.2f);
        JuiceAndCupCtl.instance.mSound.PlayShortDefaultAb("倒水", 1f);
        RectTransform waster = mBottle.Find("waster").GetComponent<RectTransform>();
        Vector2 size0 = new Vector2(mSizeWaster.x, 0);
        // i advances by frame time, so filling takes about one second; at 60 fps, roughly 60
        // steps. After the loop, the height is set to the exact stored size.
        for (float i = 0; i < 1f; i += Time.deltaTime)
        {
            waster.sizeDelta = Vector2.Lerp(size0, mSizeWaster, i);
            yield return new WaitForEndOfFrame();
        }
        waster.sizeDelta = mSizeWaster;
        yield return new WaitForSeconds(0.5f);
        // The level-one controller is called 0.5 seconds after filling finishes.
        JuiceAndCupCtl.instance.mCtlGuanka1.callbackFullWaster();
    }

    IEnumerator TPlayLay() {
        yield break;
    }

    public void PlayError() {
        // Defeated plays once and then falls back to looping Idle. Succeed in PlayCorrect loops
        // with no follow-up.
        mCatFront.AnimationState.SetAnimation(1, "Defeated", false);
        mCatFront.AnimationState.AddAnimation(1,"Idle" , true, 0f);
        PlaySad();
    }

    public void PlayCorrect() {
        mCatFront.AnimationState.SetAnimation(1, "Succeed", true);
        PlayHappy();
    }


    /// <summary>
    /// If no clip is assigned, nothing plays. One AudioSource is added lazily and shared with
    /// PlaySad, so starting one sound replaces the other.
    /// </summary>
    public void PlayHappy()
    {
        if (null == mHappy)
        {
            return;
        }
        if (null == mAudio)
        {
            mAudio = gameObject.AddComponent<AudioSource>();
        }
        mAudio.clip = mHappy;
        mAudio.Play();
    }
    public void PlaySad()
    {
        if (null == mSad)
        {
            return;
        }
        if (null == mAudio)
        {
            mAudio = gameObject.AddComponent<AudioSource>();
        }
        mAudio.clip = mSad;
        mAudio.Play();
    }

}

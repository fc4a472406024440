/*
 * Drives one draggable animal in the line-up car scene, built on a RectTransform with a shadow
 * image, a Spine prefab and a BoxCollider. Init picks the animal by id, swaps in its prefab and
 * sizes the collider to it, and it can be called again to change the animal. The Play methods
 * drive the face animations on track 1. PopOutCar flies the animal back to mResetPos. Callers must
 * set mResetPos first, since nothing here assigns it.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LineUpCarAnimal : MonoBehaviour
{

    public RectTransform mRtran;
    public Image mShadow;
    public GameObject mSpineParent;
    public SkeletonGraphic mSpine;

    public BoxCollider mBox;

    /// <summary>
    /// Home anchored position used by ResetPos and TPopOutCar; Init leaves it untouched.
    /// </summary>
    public Vector3 mResetPos = Vector3.zero;

    public int mdata_id;
    public string mdata_animal_name = string.Empty;

    public static LineUpCarAnimal gSelect = null;

    // Use this for initialization  
    void Start()
    {

    }

    public void Init(int id)
    {
        // The shadow and collider are created only on the first call, so a later Init reuses them
        // and just swaps the animal.
        if (null == mRtran)
        {
            mRtran = gameObject.GetComponent<RectTransform>();
            mShadow = UguiMaker.newImage("mShadow", transform, "lineupcar_sprite", "shadow", false);
            mShadow.rectTransform.anchoredPosition = new Vector2(0, 0);
            mShadow.transform.localScale = new Vector3(0.8f, 0.8f, 1);
            mBox = gameObject.AddComponent<BoxCollider>();
        }
        mdata_id = id;
        mShadow.gameObject.SetActive(true);
        gameObject.name = "animal" + id;
        // id must be 0 to 4, or the index throws IndexOutOfRangeException; for example id 3 gives
        // "duck".
        mdata_animal_name = new string[] { "chook", "goose", "pigeon", "duck", "swallow" }[id];
        if (null != mSpineParent)
        {
            // Removes the previous model so repeated Init calls do not stack prefabs.
            GameObject.Destroy(mSpineParent);
        }
        mSpineParent = ResManager.GetPrefab("aa_animal_person_prefab", mdata_animal_name);
        mSpine = mSpineParent.transform.Find("spine").GetComponent<SkeletonGraphic>();
        UguiMaker.InitGameObj(mSpineParent, transform, mdata_animal_name, Vector3.zero, Vector3.one);

        RectTransform rtran = mSpineParent.GetComponent<RectTransform>();
        mBox.size = new Vector3(rtran.sizeDelta.x, rtran.sizeDelta.y, 1);
        // Raising the center by half the height makes the box span local y from 0 up to the full
        // height; for example a height of 200 gives center 100.
        mBox.center = new Vector3(0, mBox.size.y * 0.5f, 0);
    }
    public void ShowShadow(bool is_show)
    {
        if (mShadow.gameObject.activeSelf != is_show)
        {
			mShadow.gameObject.SetActive(is_show);
        }
    }
    public void ResetPos()
    {
        mRtran.anchoredPosition3D = mResetPos;
    }
    public void Select()
    {
        // Last sibling draws on top of the other UI siblings.
        transform.SetAsLastSibling();
		mSpine.AnimationState.ClearTracks();
		mSpine.AnimationState.SetAnimation(1, "face_sayyes", true);
    }
    public void UnSelect()
    {
        ShowShadow(true);
    }
    public void SetBoxEnable(bool _enable)
    {
        if (null != mBox)
        {
            mBox.enabled = _enable;
        }
    }
    #region 动画
    public void PlayWalk()
    {
		mSpine.AnimationState.SetAnimation(1, "face_walk", true);
    }
    public void PlayIdle()
    {
		mSpine.AnimationState.ClearTracks ();
		mSpine.AnimationState.SetAnimation(1, "face_idle", true);
    }
    public void PlayYes()
    {
        mSpine.AnimationState.ClearTracks();
        // Delay 0 queues each entry after the previous one ends, so sayyes plays once and idle
        // then loops.
        mSpine.AnimationState.AddAnimation(1, "face_sayyes", false, 0);
        mSpine.AnimationState.AddAnimation(1, "face_idle", true, 0);
    }
    public void PlayNo()
    {
    }
    public void PlayBig()
    {
        StartCoroutine("TPlayBig");
    }
    IEnumerator TPlayBig()
    {
        for (float i = 0; i < 1; i += 0.07f)
        {
            // i runs 0, 0.07 … 0.98 (15 steps). The scale overshoots to about 1.045 near i=0.49
            // and stops at about 1.009.
            float p = 0.5f + 0.5f * i + Mathf.Sin(Mathf.PI * i) * 0.3f;
            mRtran.localScale = new Vector3(p, p, 1);
            yield return new WaitForSeconds(0.01f);
        }
    }
    #endregion
    public void PopOutCar()
    {
        StartCoroutine("TPopOutCar");
    }
    IEnumerator TPopOutCar()
    {
        // Disabled during the flight so the animal cannot be picked up mid-air.
        SetBoxEnable(false);
        // This runs before the first yield, so the seat empties at once, before
        // LineUpCarCar.PushInCar parents a new animal there.
        transform.SetParent(LineUpCarCtl.instance.mScene);
        transform.SetAsLastSibling();
        Vector3 pos0 = mRtran.anchoredPosition3D;
        for (float i = 0; i < 1; i += 0.05f)
        {
            mRtran.anchoredPosition3D = Vector3.Lerp(pos0, mResetPos, i) + new Vector3(0, Mathf.Sin(Mathf.PI * i) * 150, 0);
            // i*3 saturates the lerp, so the scale reaches full size by i≈0.33 while the 150-unit
            // arc continues.
            mRtran.localScale = Vector3.Lerp(new Vector3(0.5f, 0.5f, 1), Vector3.one, i * 3);
            yield return new WaitForSeconds(0.01f);
        }
        // The loop stops at i≈0.95, so the exact final values are snapped here.
        mRtran.localScale = Vector3.one;
        mRtran.anchoredPosition3D = mResetPos;
        SetBoxEnable(true);
    }
}

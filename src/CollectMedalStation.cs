/*
 * Manages one draggable medal piece: Init builds its shadow, medal image and touch collider on
 * first use and reuses them afterwards. Init also resizes the piece by its size class and id. The
 * class then plays coroutine effects: a spin-and-pop entrance, and a shake that ends in a tweened
 * return to its home position. The touch collider is switched off during the return and back on in
 * its callback, so the piece cannot be grabbed while it is moving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using UnityEngine.EventSystems;

public class CollectMedalStation : MonoBehaviour
{
    public static CollectMedalStation gSelect = null;
    public RectTransform mRtran;
    public RectTransform mRtranRoot;
    public Image mMedal;
    public Image mShadow;
    public AnimationThread mAnim;
    //触摸碰撞
    public BoxCollider mBox;
    //1大2中3小
    public int mdata_size;
    //勋章序号
    public int mdata_id;
    // Use this for initialization
    void Start()
    {

    }
    public void Init(int size, int id)
    {
        gameObject.SetActive(true);
        this.transform.localScale = Vector3.one;
        this.transform.localEulerAngles = Vector3.zero;
        mdata_size = size;
        mdata_id = id;
        // mMedal doubles as a built-once flag, so a pooled piece can be re-Init'd with a new size
        // or id without creating duplicate children.
        if (null == mMedal)
        {
            mRtran = gameObject.GetComponent<RectTransform>();
            mRtranRoot = UguiMaker.newGameObject("mRtranRoot", this.transform).GetComponent<RectTransform>();

            //动画功能
            mAnim = gameObject.AddComponent<AnimationThread>();
            mAnim.SetRtran(mRtran);

            // The shadow sits 10 units up inside the root, and the medal pivot is at its bottom
            // edge, so the medal stands on the shadow and grows upward from it.
            mShadow = UguiMaker.newImage("mShadow", mRtranRoot, "collectmedal_sprite", "shadow", true, LoadResourcesEnum.Ab);
            mMedal = UguiMaker.newImage("mMedal", mRtranRoot, "collectmedal_sprite", "thing-" + id, true, LoadResourcesEnum.Ab);
            mMedal.rectTransform.pivot = new Vector2(0.5f, 0);
            mShadow.rectTransform.anchoredPosition3D = new Vector3(0, 10, 0);
            //-- 启动碰撞
            mBox = gameObject.AddComponent<BoxCollider>();
        }

        // The sprite is set again on every call because a reused piece may get a different id from
        // the one its image was built with.
        mMedal.sprite = ResManager.GetSprite("collectmedal_sprite", "thing-" + id, LoadResourcesEnum.Ab);
        mMedal.SetNativeSize();
        mMedal.rectTransform.anchoredPosition = Vector3.zero;
        // The shadow takes the medal's native width at a fixed height of 40.
        mShadow.rectTransform.sizeDelta = new Vector2(mMedal.rectTransform.sizeDelta.x, 40);
        //在场上
        mRtran.anchoredPosition3D = new Vector3(9999, 9999, 0);

        // Size 0 keeps full scale, 1 scales the root to 0.8 and 2 to 0.6; any other value leaves
        // the root scale and collider as they were. The collider is on this object, outside the
        // scaled root, so its size is multiplied by hand. Example: a 100x120 medal at size 1 gives
        // an 80x96 box with its center at y 48. The box then covers the medal above its bottom
        // pivot.
        switch (size)
        {
            case 0:
                mRtranRoot.localScale = Vector3.one;
                mBox.size = new Vector3(mMedal.rectTransform.sizeDelta.x, mMedal.rectTransform.sizeDelta.y, 1);
                mBox.center = new Vector3(0, mBox.size.y * 0.5f, 0);
                break;
            case 1:
                mRtranRoot.localScale = new Vector3(0.8f, 0.8f, 1);
                mBox.size = new Vector3(mMedal.rectTransform.sizeDelta.x, mMedal.rectTransform.sizeDelta.y, 1) * 0.8f;
                mBox.center = new Vector3(0, mBox.size.y * 0.5f, 0);
                break;
            case 2:
                mRtranRoot.localScale = new Vector3(0.6f, 0.6f, 1);
                mBox.size = new Vector3(mMedal.rectTransform.sizeDelta.x, mMedal.rectTransform.sizeDelta.y, 1) * 0.6f;
                mBox.center = new Vector3(0, mBox.size.y * 0.5f, 0);
                break;
        }
        BoxEnable(true);
        // X has 20 entries indexed by id, so id must be 0 to 19 or this throws; the same factor
        // goes on all three axes.
        float[] X = new float[] {1.05f,1.05f,1.03f,0.88f,1.04f,1.15f,0.96f,1.13f,1.15f,1.01f,0.92f,1.02f,1.08f,0.96f,1.01f,1.15f,1.15f,1.16f,1.05f,1.01f };
        transform.localScale = new Vector3(X[id], X[id], X[id]);
        ShowShadow(true);
    }
    public void ShowShadow(bool isshow)
    {
        mShadow.gameObject.SetActive(isshow);
    }
    public void BoxEnable(bool _enable)
    {
        mBox.enabled = _enable;
    }
    /// <summary>
    /// 播放出场动画
    /// </summary>
    public void PlayShow()
    {
        StartCoroutine("TPlayShow");
    }
    /// <summary>
    /// i steps by 0.03, so the loop runs about 34 times with waits of at least 0.01 s each.
    /// Rotation rises to 180 degrees at i=0.5 and returns to 0. At i=0.5 the scale is (0.5+0.5,
    /// 0.5+0.3) = (1.0, 0.8).
    /// </summary>
    IEnumerator TPlayShow()
    {
        for (float i = 0; i < 1; i += 0.03f)
        {
            float sin_i = Mathf.Sin(Mathf.PI * i);
            mRtran.localEulerAngles = new Vector3(0, 0, sin_i * 180);
            //Z轴是0的时候做弹簧效果
            mRtran.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, i) + new Vector3(sin_i * 0.5f, sin_i * 0.3f, 0);
            yield return new WaitForSeconds(0.01f);
        }
        // mRtran is this object's own RectTransform, so setting its scale to one here replaces the
        // per-id factor that Init applied.
        mRtran.localEulerAngles = Vector3.zero;
        mRtran.localScale = Vector3.one;
    }

    #region 归位
    /// <summary>
    /// 归位
    /// </summary>
    public void ResetPos()
    {
        //归位音效
        CollectMedalCtl.instance.mSound.PlayShort("move_reset", 1);
        mBox.enabled = false;
        // The 30 is passed on to AnimationThread.ResetPos, and callbackResetPos runs when it
        // reports back.
        mAnim.ResetPos(30, callbackResetPos);
    }
    public void callbackResetPos()
    {
        mBox.enabled = true;
        // The piece snaps to mAnim.mDataResetPos and the collider is re-enabled, so whatever the
        // tween did, it ends exactly home and touchable.
        mRtran.anchoredPosition3D = mAnim.mDataResetPos;
        ShowShadow(true);
    }
    /// <summary>
    /// 归位事件：左右晃动，然后再归位
    /// </summary>
    public void PlayError()
    {
        mBox.enabled = false;
        StartCoroutine("TPlayError");
    }
    IEnumerator TPlayError()
    {
        // About ten steps of Sin(4πi)*25 give two full left-right swings of 25 units on the inner
        // root. The outer position is left alone, so ResetPos afterwards starts from where the
        // piece was.
        for (float i = 0; i < 1; i += 0.1f)
        {
            //左右晃动
            mRtranRoot.anchoredPosition = new Vector2(Mathf.Sin(2 * Mathf.PI * 2 * i) * 25, 0);
            yield return new WaitForSeconds(0.01f);
        }
        mRtranRoot.anchoredPosition = Vector2.zero;

        ResetPos();
    }
    #endregion
}

/*
 * Creates an OK button from code. Create makes the object under a parent, and Init builds the
 * green image with its tick, hooks up press, release and click listeners, and parks the button at
 * the hidden position. Show and Hide decide whether clicks are accepted and tween the button
 * between the two positions. Move kills any running tween first, so only one tween moves it at a
 * time. On click, the callback decides the result: true hides the button, while false with
 * playErrorEffect snaps it to the shown position and shakes it sideways.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 测评题的OK按钮（代码创建，绿底对勾）：Show滑到显示位置，Hide滑回隐藏位置。
/// 点击时调用回调：返回true表示接受，按钮收起；返回false时按钮留着，抖一下（playErrorEffect）
/// </summary>
public class OKBtnCtl : MonoBehaviour
{
    public static OKBtnCtl Create(Transform parent, Vector3 posShow, Vector3 posHide, Func<bool> funcClk)
    {
        OKBtnCtl ctl = UguiMaker.newGameObject<OKBtnCtl>("OKBtn", parent);
        ctl.Init(posShow, posHide, funcClk);
        return ctl;
    }

    public bool playErrorEffect = true;

    Vector3 mPosShow;
    Vector3 mPosHide;
    Func<bool> mFuncClk;
    Image mBtn;
    /// <summary>
    /// Both click acceptance and the "currently shown" state live in this flag; SetPosShow relies
    /// on it.
    /// </summary>
    bool mCanClk = false;
    Tweener mTween;

    void Init(Vector3 posShow, Vector3 posHide, Func<bool> funcClk)
    {
        mPosShow = posShow;
        mPosHide = posHide;
        mFuncClk = funcClk;
        mBtn = UguiMaker.newImage("btn", transform, "public_mathf_test_system", "btn_green_up", true, LoadResourcesEnum.Ab);
        Image dui = UguiMaker.newImage("dui", mBtn.transform, "public_mathf_test_system", "dui", true, LoadResourcesEnum.Ab);
        dui.raycastTarget = false;
        EventTriggerListener.Get(mBtn.gameObject).onDown = OnDown;
        EventTriggerListener.Get(mBtn.gameObject).onUp = OnUp;
        EventTriggerListener.Get(mBtn.gameObject).onClick = OnClk;
        transform.localPosition = mPosHide;
        transform.SetAsLastSibling();
    }

    /// <summary>
    /// 改显示位置（键盘弹出时放到键盘上面）；正显示着就移过去
    /// </summary>
    public void SetPosShow(Vector2 pos)
    {
        mPosShow = pos;
        // While hidden, the new position is only stored and gets used by the next Show.
        if (mCanClk)
            Move(mPosShow);
    }

    public void Show()
    {
        mCanClk = true;
        SoundManager.instance.PlayShort("素材出现通用音效");
        Move(mPosShow);
    }

    public void Hide()
    {
        mCanClk = false;
        Move(mPosHide);
    }

    void Move(Vector3 pos)
    {
        if (null != mTween)
            mTween.Kill();
        // Each move lasts 0.3 s, and the handle is kept so the next move or shake can cancel it.
        mTween = transform.DOLocalMove(pos, 0.3f);
    }

    void OnDown(GameObject go)
    {
        mBtn.sprite = ResManager.GetSprite("public_mathf_test_system", "btn_green_down", LoadResourcesEnum.Ab);
    }
    void OnUp(GameObject go)
    {
        mBtn.sprite = ResManager.GetSprite("public_mathf_test_system", "btn_green_up", LoadResourcesEnum.Ab);
    }
    void OnClk(GameObject go)
    {
        if (!mCanClk)
            return;
        SoundManager.instance.PlayShort("按钮0");
        if (mFuncClk())
        {
            Hide();
        }
        else if (playErrorEffect)
        {
            if (null != mTween)
                mTween.Kill();
            // Snapping to the shown position first makes the shake start from the shown spot, even
            // if a show tween was still running.
            transform.localPosition = mPosShow;
            mTween = transform.DOShakePosition(0.5f, new Vector3(20, 0, 0));
        }
    }
}

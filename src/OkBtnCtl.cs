/*
 * Builds an OK button from code that slides from its hidden to its shown position through an
 * AnimationThread. Pressing it shows the down sprite. Releasing it closes input and runs the
 * game's callback. Input then stays closed until the game replies: after a right answer it calls
 * PlayEffect, and after a wrong one it calls InvokeReset to restore the up sprite and input after
 * a delay. Hide closes input, cancels any pending reset and slides the button back from wherever
 * it currently is.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏里的OK按钮（代码创建，图集和特效由游戏指定）：创建后从隐藏位置滑到显示位置；
/// 按下换 down 图，抬起时不可再点并回调；答对 PlayEffect 喷星星，答错 InvokeReset 过一会儿恢复可点；Hide 滑回隐藏位置
/// </summary>
public class OkBtnCtl : MonoBehaviour
{
    public static OkBtnCtl Create(Transform parent, string atlas, string sprite_up, string sprite_down, string effect_ab, string effect_name,
        Vector2 pos_show, Vector3 pos_hide, float speed, Action callback)
    {
        OkBtnCtl ctl = UguiMaker.newGameObject("OkBtn", parent).AddComponent<OkBtnCtl>();
        ctl.Init(atlas, sprite_up, sprite_down, effect_ab, effect_name, pos_show, pos_hide, speed, callback);
        return ctl;
    }

    string mAtlas, mSpriteUp, mSpriteDown, mEffectAb, mEffectName;
    Vector2 mPosShow;
    Vector2 mPosHide;
    float mSpeed;
    Action mCallback;
    Image mBtn;
    RectTransform mRtran;
    AnimationThread mThread;
    ParticleSystem mEffect;
    bool mCanClk = false;

    void Init(string atlas, string sprite_up, string sprite_down, string effect_ab, string effect_name,
        Vector2 pos_show, Vector3 pos_hide, float speed, Action callback)
    {
        mAtlas = atlas;
        mSpriteUp = sprite_up;
        mSpriteDown = sprite_down;
        mEffectAb = effect_ab;
        mEffectName = effect_name;
        mPosShow = pos_show;
        // The hide position arrives as a Vector3 but is stored as a Vector2, so its z is dropped.
        mPosHide = pos_hide;
        mSpeed = speed;
        mCallback = callback;

        mRtran = GetComponent<RectTransform>();
        mBtn = UguiMaker.newImage("btn", transform, mAtlas, mSpriteUp, true, LoadResourcesEnum.Ab);
        EventTriggerListener.Get(mBtn.gameObject).onDown = OnDown;
        EventTriggerListener.Get(mBtn.gameObject).onUp = OnUp;
        mThread = gameObject.AddComponent<AnimationThread>();
        mThread.SetRtran(mRtran);
        // Drawing last among its siblings keeps the button above the game content created before
        // it.
        transform.SetAsLastSibling();

        mRtran.anchoredPosition = mPosHide;
        mThread.MoveSin(mPosHide, mPosShow, mSpeed);
        // Input opens as soon as the slide-in starts, without waiting for it to finish.
        mCanClk = true;
    }

    void OnDown(GameObject go)
    {
        if (!mCanClk)
            return;
        mBtn.sprite = ResManager.GetSprite(mAtlas, mSpriteDown, LoadResourcesEnum.Ab);
        SoundManager.instance.PlayShort("button_down");
    }
    void OnUp(GameObject go)
    {
        if (!mCanClk)
            return;
        //等游戏判完对错：对了 PlayEffect，错了 InvokeReset
        mCanClk = false;
        SoundManager.instance.PlayShort("button_up");
        if (null != mCallback)
            mCallback();
    }

    public void PlayEffect()
    {
        if (null == mEffect)
        {
            // The particle object is created on the first success only and reused after that.
            // PlayEffect does not reopen input.
            mEffect = UguiMaker.InitGameObj(ResManager.GetPrefab(mEffectAb, mEffectName), transform, "effect", Vector3.zero, Vector3.one).GetComponent<ParticleSystem>();
        }
        mEffect.Play();
        SoundManager.instance.PlayShort("正确按钮喷发星星");
    }

    public void InvokeReset(float delay)
    {
        // The delayed call is found by its method name, so renaming ResetBtn breaks it without a
        // compile error.
        Invoke("ResetBtn", delay);
    }
    void ResetBtn()
    {
        mBtn.sprite = ResManager.GetSprite(mAtlas, mSpriteUp, LoadResourcesEnum.Ab);
        mCanClk = true;
    }

    public void Hide()
    {
        mCanClk = false;
        // Cancelling here stops a pending reset from reopening input after the button has been
        // hidden.
        CancelInvoke("ResetBtn");
        mThread.MoveSin(mRtran.anchoredPosition, mPosHide, mSpeed);
    }
}

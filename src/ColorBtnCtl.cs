/*
 * Drives a red or green prefab button. Pointer down swaps to the pressed sprite, and a click plays
 * a sound and passes the stored message to the callback from SetClkFunc; the pressed sprite stays
 * until SetStateBtnUp. SetCanClk(false) blocks both the press and the click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 题目里的红/绿按钮（预制体上）：按下变成按下图，点击时把设置的字符串交给回调；
/// 按下图一直保持，直到 SetStateBtnUp。名字里带 red 的是红按钮，其它是绿按钮
/// </summary>
public class ColorBtnCtl : MonoBehaviour
{
    Action<string> mFuncClk;
    string mMsg;
    bool mCanClk = true;
    Image mImage;

    void Awake()
    {
        mImage = GetComponent<Image>();
        EventTriggerListener.Get(gameObject).onDown = OnDown;
        EventTriggerListener.Get(gameObject).onClick = OnClk;
    }

    string SpriteHead()
    {
        // The check is case-insensitive, so names like "Red" or "btnRED" also count as red.
        return gameObject.name.ToLower().Contains("red") ? "btn_red" : "btn_green";
    }

    public void SetClkFunc(Action<string> func, string msg)
    {
        mFuncClk = func;
        mMsg = msg;
    }

    public void SetCanClk(bool can)
    {
        mCanClk = can;
    }

    public void SetStateBtnUp()
    {
        if (null != mImage)
            mImage.sprite = ResManager.GetSprite("public_mathf_test_system", SpriteHead() + "_up", LoadResourcesEnum.Ab);
    }

    void OnDown(GameObject go)
    {
        if (!mCanClk)
            return;
        if (null != mImage)
            mImage.sprite = ResManager.GetSprite("public_mathf_test_system", SpriteHead() + "_down", LoadResourcesEnum.Ab);
    }

    void OnClk(GameObject go)
    {
        if (!mCanClk)
            return;
        SoundManager.instance.PlayShort("按钮0");
        // With no callback set, a click only plays the sound.
        if (null != mFuncClk)
            mFuncClk(mMsg);
    }
}

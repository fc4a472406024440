/*
 * Builds the in-game title bar in code and decides each frame whether it shows. It follows
 * Global's current game, is visible only while that game object is active, and resets the hide
 * flag whenever the current game changes. Stars are appended left to right. The tip button replays
 * whatever action was stored in mSoundTipData. The return button clears that action, destroys the
 * current game and opens a pack scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏内标题栏：返回按钮 return、提示按钮 tip（重播当前提示音）、星星 stars、标题文字 title。
/// 游戏运行时显示，HideTitle 后隐藏到下一个游戏或 Reset（重玩时游戏会调用）。
/// </summary>
public class TopTitleCtl : MonoBehaviour
{
    public static TopTitleCtl instance;

    public SoundTipData mSoundTipData = new SoundTipData();

    RectTransform mRoot;
    Image mBg;
    Text mTitle;
    Transform mStars;
    int mStarNum = 0;
    bool mHide = false;
    GameObject mGame;

    void Awake()
    {
        instance = this;
        RectTransform rtran = gameObject.GetComponent<RectTransform>();
        if (null == rtran)
            rtran = gameObject.AddComponent<RectTransform>();
        rtran.sizeDelta = new Vector2(Common.gWidth, 100);
        // Places the 100-unit bar flush with the top edge: its centre is 50 below half the screen
        // height.
        rtran.anchoredPosition = new Vector2(0, Common.gHeight * 0.5f - 50);

        mRoot = UguiMaker.newGameObject("root", transform).GetComponent<RectTransform>();
        mBg = UguiMaker.newImage("bg", mRoot, "public", "white", false, LoadResourcesEnum.Ab);
        mBg.rectTransform.sizeDelta = new Vector2(Common.gWidth, 100);
        mBg.color = new Color(0, 0, 0, 0);

        Button btn_return = UguiMaker.newButton("return", mRoot, "public", "btn_return", LoadResourcesEnum.Ab);
        btn_return.transform.localPosition = new Vector3(-Common.gWidth * 0.5f + 60, 0, 0);
        btn_return.onClick.AddListener(OnClkReturn);

        Button btn_tip = UguiMaker.newButton("tip", mRoot, "public", "btn_tip", LoadResourcesEnum.Ab);
        btn_tip.transform.localPosition = new Vector3(Common.gWidth * 0.5f - 60, 0, 0);
        btn_tip.onClick.AddListener(OnClkTip);

        mTitle = UguiMaker.newText("title", mRoot);
        mTitle.fontSize = 30;
        mStars = UguiMaker.newGameObject("stars", mRoot).transform;
        mStars.localPosition = new Vector3(Common.gWidth * 0.5f - 260, 0, 0);
        // Starts hidden; Update turns it on once a current game is active.
        mRoot.gameObject.SetActive(false);
    }

    void Update()
    {
        GameObject game = null == Global.instance ? null : Global.instance.mCurrentGame;
        // A new or cleared game lifts an earlier HideTitle, so hiding lasts only for the game it
        // was called in.
        if (game != mGame)
        {
            mGame = game;
            mHide = false;
        }
        bool show = null != game && game.activeInHierarchy && !mHide;
        // SetActive is called only when visibility changes, not every frame.
        if (mRoot.gameObject.activeSelf != show)
            mRoot.gameObject.SetActive(show);
    }

    /// <summary>
    /// 完成一关，加一颗星
    /// </summary>
    public void AddStar()
    {
        Image star = UguiMaker.newImage("star" + mStarNum, mStars, "public", "star", false, LoadResourcesEnum.Ab);
        // Each star sits 50 units right of the previous, e.g. the third (mStarNum 2) at x = 100.
        star.transform.localPosition = new Vector3(mStarNum * 50, 0, 0);
        mStarNum++;
    }

    /// <summary>
    /// 清空星星
    /// </summary>
    public void Reset()
    {
        mHide = false;
        // Numbering restarts at 0, so the next star is placed at the left end again.
        mStarNum = 0;
        for (int i = mStars.childCount - 1; i >= 0; i--)
            Destroy(mStars.GetChild(i).gameObject);
    }

    public void SetFontSizeEn(int size)
    {
        if (!ApkInfo.IsChinese())
            mTitle.fontSize = size;
    }

    public void SetFontSizeZh(int size)
    {
        if (ApkInfo.IsChinese())
            mTitle.fontSize = size;
    }

    public void SetBgColor(Color color)
    {
        mBg.color = color;
    }

    public void HideTitle()
    {
        mHide = true;
        mRoot.gameObject.SetActive(false);
    }

    public void HideTipBtn()
    {
        mRoot.Find("tip").gameObject.SetActive(false);
    }

    public void OnClkTip()
    {
        mSoundTipData.Play();
    }

    /// <summary>
    /// 离开游戏回到菜单
    /// </summary>
    public void OnClkReturn()
    {
        // Cleared so the tip button cannot replay a tip from the game being left.
        mSoundTipData.Clean();
        GameObject game = Global.instance.mCurrentGame;
        if (null != game)
            Destroy(game);
        Global.instance.mCurrentGame = null;
        HideTitle();
        // The return target follows whichever pack controller still exists; with neither, the
        // stored game type picks Threepack for Train and Twopack otherwise.
        if (null != TwoPackCtl.instance)
            SceneManager.Get().OpenScene(SceneBaseEnum.Twopack);
        else if (null != ThreePackCtl.instance)
            SceneManager.Get().OpenScene(SceneBaseEnum.Threepack);
        else
            SceneManager.Get().OpenScene(PrefsPort.GetGameType() == GameType.Train ? SceneBaseEnum.Threepack : SceneBaseEnum.Twopack);
    }
}

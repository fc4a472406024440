/*
 * Runs a quiz in which the player says whether a shown hand is a left or a right hand. Init builds
 * the backgrounds and the hand objects, then Flush slides the current hand in and ShowBtn raises
 * the two answer buttons. A press starts TClick, which compares the button with the hand's mSide,
 * where -1 means left and 1 means right. A correct answer advances m_gameIndex, the shared cursor
 * into mHands, and a wrong one re-enables the buttons for another try.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AnimalPartyGuanka3_2 : MonoBehaviour {
    // 左右按键
    private Image mBtnRight, mBtnLeft;

    // 题目列表
    private List<AnimalPartyHand_2> mHands;

    // 当前题目
    private int m_gameIndex = 0;

    public RectTransform mRtran { get; set; }

    // 背景框
    private Image mBg3 { get; set; }

    // 背景框
    private Image mBg4 { get; set; }

    // 答对特效
    private ParticleSystem mEffectOK { get; set; }

    public void Init() {
        mRtran = GetComponent<RectTransform>();

        mBg3 = UguiMaker.newImage("mBg3", transform, "animalparty_sprite", "bg3", false);
        mBg3.rectTransform.sizeDelta = new Vector2(1734, 962);
        mBg3.type = Image.Type.Sliced;

        mBg4 = UguiMaker.newImage("mBg4", transform, "animalparty_sprite", "bg4", false);
        mBg4.rectTransform.sizeDelta = new Vector2(1423, 800);
        mBg4.rectTransform.anchoredPosition = new Vector2(0, 35);
        mBg4.rectTransform.sizeDelta = new Vector2(1164, 681);
        mBg4.type = Image.Type.Sliced;

        mHands = new List<AnimalPartyHand_2>();
        // Each value from GetMutexValue becomes one hand. Values 1 to 5 get side -1 and any other
        // value gets side 1, so 3 makes the left button correct and 7 or 0 makes the right one
        // correct.
        var list0 = Common.GetMutexValue(0, 9, 3);
        List<int> list1 = new List<int> { 1, 2, 3, 4, 5 };
        for (var i = 0; i < list0.Count; i++) {
            var hand = UguiMaker.newGameObject("hand", transform).AddComponent<AnimalPartyHand_2>();
            hand.SetData(list0[i], list1.Contains(list0[i]) ? -1 : 1);
            // Hands wait off screen to the right until Flush brings the current one in.
            hand.transform.localPosition = new Vector3(2732, 0);
            mHands.Add(hand);
        }
        Flush();
    }

    public void PlayTip() {
        Debug.LogError("小朋友，请猜一猜哪只是左手哪只是右手！");
    }

    private void Flush() {
        AnimalPartyCtl_2.instance.mSound.PlayShort("素材出现通用音效");
        // Snapping the hand to x 1423 first makes it always slide from the right to the center.
        mHands[m_gameIndex].transform.localPosition = new Vector3(1423, 55, 0);
        mHands[m_gameIndex].transform.DOLocalMoveX(0, 1f);
        ShowBtn();
    }

    public void ShowBtn() {
        // The buttons and their listeners are created on the first call only. Later calls just
        // reset the sprite, size, position and input.
        if (null == mBtnRight) {
            mBtnRight = UguiMaker.newImage("mBtnYes", transform, "animalparty_sprite", "right_up", true);
            mBtnRight.rectTransform.pivot = new Vector2(0.5f, 0);
            mBtnLeft = UguiMaker.newImage("mBtnNo", transform, "animalparty_sprite", "left_up", true);
            mBtnLeft.rectTransform.pivot = new Vector2(0.5f, 0);

            EventTriggerListener.Get(mBtnRight.gameObject).onDown = ClkRightDown;
            EventTriggerListener.Get(mBtnLeft.gameObject).onDown = ClkLeftDown;
        }
        mBtnRight.sprite = ResManager.GetSprite("animalparty_sprite", "right_up");
        mBtnLeft.sprite = ResManager.GetSprite("animalparty_sprite", "left_up");
        mBtnRight.SetNativeSize();
        mBtnLeft.SetNativeSize();
        mBtnRight.transform.localPosition = new Vector3(300, -650, 0);
        mBtnLeft.transform.localPosition = new Vector3(-300, -650, 0);
        mBtnLeft.raycastTarget = true;
        mBtnRight.raycastTarget = true;
        // With the bottom pivot, each button rises from y -650 to 10 units above minus half of
        // Common.gHeight. HideBtn drops it 160 units below that line instead.
        mBtnRight.transform.DOLocalMoveY(Common.gHeight * -0.5f + 10, 1f);
        mBtnLeft.transform.DOLocalMoveY(Common.gHeight * -0.5f + 10, 1f);
    }
    public void HideBtn() {
        mBtnRight.transform.DOLocalMoveY(Common.gHeight * -0.5f - 160, 0.5f);
        mBtnLeft.transform.DOLocalMoveY(Common.gHeight * -0.5f - 160, 0.5f);
    }

    void ClkRightDown(GameObject obj) {
        mBtnRight.sprite = ResManager.GetSprite("animalparty_sprite", "right_down");
        mBtnRight.SetNativeSize();
        StartCoroutine(TClick(mBtnRight));
    }
    void ClkLeftDown(GameObject obj) {
        mBtnLeft.sprite = ResManager.GetSprite("animalparty_sprite", "left_down");
        mBtnLeft.SetNativeSize();
        StartCoroutine(TClick(mBtnLeft));
    }
    IEnumerator TClick(Image selectBtn) {
        // Input stays off on both buttons while this coroutine runs, so a second answer can't be
        // given. It comes back below after a wrong answer, or through Flush and ShowBtn after a
        // right one.
        mBtnLeft.raycastTarget = false;
        mBtnRight.raycastTarget = false;
        AnimalPartyCtl_2.instance.mSound.PlayShort("button_down");
        var hand = mHands[m_gameIndex];
        bool correct = false;
        if (selectBtn == mBtnLeft && hand.mSide == -1) {
            correct = true;
        } else if (selectBtn == mBtnRight && hand.mSide == 1) {
            correct = true;
        } else {
            correct = false;
        }
        if (correct) {
            GlobalParam.AddQuesCorrect();
            hand.OnClkHand();
            Debug.LogError("嗯嗯，你做的很好！");
            AnimalPartyCtl_2.instance.mSound.PlayTip("animalparty_sound", "game-right6-1-2" + ApkInfo.GetTipsLastName());
            yield return new WaitForSeconds(2f);
            m_gameIndex++;
            // After the last hand Flush is never called, so the buttons stay disabled while the
            // star is added and the game-over panel opens with Reset as its callback.
            if (m_gameIndex >= mHands.Count) {
                TopTitleCtl.instance.AddStar();
                yield return new WaitForSeconds(2f);
                GameOverCtl.GetInstance().Show(2, AnimalPartyCtl_2.instance.Reset);
            } else {
                AnimalPartyCtl_2.instance.mSound.PlayShort("素材出去通用");
                HideBtn();
                hand.transform.DOLocalMoveX(-1423, 1);
                yield return new WaitForSeconds(1);
                Flush();
            }
        } else {
            // error
            mHands[m_gameIndex].PlayError();
            Debug.LogError("再照着这些手势学一学？有一些好像不对呢！");
            AnimalPartyCtl_2.instance.mSound.PlayTip("animalparty_sound", "game-right6-1-4" + ApkInfo.GetTipsLastName());
            GlobalParam.AddQuesError();
            // After the pause the buttons get their up sprites and input back. m_gameIndex is
            // unchanged, so the same hand is asked again.
            yield return new WaitForSeconds(0.3f);
            AnimalPartyCtl_2.instance.mSound.PlayShort("button_up");
            mBtnRight.sprite = ResManager.GetSprite("animalparty_sprite", "right_up");
            mBtnLeft.sprite = ResManager.GetSprite("animalparty_sprite", "left_up");
            mBtnRight.SetNativeSize();
            mBtnLeft.SetNativeSize();
            mBtnLeft.raycastTarget = true;
            mBtnRight.raycastTarget = true;
        }
    }
}

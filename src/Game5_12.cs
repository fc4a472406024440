/*
 * Runs a two-round picking exercise. Each round shows one question object "b", chosen by
 * play_queue[curIndex], and three answers "a0" to "a2"; the player taps an answer through ClkShape
 * and confirms with the OK button. ClkOK scores the round by comparing the tapped index with
 * play_queue[curIndex. It then either finishes after round 1, or animates the current round out
 * and schedules Start1 to bring the next question in. canClk blocks tapping from confirmation
 * until the next round arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Game5_12 : MonoBehaviour {
    void Start() {
        mGameStatistics.BeginRecordTime();
        // play_queue is only read at indexes 0 and 1, matching the two rounds ClkOK counts, and
        // its values are used as answer indexes 0 to 2.
        play_queue = CommonTrain.GetMutexValue(0, 2, 2);

        List<Vector3> listPos = CommonTrain.BreakRank(CommonTrain.PosSortByWidth(1900, 3, -396));
        for (int i = 0; i < 3; i++) {
            Transform tfAnswer = transform.Find("a" + i);
            tfAnswer.localPosition = listPos[i];
            mAnswer.Add(tfAnswer);
            // Only the question for round 0 starts visible; Start1 activates the later one.
            transform.Find("b" + i).gameObject.SetActive(i == play_queue[curIndex]);
        }

        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1f);
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110f, 20f), CommonTrain.gBottomRight + new Vector2(-110f, -180f), ClkOK);
        mOK.Show();
        canClk = true;
    }

    void Start1() {
        canClk = true;
        if (null != mSelectFrame) {
            mSelectFrame.gameObject.SetActive(false);
        }
        Transform tf = transform.Find("b" + play_queue[curIndex]);
        tf.gameObject.SetActive(true);
        // The next question starts at y 900, where ClkOK sent the previous one, and drops to 92 in
        // 0.7 s.
        tf.localPosition = new Vector3(0, 900, 0);
        tf.DOLocalMoveY(92, 0.7f);

        transform.Find("a0").DOLocalMoveY(-396, 0.7f);
        transform.Find("a1").DOLocalMoveY(-396, 0.7f);
        transform.Find("a2").DOLocalMoveY(-396, 0.7f);

        mOK.Show();
    }

    GameStatistics mGameStatistics = new GameStatistics();
    void NextGame() {
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    List<int> play_queue = new List<int>();
    List<Transform> mAnswer = new List<Transform>();

    OKBtnCtl mOK;
    int mSelect = -1;
    public void ClkShape(int index_shape) {
        if (!canClk) {
            return;
        }
        mSelect = index_shape;

        Transform tf = transform.Find("a" + index_shape);
        if (null == mSelectFrame) {
            // One frame image is created on first tap and reused, reparented onto whichever answer
            // was tapped last.
            mSelectFrame = UguiMaker.newImage("mSelectFrame", transform, "public_mathf_test_system", "select", true, LoadResourcesEnum.Ab);
            mSelectFrame.type = Image.Type.Sliced;
            mSelectFrame.raycastTarget = false;
        }
        mSelectFrame.gameObject.SetActive(true);
        mSelectFrame.transform.SetParent(tf);
        // The frame is 40 units wider and taller than the answer, so 20 units show on each side.
        mSelectFrame.rectTransform.sizeDelta = tf.GetComponent<RectTransform>().sizeDelta + new Vector2(40, 40);
        mSelectFrame.transform.localPosition = Vector3.zero;
    }

    Image mSelectFrame;
    int curIndex = 0;
    bool canClk { get; set; }
    public bool ClkOK() {
        canClk = false;

        if (play_queue[curIndex] == mSelect) {
            mGameStatistics.AddCorrect();
        }
        else {
            mGameStatistics.AddError();
        }

        // curIndex 1 is the last round; round 0 takes the else branch, so two rounds are scored in
        // total.
        if (1 == curIndex) {
            mGameStatistics.StopRecordTime();
            mGameStatistics.SaveScore();
            Invoke("NextGame", 1f);
        }
        else {
            Transform tf = transform.Find("b" + play_queue[curIndex]);
            tf.DOLocalMoveY(900, 1f);

            transform.Find("a0").DOLocalMoveY(-1000, 1f);
            transform.Find("a1").DOLocalMoveY(-1000, 1f);
            transform.Find("a2").DOLocalMoveY(-1000, 1f);

            curIndex++;
            // The 2 s delay outlasts the 1 s exit tweens, so the next round enters after the old
            // one has left.
            Invoke("Start1", 2);
        }

        return true;
    }
}

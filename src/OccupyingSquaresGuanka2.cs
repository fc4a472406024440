/*
 * Runs a three-round comparison game in which the child taps whichever of two tinted square
 * clusters holds more squares. Begin zeroes the round counter and calls NextRound, which replaces
 * both clusters with new counts and opens input. A correct tap closes input, scores, and lets
 * TNext start the next round or the game-over panel. A wrong tap scores an error and shakes the
 * tapped cluster while input stays open. Init only builds the background.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 占方格第二关：左右两块由小方格拼成的图形，孩子数一数，点占方格多的那一块。共 3 轮。
/// </summary>
public class OccupyingSquaresGuanka2 : MonoBehaviour
{
    RectTransform mRtran;
    Transform mLeft, mRight;
    int mRound = 0;
    int mCountLeft, mCountRight;
    bool mCanClick = false;

    public void Init()
    {
        mRtran = gameObject.GetComponent<RectTransform>();
        Image bg = UguiMaker.newImage("bg", transform, "public", "white", false);
        bg.rectTransform.sizeDelta = new Vector2(Common.gWidth, Common.gHeight);
        bg.color = new Color32(214, 240, 255, 255);
        bg.raycastTarget = false;
    }

    public void Begin()
    {
        mRound = 0;
        NextRound();
    }

    void NextRound()
    {
        if (null != mLeft) Destroy(mLeft.gameObject);
        if (null != mRight) Destroy(mRight.gameObject);
        // Two different counts between 4 and 12 squares.
        List<int> counts = Common.GetMutexValue(4, 12, 2);
        mCountLeft = counts[0];
        mCountRight = counts[1];
        mLeft = MakeShape("left", mCountLeft, new Vector3(-330, -40, 0), new Color32(255, 170, 60, 255));
        mRight = MakeShape("right", mCountRight, new Vector3(330, -40, 0), new Color32(120, 200, 80, 255));
        mCanClick = true;
        OccupyingSquaresCtl.instance.mSound.PlayTipDefaultAb("tip_which_more", 1, true);
    }

    /// <summary> 一块图形：count 个 60 的小方格按 4 列从下往上排，整块是一个按钮 </summary>
    Transform MakeShape(string name, int count, Vector3 pos, Color color)
    {
        Button btn = UguiMaker.newButton(name, transform, "public", "white");
        Image area = btn.GetComponent<Image>();
        // The frame is 4 columns by 3 rows of 64-unit steps plus 20 of padding, which is 276 by
        // 212 and fits up to 12 cells.
        area.rectTransform.sizeDelta = new Vector2(4 * 64 + 20, 3 * 64 + 20);
        area.rectTransform.anchoredPosition3D = pos;
        area.color = new Color(1, 1, 1, 0.3f);
        for (int i = 0; i < count; i++)
        {
            Image cell = UguiMaker.newImage("cell" + i, area.transform, "public", "white", false);
            cell.rectTransform.sizeDelta = new Vector2(60, 60);
            // Cells fill left to right, then upward from the bottom row, and the integer i / 4
            // picks the row. For i = 5, column 1 gives x = (1 - 1.5) * 64 = -32 and row 1 gives y
            // = 0.
            cell.rectTransform.anchoredPosition = new Vector2((i % 4 - 1.5f) * 64, (i / 4 - 1) * 64);
            cell.color = color;
            cell.raycastTarget = false;
        }
        bool isLeft = name == "left";
        btn.onClick.AddListener(() => OnClkShape(isLeft));
        return area.transform;
    }

    void OnClkShape(bool isLeft)
    {
        if (!mCanClick)
            return;
        // Only a strictly larger count on the tapped side counts as correct.
        bool correct = isLeft ? mCountLeft > mCountRight : mCountRight > mCountLeft;
        if (correct)
        {
            // Closing input here stops repeat taps from scoring again during the one-second wait
            // in TNext.
            mCanClick = false;
            GlobalParam.AddQuesCorrect();
            SoundManager.instance.PlayShort("button_down");
            StartCoroutine(TNext());
        }
        else
        {
            GlobalParam.AddQuesError();
            OccupyingSquaresCtl.instance.mSound.PlayShortDefaultAb("wrong", 1);
            StartCoroutine(TShake(isLeft ? mLeft : mRight));
        }
    }

    IEnumerator TShake(Transform t)
    {
        for (float i = 0; i <= 1; i += 0.08f)
        {
            // NextRound can destroy the cluster while it is still shaking, so every step checks
            // for it first.
            if (null == t) yield break;
            // i runs from 0 to 0.96 in 13 steps, so sin(4πi) gives two swings of up to 10 degrees
            // each way.
            t.localEulerAngles = new Vector3(0, 0, Mathf.Sin(Mathf.PI * 4 * i) * 10);
            yield return new WaitForSeconds(0.01f);
        }
        if (null != t) t.localEulerAngles = Vector3.zero;
    }

    IEnumerator TNext()
    {
        yield return new WaitForSeconds(1f);
        mRound++;
        // mRound counts finished rounds, so rounds 0, 1 and 2 are played before the star and the
        // game-over panel.
        if (mRound < 3)
        {
            NextRound();
        }
        else
        {
            TopTitleCtl.instance.AddStar();
            GameOverCtl.GetInstance().Show(2, OccupyingSquaresCtl.instance.Reset);
        }
    }
}

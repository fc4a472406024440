/*
 * Shows a number keypad under "game" and an OK button. Each key press writes its number into the
 * text at group1/a3/Text, and OK records one correct result if that text reads "8", otherwise one
 * error, then moves to the next game after one second.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using System;
using Mono.Data.Sqlite;

public class Game5_102 : MonoBehaviour
{

    GameStatistics mGameStatistics = new GameStatistics();
    Transform mGame;
    OKBtnCtl mOK;
    Text mText;
    InputPlane mInput;
    // Use this for initialization
    void Start()
    {
        mGame = transform.Find("game");

        mGameStatistics.BeginRecordTime();

        mInput = InputPlane.Create(mGame, 1, 10, InputPlaneFlush, InputPlaneHide, SideEnum.down);
        mInput.canHide = false;
        mInput.Show();

        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110f, 220f), CommonTrain.gBottomRight + new Vector2(-110f, -180f), ClkOK);
        mOK.Show();

        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1f);

        mText = transform.Find("game/group1/a3/Text").GetComponent<Text>();
    }

    public bool ClkOK()
    {
        Invoke("NextGame", 1f);
        // The text is found again by path rather than through mText, because mText is nulled once
        // the keypad hides.
        if (mGame.Find("group1/a3/Text").GetComponent<Text>().text.Equals("8"))
        {
            mGameStatistics.AddCorrect();
        }
        else
        {
            mGameStatistics.AddError();
        }
        return true;
    }
    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
    //键盘部分
    public void InputPlaneFlush(int number)
    {
        if (null != mText)
        {
            mText.text = number.ToString();
        }
    }
    public void InputPlaneHide()
    {
        // After this, later numbers are ignored, since InputPlaneFlush skips a null mText.
        mText = null;
    }

    public void OnClkText(UnityEngine.UI.Text text)
    {

    }
}

/*
 * Single yes-or-no question answered with a red or a green button. The green button records true
 * and the red one false. The first press disables both buttons, and NextGame saves the result one
 * second later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class Game3_306 : MonoBehaviour
{
    public ColorBtnCtl mRed;
    public ColorBtnCtl mGreen;

    GameStatistics mGameStatistics = new GameStatistics();
    void Start()
    {
        mGameStatistics.BeginRecordTime();
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);
        mRed.SetClkFunc(ClkBtn, "false");
        mGreen.SetClkFunc(ClkBtn, "true");
    }
    public bool ClkOK()
    {
        return true;
    }
    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    void ClkBtn(string msg)
    {
        // Disabling both buttons means only one answer is ever recorded.
        mRed.SetCanClk(false);
        mGreen.SetCanClk(false);
        mGameStatistics.Add(msg.Equals("true"));
        Invoke("NextGame", 1);
    }
}

/*
 * A two-button true/false answer with no OK button. The green button passes "true" and the red one
 * "false" into Clk. The first click records whether "true" arrived and moves on after one second.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game5_208 : MonoBehaviour
{
    ColorBtnCtl mRed;
    ColorBtnCtl mGreen;
    bool m_clickok = false;
    GameStatistics mGameStatistics = new GameStatistics();

    void Start()
    {
        mGameStatistics.BeginRecordTime();
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);
        mRed = transform.Find("red").GetComponent<ColorBtnCtl>();
        mGreen = transform.Find("green").GetComponent<ColorBtnCtl>();
        // The message strings are compared in Clk, so changing either string changes how that
        // button scores.
        mRed.SetClkFunc(Clk, "false");
        mGreen.SetClkFunc(Clk, "true");
    }

    public void Clk(string msg)
    {
        // Only the first click counts; later clicks within the delay are ignored.
        if (m_clickok)
            return;
        m_clickok = true;
        Invoke("NextGame", 1);

        mGameStatistics.Add((msg.Equals("true")));
    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
}

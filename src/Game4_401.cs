/*
 * Scores a single choice between two colour buttons: red reports "false" and green reports "true"
 * to ClkOK, which records the result, disables both buttons and moves on after a second.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class Game4_401 : MonoBehaviour
{
    private bool m_clickok;
    public ColorBtnCtl mRed;
    public ColorBtnCtl mGreen;
    private GameStatistics mGameStatistics = new GameStatistics();

    void Start()
    {
        mGameStatistics.BeginRecordTime();

        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1.0f);
        mRed.SetClkFunc(ClkOK, "false");
        mGreen.SetClkFunc(ClkOK, "true");
    }

    public void ClkOK(string msg)
    {
        Invoke("NextGame", 1.0f);
        // Only the green button's message matches, so choosing red records a miss.
        mGameStatistics.Add(msg.Equals("true"));
        mRed.SetCanClk(false);
        mGreen.SetCanClk(false);
    }

    public void InputFlush(int number)
    {

    }

    public void InputHide()
    {

    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
}

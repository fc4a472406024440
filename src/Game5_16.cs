/*
 * Runs a single-choice question: the first click on any option ends the game, scoring correct only
 * for id 2, then moves on after one second.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game5_16 : MonoBehaviour {
    void Start() {
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1f);
        mGameStatistics.BeginRecordTime();
    }

    GameStatistics mGameStatistics = new GameStatistics();
    bool canClk = true;
    public void Clk(int id) {
        // The button sound plays on every click, even after the answer is locked.
        SoundManager.instance.PlayShort("按钮0", 1f);
        if (!canClk) {
            return;
        }
        canClk = false;

        if (2 == id) {
            mGameStatistics.AddCorrect();
        }
        else {
            mGameStatistics.AddError();
        }
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        Invoke("NextGame", 1f);
    }
    void NextGame() {
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
}

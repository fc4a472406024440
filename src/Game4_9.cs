/*
 * Runs a single-choice question among three options under bg0. ClkHead shows the clicked option's
 * "select" marker and hides the other two. OK scores correct only if option 0's marker is showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game4_9 : MonoBehaviour 
{
    Image mSelectImg;
    OKBtnCtl mOK;
    GameStatistics mGameStatistics = new GameStatistics();

    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();

        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound();
    }
    public bool ClkOK()
    {
        // Option 0 is the only accepted answer. With nothing chosen, this counts as an error.
        if(transform.Find("bg0/0/select").gameObject.activeSelf)
        {
            mGameStatistics.AddCorrect();
        }
        else
        {
            mGameStatistics.AddError();
        }

        Invoke("NextGame", 2);
        return true;
    }

    void NextGame()
    {
        // Stopped here, so the recorded time includes the 2-second delay.
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    /// <summary>
    /// The sound plays only when the marker passed in was hidden. All three markers are then hidden
    /// and this one shown, so exactly one is visible afterward.
    /// </summary>
    public void ClkHead( GameObject select )
    {
        if(!select.activeSelf)
        {
            SoundManager.Get().PlayShort( "按钮2" );
        }
        transform.Find("bg0/0/select").gameObject.SetActive(false);
        transform.Find("bg0/1/select").gameObject.SetActive(false);
        transform.Find("bg0/2/select").gameObject.SetActive(false);
        select.SetActive(true);
    }
}

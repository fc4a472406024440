/*
 * Asks for a single number. The title sound plays after 1s, and the pad and OK button appear after
 * 1.5s. InputFlush shows the picked number in title/input/text, and ClkOK records whether it is
 * 13.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
public class Game5_6 : MonoBehaviour
{
    GameStatistics mGameStatistics = new GameStatistics();

    private InputPlane mInput;
    OKBtnCtl mOK;
    // Use this for initialization
    void Start()
    {
        mGameStatistics.BeginRecordTime ();
        StartCoroutine(TStart());
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1f);
    }

    IEnumerator TStart()
    {
        yield return new WaitForSeconds(1.5f);
        mInput = InputPlane.Create(transform, 1, 20, InputFlush, null, SideEnum.down);
        mInput.Show();
        mInput.canHide = false;
        mOK = OKBtnCtl.Create (transform, CommonTrain.gBottomRight + new Vector2 (-110, 420), CommonTrain.gBottomRight + new Vector2 (-110, -180), ClkOK);
        mOK.Show ();
        // Moving title last draws it, and the answer box inside it, above the new pad.
        transform.Find ("title").SetAsLastSibling ();
    }

    public bool ClkOK()
    {
        int i = -1;
        // Failed parsing yields 0, so an empty answer is wrong; the result is saved before the 1s
        // delay to NextGame.
        int.TryParse(transform.Find("title/input/text").GetComponent<Text>().text,out i);
        if (i == 13)
        {
            mGameStatistics.AddCorrect();
        }
        else
        {
            mGameStatistics.AddError();
        }
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore ();
        mInput.canInput = false;
        Invoke("NextGame",1f);
        return true;
    }

    void InputFlush(int num)
    {
        transform.Find("title/input/text").GetComponent<Text>().text = num.ToString();
    }

    void NextGame()
    {
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
}

/*
 * Asks for a single number. After the title sound, the right panel slides in and a number pad and
 * OK button appear. InputFlush echoes the picked number into title/input/text, and ClkOK scores it
 * against 15.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
public class Game5_5 : MonoBehaviour
{
    GameStatistics mGameStatistics = new GameStatistics();

    private InputPlane mInput;
    OKBtnCtl mOK;
    // Use this for initialization
    void Start()
    {
        mGameStatistics.BeginRecordTime ();
        StartCoroutine(TStart());
    }

    IEnumerator TStart()
    {
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(0);
        yield return new WaitForSeconds(2f);
        transform.Find("right").DOLocalMoveX(0,1f);
        yield return new WaitForSeconds(1.5f);
        mInput = InputPlane.Create(transform, 1, 20, InputFlush, null, SideEnum.down);
        mInput.Show();
        mInput.canHide = false;

        // The OK button is created after mInput, so ClkOK can always lock input.
        mOK = OKBtnCtl.Create (transform, CommonTrain.gBottomRight + new Vector2 (-110, 420), CommonTrain.gBottomRight + new Vector2 (-110, -180), ClkOK);
        mOK.Show ();
        transform.Find ("title").SetAsLastSibling ();
    }

    public bool ClkOK()
    {
        int i = -1;
        // TryParse gives 0 on empty or non-numeric text, which is scored as an error.
        int.TryParse(transform.Find("title/input/text").GetComponent<Text>().text,out i);
        if (i == 15)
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
        // The score is saved at once; only the scene change waits 1s.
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

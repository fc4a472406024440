/*
 * Shows one of three prepared pictures at random and scores a single typed answer. The pad writes
 * into textInput. ClkOK compares that text with correctNum, saves the statistics and locks input,
 * and NextGame passes them on a second later.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Game5_11 : MonoBehaviour
{
    public Text textInput;

    private int correctNum;
    
    private InputPlane mInput;

    private OKBtnCtl mOK;

    private GameStatistics mGameStatistics = new GameStatistics();
    
    // Use this for initialization
    void Start ()
    {
        mGameStatistics.BeginRecordTime();
        // Random.Range(0, 1000) gives 0 to 999, so index 0 comes up 334 times in 1000 and each
        // other index 333 times.
        correctNum = (new []{7, 8, 10})[Random.Range(0, 1000) % 3];
        transform.Find(correctNum.ToString()).gameObject.SetActive(true);
        mInput = InputPlane.Create(transform,1,20,InputFlush,null);
        mInput.Show();
        mInput.canHide = false;

        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);

        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 420), CommonTrain.gBottomRight + new Vector2(-110, -180), () => {
            return ClkOK();
        });
        mOK.Show();
        transform.Find("title").SetAsLastSibling();
    }

    public bool ClkOK()
    {
        int num = -1;
        // A failed parse sets num to 0, which never matches 7, 8 or 10, so empty input counts as
        // an error.
        int.TryParse(textInput.text, out num);
        if (num == correctNum)
        {
            mGameStatistics.AddCorrect();
        }
        else
        {
            mGameStatistics.AddError();
        }
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        mInput.canInput = false;
        Invoke("NextGame", 1);
        return true;
    }

    void InputFlush(int num)
    {
        textInput.text = num.ToString();
    }

    void NextGame()
    {
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
}

/*
 * Number entry question: an input panel stays shown and cannot be hidden, and each entered number
 * replaces the Text label. ClkOK locks input and records the answer as correct only when the label
 * reads 9.
 */
using UnityEngine;

public class Game4_302 : MonoBehaviour {

    OKBtnCtl mOK;
    InputPlane mInput;
    bool m_clickok;

    GameStatistics mGameStatistics = new GameStatistics();

    void Start()
    {
        mGameStatistics.BeginRecordTime();

        mInput = InputPlane.Create(transform, 1, 10, InputFlush, InputHide, SideEnum.down);
        mInput.Show();
        mInput.canHide = false;

        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 250), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();

        transform.Find("title").GetComponent<TitleSound >().InvokePlaySound();
    }

    public bool ClkOK()
    {
        Invoke("NextGame", 1);
        m_clickok = true;

        mInput.canInput = false;

        mGameStatistics.Add(transform.Find("Text").GetComponent<UnityEngine.UI.Text >().text.Equals("9"));

        return true;
    }

    public void InputFlush(int number)
    {
        // The label is overwritten, not appended to, so it shows only the latest value passed in.
        transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = number+"";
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

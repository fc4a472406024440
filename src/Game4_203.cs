/*
 * Runs two number-entry rounds on one on-screen number pad. In round 0 the pad cannot be hidden,
 * and each typed digit replaces the text of "title0/input". On OK, TClkOK scores that text against
 * "8", slides the title1 panel in, throws an apple along an arc and shows the pad again. In round
 * 1, a typed digit goes into "title1/input1", hides the pad and shows OK. The second OK scores
 * that text against "7" and moves on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Game4_203 : MonoBehaviour
{
    private OKBtnCtl mOK;
    private GameStatistics mGameStatistics = new GameStatistics();
    private InputPlane mInput;
    private int m_guanka;
    private bool m_clickok;
    private Text mSelectText;

    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mInput = InputPlane.Create(transform, 1, 10, InputFlush, InputHide, SideEnum.down);
        // With canHide false the pad stays on screen in round 0; TClkOK lifts this just long
        // enough to hide it.
        mInput.canHide = false;
        mInput.Show();
        mOK = OKBtnCtl.Create(transform, (Vector3)CommonTrain.gBottomRight + new Vector3(-110.0f, 230.0f), (Vector3)CommonTrain.gBottomRight + new Vector3(-110.0f, -180.0f), ClkOK);
        mOK.Show();
        transform.Find("title0").GetComponent<TitleSound>().InvokePlaySound(1.0f);
    }

    public bool ClkOK()
    {
        StartCoroutine(TClkOK());
        return true;
    }
    public void InputFlush(int number)
    {
        switch (m_guanka)
        {
            case 0:
                // Each key press overwrites the text rather than appending, so only the last digit
                // is kept.
                transform.Find("title0/input").GetComponent<Text>().text = number.ToString();
                break;
            case 1:
                // mSelectText is assigned in TClkOK before m_guanka becomes 1, so it is set by the
                // time this branch runs.
                mSelectText.text = number.ToString();
                mInput.Hide();
                mOK.Show();
                break;
        }
    }
    public void InputHide()
    {
        switch (m_guanka)
        {
            case 0:
                break;
            case 1:
                break;
        }
    }

    private void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
    private IEnumerator TClkOK()
    {
        m_clickok = true;
        // The round is copied because m_guanka changes partway through this coroutine.
        int guanka = m_guanka;
        if (0 == guanka)
        {
            mInput.canHide = true;
            mInput.Hide();
            // The comparison is an exact string match, so only the text "8" scores.
            mGameStatistics.Add(transform.Find("title0/input").GetComponent<Text>().text.Equals("8"));
            yield return new WaitForSeconds(1.0f);
            transform.Find("title0").DOLocalMoveX(-CommonTrain.gWidth, 1.0f);
            transform.Find("title1").DOLocalMoveX(0, 1.0f);
            yield return new WaitForSeconds(1.0f);
            transform.Find("title1").GetComponent<TitleSound>().InvokePlaySound(1.0f);
            {
                Transform apple = transform.Find("title1/lanzi").GetChild(4);
                Vector3 start = apple.localPosition;
                Vector3 end = new Vector3(907.0f, 4.0f, 0.0f);
                // There are about 50 steps of 0.02, one per frame. The lift sin(pi*t)*400 is 0 at
                // both ends and 400 at t = 0.5.
                for (float t = 0.0f; t < 1.0f; t += 0.02f)
                {
                    //抛物线
                    apple.localPosition = Vector3.Lerp(start, end, t) + new Vector3(0, Mathf.Sin(Mathf.PI * t) * 400, 0);
                    yield return 1;
                }
                // Accumulated steps stop just short of t = 1, so the end position is set directly.
                apple.localPosition = end;
            }
            m_clickok = false;
            m_guanka = 1;
            mSelectText = transform.Find("title1/input1").GetComponent<Text>();
            mOK.Show();
            mInput.Show();
            mInput.canHide = false;
            yield break;
        }
        else if (1 == guanka)
        {
            mGameStatistics.Add(transform.Find("title1/input1").GetComponent<Text>().text.Equals("7"));
        }
        // Only round 1 reaches this line; round 0 leaves through the yield break above.
        Invoke("NextGame", 1.0f);
    }
}

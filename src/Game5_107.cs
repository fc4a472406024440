/*
 * Scores a number-split puzzle with five rows in frame0, each holding two boxes whose values
 * should add up to m_num, which is shown in frame0/Text. ClkText selects a tapped box and opens
 * the pad. InputFlush writes the picked digit into that box and closes the pad, so each box needs
 * its own tap. ClkOK adds one result per row and calls NextGame one second later.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Video;

public class Game5_107 : MonoBehaviour
{
    OKBtnCtl mOK;
    InputPlane mPlane;
    Text mTextSelect;
    GameStatistics mGameStatistics = new GameStatistics();
    int m_num;
    bool m_clickok;

    // Use this for initialization
    void Start( )
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2( -110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), () => {
            return ClkOK();
        });
        mOK.Show();

        m_num = CommonTrain.GetRandNumber(6, 8);
        // Hides every variant, then turns on only the child named after m_num.
        transform.Find("6").gameObject.SetActive(false);
        transform.Find("7").gameObject.SetActive(false);
        transform.Find("8").gameObject.SetActive(false);
        m_num = 6;
        transform.Find(m_num.ToString()).gameObject.SetActive(true);
        transform.Find(m_num.ToString() + "/title").GetComponent<TitleSound>().InvokePlaySound(1);
        transform.Find("game/frame0/Text").GetComponent<Text>().text = m_num.ToString();
        mPlane = InputPlane.Create(transform, 1, 8, InputFlush, null, SideEnum.down);
    }

    public bool ClkOK()
    {
        m_clickok = true;
        Invoke("NextGame", 1);
        List<int> numArr = new List<int>();
        for (int i = 0; i < 5; i++)
        {
            int num0;
            int num1;
            bool b0 = int.TryParse(transform.Find("game/frame0/" + i + "-0/Text").GetComponent<Text>().text, out num0);
            bool b1 = int.TryParse(transform.Find("game/frame0/" + i + "-1/Text").GetComponent<Text>().text, out num1);
            bool isTrue = b0 && b1;
            if (isTrue)
            {
                // A row whose first value was already used by a correct row is wrong. With m_num
                // 6, rows (2,4) and (2,4) give one correct and one wrong, while (4,2) still
                // counts.
                if (numArr.Contains(num0))
                {
                    isTrue = false;
                }
                if (m_num != num0 + num1)
                {
                    isTrue = false;
                }
            }
            if (isTrue && false == numArr.Contains(num0))
            {
                numArr.Add(num0);
            }
            mGameStatistics.Add(isTrue);
        }
        return true;
    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    public void InputFlush(int num)
    {
        // A digit that arrives before any box is chosen is dropped.
        if (null != mTextSelect)
        {
            mTextSelect.text = num.ToString();
        }
        mPlane.Hide();
    }

    public void ClkText(Text text)
    {
        // Once OK is pressed, the boxes stop responding.
        if(m_clickok)
        {
            return;
        }

        mTextSelect = text;
        mPlane.Show();

    }
}

/*
 * Runs two rounds. In round 0 the player highlights a fish, and OK scores whether its parent is
 * named "3". Then the first title slides out, a duck eases across the second, and a number panel
 * appears. In round 1 a chosen number is written into a text, and OK scores whether it reads "4"
 * before starting the next game a second later. m_guanka holds the round, and m_clickok blocks
 * fish and text clicks while a check or animation runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.IO;
using Mono.Data.Sqlite;

public class Game3_205 : MonoBehaviour
{
    OKBtnCtl mOK;
    InputPlane mInput;

    int m_guanka = 0;
    bool m_clickok = false;
    public Image mSelectImg;
    public Text mSelectText;

    GameStatistics mGameStatistics = new GameStatistics();

    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110f, 10f), CommonTrain.gBottomRight + new Vector2(-110f, -180f), ClkOK);
        mOK.Show();
        transform.Find("title0").GetComponent<TitleSound>().InvokePlaySound(1f);
    }

    public bool ClkOK()
    {
        StartCoroutine(TClkOK());
        return true;
    }
    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    IEnumerator TClkOK()
    {
        m_clickok = true;
        switch (m_guanka)
        {
            case 0:
                // mSelectImg is assigned outside this class and not null-checked. A hidden
                // highlight scores false.
                mGameStatistics.Add(mSelectImg.gameObject.activeSelf && mSelectImg.transform.parent.gameObject.name.Equals("3"));
                yield return new WaitForSeconds(1f);
                transform.Find("title1").GetComponent<TitleSound>().InvokePlaySound(1f);
                {
                    Transform title0 = transform.Find("title0");
                    Transform title1 = transform.Find("title1");

                    Vector3 pos_a0 = title0.localPosition;
                    Vector3 pos_a1 = new Vector3(-CommonTrain.gWidth, pos_a0.y, 0f);
                    Vector3 pos_b0 = title1.localPosition;
                    Vector3 pos_b1 = new Vector3(0f, pos_b0.y, 0f);

                    for (float i = 0f; i < 1f; i+=0.03f)
                    {
                        title0.transform.localPosition = Vector3.Lerp(pos_a0, pos_a1, i);
                        title1.transform.localPosition = Vector3.Lerp(pos_b0, pos_b1, i);
                        yield return 1;
                    }

                    
                    Transform duck = transform.Find("title1/duck");
                    Vector3 pos1 = duck.transform.localPosition;
                    // The duck keeps its height and ends at x = 102.
                    Vector3 pos2 = new Vector3(102f, pos1.y, 0f);
                    // i grows by 0.01, so the move takes about 100 frames. sin(π/2·i) eases it,
                    // fast at first and slowing near the end: at i = 0.5 the duck has already
                    // covered about 71% of the way.
                    for (float i = 0f; i < 1f; i += 0.01f)
                    {
                        duck.transform.localPosition = Vector3.Lerp(pos1, pos2, Mathf.Sin(Mathf.PI/2f*i));
                        yield return 1;
                    }

                    // title1 is snapped to centre only after the duck's move, so it rests just
                    // short of centre until then.
                    title1.transform.localPosition = pos_b1;
                }
                yield return new WaitForSeconds(0.5f);
                m_guanka = 1;
                m_clickok = false;
                // canHide is cleared after Show so the panel stays up. OK's shown position rises
                // from 10 to 240 above the bottom-right corner, and it is drawn last, so it sits
                // above the panel.
                mInput = InputPlane.Create(transform, 1, 10, InputFlush, InputHide, SideEnum.down);
                mInput.Show();
                mInput.canHide = false;
                mOK.SetPosShow(CommonTrain.gBottomRight + new Vector2(-110f, 240f));
                mOK.transform.SetAsLastSibling();
                mOK.Show();
                break;
            case 1:
                // The text is compared as a string, so only exactly "4" counts.
                mGameStatistics.Add(transform.Find("title1/0/input").GetComponent<Text>().text.Equals("4"));
                this.Invoke("NextGame", 1f);
                break;
        }
    }

    public void ClkFish(RectTransform rtran)
    {
        if (m_clickok)
        {
            return;
        }
        mSelectImg.gameObject.SetActive(true);
        mSelectImg.transform.SetParent(rtran.transform);
        mSelectImg.rectTransform.anchoredPosition = Vector2.zero;
        mSelectImg.rectTransform.sizeDelta = rtran.sizeDelta + new Vector2(20f,20f);

        SoundManager.Get().PlayShort("inputnumclick", 1f);
    }

    public void ClkText(Text text)
    {
        if (m_clickok)
        {
            return;
        }
        // Stores the tapped text, reopens the number panel and hides OK until a number is chosen
        // or the panel is closed.
        mSelectText = text;
        
        SoundManager.Get().PlayShort("inputnumclick", 1f);
        mInput.Show();
        mOK.Hide();
    }

    public void InputFlush(int num)
    {
        // Always writes into title1/0/input, the same text round 1 checks, then swaps the panel
        // for the OK button.
        transform.Find("title1/0/input").GetComponent<Text>().text = num.ToString();
        mInput.Hide();
        mOK.Show();
    }
    public void InputHide()
    {
        mOK.Show();
    }
}

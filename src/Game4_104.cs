/*
 * Plays three rounds in one scene, counted by m_guanka; in each round the player highlights one
 * Button under bg and presses OK. ClkAnimal keeps one button highlighted by making every button's
 * image transparent and then the chosen one opaque. The TOK coroutine scores the round by whether
 * the highlighted button is named left, then right, then middle. It waits a second, clears the
 * highlights, and slides the next title in while the old one slides off to the left. After the
 * third round it schedules NextGame, which saves the timed statistics.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Game4_104 : MonoBehaviour
{
    OKBtnCtl mOK;
    bool m_clickok;
    /// <summary>
    /// Current round, 0 to 2; TOK reads it and moves it forward.
    /// </summary>
    int m_guanka;
    GameStatistics mGameStatistics = new GameStatistics();

    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();

		transform.Find("title0").GetComponent<TitleSound>().InvokePlaySound(1);
    }

    public bool ClkOK()
    {
        //判断是否点击
        StartCoroutine(TOK());
        return true;
    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    /// <summary>
    /// Color32 alpha 255 becomes Color alpha 1, which passes TOK's test a &gt; 0.5, while alpha 0
    /// fails it, so only the button picked last counts.
    /// </summary>
    public void ClkAnimal(Image select)
    {
        if (m_clickok)
        {
            return;
        }
        foreach (Button btn in transform.Find("bg").GetComponentsInChildren<Button>())
        {
            btn.image.color = new Color32(255,253,0,0);
        }
        select.color = new Color32(255,253,0,255);
        SoundManager.Get().PlayShort("inputnumclick");
    }

    IEnumerator TOK()
    {
        // Blocks ClkAnimal while the round is scored and the titles move.
        m_clickok = true;
        // Rounds 1 and 2 repeat round 0's steps with the next target name and the next pair of
        // titles.
        switch(m_guanka)
        {
            case 0:
                {
                    bool bSuccess = false;
                    m_clickok = true;
                    foreach (Button btn in transform.Find("bg").GetComponentsInChildren<Button>())
                    {
                        if (btn.image.color.a > 0.5f && btn.gameObject.name.Equals("left"))
                        {
                            bSuccess = true;
                        }
                    }
                    mGameStatistics.Add(bSuccess);

                    // The highlight stays visible for one second before it is cleared.
                    yield return new WaitForSeconds(1);
                    foreach (Button btn in transform.Find("bg").GetComponentsInChildren<Button>())
                    {
                        btn.image.color = new Color32(255, 253, 0, 0);
                    }

                    Transform title1 = transform.Find("title1");
                    Vector3 s1 = title1.localPosition;
                    Vector3 e1 = new Vector3(0, s1.y, 0);
					transform.Find ("title1").GetComponent<TitleSound> ().InvokePlaySound (1);

                    Transform title0 = transform.Find("title0");
                    Vector3 s0 = title0.localPosition;
                    Vector3 e0 = new Vector3(- CommonTrain.gWidth, s0.y, 0);
                    // p grows by 0.03 each frame (yield return 1 waits one frame), about 34 frames
                    // in all; the new title moves towards x = 0 and the old one towards x =
                    // -gWidth.
                    for (float p = 0; p < 1; p += 0.03f)
                    {
                        title1.localPosition = Vector3.Lerp(s1, e1, p);
                        title0.localPosition = Vector3.Lerp(s0, e0, p);
                        yield return 1;
                    }
                }
                // Reopens input and shows the OK button again for the next round.
                m_clickok = false;
                m_guanka = 1;
                mOK.Show();
            break;
            case 1:
                {
                    bool bSuccess = false;
                    m_clickok = true;
                    foreach (Button btn in transform.Find("bg").GetComponentsInChildren<Button>())
                    {
                        if (btn.image.color.a > 0.5f && btn.gameObject.name.Equals("right"))
                        {
                            bSuccess = true;
                        }
                    }
                    mGameStatistics.Add(bSuccess);

                    yield return new WaitForSeconds(1);
                    foreach (Button btn in transform.Find("bg").GetComponentsInChildren<Button>())
                    {
                        btn.image.color = new Color32(255, 253, 0, 0);
                    }

                    Transform title1 = transform.Find("title2");
                    Vector3 s1 = title1.localPosition;
                    Vector3 e1 = new Vector3(0, s1.y, 0);
					transform.Find ("title2").GetComponent<TitleSound> ().InvokePlaySound (1);

                    Transform title0 = transform.Find("title1");
                    Vector3 s0 = title0.localPosition;
                    Vector3 e0 = new Vector3(- CommonTrain.gWidth, s0.y, 0);
                    for (float p = 0; p < 1; p += 0.03f)
                    {
                        title1.localPosition = Vector3.Lerp(s1, e1, p);
                        title0.localPosition = Vector3.Lerp(s0, e0, p);
                        yield return 1;
                    }
                }
                m_clickok = false;
                m_guanka = 2;
                mOK.Show();
            break;
            case 2:
                {
                    bool bSuccess = false;
                    m_clickok = true;
                    foreach (Button btn in transform.Find("bg").GetComponentsInChildren<Button>())
                    {
                        if (btn.image.color.a > 0.5f && btn.gameObject.name.Equals("middle"))
                        {
                            bSuccess = true;
                        }
                    }
                    mGameStatistics.Add(bSuccess);
                    // m_clickok stays true here, so no more picks are taken before the scene moves
                    // on.
                    Invoke("NextGame", 1);
                }
            break;
        }
    }
}

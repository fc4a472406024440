/*
 * Runs two rounds of picking a shape under "root". Clicking a shape moves a highlight onto it, and
 * OK scores the pick through the TClkShape coroutine. Between rounds the first title slides out,
 * the highlight is hidden and OK is shown again. After the second round the score is saved and the
 * next game starts a second later. m_clickok blocks shape clicks from OK until the next round is
 * ready.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System.IO;
using Mono.Data.Sqlite;

public class Game3_201 : MonoBehaviour
{
    OKBtnCtl mOK;
    public Image mSelect;

    bool m_clickok = false;
    int m_guanka = 0;

    GameStatistics mGameStatistics = new GameStatistics();

    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110f, 10f), CommonTrain.gBottomRight + new Vector2(-110f, -180f), ClkOK);
        mOK.Show();
        transform.Find("title0").GetComponent<TitleSound>().InvokePlaySound(1f);
        // Every Image under root, at any depth, gets the click handler, so each clickable shape
        // must carry an Image.
        foreach (Image child in transform.Find("root").GetComponentsInChildren<Image>())
        {
            EventTriggerListener.Get(child.gameObject).onClick = ClkShape;
        }
    }

    public bool ClkOK()
    {
        StartCoroutine(TClkShape());
        return true;
    }
    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    public void ClkShape(GameObject obj)
    {
        if (m_clickok)
        {
            return;
        }
        CommonTrain.SetSelectImage(ref mSelect,obj.GetComponent<RectTransform>().sizeDelta + new Vector2(40f, 40f), obj.transform);
        // The highlight is moved beside the shape, under the same parent, and placed last so it
        // draws above its siblings.
        mSelect.transform.SetParent(obj.transform.parent);
        mSelect.transform.SetAsLastSibling();
    }

    IEnumerator TClkShape()
    {
        m_clickok = true;
        SoundManager.Get().PlayShort("按钮0", 1f);
        switch (m_guanka)
        {
            case 0:
                // The highlight's name must contain '='; the part after it is compared. "a2" is
                // right in round 0 and "a0" in round 1.
                mGameStatistics.Add(null != mSelect && mSelect.gameObject.activeSelf && mSelect.gameObject.name.Split('=')[1].Equals("a2"));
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
                    // Hiding the highlight clears the previous pick, so round 1 scores false
                    // unless a new shape is clicked.
                    if (null != mSelect)
                    {
                        mSelect.gameObject.SetActive(false);
                    }
                    yield return new WaitForSeconds(0.5f);
                    title1.transform.localPosition = pos_b1;
                }
                // The round advance, the unlock and the OK reshow come last, after the slide and
                // the half-second wait, so no round-1 pick lands mid-animation.
                m_guanka = 1;
                m_clickok = false;
                mOK.Show();
                break;
            case 1:
                mGameStatistics.Add(null != mSelect && mSelect.gameObject.activeSelf && mSelect.gameObject.name.Split('=')[1].Equals("a0"));
                this.Invoke("NextGame", 1f);
                break;
        }
    }
}

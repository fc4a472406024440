/*
 * Lets the player mark spots on the picture with circles and scores how many distinct things the
 * circles cover. Update places a pooled circle where a click lands on any collider other than a
 * circle, and hides a circle that is clicked. ClkOK locks input, casts a 2D ray at each visible
 * circle and counts each distinct collider name once, padding the score to three answers. NextGame
 * then saves the statistics a second later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using LitJson;
using DG.Tweening;
using UnityEngine.EventSystems;

public class Game3_8 : MonoBehaviour
{
    OKBtnCtl mOK;

    bool m_clickok;

    GameStatistics mGameStatistics = new GameStatistics();

    /// <summary>
    /// Pool of circles; hidden ones are reused before new ones are made.
    /// </summary>
    List<Image> mQuan = new List<Image>();

    // Use this for initialization
    void Start ()
    {
        mGameStatistics.BeginRecordTime();

        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);
    }

    // Update is called once per frame
    void Update()
    {
        if (m_clickok)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            bool anything = false;
            bool has_quan = false;

            // A click that hits nothing is ignored entirely, and a click on a circle hides it
            // instead of placing a new one.
            var hits = CommonTrain.getMouseRayHits();
            foreach (var v in hits)
            {
                anything = true;
                if (v.collider.gameObject.name.Equals("quan"))
                {
                    has_quan = true;
                    v.collider.gameObject.SetActive(false);
                }
            }

            if (anything && !has_quan)
            {
                Image quan = null;

                // There is no break, so the last hidden circle in the list is the one reused.
                for (int i = 0; i < mQuan.Count; i++)
                {
                    if (!mQuan[i].gameObject.activeSelf)
                    {
                        quan = mQuan[i];
                    }
                }

                if (null == quan)
                {
                    quan = UguiMaker.newImage("quan", transform, "public_mathf_test_system",
                        "quan", false, LoadResourcesEnum.Ab);
                    // The collider is sized to the image so that a later click on the circle is
                    // found by the hit test above and hides it.
                    BoxCollider c = quan.gameObject.AddComponent<BoxCollider>();
                    c.size = quan.rectTransform.sizeDelta;
                    mQuan.Add(quan);
                }

                quan.gameObject.SetActive(true);
                quan.transform.localPosition = CommonTrain.getMouseLocalPos(transform);

                SoundManager.Get().PlayShort("select0");
            }
        }
    }

    public bool ClkOK()
    {
        Invoke("NextGame", 1);
        m_clickok = true;

        List<string> result = new List<string>();
        for (int i = 0; i < mQuan.Count; i++)
        {
            if (!mQuan[i].gameObject.activeSelf)
            {
                continue;
            }

            // A zero direction returns every 2D collider at the circle's centre.
            var hits = Physics2D.RaycastAll(mQuan[i].transform.position, Vector2.zero);
            foreach (var v in hits)
            {
                if (!result.Contains(v.collider.gameObject.name))
                {
                    result.Add(v.collider.gameObject.name);
                }
            }
        }

        // Example: circles over two different named objects give two correct entries, and the loop
        // below adds one wrong. Four distinct names give four correct entries and no wrong one.
        for (int i = 0; i < result.Count; i++)
        {
            mGameStatistics.Add(true);
        }

        for (int i = result.Count; i < 3; i++)
        {
            mGameStatistics.Add(false);
        }
        return true;
    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
}

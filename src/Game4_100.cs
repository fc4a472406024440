/*
 * Lets the player ring items and scores the ringed set. Start wires a click handler to every child
 * that carries ItemTempParam. ClkItem creates a ring on the first click and toggles it after that,
 * playing a sound on creation and whenever the ring turns on. ClkOK locks clicks, scores each item
 * and saves after one second.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using LitJson;
using DG.Tweening;
using UnityEngine.EventSystems;

public class Game4_100 : MonoBehaviour
{
    OKBtnCtl mOK;

    bool m_clickok;

    GameStatistics mGameStatistics = new GameStatistics();

    // Use this for initialization
    void Start ()
    {
        mGameStatistics.BeginRecordTime();

        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);

        var temp = gameObject.GetComponentsInChildren<ItemTempParam>();
        for (int i = 0; i < temp.Length; i++)
        {
            var t = temp[i].transform;
            EventTriggerListener.Get(t.gameObject).onClick = ClkItem;
        }
    }

    public bool ClkOK()
    {
        Invoke("NextGame", 1);
        m_clickok = true;

        var temp = gameObject.GetComponentsInChildren<ItemTempParam>();
        for (int i = 0; i < temp.Length; i++)
        {
            var item = temp[i].transform;

            //和图形匹配成功
            if (item.gameObject.name.Contains("x"))
            {
                var select = item.transform.Find("select");
                mGameStatistics.Add(null != select && select.gameObject.activeSelf);
            }
            else
            {
                var select = item.transform.Find("select");
                //判断 没有匹配为正确
                if (null != select && select.gameObject.activeSelf)
                {
                    mGameStatistics.Add(false);
                }
            }
        }

        return true;
    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    void ClkItem(GameObject obj)
    {
        if (m_clickok)
        {
            return;
        }

        var select = obj.transform.Find("select");
        if (null == select)
        {
            var img = UguiMaker.newImage("select", obj.transform, "public_mathf_test_system",
                "quan", false, LoadResourcesEnum.Ab);
            // The ring is made 40 larger than the item's image in each axis.
            img.rectTransform.sizeDelta = new Vector2(40, 40) + obj.GetComponent<Image>().rectTransform.sizeDelta;

            SoundManager.Get().PlayShort("select0");
        }
        else
        {
            // Toggles the existing ring; the sound plays only when it becomes visible.
            select.gameObject.SetActive(!select.gameObject.activeSelf);

            if (select.gameObject.activeSelf)
            {
                SoundManager.Get().PlayShort("select0");
            }
        }
    }
}

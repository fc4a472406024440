/*
 * Multiple-choice shape question. Start takes the eight items of layout 0, reassigns their
 * positions and wires each item's Image for clicks. ClkItem toggles a green frame on the clicked
 * image. ClkOK shows a mask, scores each item by whether its sprite name contains "x", then
 * NextGame saves and moves on two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using LitJson;
using DG.Tweening;
using UnityEngine.EventSystems;

public class Game4_10 : MonoBehaviour
{
    OKBtnCtl mOK;

    /// <summary>
    /// Index of the layout child used; always 0 here.
    /// </summary>
    int m_play;

    Transform mRoot;

    GameStatistics mGameStatistics = new GameStatistics();

    List<RectTransform> mItem = new List<RectTransform>();

    // Use this for initialization
    void Start ()
    {
        mGameStatistics.BeginRecordTime();

        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();

        m_play = 0;
        mRoot = transform.Find(m_play + "");
        mRoot.gameObject.SetActive(true);

        List<Vector2> pos_item = new List<Vector2>();
        for (int i = 0; i < 8; i++)
        {
            var item = mRoot.Find("layout/" + i).GetComponent<RectTransform>();
            mItem.Add(item);
            pos_item.Add(item.anchoredPosition);
        }

        // All positions are collected first and then reassigned by index from the list BreakRank
        // returns, so the items take each other's original spots.
        pos_item = CommonTrain.BreakRank(pos_item);
        for (int i = 0; i < mItem.Count; i++)
        {
            mItem[i].anchoredPosition = pos_item[i];

            var t = mItem[i].Find("Image");
            EventTriggerListener.Get(t.gameObject).onClick = ClkItem;
        }

        mRoot.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);
    }

    public bool ClkOK()
    {
        SetCanClk(false);
        for (int i = 0; i < mItem.Count; i++)
        {
            var img = mItem[i].transform.Find("Image").GetComponent<Image>();
            var select = mItem[i].transform.Find("Image/select");
            Debug.Log(img.sprite.name);
            // Items whose sprite name contains "x" are the targets.
            bool shape_correct = img.sprite.name.Contains("x");

            // Example with three targets: selecting two targets and one other item gives two
            // correct answers and one error, and the unselected target adds another error.
            // Unselected non-targets count nothing.
            if (null != select && select.gameObject.activeSelf)
            {
                mGameStatistics.Add(shape_correct);
            }
            else
            {
                if (shape_correct)
                {
                    mGameStatistics.AddError();
                }
            }
        }

        Invoke("NextGame", 2);
        return true;
    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    /// <summary>
    /// The frame is created on the first click and reused after that. A newly created frame is
    /// treated as unselected, so the toggle below turns it on.
    /// </summary>
    void ClkItem(GameObject obj)
    {
        SoundManager.Get().PlayShort("按钮0");

        Global.Get().PlayBtnClickAnimation(obj.transform);

        var select = obj.transform.Find("select");

        Image img = null;
        bool selected = false;

        if (null == select)
        {
            img = UguiMaker.newImage("select", obj.transform, "public_mathf_test_system",
                "select", false, LoadResourcesEnum.Ab);
            img.type = Image.Type.Sliced;
            img.color = new Color32(0, 255, 184, 255);
            selected = false;
        }
        else
        {
            img = select.GetComponent<Image>();
            selected = img.gameObject.activeSelf;
        }

        //切换选项状态
        if (selected)
        {
            img.gameObject.SetActive(false);
        }
        else
        {
            img.gameObject.SetActive(true);
            img.rectTransform.anchoredPosition = Vector2.zero;
            // Each time it is shown, the frame is re-centred and made 50 larger than the image in
            // each axis.
            img.rectTransform.sizeDelta = obj.GetComponent<Image>().rectTransform.sizeDelta + new Vector2(50, 50);
        }
    }

    /// <summary>
    /// Finds or creates a transparent full-screen image named mask, shown while clicks are off and
    /// hidden when they are on.
    /// </summary>
    public void SetCanClk(bool canClk)
    {
        Image mask = null;
        if (null == transform.Find("mask"))
        {
            mask = UguiMaker.newImage("mask", transform, "public_mathf_test_system", "white", true, LoadResourcesEnum.Ab);
            mask.rectTransform.sizeDelta = new Vector2(CommonTrain.gWidth, CommonTrain.gHeight);
            mask.color = Color.clear;
        }
        else
        {
            mask = transform.Find("mask").GetComponent<Image>();
        }

        mask.gameObject.SetActive(!canClk);
    }
}

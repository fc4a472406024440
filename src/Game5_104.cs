/*
 * Runs a picking exercise over fourteen items s0 to s13. Tapping an item's Image shows its "quan"
 * circle and tapping the circle hides it again, so visibility is the only record of a choice.
 * ClkOK stops further taps, grades the circled set against a fixed list of nine names, and calls
 * NextGame one second later to save and move on.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using System;
using Mono.Data.Sqlite;

public class Game5_104 : MonoBehaviour
{
    GameStatistics mGameStatistics = new GameStatistics();
    OKBtnCtl mOK;

    // Use this for initialization
    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110f, 10f), CommonTrain.gBottomRight + new Vector2(-110f, -180f), ClkOK);
        mOK.Show();

        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1f);

        for (int i = 0; i <= 13; i++)
        {
            Transform yesT = transform.Find("s" + i);
            EventTriggerListener.Get(yesT.Find("Image").gameObject).onClick = ClkYes;
            EventTriggerListener.Get(yesT.Find("quan").gameObject).onClick = ClkNo;
            // Every circle starts hidden, so nothing begins selected.
            yesT.Find("quan").gameObject.SetActive(false);
        }
    }
    bool mIsClickOK = false;
    public bool ClkOK()
    {
        Invoke("NextGame", 1f);
        mIsClickOK = true;
        List<string> correctNames = new List<string>() { "s2", "s3", "s5", "s6", "s7", "s8", "s11", "s12", "s13" };
        List<string> selectNames = new List<string>();
        // Selection is read from circle visibility.
        for (int i = 0; i <= 13; i++)
        {
            if (transform.Find("s" + i + "/quan").gameObject.activeSelf)
            {
                selectNames.Add("s" + i);
            }
        }
        // Each expected item gives a correct if circled and an error if not; an unexpected circled
        // item adds an error, and an unexpected blank one adds nothing. E.g. circling all nine
        // plus s0 records nine correct and one error.
        for (int i = 0; i <= 13; i++)
        {
            string temps = "s" + i;
            if (correctNames.Contains(temps))
            {
                if (selectNames.Contains(temps))
                {
                    mGameStatistics.AddCorrect();
                }
                else
                {
                    mGameStatistics.AddError();
                }
            }
            else
            {
                if (selectNames.Contains(temps))
                {
                    mGameStatistics.AddError();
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
    public void ClkYes(GameObject obj)
    {
        if (mIsClickOK) return;
        // The circle is found through the clicked object's parent, so Image and quan must be
        // siblings under each s node.
        obj.transform.parent.Find("quan").gameObject.SetActive(true);
        SoundManager.Get().PlayShort("进去", 1f);
    }
    public void ClkNo(GameObject obj)
    {
        if (mIsClickOK) return;
        obj.transform.parent.Find("quan").gameObject.SetActive(false);
        SoundManager.Get().PlayShort("进去", 1f);
    }
}

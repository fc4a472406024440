/*
 * Runs two rounds in which the player picks shapes. Clicking any ItemTempParam item shows or hides
 * a "select" frame on it, creating the frame on the first click. On OK, TClkOK collects the names
 * of every item whose frame is active and scores them against the round's answer set. It records
 * one true per correct pick, one false per wrong pick and one false per correct shape left
 * unpicked. Round 0 then clears all frames and slides title1 in, while round 1 ends the game.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Game4_204 : MonoBehaviour
{
    private OKBtnCtl mOK;
    private GameStatistics mGameStatistics = new GameStatistics();
    private int m_guanka;
    private bool m_clickok;

    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, (Vector3)CommonTrain.gBottomRight + new Vector3(-110.0f, 10.0f), (Vector3)CommonTrain.gBottomRight + new Vector3(-110.0f, -180.0f), ClkOK);
        mOK.Show();
        transform.Find("title0").GetComponent<TitleSound>().InvokePlaySound(1.0f);
        foreach(ItemTempParam item in transform.GetComponentsInChildren<ItemTempParam>())
        {
            // Handlers are attached to items in both panels at start, not per round.
            EventTriggerListener.Get(item.gameObject).onClick = ClkShape;
        }
    }

    public bool ClkOK()
    {
        StartCoroutine(TClkOK());
        return true;
    }
    private void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
    private void ClkShape(GameObject obj)
    {
        Image img = obj.GetComponent<Image>();
        // The frame is made lazily as a child named "select". The sound plays only when the frame
        // is created, not when it is toggled.
        Transform s = img.transform.Find("select");
        if (null == s)
        {
            Image select = UguiMaker.newImage("select", img.transform, "public_mathf_test_system", "select", false, LoadResourcesEnum.Ab);
            select.type = Image.Type.Sliced;
            // The frame is 40 units larger than the shape, 20 on each side, and the sliced type
            // keeps its borders from stretching.
            select.rectTransform.sizeDelta = img.rectTransform.sizeDelta + new Vector2(40.0f, 40.0f);
            SoundManager.Get().PlayShort("进去");
        }
        else
        {
            s.gameObject.SetActive(!s.gameObject.activeSelf);
        }
    }

    private IEnumerator TClkOK()
    {
        m_clickok = true;
        // Items from both panels are gathered, and only frames that exist and are active count as
        // picks.
        ItemTempParam[] allItem = transform.GetComponentsInChildren<ItemTempParam>();
        List<string> select_answer = new List<string>();
        for (int i = 0; i < allItem.Length; i++)
        {
            Transform select = allItem[i].transform.Find("select");
            if(null != select && select.gameObject.activeSelf)
            {
                select_answer.Add(allItem[i].gameObject.name);
            }
        }
        int guanka = m_guanka;
        if (0 == guanka)
        {
            List<string> correct = new List<string>();
            correct.Add("a5");
            correct.Add("a8");
            correct.Add("a10");
            correct.Add("a12");
            // For example, picking a5, a8 and a3 in round 0 records true, true, false, and then
            // false twice for the unpicked a10 and a12, five results in all.
            for (int i = 0; i < select_answer.Count; i++)
            {
                if (correct.Contains(select_answer[i]))
                {
                    mGameStatistics.Add(true);
                    // Removing a matched name means a second item with the same name scores false
                    // instead of true.
                    correct.Remove(select_answer[i]);
                }
                else
                {
                    mGameStatistics.Add(false);
                }
            }
            for (int i = 0; i < correct.Count; i++)
            {
                mGameStatistics.Add(false);
            }
            yield return new WaitForSeconds(1.0f);
            transform.Find("title0").DOLocalMoveX(-CommonTrain.gWidth, 1.0f);
            transform.Find("title1").DOLocalMoveX(0, 1.0f);
            yield return new WaitForSeconds(1.0f);
            transform.Find("title1").GetComponent<TitleSound>().InvokePlaySound(1.0f);
            // Every frame is deactivated so that round 0 picks do not count in round 1.
            foreach (ItemTempParam item in allItem)
            {
                Transform select = item.transform.Find("select");
                if (null != select)
                {
                    select.gameObject.SetActive(false);
                }
            }
            m_clickok = false;
            m_guanka = 1;
            mOK.Show();
            yield break;
        }
        else if (1 == guanka)
        {
            List<string> correct = new List<string>();
            correct.Add("a7");
            correct.Add("a9");
            correct.Add("a14");
            for (int i = 0; i < select_answer.Count; i++)
            {
                if (correct.Contains(select_answer[i]))
                {
                    mGameStatistics.Add(true);
                    correct.Remove(select_answer[i]);
                }
                else
                {
                    mGameStatistics.Add(false);
                }
            }
            for (int i = 0; i < correct.Count; i++)
            {
                mGameStatistics.Add(false);
            }
        }
        // Only round 1 gets here; round 0 returns early at its yield break.
        Invoke("NextGame", 1.0f);
    }
}

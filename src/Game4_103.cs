/*
 * Lets the player pick a box by clicking it, and moves the single marker image mSelect onto
 * whichever box was clicked last. OK records one result, true only if the marker is visible and
 * sits in the box named b7, then moves to the next game after one second.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Game4_103 : MonoBehaviour
{

    OKBtnCtl mOK;
    bool m_clickok;
    public UnityEngine.UI.Image mSelect;
    GameStatistics mGameStatistics = new GameStatistics();

    private void Start()
    {
        mGameStatistics.BeginRecordTime();

        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();

        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);

        foreach (UnityEngine.UI.Image img in transform.Find("layout").GetComponentsInChildren<UnityEngine.UI.Image>())
        {
            // Every Image under layout, at any depth, gets the same click handler.
            EventTriggerListener.Get(img.gameObject).onClick = ClkHezi;
        }
    }

    public bool ClkOK()
    {
        Invoke("NextGame", 1);
        m_clickok = true;
        mGameStatistics.Add(mSelect.gameObject.activeSelf && mSelect.transform.parent.gameObject.name.Equals("b7"));
        return true;
    }

    private void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    public void ClkHezi(GameObject obj)
    {
        if(m_clickok)
        {
            return;
        }
        mSelect.gameObject.SetActive(true);
        mSelect.transform.SetParent(obj.transform);
        mSelect.transform.localPosition = new Vector3(0, 5, 0);
        // The marker scales with the box: a 200x100 box gives 200*0.6+40 = 160 by 100*0.6+40 =
        // 100.
        mSelect.rectTransform.sizeDelta = obj.GetComponent<Image>().rectTransform.sizeDelta * 0.6f + new Vector2(40, 40);
        SoundManager.Get().PlayShort("inputnumclick");
    }

}

/*
 * Scores a single choice between two targets, right0 and right1. Clicking one puts the highlight
 * on it. OK records whether it was right0, then starts the next game a second later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine.EventSystems;

public class Game3_204 : MonoBehaviour
{
    OKBtnCtl mOK;
    bool m_clickok = false;
    Image mSelect;

    GameStatistics mGameStatistics = new GameStatistics();

    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110f, 10f), CommonTrain.gBottomRight + new Vector2(-110f, -180f), ClkOK);
        mOK.Show();
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1f);
        EventTriggerListener.Get(transform.Find("right0").gameObject).onClick = Clk;
        EventTriggerListener.Get(transform.Find("right1").gameObject).onClick = Clk;
    }

    public bool ClkOK()
    {
        this.Invoke("NextGame", 1f);
        m_clickok = true;
        // Judged by the highlight's parent name, so the highlight must end up under the clicked
        // target. With no click, mSelect stays null and the answer scores false.
        mGameStatistics.Add(null != mSelect && mSelect.gameObject.activeSelf && mSelect.transform.parent.name.Equals("right0"));
        return true;
    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    public void Clk(GameObject obj)
    {
        if (m_clickok)
        {
            return;
        }
        // Ignored once OK is pressed. The +40 adds a 20-unit margin on each side.
        CommonTrain.SetSelectImage(ref mSelect, obj.GetComponent<RectTransform>().sizeDelta + new Vector2(40f, 40f), obj.transform);
    }
}

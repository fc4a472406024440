/*
 * The same single-choice flow as the other option screens. ClkSelect highlights one option, clears
 * the previous one, records its name and plays a sound. OK scores true only when the chosen
 * option's name is "1", then moves on after one second.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Game5_300 : MonoBehaviour
{
    OKBtnCtl mOK;
    Transform mSelect;

    bool m_clickok = false;

    GameStatistics mGameStatistics = new GameStatistics();

    string select = string.Empty;

    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);
    }

    public bool ClkOK()
    {
        Invoke("NextGame", 1);

        m_clickok = true;

        // With no choice made, select stays empty and the result is false.
        mGameStatistics.Add(select.Equals("1"));

        return true;
    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    public void ClkSelect(Transform select_parent)
    {
        if (m_clickok) return;
        // Clearing the old highlight before setting the new one keeps exactly one option lit.
        if (null != mSelect) mSelect.Find("select").GetComponent<Image>().color = Color.clear;
        mSelect = select_parent;
        Transform select = mSelect.Find("select");
        select.GetComponent<Image>().color = Color.white;
        select.localScale = 1.2f * Vector3.one;
        select.DOScale(Vector3.one, 0.2f);
        // The option's GameObject name is the answer that ClkOK compares.
        this.select = select_parent.gameObject.name;
        SoundManager.Get().PlayShort("进去");
    }
}

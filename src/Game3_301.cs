/*
 * Multiple-choice round where the player toggles a circle on each answer card, and OK scores the
 * selection. Start hooks every child carrying ItemTempParam to ClkItem, which flips that card's
 * "quan" child. ClkOK then locks input, scores, and schedules NextGame one second later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.IO;

//选动物哪几个生活在陆地上
public class Game3_301 : MonoBehaviour
{
    OKBtnCtl mOK;
    bool m_clickok;
    GameStatistics mGameStatistics = new GameStatistics();
    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);
        foreach (ItemTempParam item in gameObject.GetComponentsInChildren<ItemTempParam>())
        {
            EventTriggerListener.Get(item.gameObject).onClick = ClkItem;
        }
    }
    public bool ClkOK()
    {
        Invoke("NextGame", 1);
        m_clickok = true;

        // Each of these cards adds one entry, which is true only if the card is circled.
        string[] rights = new string[]
        {
            "a1","b0","c0",
        };
        foreach (string str in rights)
        {
            mGameStatistics.Add(transform.Find("bg/" + str + "/quan").gameObject.activeSelf);
        }

        // Wrong cards add false only when circled: circling a1, b0 and a0 records true, true and
        // false for the right cards, then one more false for a0.
        string[] wrongs = new string[]
        {
            "a0","b1","c1"
        };
        foreach (string str in wrongs)
        {
            if (transform.Find("bg/" + str + "/quan").gameObject.activeSelf)
            {
                mGameStatistics.Add(false);
            }
        }
        return true;
    }

    public void ClkItem(GameObject obj)
    {
        // Once OK is pressed, no card can be toggled.
        if (m_clickok)return;
        Transform tra = obj.transform.Find("quan");
        tra.gameObject.SetActive(!tra.gameObject.activeSelf);
        SoundManager.Get().PlayShort("进去");
    }
    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
}

/*
 * Scores one tap on a picture. Each Button under "bg" drops a marker at the mouse position. OK
 * hit-tests the marker's position to find the button beneath it, and only the button named "2"
 * counts as correct. The next game starts a second later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine.Events;

public class Game3_203 : MonoBehaviour
{
    OKBtnCtl mOK;
    bool m_clickok = false;
    public Image mSelect;

    GameStatistics mGameStatistics = new GameStatistics();

    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110f, 10f), CommonTrain.gBottomRight + new Vector2(-110f, -180f), ClkOK);
        mOK.Show();
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1f);
        foreach (Button child in transform.Find("bg").GetComponentsInChildren<Button>())
        {
            child.onClick.AddListener(Clk);
            // Each button also gets a BoxCollider matching its image size.
            child.gameObject.AddComponent<BoxCollider>().size = child.image.rectTransform.sizeDelta;
        }
    }

    public bool ClkOK()
    {
        this.Invoke("NextGame", 1f);
        m_clickok = true;
        bool isok = false;
        if (mSelect.gameObject.activeSelf)
        {
            Button btn;
            // The marker is not parented to a button, so the answer comes from where the marker
            // lies. A miss leaves btn null and scores false.
            CommonTrain.getHitObj(mSelect.transform.position, out btn);
            if (null != btn && btn.gameObject.name.Equals("2"))
            {
                isok = true;
            }
        }
        mGameStatistics.Add(isok);
        return true;
    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    void Clk()
    {
        if (m_clickok)
        {
            return;
        }

        mSelect.gameObject.SetActive(true);
        mSelect.transform.localPosition = CommonTrain.getMouseLocalPos(transform);
        

        SoundManager.Get().PlayShort("effect2", 1f);
    }
}

/*
 * Scores a single pick among animals. ClickAnimal takes the clicked Image and moves the highlight
 * onto it. OK records whether the highlight's parent is named "true" and starts the next game a
 * second later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine.Events;

public class Game3_202 : MonoBehaviour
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
        transform.Find("bg/2").gameObject.SetActive(true);
    }

    public bool ClkOK()
    {
        this.Invoke("NextGame", 1f);
        m_clickok = true;
        // mSelect is not null-checked here or in ClickAnimal, so it must be assigned before the
        // scene runs. A hidden highlight counts as wrong.
        mGameStatistics.Add(mSelect.gameObject.activeSelf && mSelect.transform.parent.gameObject.name.Equals("true"));
        return true;
    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    public void ClickAnimal(Image img)
    {
        if (m_clickok)
        {
            return;
        }

        mSelect.gameObject.SetActive(true);
        mSelect.transform.SetParent(img.transform);
        mSelect.transform.localPosition = Vector3.zero;
        // The highlight is 40 units wider and taller than the animal, which gives a 20-unit border
        // on each side when centred.
        mSelect.GetComponent<RectTransform>().sizeDelta = img.GetComponent<RectTransform>().sizeDelta + new Vector2(40f, 40f);

        SoundManager.Get().PlayShort("inputnumclick", 1f);
    }
}

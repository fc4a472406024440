/*
 * Runs a one-question matching round: a random figure is shown, the player highlights one of three
 * hats, and the OK button confirms the choice. The answer is scored once on OK. A second later the
 * elapsed time and score are saved and the next game starts.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using LitJson;
using UnityEngine.EventSystems;
using Mono.Data.Sqlite;

public class Game3_2 : MonoBehaviour
{
    private OKBtnCtl mOK;
    private bool m_clickok = false;
    private Image mSelect;
    private Image mImgRen;
    GameStatistics mGameStatistics = new GameStatistics();
    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110f, 10f), CommonTrain.gBottomRight + new Vector2(-110f, -180f), ClkOK);
        mOK.Show();
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1f);


        mImgRen = this.transform.Find("ren").GetComponent<Image>();
        // Range(0, 1000) % 3 gives 0, 1 or 2, so the figure is renamed ren0, ren1 or ren2. That
        // name also picks the sprite and, in ClkOK, the expected hat.
        mImgRen.gameObject.name = "ren" + UnityEngine.Random.Range(0, 1000) % 3;//图片名字
        mImgRen.sprite = ResAb.LoadSprite("3-2_sprite", mImgRen.gameObject.name);
        mImgRen.SetNativeSize();

        for (int i = 0; i < 3; i++)
        {
            EventTriggerListener.Get(transform.Find("layout_hat/hat" + i).gameObject).onClick = ClkHat;
        }
    }

    public void ClkHat(GameObject obj)
    {
        if (m_clickok)
        {
            return;
        }
        CommonTrain.SetSelectImage(ref mSelect, obj.GetComponent<RectTransform>().sizeDelta + new Vector2(40f, 40f), obj.transform);
    }

    public bool ClkOK()
    {
        this.Invoke("NextGame", 1f);
        m_clickok = true;
        // Correct only if a highlight exists, is visible and sits under the hat whose name matches
        // the figure's name, so ren1 needs hat1.
        mGameStatistics.Add(null != mSelect && mSelect.gameObject.activeSelf && mSelect.transform.parent.name.Equals(mImgRen.gameObject.name.Replace("ren", "hat")));
        return true;
    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
}

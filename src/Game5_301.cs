/*
 * Two questions in a row on the same "layout" items. Clicking an item selects it and drops the
 * earlier selection. The first OK scores whether item "2" is selected, swaps title0 out for
 * title1, clears the selection and re-opens input after a second. The second OK scores whether
 * item "1" is selected and then moves on. guanka holds which question is active and starts at 0.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game5_301 : MonoBehaviour
{
    OKBtnCtl mOK;
    Transform mClkTran;
    int guanka;
    bool m_clickok = false;
    GameStatistics mGameStatistics = new GameStatistics();

    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();
        transform.Find("title0").GetComponent<TitleSound>().InvokePlaySound(1);
        ItemTempParam[] items = transform.Find("layout").GetComponentsInChildren<ItemTempParam>();
        // The items go through PossBreak before handlers are attached; every item gets ClkItem
        // either way.
        CommonTrain.PossBreak(items);
        for (int i = 0; i < items.Length; i++)
        {
            EventTriggerListener.Get(items[i].gameObject).onClick = ClkItem;
        }
    }

    public bool ClkOK()
    {
        StartCoroutine(TClkOK());
        return true;
    }

    IEnumerator TClkOK()
    {
        // Input stays blocked for the whole transition; only the first-question branch turns it
        // back on.
        m_clickok = true;
        SoundManager.Get().StopTip();
        switch (guanka)
        {
            case 0:
                Transform select0 = transform.Find("layout/2/select");
                // The overlay child is only created on a first click, so an item never clicked has
                // no "select" child and scores false.
                mGameStatistics.Add(null != select0 && select0.gameObject.activeSelf);
                // Both titles slide over one second, matching the one-second wait below, before
                // the second question accepts clicks.
                transform.Find("title0").GetComponent<TitleSound>().transform.DOLocalMoveX(-CommonTrain.gWidth, 1);
                transform.Find("title1").GetComponent<TitleSound>().transform.DOLocalMoveX(0, 1);
                transform.Find("title1").GetComponent<TitleSound>().InvokePlaySound(1);
                // Hiding the first answer's overlay means the second question starts with nothing
                // selected.
                if (null != mClkTran) { mClkTran.transform.Find("select").gameObject.SetActive(false); }
                mClkTran = null;
                yield return new WaitForSeconds(1);
                m_clickok = false;
                mOK.Show();
                // guanka only advances here, so every later OK scores the second question.
                guanka = 1;
                break;
            case 1:
                Transform select1 = transform.Find("layout/1/select");
                mGameStatistics.Add(null != select1 && select1.gameObject.activeSelf);
                Invoke("NextGame", 1);
                break;
        }
      }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    public void ClkItem(GameObject obj)
    {
        if (m_clickok) return;
        // Clicking the already selected item hides its overlay here, and then the toggle below
        // turns it back on, so it stays selected.
        if (null != mClkTran) { mClkTran.transform.Find("select").gameObject.SetActive(false); }
        mClkTran = obj.transform;
        Transform select = obj.transform.Find("select");
        if (null == select)
        {
            Image image = UguiMaker.newImage("select", obj.transform, "public_mathf_test_system", "select", true);
            image.type = Image.Type.Sliced;
            image.rectTransform.sizeDelta = new Vector2(40, 40) + obj.GetComponent<Image>().rectTransform.sizeDelta;
            // Turning off raycastTarget stops the overlay from catching clicks meant for its item.
            image.raycastTarget = false;
            select = image.transform;
        }
        else
        {
            select.gameObject.SetActive(!select.gameObject.activeSelf);
        }
        // The pop animation plays only when the overlay ends up visible.
        if (select.gameObject.activeSelf)
        {
            select.transform.localScale = 1.1f * Vector3.one;
            select.transform.DOScale(Vector3.one, 0.2f);
        }
        SoundManager.Get().PlayShort("进去");
    }
}

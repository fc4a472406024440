/*
 * Runs a two-stage question over a row of seven sprites and scores one answer per stage. Start
 * lays the sprites out in a centred row, puts a marker over the first one and opens the number
 * pad. InputFlush writes each picked digit into the input text for the current m_guanka and shows
 * OK. ClkOK checks stage 0 against "6" and starts TStartGuanka1, which after a second advances
 * m_guanka, swaps and re-centres the sprites and reopens the pad. It checks stage 1 against "2"
 * and calls NextGame a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Game5_106 : MonoBehaviour
{
    OKBtnCtl mOK;
    InputPlane mPlane;

    Image mSanjiaoxing;
    GameStatistics mGameStatistics = new GameStatistics();
    List<ItemTempParam> mAnimals = new List<ItemTempParam>();
    bool m_clickok;

    int m_guanka;

    // Use this for initialization
    void Start( )
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), () => {
            return ClkOK();
        });
        transform.Find("title0").GetComponent<TitleSound>().InvokePlaySound(1);
        // 生成动物
        List<string> strs = new List<string>() { "b2", "b6", "b5", "b4", "b0", "b3", "b1" };
        float width = 0;
        float space = 10;
        for (int i = 0;i < 7; i++)
        {
            string str = strs[i];
            ItemTempParam param = UguiMaker.newGameObject(str, transform).AddComponent<ItemTempParam>();
            Image img = UguiMaker.newImage("imgMain", param.transform, "5-106_sprite", str, true);
            // The bottom-centre pivot makes the y of -250 set below a shared baseline, so sprites
            // of different heights stand on one line.
            img.rectTransform.pivot = new Vector2(0.5f, 0);
            img.rectTransform.anchoredPosition = Vector2.zero;
            param.tempStr1 = str;
            param.tempImage0 = img;
            width += img.rectTransform.sizeDelta.x;
            mAnimals.Add(param);
        }

        // Starts x at minus half the full row width. For example, if the seven widths summed to
        // 700, the row spans 700 + 6 * 10 = 760 and starts at -380; a first sprite 100 wide is
        // centred at -330 and the next one starts at -270.
        width = (width + space * (mAnimals.Count - 1)) * -0.5f;
        for (int i = 0; i < mAnimals.Count; i++)
        {
            mAnimals[i].transform.localPosition = new Vector3(width + mAnimals[i].tempImage0.rectTransform.sizeDelta.x * 0.5f, -250, 0);
            width += space + mAnimals[i].tempImage0.rectTransform.sizeDelta.x;
        }

        mSanjiaoxing = UguiMaker.newImage("sanjiaoxing", transform, "public_mathf_test_system", "sanjiaoxing", true);
        // Because of the bottom pivot, the marker sits 80 units above the top edge of the first
        // sprite.
        mSanjiaoxing.transform.localPosition = new Vector3(mAnimals[0].transform.localPosition.x, mAnimals[0].transform.localPosition.y + mAnimals[0].tempImage0.rectTransform.sizeDelta.y + 80, 0);
        mSanjiaoxing.transform.localScale = 0.7f * Vector3.one;

        mPlane = InputPlane.Create(transform, 1, 7, InputFlush, null, SideEnum.down);
        mPlane.Show();
        mPlane.canHide = false;
    }

    public bool ClkOK()
    {
        switch (m_guanka)
        {
            case 0:
                mPlane.Hide();
                // The match is on the exact string, so empty input counts as wrong.
                mGameStatistics.Add(transform.Find("title0/input").GetComponent<Text>().text.Equals("6"));
                StartCoroutine(TStartGuanka1());
                break;
            case 1:
                mPlane.Hide();
                mGameStatistics.Add(transform.Find("title1/input").GetComponent<Text>().text.Equals("2"));
                Invoke("NextGame", 1);
                break;
        }
        return true;
    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    public void InputFlush(int num)
    {
        // As the last sibling, OK draws above the pad.
        mOK.transform.SetAsLastSibling();
        if (m_guanka == 0)
        {
            transform.Find("title0/input").GetComponent<Text>().text = num.ToString();
            mOK.Show();
        }
        else
        {
            transform.Find("title1/input").GetComponent<Text>().text = num.ToString();
            mOK.Show();
        }
    }

    IEnumerator TStartGuanka1()
    {
        yield return new WaitForSeconds(1);
        m_guanka = 1;
        transform.Find("title0").DOLocalMoveX(-CommonTrain.gWidth, 0.8f);
        transform.Find("title1").DOLocalMoveX(0, 0.8f);
        Destroy(mSanjiaoxing.gameObject);
        float posx = 0;
        float space = 10;
        for (int i = 0; i < mAnimals.Count; i++)
        {
            // Replacing 'b' with 'c' loads each sprite's counterpart, e.g. "b2" becomes "c2".
            mAnimals[i].tempImage0.sprite = ResAb.LoadSprite("5-106_sprite", mAnimals[i].tempStr1.Replace('b', 'c'));
            // The native size must be set before the width is read below, because the new sprites
            // can differ in size.
            mAnimals[i].tempImage0.SetNativeSize();
            // A negative x scale mirrors the sprite, and the centred pivot keeps it in place.
            mAnimals[i].transform.localScale = new Vector3(-1, 1, 1);
            posx += mAnimals[i].tempImage0.rectTransform.sizeDelta.x;
        }

        posx = (posx + space * (mAnimals.Count - 1)) * -0.5f;
        for (int i = 0; i < mAnimals.Count; i++)
        {
            // Uses the same centring as Start, but tweened and on x only, so the baseline is kept.
            mAnimals[i].transform.DOLocalMoveX(posx + mAnimals[i].tempImage0.rectTransform.sizeDelta.x * 0.5f, 0.5f);
            posx += space + mAnimals[i].tempImage0.rectTransform.sizeDelta.x;
        }
        yield return new WaitForSeconds(1);
        mPlane.Show();
        mOK.Show();
    }
}

/*
 * Fills two blanks in a pattern of six colour wheels. Start builds six wheels of six sprites, each
 * with a numbered tag, and blanks one slot on wheel 2 and one on wheel 4, keeping those slots as
 * mInput0 and mInput1. Tapping a blank opens a shared palette below its wheel. Picking a palette
 * entry copies that sprite into the selected blank and closes the palette. ClkOK records one
 * result per blank and calls NextGame a second later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Game5_108 : MonoBehaviour
{
    OKBtnCtl mOK;
    GameStatistics mGameStatistics = new GameStatistics();
    List<ItemTempParam> mItems = new List<ItemTempParam>();
    Image mInput0;
    Image mInput1;
    Image mInputSelect;
    Image mColorBg;
    Image mColorMask;
    bool m_clickok;

    // Use this for initialization
    void Start( )
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), () => {
            return ClkOK();
        });

        mOK.Show();
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);
        List<Vector3> poss = CommonTrain.PosSort(1300, 3, 650, 2);
        List<int> rands = CommonTrain.GetMutexValue(0, 5, 2);
        for (int i = 0; i < 6; i++)
        {
            ItemTempParam param = UguiMaker.newGameObject("" + i, transform).AddComponent<ItemTempParam>();
            Image imgMain = UguiMaker.newImage("imgMain", param.transform, "5-108_sprite", "abg", true);
            param.tempImage0 = imgMain;

            param.transform.localPosition = poss[i] + new Vector3(0, -80, 0);

            for (int j = 0; j < 6; j++)
            {
                // Each wheel's sequence is one step behind the previous one. Slot 0 holds "a5" on
                // wheel 0, "a4" on wheel 1 and "a3" on wheel 2, wrapping through 6.
                string str0 = "a" + ((5 - i + j) % 6);
                Image img = UguiMaker.newImage(str0, imgMain.transform, "5-108_sprite", str0, true);
                // Places slot j on a circle of radius 130, starting at the top and moving
                // clockwise 60 degrees per step: j = 0 lands at (0, 130), j = 1 at about (113,
                // 65).
                img.transform.localPosition = new Vector3(Mathf.Sin(Mathf.PI / 3.0f * j) * 130, Mathf.Cos(Mathf.PI / 3.0f * j) * 130, 0);
                if (i == 2 && j == rands[0])
                {
                    Image img1 = UguiMaker.newImage("quan", imgMain.transform, "5-108_sprite", "xuxian", true);
                    img1.rectTransform.anchoredPosition = img.rectTransform.anchoredPosition;
                    img1.rectTransform.sizeDelta = new Vector2(140, 140);
                    // The outline ignores clicks, so taps reach the blank slot.
                    img1.raycastTarget = false;
                    img1.color = new Color32(0x00, 0x99, 0xff, 0xff);
                    img1.rectTransform.sizeDelta = new Vector2(150, 140);
                    // As the first sibling, the outline draws behind the wheel's sprites.
                    img1.transform.SetAsFirstSibling();

                    // The blank keeps the expected sprite's name as its object name, and ClkOK
                    // compares against that name.
                    mInput0 = img;
                    EventTriggerListener.Get(mInput0.gameObject).onClick = ClkInput0;

                    // The cleared colour hides the expected sprite. Its alpha of 0 is also how
                    // ClkOK tells that a blank is unfilled.
                    img.color = Color.clear;
                }

                if (i == 4 && j == rands[1])
                {
                    Image img1 = UguiMaker.newImage("quan", imgMain.transform, "5-108_sprite", "xuxian", true);
                    img1.rectTransform.anchoredPosition = img.rectTransform.anchoredPosition;
                    img1.rectTransform.sizeDelta = new Vector2(140, 140);
                    img1.raycastTarget = false;
                    img1.color = new Color32(0x00, 0x99, 0xff, 0xff);
                    img1.rectTransform.sizeDelta = new Vector2(150, 140);
                    img1.transform.SetAsFirstSibling();

                    mInput1 = img;
                    EventTriggerListener.Get(mInput1.gameObject).onClick = ClkInput1;

                    img.color = Color.clear;
                }
            }

            // Adds a numbered tag, 1 to 6, under each wheel.
            Image numBg = UguiMaker.newImage("imgnum", param.transform, "5-108_sprite", "numbg", true);
            Text numText = UguiMaker.newText("text", numBg.transform);
            numText.fontSize = 80;
            numText.raycastTarget = false;
            numText.rectTransform.sizeDelta = new Vector2(120, 120);
            numText.rectTransform.anchoredPosition = new Vector2(0, -5);
            numText.color = Color.white;
            numText.alignment = TextAnchor.MiddleCenter;
            numText.text = (i + 1).ToString();
            numBg.rectTransform.sizeDelta = new Vector2(100, 100);
            numBg.rectTransform.anchoredPosition = new Vector2(0, -263);

            mItems.Add(param);
        }
    }

    public bool ClkOK()
    {
        Invoke("NextGame", 1);
        m_clickok = true;
        // A blank is correct when the chosen sprite's name contains the slot's name, e.g. slot
        // "a3" filled from palette entry "a3", and a choice has made it visible.
        mGameStatistics.Add(mInput0.sprite.name.Contains(mInput0.gameObject.name) && mInput0.color.a > 0.5f);
        mGameStatistics.Add(mInput1.sprite.name.Contains(mInput1.gameObject.name) && mInput1.color.a > 0.5f);
        return true;
    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    public void ClkInput0(GameObject obj)
    {
		if(m_clickok)
		{
			return;
		}
        mInputSelect = mInput0;
        // The tapped slot's grandparent is the wheel root, so the palette opens 280 units below
        // that wheel.
        ShowSelectColor(obj.transform.parent.parent.localPosition + new Vector3(0, -280, 0));
        SoundManager.Get().PlayShort("inputnumclick", 1f);
    }

    public void ClkInput1(GameObject obj)
    {
        if (m_clickok)
        {
            return;
        }
        mInputSelect = mInput1;
        ShowSelectColor(obj.transform.parent.parent.localPosition + new Vector3(0, -280, 0));
        SoundManager.Get().PlayShort("inputnumclick", 1f);
    }

    public void ClkColorPlane(GameObject obj)
    {
        // Palette entries are named "a0" to "a5", so the tapped entry's name is also the sprite to
        // load.
        mInputSelect.sprite = ResAb.LoadSprite("5-108_sprite", obj.name);
        // White restores full alpha, which ClkOK needs to count the blank as filled.
        mInputSelect.color = Color.white;
        mInputSelect.SetNativeSize();
        HideSelectColor(null);
        SoundManager.Get().PlayShort("进去", 1f);
    }

    // 显示对应颜色
    public void ShowSelectColor(Vector3 pos)
    {
        // The palette is built on first use; later calls only reactivate and move it.
        if (null == mColorMask)
        {
            mColorMask = UguiMaker.newImage("mColorMask", transform, "public_mathf_test_system", "white", true);
            mColorMask.color = Color.clear;
            // The transparent full-screen mask catches taps outside the palette and closes it
            // through HideSelectColor.
            mColorMask.rectTransform.sizeDelta = new Vector2(2732, 1536);
            EventTriggerListener.Get(mColorMask.gameObject).onClick = HideSelectColor;
            mColorBg = UguiMaker.newImage("mColorBg", mColorMask.transform, "public_mathf_test_system", "bg_frame", true);
            mColorBg.type = Image.Type.Sliced;
            mColorBg.rectTransform.sizeDelta = new Vector2(660, 150);

            // Spreads the six entries across the frame width, less 50 units of margin.
            List<Vector3> poss = CommonTrain.PosSortByWidth(mColorBg.rectTransform.sizeDelta.x - 50, 6, 0);
            for(int i = 0; i < 6; i ++)
            {
                string str0 = "a" + i;
                Image img = UguiMaker.newImage(str0, mColorBg.transform, "5-108_sprite", str0, true);
                img.rectTransform.anchoredPosition3D = poss[i];
                EventTriggerListener.Get(img.gameObject).onClick = ClkColorPlane;
            }
        }
        mColorMask.gameObject.SetActive(true);
        mColorBg.transform.localPosition = pos;
    }

    public void HideSelectColor(GameObject obj)
    {
        mColorMask.gameObject.SetActive(false);
    }
}

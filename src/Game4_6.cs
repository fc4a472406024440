/*
 * Runs a three-step quiz scored on the OK button. In the first step the player picks one of seven
 * animal images laid out in a row. In the next two the player enters a number into two prompts in
 * turn. ClkOK branches on m_playIndex (0, 1, 2). Step 0 hides the input plane and starts TStart2,
 * which slides in the first prompt, waits while m_playIndex stays 1, then slides in the second
 * prompt. FlshPlane writes each number from the input plane into mTextInput, which TStart2 points
 * at the current prompt's input text. After step 2 the score is saved and the next game loads two
 * seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public class Game4_6 : MonoBehaviour 
{
    GameStatistics mGameStatistics = new GameStatistics();
    OKBtnCtl mOK;
    InputPlane mPlane;
    Text mTextInput;
    Image mSelectImg;
    /// <summary>
    /// Current step: 0 is the animal pick, 1 the first prompt, 2 the second prompt. ClkOK advances
    /// it and TStart2 polls it.
    /// </summary>
    int m_playIndex = 0;
    /// <summary>
    /// Animal images in left-to-right screen order. ClkOK and TSanjiaoxing pick animals by their
    /// position counted from the end.
    /// </summary>
    List<Image> mAnimals = new List<Image>();

    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();

        mPlane = InputPlane.Create(transform, 0, 7, FlshPlane, null, SideEnum.down);
        mPlane.canHide = false;

        transform.Find("title0").GetComponent<TitleSound>().InvokePlaySound();

        // Sprite names in display order. With seven entries, Count-5 is index 2 (sprite "3") and
        // Count-2 is index 5 (sprite "6").
        List<int> order = new List<int>(){ 4, 5, 3, 2, 0, 6, 1 };
        float x = 0;
        for(int i=0; i<order.Count; i++)
        {
            Image item = UguiMaker.newImage(order[i].ToString(), transform, "4-6_sprite", order[i].ToString(), true);
            // A bottom pivot puts every animal on the same baseline at y = -370, whatever its
            // height.
            item.rectTransform.pivot = new Vector2(0.5f, 0);
            EventTriggerListener.Get(item.gameObject).onClick = ClickAnimal;
            mAnimals.Add(item);
            // x ends as the total width of all sprites.
            x += item.rectTransform.sizeDelta.x;
        }
        // The gap is the free width shared over Count+1 slots, capped at 50. For example, gWidth
        // 1280 and total width 1000 give min(50, 280/8) = 35. If the sprites are wider than the
        // screen, the gap goes negative and they overlap.
        float space = Mathf.Min(50, (CommonTrain.gWidth - x) / (1 + mAnimals.Count));
        // Left edge of the row, so the widths plus Count-1 gaps are centred on x = 0.
        float start = -0.5f * (x + space * (mAnimals.Count - 1));
        for(int i=0; i<mAnimals.Count; i++)
        {
            // With pivot x at 0.5, the centre sits half a width past the running left edge, which
            // then advances by width plus gap.
            mAnimals[i].rectTransform.anchoredPosition = new Vector2( start + mAnimals[i].rectTransform.sizeDelta.x * 0.5f, -370);
            start += mAnimals[i].rectTransform.sizeDelta.x + space;
        }
        Debug.Log(space);
    }

    public bool ClkOK()
    {
        // Blocks clicks under this object while a step is handled. TStart2 turns them back on for
        // the next prompt.
        UguiTool.SetCanClk(false, transform);
        switch (m_playIndex)
        {
            case 0:
                // Locks the animal row so the choice cannot change after submitting.
                for(int j=0; j< mAnimals.Count; j++)
                {
                    mAnimals[j].raycastTarget = false;
                }

                // Submitting with no animal selected counts as an error.
                bool ok = false;
                if(null != mSelectImg)
                {
                    mSelectImg.gameObject.SetActive(false);
                    // The selection frame is parented to the clicked animal, so its parent
                    // identifies the choice. Count-5 is index 2 of the seven, the fifth counting
                    // from the right.
                    if(mSelectImg.transform.parent == mAnimals[mAnimals.Count-5].transform ) //第五个是要找的image
                    {
                        mGameStatistics.AddCorrect();
                        ok = true;
                    }
                }
                if(!ok)
                {
                    mGameStatistics.AddError();
                }
                m_playIndex = 1;
                mPlane.Hide();
                StartCoroutine(TStart2());
                break;
            case 1:
                // Step 1 checks the first prompt's text against "1". Clicks stay blocked until
                // TStart2 finishes bringing in the second prompt.
                if(transform.Find("title1-0/input").GetComponent<Text>().text.Equals("1"))
                {
                    mGameStatistics.AddCorrect();
                }
                else
                {
                    mGameStatistics.AddError();
                }
                // Moving to 2 releases the wait loop in TStart2.
                m_playIndex = 2;
                break;
            case 2:
                if(transform.Find("title1-1/input").GetComponent<Text>().text.Equals("5"))
                {
                    mGameStatistics.AddCorrect();
                }
                else
                {
                    mGameStatistics.AddError();
                }
                mGameStatistics.StopRecordTime();
                mGameStatistics.SaveScore();
                mPlane.Hide();
                // NextGame is called by name after a 2-second delay.
                Invoke("NextGame", 2);
                break;
        }
        return true;
    }
    void NextGame()
    {
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    /// <summary>
    /// The frame is made once, on the first click, and then moved to whichever animal is clicked.
    /// It is centred on that animal and is 50 px larger in each dimension, a 25 px margin on every
    /// side.
    /// </summary>
    public void ClickAnimal(GameObject obj )
    {
        if(null == mSelectImg)
        {
            mSelectImg = UguiMaker.newImage("select", obj.transform, "public_mathf_test_system", "select", false);
            mSelectImg.type = Image.Type.Sliced;
            mSelectImg.color = new Color32(0, 255, 184, 255);
        }
        mSelectImg.transform.SetParent(obj.transform);
        mSelectImg.rectTransform.anchoredPosition = new Vector2(0, 0);
        mSelectImg.rectTransform.sizeDelta = obj.GetComponent<Image>().rectTransform.sizeDelta + new Vector2(50, 50);
        SoundManager.Get().PlayShort("按钮0");

        Global.Get().PlayBtnClickAnimation( mSelectImg.transform );
    }

    /// <summary>
    /// Input is ignored until TStart2 assigns mTextInput. Each number replaces the text rather than
    /// appending to it.
    /// </summary>
    void FlshPlane(int num)
    {
        if(null == mTextInput)
        {
            return;
        }
        mTextInput.text = num.ToString();
    }

    IEnumerator TStart2()
    {
        yield return new WaitForSeconds(1);

        // Each slide takes one second, matching the one-second waits around it.
        transform.Find("title0").DOLocalMoveX(-CommonTrain.gWidth, 1);
        transform.Find("title1-0").DOLocalMoveX(0, 1);
        transform.Find("title1-0").GetComponent<TitleSound>().InvokePlaySound();
        yield return new WaitForSeconds(1);

        // Starts the endless bouncing marker alongside the prompts.
        StartCoroutine(TSanjiaoxing());

        m_playIndex = 1;
        mOK.Show();
        mPlane.Show();
        // Points FlshPlane at the first prompt's input text.
        mTextInput = transform.Find("title1-0/input").GetComponent<Text>();
        // Keeps the OK button drawn above the newly shown plane.
        mOK.transform.SetAsLastSibling();
        UguiTool.SetCanClk(true, transform);
        // Polls once per frame until ClkOK moves the quiz to step 2.
        while(m_playIndex == 1)
        {
            yield return 1;
        }

        yield return new WaitForSeconds(1);
        transform.Find("title1-0").DOLocalMoveX(-CommonTrain.gWidth, 1);
        transform.Find("title1-1").DOLocalMoveX(0, 1);
        transform.Find("title1-1").GetComponent<TitleSound>().InvokePlaySound();
        // Redirects input to the second prompt before the plane reopens.
        mTextInput = transform.Find("title1-1/input").GetComponent<Text>();
        mPlane.Show();
        mOK.Show();
        mOK.transform.SetAsLastSibling();

        yield return new WaitForSeconds(1);
        // Clicks reopen one second after the second prompt appears, so a press during the slide is
        // ignored.
        UguiTool.SetCanClk(true, transform);
    }

    /// <summary>
    /// Bounces a marker above the second-to-last animal at height |sin(power)|·20 px. power grows
    /// by 0.07 each frame, so one bounce lasts about π/0.07 ≈ 45 frames. The loop never exits, so
    /// it runs until the object is gone.
    /// </summary>
    IEnumerator TSanjiaoxing()
    {
        Image sanjiaoxing = UguiMaker.newImage("sanjiaoxing", transform, "4-6_sprite", "sanjiaoxing", false);
        sanjiaoxing.rectTransform.pivot = new Vector2(0.5f, 0);

        Image animal = mAnimals[mAnimals.Count - 2];
        Vector2 anchor = animal.rectTransform.anchoredPosition + new Vector2(0, animal.rectTransform.sizeDelta.y);

        float power = 0;
        while( true )
        {
            sanjiaoxing.rectTransform.anchoredPosition = new Vector2(0, Mathf.Abs(Mathf.Sin(power) * 20)) + anchor;

            yield return 1;
            power += 0.07f;
        }
    }
}

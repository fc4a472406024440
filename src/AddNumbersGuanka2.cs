/*
 * Runs a two-board addition level in which every column pairs a top and a bottom number button,
 * and the checks accept a board only when each column sums to 8. Begin starts TShowQues1, which
 * builds board 1 with four random blanks, plays a guide that flies one full column into an a + b =
 * 8 equation, and then hooks up the number input tool. The player picks a blank button
 * (mSelectBtn), callbackFlushNum writes the chosen number, and the OK button runs TOnClkUp1. On
 * success TPlayOverTip1 highlights the answer and starts TShowQues2, which swaps in board 2 with
 * its top row reordered; TOnClkUp2 checks it and, once both pass flags are set, moves to the next
 * scene. Coroutines are started by name so StopOverTp2 can stop one by name.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class AddNumbersGuanka2 : MonoBehaviour
{
    /// <summary>
    /// True while a guide or board-change animation is running; TShowQues1 and TShowQues2 clear it
    /// only at their very end.
    /// </summary>
    public bool isplaying_guide = true;
    /// <summary>
    /// The blank button the player is filling; callbackFlushNum writes into it and then clears it,
    /// so it must be set before the input tool calls back.
    /// </summary>
    public AddNumbersGuanka2Btn mSelectBtn { get; set; }
    private RectTransform mRtran1;
    private RectTransform mRtran2;
    private RawImage mBg;
    private Image mImg1;
    private Image mImg2;
    /// <summary>
    /// Board 1 top row (mBtns_1) and bottom row (mBtns_2), then board 2 top (mBtns_3) and bottom
    /// (mBtns_4); index i in each list is column i, and the checks pair equal indices.
    /// </summary>
    private List<AddNumbersGuanka2Btn> mBtns_1 = new List<AddNumbersGuanka2Btn>();
    private List<AddNumbersGuanka2Btn> mBtns_2 = new List<AddNumbersGuanka2Btn>();
    private List<AddNumbersGuanka2Btn> mBtns_3 = new List<AddNumbersGuanka2Btn>();
    private List<AddNumbersGuanka2Btn> mBtns_4 = new List<AddNumbersGuanka2Btn>();
    /// <summary>
    /// One colour per column, indexed by column 0..6; colorList0 colours buttons that show a number
    /// and colorList1 colours blanks, with identical entries in both.
    /// </summary>
    private List<Color32> colorList0 = new List<Color32>()
        {
            new Color32(255, 0, 90, 255),
            new Color32(255, 111, 0, 255),
            new Color32(255, 237, 0, 255),
            new Color32(0, 255, 12, 255),
            new Color32(0, 255, 255, 255),
            new Color32(0, 171, 255, 255),
            new Color32(220, 0, 255, 255),
        };
    private List<Color32> colorList1 = new List<Color32>()
        {
            new Color32(255, 0, 90, 255),
            new Color32(255, 111, 0, 255),
            new Color32(255, 237, 0, 255),
            new Color32(0, 255, 12, 255),
            new Color32(0, 255, 255, 255),
            new Color32(0, 171, 255, 255),
            new Color32(220, 0, 255, 255),
        };

    /// <summary>
    /// Creates the background only once; repeated calls leave the existing one in place.
    /// </summary>
    public void Init()
    {
        if (null == mBg)
        {
            mBg = UguiMaker.newRawImage("mBg", transform, "addnumbers_texture", "bg2", false);
            mBg.rectTransform.sizeDelta = new Vector2(1734, 960);
        }
    }

    /// <summary>
    /// Starts the guided flow by name; TBegin is not what runs here.
    /// </summary>
    public void Begin()
    {
        StartCoroutine("TShowQues1");
    }

    /// <summary>
    /// Builds both boards at once with no guide: board 1 slides to y 153 and board 2 to y -194,
    /// each with its own random blanks, then the input tool is set up and the rule tip plays.
    /// </summary>
    private IEnumerator TBegin()
    {
        AddNumbersCtl.instance.mSound.PlayShort("素材出现通用音效");
        mRtran1 = UguiMaker.newGameObject("mRtran1", this.transform).GetComponent<RectTransform>();
        mImg1 = UguiMaker.newImage("mImg1", mRtran1, "addnumbers_sprite", "2_frame0", false);
        mImg1.newImage("num", "addnumbers_sprite", "8", false).rectTransform.anchoredPosition = new Vector2(-30.6f, 0f);

        // Blank picks: indices 0..6 mean a top-row column and 7..13 the same column in the bottom
        // row. For each i in 0..3, temp_list1[i] gives the column and membership of i in
        // temp_list2 decides the row.
        List<int> ques_index = new List<int>();
        List<int> temp_list1 = Common.GetMutexValue(0, 6, 4);
        List<int> temp_list2 = Common.GetMutexValue(0, 3, 2);
        // E.g. temp_list1 = [2,5,0,3], temp_list2 = [1,3]: i=0 gives 9 (bottom, column 2), i=1
        // gives 5 (top), i=2 gives 7 (bottom, column 0), i=3 gives 3 (top).
        for (int i = 0; i < 4; i++)
        {
            if (temp_list2.Contains(i))
            {
                ques_index.Add(temp_list1[i]);
            }
            else
            {
                ques_index.Add(7 + temp_list1[i]);
            }
        }
        List<Vector3> poss = Common.PosSortByWidth(800, 7, 0f);
        for (int i = 0; i < 7; i++)
        {
            AddNumbersGuanka2Btn newBtn_1 = UguiMaker.newGameObject("up" + i, mRtran1.transform).gameObject.AddComponent<AddNumbersGuanka2Btn>();
            AddNumbersGuanka2Btn newBtn_2 = UguiMaker.newGameObject("down" + i, mRtran1.transform).gameObject.AddComponent<AddNumbersGuanka2Btn>();
            mBtns_1.Add(newBtn_1);
            mBtns_2.Add(newBtn_2);
            // Init(-1, ...) marks a blank; shown buttons get top i+1 and bottom 7-i, so column i
            // sums to 8 (column 2: 3 + 5).
            if (ques_index.Contains(i))
            {
                newBtn_1.Init(-1, colorList1[i]);
            }
            else
            {
                newBtn_1.Init(i + 1, colorList0[i]);
            }
            if (ques_index.Contains(7 + i))
            {
                newBtn_2.Init(-1, colorList1[i]);
            }
            else
            {
                newBtn_2.Init(7 - i, colorList0[i]);
            }
            // Both rows share the x from poss; the rows sit 60 above and 60 below the board
            // centre.
            newBtn_1.mRtran.anchoredPosition3D = poss[i] + new Vector3(486, 60, 0);
            newBtn_2.mRtran.anchoredPosition3D = poss[i] + new Vector3(486, -60, 0);
        }
        ShowOKBtn1(true);
        // Ease-out slide: Sin(PI/2*i) climbs quickly at first and flattens near 1. Each step waits
        // at least 0.01 s, so the real duration depends on frame time.
        for (float i = 0f; i < 1f; i += 0.04f)
        {
            mRtran1.transform.localPosition = Vector3.Lerp(new Vector3(-480, -500, 0), new Vector3(-480, 153, 0), Mathf.Sin(Mathf.PI / 2 * i));
            yield return new WaitForSeconds(0.01f);
        }

        // Board 2 gets a fresh, independent set of blanks.
        ques_index.Clear();
        temp_list1 = Common.GetMutexValue(0, 6, 4);
        temp_list2 = Common.GetMutexValue(0, 3, 2);
        for (int i = 0; i < 4; i++)
        {
            if (temp_list2.Contains(i))
            {
                ques_index.Add(temp_list1[i]);
            }
            else
            {
                ques_index.Add(7 + temp_list1[i]);
            }
        }
        mRtran2 = UguiMaker.newGameObject("mRtran2", this.transform).GetComponent<RectTransform>();
        mImg2 = UguiMaker.newImage("mImg2", mRtran2, "addnumbers_sprite", "2_frame0", false);
        mImg2.newImage("num", "addnumbers_sprite", "8", false).rectTransform.anchoredPosition = new Vector2(-30.6f, 0f);
        poss = Common.PosSortByWidth(800, 7, 0f);
        // Board 2 top values by column; the bottom row gets 8 minus each, e.g. column 1 shows 7
        // over 1.
        int[] datas = new int[] { 1, 7, 2, 6, 3, 5, 4 };
        for (int i = 0; i < 7; i++)
        {
            AddNumbersGuanka2Btn newBtn_1 = UguiMaker.newGameObject("up" + i, mRtran2.transform).gameObject.AddComponent<AddNumbersGuanka2Btn>();
            AddNumbersGuanka2Btn newBtn_2 = UguiMaker.newGameObject("down" + i, mRtran2.transform).gameObject.AddComponent<AddNumbersGuanka2Btn>();
            mBtns_3.Add(newBtn_1);
            mBtns_4.Add(newBtn_2);
            if (ques_index.Contains(i))
            {
                newBtn_1.Init(-1, colorList1[i]);
            }
            else
            {
                newBtn_1.Init(datas[i], colorList0[i]);
            }
            if (ques_index.Contains(7 + i))
            {
                newBtn_2.Init(-1, colorList1[i]);
            }
            else
            {
                newBtn_2.Init((7 - datas[i]) + 1, colorList0[i]);
            }
            newBtn_1.mRtran.anchoredPosition3D = poss[i] + new Vector3(486, 60, 0);
            newBtn_2.mRtran.anchoredPosition3D = poss[i] + new Vector3(486, -60, 0);
        }
        ShowOKBtn2(true);
        for (float i = 0f; i < 1f; i += 0.06f)
        {
            mRtran2.transform.localPosition = Vector3.Lerp(new Vector3(-480, -500, 0), new Vector3(-480, -194, 0), Mathf.Sin(Mathf.PI / 2 * i));
            yield return new WaitForSeconds(0.01f);
        }
        // Registers callbackFlushNum as the receiver of numbers picked in the input tool.
        InputToolCtl.Init(1, callbackFlushNum);
        InputToolCtl.SetNumberMax(9);

        AddNumbersCtl.instance.mSound.PlayTipDefaultAb("tip关卡2规则" + ApkInfo.GetTipsLastName());
    }


    /// <summary>
    /// Guided opening for board 1: builds it, picks a fully shown column, animates it into an
    /// equation on a green bar, puts everything back, then shows OK1 and enables input.
    /// </summary>
    private IEnumerator TShowQues1()
    {
        isplaying_guide = true;
        AddNumbersCtl.instance.mSound.PlayShort("素材出现通用音效");
        mRtran1 = UguiMaker.newGameObject("mRtran1", this.transform).GetComponent<RectTransform>();
        mImg1 = UguiMaker.newImage("mImg1", mRtran1, "addnumbers_sprite", "2_frame0", false);
        // Kept in a local because it is later moved onto the equation bar and back again.
        Image end_num = mImg1.newImage("num", "addnumbers_sprite", "8", false);
        end_num.rectTransform.anchoredPosition = new Vector2(-30.6f, 0f);

        List<int> ques_index = new List<int>();
        List<int> temp_list1 = Common.GetMutexValue(0, 6, 4);
        List<int> temp_list2 = Common.GetMutexValue(0, 3, 2);
        for (int i = 0; i < 4; i++)
        {
            if (temp_list2.Contains(i))
            {
                ques_index.Add(temp_list1[i]);
            }
            else
            {
                ques_index.Add(7 + temp_list1[i]);
            }
        }
        List<Vector3> poss = Common.PosSortByWidth(800, 7, 0f);
        // The first column where both top and bottom show numbers; it is used for the demo
        // equation. Only four cells are blanked, so at least three of the seven columns keep both
        // numbers.
        AddNumbersGuanka2Btn up_num = null, down_num = null;
        for (int i = 0; i < 7; i++)
        {
            bool isShowNum_1 = false, isShowNum_2 = false;
            AddNumbersGuanka2Btn newBtn_1 = UguiMaker.newGameObject("up" + i, mRtran1.transform).gameObject.AddComponent<AddNumbersGuanka2Btn>();
            AddNumbersGuanka2Btn newBtn_2 = UguiMaker.newGameObject("down" + i, mRtran1.transform).gameObject.AddComponent<AddNumbersGuanka2Btn>();
            mBtns_1.Add(newBtn_1);
            mBtns_2.Add(newBtn_2);
            if (ques_index.Contains(i))
            {
                newBtn_1.Init(-1, colorList1[i]);
            }
            else
            {
                newBtn_1.Init(i + 1, colorList0[i]);
                isShowNum_1 = true;
            }
            if (ques_index.Contains(7 + i))
            {
                newBtn_2.Init(-1, colorList1[i]);
            }
            else
            {
                newBtn_2.Init(7 - i, colorList0[i]);
                isShowNum_2 = true;
            }
            newBtn_1.mRtran.anchoredPosition3D = poss[i] + new Vector3(486, 60, 0);
            newBtn_2.mRtran.anchoredPosition3D = poss[i] + new Vector3(486, -60, 0);
            // Only the leftmost qualifying column is kept; later ones are ignored once both are
            // set.
            if (null == up_num && null == down_num && isShowNum_1 && isShowNum_2)
            {
                up_num = newBtn_1;
                down_num = newBtn_2;
            }
        }
        // Board 1 rises from below the screen to y 100; the line after the loop snaps to the exact
        // end because i stops just short of 1.
        for (float i = 0f; i < 1f; i += 0.04f)
        {
            mRtran1.transform.localPosition = Vector3.Lerp(new Vector3(-399.3f, -565, 0), new Vector3(-399.3f, 100, 0), Mathf.Sin(Mathf.PI / 2 * i));
            yield return new WaitForSeconds(0.01f);
        }
        mRtran1.transform.localPosition = new Vector3(-399.3f, 100, 0);

        AddNumbersCtl.instance.mSound.PlayTipDefaultAb("tip关卡2规则" + ApkInfo.GetTipsLastName());

        AddNumbersCtl.instance.mSound.PlayShort("素材出现通用音效");
        // Green bar that holds the demo equation; it grows from zero scale with the same ease-out.
        Image showbg = UguiMaker.newImage("showbg", this.transform, "public", "white0", false);
        showbg.transform.localPosition = new Vector3(0f, -176.3f, 0f);
        showbg.color = new Color32(188, 255, 0, 255);
        showbg.rectTransform.sizeDelta = new Vector2(360f, 95f);
        showbg.type = Image.Type.Filled;
        for (float i = 0f; i < 1f; i += 0.05f)
        {
            showbg.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, Mathf.Sin(Mathf.PI / 2 * i));
            yield return new WaitForSeconds(0.01f);
        }
        showbg.transform.localScale = Vector3.one;
        // SetParent keeps world positions by default, so the three images stay put visually while
        // their local positions become relative to the bar.
        end_num.transform.SetParent(showbg.transform);
        up_num.mNum.transform.SetParent(showbg.transform);
        down_num.mNum.transform.SetParent(showbg.transform);

        // Start points in bar space, recorded so the images can fly back to exactly where they
        // came from.
        List<Vector2> poss_show_begin = new List<Vector2>()
        {
            end_num.transform.localPosition,
            up_num.mNum.transform.localPosition,
            down_num.mNum.transform.localPosition,
        };
        // Five equation slots from left to right: top number, plus sign, bottom number, equals
        // sign, result image.
        List<Vector2> poss_show_end = new List<Vector2>()
        {
            new Vector2(-125.6f,0f),new Vector2(-60.69f,0f),new Vector2(0f,0f),new Vector2(70f,0f),new Vector2(137.26f,0f),
        };
        AddNumbersCtl.instance.mSound.PlayShort("move_reset");
        for (float i = 0f; i < 1f; i += 0.05f)
        {
            // Linear move plus a Sin(PI*i)*150 lift, giving an arc that peaks 150 units up at i =
            // 0.5 and lands back on the line.
            up_num.mNum.transform.localPosition = Vector3.Lerp(poss_show_begin[1], poss_show_end[0], i) + new Vector3(0f, Mathf.Sin(Mathf.PI * i) * 150, 0f);
            yield return new WaitForSeconds(0.01f);
        }
        up_num.mNum.transform.localPosition = poss_show_end[0];
        // Plus and equals signs pop in with a linear 0-to-1 scale over about ten steps between the
        // number flights.
        Image add = showbg.newImage("add", "addnumbers_sprite", "add", false);
        add.transform.localPosition = poss_show_end[1];
        for (float i = 0f; i < 1f; i += 0.1f)
        {
            add.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, i);
            yield return new WaitForSeconds(0.01f);
        }
        add.transform.localScale = Vector3.one;
        AddNumbersCtl.instance.mSound.PlayShort("move_reset");
        for (float i = 0f; i < 1f; i += 0.05f)
        {
            down_num.mNum.transform.localPosition = Vector3.Lerp(poss_show_begin[2], poss_show_end[2], i) + new Vector3(0f, Mathf.Sin(Mathf.PI * i) * 150, 0f);
            yield return new WaitForSeconds(0.01f);
        }
        down_num.mNum.transform.localPosition = poss_show_end[2];
        Image equal = showbg.newImage("equal", "addnumbers_sprite", "equal", false);
        equal.transform.localPosition = poss_show_end[3];
        for (float i = 0f; i < 1f; i += 0.1f)
        {
            equal.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, i);
            yield return new WaitForSeconds(0.01f);
        }
        equal.transform.localScale = Vector3.one;
        AddNumbersCtl.instance.mSound.PlayShort("move_reset");
        for (float i = 0f; i < 1f; i += 0.05f)
        {
            end_num.transform.localPosition = Vector3.Lerp(poss_show_begin[0], poss_show_end[4], i) + new Vector3(0f, Mathf.Sin(Mathf.PI * i) * 150, 0f);
            yield return new WaitForSeconds(0.01f);
        }
        end_num.transform.localPosition = poss_show_end[4];
        yield return new WaitForSeconds(0.5f);
        AddNumbersCtl.instance.mSound.PlayShort("按钮点击正确");
        for (float i = 0f; i < 1f; i += 0.05f)
        {
            // Pulse: 1 + |Sin(2*PI*i)|*0.5 gives two bumps up to 1.5 scale over the loop.
            float a = 1f + Mathf.Abs(Mathf.Sin(Mathf.PI * 2 * i)) * 0.5f;
            showbg.transform.localScale = new Vector3(a, a, 1f);
            yield return new WaitForSeconds(0.01f);
        }
        showbg.transform.localScale = Vector3.one;
        yield return new WaitForSeconds(4f);
        AddNumbersCtl.instance.mSound.PlayShort("move_reset");
        // All three images fly back together along mirrored arcs, a slower loop (step 0.03).
        for (float i = 0f; i < 1f; i += 0.03f)
        {
            up_num.mNum.transform.localPosition = Vector3.Lerp(poss_show_end[0], poss_show_begin[1], i) + new Vector3(0f, Mathf.Sin(Mathf.PI * i) * 150, 0f);
            down_num.mNum.transform.localPosition = Vector3.Lerp(poss_show_end[2], poss_show_begin[2], i) + new Vector3(0f, Mathf.Sin(Mathf.PI * i) * 150, 0f);
            end_num.transform.localPosition = Vector3.Lerp(poss_show_end[4], poss_show_begin[0], i) + new Vector3(0f, Mathf.Sin(Mathf.PI * i) * 150, 0f);
            yield return new WaitForSeconds(0.01f);
        }
        // Reparenting restores ownership: each number returns under its button and the result
        // image under the board frame, where TPlayOverTip1 later finds it by the name "num".
        up_num.mNum.transform.SetParent(up_num.transform);
        down_num.mNum.transform.SetParent(down_num.transform);
        end_num.transform.SetParent(mImg1.transform);
        end_num.rectTransform.anchoredPosition = new Vector2(-30.6f, 0f);
        // Local positions are reset explicitly so the numbers end at the (0, 10) offset inside
        // their buttons.
        up_num.mNum.transform.localPosition = new Vector3(0f, 10f, 0f);
        down_num.mNum.transform.localPosition = new Vector3(0f, 10f, 0f);
        ShowOKBtn1(true);
        for (float i = 0f; i < 1f; i += 0.06f)
        {
            showbg.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, i);
            yield return new WaitForSeconds(0.01f);
        }
        // The bar is destroyed only after it has shrunk, once everything it held has been moved
        // back out.
        Destroy(showbg.gameObject);
        yield return new WaitForSeconds(0.2f);
        // Input becomes usable only after the guide ends, together with clearing isplaying_guide.
        InputToolCtl.Init(1, callbackFlushNum);
        InputToolCtl.SetNumberMax(9);
        isplaying_guide = false;
    }

    /// <summary>
    /// Clears board 1 away and brings in board 2 at the same place; it is started from
    /// TPlayOverTip1 after board 1 passes.
    /// </summary>
    private IEnumerator TShowQues2()
    {
        isplaying_guide = true;
        AddNumbersCtl.instance.mSound.PlayShort("素材出去通用");
        ShowOKBtn1(false);
        Vector2 pos0 = mRtran1.anchoredPosition;
        Vector2 pos1 = pos0 + new Vector2(0, -800);
        for (float i = 0f; i < 1f; i += 0.05f)
        {
            // Ease-in exit: Sin(PI/2*i - PI/2) + 1 runs from 0 at i=0 up to 1, so board 1 starts
            // slowly and speeds up on its way 800 units down.
            mRtran1.anchoredPosition = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI / 2 * i - Mathf.PI / 2) + 1);
            yield return new WaitForSeconds(0.01f);
        }
        yield return new WaitForSeconds(0.5f);

        List<int> ques_index = new List<int>();
        List<int> temp_list1 = Common.GetMutexValue(0, 6, 4);
        List<int> temp_list2 = Common.GetMutexValue(0, 3, 2);
        for (int i = 0; i < 4; i++)
        {
            if (temp_list2.Contains(i))
            {
                ques_index.Add(temp_list1[i]);
            }
            else
            {
                ques_index.Add(7 + temp_list1[i]);
            }
        }
        mRtran2 = UguiMaker.newGameObject("mRtran2", this.transform).GetComponent<RectTransform>();
        mImg2 = UguiMaker.newImage("mImg2", mRtran2, "addnumbers_sprite", "2_frame0", false);
        mImg2.newImage("num", "addnumbers_sprite", "8", false).rectTransform.anchoredPosition = new Vector2(-30.6f, 0f);
        List<Vector3> poss = Common.PosSortByWidth(800, 7, 0f);
        int[] datas = new int[] { 1, 7, 2, 6, 3, 5, 4 };
        for (int i = 0; i < 7; i++)
        {
            AddNumbersGuanka2Btn newBtn_1 = UguiMaker.newGameObject("up" + i, mRtran2.transform).gameObject.AddComponent<AddNumbersGuanka2Btn>();
            AddNumbersGuanka2Btn newBtn_2 = UguiMaker.newGameObject("down" + i, mRtran2.transform).gameObject.AddComponent<AddNumbersGuanka2Btn>();
            mBtns_3.Add(newBtn_1);
            mBtns_4.Add(newBtn_2);
            if (ques_index.Contains(i))
            {
                newBtn_1.Init(-1, colorList1[i]);
            }
            else
            {
                newBtn_1.Init(datas[i], colorList0[i]);
            }
            if (ques_index.Contains(7 + i))
            {
                newBtn_2.Init(-1, colorList1[i]);
            }
            else
            {
                // (7 - datas[i]) + 1 equals 8 - datas[i], the value TOnClkUp2 expects.
                newBtn_2.Init((7 - datas[i]) + 1, colorList0[i]);
            }
            newBtn_1.mRtran.anchoredPosition3D = poss[i] + new Vector3(486, 60, 0);
            newBtn_2.mRtran.anchoredPosition3D = poss[i] + new Vector3(486, -60, 0);
        }
        ShowOKBtn2(true);
        for (float i = 0f; i < 1f; i += 0.06f)
        {
            // Board 2 ends where board 1 sat, at (-399.3, 100).
            mRtran2.transform.localPosition = Vector3.Lerp(new Vector3(-399.3f, -565, 0), new Vector3(-399.3f, 100, 0), Mathf.Sin(Mathf.PI / 2 * i));
            yield return new WaitForSeconds(0.01f);
        }
        mRtran2.transform.localPosition = new Vector3(-399.3f, 100, 0);

        AddNumbersCtl.instance.mSound.PlayTipDefaultAb("tip关卡2规则" + ApkInfo.GetTipsLastName());
        isplaying_guide = false;
    }
    /// <summary>
    /// Called by the input tool with the picked number: hides the tool, writes the number into the
    /// selected button, then drops the selection so the next pick needs a new button.
    /// </summary>
    public void callbackFlushNum(int number)
    {
        InputToolCtl.instance.OnClkHideBtn();
        mSelectBtn.FlushNum(number);
        mSelectBtn = null;
    }


    /// <summary>
    /// OK button for board 1 and its star effect, built lazily. can_click_ok1 gates the press
    /// handlers, and pass_game1 records that board 1 was solved.
    /// </summary>
    public Image mOK1;
    private ParticleSystem mFxStar1;
    private bool can_click_ok1 = false;
    private bool pass_game1 = false;
    /// <summary>
    /// Builds the button and its press listeners on first use only, resets the sprite to the up
    /// state, then runs the slide.
    /// </summary>
    public void ShowOKBtn1(bool isShow)
    {
        if (null == mOK1)
        {
            mOK1 = UguiMaker.newImage("mOK1", this.transform, "addnumbers_sprite", "btn_ok_up", true);
            EventTriggerListener.Get(mOK1.gameObject).onDown = OnClkDown1;
            EventTriggerListener.Get(mOK1.gameObject).onUp = OnClkUp1;
        }
        mOK1.sprite = ResManager.GetSprite("addnumbers_sprite", "btn_ok_up");
        StartCoroutine(TShowOKBtn1(isShow));
    }
    /// <summary>
    /// Shows the pressed sprite only while clicks are allowed; the answer check happens on release.
    /// </summary>
    public void OnClkDown1(GameObject go)
    {
        if (!can_click_ok1)
        {
            return;
        }
        mOK1.sprite = ResManager.GetSprite("addnumbers_sprite", "btn_ok_down");
        AddNumbersCtl.instance.mSound.PlayShort("button_down");
    }
    public void OnClkUp1(GameObject go)
    {
        if (!can_click_ok1)
        {
            return;
        }
        // Started by name, like the other coroutines in this class.
        StartCoroutine("TOnClkUp1");
    }
    /// <summary>
    /// Checks board 1. Clicks are blocked at once so a second release during the animation can't
    /// start another check.
    /// </summary>
    private IEnumerator TOnClkUp1()
    {
        can_click_ok1 = false;
        List<AddNumbersGuanka2Btn> error_btns = new List<AddNumbersGuanka2Btn>();
        // All fourteen buttons are compared, given numbers and filled blanks alike: top must be
        // i+1 and bottom 7-i. A wrong cell adds its button once, so one column can contribute two
        // entries.
        for (int i = 0; i < mBtns_1.Count; i++)
        {
            if (mBtns_1[i].temp_num != i + 1)
            {
                error_btns.Add(mBtns_1[i]);
            }
            if (mBtns_2[i].temp_num != (7 - i))
            {
                error_btns.Add(mBtns_2[i]);
            }
        }
        // Pass: hides the button backgrounds and plays the star effect. can_click_ok1 stays false,
        // so this board can't be checked again.
        if (error_btns.Count == 0)
        {
            pass_game1 = true;
            GlobalParam.AddQuesCorrect();
            for (int i = 0; i < mBtns_1.Count; i++)
            {
                mBtns_1[i].mBg.enabled = false;
                mBtns_2[i].mBg.enabled = false;
            }
            // The star prefab is instantiated under the OK button the first time and reused
            // afterwards.
            if (null == mFxStar1)
            {
                mFxStar1 = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
                UguiMaker.InitGameObj(mFxStar1.gameObject, mOK1.transform, "mFxStar", Vector3.zero, Vector3.one);
            }
            mFxStar1.Play();
            AddNumbersCtl.instance.mSound.PlayShort("正确按钮喷发星星");
            // Stops board 2's summary animation before board 1's summary starts.
            StopOverTp2();
            StartCoroutine("TPlayOverTip1");
        }
        else
        {
            AddNumbersCtl.instance.mSound.PlayTipDefaultAb("tip貌似有填错的的地方再检查一下" + ApkInfo.GetTipsLastName(), 1f, false);
            AddNumbersCtl.instance.mSound.PlayShort("button_up");
            mOK1.sprite = ResManager.GetSprite("addnumbers_sprite", "btn_ok_up");
            // Wrong answer: the tip plays, the sprite returns to up, and every wrong button
            // wobbles by Sin(4*PI*i)*10, two full swings of ±10 degrees, before the rotation is
            // zeroed.
            for (float i = 0f; i < 1f; i += 0.08f)
            {
                Vector3 angle = new Vector3(0, 0, Mathf.Sin(Mathf.PI * 4 * i) * 10);
                for (int j = 0; j < error_btns.Count; j++)
                {
                    error_btns[j].mRtran.localEulerAngles = angle;
                }
                yield return new WaitForSeconds(0.01f);
            }
            for (int j = 0; j < error_btns.Count; j++)
            {
                error_btns[j].mRtran.localEulerAngles = Vector3.zero;
            }
            // Clicks open again only after the wobble ends, and each failed check is counted as an
            // error.
            can_click_ok1 = true;
            GlobalParam.AddQuesError();
        }
    }

    /// <summary>
    /// Slides OK1 between y -540 (off-screen) and y -287. Showing also enables clicks; hiding
    /// leaves can_click_ok1 as it is.
    /// </summary>
    private IEnumerator TShowOKBtn1(bool isShow)
    {
        Vector3 pos0 = new Vector3(0, -540, 0);
        Vector3 pos1 = new Vector3(0, -287, 0);
        if (isShow)
        {
            AddNumbersCtl.instance.mSound.PlayShort("素材出现通用音效");
            can_click_ok1 = true;
            for (float i = 0f; i < 1f; i += 0.03f)
            {
                mOK1.rectTransform.anchoredPosition3D = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI / 2 * i));
                yield return new WaitForSeconds(0.01f);
            }
            mOK1.rectTransform.anchoredPosition3D = pos1;
        }
        else
        {
            AddNumbersCtl.instance.mSound.PlayShort("素材出去通用");
            for (float i = 0f; i < 1f; i += 0.05f)
            {
                // Sin(PI/2*i + PI/2) falls from 1 to 0, so Lerp moves the button from pos1 back
                // down to pos0, easing in.
                mOK1.rectTransform.anchoredPosition3D = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI / 2 * i + Mathf.PI / 2));
                yield return new WaitForSeconds(0.01f);
            }
            mOK1.rectTransform.anchoredPosition3D = pos0;
        }
    }

    /// <summary>
    /// Summary for board 1 after the tip: pulses the whole top row, then the bottom row, then
    /// column 0's pair, then the frame's result image, and finally starts TShowQues2.
    /// </summary>
    private IEnumerator TPlayOverTip1()
    {
        AddNumbersCtl.instance.mSound.PlayTipDefaultAb("tip关卡2总结0" + ApkInfo.GetTipsLastName(), 1, false);
        yield return new WaitForSeconds(4.8f);
        float p;
        for (float i = 0f; i < 1f; i += 0.03f)
        {
            // |Sin(2*PI*i)|*0.14 gives two bumps to 1.14 scale; the column-0 pulse uses 0.16 and
            // the result image 0.4.
            p = Mathf.Abs(Mathf.Sin(Mathf.PI * 2 * i) * 0.14f);
            Vector3 scale = new Vector3(p + 1f, p + 1f, 1f);
            for (int a = 0; a < mBtns_1.Count; a++)
            {
                mBtns_1[a].mRtran.localScale = scale;
            }
            yield return new WaitForSeconds(0.01f);
        }
        for (int a = 0; a < mBtns_1.Count; a++)
        {
            mBtns_1[a].mRtran.localScale = Vector3.one;
        }
        yield return new WaitForSeconds(0.5f);
        for (float i = 0f; i < 1f; i += 0.03f)
        {
            p = Mathf.Abs(Mathf.Sin(Mathf.PI * 2 * i) * 0.14f);
            Vector3 scale = new Vector3(p + 1f, p + 1f, 1f);
            for (int a = 0; a < mBtns_2.Count; a++)
            {
                mBtns_2[a].mRtran.localScale = scale;
            }
            yield return new WaitForSeconds(0.01f);
        }
        for (int a = 0; a < mBtns_2.Count; a++)
        {
            mBtns_2[a].mRtran.localScale = Vector3.one;
        }
        yield return new WaitForSeconds(1f);
        for (float i = 0f; i < 1f; i += 0.025f)
        {
            p = Mathf.Abs(Mathf.Sin(Mathf.PI * 2 * i) * 0.16f);
            Vector3 scale = new Vector3(p + 1f, p + 1f, 1f);
            mBtns_1[0].mRtran.localScale = scale;
            mBtns_2[0].mRtran.localScale = scale;
            yield return new WaitForSeconds(0.01f);
        }
        mBtns_1[0].mRtran.localScale = Vector3.one;
        mBtns_2[0].mRtran.localScale = Vector3.one;
        yield return new WaitForSeconds(1.5f);
        // Found by name, so it relies on TShowQues1 having moved the image back under mImg1 with
        // the name "num".
        Transform num = mImg1.transform.Find("num");
        for (float i = 0f; i < 1f; i += 0.025f)
        {
            p = Mathf.Abs(Mathf.Sin(Mathf.PI * 2 * i) * 0.4f);
            Vector3 scale = new Vector3(p + 1f, p + 1f, 1f);
            num.localScale = scale;
            yield return new WaitForSeconds(0.01f);
        }
        num.localScale = Vector3.one;
        StartCoroutine("TShowQues2");
    }



    /// <summary>
    /// OK button, star effect, click gate and pass flag for board 2, mirroring the board 1 set.
    /// </summary>
    public Image mOK2;
    private ParticleSystem mFxStar2;
    private bool can_click_ok2 = false;
    private bool pass_game2 = false;
    /// <summary>
    /// Same lazy build and slide as ShowOKBtn1, but for board 2's button and listeners.
    /// </summary>
    public void ShowOKBtn2(bool isShow)
    {
        if (null == mOK2)
        {
            mOK2 = UguiMaker.newImage("mOK2", this.transform, "addnumbers_sprite", "btn_ok_up", true);
            EventTriggerListener.Get(mOK2.gameObject).onDown = OnClkDown2;
            EventTriggerListener.Get(mOK2.gameObject).onUp = OnClkUp2;
        }
        mOK2.sprite = ResManager.GetSprite("addnumbers_sprite", "btn_ok_up");
        StartCoroutine(TShowOKBtn2(isShow));
    }
    public void OnClkDown2(GameObject go)
    {
        if (!can_click_ok2)
        {
            return;
        }
        mOK2.sprite = ResManager.GetSprite("addnumbers_sprite", "btn_ok_down");
        AddNumbersCtl.instance.mSound.PlayShort("button_down");
    }
    public void OnClkUp2(GameObject go)
    {
        if (!can_click_ok2)
        {
            return;
        }
        StartCoroutine("TOnClkUp2");
    }
    /// <summary>
    /// Checks board 2 in the same way as TOnClkUp1, against the reordered values.
    /// </summary>
    private IEnumerator TOnClkUp2()
    {
        can_click_ok2 = false;
        // Must match the order used to build board 2: top expects datas[i] and bottom 8 -
        // datas[i].
        int[] datas = new int[] { 1, 7, 2, 6, 3, 5, 4 };
        List<AddNumbersGuanka2Btn> error_btns = new List<AddNumbersGuanka2Btn>();
        for (int i = 0; i < mBtns_3.Count; i++)
        {
            if (mBtns_3[i].temp_num != datas[i])
            {
                error_btns.Add(mBtns_3[i]);
            }
            if (mBtns_4[i].temp_num != 8 - datas[i])
            {
                error_btns.Add(mBtns_4[i]);
            }
        }
        if (error_btns.Count == 0)
        {
            pass_game2 = true;
            GlobalParam.AddQuesCorrect();
            for (int i = 0; i < mBtns_3.Count; i++)
            {
                mBtns_3[i].mBg.enabled = false;
                mBtns_4[i].mBg.enabled = false;
            }
            if (null == mFxStar2)
            {
                mFxStar2 = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
                UguiMaker.InitGameObj(mFxStar2.gameObject, mOK2.transform, "mFxStar", Vector3.zero, Vector3.one);
            }
            mFxStar2.Play();
            AddNumbersCtl.instance.mSound.PlayShort("正确按钮喷发星星");
            StartCoroutine("TPlayOverTip2");

            // The scene change needs both pass flags; after success the coroutine waits 2 s,
            // clears the tip data, then waits another 12.5 s, so the summary animation can play
            // first.
            if (pass_game1 && pass_game2)
            {
                yield return new WaitForSeconds(2f);
                TopTitleCtl.instance.mSoundTipData.Clean();
                yield return new WaitForSeconds(12.5f);
                AddNumbersCtl.instance.GotoScene("guanka3");
                TopTitleCtl.instance.AddStar();
                // Runs after the scene switch request, along with awarding a star.
                InputToolCtl.Destroy();
            }

        }
        else
        {
            AddNumbersCtl.instance.mSound.PlayTipDefaultAb("tip貌似有填错的的地方再检查一下" + ApkInfo.GetTipsLastName(), 1f, false);
            AddNumbersCtl.instance.mSound.PlayShort("button_up");
            mOK2.sprite = ResManager.GetSprite("addnumbers_sprite", "btn_ok_up");
            // Same ±10 degree double wobble as board 1, after which clicks reopen and an error is
            // recorded.
            for (float i = 0f; i < 1f; i += 0.08f)
            {
                Vector3 angle = new Vector3(0, 0, Mathf.Sin(Mathf.PI * 4 * i) * 10);
                for (int j = 0; j < error_btns.Count; j++)
                {
                    error_btns[j].mRtran.localEulerAngles = angle;
                }
                yield return new WaitForSeconds(0.01f);
            }
            for (int j = 0; j < error_btns.Count; j++)
            {
                error_btns[j].mRtran.localEulerAngles = Vector3.zero;
            }
            can_click_ok2 = true;
            GlobalParam.AddQuesError();
        }
    }
    /// <summary>
    /// Same slide as TShowOKBtn1, acting on mOK2 and can_click_ok2.
    /// </summary>
    private IEnumerator TShowOKBtn2(bool isShow)
    {
        Vector3 pos0 = new Vector3(0, -540, 0);
        Vector3 pos1 = new Vector3(0, -287, 0);
        if (isShow)
        {
            AddNumbersCtl.instance.mSound.PlayShort("素材出现通用音效");
            can_click_ok2 = true;
            for (float i = 0f; i < 1f; i += 0.03f)
            {
                mOK2.rectTransform.anchoredPosition3D = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI / 2 * i));
                yield return new WaitForSeconds(0.01f);
            }
            mOK2.rectTransform.anchoredPosition3D = pos1;
        }
        else
        {
            AddNumbersCtl.instance.mSound.PlayShort("素材出去通用");
            for (float i = 0f; i < 1f; i += 0.05f)
            {
                mOK2.rectTransform.anchoredPosition3D = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI / 2 * i + Mathf.PI / 2));
                yield return new WaitForSeconds(0.01f);
            }
            mOK2.rectTransform.anchoredPosition3D = pos0;
        }
    }

    /// <summary>
    /// Summary for board 2 after the tip: pulses column 0's pair, then column 1's pair, waits 5.8
    /// s, then pulses mImg2's result image found by name.
    /// </summary>
    private IEnumerator TPlayOverTip2()
    {
        AddNumbersCtl.instance.mSound.PlayTipDefaultAb("tip关卡2总结1" + ApkInfo.GetTipsLastName(), 1, false);
        yield return new WaitForSeconds(3f);
        float p;
        // Scale peaks at 1.14 twice per loop; scales are reset to 1 after each pair.
        for (float i = 0f; i < 1f; i += 0.03f)
        {
            p = Mathf.Abs(Mathf.Sin(Mathf.PI * 2 * i) * 0.14f);
            Vector3 scale = new Vector3(p + 1f, p + 1f, 1f);
            mBtns_3[0].mRtran.localScale = scale;
            mBtns_4[0].mRtran.localScale = scale;
            yield return new WaitForSeconds(0.01f);
        }
        for (int a = 0; a < mBtns_3.Count; a++)
        {
            mBtns_3[a].mRtran.localScale = Vector3.one;
        }
        yield return new WaitForSeconds(0.5f);
        for (float i = 0f; i < 1f; i += 0.03f)
        {
            p = Mathf.Abs(Mathf.Sin(Mathf.PI * 2 * i) * 0.14f);
            Vector3 scale = new Vector3(p + 1f, p + 1f, 1f);
            mBtns_3[1].mRtran.localScale = scale;
            mBtns_4[1].mRtran.localScale = scale;
            yield return new WaitForSeconds(0.01f);
        }
        for (int a = 0; a < mBtns_2.Count; a++)
        {
            mBtns_4[a].mRtran.localScale = Vector3.one;
        }
        yield return new WaitForSeconds(5.8f);

        Transform num = mImg2.transform.Find("num");
        for (float i = 0f; i < 1f; i += 0.025f)
        {
            p = Mathf.Abs(Mathf.Sin(Mathf.PI * 2 * i) * 0.4f);
            Vector3 scale = new Vector3(p + 1f, p + 1f, 1f);
            num.localScale = scale;
            yield return new WaitForSeconds(0.01f);
        }
        num.localScale = Vector3.one;
    }

    /// <summary>
    /// Stops the board 2 summary and resets board 2 button scales. If board 2 hasn't been built,
    /// the lists are empty and only the stop takes effect.
    /// </summary>
    public void StopOverTp2()
    {
        // Stopping by name works because TPlayOverTip2 is started with the string overload.
        StopCoroutine("TPlayOverTip2");
        for (int a = 0; a < mBtns_3.Count; a++)
        {
            mBtns_3[a].transform.localScale = Vector3.one;
            mBtns_4[a].transform.localScale = Vector3.one;
        }
    }
}

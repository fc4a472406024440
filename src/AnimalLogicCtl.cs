/*
 * Runs a four-level animal counting-pattern game. In each level, six frames show two animal counts
 * that shift by one per frame in opposite directions, and one frame is hidden as the question.
 * ResetData builds the four GuankaData levels up front. The shared counter mdata_guanka_count
 * selects both the level data and the hidden frame index in mdata_ques_indexs. Levels 0 and 1 run
 * TStartGuanka1, where one of three candidates built by FlushAnswer is clicked and checked in
 * TGuanka1_Clk; levels 2 and 3 run TStartGuanka2, where heads are filled in through a popup and
 * checked when the OK button is released in TOnClkUp. After the fourth level the game-over panel
 * is shown with Reset as its restart callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class AnimalLogicCtl : BaseScene
{
    /// <summary>
    /// Static handle set in Awake so other components, and this class's own coroutines, can reach
    /// the live controller; a controller created later overwrites it.
    /// </summary>
    public static AnimalLogicCtl instance = null;

    /// <summary>
    /// One level's setup: two animal ids, the counts in the first frame of the sequence, and
    /// play_type, which says whether the first animal's count rises (true) or falls (false) by one
    /// per frame while the second moves the opposite way. The same type also holds the hidden
    /// answer and each candidate built in FlushAnswer.
    /// </summary>
    public class GuankaData
    {
        public bool play_type;
        /// <summary>
        /// Index 0 and 1 are the two animals; animal_num uses the same indexing.
        /// </summary>
        public int[] animal_id = new int[2];
        public int[] animal_num = new int[2];

        public GuankaData()
        {
        }

        /// <summary>
        /// Debug text used by the Debug.Log in TStartGuanka1, showing both id and count pairs.
        /// </summary>
        public string ToString()
        {
            return "ids={ " + animal_id[0] + ", " + animal_id[1] + " }, nums = { " + animal_num[0] + ", " + animal_num[1] + " }";
        }

        /// <summary>
        /// Argument order is counts first, then ids, then play_type, unlike the field order;
        /// callers pass the hidden frame's animal_num0/1 before animal_id0/1.
        /// </summary>
        public void Copy(int _animal_num0, int _animal_num1, int _animal_id0, int _animal_id1, bool _play_type)
        {
            animal_id[0] = _animal_id0;
            animal_id[1] = _animal_id1;
            animal_num[0] = _animal_num0;
            animal_num[1] = _animal_num1;
            play_type = _play_type;
        }
    }

    //***********Guanka1***********
    public List<AnimalLogicFrame> mFrames = new List<AnimalLogicFrame>();
    /// <summary>
    /// Four levels in play order, rebuilt by ResetData and indexed with mdata_guanka_count.
    /// </summary>
    public List<GuankaData> mdata = new List<GuankaData>();
    /// <summary>
    /// For each level, which of the six grid frames (0 to 5) is hidden as the question; it must
    /// hold at least four entries because levels 0 to 3 index into it.
    /// </summary>
    public List<int> mdata_ques_indexs = new List<int>();
    /// <summary>
    /// Current level, 0 to 3: 0 and 1 use the pick-a-candidate mode, 2 and 3 the popup mode, and
    /// reaching 4 ends the game.
    /// </summary>
    public int mdata_guanka_count;
    /// <summary>
    /// Contents of the current level's hidden frame, written by both start coroutines and read by
    /// FlushAnswer and by the correctness check in TGuanka1_Clk.
    /// </summary>
    public GuankaData mAnswer;

    //********Guanka2********
    private Button mBtnClose;
    /// <summary>
    /// Popup widgets, built on the first popup-mode click and reused afterwards.
    /// </summary>
    private Button mBtnAnimal0;
    private Button mBtnAnimal1;
    private Button mBtnKong;
    private Image mBtnImg0;
    private Image mBtnImg1;
    private Image mBtnBg;
    private Image mBtnBgSanjiaoxing;

    /// <summary>
    /// Frame and cell index the popup edits, set on each popup-mode click and read by the choice
    /// handlers and the OK check; TStartGuanka2 clears the frame to null at the start of each popup
    /// level.
    /// </summary>
    private AnimalLogicFrame mSelectFrame;
    private int mSelectIndex;

    //******************
    public SoundManager mSound;
    /// <summary>
    /// OK button for popup levels, created on the first ShowOKBtn call.
    /// </summary>
    public Image mOK;
    /// <summary>
    /// Star effects, each created the first time its mode is answered correctly and replayed
    /// afterwards.
    /// </summary>
    public ParticleSystem mFxStar;
    public ParticleSystem mFxStar2;
    /// <summary>
    /// Guide hand pointing at the question frame, created only the first time TStartGuanka2 runs.
    /// </summary>
    public GuideHandCtl mHand;

    private Image mBg;
    /// <summary>
    /// Dashed outline placed over the hidden grid cell in pick levels and deactivated in popup
    /// levels.
    /// </summary>
    private Image mXuxianFrame;

    /// <summary>
    /// The sound manager is attached here, before Start, because Start's coroutines play sounds
    /// through it.
    /// </summary>
    void Awake()
    {
        instance = this;
        mSound = this.gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("animallogic_sound");
    }

    void Start()
    {
        this.mSceneType = SceneEnum.AnimalLogic;
        CallLoadFinishEvent();
        // The background image also parents the dashed outline created later.
        mBg  = UguiMaker.newImage("mBg", this.transform, "animallogic_sprite", "bg", false, LoadResourcesEnum.Ab);
        // Frames 0 to 5 form the two-by-three sequence grid, and 6 to 8 are the three candidate
        // answers; all are parked at y 1000 until a level positions them.
        for (int i = 0; i < 9; ++i)
        {
            GameObject go = UguiMaker.newGameObject("frame" + i.ToString(), this.transform);
            AnimalLogicFrame af = go.AddComponent<AnimalLogicFrame>();
            af.Init();
            af.mRtran.anchoredPosition = new Vector2(0, 1000);
            this.mFrames.Add(af);
        }
        // The title reset and background music wait one second, while the first level starts at
        // once.
        Invoke("Init", 1.0f);
        mAnswer = new GuankaData();

        // ResetData must run before the first level coroutine because TStartGuanka1 reads mdata
        // and mdata_ques_indexs.
        ResetData(); 
        mdata_guanka_count = 0;
        StartCoroutine(TStartGuanka1());
    }

    private IEnumerator TStartGuanka1()
    {
        yield return new WaitForSeconds(0.2f);
        // The outline is created once and reused on later pick levels, since TStartGuanka2 only
        // deactivates it.
        if (null == mXuxianFrame)
        {
            mXuxianFrame = UguiMaker.newImage("mXuxianFrame", mBg.transform, "animallogic_sprite", "frame_xuxian", false, LoadResourcesEnum.Ab);
        }
        else
        {
            mXuxianFrame.gameObject.SetActive(true);
        }

        Debug.Log(mdata[mdata_guanka_count].ToString());
        // Frame i gets the level's starting counts shifted by i in opposite directions, so the
        // total is the same in all six frames. Example: counts 2 and 7 with play_type true give
        // (2,7), (3,6), (4,5), (5,4), (6,3), (7,2).
        for (int i = 0; i < 6; ++i)
        {
            if (mdata[mdata_guanka_count].play_type) mFrames[i].Flush(mdata[mdata_guanka_count].animal_num[0] + i, mdata[mdata_guanka_count].animal_num[1] - i, mdata[mdata_guanka_count].animal_id[0], mdata[mdata_guanka_count].animal_id[1]);
            else mFrames[i].Flush(mdata[mdata_guanka_count].animal_num[0] - i, mdata[mdata_guanka_count].animal_num[1] + i, mdata[mdata_guanka_count].animal_id[0], mdata[mdata_guanka_count].animal_id[1]);
            // The hidden frame is deactivated and its contents become mAnswer; it is reactivated
            // only on a correct pick.
            if (i == mdata_ques_indexs[mdata_guanka_count])
            {
                mFrames[i].HideHead();
                mFrames[i].gameObject.SetActive(false);
                mAnswer.Copy(mFrames[i].animal_num0, mFrames[i].animal_num1, mFrames[i].animal_id0, mFrames[i].animal_id1, mdata[mdata_guanka_count].play_type);
            }
            // Grid frames are scaled to 0.9 and made non-clickable in pick levels, so only the
            // candidates respond.
            mFrames[i].transform.localScale = new Vector3(0.9f, 0.9f, 1f);
            mFrames[i].SetColor(0);
            mFrames[i].CanClkFrame(false);
            mFrames[i].CanClkFrameBg(false);
        }

        mSound.PlayShort("素材出现通用音效");

        // End positions have columns at x -420, -120 and 180 and rows at y 120 and -200. Start
        // positions are 1000 units higher, so the frames drop in.
        float gap_x = 300f;
        float gap_y = 320f;

        List<Vector2> poss0 = new List<Vector2>();
        List<Vector2> poss1 = new List<Vector2>();
        for (int i = 0; i < 2; ++i)
        {
            for (int j = 0; j < 3; ++j)
            {
                poss0.Add(new Vector2(-gap_x + j * gap_x -120f, gap_y- i * gap_y + 800));
                poss1.Add(new Vector2(-gap_x + j * gap_x -120f, gap_y- i * gap_y - 200));
            }
        }

        // The outline sits at the hidden cell's final position before the frames arrive.
        mXuxianFrame.rectTransform.anchoredPosition = poss1[mdata_ques_indexs[mdata_guanka_count]];
        // Eased drop: sin(pi/2 * t) moves fast at first and slows near the end, over about twenty
        // 0.01 s steps. The exact end positions are then set to remove the error of the stepped t.
        for (float i = 0f; i < 1f; i += 0.05f)
        {
            for (int j = 0; j < 6; ++j)
            {
                mFrames[j].mRtran.anchoredPosition = Vector2.Lerp(poss0[j], poss1[j], Mathf.Sin(Mathf.PI * 0.5f * i));
            }
            yield return new WaitForSeconds(0.01f);
        }
        for (int i = 0; i < 6; ++i)
        {
            mFrames[i].mRtran.anchoredPosition = poss1[i];
        }

        // Candidates must be built after the hidden frame has filled mAnswer. FlushAnswer leaves
        // their mFrame disabled, and they are enabled here while the fade-in coroutine is still
        // running.
        FlushAnswer();
        StartCoroutine(TFlushAnswer());
        mFrames[6].mFrame.enabled = true;
        mFrames[7].mFrame.enabled = true;
        mFrames[8].mFrame.enabled = true;

        // Tip sound names get the suffix from ApkInfo.GetTipsLastName, as every tip in this class
        // does.
        mSound.PlayTipDefaultAb("tip规则1" + ApkInfo.GetTipsLastName());
    }

    private IEnumerator TStartGuanka2()
    {
        yield return new WaitForSeconds(0.2f);
        // Cleared so that an OK press before any cell is chosen counts as wrong in TOnClkUp.
        mSelectFrame = null;
        if (null != mXuxianFrame)
        {
            mXuxianFrame.gameObject.SetActive(false);
        }
        for (int i = 0; i < 6; ++i)
        {
            if (mdata[mdata_guanka_count].play_type) mFrames[i].Flush(mdata[mdata_guanka_count].animal_num[0] + i, mdata[mdata_guanka_count].animal_num[1] - i, mdata[mdata_guanka_count].animal_id[0], mdata[mdata_guanka_count].animal_id[1]);
            else mFrames[i].Flush(mdata[mdata_guanka_count].animal_num[0] - i, mdata[mdata_guanka_count].animal_num[1] + i, mdata[mdata_guanka_count].animal_id[0], mdata[mdata_guanka_count].animal_id[1]);
            // In popup levels the hidden frame stays active with its heads hidden, so its empty
            // cells are visible to fill.
            if (i == mdata_ques_indexs[mdata_guanka_count])
            {
                mFrames[i].HideHead();
                mAnswer.Copy(mFrames[i].animal_num0, mFrames[i].animal_num1, mFrames[i].animal_id0, mFrames[i].animal_id1, mdata[mdata_guanka_count].play_type);
            }
            mFrames[i].transform.localScale = new Vector3(1f, 1f, 1f);
            mFrames[i].SetColor(0);
            mFrames[i].CanClkFrame(false);
            mFrames[i].CanClkFrameBg(false);
        }
        // Only the hidden frame's cell backgrounds are enabled for clicks here.
        mFrames[mdata_ques_indexs[mdata_guanka_count]].CanClkFrameBg(true);

        mSound.PlayShort("素材出现通用音效");

        // Wider columns at full scale give x -380, -40 and 300, with the same rows and the same
        // 1000-unit drop as pick levels.
        float gap_x = 340f;
        float gap_y = 320f;

        List<Vector2> poss0 = new List<Vector2>();
        List<Vector2> poss1 = new List<Vector2>();
        for (int i = 0; i < 2; ++i)
        {
            for (int j = 0; j < 3; ++j)
            {
                poss0.Add(new Vector2(-gap_x + j * gap_x -40f, gap_y- i * gap_y + 800));
                poss1.Add(new Vector2(-gap_x + j * gap_x -40f, gap_y- i * gap_y - 200));
            }
        }

        for (float i = 0f; i < 1f; i += 0.05f)
        {
            for (int j = 0; j < 6; ++j)
            {
                mFrames[j].mRtran.anchoredPosition = Vector2.Lerp(poss0[j], poss1[j], Mathf.Sin(Mathf.PI * 0.5f * i));
            }
            yield return new WaitForSeconds(0.01f);
        }
        for (int i = 0; i < 6; ++i)
        {
            mFrames[i].mRtran.anchoredPosition = poss1[i];
        }

        // The OK button slides in, which also sets can_click_ok.
        ShowOKBtn(true);
        mSound.PlayTipDefaultAb("tip规则2" + ApkInfo.GetTipsLastName());
        // The hand is placed at the hidden frame's first cell background plus a small offset,
        // using the grid position just set.
        if (null == mHand)
        {
            mHand = GuideHandCtl.Create(this.transform);
            mHand.GuideTipClick(0.8f, 0.7f, true, true, "hand1");
            mHand.transform.localPosition = mFrames[mdata_ques_indexs[mdata_guanka_count]].mRtran.anchoredPosition3D + mFrames[mdata_ques_indexs[mdata_guanka_count]].mFrameBg[0].image.rectTransform.anchoredPosition3D + new Vector3(10f, -25f);
        }
    }

    /// <summary>
    /// Builds four levels from six fixed count pairs. Each pair sums to 7, 8 or 9, and its larger
    /// entry is at least 6, so counting it down over five frames still ends at 1 or more.
    /// </summary>
    public void ResetData()
    {
        mdata_guanka_count = 0;
        // Hidden-cell index per level, drawn from 0 to 5.
        mdata_ques_indexs = Common.GetMutexValue(0, 5, 4);

        mdata.Clear();

        List<string> mdata_ques_ids = new List<string>()
                {
                    "1-6",  "1-7",  "1-8",
                    "2-6",  "2-7",
                    "3-6",
                };
        // Both lists are used only as indexes into mdata_ques_ids: the first for data0 and data1,
        // the second for data2 and data3.
        List<int> mdata_ques_animal_index = Common.GetMutexValue(0, 5, 2);
        List<int> mdata_ques_play_type    = Common.GetMutexValue(0, 5, 2);
        // Eight ids, taken two per level in order below.
        List<int> mdata_ques_animals      = Common.GetMutexValue(1, 14, 8);
        for (; mdata_ques_animals.Contains(10); ) mdata_ques_animals = Common.GetMutexValue(1, 14, 8); //去掉第10个动物叫声

        GuankaData data0 = new GuankaData();
        GuankaData data1 = new GuankaData();
        GuankaData data2 = new GuankaData();
        GuankaData data3 = new GuankaData();
        data0.animal_id[0] = mdata_ques_animals[0];
        data0.animal_id[1] = mdata_ques_animals[1];
        data1.animal_id[0] = mdata_ques_animals[2];
        data1.animal_id[1] = mdata_ques_animals[3];
        data2.animal_id[0] = mdata_ques_animals[4];
        data2.animal_id[1] = mdata_ques_animals[5];
        data3.animal_id[0] = mdata_ques_animals[6];
        data3.animal_id[1] = mdata_ques_animals[7];

        int num0;
        int num1;

        // For example, "1-6" splits into 1 and 6. With play_type true, the smaller count stays
        // first, so animal 0 rises from it.
        string[] nums = mdata_ques_ids[mdata_ques_animal_index[0]].Split('-');
        num0 = int.Parse(nums[0]);
        num1 = int.Parse(nums[1]);
        data0.animal_num[0] = num0;
        data0.animal_num[1] = num1;
        data0.play_type = true;

        nums = mdata_ques_ids[mdata_ques_animal_index[1]].Split('-');
        num0 = int.Parse(nums[0]);
        num1 = int.Parse(nums[1]);
        // Swapped for play_type false, so animal 0 starts at the larger count and falls; "1-7"
        // gives (7,1), then (6,2) and so on.
        data1.animal_num[0] = num1;
        data1.animal_num[1] = num0;
        data1.play_type = false;

        nums = mdata_ques_ids[mdata_ques_play_type[0]].Split('-');
        num0 = int.Parse(nums[0]);
        num1 = int.Parse(nums[1]);
        data2.animal_num[0] = num0;
        data2.animal_num[1] = num1;
        data2.play_type = true;

        nums = mdata_ques_ids[mdata_ques_play_type[1]].Split('-');
        num0 = int.Parse(nums[0]);
        num1 = int.Parse(nums[1]);
        data3.animal_num[0] = num1;
        data3.animal_num[1] = num0;
        data3.play_type = false;

        // A coin flip on an even draw decides whether the rising or the falling level comes first.
        // The same is done for the two popup levels, so each mode gets one level in each
        // direction.
        if (Random.Range(0, 1000) % 2 == 0)
        {
            this.mdata.Add(data0);
            this.mdata.Add(data1);
        }
        else
        {
            this.mdata.Add(data1);
            this.mdata.Add(data0);
        }

        if (Random.Range(0, 1000) % 2 == 0)
        {
            this.mdata.Add(data2);
            this.mdata.Add(data3);
        }
        else
        {
            this.mdata.Add(data3);
            this.mdata.Add(data2);
        }
    }

    /// <summary>
    /// Restart callback for the game-over panel: it rebuilds the level data, which also resets the
    /// counter to 0, and replays from the first pick level.
    /// </summary>
    public void Reset()
    {
        TopTitleCtl.instance.Reset();
        ResetData();
        StartCoroutine(TStartGuanka1());
    }

    /// <summary>
    /// Called by Invoke one second after Start.
    /// </summary>
    public void Init()
    {
        TopTitleCtl.instance.Reset();

        SoundManager.instance.PlayBgAsync("bgmusic_loop2", "bgmusic_loop2", 0.5f);
    }

    /// <summary>
    /// Builds three candidates for the hidden frame. Index 2 holds the correct counts, and indexes
    /// 0 and 1 hold the answer's counts nudged by one according to the neighbour codes below.
    /// </summary>
    public void FlushAnswer()
    {
        // Codes form a 3x3 grid around the answer with the centre missing. The row gives the
        // change to count 0 (-1, 0, +1) and the column the change to count 1, as the switch
        // applies.
        List<int> mMayIndexs = new List<int>() 
        { 
            0, 1, 2, 
            3,    4, 
            5, 6, 7
        };
        
        List<GuankaData> datas = new List<GuankaData>() { new GuankaData(), new GuankaData(), new GuankaData() };
        //---------------
        datas[0].animal_id[0] = mAnswer.animal_id[0];
        datas[0].animal_id[1] = mAnswer.animal_id[1];
        datas[1].animal_id[0] = mAnswer.animal_id[0];
        datas[1].animal_id[1] = mAnswer.animal_id[1];
        datas[2].animal_id[0] = mAnswer.animal_id[0];
        datas[2].animal_id[1] = mAnswer.animal_id[1];
        datas[2].animal_num[0] = mAnswer.animal_num[0];
        datas[2].animal_num[1] = mAnswer.animal_num[1];

        // Codes that would lower a zero count are dropped, so no candidate shows a negative
        // number.
        if (mAnswer.animal_num[0] == 0)
        {
            if (mMayIndexs.Contains(0)) mMayIndexs.Remove(0);
            if (mMayIndexs.Contains(1)) mMayIndexs.Remove(1);
            if (mMayIndexs.Contains(2)) mMayIndexs.Remove(2);
        }
        if (mAnswer.animal_num[1] == 0)
        {
            if (mMayIndexs.Contains(0)) mMayIndexs.Remove(0);
            if (mMayIndexs.Contains(3)) mMayIndexs.Remove(3);
            if (mMayIndexs.Contains(5)) mMayIndexs.Remove(5);
        }
        // When the total is 9 or more, codes that raise the total (4, 6, 7) are dropped, while
        // codes 2 and 5 keep it. Example: answer (4,5) leaves codes 0, 1, 2, 3 and 5.
        if (mAnswer.animal_num[0] + mAnswer.animal_num[1] >= 9)
        {
            if (mMayIndexs.Contains(4)) mMayIndexs.Remove(4);
            if (mMayIndexs.Contains(6)) mMayIndexs.Remove(6);
            if (mMayIndexs.Contains(7)) mMayIndexs.Remove(7);
        }

        // The first two codes of the list returned by Common.BreakRank become the two wrong
        // candidates. Each code changes at least one count, so neither equals the answer.
        mMayIndexs = Common.BreakRank(mMayIndexs);
        for (int i = 0; i < 2; ++i)
        {
            switch (mMayIndexs[i])
            {
                case 0:
                    datas[i].animal_num[0] = mAnswer.animal_num[0] - 1;
                    datas[i].animal_num[1] = mAnswer.animal_num[1] - 1;
                    break;
                case 1:
                    datas[i].animal_num[0] = mAnswer.animal_num[0] - 1;
                    datas[i].animal_num[1] = mAnswer.animal_num[1];
                    break;
                case 2:
                    datas[i].animal_num[0] = mAnswer.animal_num[0] - 1;
                    datas[i].animal_num[1] = mAnswer.animal_num[1] + 1;
                    break;
                case 3:
                    datas[i].animal_num[0] = mAnswer.animal_num[0];
                    datas[i].animal_num[1] = mAnswer.animal_num[1] - 1;
                    break;
                case 4:
                    datas[i].animal_num[0] = mAnswer.animal_num[0];
                    datas[i].animal_num[1] = mAnswer.animal_num[1] + 1;
                    break;
                case 5:
                    datas[i].animal_num[0] = mAnswer.animal_num[0] + 1;
                    datas[i].animal_num[1] = mAnswer.animal_num[1] - 1;
                    break;
                case 6:
                    datas[i].animal_num[0] = mAnswer.animal_num[0] + 1;
                    datas[i].animal_num[1] = mAnswer.animal_num[1];
                    break;
                case 7:
                    datas[i].animal_num[0] = mAnswer.animal_num[0] + 1;
                    datas[i].animal_num[1] = mAnswer.animal_num[1] + 1;
                    break;
            }
        }
        // Candidates also pass through Common.BreakRank before being placed in frames 6 to 8.
        datas = Common.BreakRank(datas);
        // Three positions come from Common.PosSortByHeight, shifted 480 right and 30 down, at
        // scale 0.7. mFrame is left disabled, so callers decide when the candidates become
        // clickable.
        List<Vector3> answer_poss = Common.PosSortByHeight(950f, 3);
        for (int i = 0; i < 3; ++i)
        {
            mFrames[i + 6].Flush(datas[i].animal_num[0], datas[i].animal_num[1], datas[i].animal_id[0], datas[i].animal_id[1]);
            mFrames[i + 6].transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            mFrames[i + 6].mRtran.anchoredPosition3D = answer_poss[i] + new Vector3(480, -30, 0);
            mFrames[i + 6].SetColor(1);
            mFrames[i + 6].mFrame.enabled = false;

        }
    }

    /// <summary>
    /// Fades the three candidates in by stepping SetColor from 0 toward 1 over about twenty 0.01 s
    /// waits, then sets 1 exactly.
    /// </summary>
    private IEnumerator TFlushAnswer()
    {
        mSound.PlayShort("素材出现通用音效");
        for (float i = 0; i < 1f; i += 0.05f)
        {
            mFrames[6].SetColor(i);
            mFrames[7].SetColor(i);
            mFrames[8].SetColor(i);
            yield return new WaitForSeconds(0.01f);
        }
        mFrames[6].SetColor(1);
        mFrames[7].SetColor(1);
        mFrames[8].SetColor(1);
    }

    /// <summary>
    /// Click handler for a candidate in pick levels. Disabling mFrame on all three candidates first
    /// blocks further clicks until the animation finishes.
    /// </summary>
    public void callbackkGuanka1_OnClk(AnimalLogicFrame frame)
    {
        mSound.PlayShort("按钮0");
        mFrames[6].mFrame.enabled = false;
        mFrames[7].mFrame.enabled = false;
        mFrames[8].mFrame.enabled = false;
        StartCoroutine(TGuanka1_Clk(frame));
    }

    private IEnumerator TGuanka1_Clk(AnimalLogicFrame frame)
    {
        // Start and target poses: the target is the hidden frame's position and 0.9 scale, so the
        // candidate grows from 0.7 as it lands.
        Vector3 pos0 = frame.mRtran.anchoredPosition3D;
        Vector3 pos1 = mFrames[mdata_ques_indexs[mdata_guanka_count]].mRtran.anchoredPosition3D;
        Vector3 scale0 = frame.transform.localScale;
        Vector3 scale1 = mFrames[mdata_ques_indexs[mdata_guanka_count]].transform.localScale;
        // Arc height is 200 for starts above y 100 or below -100, and 100 otherwise.
        float height = 0f;
        if (pos0.y > 100) height = 200f;
        else if (pos0.y < -100) height = 200f;
        else height = 100f;

        float time = 0f;
        // The step size sets the flight length. Hidden cells in the left column (x -420) use 0.05,
        // about 20 steps; the right column (x 180) uses 0.06, about 17; the middle (x -120) uses
        // 0.07, about 15.
        if (mFrames[mdata_ques_indexs[mdata_guanka_count]].mRtran.anchoredPosition.x < -300f) time = 0.05f;
        else if (mFrames[mdata_ques_indexs[mdata_guanka_count]].mRtran.anchoredPosition.x > 100f) time = 0.06f;
        else time = 0.07f;

        for (float i = 0f; i < 1f; i += time)
        {
            // A straight-line lerp plus sin(pi t) * height, which is 0 at both ends and peaks
            // halfway.
            frame.mRtran.anchoredPosition3D = Vector3.Lerp(pos0, pos1, i) + new Vector3(0, Mathf.Sin(Mathf.PI * i) * height);
            frame.mRtran.localScale = Vector3.Lerp(scale0, scale1, i);
            yield return new WaitForSeconds(0.01f);
        }
        frame.mRtran.anchoredPosition3D = pos1;
        frame.mRtran.localScale = scale1;
        yield return new WaitForSeconds(0.5f);
        // Only counts are compared; every candidate copies the answer's animal ids, so ids always
        // match.
        if (frame.animal_num0 == mAnswer.animal_num[0] && frame.animal_num1 == mAnswer.animal_num[1])
        {
            instance.mSound.StopTip();
            mXuxianFrame.gameObject.SetActive(false);
            // The hidden frame reappears and the chosen candidate is parked at x 2000, with
            // ShowHead revealing the hidden frame's heads.
            mFrames[mdata_ques_indexs[mdata_guanka_count]].gameObject.SetActive(true);
            GlobalParam.AddQuesCorrect();
            mSound.PlayShort("消除小星星");
            // The effect is created once under this transform, then moved to the landing point
            // each time.
            if (null == mFxStar)
            {
                mFxStar = ResManager.GetPrefab("effect_star0", "effect_star3").GetComponent<ParticleSystem>();
                UguiMaker.InitGameObj(mFxStar.gameObject, this.transform, "mFxStar", frame.mRtran.anchoredPosition3D, Vector3.one);
            }
            mFxStar.transform.localPosition = frame.mRtran.anchoredPosition3D;
            frame.mRtran.anchoredPosition = new Vector2(2000f, 0f);
            mFrames[mdata_ques_indexs[mdata_guanka_count]].ShowHead();
            this.mFxStar.Play();

            yield return new WaitForSeconds(1f);

            // A star is awarded only when leaving level 1, after both pick levels.
            if (mdata_guanka_count == 1)
            {
                TopTitleCtl.instance.AddStar();
            }

            // The chosen frame is excluded from the fade. The other two candidates fade over about
            // 34 steps of 0.03 and are then parked at x 2000.
            frame.Blue2Red();
            for (float i = 0f; i < 1f; i += 0.03f)
            {
                for (int j = 6; j < 9; ++j)
                {
                    if (mFrames[j] != frame)
                    {
                        mFrames[j].SetColor(1f - i);
                    }
                }
                yield return new WaitForSeconds(0.01f);
            }
            for (int j = 6; j < 9; ++j)
            {
                if (mFrames[j] != frame)
                {
                    mFrames[j].SetColor(0f);
                    mFrames[j].mRtran.anchoredPosition = new Vector2(2000f, 0f);
                }
            }

            float p = 0f;
            List<Vector3> poss0 = new List<Vector3>();
            List<Vector3> poss1 = new List<Vector3>();
            // Each grid frame animates, turns its first-animal background red and reads its
            // animal_num0 aloud, one second apart. End positions 800 units lower are collected for
            // the exit slide.
            for (int i = 0; i < 6; ++i)
            {
                mFrames[i].ShowHeadSpine();
                mFrames[i].AnimalBg2Red(0);
                mSound.PlayTip("number_sound", "" + mFrames[i].animal_num0 + ApkInfo.GetTipsLastName());
                yield return new WaitForSeconds(1f);

                poss0.Add(mFrames[i].mRtran.anchoredPosition3D);
                poss1.Add(mFrames[i].mRtran.anchoredPosition3D + new Vector3(0, -800f, 0));
            }
            yield return new WaitForSeconds(0.5f);
            // A second pass reads every animal_num1 the same way, switching the second animal's
            // background.
            for (int i = 0; i < 6; ++i)
            {
                mFrames[i].ShowHeadSpine();
                mFrames[i].AnimalBg2Zi(1);
                mSound.PlayTip("number_sound", "" + mFrames[i].animal_num1 + ApkInfo.GetTipsLastName());
                yield return new WaitForSeconds(1f);
            }
            yield return new WaitForSeconds(1f);
            mSound.PlayTipDefaultAb("tip很厉害你发现规律了呢" + ApkInfo.GetTipsLastName());
            yield return new WaitForSeconds(4.5f);
            mSound.PlayShort("素材出去通用");

            // Exit slide with the same sine ease; CleanSpine runs only after the frames have moved
            // out.
            for (float i = 0f; i < 1f; i += 0.05f)
            {
                p = Mathf.Sin(Mathf.PI * 0.5f * i);
                for (int j = 0; j < 6; ++j)
                {
                    mFrames[j].mRtran.anchoredPosition3D = Vector3.Lerp(poss0[j], poss1[j], p);
                }
                yield return new WaitForSeconds(0.01f);
            }
            for (int i = 0; i < 6; ++i)
            {
                mFrames[i].CleanSpine();
            }
            // Advance the level: after level 0 comes another pick level, and after level 1 the
            // first popup level.
            mdata_guanka_count += 1;
            if (mdata_guanka_count < 2)
            {
                StartCoroutine(TStartGuanka1());
            }
            else
            {
                StartCoroutine(TStartGuanka2());
            }
        }
        else
        {
            // Wrong pick: the error is counted, a sound plays, and one of two tips is chosen by
            // coin flip.
            GlobalParam.AddQuesError();
            mSound.PlayShort("按钮点击错误");
            mSound.PlayTipDefaultAb((Random.Range(0, 1000) % 2 == 0 ? "tip不对呢" : "tip再试一次吧") + ApkInfo.GetTipsLastName());
            Vector3 angle = Vector3.zero;
            // The hidden cell and chosen candidate shake together with a 5-degree amplitude; sin(6
            // pi t) gives three full swings.
            for (float i = 0f; i < 1f; i += 0.06f)
            {
                angle.z = Mathf.Sin(Mathf.PI * 6f * i) * 5f;
                mFrames[mdata_ques_indexs[mdata_guanka_count]].mRtran.localEulerAngles = angle;
                frame.mRtran.localEulerAngles = angle;
                yield return new WaitForSeconds(0.01f);
            }
            mFrames[mdata_ques_indexs[mdata_guanka_count]].mRtran.localEulerAngles = Vector3.zero;
            frame.mRtran.localEulerAngles = Vector3.zero;
            mSound.PlayShort("move_reset");
            bool is_flush = false;
            // The candidate flies back while all three candidates rotate toward -180 degrees.
            // FlushAnswer runs once t passes 0.45, so new wrong candidates replace the old ones
            // mid-turn.
            for (float i = 0f; i < 1f; i += 0.05f)
            {
                frame.mRtran.anchoredPosition3D = Vector3.Lerp(pos1, pos0, i);
                frame.mRtran.localScale = Vector3.Lerp(scale1, scale0, i);
                angle.z = -180f * i;
                for (int j = 6; j < 9; ++j)
                {
                    mFrames[j].mRtran.localEulerAngles = angle;
                }
                yield return new WaitForSeconds(0.01f);
                if (!is_flush && i > 0.45f)
                {
                    is_flush = true;
                    FlushAnswer();
                }
            }
            frame.mRtran.anchoredPosition3D = pos0;
            frame.mRtran.localScale = scale0;
            // Rotation snaps back to 0, and clicks are re-enabled only after the candidates have
            // been swapped.
            for (int j = 6; j < 9; ++j)
            {
                mFrames[j].mRtran.localEulerAngles = new Vector3(0, 0);
            }
            mFrames[6].mFrame.enabled = true;
            mFrames[7].mFrame.enabled = true;
            mFrames[8].mFrame.enabled = true;
        }
    }

    /// <summary>
    /// Popup-mode cell click. index is the cell within the frame, matching mHead and mFrameBg; the
    /// guide hand is hidden on the first use.
    /// </summary>
    public void callbackGuanka2_OnClk(AnimalLogicFrame frame, int index)
    {
        if (mHand.gameObject.activeSelf) mHand.gameObject.SetActive(false);
        mSound.PlayShort("音效0");
        // The first call builds the popup, and later calls reactivate its root.
        if (null == mBtnClose)
        {
            // A transparent 1423x800 button behind the popup, so a click anywhere outside the
            // choices closes it through OnClkClose.
            mBtnClose = UguiMaker.newButton("mBtnClose", this.transform, "public", "white", LoadResourcesEnum.Ab);
            mBtnClose.transition = Selectable.Transition.None;
            mBtnClose.image.color = new Color(1, 1, 1, 0);
            mBtnClose.image.rectTransform.sizeDelta = new Vector2(1423, 800);
            mBtnClose.onClick.AddListener(OnClkClose);

            mBtnBg = UguiMaker.newImage("mBtnBg", mBtnClose.transform, "animallogic_sprite", "choose", false, LoadResourcesEnum.Ab);
            mBtnBg.type = Image.Type.Sliced;
            mBtnBg.rectTransform.sizeDelta = new Vector2(300, 100);

            //动物0
            mBtnAnimal0 = UguiMaker.newButton("mBtnAnimal0", mBtnBg.transform, "animallogic_sprite", "choose", LoadResourcesEnum.Ab);
            // Inside mBtnBg the choices run left to right: empty at x -100, animal 0 at 0 and
            // animal 1 at 100.
            mBtnAnimal0.transition = Selectable.Transition.None;
            mBtnAnimal0.onClick.AddListener(OnClkAnimal0);
            mBtnAnimal0.image.color = new Color(1, 1, 1, 0);
            mBtnAnimal0.image.rectTransform.anchoredPosition = new Vector2(0, 0);
            mBtnImg0 = UguiMaker.newImage("mBtnImg0", mBtnAnimal0.transform, "aa_animal_head", frame.animal_id1.ToString(), false, LoadResourcesEnum.Ab);
            mBtnImg0.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            //动物1
            mBtnAnimal1 = UguiMaker.newButton("mBtnAnimal1", mBtnBg.transform, "animallogic_sprite", "choose", LoadResourcesEnum.Ab);
            mBtnAnimal1.transition = Selectable.Transition.None;
            mBtnAnimal1.onClick.AddListener(OnClkAnimal1);
            mBtnAnimal1.image.color = new Color(1, 1, 1, 0);
            mBtnAnimal1.image.rectTransform.anchoredPosition = new Vector2(100, 0);
            mBtnImg1 = UguiMaker.newImage("mBtnImg1", mBtnAnimal1.transform, "aa_animal_head", frame.animal_id1.ToString(), false, LoadResourcesEnum.Ab);
            mBtnImg1.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            //空
            mBtnKong = UguiMaker.newButton("mBtnKong", mBtnBg.transform, "animallogic_sprite", "choose_frame", LoadResourcesEnum.Ab);
            mBtnKong.transition = Selectable.Transition.None;
            mBtnKong.onClick.AddListener(OnClkKong);
            mBtnKong.image.rectTransform.anchoredPosition = new Vector2(-100, 0);
            mBtnKong.transform.localScale = new Vector3(0.6f, 0.6f, 1f);

            // Pointer triangle, which TShowClose repositions and flips.
            mBtnBgSanjiaoxing = UguiMaker.newImage("mBtnBgSanjiaoxing", mBtnBg.transform, "animallogic_sprite", "choose1", false, LoadResourcesEnum.Ab);
            mBtnBgSanjiaoxing.rectTransform.anchoredPosition = new Vector2(0, -60f);
        }
        else
        {
            mBtnClose.gameObject.SetActive(true);
        }
        mSelectFrame = frame;
        mSelectIndex = index;
        // Head sprites are refreshed on every open because the selected frame's ids change per
        // level.
        mBtnImg0.sprite = ResManager.GetSprite("aa_animal_head", frame.animal_id0.ToString());
        mBtnImg1.sprite = ResManager.GetSprite("aa_animal_head", frame.animal_id1.ToString());
        StartCoroutine("TShowClose");
    }

    /// <summary>
    /// Deactivating the root button hides the whole popup, since every popup widget is its child.
    /// </summary>
    public void OnClkClose()
    {
        mBtnClose.gameObject.SetActive(false);
    }

    /// <summary>
    /// Writes animal 0's head into the selected cell and closes the popup. OnClkAnimal1 does the
    /// same with animal 1, and OnClkKong clears the cell.
    /// </summary>
    public void OnClkAnimal0()
    {
        mSound.PlayShort("音效0");
        mSelectFrame.mHead[mSelectIndex].sprite = ResManager.GetSprite("aa_animal_head", mSelectFrame.animal_id0.ToString(), LoadResourcesEnum.Ab);
        mSelectFrame.mHead[mSelectIndex].gameObject.SetActive(true);
        OnClkClose();
    }

    public void OnClkAnimal1()
    {
        mSound.PlayShort("音效0");
        mSelectFrame.mHead[mSelectIndex].sprite = ResManager.GetSprite("aa_animal_head", mSelectFrame.animal_id1.ToString(), LoadResourcesEnum.Ab);
        mSelectFrame.mHead[mSelectIndex].gameObject.SetActive(true);
        OnClkClose();
    }

    public void OnClkKong()
    {
        mSound.PlayShort("音效0");
        mSelectFrame.mHead[mSelectIndex].gameObject.SetActive(false);
        OnClkClose();
    }

    /// <summary>
    /// The popup anchor is the frame's position plus the cell background's position, with x clamped
    /// to at least -450. Cells above y 219 get the popup 100 below with the pointer flipped upward;
    /// others get it 100 above with the pointer downward.
    /// </summary>
    private IEnumerator TShowClose()
    {
        Vector3 pos = mSelectFrame.mRtran.anchoredPosition + mSelectFrame.mFrameBg[mSelectIndex].image.rectTransform.anchoredPosition;
        Debug.Log(pos);
        if (pos.x < -450) pos.x = -450f;
        if (pos.y > 219f)
        {
            mBtnBg.rectTransform.anchoredPosition3D = pos + new Vector3(0f,-100f);
            mBtnBgSanjiaoxing.rectTransform.anchoredPosition = new Vector2(0, 55.6f);
            mBtnBgSanjiaoxing.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
        }
        else
        {
            mBtnBg.rectTransform.anchoredPosition3D = pos + new Vector3(0f, 100f);
            mBtnBgSanjiaoxing.rectTransform.anchoredPosition = new Vector2(0, -55.6f);
            mBtnBgSanjiaoxing.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        }
        // Pop-in: the scale eases from 0 to 1.2 over about ten 0.01 s steps.
        Vector3 s0 = Vector3.zero;
        Vector3 s1 = new Vector3(1.2f, 1.2f, 0f);
        for (float i = 0f; i < 1f; i+= 0.1f)
        {
            float p = Mathf.Sin(Mathf.PI * 0.5f * i);
            mBtnBg.transform.localScale = Vector3.Lerp(s0, s1, p);
            yield return new WaitForSeconds(0.01f);
        }
        mBtnBg.transform.localScale = s1;
    }

    /// <summary>
    /// Linear shrink from scale 1 to 0 over about thirteen steps.
    /// </summary>
    private IEnumerator THideClose()
    {
        Vector3 s0 = Vector3.zero;
        Vector3 s1 = new Vector3(1f, 1f, 1f);
        for (float i = 0f; i < 1f; i+= 0.08f)
        {
            mBtnBg.transform.localScale = Vector3.Lerp(s1, s0, i);
            yield return new WaitForSeconds(0.01f);
        }
        mBtnBg.transform.localScale = s0;

    }

    /// <summary>
    /// The sprite is reset to the up state on every call, so an earlier press cannot leave it
    /// pressed.
    /// </summary>
    public void ShowOKBtn(bool isShow)
    {
        if (null == mOK)
        {
            mOK = UguiMaker.newImage("mOK", this.transform,"animallogic_sprite","btn_ok_up",true,LoadResourcesEnum.Ab);
            EventTriggerListener.Get(mOK.gameObject).onDown = OnClkDown;
            EventTriggerListener.Get(mOK.gameObject).onUp = OnClkUp;
        }
        mOK.sprite = ResManager.GetSprite("animallogic_sprite", "btn_ok_up");
        StartCoroutine(TShowOKBtn(isShow));
    }

    /// <summary>
    /// Gate for OK press and release: true once the button starts sliding in, false while a check
    /// runs, and true again after a wrong answer.
    /// </summary>
    private bool can_click_ok = false;

    /// <summary>
    /// Shows only the pressed sprite and sound; the answer is checked on release.
    /// </summary>
    public void OnClkDown(GameObject go)
    {
        if (!can_click_ok) return;
        mOK.sprite = ResManager.GetSprite("animallogic_sprite", "btn_ok_down");
        mSound.PlayShort("button_down");
    }

    public void OnClkUp(GameObject go)
    {
        if (!can_click_ok) return;
        mSound.PlayShort("button_up");
        mOK.sprite = ResManager.GetSprite("animallogic_sprite", "btn_ok_up");
        StartCoroutine("TOnClkUp");
    }

    /// <summary>
    /// can_click_ok is cleared first, so repeated releases during the animation are ignored.
    /// </summary>
    private IEnumerator TOnClkUp()
    {
        can_click_ok = false;
        // A null mSelectFrame, meaning no cell was opened this level, counts as wrong; otherwise
        // the frame's Guanka2Check decides.
        if (null != mSelectFrame && mSelectFrame.Guanka2Check())
        {
            GlobalParam.AddQuesCorrect();
            mSound.PlayShort("按钮点击正确");
            mSound.PlayTipDefaultAb("tip做得很好" + ApkInfo.GetTipsLastName());
            // A star is awarded only after the last level, 3.
            if (mdata_guanka_count == 3)
            {
                TopTitleCtl.instance.AddStar();
            }


            // The effect is parented to the OK button at its centre.
            if (null == mFxStar2)
            {
                mFxStar2 = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
                UguiMaker.InitGameObj(mFxStar2.gameObject, this.mOK.transform, "mFxStar2", Vector3.zero, Vector3.one);
            }
            this.mFxStar2.Play();

            //转场动画
            float p = 0f;
            List<Vector3> poss0 = new List<Vector3>();
            List<Vector3> poss1 = new List<Vector3>();
            for (int i = 0; i < 6; ++i)
            {
                poss0.Add(mFrames[i].mRtran.anchoredPosition3D);
                poss1.Add(mFrames[i].mRtran.anchoredPosition3D + new Vector3(0, -800f, 0));
                mFrames[i].ShowHeadSpine();
            }
            mSound.PlayShort("正确按钮喷发星星");
            // After 3.5 s the OK button slides out, which does not reset can_click_ok, and the
            // grid slides 800 units down.
            yield return new WaitForSeconds(3.5f);
            this.ShowOKBtn(false);
            mSound.PlayShort("素材出去通用");

            for (float i = 0f; i < 1f; i += 0.05f)
            {
                p = Mathf.Sin(Mathf.PI * 0.5f * i);
                for (int j = 0; j < 6; ++j)
                {
                    mFrames[j].mRtran.anchoredPosition3D = Vector3.Lerp(poss0[j], poss1[j], p);
                }
                yield return new WaitForSeconds(0.01f);
            }
            for (int i = 0; i < 6; ++i)
            {
                mFrames[i].CleanSpine();
            }
            // Routing by counter: below 2 goes to a pick level, below 4 to a popup level, and
            // otherwise to the game over with Reset as the restart callback.
            mdata_guanka_count += 1;
            if (mdata_guanka_count < 2)
            {
                StartCoroutine(TStartGuanka1());
            }
            else if (mdata_guanka_count < 4)
            {
                StartCoroutine(TStartGuanka2());
            }
            else
            {
                GameOverCtl.GetInstance().Show(2,Reset);
            }
        }
        else
        {
            GlobalParam.AddQuesError();
            mSound.PlayShort("按钮点击错误");
            mSound.PlayTipDefaultAb((Random.Range(0, 1000) % 2 == 0 ? "tip不对呢" : "tip再试一次吧") + ApkInfo.GetTipsLastName());
            // Only the hidden frame shakes; after a further 0.5 s the OK button accepts presses
            // again.
            Vector3 angle = Vector3.zero;
            for (float i = 0f; i < 1f; i += 0.06f)
            {
                angle.z = Mathf.Sin(Mathf.PI * 6f * i) * 5f;
                mFrames[mdata_ques_indexs[mdata_guanka_count]].mRtran.localEulerAngles = angle;
                yield return new WaitForSeconds(0.01f);
            }
            mFrames[mdata_ques_indexs[mdata_guanka_count]].mRtran.localEulerAngles = Vector3.zero;
            yield return new WaitForSeconds(0.5f);
            this.can_click_ok = true;
        }
    }

    /// <summary>
    /// The button sits at x equal to half of Common.gWidth minus 80, sliding between y -500 and
    /// -330.
    /// </summary>
    private IEnumerator TShowOKBtn(bool isShow)
    {
        Vector3 pos0 = new Vector3(Common.gWidth * 0.5f -80f, -500f, 0);
        Vector3 pos1 = new Vector3(Common.gWidth * 0.5f -80f, -330, 0);
        if (isShow)
        {
            mSound.PlayShort("素材出现通用音效");
            // Clicks are enabled before the slide-in finishes.
            this.can_click_ok = true;
            for (float i = 0; i < 1f; i += 0.08f)
            {
                mOK.rectTransform.anchoredPosition3D = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * i));
                yield return new WaitForSeconds(0.01f);
            }
            mOK.rectTransform.anchoredPosition3D = pos1;
        }
        else
        {
            mSound.PlayShort("素材出去通用");
            for (float i = 0; i < 1f; i += 0.08f)
            {
                // sin(pi/2 t + pi/2) runs from 1 down toward 0, so the same lerp carries the
                // button from pos1 back to pos0.
                mOK.rectTransform.anchoredPosition3D = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * i + Mathf.PI * 0.5f));
                yield return new WaitForSeconds(0.01f);
            }
            mOK.rectTransform.anchoredPosition3D = pos0;
        }
    }
}

/*
 * Runs an arithmetic stepping-stone game. A pool of one-step sums and differences, with operands
 * and results from 1 to 10, is built once, and 18 of them are picked for each round. For each
 * question the player picks the hidden term of the equation in the title from three stones laid
 * out leftwards across three islands. TBegin builds the scene on first use and plays the intro,
 * and TShowQues sets up each question with its column of stones. callbackOnClk locks that column
 * and starts TJump, which either moves on to the next question or sinks the current island's
 * stones and replays from that island's first question. mdata_question_count is the shared cursor:
 * it indexes mdata_index and selects the island, the stone column and the position in mStones,
 * while mBg scrolls right as the animal moves left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class SeaAdventrueCtl : BaseScene
{
    /// <summary>
    /// One equation. count_flag true means addition and false means subtraction. numbers holds the
    /// two operands and then the result. answer_index (0 to 2) is the slot hidden behind the
    /// question mark, and answers holds the three values offered on the stones.
    /// </summary>
    public class GuankaData
    {
        public bool count_flag;
        public List<int> numbers;
        public List<int> answers;
        public int answer_index;

        /// <summary>
        /// Formats the equation from numbers, so count_flag false with {9, 4, 5} gives "9-4=5". It
        /// needs numbers to hold three entries.
        /// </summary>
        public string ToString()
        {
            return numbers[0] + (count_flag == true ? "+" : "-") + numbers[1] + "=" + numbers[2];
        }
    }


    /// <summary>
    /// Maps the question cursor through the picked index list into the pool. It is only usable once
    /// TShowQues has moved mdata_question_count from -1 to a value below mdata_index.Count.
    /// </summary>
    public SeaAdventrueCtl.GuankaData mCurrentData
    {
        get { return mdata_alldata[mdata_index[mdata_question_count]]; }
    }


    /// <summary>
    /// Pool of every candidate equation. TBegin fills it only while it is empty, so it survives
    /// Reset and later rounds reuse the same entries.
    /// </summary>
    public List<SeaAdventrueCtl.GuankaData> mdata_alldata = new List<SeaAdventrueCtl.GuankaData>();

    /// <summary>
    /// Cursor over mdata_index: -1 before the first question and 17 on the last. TJump also moves
    /// it back to the start of an island after a wrong answer.
    /// </summary>
    public int mdata_question_count;
    /// <summary>
    /// Pool positions chosen for the current round; TBegin refills it on every run.
    /// </summary>
    public List<int> mdata_index = new List<int>();
    public SoundManager mSound;

    /// <summary>
    /// Set in Awake to the live controller; TJump plays its sounds through it.
    /// </summary>
    public static SeaAdventrueCtl instance;

    public RectTransform mLayer;
    public Image         mBg;
    public Image         mBg1;
    public Image         mBg2;

    public Image     mIsland;
    public Image     mNightMask;
    public RawImage  mWave;
    public RawImage  mWave1;
    /// <summary>
    /// Three small islands, spaced 1338 apart from right to left. Question n places its stones near
    /// island n / 6, and that island is also where the animal returns after a miss.
    /// </summary>
    public Image[]   mDaoyu     = new Image[3];

    private RectTransform mTitle;
    private Image         mFlag0;
    private Image         mFlag1;

    /// <summary>
    /// Title cards for the first operand, the second operand and the result. mNumbers0 shows a
    /// single digit, or the 0 of 10, and mNumbers1 shows the leading digit, which is used only for
    /// 10.
    /// </summary>
    private Image[] mNumBg     = new Image[3];
    private Image[] mNumbers0  = new Image[3];
    private Image[] mNumbers1  = new Image[3];

    public ParticleSystem      mUfoEffect;
    public SeaAdventrueAnimal  mAnimal;

    /// <summary>
    /// One column of three stones per question reached, in question order. mStones[n] belongs to
    /// question n, and the last entry is the column currently being answered.
    /// </summary>
    public List<List<SeaAdventrueStone>> mStones = new List<List<SeaAdventrueStone>>();

    public GuideHandCtl mHand;

    /// <summary>
    /// The mBg position to scroll back to when a wrong answer replays the current island. It starts
    /// at the spot TWater gives mBg and moves only when the animal reaches a new island while the
    /// background scrolls.
    /// </summary>
    private Vector3 m_pos_daoyu = Vector3.zero;

    private Transform mEffectNumParent;

    private List<Image> mEffectNum = new List<Image>();

    void Awake()
    {
        // Set before Start runs, so every coroutine started afterwards can reach the controller
        // through instance.
        instance      = this;
        mSound        = gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("seaadventrue_sound");
    }

    void Start()
    {
        mSceneType = SceneEnum.CatchEggs;
        CallLoadFinishEvent();
        // After one second, Init resets the top title and starts the looping music; TBegin starts
        // its intro right away.
        Invoke("Init", 1f);
        StartCoroutine("TBegin");
    }

    public void Reset()
    {
        // Destroys every stone still alive, then empties the columns so the next TBegin starts
        // with no columns, matching the cursor it resets to -1. The equation pool and the scene
        // objects are kept.
        for (int i = 0; i < mStones.Count; i++)
        {
            for (int j = 0; j < mStones[i].Count; j++)
            {
                if(mStones[i][j] != null)
                    Destroy(mStones[i][j].gameObject);
            }
            mStones[i].Clear();
        }
        mStones.Clear();
        TopTitleCtl.instance.Reset();
        StartCoroutine("TBegin");
    }

    public void Init()
    {
        TopTitleCtl.instance.Reset();
        SoundManager.instance.PlayBgAsync("bgmusic_loop8", "bgmusic_loop8", 1f);
    }

    IEnumerator TBegin()
    {
        //生成对局
        if (mdata_alldata.Count == 0)
        {
            // Tries every a and b from 1 to 10 and keeps a+b or a-b only when the result is also 1
            // to 10. That gives 45 sums (such as 3+7=10) and 45 differences (such as 7-3=4), 90
            // equations in all; pairs like 5-5 or 6+5 are dropped.
            for (int i = 1; i <= 10; i++)
            {
                for (int j = 1; j <= 10; j++)
                {
                    int num_z, num_f;
                    num_z = i + j;
                    num_f = i - j;

                    //正数条件
                    if (0 < num_z && 10 >= num_z)
                    {
                        SeaAdventrueCtl.GuankaData data = new GuankaData(); ;
                        data.count_flag = true;
                        data.numbers    = new List<int>() {i, j, num_z};
                        mdata_alldata.Add(data);
                    }

                    if (0 < num_f && 10 >= num_f)
                    {
                        SeaAdventrueCtl.GuankaData data = new GuankaData(); ;
                        data.count_flag = false;
                        data.numbers    = new List<int>() {i, j, num_f};
                        mdata_alldata.Add(data);
                    }
                }
            }
        }

        Debug.Log(mdata_alldata.Count);
        // Starts one below zero because TShowQues increments the cursor before reading it.
        mdata_question_count = -1; //开始为0
        // Asks for 18 values within the range of pool positions. TJump treats question 17 as the
        // last, and TShowQues stops once the cursor reaches mdata_index.Count.
        mdata_index = Common.GetMutexValue(0, mdata_alldata.Count - 1, 18);

        // The retry position starts at the same spot where TWater places mBg.
        m_pos_daoyu = new Vector3(Common.gWidth * 0.5f, 0f);
        // Scene objects are built only on the first run. After Reset the existing ones are reused
        // and only the intro plays again.
        if (null == mBg)
        {
            mBg = UguiMaker.newImage("mBg", transform, "seaadventrue_sprite", "bg");
            mBg.type = Image.Type.Tiled;
            // mBg is pivoted on its right edge, and its content anchors to that edge. Content
            // therefore sits at negative x, running left along the 6000-wide strip, and moving mBg
            // right brings it into view.
            mBg.rectTransform.pivot      = new Vector2(1f, 0.5f);
            mBg.rectTransform.sizeDelta  = new Vector2(6000f, 960);
            
            mWave = UguiMaker.newRawImage("mWave", mBg.transform, "seaadventrue_texture", "wave");
            mWave.rectTransform.sizeDelta = mBg.rectTransform.sizeDelta;
            // Two layers of the same wave texture with different opacity; TWater scrolls their UVs
            // in opposite directions.
            mWave.color = new Color32(255, 255, 255, 30);
            mWave1 = UguiMaker.newRawImage("mWave1", mBg.transform, "seaadventrue_texture", "wave");
            mWave1.rectTransform.sizeDelta = mBg.rectTransform.sizeDelta;
            mWave1.color = new Color32(255, 255, 255, 200);

            mBg1 = UguiMaker.newImage("mBg1", mBg.transform, "seaadventrue_sprite", "bg1");
            mBg1.type = Image.Type.Tiled;
            mBg1.rectTransform.pivot = new Vector2(1f, 0.5f);
            mBg1.rectTransform.anchorMin        = new Vector2(1f, 0.5f);
            mBg1.rectTransform.anchorMax        = new Vector2(1f, 0.5f);
            mBg1.rectTransform.anchoredPosition = Vector2.zero;
            mBg1.rectTransform.sizeDelta        = mBg.rectTransform.sizeDelta;
            
            mLayer = UguiMaker.newGameObject("mLayer", mBg.transform).GetComponent<RectTransform>();
            mLayer.anchorMin = new Vector2(1f, 0.5f);
            mLayer.anchorMax = new Vector2(1f, 0.5f);
            mLayer.anchoredPosition = new Vector2(0f, 0f);
            // The layer gets its own Canvas with overrideSorting at order 2, so islands, the
            // animal and the UFO are sorted apart from the rest of mBg.
            mLayer.gameObject.AddComponent<Canvas>().overrideSorting = true;
            mLayer.gameObject.GetComponent<Canvas>().sortingOrder = 2;
            mLayer.gameObject.layer = LayerMask.NameToLayer("UI");
            
            mIsland = UguiMaker.newImage("mIsland", mLayer.transform, "seaadventrue_sprite", "island");
            mIsland.rectTransform.anchorMin = new Vector2(1f, 0.5f);
            mIsland.rectTransform.anchorMax = new Vector2(1f, 0.5f);
            // The final landing island, beyond the third small island; the last jump in TJump
            // targets (-4337, -49).
            mIsland.rectTransform.anchoredPosition = new Vector2(-4425f, -20f);
            mIsland.rectTransform.sizeDelta = new Vector2(768f, 760f);
            for (int i = 0; i < 3; i++)
            {
                mDaoyu[i] = UguiMaker.newImage("mDaoyu[" + i + "]", mLayer.transform, "seaadventrue_sprite", "dao");
                mDaoyu[i].rectTransform.anchorMin        = new Vector2(1f, 0.5f);
                mDaoyu[i].rectTransform.anchorMax        = new Vector2(1f, 0.5f);
                // Islands sit at x -300, -1638 and -2976 from mBg's right edge, each one 1338
                // further left.
                mDaoyu[i].rectTransform.anchoredPosition = new Vector2( -300 + i*(-1338), -150f);
             
                UguiMaker.InitGameObj(ResManager.GetPrefab("seaadventrue_prefab", "wave"), mDaoyu[i].transform, "wave" + i, new Vector3(-9f, -94f), Vector3.one);
            }
            
            mBg2 = UguiMaker.newImage("mBg2", transform, "seaadventrue_sprite", "bg2");
            mBg2.rectTransform.pivot = new Vector2(0.5f, 1f);
            mBg2.rectTransform.anchoredPosition = new Vector2(0, 470f);
        
            Image yun0 = UguiMaker.newImage("yun0", mBg2.transform, "seaadventrue_sprite", "yun0");
            yun0.rectTransform.anchoredPosition = new Vector2(-519f, -27f);
            Image yun1 = UguiMaker.newImage("yun1", mBg2.transform, "seaadventrue_sprite", "yun1");
            yun1.rectTransform.anchoredPosition = new Vector2(499f, -111f);
            yun1.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            
            //飞碟行走特效
            Vector3 pos3 = new Vector3(Common.gWidth * 0.5f - 300, 0f, 0f);
            mUfoEffect = ResManager.GetPrefab("seaadventrue_prefab", "ufo_effect1").GetComponent<ParticleSystem>();
            UguiMaker.InitGameObj(mUfoEffect.gameObject, transform, "ufo_effect1", pos3, Vector3.one);
        
            // A full-screen black mask that darkens the scene during the UFO intro.
            mNightMask = UguiMaker.newImage("mNightMask", transform, "public", "white");
            mNightMask.rectTransform.sizeDelta = new Vector2(1734f, 960f);
        }
        // Reset to half-transparent black on every run, then faded out as the UFO leaves.
        mNightMask.color = new Color(0, 0, 0, 0.5f);   
        mUfoEffect.Play();
        // Started on every run of TBegin; its loop never ends.
        StartCoroutine(TWater());
        
        mSound.PlayShortDefaultAb("ef飞碟");
        Image ufo = UguiMaker.newImage("ufo", mLayer, "seaadventrue_sprite", "ufo");
        ufo.rectTransform.anchorMin = new Vector2(1f, 0.5f);
        ufo.rectTransform.anchorMax = new Vector2(1f, 0.5f);
        
        Vector2 pos0, pos1;
        pos0 = mDaoyu[0].rectTransform.anchoredPosition;
        pos1 = mDaoyu[0].rectTransform.anchoredPosition;
        // The UFO drops from y 500 to 350 above the first island, which is y 200 given the
        // island's -150.
        pos0.y = 500f;
        pos1.y += 350f;
        // Fifty steps of p with sin(πp/2) easing, fast at first and slowing near the end. p stops
        // short of 1, so the assignment after the loop snaps the UFO to the exact target.
        for (float p = 0f; p < 1; p += 0.02f)
        {
            ufo.rectTransform.anchoredPosition3D = Vector2.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI / 2 * p));
            yield return new WaitForSeconds(0.01f);
        }
        ufo.rectTransform.anchoredPosition3D = pos1;
        
        
        
        
        ParticleSystem ufo_effect = ResManager.GetPrefab("seaadventrue_prefab", "ufo_effect").GetComponent<ParticleSystem>();
        UguiMaker.InitGameObj(ufo_effect.gameObject, ufo.transform, "ufo_effect", new Vector3(3.92f, -198.81f, 0f), Vector3.one);
        yield return new WaitForSeconds(0.1f);
        ufo_effect.Emit(1);
        mSound.PlayShortDefaultAb("ef掉下来");
        
        if (null != mAnimal)
            Destroy(mAnimal.gameObject);
        mAnimal = UguiMaker.newGameObject("mAnimal", mLayer).AddComponent<SeaAdventrueAnimal>();
        mAnimal.Init();
        mAnimal.PlaySpineLoop("Jump");
        // The new animal is the last child. Moving it to the UFO's index puts it just before the
        // UFO, so the UFO renders over it.
        mAnimal.transform.SetSiblingIndex(ufo.transform.GetSiblingIndex());
        mAnimal.mRtran.anchorMin = new Vector2(1f, 0.5f);
        mAnimal.mRtran.anchorMax = new Vector2(1f, 0.5f);
        mAnimal.HideShadow();
        pos0 = new Vector2(ufo.rectTransform.anchoredPosition.x, ufo.rectTransform.anchoredPosition.y);
        pos1 = new Vector2(pos0.x, -198f);
        Vector3 scale0 = new Vector3(0.2f, 0.2f, 1);
        Vector3 scale1 = new Vector3(1f, 1f, 1);
        for (float p = 0f; p < 1; p += 0.02f)
        {
            // sin(πp/2 - π/2) + 1 equals 1 - cos(πp/2), an ease-in. The animal therefore falls
            // slowly at first and speeds up toward y -198, while its scale grows from 0.2 to 1
            // with ease-out.
            mAnimal.mRtran.anchoredPosition3D = Vector2.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI / 2 * p - Mathf.PI / 2) + 1);
            mAnimal.mRtran.localScale         = Vector3.Lerp(scale0, scale1, Mathf.Sin(Mathf.PI / 2 * p));
            yield return new WaitForSeconds(0.01f);
        }
        mAnimal.mRtran.anchoredPosition3D = pos1;
        mAnimal.mRtran.localScale         = Vector3.one;
        
        mAnimal.PlaySpineLoop("Idle");
        mAnimal.ShowShadow();
        mSound.PlayTipDefaultAb("tip快来棒棒可怜的小狗回到陆地" + ApkInfo.GetTipsLastName(), 1f, true);

        pos0 = ufo.rectTransform.anchoredPosition;
        pos1 = pos0;
        pos1.y = 500f;
        for (float p = 0f; p < 1f; p += 0.02f)
        {
            ufo.rectTransform.anchoredPosition3D = Vector2.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI / 2 * p));
            // Fades the mask linearly from alpha 128 to 0 while the UFO rises back to y 500.
            mNightMask.color = Color32.Lerp(new Color32(0, 0, 0, 128), new Color32(0, 0, 0, 0), p);
            yield return new WaitForSeconds(0.01f);
        }

        mNightMask.color = new Color32(0, 0, 0, 0);
        
        Destroy(ufo.gameObject);
        // The first question starts only once the intro has finished.
        StartCoroutine(TShowQues());
    }
    
    IEnumerator TWater()
    {
        // mWave tiles 4 by 1 and scrolls down with a sideways sway of at most 0.01 taken from
        // sin(p). mWave1 tiles 5 by 2.5 and scrolls up.
        Vector3 uvpos  = new Vector3(0f, 0f);
        Vector3 uvsize = new Vector3(4f, 1f);
        Vector3 uvpos1 = new Vector3(0f, 0f);
        Vector3 uvsize1 = new Vector3(5f, 2.5f);
        
        // Puts mBg at its start position, the same value TBegin gave m_pos_daoyu.
        mBg.rectTransform.anchoredPosition = new Vector2(Common.gWidth * 0.5f, 0f);
        mWave.uvRect = new Rect(uvpos, uvsize);

		float p = 0;
        // Runs for the life of the object, moving each vertical UV offset by 0.002 on every step.
        while (true)
        {
            mWave.uvRect =  new Rect(uvpos, uvsize);
            uvpos.y   -= 0.002f;
            uvpos.x = Mathf.Sin(p) * 0.01f;
            p += 0.03f;
            mWave1.uvRect =  new Rect(uvpos1, uvsize1);
            uvpos1.y   += 0.002f;
            yield return new WaitForSeconds(0.01f);
        }
    }
    
    IEnumerator TShowQues()
    {
        mdata_question_count++;
        // Past the last picked question nothing more is shown. Normal play already ends at
        // question 17 in TJump, before this is reached.
        if (mdata_index.Count <= mdata_question_count)
            yield break;
        // Chooses which of the three slots to hide: 0 or 1 hides an operand and 2 hides the
        // result.
        mCurrentData.answer_index = Random.Range(0, 1000) %3;
        // Three candidate values from 1 to 10. If the hidden value is missing, it overwrites slot
        // 0 and the list goes through Common.BreakRank. Example: numbers {3, 4, 7} with
        // answer_index 2 turns candidates {1, 5, 9} into {7, 5, 9} before that call.
        mCurrentData.answers = Common.GetMutexValue(1, 10, 3);
        if (!mCurrentData.answers.Contains(mCurrentData.numbers[mCurrentData.answer_index]))
        {
            mCurrentData.answers[0] = mCurrentData.numbers[mCurrentData.answer_index];
            mCurrentData.answers    = Common.BreakRank(mCurrentData.answers);
        }

        // The title update runs alongside this coroutine; the stones appear one second later.
        StartCoroutine(TShowTitle());
        yield return new WaitForSeconds(1f);
        mSound.PlayShortDefaultAb("ef海浪");

        List<SeaAdventrueStone> stones = new List<SeaAdventrueStone>();
        for (int i = 0; i < 3; i++)
        {
            // Stones are children of mBg, so they scroll with the background.
            stones.Add(UguiMaker.newGameObject("stone" + i, mBg.transform).AddComponent<SeaAdventrueStone>());
            stones[i].Init(mCurrentData.answers[i]);
        }

        // Six questions per island: question n uses island n / 6 and column n - island*6. The
        // column x is the island's x - 236 - column*155. y is the island's y - 50, plus 20 on odd
        // questions, with the three stones at +120, 0 and -120. Example: question 7 uses island 1
        // at x -1638 and column 1, giving x -2029 and a middle y of -150 + 20 - 50 = -180.
        int index_daoyu = mdata_question_count / 6;
        stones[0].mRtran.anchoredPosition = new Vector2(mDaoyu[index_daoyu].rectTransform.anchoredPosition.x - 236f - (mdata_question_count - index_daoyu * 6) * 155,
            mDaoyu[index_daoyu].rectTransform.anchoredPosition.y + mdata_question_count % 2 * 20 - 50f + 120);
        stones[1].mRtran.anchoredPosition = new Vector2(mDaoyu[index_daoyu].rectTransform.anchoredPosition.x - 236f - (mdata_question_count - index_daoyu * 6) * 155,
            mDaoyu[index_daoyu].rectTransform.anchoredPosition.y + mdata_question_count % 2 * 20 - 50f);
        stones[2].mRtran.anchoredPosition = new Vector2(mDaoyu[index_daoyu].rectTransform.anchoredPosition.x - 236f - (mdata_question_count - index_daoyu * 6) * 155,
            mDaoyu[index_daoyu].rectTransform.anchoredPosition.y + mdata_question_count % 2 * 20 - 50f - 120);

        
        // Adding the column here keeps mStones[n] aligned with question n.
        mStones.Add(stones);

        // The guide hand is created only while mHand is null and is hidden by the first click, so
        // it appears at most once per object.
        if (null == mHand)
        {
            mHand = GuideHandCtl.Create(mBg.transform);
            mHand.GuideTipClick(1.3f, 0.7f, true, true, "hand1");
            for (int i = 0; i < 3; i++)
            {
                if (mCurrentData.answers[i] == mCurrentData.numbers[mCurrentData.answer_index])
                {
                    // Converts the correct stone's world position into mBg's local space, then
                    // offsets the hand by (30, -50) from it.
                    mHand.transform.localPosition = mBg.transform.worldToLocalMatrix.MultiplyPoint(stones[i].transform.position) + new Vector3(30f,-50f,0f);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Needs the title images that TShowTitle builds. The operator sprite follows count_flag. Each
    /// visible slot gets its number sprite in orange, and the hidden slot gets the question-mark
    /// sprite in red.
    /// </summary>
    public void FlushTitleData()
    {
        mFlag0.sprite = ResManager.GetSprite("seaadventrue_sprite", mCurrentData.count_flag ? "jia" : "jian");
        for (int i = 0; i < 3; i++)
        {
            if (i != mCurrentData.answer_index)
            {
                // Showing 10 takes two images: "default1" in mNumbers1 at x -61 and "default0" in
                // mNumbers0 at x 16. Other values use mNumbers0 alone, centred, with mNumbers1
                // hidden.
                if (mCurrentData.numbers[i] == 10)
                {
                    mNumbers1[i].gameObject.SetActive(true);
                    mNumbers0[i].sprite = ResManager.GetSprite("public", "default0");
                    mNumbers1[i].sprite = ResManager.GetSprite("public", "default1");
                    mNumbers0[i].SetNativeSize();
                    mNumbers1[i].SetNativeSize();
                    mNumbers0[i].rectTransform.anchoredPosition = new Vector2(16f, 0f);
                    mNumbers1[i].rectTransform.anchoredPosition = new Vector2(-61f, 0f);
                }
                else
                {
                    mNumbers1[i].gameObject.SetActive(false);
                    mNumbers0[i].sprite = ResManager.GetSprite("public", "default" + mCurrentData.numbers[i]);
                    mNumbers0[i].SetNativeSize();
                    mNumbers0[i].rectTransform.anchoredPosition = Vector2.zero;
                }

                mNumbers0[i].color = new Color32(255, 174, 0, 255);
                mNumbers1[i].color = new Color32(255, 174, 0, 255);
            }
            else
            {
                mNumbers1[i].gameObject.SetActive(false);
                mNumbers0[i].sprite = ResManager.GetSprite("seaadventrue_sprite", "wen");
                mNumbers0[i].SetNativeSize();
                mNumbers0[i].color = new Color32(255, 6, 6, 255);
                mNumbers0[i].rectTransform.anchoredPosition = Vector2.zero;

            }
        }
    }
    
    IEnumerator TShowTitle()
    {
        // Built once, at half scale and above the view at y 540; THideTitle returns it to that
        // height.
        if (null == mTitle)
        {
            mTitle = UguiMaker.newGameObject("mTitle", transform).GetComponent<RectTransform>();
            mTitle.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            mTitle.transform.localPosition = new Vector3(0f, 540f);
            mFlag0 = UguiMaker.newImage("mFlag0", mTitle.transform, "seaadventrue_sprite", "jia");
            mFlag1 = UguiMaker.newImage("mFlag1", mTitle.transform, "seaadventrue_sprite", "deng");
            mFlag0.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            mFlag1.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            mFlag0.color = new Color32(17, 255, 147, 255);
            mFlag1.color = new Color32(17, 255, 147, 255);
            for (int i = 0; i < 3; i++)
            {
                mNumBg[i]     = UguiMaker.newImage("mNumBg" + i, mTitle.transform, "seaadventrue_sprite", "kapai");
                mNumbers0[i]  = UguiMaker.newImage("mNumbers", mNumBg[i].transform, "public", "default0");
                mNumbers1[i]  = UguiMaker.newImage("mNumbers", mNumBg[i].transform, "public", "default0");
            }
            mFlag0.rectTransform.anchoredPosition    = new Vector2(-195f, 0f);
            mFlag1.rectTransform.anchoredPosition    = new Vector2(195f, 0f);
            mNumBg[0].rectTransform.anchoredPosition = new Vector2(-384f, 0f);
            mNumBg[1].rectTransform.anchoredPosition = new Vector2(0f, 0f);
            mNumBg[2].rectTransform.anchoredPosition = new Vector2(384f, 0f);
        }

        mSound.PlayShort("素材出现通用音效");
        // A title above y 500 is off screen, so it is filled first and then slides down to 215
        // with ease-out over 20 steps. A title that is already in view spins its cards instead.
        if (mTitle.transform.localPosition.y > 500)
        {
            FlushTitleData();
            Vector3 pos0 = new Vector3(0f, 215f);
            Vector3 pos1 = new Vector3(0f, 540f);
            for (float p = 0f; p < 1f; p += 0.05f)
            {
                mTitle.anchoredPosition = Vector2.Lerp(pos1, pos0, Mathf.Sin(Mathf.PI / 2 * p));
                yield return new WaitForSeconds(0.01f);
            }
            mTitle.anchoredPosition = pos0;
        }
        else
        {
            Vector3 angle0 = Vector3.zero;
            Vector3 angle1 = new Vector3(0f, 0f, -180f);
            bool flag = false;
            // Spins the signs and cards from 0 to -180 degrees about z over 10 steps and swaps in
            // the new data once p passes 0.45. After the loop the rotation snaps back to 0.
            for (float p = 0f; p < 1f; p += 0.1f)
            {
                Vector3 angle = Vector3.Lerp(angle0, angle1, p);
                mFlag0.transform.localEulerAngles    = angle;
                mFlag1.transform.localEulerAngles    = angle;
                mNumBg[0].transform.localEulerAngles = angle;
                mNumBg[1].transform.localEulerAngles = angle;
                mNumBg[2].transform.localEulerAngles = angle;
                if (flag == false && p > 0.45)
                {
                    FlushTitleData();
                    flag = true;
                }
                yield return new WaitForSeconds(0.01f);
            }

            mFlag0.transform.localEulerAngles    = angle0;
            mFlag1.transform.localEulerAngles    = angle0;
            mNumBg[0].transform.localEulerAngles = angle0;
            mNumBg[1].transform.localEulerAngles = angle0;
            mNumBg[2].transform.localEulerAngles = angle0;
        }
    }

    IEnumerator THideTitle()
    {
        mSound.PlayShort("素材出去通用");
        // Slides the title from 215 back up to 540 with ease-in, so the next TShowTitle takes its
        // slide-in branch.
        Vector2 pos0 = new Vector3(0f, 215f);
        Vector2 pos1 = new Vector3(0f, 540f);
        for (float p = 0f; p < 1f; p += 0.05f)
        {
            mTitle.anchoredPosition = Vector2.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI / 2 * p - Mathf.PI / 2) + 1);
            yield return new WaitForSeconds(0.01f);
        }
        mTitle.anchoredPosition = pos1;
    }

    /// <summary>
    /// Hides the guide hand and calls KillBtn on all three stones of the current column before the
    /// jump starts.
    /// </summary>
    public void callbackOnClk(SeaAdventrueStone stone)
    {
       
        mSound.PlayShort("音效0");
        if (null != mHand && mHand.gameObject.activeSelf)
        {
            mHand.gameObject.SetActive(false);
        }

        for (int i = 0; i < mStones[mStones.Count - 1].Count; i++)
        {
            mStones[mStones.Count - 1][i].KillBtn();
        }
        
        StartCoroutine(TJump(stone));
    }

    IEnumerator TJump(SeaAdventrueStone stone)
    {
        // Compares the clicked stone's number with the hidden slot's value; only the value counts,
        // not which stone was clicked.
        bool correct = mCurrentData.numbers[mCurrentData.answer_index] == stone.m_number;
        if (correct)
        {
            List<SeaAdventrueStone> list = mStones[mStones.Count - 1];
            list[0].KillNum();
            list[1].KillNum();
            list[2].KillNum();
            // Reveals the hidden card alongside the jump. The effect reads mCurrentData on each
            // step and ends after 10 waits, before TShowQues advances the cursor after the 0.5 s
            // pause and the 34-step jump.
            StartCoroutine(TEffectShowNum(mBg.transform.localPosition + stone.transform.localPosition, stone.m_number));
        }
        mAnimal.PlaySpineLoop("Jump");
        yield return new WaitForSeconds(0.5f);
        instance.mSound.PlayShortDefaultAb("ef跳");
        // The animal may still be parented under the previous stone. Moving it to mLayer puts the
        // jump into the layer's coordinates.
        mAnimal.mRtran.SetParent(mLayer);
        mAnimal.HideShadow();

        Vector2 pos0 = mAnimal.mRtran.anchoredPosition;
        // The landing point is 60 left of and 9 below the stone's anchored position.
        Vector2 pos1 = stone.mRtran.anchoredPosition + new Vector2(-60f,-9f);

        Vector2 pos2 = mBg.rectTransform.anchoredPosition;
        // The scroll target moves mBg right by the animal's leftward travel, keeping the animal at
        // the same screen x. Example: mBg at x 500 and a jump from x -300 to -600 give 500 + 300 =
        // 800.
        Vector2 pos3 = new Vector2(pos2.x + (pos0.x - pos1.x), 0f);

        // The background scrolls only when the animal is left of x 100 in this object's space, and
        // never to a mBg x beyond 3859.
        bool move_bg = transform.worldToLocalMatrix.MultiplyPoint(mAnimal.transform.position).x < 100f;
        if (3859 < pos3.x)
        {
            move_bg = false;
        }
        // Thirty-four steps of straight travel plus an arc that peaks at 100 mid-jump; the
        // assignments after the loop snap to the exact targets.
        for (float p = 0f; p < 1; p += 0.03f)
        {
            mAnimal.mRtran.anchoredPosition = Vector2.Lerp(pos0, pos1, p) + new Vector2(0f, 100f * Mathf.Sin(Mathf.PI * p));
            if (move_bg)
            {
                mBg.rectTransform.anchoredPosition = Vector2.Lerp(pos2, pos3, p);
            }
            yield return new WaitForSeconds(0.01f);
        }

        mAnimal.mRtran.anchoredPosition = pos1;
        // Parents the animal to the landed stone's mStone, so the two move together.
        mAnimal.mRtran.SetParent(stone.mStone.transform);
        mAnimal.ShowShadow();
        if (move_bg)
        {
            mBg.rectTransform.anchoredPosition = pos3;
        }

        if (correct)
        {
            GlobalParam.AddQuesCorrect();
            // Questions 5 and 11 are the last ones on islands 0 and 1. After praise the animal
            // hops to island (n + 1) / 6 at y -204. If the background scrolled, that position
            // becomes the retry spot.
            if (mdata_question_count == 5 || mdata_question_count == 11)
            {
                mSound.PlayTipDefaultAb("tip你真棒我就知道难不到你" + ApkInfo.GetTipsLastName(), 1f, false);
                yield return new WaitForSeconds(0.5f);
                mAnimal.PlaySpineLoop("Jump");
                yield return new WaitForSeconds(0.5f);
                mAnimal.mRtran.SetParent(mLayer);
                mAnimal.HideShadow();

                pos0 = mAnimal.mRtran.anchoredPosition;
                pos1 = new Vector2(mDaoyu[(mdata_question_count + 1) / 6].rectTransform.anchoredPosition.x, -204f);

                pos2 = mBg.rectTransform.anchoredPosition;
                pos3 = new Vector2(pos2.x + (pos0.x - pos1.x), 0f);

                move_bg = transform.worldToLocalMatrix.MultiplyPoint(mAnimal.transform.position).x < 100f;
                if (3859 < pos3.x)
                {
                    move_bg = false;
                }

                for (float p = 0f; p < 1; p += 0.03f)
                {
                    mAnimal.mRtran.anchoredPosition = Vector2.Lerp(pos0, pos1, p) + new Vector2(0f, 100f * Mathf.Sin(Mathf.PI * p));
                    if (move_bg)
                    {
                        mBg.rectTransform.anchoredPosition = Vector2.Lerp(pos2, pos3, p);

                    }
                    yield return new WaitForSeconds(0.01f);
                }
                mAnimal.ShowShadow();
                if (move_bg)
                {
                    mBg.rectTransform.anchoredPosition = pos3;
                    // Updated only when mBg moved; otherwise m_pos_daoyu keeps the earlier spot.
                    m_pos_daoyu = pos3;
                }
            }
            else if (mdata_question_count == 17)
            {
                // Question 17 ends the round. The title hides, a star is added and the animal
                // jumps onto the final island with an arc of 200. After 2 s GameOverCtl receives
                // Reset as its callback for starting a new round.
                mSound.PlayTipDefaultAb("tip谢谢你帮助小狗回到大陆" + ApkInfo.GetTipsLastName(), 1f, false);
                StartCoroutine(THideTitle());
                TopTitleCtl.instance.AddStar();
                yield return new WaitForSeconds(0.5f);
                mAnimal.PlaySpineLoop("Jump");
                yield return new WaitForSeconds(0.5f);
                mAnimal.HideShadow();
                mAnimal.mRtran.SetParent(mLayer);
                pos0 = mAnimal.mRtran.anchoredPosition;
                pos1 = new Vector2(-4337f, -49f);

                pos2 = mBg.rectTransform.anchoredPosition;
                pos3 = new Vector2(pos2.x + (pos0.x - pos1.x), 0f);
                for (float p = 0f; p < 1; p += 0.03f)
                {
                    mAnimal.mRtran.anchoredPosition = Vector2.Lerp(pos0, pos1, p) + new Vector2(0f, 200 * Mathf.Sin(Mathf.PI * p));
                    yield return new WaitForSeconds(0.01f);
                }
                mAnimal.ShowShadow();
                mAnimal.SetFace(false);
                mAnimal.PlaySpineLoop("Succeed");
                yield return new WaitForSeconds(2f);
                GameOverCtl.GetInstance().Show(1, Reset);
                yield break;
            }
            else
            {
                // Extra voice tips play at questions 12, and 0, 7 and 14.
                if (mdata_question_count == 12)
                {
                    mSound.PlayTipDefaultAb("tip陆地就在眼前加油" + ApkInfo.GetTipsLastName(), 1f, false);
                }

                if (mdata_question_count == 0 || mdata_question_count == 7 || mdata_question_count == 14)
                {
                    mSound.PlayTipDefaultAb("tip你真棒我就知道难不到你" + ApkInfo.GetTipsLastName(), 1f, false);
                }
            }
            
            
            //正确
            mAnimal.PlaySpineLoop("Succeed");
            // The next question starts while the two other stones fall and the animal celebrates.
            StartCoroutine(TShowQues());
            instance.mSound.PlayShortDefaultAb("ef掉进水里", 0.8f);
            // Every stone in the column except the clicked one falls.
            foreach (SeaAdventrueStone s in mStones[mStones.Count - 1])
            {
                if (s != stone)
                {
                    s.FallDown();
                }
            }

            yield return new WaitForSeconds(1f);
            // Picks Idle or Idle_random1 with roughly even odds.
            mAnimal.PlaySpineLoop(Random.Range(0, 1000) % 2 == 0 ? "Idle" : "Idle_random1");
            yield break;
        }


        //错误
        GlobalParam.AddQuesError();
        mSound.PlayShort("按钮点击错误");
        mSound.PlayTipDefaultAb((Random.Range(0, 1000) % 2 == 0 ? "tip不对呢要仔细计算" : "tip计算错误再试试新的题目") + ApkInfo.GetTipsLastName(), 1f, false);
        
        // Hiding the title makes the replayed question slide it back in.
        StartCoroutine(THideTitle());
        
        mAnimal.PlaySpineLoop("Defeated");
        List<SeaAdventrueStone> smit = new List<SeaAdventrueStone>();
        // Gathers every stone from the current island's first question up to the current column.
        // Example: a miss on question 9 gathers columns 6 to 9.
        for (int i = (mdata_question_count / 6) * 6; i < mStones.Count; i++)
        {
            if(null!=mStones[i][0])
                smit.Add(mStones[i][0]);
            if(null!=mStones[i][1])
                smit.Add(mStones[i][1]);
            if(null!=mStones[i][2])
                smit.Add(mStones[i][2]);
        }

        for (int i = 0; i < smit.Count; i++)
        {
            smit[i].StopAll();
        }
        instance.mSound.PlayShortDefaultAb("ef跳入水中0");
        // All gathered stones sink over 50 steps from the clicked stone's mStonePos to y -270
        // while their waves fade. The positions are applied to each stone's inner mStone.
        pos0 = stone.mStonePos;
        pos1 = new Vector2(stone.mStonePos.x , -270f);

        for (float p = 0f; p < 1f; p += 0.02f)
        {
            for (int i = 0; i < smit.Count; i++)
            {
                if(null == smit[i])
                    continue;
                smit[i].mStone.rectTransform.anchoredPosition = Vector2.Lerp(pos0, pos1, p);
                smit[i].mWave.color              = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), p);
            }

            yield return new WaitForSeconds(0.01f);
        }

        for (int i = 0; i < smit.Count; i++)
        {
            if(null == smit[i])
                continue;
            smit[i].mStone.rectTransform.anchoredPosition = pos1;
            smit[i].mWave.color              = new Color(1, 1, 1, 0);
        }
        // The animal is riding the clicked stone, so it is moved back onto the island before the
        // stones are destroyed. Destroying the stones first would destroy the animal with them.
        mAnimal.mRtran.SetParent(mLayer.transform);
        mAnimal.mRtran.anchoredPosition = new Vector2(mDaoyu[mdata_question_count / 6].rectTransform.anchoredPosition.x, -198f);
        mAnimal.PlaySpineLoop("Idle");
        for (int i = 0; i < smit.Count; i++)
        {
            Destroy(smit[i].gameObject);
        }
        int mstones_count = mStones.Count;
        // Removes one column from the end for each question from the island's first onward,
        // keeping mStones[n] aligned with question n.
        for (int i = (mdata_question_count / 6) * 6; i < mstones_count; i++)
        {
            mStones.RemoveAt(mStones.Count-1);
        }
        // Rewinds the cursor so the next increment in TShowQues lands on the island's first
        // question. A miss on question 9 sets it to 5, and play resumes at question 6 with the
        // same equations, but with a new hidden slot and new stone values.
        mdata_question_count = (mdata_question_count / 6) * 6 - 1;
        yield return new WaitForSeconds(1f);
        Vector2 pos5 = mBg.rectTransform.anchoredPosition;
        // Scrolls mBg back to the retry spot over 25 steps before the new question starts.
        for (float p = 0f; p < 1f; p += 0.04f)
        {
            mBg.rectTransform.anchoredPosition = Vector2.Lerp(pos5, m_pos_daoyu, p);
            yield return new WaitForSeconds(0.01f);
        }

        mBg.rectTransform.anchoredPosition = m_pos_daoyu;
        StartCoroutine(TShowQues());
        yield break;
    }

    /// <summary>
    /// Spins only the hidden card to -180 degrees and swaps in its value halfway, using the same
    /// two-image layout for 10 as FlushTitleData. The card is then set back to 0 degrees.
    /// </summary>
    IEnumerator TEffectShowNum(Vector3 pos0, int num)
    {
        Vector3 angle0 = Vector3.zero;
        Vector3 angle1 = new Vector3(0f, 0f, -180f);
        bool flag      = false;
        for (float p = 0f; p < 1f; p += 0.1f)
        {
            Vector3 angle = Vector3.Lerp(angle0, angle1, p);
            mNumBg[mCurrentData.answer_index].transform.localEulerAngles = angle;
            if (flag == false && p > 0.45)
            {
                if (num == 10)
                {
                    mNumbers1[mCurrentData.answer_index].gameObject.SetActive(true);
                    mNumbers0[mCurrentData.answer_index].sprite = ResManager.GetSprite("public", "default0");
                    mNumbers1[mCurrentData.answer_index].sprite = ResManager.GetSprite("public", "default1");
                    mNumbers0[mCurrentData.answer_index].SetNativeSize();
                    mNumbers1[mCurrentData.answer_index].SetNativeSize();
                    mNumbers0[mCurrentData.answer_index].rectTransform.anchoredPosition = new Vector2(16f, 0f);
                    mNumbers1[mCurrentData.answer_index].rectTransform.anchoredPosition = new Vector2(-61f, 0f);
                }
                else
                {
                    mNumbers1[mCurrentData.answer_index].gameObject.SetActive(false);
                    mNumbers0[mCurrentData.answer_index].sprite = ResManager.GetSprite("public", "default" + mCurrentData.numbers[mCurrentData.answer_index]);
                    mNumbers0[mCurrentData.answer_index].SetNativeSize();
                    mNumbers0[mCurrentData.answer_index].rectTransform.anchoredPosition = Vector2.zero;
                }

                mNumbers0[mCurrentData.answer_index].color = new Color32(255, 174, 0, 255);
                mNumbers1[mCurrentData.answer_index].color = new Color32(255, 174, 0, 255);
                flag                                        = true;
            }

            yield return new WaitForSeconds(0.01f);
        }

        mNumBg[mCurrentData.answer_index].transform.localEulerAngles = angle0;
    }
}

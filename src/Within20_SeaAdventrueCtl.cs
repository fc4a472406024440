/*
 * Runs an addition mini-game in which the player picks stepping stones to carry an animal across
 * the sea to land. TBegin builds the scene once, plays the intro in which the animal drops from a
 * UFO, and starts TShowQues. TShowQues and TJump then alternate through an ordered set of
 * questions, six per island. Each question shows an equation card with one number hidden and three
 * stones, one of which holds the hidden number. A correct pick advances to the next question; a
 * wrong pick sinks every stone laid since the current island and replays that island's questions
 * from its first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Within20_SeaAdventrueCtl : MonoBehaviour
{
    /// <summary>
    /// One equation: numbers holds the two operands and the result, and answer_index picks which of
    /// the three is hidden and must be chosen from answers.
    /// </summary>
    public class GuankaData
    {
        /// <summary>
        /// Always three entries, as [first operand, second operand, result]; ToString,
        /// FlushTitleData and the answer check all index it by position.
        /// </summary>
        public List<int> numbers;
        /// <summary>
        /// True draws the "jia" sprite and a "+" in ToString; false draws "jian" and "-". The
        /// generator in TBegin only ever sets true.
        /// </summary>
        public bool count_flag;
        /// <summary>
        /// The three values shown on the stones, rebuilt by TShowQues each time the question is
        /// shown, so one of them is the hidden number.
        /// </summary>
        public List<int> answers;
        /// <summary>
        /// Index 0 to 2 into numbers of the hidden value, chosen at random per showing; it also
        /// picks which title card shows the image instead of a digit.
        /// </summary>
        public int answer_index;
        /// <summary>
        /// Formats the three numbers as an equation, e.g. {5, 8, 13} with count_flag true gives
        /// "5+8=13".
        /// </summary>
        public string ToString()
        {
            return numbers[0] + (count_flag ? "+" : "-") + numbers[1] + "=" + numbers[2];
        }
    }
    /// <summary>
    /// Set in Awake so that stones and other scripts can reach this controller; if several exist,
    /// the last one awakened wins.
    /// </summary>
    public static Within20_SeaAdventrueCtl instance;
    public SoundManager mSound;
    public RectTransform mLayer;
    public Image mBg;
    public Image mBg1;
    public Image mBg2;
    public Image mIsland;
    public Image mNightMask;
    public RawImage mWave;
    public RawImage mWave1;
    public ParticleSystem mUfoEffect;
    public Within20_SeaAdventrueAnimal mAnimal;
    public GuideHandCtl mHand;
    RectTransform mTitle;
    Image mFlag0;
    Image mFlag1;
    Image[] mNumBg = new Image[3];
    Text[] mNumberText = new Text[3];
    Image[] mNumberImg = new Image[3];
    /// <summary>
    /// Only entries 0 and 1 are created in TBegin. Question count / 6 selects the island, so
    /// question counts 0 to 11 stay within them.
    /// </summary>
    public Image[] mDaoyu = new Image[3];
    /// <summary>
    /// Background position to scroll back to after a wrong answer. It starts at the same x that
    /// TWater gives mBg and is moved to the second island's scroll once the animal lands there.
    /// </summary>
    Vector3 m_pos_daoyu = Vector3.zero;
    /// <summary>
    /// Filled once on the first TBegin and kept across Reset, so later rounds reuse the same pool
    /// and only mdata_index is redrawn.
    /// </summary>
    public List<GuankaData> mdata_alldata = new List<GuankaData>();
    /// <summary>
    /// Positions in mdata_alldata for this round, in play order; its count decides how many
    /// questions TShowQues will show.
    /// </summary>
    public List<int> mdata_index = new List<int>();
    /// <summary>
    /// Zero-based number of the current question, kept at -1 until TShowQues first increments it;
    /// island index is this value / 6 and column is this value % 6.
    /// </summary>
    public int mdata_question_count = 0;
    /// <summary>
    /// One row of three stones per question shown, appended by TShowQues, so the last row always
    /// belongs to the question being answered.
    /// </summary>
    public List<List<Within20_SeaAdventrueStone>> mStones = new List<List<Within20_SeaAdventrueStone>>();
    Transform mEffectNumParent;
    List<Image> mEffectNum = new List<Image>();
    /// <summary>
    /// Reads through mdata_index at mdata_question_count, so it throws while the count is -1 and
    /// changes as soon as TShowQues increments the count.
    /// </summary>
    public GuankaData mCurrentData
    {
        get { return mdata_alldata[mdata_index[mdata_question_count]]; }
    }
    /// <summary>
    /// Registers the singleton and attaches the sound player before any Start runs, so TBegin can
    /// play sounds on its first frame.
    /// </summary>
    void Awake()
    {
        instance = this;
        mSound = gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("seaadventrue_sound");
    }
    void Start()
    {
        // Started by name, as Reset does, which lets the coroutine be addressed by that string.
        StartCoroutine("TBegin");
        SoundManager.instance.PlayBgAsync("bgmusic_loop8", "bgmusic_loop8", 1f);
    }
    /// <summary>
    /// Destroys every stone row and the animal, resets the top title and replays the intro; the
    /// scene images and the equation pool survive because TBegin only builds them while mBg is
    /// null.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < mStones.Count; i++)
        {
            for (int j = 0; j < mStones[i].Count; j++)
            {
                if (mStones[i][j] != null)
                    Destroy(mStones[i][j].gameObject);
            }
            mStones[i].Clear();
        }
        mStones.Clear();
        if (null != mAnimal)
            Destroy(mAnimal.gameObject);
        TopTitleCtl.instance.Reset();
        StartCoroutine("TBegin");
    }
    IEnumerator TBegin()
    {
        // 10 sums from 10 to 19 times 5 operands from 5 to 9 times both operand orders gives 100
        // entries; e.g. sum 13 and i = 5 adds {5, 8, 13} and {8, 5, 13}. With sum 10 and i = 5
        // both orders give {5, 5, 10}, so that equation is added twice.
        if (mdata_alldata.Count == 0)
        {
            for (int daan = 10; daan < 20; daan++)
            {
                for (int i = 5; i < 10; i++)
                {
                    mdata_alldata.Add(new GuankaData { count_flag = true, numbers = new List<int> { i, daan - i, daan } });
                    mdata_alldata.Add(new GuankaData { count_flag = true, numbers = new List<int> { daan - i, i, daan } });
                }
            }
        }
        Debug.Log(mdata_alldata.Count);
        // Set to -1 so the first TShowQues increment lands on question 0.
        mdata_question_count = -1;
        // Asks for 6 * 2 = 12 positions from the whole pool: six questions for each of the two
        // islands.
        mdata_index = Common.GetMutexValue(0, mdata_alldata.Count - 1, 6 * 2);
        m_pos_daoyu = new Vector3(Common.gWidth * 0.5f, 0);
        // Everything inside this block is built only once; later calls from Reset reuse these
        // objects.
        if (null == mBg)
        {
            mBg = UguiMaker.newImage("mBg", transform, "seaadventrue_sprite", "bg", false, LoadResourcesEnum.Ab);
            // The 6000-wide tiled strip is pivoted on its right edge, and children below anchor to
            // that edge, so scrolling means moving mBg right while the route runs to the left in
            // negative x.
            mBg.type = Image.Type.Tiled;
            mBg.rectTransform.pivot = new Vector2(1, 0.5f);
            mBg.rectTransform.sizeDelta = new Vector2(6000, 960);
            mWave = UguiMaker.newRawImage("mWave", mBg.transform, "seaadventrue_texture", "wave", false);
            mWave.rectTransform.sizeDelta = mBg.rectTransform.sizeDelta;
            mWave.color = new Color32(255, 255, 255, 30);
            mWave1 = UguiMaker.newRawImage("mWave1", mBg.transform, "seaadventrue_texture", "wave", false);
            mWave1.rectTransform.sizeDelta = mBg.rectTransform.sizeDelta;
            mWave1.color = new Color32(255, 255, 255, 200);
            mBg1 = UguiMaker.newImage("mBg1", mBg.transform, "seaadventrue_sprite", "bg1", false, LoadResourcesEnum.Ab);
            mBg1.type = Image.Type.Tiled;
            mBg1.rectTransform.pivot = new Vector2(1, 0.5f);
            mBg1.rectTransform.anchorMin = new Vector2(1, 0.5f);
            mBg1.rectTransform.anchorMax = new Vector2(1, 0.5f);
            mBg1.rectTransform.anchoredPosition = Vector2.zero;
            mBg1.rectTransform.sizeDelta = mBg.rectTransform.sizeDelta;
            mLayer = UguiMaker.newGameObject("mLayer", mBg.transform).GetComponent<RectTransform>();
            mLayer.anchorMin = new Vector2(1, 0.5f);
            mLayer.anchorMax = new Vector2(1, 0.5f);
            mLayer.anchoredPosition = new Vector2(0, 0);
            // Own canvas with sorting order 2 so the islands, UFO and animal inside mLayer draw
            // above the sea images outside it.
            mLayer.gameObject.AddComponent<Canvas>().overrideSorting = true;
            mLayer.gameObject.GetComponent<Canvas>().sortingOrder = 2;
            mLayer.gameObject.layer = LayerMask.NameToLayer("UI");
            mIsland = UguiMaker.newImage("mIsland", mLayer.transform, "seaadventrue_sprite", "island", false, LoadResourcesEnum.Ab);
            mIsland.rectTransform.anchorMin = new Vector2(1, 0.5f);
            mIsland.rectTransform.anchorMax = new Vector2(1, 0.5f);
            // Sits at x = -752 - 1000 - 1326 = -3078 from the right edge, beyond both islands; the
            // final jump in TJump lands near it.
            mIsland.rectTransform.anchoredPosition = new Vector2(-752 - 1000 - 1326, 0 - 110 + 90);
            mIsland.rectTransform.sizeDelta = new Vector2(752, 760);
            for (int i = 0; i < 2; i++)
            {
                mDaoyu[i] = UguiMaker.newImage("mDaoyu[" + i + "]", mLayer.transform, "seaadventrue_sprite", "dao", false, LoadResourcesEnum.Ab);
                mDaoyu[i].rectTransform.anchorMin = new Vector2(1, 0.5f);
                mDaoyu[i].rectTransform.anchorMax = new Vector2(1, 0.5f);
                // Island 0 sits at x = -300 and island 1 at x = -300 - 1338 = -1638, both at y =
                // -150.
                mDaoyu[i].rectTransform.anchoredPosition = new Vector2(-300 + i * -1338, -150);
                UguiMaker.InitGameObj(ResManager.GetPrefab("seaadventrue_prefab", "wave"), mDaoyu[i].transform, "wave" + i, new Vector3(-9, -94), Vector3.one);
            }
            mBg2 = UguiMaker.newImage("mBg2", transform, "seaadventrue_sprite", "bg2", false, LoadResourcesEnum.Ab);
            mBg2.rectTransform.pivot = new Vector2(0.5f, 1);
            mBg2.rectTransform.anchoredPosition = new Vector2(0, 470);
            Image yun0 = UguiMaker.newImage("yun0", mBg2.transform, "seaadventrue_sprite", "yun0", false, LoadResourcesEnum.Ab);
            yun0.rectTransform.anchoredPosition = new Vector2(-519, -27);
            Image yun1 = UguiMaker.newImage("yun1", mBg2.transform, "seaadventrue_sprite", "yun1", false, LoadResourcesEnum.Ab);
            yun1.rectTransform.anchoredPosition = new Vector2(499, -111);
            yun1.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            mUfoEffect = ResManager.GetPrefab("seaadventrue_prefab", "ufo_effect1").GetComponent<ParticleSystem>();
            UguiMaker.InitGameObj(mUfoEffect.gameObject, transform, "ufo_effect1", new Vector3(Common.gWidth * 0.5f - 300, 0, 0), Vector3.one);
            mNightMask = UguiMaker.newImage("mNightMask", transform, "public", "white", false, LoadResourcesEnum.Ab);
            mNightMask.rectTransform.sizeDelta = new Vector2(1734, 960);
        }
        // The night overlay starts at half opacity and fades out while the UFO leaves.
        mNightMask.color = new Color(0, 0, 0, 0.5f);
        mUfoEffect.Play();
        StartCoroutine(TWater());
        mSound.PlayShortDefaultAb("ef飞碟");

        Image ufo = UguiMaker.newImage("ufo", mLayer, "seaadventrue_sprite", "ufo", false, LoadResourcesEnum.Ab);
        ufo.rectTransform.anchorMin = new Vector2(1, 0.5f);
        ufo.rectTransform.anchorMax = new Vector2(1, 0.5f);
        Vector2 pos0 = mDaoyu[0].rectTransform.anchoredPosition;
        Vector2 pos1 = mDaoyu[0].rectTransform.anchoredPosition;
        pos0.y = 500;
        pos1.y += 350;
        // 50 steps with a sin(pi/2 * i) ease-out, from y = 500 down to 350 above island 0, i.e. y
        // = 200.
        for (float i = 0; i < 1; i += 0.02f)
        {
            ufo.rectTransform.anchoredPosition3D = Vector2.Lerp(pos0, pos1, Mathf.Sin(0.5f * Mathf.PI * i));
            yield return new WaitForSeconds(0.01f);
        }
        ufo.rectTransform.anchoredPosition3D = pos1;
        ParticleSystem ufo_effect = ResManager.GetPrefab("seaadventrue_prefab", "ufo_effect").GetComponent<ParticleSystem>();
        UguiMaker.InitGameObj(ufo_effect.gameObject, ufo.transform, "ufo_effect", new Vector3(3.92f, -198.81f, 0f), Vector3.one);

        yield return new WaitForSeconds(0.1f);
        ufo_effect.Emit(1);
        mSound.PlayShortDefaultAb("ef掉下来");
        mAnimal = UguiMaker.newGameObject("mAnimal", mLayer).AddComponent<Within20_SeaAdventrueAnimal>();
        mAnimal.Init();
        mAnimal.PlaySpineLoop("Jump");
        // Taking the UFO's sibling index pushes the UFO one place later, so the animal is drawn
        // behind it.
        mAnimal.transform.SetSiblingIndex(ufo.transform.GetSiblingIndex());
        mAnimal.mRtran.anchorMin = new Vector2(1, 0.5f);
        mAnimal.mRtran.anchorMax = new Vector2(1, 0.5f);
        mAnimal.HideShadow();
        pos0 = new Vector2(ufo.rectTransform.anchoredPosition.x, ufo.rectTransform.anchoredPosition.y);
        pos1 = new Vector2(pos0.x, -198);
        Vector3 scale0 = new Vector3(0.2f, 0.2f, 1);
        Vector3 scale1 = new Vector3(1, 1, 1);
        for (float i = 0; i < 1; i += 0.02f)
        {
            // sin(pi/2 * i - pi/2) + 1 equals 1 - cos(pi/2 * i), an ease-in, so the drop speeds up
            // while the scale grows with an ease-out from 0.2 to 1.
            mAnimal.mRtran.anchoredPosition3D = Vector2.Lerp(pos0, pos1, Mathf.Sin(0.5f * Mathf.PI * i - 0.5f * Mathf.PI) + 1);
            mAnimal.mRtran.localScale = Vector3.Lerp(scale0, scale1, Mathf.Sin(0.5f * Mathf.PI * i));
            yield return new WaitForSeconds(0.01f);
        }
        mAnimal.mRtran.anchoredPosition3D = pos1;
        mAnimal.mRtran.localScale = scale1;
        mAnimal.PlaySpineLoop("Idle");
        mAnimal.ShowShadow();
        mSound.PlayTipDefaultAb("tip快来棒棒可怜的小狗回到陆地" + ApkInfo.GetTipsLastName(), 1f, true);
        pos0 = ufo.rectTransform.anchoredPosition;
        pos1 = pos0;
        pos1.y = 500;
        // The UFO climbs back to y = 500 while the mask alpha goes from 128 to 0; both are snapped
        // to their end values after the loop because i stops at 0.98.
        for (float i = 0; i < 1; i += 0.02f)
        {
            ufo.rectTransform.anchoredPosition3D = Vector2.Lerp(pos0, pos1, Mathf.Sin(0.5f * Mathf.PI * i));
            mNightMask.color = Color32.Lerp(new Color32(0, 0, 0, 128), new Color32(0, 0, 0, 0), i);
            yield return new WaitForSeconds(0.01f);
        }
        mNightMask.color = new Color32(0, 0, 0, 0);
        Destroy(ufo.gameObject);
        // The first question is started only after the intro, so no stone can be clicked during
        // it.
        StartCoroutine(TShowQues());
    }
    /// <summary>
    /// Scrolls the two wave textures forever: mWave drifts down with a sideways sine sway of 0.01
    /// amplitude, and mWave1 drifts up, every 0.01 s.
    /// </summary>
    IEnumerator TWater()
    {
        Vector3 uvpos = new Vector3(0, 0);
        Vector3 uvsize = new Vector3(4, 1.0f);
        Vector3 uvpos1 = new Vector3(0, 0);
        Vector3 uvsize1 = new Vector3(5, 2.5f);
        // Every start of this coroutine, on each TBegin, also puts the background back at its
        // starting scroll.
        mBg.rectTransform.anchoredPosition = new Vector2(Common.gWidth * 0.5f, 0);
        mWave.uvRect = new Rect(uvpos, uvsize);
        float p = 0;
        while (true)
        {
            mWave.uvRect = new Rect(uvpos, uvsize);
            uvpos.y -= 0.002f;
            uvpos.x = Mathf.Sin(p) * 0.01f;
            p += 0.03f;
            mWave1.uvRect = new Rect(uvpos1, uvsize1);
            uvpos1.y += 0.002f;
            yield return new WaitForSeconds(0.01f);
        }
    }
    /// <summary>
    /// Advances to the next question, builds its three answer choices, shows the title card and,
    /// after one second, lays a new column of three stones. It ends silently once the count reaches
    /// the number of drawn indices.
    /// </summary>
    IEnumerator TShowQues()
    {
        mdata_question_count++;
        if (mdata_index.Count <= mdata_question_count)
            yield break;
        // Picks which of operand, operand and result is hidden; the value at that place is the
        // correct answer.
        mCurrentData.answer_index = Random.Range(0, 1000) % 3;
        int correct_answer = mCurrentData.numbers[mCurrentData.answer_index];
        // Four distractor candidates, with lower ones replaced by higher ones when they would not
        // be positive. E.g. correct 2 gives 3, 4, 1 and (since 0 is not positive) 6. All four
        // differ from the correct value, so the stones never show it twice.
        List<int> listTemp = new List<int> { correct_answer + 1, correct_answer + 2 };
        if (0 >= correct_answer - 1) listTemp.Add(correct_answer + 3); else listTemp.Add(correct_answer - 1);
        if (0 >= correct_answer - 2) listTemp.Add(correct_answer + 4); else listTemp.Add(correct_answer - 2);
        while (2 < listTemp.Count) listTemp.RemoveAt(Random.Range(0, 1000) % listTemp.Count);
        listTemp.Add(correct_answer);
        // The answers list from Common.BreakRank over the two distractors plus the correct value;
        // stones take answers 0, 1 and 2 in order.
        mCurrentData.answers = Common.BreakRank<int>(listTemp);
        StartCoroutine(TShowTitle());

        // Stones for this question are appended to mStones only after this wait, which TJump
        // relies on when it clears the previous row right after starting this coroutine.
        yield return new WaitForSeconds(1f);

        mSound.PlayShortDefaultAb("ef海浪");
        List<Within20_SeaAdventrueStone> stones = new List<Within20_SeaAdventrueStone>();
        for (int i = 0; i < 3; i++)
        {
            stones.Add(UguiMaker.newGameObject("stone" + i, mBg.transform).AddComponent<Within20_SeaAdventrueStone>());
            stones[i].Init(mCurrentData.answers[i]);
        }
        //石头位置
        int index_daoyu = mdata_question_count / 6;
        // All three stones share one x: the island x minus 236 minus 155 per column within the
        // island. Rows lie 120 apart around the island y minus 50, raised by 20 on odd questions.
        // E.g. question 7: island 1 at x = -1638, column 1, so x = -1638 - 236 - 155 = -2029 and
        // the rows are at y = -60, -180, -300.
        stones[0].mRtran.anchoredPosition = new Vector2(mDaoyu[index_daoyu].rectTransform.anchoredPosition.x - 236 - (mdata_question_count - index_daoyu * 6) * 155, mDaoyu[index_daoyu].rectTransform.anchoredPosition.y + mdata_question_count % 2 * 20 - 50 + 120);
        stones[1].mRtran.anchoredPosition = new Vector2(mDaoyu[index_daoyu].rectTransform.anchoredPosition.x - 236 - (mdata_question_count - index_daoyu * 6) * 155, mDaoyu[index_daoyu].rectTransform.anchoredPosition.y + mdata_question_count % 2 * 20 - 50);
        stones[2].mRtran.anchoredPosition = new Vector2(mDaoyu[index_daoyu].rectTransform.anchoredPosition.x - 236 - (mdata_question_count - index_daoyu * 6) * 155, mDaoyu[index_daoyu].rectTransform.anchoredPosition.y + mdata_question_count % 2 * 20 - 50 - 120);
        mStones.Add(stones);

        // The guide hand is created only once, for the first question shown, and is hidden on the
        // first click.
        if (null == mHand)
        {
            mHand = GuideHandCtl.Create(mBg.transform);
            mHand.GuideTipClick(1.3f, 0.7f, true, true, "hand1");
            Vector3 pos = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                // Points the hand at whichever stone holds the correct value, converted into mBg's
                // space and nudged by (30, -50).
                if (mCurrentData.answers[i] == mCurrentData.numbers[mCurrentData.answer_index])
                {
                    mHand.transform.localPosition = mBg.transform.worldToLocalMatrix.MultiplyPoint(stones[i].transform.position) + new Vector3(30, -50, 0);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// 刷新决定
    /// </summary>
    public void FlushTitleData()
    {
        // Shows the two known numbers as orange text and, at answer_index, the image in place of
        // the text; the operator sprite follows count_flag.
        mFlag0.sprite = ResManager.GetSprite("seaadventrue_sprite", mCurrentData.count_flag ? "jia" : "jian", LoadResourcesEnum.Ab);
        for (int i = 0; i < 3; i++)
        {
            if (i != mCurrentData.answer_index)
            {
                mNumberImg[i].gameObject.SetActive(false);
                mNumberText[i].gameObject.SetActive(true);
                mNumberText[i].text = mCurrentData.numbers[i] + "";
                mNumberText[i].color = new Color32(255, 174, 0, 255);
            }
            else
            {
                mNumberImg[i].gameObject.SetActive(true);
                mNumberText[i].gameObject.SetActive(false);
            }
        }
    }
    //弹出决定
    IEnumerator TShowTitle()
    {
        // Builds the title bar once at half scale, parked at y = 540 above the view, with a card
        // for each number and two sign images between them.
        if (null == mTitle)
        {
            mTitle = UguiMaker.newGameObject("mTitle", transform).GetComponent<RectTransform>();
            mTitle.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            mTitle.transform.localPosition = new Vector3(0, 540);
            mFlag0 = UguiMaker.newImage("mFlag0", mTitle.transform, "seaadventrue_sprite", "jia", false, LoadResourcesEnum.Ab);
            mFlag1 = UguiMaker.newImage("mFlag1", mTitle.transform, "seaadventrue_sprite", "deng", false, LoadResourcesEnum.Ab);
            mFlag0.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            mFlag1.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            mFlag0.color = new Color32(17, 255, 147, 255);
            mFlag1.color = new Color32(17, 255, 147, 255);
            for (int i = 0; i < 3; i++)
            {
                mNumBg[i] = UguiMaker.newImage("mNumBg" + i, mTitle.transform, "seaadventrue_sprite", "kapai", false, LoadResourcesEnum.Ab);
                mNumberImg[i] = UguiMaker.newImage("mNumbers", mNumBg[i].transform, "seaadventrue_sprite", "wen", false, LoadResourcesEnum.Ab);
                mNumberText[i] = UguiMaker.newText("mNumberText", mNumBg[i].transform);
                mNumberText[i].rectTransform.anchoredPosition = new Vector2(0, -9f);
                mNumberText[i].rectTransform.sizeDelta = new Vector2(250, 250);
                mNumberText[i].fontSize = 170;
                mNumberText[i].alignment = TextAnchor.MiddleCenter;
                mNumberText[i].raycastTarget = false;
            }
            mFlag0.rectTransform.anchoredPosition = new Vector2(-195, 0);
            mFlag1.rectTransform.anchoredPosition = new Vector2(195, 0);
            mNumBg[0].rectTransform.anchoredPosition = new Vector2(-384, 0f);
            mNumBg[1].rectTransform.anchoredPosition = new Vector2(0, 0f);
            mNumBg[2].rectTransform.anchoredPosition = new Vector2(384, 0f);
        }
        mSound.PlayShort("素材出现通用音效");
        // A title above y = 500 is hidden, either newly built or pushed up by THideTitle, so it
        // slides down to y = 215 over 20 steps. Otherwise it is already showing and the cards spin
        // instead.
        if (mTitle.transform.localPosition.y > 500)
        {
            FlushTitleData();
            Vector3 pos0 = new Vector3(0, 215);
            Vector3 pos1 = new Vector3(0, 540);
            for (float i = 0; i < 1f; i += 0.05f)
            {
                mTitle.anchoredPosition = Vector2.Lerp(pos1, pos0, Mathf.Sin(0.5f * Mathf.PI * i));

                yield return new WaitForSeconds(0.01f);
            }
            mTitle.anchoredPosition = pos0;
        }
        else
        {
            Vector3 angle0 = Vector3.zero;
            Vector3 angle1 = new Vector3(0, 0, -180);
            bool flag = false;
            // Ten steps turn the cards and signs from 0 to -180 degrees; the contents swap on the
            // first step past 0.45, i.e. at i = 0.5, and the angle snaps back to 0 afterwards.
            for (float i = 0; i < 1; i += 0.1f)
            {
                Vector3 angle = Vector3.Lerp(angle0, angle1, i);
                mFlag0.transform.localEulerAngles = angle;
                mFlag1.transform.localEulerAngles = angle;
                mNumBg[0].transform.localEulerAngles = angle;
                mNumBg[1].transform.localEulerAngles = angle;
                mNumBg[2].transform.localEulerAngles = angle;
                if (!flag)
                {
                    if (i > 0.45f)
                    {
                        FlushTitleData();
                        flag = true;
                    }
                }
                yield return new WaitForSeconds(0.01f);
            }
            mFlag0.transform.localEulerAngles = angle0;
            mFlag1.transform.localEulerAngles = angle0;
            mNumBg[0].transform.localEulerAngles = angle0;
            mNumBg[1].transform.localEulerAngles = angle0;
            mNumBg[2].transform.localEulerAngles = angle0;
        }
    }
    //消失决定
    IEnumerator THideTitle()
    {
        // Slides the title from y = 215 back to 540 with an ease-in, leaving it where TShowTitle
        // will next treat it as hidden and slide it in again.
        mSound.PlayShort("素材出去通用");
        Vector2 pos0 = new Vector3(0, 215);
        Vector2 pos1 = new Vector3(0, 540);
        for (float i = 0; i < 1f; i += 0.05f)
        {
            mTitle.anchoredPosition = Vector2.Lerp(pos0, pos1, Mathf.Sin(0.5f * Mathf.PI * i - 0.5f * Mathf.PI) + 1);
            yield return new WaitForSeconds(0.01f);
        }
        mTitle.anchoredPosition = pos1;
    }
    /// <summary>
    /// Click handler for a stone. Every stone in the current row loses its button at once, so only
    /// one pick per question can start TJump.
    /// </summary>
    public void callbackOnClk(Within20_SeaAdventrueStone stone)
    {
        mSound.PlayShort("音效0");
        if (null != mHand && mHand.gameObject.activeSelf)
            mHand.gameObject.SetActive(false);
        foreach (var p in mStones[mStones.Count - 1])
            p.KillBtn();
        StartCoroutine(TJump(stone));
    }
    /// <summary>
    /// Plays the jump to the chosen stone and then handles the result. A correct pick may move the
    /// animal to the next island or finish the game, then starts the next question. A wrong pick
    /// sinks this island's stones, returns the animal to the island and restarts that island's
    /// questions.
    /// </summary>
    IEnumerator TJump(Within20_SeaAdventrueStone stone)
    {
        // The pick is right when the stone's number equals the hidden number; this is read before
        // TShowQues can change mCurrentData.
        bool correct = mCurrentData.numbers[mCurrentData.answer_index] == stone.m_number;
        if (correct)
        {
            List<Within20_SeaAdventrueStone> stones = mStones[mStones.Count - 1];
            // On a correct pick the numbers on all three stones of the current row are removed.
            stones[0].KillNum();
            stones[1].KillNum();
            stones[2].KillNum();
            //动画显示数量
            StartCoroutine(TEffectShowNum(mBg.transform.localPosition + stone.transform.localPosition, stone.m_number));
        }
        mAnimal.PlaySpineLoop("Jump");
        yield return new WaitForSeconds(0.5f);
        instance.mSound.PlayShortDefaultAb("ef跳");
        // Moved into mLayer so that the jump is animated in the same space as the islands rather
        // than inside the stone it stood on.
        mAnimal.mRtran.SetParent(mLayer);
        mAnimal.HideShadow();

        Vector2 pos0 = mAnimal.mRtran.anchoredPosition;
        // The landing point is 60 to the left of the stone and 9 lower. pos3 shifts the background
        // right by the horizontal distance jumped, so the animal keeps roughly its screen x.
        Vector2 pos1 = stone.mRtran.anchoredPosition + new Vector2(-60, -9);
        Vector2 pos2 = mBg.rectTransform.anchoredPosition;
        Vector2 pos3 = new Vector2(pos2.x + (pos0.x - pos1.x), 0);
        // Scrolling only happens once the animal has reached x < 100 in this controller's space;
        // before that the animal moves and the view stays.
        bool move_bg = transform.worldToLocalMatrix.MultiplyPoint(mAnimal.transform.position).x < 100;

        // Past a background x of 2521 the strip stops scrolling for stone jumps.
        if (2521 < pos3.x)
            move_bg = false;
        // 34 steps of linear travel plus a 100-unit sine arc that is zero at both ends.
        for (float i = 0; i < 1; i += 0.03f)
        {
            mAnimal.mRtran.anchoredPosition = Vector2.Lerp(pos0, pos1, i) + new Vector2(0, 100 * Mathf.Sin(Mathf.PI * i));
            if (move_bg)
                mBg.rectTransform.anchoredPosition = Vector2.Lerp(pos2, pos3, i);
            yield return new WaitForSeconds(0.01f);
        }
        mAnimal.mRtran.anchoredPosition = pos1;
        // Parented to the stone's inner image so the animal rides it when the stones sink or fall.
        mAnimal.mRtran.SetParent(stone.mStone.transform);
        mAnimal.ShowShadow();
        if (move_bg)
            mBg.rectTransform.anchoredPosition = pos3;

        if (correct)
        {
            GlobalParam.AddQuesCorrect();
            Debug.LogError("mdata_question_count=" + mdata_question_count);
            // After the sixth correct answer, on question 5, the animal jumps on to island 1 at y
            // = -204, with the scroll cap raised to 3859.
            if (5 == mdata_question_count)
            {
                //上了海岛
                mSound.PlayTipDefaultAb("tip你真棒我就知道难不到你" + ApkInfo.GetTipsLastName(), 1f, false);
                yield return new WaitForSeconds(0.5f);
                mAnimal.PlaySpineLoop("Jump");
                yield return new WaitForSeconds(0.5f);
                mAnimal.mRtran.SetParent(mLayer);
                mAnimal.HideShadow();
                pos0 = mAnimal.mRtran.anchoredPosition;
                pos1 = new Vector2(mDaoyu[(mdata_question_count + 1) / 6].rectTransform.anchoredPosition.x, -222f + 18);
                pos2 = mBg.rectTransform.anchoredPosition;
                pos3 = new Vector2(pos2.x + (pos0.x - pos1.x), 0);
                move_bg = transform.worldToLocalMatrix.MultiplyPoint(mAnimal.transform.position).x < 100;

                if (3859 < pos3.x)
                    move_bg = false;
                for (float i = 0; i < 1; i += 0.03f)
                {
                    mAnimal.mRtran.anchoredPosition = Vector2.Lerp(pos0, pos1, i) + new Vector2(0, 100 * Mathf.Sin(Mathf.PI * i));
                    if (move_bg)
                        mBg.rectTransform.anchoredPosition = Vector2.Lerp(pos2, pos3, i);
                    yield return new WaitForSeconds(0.01f);
                }
                mAnimal.ShowShadow();
                if (move_bg)
                {
                    mBg.rectTransform.anchoredPosition = pos3;
                    // Saves this scroll as the retry point, so later wrong answers on island 1
                    // scroll back here instead of to the start.
                    m_pos_daoyu = pos3;
                }
            }
            else if (11 == mdata_question_count)
            {
                //全部通关了
                mSound.PlayTipDefaultAb("tip谢谢你帮助小狗回到大陆" + ApkInfo.GetTipsLastName(), 1f, false);
                // The last question, 11, hides the title, adds a star and jumps the animal to
                // (-3007, -49) with a 200-unit arc; the yield break below skips the next question.
                StartCoroutine(THideTitle());
                TopTitleCtl.instance.AddStar();
                yield return new WaitForSeconds(0.5f);
                mAnimal.PlaySpineLoop("Jump");
                yield return new WaitForSeconds(0.5f);
                mAnimal.HideShadow();
                mAnimal.mRtran.SetParent(mLayer);
                pos0 = mAnimal.mRtran.anchoredPosition;
                pos1 = new Vector2(-3007, -49);
                pos2 = mBg.rectTransform.anchoredPosition;
                pos3 = new Vector2(pos2.x + (pos0.x - pos1.x), 0);
                for (float i = 0; i < 1; i += 0.03f)
                {
                    mAnimal.mRtran.anchoredPosition = Vector2.Lerp(pos0, pos1, i) + new Vector2(0, 200 * Mathf.Sin(Mathf.PI * i));
                    yield return new WaitForSeconds(0.01f);
                }
                mAnimal.ShowShadow();
                mAnimal.SetFace(false);
                mAnimal.PlaySpineLoop("Succeed");
                yield return new WaitForSeconds(3);
                Within20_Control.instance.BeginGuanka2();
                yield break;
            }
            else if (8 == mdata_question_count)
                mSound.PlayTipDefaultAb("tip陆地就在眼前加油" + ApkInfo.GetTipsLastName(), 1f, false);
            // Praise tips on questions 0 and 7, and on 14 if a round is long enough to reach it.
            if (0 == mdata_question_count || 7 == mdata_question_count || 14 == mdata_question_count)
                mSound.PlayTipDefaultAb("tip你真棒我就知道难不到你" + ApkInfo.GetTipsLastName(), 1f, false);
            mAnimal.PlaySpineLoop("Succeed");
            // The next question starts now but lays its stones only after one second, so mStones'
            // last row below is still the row just answered.
            StartCoroutine(TShowQues());
            instance.mSound.PlayShortDefaultAb("ef掉进水里", 0.8f);
            // The two stones not chosen fall away; the chosen one stays with the animal on it.
            foreach (var p in mStones[mStones.Count - 1])
            {
                if (stone != p)
                    p.FallDown();
            }
            yield return new WaitForSeconds(1);
            mAnimal.PlaySpineLoop(Random.Range(0, 1000) % 2 == 0 ? "Idle" : "Idle_random1");
        }
        else
        {
            // Wrong pick: the stones of every question since the current island's first, counted
            // from mdata_question_count / 6 * 6, are collected, stopped and sunk together.
            GlobalParam.AddQuesError();
            mSound.PlayShort("按钮点击错误");
            mSound.PlayTipDefaultAb((Random.Range(0, 1000) % 2 == 0 ? "tip不对呢要仔细计算" : "tip计算错误再试试新的题目") + ApkInfo.GetTipsLastName(), 1f, false);
            StartCoroutine(THideTitle());
            mAnimal.PlaySpineLoop("Defeated");
            List<Within20_SeaAdventrueStone> stones = new List<Within20_SeaAdventrueStone>();
            for (int i = mdata_question_count / 6 * 6; i < mStones.Count; i++)
            {
                if (null != mStones[i][0])
                    stones.Add(mStones[i][0]);
                if (null != mStones[i][1])
                    stones.Add(mStones[i][1]);
                if (null != mStones[i][2])
                    stones.Add(mStones[i][2]);
            }
            for (int i = 0; i < stones.Count; i++)
            {
                stones[i].StopAll();
            }
            instance.mSound.PlayShortDefaultAb("ef跳入水中0");
            // Every stone's inner image is moved from the clicked stone's mStonePos down to y =
            // -270 while its wave fades over 50 steps. The null checks skip stones already
            // destroyed.
            pos0 = stone.mStonePos;
            pos1 = new Vector2(stone.mStonePos.x, -270);
            for (float i = 0; i < 1; i += 0.02f)
            {
                for (int j = 0; j < stones.Count; j++)
                {
                    if (null == stones[j])
                        continue;
                    stones[j].mStone.rectTransform.anchoredPosition = Vector2.Lerp(pos0, pos1, i);
                    stones[j].mWave.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), i);
                }
                yield return new WaitForSeconds(0.01f);
            }
            for (int i = 0; i < stones.Count; i++)
            {
                if (null == stones[i])
                    continue;
                stones[i].mStone.rectTransform.anchoredPosition = pos1;
                stones[i].mWave.color = new Color(1, 1, 1, 0);
            }
            mAnimal.mRtran.SetParent(mLayer.transform);
            // The animal is placed back on the current island at y = -198 before the sunk stones
            // are destroyed.
            mAnimal.mRtran.anchoredPosition = new Vector2(mDaoyu[mdata_question_count / 6].rectTransform.anchoredPosition.x, -198);
            mAnimal.PlaySpineLoop("Idle");
            for (int i = 0; i < stones.Count; i++)
            {
                Destroy(stones[i].gameObject);
            }
            // Removes from the end as many rows as were collected, leaving only rows from earlier
            // islands.
            int mstones_count = mStones.Count;
            for (int i = mdata_question_count / 6 * 6; i < mstones_count; i++)
            {
                mStones.RemoveAt(mStones.Count - 1);
            }
            // Rewinds to one before the island's first question. E.g. a miss on question 8 gives 8
            // / 6 * 6 - 1 = 5, and TShowQues then shows question 6 again.
            mdata_question_count = (mdata_question_count / 6) * 6 - 1;

            yield return new WaitForSeconds(1f);
            pos2 = mBg.rectTransform.anchoredPosition;
            for (float i = 0; i < 1f; i += 0.04f)
            {
                // Scrolls back to the saved retry point over 25 steps before the island's first
                // question reappears.
                mBg.rectTransform.anchoredPosition = Vector2.Lerp(pos2, m_pos_daoyu, i);
                yield return new WaitForSeconds(0.01f);
            }
            mBg.rectTransform.anchoredPosition = m_pos_daoyu;

            StartCoroutine(TShowQues());
        }
    }
    /// <summary>
    /// Turns only the hidden card by -180 degrees over ten steps, and at the midpoint swaps its
    /// image for the orange number; pos0 and num are not read.
    /// </summary>
    IEnumerator TEffectShowNum(Vector3 pos0, int num)
    {
        Vector3 angle0 = Vector3.zero;
        Vector3 angle1 = new Vector3(0, 0, -180);
        bool flag = false;
        for (float i = 0; i < 1; i += 0.1f)
        {
            Vector3 angle = Vector3.Lerp(angle0, angle1, i);
            mNumBg[mCurrentData.answer_index].transform.localEulerAngles = angle;
            if (!flag)
            {
                if (i > 0.45f)
                {
                    mNumberImg[mCurrentData.answer_index].gameObject.SetActive(false);
                    mNumberText[mCurrentData.answer_index].gameObject.SetActive(true);
                    mNumberText[mCurrentData.answer_index].text = mCurrentData.numbers[mCurrentData.answer_index] + "";
                    mNumberText[mCurrentData.answer_index].color = new Color32(255, 174, 0, 255);
                    flag = true;
                }
            }
            yield return new WaitForSeconds(0.01f);
        }
        mNumBg[mCurrentData.answer_index].transform.localEulerAngles = angle0;
    }
}

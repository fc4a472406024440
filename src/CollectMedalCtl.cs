/*
 * Runs a drag-and-drop medal matching game: each round shows three places and three draggable
 * stations, and the player drops each station on the place with the same medal id and size. Start
 * adds background helpers and starts TStart, which resets progress and launches TGuanka1. Update
 * drives the drag through the static CollectMedalStation.gSelect and starts TCorrect on a correct
 * drop. TCorrect animates the match and marks the place finished. Once all three places are done,
 * it flies them away and uses mdata_process to choose the next round or show the game-over panel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;
public class CollectMedalCtl : BaseScene
{
    public static CollectMedalCtl instance;
    /// <summary>
    /// Created once in the first round and hidden as soon as any station is picked up.
    /// </summary>
    private GuideHandCtl mHand;
    void Awake()
    {
        CollectMedalCtl.instance = this;
        this.mSound = base.gameObject.AddComponent<SoundManager>();
        this.mSound.SetAbName("collectmedal_sound");
    }
    void Start()
    {
        mSceneType = SceneEnum.CollectMedal;
        CallLoadFinishEvent();

        // Each child of bg/light gets a CollectMedalBg with type 0, and each child of bg/shose
        // gets one with type 1.
        Transform light = transform.Find("bg/light");
        Transform shose = transform.Find("bg/shose");
        int num0 = light.childCount;
        int num1 = shose.childCount;
        for (int i = 0; i < num0; i++)
        { light.GetChild(i).gameObject.AddComponent<CollectMedalBg>().type = 0; }
        for (int i = 0; i < num1; i++)
        { shose.GetChild(i).gameObject.AddComponent<CollectMedalBg>().type = 1; }

        StartCoroutine("TStart");
    }

    void Update()
    {
        this.UpdateDebug();
        // Press: the first hit carrying a CollectMedalStation becomes the dragged station. gSelect
        // is overwritten for each hit, so it stays null if none of the hits has one.
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit[] hits = Common.getMouseRayHits();
            foreach (RaycastHit hit in hits)
            {
                CollectMedalStation.gSelect = hit.collider.gameObject.GetComponent<CollectMedalStation>();
                if (null != CollectMedalStation.gSelect)
                { break; }
            }
            if (null != CollectMedalStation.gSelect)
            {
                mSound.PlayShort("select0", 1f);
                // Stores the press position, so a drop that lands on no place can send the station
                // back there.
                CollectMedalStation.gSelect.mAnim.SetResetPos(CollectMedalStation.gSelect.mRtran.anchoredPosition3D);
                // Moving it last among its siblings draws it above the other stations while it is
                // dragged.
                CollectMedalStation.gSelect.transform.SetAsLastSibling();
                CollectMedalStation.gSelect.ShowShadow(false);
                // Offset between the station and the pointer, so the station keeps its grab point
                // instead of jumping its centre under the pointer.
                temp_offset = CollectMedalStation.gSelect.mRtran.anchoredPosition3D - Common.getMouseLocalPos(this.transform);
                if (null != mHand) { mHand.gameObject.SetActive(false); }
            }
        }
        if (Input.GetMouseButton(0) && null != CollectMedalStation.gSelect)
        {
            CollectMedalStation.gSelect.mRtran.anchoredPosition3D = Common.getMouseLocalPos(this.transform) + temp_offset;
        }
        else if (Input.GetMouseButtonUp(0) && null != CollectMedalStation.gSelect)
        {
            // Release: only the first hit with a CollectMedalPlace is judged. It counts as correct
            // only when both id and size match, so a size-1 station on a size-2 place of the same
            // medal is an error.
            bool is_correct = false;
            CollectMedalPlace place = null;
            RaycastHit[] hits = Common.getMouseRayHits();
            foreach (RaycastHit hit in hits)
            {
                place = hit.collider.gameObject.GetComponent<CollectMedalPlace>();
                if (null != place)
                {
                    if (place.mdata_id == CollectMedalStation.gSelect.mdata_id && place.mdata_size == CollectMedalStation.gSelect.mdata_size)
                    { is_correct = true; }
                    break;
                }
            }
            if (null != place)
            {
                if (is_correct)
                {
                    mSound.PlayShort("select1", 1f);
                    StartCoroutine(TCorrect(CollectMedalStation.gSelect, place));

                    // The int overload of Random.Range excludes 1000, so the suffix is 0 to 3 here
                    // and 0 or 1 in the other branch.
                    if (ApkInfo.IsChinese())
                    { mSound.PlayTipDefaultAb("做得很好" + (Random.Range(0, 1000) % 4), 1f, false); }
                    else
                    { mSound.PlayTipDefaultAb("做得很好" + (Random.Range(0, 1000) % 2) + ApkInfo.GetTipsLastName(), 1f, false); }
                    GlobalParam.AddQuesCorrect();
                }
                else
                {
                    mSound.PlayShort("错误", 1f);
                    CollectMedalStation.gSelect.PlayError();
                    mSound.PlayTipDefaultAb("你再试试" + (Random.Range(0, 1000) % 2) + ApkInfo.GetTipsLastName(), 1f, false);
                    GlobalParam.AddQuesError();
                }
            }
            else
            {
                // Dropped on no place: the station returns to the position stored at the press.
                CollectMedalStation.gSelect.ResetPos();
            }
            // Cleared on every release, so the next press starts a fresh selection.
            CollectMedalStation.gSelect = null;
        }
    }

    private List<CollectMedalPlace> mPlace = new List<CollectMedalPlace>();
    private List<CollectMedalStation> mStation = new List<CollectMedalStation>();
    /// <summary>
    /// Index of the current round. It is -1 before the first TGuanka1, which increments it to 0.
    /// </summary>
    private int mdata_process = -1;
    private int mdata_guanka;
    public SoundManager mSound;
    /// <summary>
    /// Filled by Common.GetMutexValue(0, 19, 10). Round 0 uses entry 0, round 1 entry 1, round 2
    /// entries 2 to 4, and round 3 entries 5 to 7.
    /// </summary>
    List<int> mdata_medal_ids = new List<int>();
    void InitData()
    {
        mdata_process = -1;
        mdata_medal_ids = Common.GetMutexValue(0, 19, 10);
    }
    /// <summary>
    /// Passed to the game-over panel as its callback. It restarts from the first round and reuses
    /// the places and stations that already exist.
    /// </summary>
    public void Reset()
    {
        TopTitleCtl.instance.Reset();
        InitData();
        StartCoroutine("TGuanka1");
    }
    IEnumerator TStart()
    {
        InitData();
        StartCoroutine("TGuanka1");
        yield return new WaitForSeconds(0.5f);
        TopTitleCtl.instance.Reset();

        yield return new WaitForSeconds(1f);
        SoundManager.instance.PlayBgAsync("bgmusic_loop4", "bgmusic_loop4", 0.2f);
    }

    /// <summary>
    /// Twenty per size. Only TStart1 fills these lists, and UpdateDebug reads them.
    /// </summary>
    List<CollectMedalPlace> places0 = new List<CollectMedalPlace>();
    List<CollectMedalPlace> places1 = new List<CollectMedalPlace>();
    List<CollectMedalPlace> places2 = new List<CollectMedalPlace>();
    List<CollectMedalStation> stations0 = new List<CollectMedalStation>();
    List<CollectMedalStation> stations1 = new List<CollectMedalStation>();
    List<CollectMedalStation> stations2 = new List<CollectMedalStation>();
    /// <summary>
    /// One-medal round: all three places and stations carry the same medal id, in the three sizes.
    /// </summary>
    IEnumerator TGuanka1()
    {
        mdata_guanka = 1;
        mdata_process++;
        Debug.Log("mdata_process=" + mdata_process);
        // Places and stations are created in the first round only and reused afterwards, because
        // their Init resets state each round.
        if (mPlace.Count == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                mPlace.Add(UguiMaker.newGameObject("mPlace" + i, this.transform).AddComponent<CollectMedalPlace>());
                mStation.Add(UguiMaker.newGameObject("mStation" + i, this.transform).AddComponent<CollectMedalStation>());
            }
            yield return new WaitForSeconds(0.2f);
        }

        List<int> sizes = new List<int>(new int[] { 0, 1, 2 });//0-小 1-中 2-大
        sizes = Common.BreakRank(sizes);
        mSound.PlayShortDefaultAb("ef旋转");
        // Places sit in a row with gaps of 50. Each is 278 wide times its scale, and the three
        // scales always sum to 2.4, so the row is 278*2.4 + 100 = 767.2 wide and centred on 0. For
        // sizes 0, 1, 2 the centres are -244.6, 55.6 and 300.2.
        float w = 50;
        float len = 667.2f + w * 2;
        float[] s = new float[] { 1f, 0.8f, 0.6f };
        Vector3[] poss = new Vector3[] { 
            new Vector3(len * -0.5f + 139*s[sizes[0]], 100, 0),
            new Vector3(len * -0.5f + 278*s[sizes[0]] + w + 139*s[sizes[1]], 100, 0),
            new Vector3(len * -0.5f + 278*s[sizes[0]] + w + 278*s[sizes[1]] + w + 139*s[sizes[2]], 100, 0)
        };
        for (int i = 0; i < 3; i++)
        {
            mPlace[i].Init(sizes[i], mdata_medal_ids[mdata_process]);
            mPlace[i].mRtran.anchoredPosition3D = poss[i];
            mPlace[i].PlayShow();
        }
        yield return new WaitForSeconds(1.2f);
        mSound.PlayShort("素材出现通用音效");
        List<Vector3> poss0 = Common.PosSortByWidth(1000, 3, -320);
        // Sizes go through BreakRank again, so the station order need not follow the place order.
        sizes = Common.BreakRank(sizes);
        for (int i = 0; i < 3; i++)
        {
            mStation[i].Init(sizes[i], mdata_medal_ids[mdata_process]);
            mStation[i].mAnim.MoveSin(poss0[i] + new Vector3(0, 800, 0), poss0[i], 0.05f);
        }
        mSound.PlayTipDefaultAb("规则1" + ApkInfo.GetTipsLastName());
        yield return new WaitForSeconds(1f);
        // The hand is made only once and points from station 0 to place 0.
        if (null == this.mHand)
        {
            this.mHand = GuideHandCtl.Create(this.transform);
            this.mHand.GuideTipDrag(mStation[0].transform.position, mPlace[0].transform.position,-1,1,"hand1");
        }
    }
    /// <summary>
    /// Three-medal round: each place-and-station pair gets its own medal id, and the middle place
    /// sits lower (y 100) than the outer two (y 189).
    /// </summary>
    IEnumerator TGuanka2()
    {
        mdata_guanka = 2;
        mdata_process++;
        if (mPlace.Count == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                mPlace.Add(UguiMaker.newGameObject("mPlace" + i, this.transform).AddComponent<CollectMedalPlace>());
                mStation.Add(UguiMaker.newGameObject("mStation" + i, this.transform).AddComponent<CollectMedalStation>());
            }
            yield return new WaitForSeconds(0.2f);
        }

        List<int> sizes = new List<int>(new int[] { 0, 1, 2 });//0-小 1-中 2-大
        sizes = Common.BreakRank(sizes);
        float w = 50;
        float len = 667.2f + w * 2;
        float[] s = new float[] { 1f, 0.8f, 0.6f };
        Vector3[] poss = new Vector3[] { 
            new Vector3(len * -0.5f + 139*s[sizes[0]], 189, 0),
            new Vector3(len * -0.5f + 278*s[sizes[0]] + w + 139*s[sizes[1]], 100, 0),
            new Vector3(len * -0.5f + 278*s[sizes[0]] + w + 278*s[sizes[1]] + w + 139*s[sizes[2]], 189, 0)
        };
        mSound.PlayShortDefaultAb("ef旋转");
        for (int i = 0; i < 3; i++)
        {
            // Round 2 reads ids 2, 3, 4 and round 3 reads ids 5, 6, 7. Station i gets the same
            // size and id as place i.
            mPlace[i].Init(sizes[i], mdata_medal_ids[(2 + 3 * (mdata_process - 2)) + i]);
            mPlace[i].mRtran.anchoredPosition3D = poss[i];
            mPlace[i].PlayShow();
        }
        yield return new WaitForSeconds(1.2f);
        mSound.PlayShort("素材出现通用音效");
        List<Vector3> poss0 = Common.PosSortByWidth(1000, 3, -365);
        // Here the landing positions go through BreakRank instead of the sizes, so a station keeps
        // its place's size but may land in another slot.
        poss0 = Common.BreakRank(poss0);
        for (int i = 0; i < 3; i++)
        {
            mStation[i].Init(sizes[i], mdata_medal_ids[(2 + 3 * (mdata_process - 2)) + i]);
            mStation[i].mAnim.MoveSin(poss0[i] + new Vector3(0, 800, 0), poss0[i], 0.05f);
        }
        mSound.PlayTipDefaultAb("规则1" + ApkInfo.GetTipsLastName());
    }

    /// <summary>
    /// Plays the match animation and advances the game when the last of the three places is
    /// finished.
    /// </summary>
    IEnumerator TCorrect(CollectMedalStation station, CollectMedalPlace place)
    {
        Vector3 speed = new Vector3(0, 0, -20);
        Vector3 speed1 = new Vector3(0, 0, 40);
        ParticleSystem ef = ResManager.GetPrefab("effect_lizi", "lizi0").GetComponent<ParticleSystem>();
        UguiMaker.InitGameObj(ef.gameObject, this.transform, "effect_lizi", place.transform.localPosition, Vector3.one);
        ef.Play();
        // Both colliders are switched off, so the matched pieces can no longer be hit by a press
        // or a drop.
        station.BoxEnable(false);
        place.BoxEnable(false);
        // Parenting to the place makes the station spin with it below.
        station.transform.SetParent(place.transform);
        //------------交互1----贴到干上
        Vector3 pos0 = station.mRtran.anchoredPosition3D;
        Vector3 pos1 = Vector3.zero;
        // The target offset comes from the table for the station's size, indexed by medal id. A
        // size outside 0 to 2 leaves the target at the place centre.
        switch (station.mdata_size)
        {
            case 0: pos1 = this.pos_size0[station.mdata_id]; break;
            case 1: pos1 = this.pos_size1[station.mdata_id]; break;
            case 2: pos1 = this.pos_size2[station.mdata_id]; break;
        }
        // Five steps (0, 0.2 … 0.8) are followed by a snap to the exact target.
        for (float i = 0; i < 1; i += 0.2f)
        {
            station.mRtran.anchoredPosition3D = Vector3.Lerp(pos0, pos1, i);
            yield return new WaitForSeconds(0.01f);
        }
        station.mRtran.anchoredPosition3D = pos1;
        //------------交互2----形成奖牌
        mSound.PlayShortDefaultAb("ef光");
        // About 50 steps of -20 degrees spin the place roughly 1000 degrees before the sprite is
        // swapped.
        for (float i = 0; i < 1; i += 0.02f)
        {
            place.transform.localEulerAngles += speed;

            yield return new WaitForSeconds(0.01f);
        }
        place.SetMedalSprite();
        // Spinning continues until z, which Unity reports between 0 and 360, is within 20 degrees
        // of upright; then it snaps to zero.
        while (true)
        {
            place.transform.localEulerAngles += speed;
            if (place.transform.localEulerAngles.z > 340 || place.transform.localEulerAngles.z < 20)
            { break; }
            yield return new WaitForSeconds(0.01f);
        }
        place.transform.localEulerAngles = Vector3.zero;
        // The station is parked far off screen and returned to this object, and the place now
        // shows the medal sprite.
        station.mRtran.anchoredPosition3D = new Vector3(9999, 9999, 0);
        station.transform.SetParent(this.transform);

        //================奖牌是否齐全
        place.is_finish = true;
        // The round ends only when all three places are finished; Init clears these flags each
        // round.
        bool is_over = true;
        for (int i = 0; i < 3; i++)
        {
            if (!this.mPlace[i].is_finish)
            { is_over = false; break; }
        }
        Destroy(ef.gameObject, 2);
        if (is_over)
        {
            yield return new WaitForSeconds(2);
            mSound.PlayTipDefaultAb("给自己鼓掌" + ApkInfo.GetTipsLastName(), 1f, false);
            yield return new WaitForSeconds(3);
            mSound.PlayShort("素材出去通用");
            Vector3 beg0 = mPlace[0].mRtran.anchoredPosition3D;
            Vector3 beg1 = mPlace[1].mRtran.anchoredPosition3D;
            Vector3 beg2 = mPlace[2].mRtran.anchoredPosition3D;
            Vector3 end = new Vector3(Common.gWidth * -0.6f, Common.gHeight * -0.6f, 0);
            // 25 steps move all three places toward the same point past the lower-left edge, plus
            // a sine arc that peaks 400 units up halfway.
            for (float i = 0; i < 1.0f; i += 0.04f)
            {
                Vector3 h = new Vector3(0, Mathf.Sin(3.1415926f * i) * 400, 0);
                mPlace[0].mRtran.anchoredPosition3D = Vector3.Lerp(beg0, end, i) + h;
                mPlace[1].mRtran.anchoredPosition3D = Vector3.Lerp(beg1, end, i) + h;
                mPlace[2].mRtran.anchoredPosition3D = Vector3.Lerp(beg2, end, i) + h;
                yield return new WaitForSeconds(0.01f);
            }
            mPlace[0].mRtran.anchoredPosition3D = new Vector3(9999, 9999, 0);
            mPlace[1].mRtran.anchoredPosition3D = new Vector3(9999, 9999, 0);
            mPlace[2].mRtran.anchoredPosition3D = new Vector3(9999, 9999, 0);
            // 0 repeats the one-medal round. 1 awards a star and moves to the three-medal rounds.
            // 2 plays one more of those. Later values award a star and show the game-over panel
            // with Reset.
            switch (this.mdata_process)
            {
                case 0: StartCoroutine("TGuanka1"); break;
                case 1: TopTitleCtl.instance.AddStar(); StartCoroutine("TGuanka2"); break;
                case 2: StartCoroutine("TGuanka2"); break;
                default: TopTitleCtl.instance.AddStar(); GameOverCtl.GetInstance().Show(2, Reset); break;
            }
        }
    }

    /// <summary>
    /// Lays out all 20 medals in three sizes, each station already parented at its table offset.
    /// They sit in columns at x -500, 0 and 500 with rows 500 apart, and UpdateDebug prints the
    /// resulting positions.
    /// </summary>
    IEnumerator TStart1()
    {
        for (int i = 0; i <= 19; i++)
        {
            places0.Add(UguiMaker.newGameObject("places0_" + i, this.transform).AddComponent<CollectMedalPlace>());
            places1.Add(UguiMaker.newGameObject("places1_" + i, this.transform).AddComponent<CollectMedalPlace>());
            places2.Add(UguiMaker.newGameObject("places2_" + i, this.transform).AddComponent<CollectMedalPlace>());
            stations0.Add(UguiMaker.newGameObject("stations0_" + i, this.transform).AddComponent<CollectMedalStation>());
            stations1.Add(UguiMaker.newGameObject("stations1_" + i, this.transform).AddComponent<CollectMedalStation>());
            stations2.Add(UguiMaker.newGameObject("stations2_" + i, this.transform).AddComponent<CollectMedalStation>());
        }
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i <= 19; i++)
        {
            places0[i].Init(0, i);
            places1[i].Init(1, i);
            places2[i].Init(2, i);
            stations0[i].Init(0, i);
            stations1[i].Init(1, i);
            stations2[i].Init(2, i);
            stations0[i].transform.SetParent(places0[i].transform);
            stations1[i].transform.SetParent(places1[i].transform);
            stations2[i].transform.SetParent(places2[i].transform);
            stations0[i].mRtran.anchoredPosition3D = pos_size0[i];
            stations1[i].mRtran.anchoredPosition3D = pos_size1[i];
            stations2[i].mRtran.anchoredPosition3D = pos_size2[i];
            places0[i].mRtran.anchoredPosition3D = new Vector3(-500, 500 * i, 0);
            places1[i].mRtran.anchoredPosition3D = new Vector3(0, 500 * i, 0);
            places2[i].mRtran.anchoredPosition3D = new Vector3(500, 500 * i, 0);
        }
    }
    /// <summary>
    /// Station offsets on a size-0 place, indexed by medal id; pos_size1 and pos_size2 hold the
    /// same for sizes 1 and 2.
    /// </summary>
    private Vector3[] pos_size0 = new Vector3[] {
            new Vector3(0,-79.8f,0), new Vector3(1.3f,-74.5f,0), new Vector3(1.6f,-85.9f,0), new Vector3(1.1f,-83.1f,0), new Vector3(3.1f,-70.32f,0),
            new Vector3(0,-59.225f,0), new Vector3(1.6f,-71.5f,0), new Vector3(0,-49.3f,0), new Vector3(3.5f,-60.77f,0), new Vector3(1.2f,-47.81f,0),
            new Vector3(0.7f,-36.68f,0), new Vector3(3.7f,-45.86f,0), new Vector3(1.4f,-51.36f,0), new Vector3(1.5f,-50.5f,0), new Vector3(1.71f,-52.2f,0),
            new Vector3(-0.6f,-73.4f,0),new Vector3(0.3f,-68f,0), new Vector3(5.7f,-80.04f,0), new Vector3(2,-85.5f,0), new Vector3(2.5f,-68.1f,0)
    };
    private Vector3[] pos_size1 = new Vector3[] {
            new Vector3(0,-63.84f,0), new Vector3(0.78f,-59.59f,0), new Vector3(1.2f,-68.2f,0), new Vector3(1.3f,-66.23f,0), new Vector3(2.31f,-56.576f,0),
            new Vector3(0, -47.38f, 0), new Vector3(1.6f, -57.2f, 0), new Vector3(0, -39.7f, 0), new Vector3(3.5f, -49.03f, 0), new Vector3(1.6f, -38.52f, 0),
            new Vector3(0, -29.46f, 0), new Vector3(3.2f, -36.73f, 0), new Vector3(0.9f, -41.19f, 0), new Vector3(1.6f, -40.74f, 0), new Vector3(1.1f, -41.5f, 0),
            new Vector3(-0.9f, -59.2f, 0),new Vector3(0f,-55f,0), new Vector3(4.5f,-64.6f,0), new Vector3(1.2f,-68.3f,0), new Vector3(1.5f,-54.7f,0)
    };
    private Vector3[] pos_size2 = new Vector3[] {
            new Vector3(0,-47.88f,0), new Vector3(0.5f,-44.58f,0), new Vector3(0.9f,-51f,0), new Vector3(0.9f,-50.5f,0), new Vector3(1.73f,-42.432f,0),
            new Vector3(0,-35.535f,0), new Vector3(0.7f,-43.05f,0), new Vector3(0,-29.7f,0), new Vector3(2.3f,-36.78f,0), new Vector3(1.6f,-28.6f,0),
            new Vector3(0.9f,-21.7f,0), new Vector3(2.5f,-27.41f,0), new Vector3(0.6f,-30.5f,0), new Vector3(0.79f,-30.48f,0), new Vector3(1.1f,-31.3f,0),
            new Vector3(-0.6f,-43.6f,0), new Vector3(0f,-41.2f,0), new Vector3(3.4f,-48.024f,0), new Vector3(1.4f,-50.72f,0), new Vector3(1f,-41.3f,0)
    };

    Vector3 temp_offset = Vector3.zero;



    /// <summary>
    /// On the M key, logs the positions of the 60 stations made by TStart1 as array initializers in
    /// the pos_size format, plus the x scales of the size-0 stations. It reads 20 entries from each
    /// list.
    /// </summary>
    private void UpdateDebug()
    {
        KeyCode key_ = KeyCode.M;
        if (Input.GetKeyDown(key_))
        {
            string txt;
            txt = "Vector3[] pos_size0 = new Vector3[] { ";
            for (int i = 0; i <= 19; i++)
            {
                txt = txt + "new Vector3(" + stations0[i].mRtran.anchoredPosition3D.x + "f, " + stations0[i].mRtran.anchoredPosition3D.y + "f, 0f), \n";
            }
            txt += " };";
            string txt1;
            txt1 = "Vector3[] pos_size1 = new Vector3[] { ";
            for (int i = 0; i <= 19; i++)
            {
                txt1 = txt1 + "new Vector3(" + stations1[i].mRtran.anchoredPosition3D.x + "f, " + stations1[i].mRtran.anchoredPosition3D.y + "f, 0f), \n";
            }
            txt1 += " };";
            string txt2;
            txt2 = "Vector3[] pos_size2 = new Vector3[] { ";
            for (int i = 0; i <= 19; i++)
            {
                txt2 = txt2 + "new Vector3(" + stations2[i].mRtran.anchoredPosition3D.x + "f, " + stations2[i].mRtran.anchoredPosition3D.y + "f, 0f), \n";
            }
            txt2 += " };";

            string txt5;
            txt5 = "float[] scales = new float[] { ";
            for (int i = 0; i <= 19; i++)
            {
                txt5 = txt5 + stations0[i].transform.localScale.x + "f, ";
            }
            txt5 += "};";
            Debug.LogError(txt);
            Debug.LogError(txt1);
            Debug.LogError(txt2);
            Debug.LogError(txt5);
        }
    }
}

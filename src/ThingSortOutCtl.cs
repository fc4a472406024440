/*
 * Runs a three-level sorting mini-game: the player first picks how many items are on screen from
 * three number cards, then drags each item onto the shelf slot for its category and confirms with
 * an OK button. SetData draws a level's categories and item ids; TStart lays the items out and
 * raises the counting question; a correct answer in TClkQues starts TStart2, which lifts the cloth
 * cover to reveal the shelf and turns on drag input in Update. Dragging goes through the static
 * ThingSortOutStation.gSelect and the mPlaces list, and can_update_type1 switches it off while
 * check animations run. OnClkOK checks the count and the categories, and TOver either moves to the
 * next level and restarts TStart or, after level 3, shows the game-over panel with Reset as its
 * callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class ThingSortOutCtl : BaseScene {
    /// <summary>
    /// Set in Awake so the static handlers below can reach this controller's sound manager through
    /// it.
    /// </summary>
    public static ThingSortOutCtl instance = null;
    
    Image mBg;
    Image mBu;                                                      //车、架子
    Image mQuesError;
    Image mHuogui;                                                  //货柜
    RectTransform mQuestion;                                        //题目
    RectTransform mPlaceRtran;                                    //货倌区域标识
    AnimationThread mQuesThread;
    OkBtnCtl mOkCtl;                                                //ok按钮
    GuideHandCtl mHand;                                             //手赋值
    Image[] mTags = new Image[3];                                     //货架标识
    Button[] mQues = new Button[3];                                   //题目按钮
    /// <summary>
    /// Shelf slots, created once in TStart2; slot i takes the items of category
    /// mdata_random_type[i], which is how OnClkOK and TPopError judge them.
    /// </summary>
    List<ThingSortOutPlace> mPlaces = new List<ThingSortOutPlace>();

    /// <summary>
    /// Pool of item views reused across rounds: TStart reactivates existing entries by index and
    /// only creates new ones when a level needs more items than any earlier level.
    /// </summary>
    List<ThingSortOutStation> mStation = new List<ThingSortOutStation>();

    public SoundManager mSound { get; set; }
    public int mdata_playtype;
    /// <summary>
    /// Current level, 1 to 3; TOver increments it and hands off to GameOverCtl after level 3.
    /// </summary>
    public int mdata_guanka = 1;
    /// <summary>
    /// Total items in the round and also the right answer to the counting question.
    /// </summary>
    public int mdata_thing_num;
    /// <summary>
    /// Category ids chosen for the round, two on level 1 and three afterwards; index i also selects
    /// the tag and the shelf slot.
    /// </summary>
    public List<int> mdata_random_type = new List<int>();
    /// <summary>
    /// Item ids encoded as category * 10 + item index, for example category 3 item 2 is 32.
    /// </summary>
    public List<int> mdata_thing_ids = new List<int>();
    /// <summary>
    /// Item indices available per category id 0 to 5; categories 0 and 5 have four items, the
    /// others five.
    /// </summary>
    public Dictionary<int, List<int>> mdata_keyvalue_things = new Dictionary<int, List<int>>();
    /// <summary>
    /// Stays true after the first drag guide, so the hand is shown only once per scene, not once
    /// per level.
    /// </summary>
    public bool mdata_isplay_guide_drag;

    /// <summary>
    /// Gates UpdateType1; cleared while the check animations in TPopError and TOver run so items
    /// can't be dragged mid-animation.
    /// </summary>
    public bool can_update_type1;


    void Awake() {
        instance = this;
        mSound = gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("thingsortout_sound");
        // The list sizes set the id pools in SetData; with three distinct categories the smallest
        // pool is 4 + 4 + 5 = 13 ids, which covers the level-3 cap of 12 items.
        mdata_keyvalue_things.Add(0, new List<int> { 0, 1, 2, 3 });
        mdata_keyvalue_things.Add(1, new List<int> { 0, 1, 2, 3, 4 });
        mdata_keyvalue_things.Add(2, new List<int> { 0, 1, 2, 3, 4 });
        mdata_keyvalue_things.Add(3, new List<int> { 0, 1, 2, 3, 4 });
        mdata_keyvalue_things.Add(4, new List<int> { 0, 1, 2, 3, 4 });
        mdata_keyvalue_things.Add(5, new List<int> { 0, 1, 2, 3 });

    }
    void Start() {
        mSceneType = SceneEnum.ThingSortOut;
        CallLoadFinishEvent();
        // The first call also builds the background and cover, because mBg is still null at this
        // point.
        StartCoroutine(TStart(true));
    }

    /// <summary>
    /// Lets the background music start only after the first round is set up.
    /// </summary>
    bool is_first_time = true;

    void Update() {
        if (can_update_type1) UpdateType1();
    }

    /// <summary>
    /// The checks run in the order down, held, up; on the press frame GetMouseButton is also true,
    /// so the else-if chain keeps the press frame from being treated as a drag.
    /// </summary>
    void UpdateType1() {
        if (Input.GetMouseButtonDown(0)) {
            RaycastHit[] hits_result = Common.getMouseRayHits();
            ThingSortOutPlace p = null;
            ThingSortOutStation ss1 = null;
            // Keeps only the first place and the first station found among all ray hits, so
            // overlapping colliders of the same kind are ignored.
            for (int i = 0; i < hits_result.Length; i++) {
                if (p == null) p = hits_result[i].collider.gameObject.GetComponent<ThingSortOutPlace>();
                if (ss1 == null) ss1 = hits_result[i].collider.gameObject.GetComponent<ThingSortOutStation>();
            }
            // A press that hits no station does nothing, even over a slot.
            if (null != ss1) {
                if (null != mHand) Destroy(mHand.gameObject);
                instance.mSound.PlayShort("select0");
                ss1.Select();
                // When the picked item sits inside a slot, the slot releases it with PopOut and
                // grows to show where it came from.
                if (null != p) {
                    p.PopOut(ss1);
                    p.ToBig();
                }
            }
        }
        else if (Input.GetMouseButton(0)) {
            // While held, the drag acts on the station stored in the static gSelect, so it works
            // only after a press has selected one.
            if (null != ThingSortOutStation.gSelect) {
                // The item follows the pointer in this controller's local space.
                ThingSortOutStation.gSelect.mRtran.anchoredPosition3D = Common.getMouseLocalPos(transform);
                RaycastHit[] hits_result = Common.getMouseRayHits();
                ThingSortOutPlace p = null;
                for (int i = 0; i < hits_result.Length; i++) {
                    if (p == null) p = hits_result[i].collider.gameObject.GetComponent<ThingSortOutPlace>();
                }
                // Enlarges only the slot under the pointer and shrinks the others, so at most one
                // slot is highlighted as the drop target.
                for (int i = 0; i < mPlaces.Count; i++) {
                    if (mPlaces[i] != p) {
                        mPlaces[i].ToSmall();
                    }
                    else {
                        mPlaces[i].ToBig();
                    }
                }
            }
        }
        else if (Input.GetMouseButtonUp(0)) {
            // On release the slot under the pointer decides where the dragged item ends up.
            if (null != ThingSortOutStation.gSelect) {
                RaycastHit[] hits_result = Common.getMouseRayHits();
                ThingSortOutPlace p = null;
                for (int i = 0; i < hits_result.Length; i++) {
                    if (p == null) p = hits_result[i].collider.gameObject.GetComponent<ThingSortOutPlace>();
                }
                if (null == p) {
                    // Outside any slot, a drop below y = -194 leaves the item where it was let go
                    // and makes that its new return point; a drop higher up sends it back with
                    // TReset.
                    if (ThingSortOutStation.gSelect.mRtran.anchoredPosition.y < -194) {
                        mSound.PlayShort("音效0");
                        ThingSortOutStation.gSelect.SetResetPos(ThingSortOutStation.gSelect.mRtran.anchoredPosition);
                    }
                    else {
                        ThingSortOutStation.gSelect.PlayThread("TReset");
                    }
                }
                else if (p.mStations.Count < 7) {
                    // Reached only when the slot holds fewer than seven items, so seven is a
                    // slot's capacity; a full slot falls to the else branch and the item is sent
                    // back.
                    instance.mSound.PlayShort("进去");
                    p.PushIn(ThingSortOutStation.gSelect);
                }
                else {
                    ThingSortOutStation.gSelect.PlayThread("TReset");
                }
                // Runs after every drop outcome, so the item leaves its picked-up look whether it
                // was placed or returned.
                ThingSortOutStation.gSelect.ResetSprite();
            }
            // Cleared even when nothing was dragged, and all slots are shrunk, so no highlight
            // outlasts the release.
            ThingSortOutStation.gSelect = null;
            for (int i = 0; i < mPlaces.Count; i++) {
                mPlaces[i].ToSmall();
            }
        }
    }
    /// <summary>
    /// Callback for the game-over panel: restarts from level 1 with the cover animation.
    /// </summary>
    public void Reset() {
        mdata_guanka = 1;
        StartCoroutine(TStart(true));
    }
    //---------------------------------------------------------------------------------
    public void SetData(int guanka, int play_type) {
        // Play type 0 draws a new round; play type 1, used by TStart2, only stores the level and
        // play type and keeps the round already drawn.
        mdata_guanka = guanka;
        mdata_playtype = play_type;
        switch (play_type) {
            case 0:
                if (guanka == 1) {
                    // Level sizes: Random.Range(0, 1000) % 4 + 4 gives 4 to 7 items on level 1, %
                    // 7 + 5 gives 5 to 11 on level 2, and % 8 + 7 gives 7 to 14 later, capped at
                    // 12.
                    mdata_random_type = Common.GetMutexValue(0, 5, 2);//分类数量
                    mdata_thing_num = Random.Range(0, 1000) % 4 + 4;//产生物体数量
                }
                else if (guanka == 2) {
                    mdata_random_type = Common.GetMutexValue(0, 5, 3);//分类数量
                    mdata_thing_num = Random.Range(0, 1000) % 7 + 5;//产生物体数量
                }
                else {
                    mdata_random_type = Common.GetMutexValue(0, 5, 3);//分类数量
                    mdata_thing_num = Random.Range(0, 1000) % 8 + 7;//产生物体数量
                    if (mdata_thing_num > 12) mdata_thing_num = 12;
                }
                // Every id of the chosen categories goes into remain_id, so items are drawn
                // without repeats.
                mdata_thing_ids.Clear();
                List<int> remain_id = new List<int>();
                for (int i = 0; i < mdata_random_type.Count; i++) {
                    int t1 = mdata_random_type[i];
                    for (int j = 0; j < mdata_keyvalue_things[t1].Count; j++) {
                        int id = t1 * 10 + mdata_keyvalue_things[t1][j];
                        remain_id.Add(id);
                    }
                    // Draws one item per category first, so each chosen category, and so each
                    // shelf slot, gets at least one item.
                    int random_id = Random.Range(0, 1000) % mdata_keyvalue_things[t1].Count;
                    int select_id = t1 * 10 + mdata_keyvalue_things[t1][random_id];
                    mdata_thing_ids.Add(select_id);
                    remain_id.Remove(select_id);
                }
                // Fills the rest from the pool; for example with categories {2, 5} and 6 items,
                // one id from 20 to 24 and one from 50 to 53 come first, then 4 more from the 7
                // ids left.
                for (int i = 0; i < mdata_thing_num - mdata_random_type.Count; i++) {
                    int rrr = Random.Range(0, 1000) % remain_id.Count;
                    int rrr_id = remain_id[rrr];
                    mdata_thing_ids.Add(rrr_id);
                    remain_id.Remove(rrr_id);
                }
                // Shuffles the order so items of the same category aren't grouped on screen.
                mdata_thing_ids = Common.BreakRank<int>(mdata_thing_ids);//打乱
                break;
            case 1:
                break;
        }
    }

    /// <summary>
    /// With reset true and the scene already built, the cover slides back down first; TOver passes
    /// false because it has already lowered the cover.
    /// </summary>
    IEnumerator TStart(bool reset) {
        // The background, slot root and cover are built only once; later rounds reuse them.
        if (null == mBg) {
            mBg = UguiMaker.newImage("mBg", transform, "thingsortout_sprite", "bg", false, LoadResourcesEnum.Ab);
            mBg.rectTransform.sizeDelta = new Vector2(1734, 962);
            mBg.rectTransform.pivot = new Vector2(0.5f, 1f);
            mBg.rectTransform.anchoredPosition = new Vector2(0, Common.gHeight * 0.5f);
            mPlaceRtran = UguiMaker.newGameObject("mPlaceRtran", transform).GetComponent<RectTransform>();
            mBu = UguiMaker.newImage("mBu", transform, "thingsortout_sprite", "2bu0");
            mBu.rectTransform.sizeDelta = new Vector2(1734, 769);
            mBu.type = Image.Type.Sliced;
            mBu.rectTransform.pivot = new Vector2(0.5f, 1f);
            mBu.rectTransform.anchoredPosition = new Vector2(0, 560);
            for (int i = 0; i < 4; i++) {
                var t0 = UguiMaker.newImage("image", mBu.transform, "thingsortout_sprite", "2bu1");
                t0.rectTransform.pivot = new Vector2(0.5f, 1f);
                t0.rectTransform.anchorMax = new Vector2(0.5f, 1f);
                t0.rectTransform.anchorMin = new Vector2(0.5f, 1f);
                t0.rectTransform.sizeDelta = new Vector2(388f, 128f);
                t0.rectTransform.anchoredPosition = new Vector2(i * 388 + 194f, Common.gHeight * 0.5f - 560);

                var t1 = UguiMaker.newImage("image", mBu.transform, "thingsortout_sprite", "2bu1");
                t1.rectTransform.pivot = new Vector2(0.5f, 1f);
                t1.rectTransform.anchorMax = new Vector2(0.5f, 1f);
                t1.rectTransform.anchorMin = new Vector2(0.5f, 1f);
                t1.rectTransform.sizeDelta = new Vector2(388f, 128f);
                // Mirror strips for the left half of the cover, placed from the same row height as
                // the right-hand strips.
                t1.rectTransform.anchoredPosition = new Vector2(i * -388 - -194, Common.gHeight * 0.5f - 560);
            }
        }
        else if (reset) {
            // Drops the cover from y = 1200 to 560 so the old shelf is hidden while the next round
            // is set up.
            mSound.PlayShortDefaultAb("衣服抖动");
            var pos0 = new Vector3(0, 560);
            var pos1 = new Vector3(0, 1200);
            // The sine easing starts fast and slows at the end; about fifty 0.02 steps make the
            // slide.
            for (float i = 0; i < 1; i += 0.02f) {
                mBu.rectTransform.anchoredPosition = Vector2.Lerp(pos1, pos0, Mathf.Sin(Mathf.PI * 0.5f * i));
                yield return new WaitForSeconds(0.01f);
            }
            // Snaps to the exact end point, since the float-stepped loop stops just short of 1.
            mBu.rectTransform.anchoredPosition = pos0;
            for (int i = 0; i < 3; i++) {
                mTags[i].gameObject.SetActive(false);
            }
        }
        //--------------------------------------------------------------
        SetData(mdata_guanka, 0);
        yield return 1;
        // Items sit in two rows, 146 on top and -64 below.
        List<Vector3> poss = new List<Vector3>();
        // An even count splits evenly and the lower row reuses the top row's x values; an odd
        // count such as 7 puts 4 on top and 3 underneath.
        if (mdata_thing_num % 2 == 0) {
            poss = Common.PosSortByWidth(1200, mdata_thing_num / 2, 146f);
            for (int i = 0; i < mdata_thing_num / 2; i++) {
                poss.Add(new Vector3(poss[i].x, -64, 0));
            }
        }
        else {
            int num1 = (mdata_thing_num - 1) / 2;
            int num2 = num1 + 1;
            poss = Common.PosSortByWidth(1200, num2, 146f);
            var temp_poss = Common.PosSortByWidth(1200, num1, -64);
            for (int i = 0; i < num1; i++) {
                poss.Add(temp_poss[i]);
            }
        }
        //--------------------------------------------------------------
        if (null != mPlaces) {
            // Empties every slot so the shelf check of the coming round starts at zero.
            for (int i = 0; i < mPlaces.Count; i++) {
                mPlaces[i].mStations.Clear();
            }
        }
        //--------------------------------------------------------------
        for (int i = 0; i < mStation.Count; i++) {
            // Takes all pooled items back from their slots, resets scale and hides them before the
            // new round reuses them.
            mStation[i].transform.SetParent(transform);
            mStation[i].transform.SetAsLastSibling();
            mStation[i].transform.localScale = Vector3.one;
            mStation[i].gameObject.SetActive(false);
        }
        //--------------------------------------------------------------
        for (int i = 0; i < mdata_thing_ids.Count; i++) {
            // Station i always shows id i, so mStation, mdata_thing_ids and poss share the same
            // index in the loops below.
            ThingSortOutStation station = null;
            if (mStation.Count <= i) {
                station = UguiMaker.newGameObject("station" + i, transform).AddComponent<ThingSortOutStation>();
                mStation.Add(station);
            }
            else {
                station = mStation[i];
                mStation[i].gameObject.SetActive(true);
            }
            station.Init(mdata_thing_ids[i]);
            // Parked offscreen until the short delay below, then moved into place together.
            station.mRtran.anchoredPosition3D = new Vector3(2000, 2000, 0);
        }
        yield return new WaitForSeconds(0.2f);
        mSound.PlayShort("素材出现通用音效");
        // Only the first mdata_thing_ids.Count stations are shown; each gets a slightly different
        // shake speed, from 0.10 to 0.14, so they don't move in step.
        for (int i = 0; i < mdata_thing_ids.Count; i++) {
            mStation[i].mClick.enabled = true;
            mStation[i].mRtran.anchoredPosition3D = poss[i];
            mStation[i].mAnimThread.Shake_UpDown(10, 0.1f + Random.Range(0, 1000) % 5 * 0.01f);
            mStation[i].mAnimThread.PlayThread("TScaleBig");
        }
        // The question panel is built and parked before ShowQuestion slides it in.
        InitQues();
        mSound.PlayTipDefaultAb("数一数一共有多少个" + ApkInfo.GetTipsLastName());
        yield return new WaitForSeconds(0.5f);
        ShowQuestion();
        // The title bar is reset only on a fresh start, not between levels.
        if (reset) TopTitleCtl.instance.Reset();
        // Background music starts one second after the first round only.
        if (is_first_time) {
            is_first_time = false;
            yield return new WaitForSeconds(1);
            SoundManager.instance.PlayBgAsync("bgmusic_loop2", "bgmusic_loop2", 0.5f);
        }
    }

    /// <summary>
    /// Second stage of a round: builds or adjusts the shelf for the drawn categories, drops the
    /// items, lifts the cover and turns on dragging.
    /// </summary>
    IEnumerator TStart2() {
        SetData(mdata_guanka, 1);
        // First build: this happens on level 1, which has two categories, so it uses the
        // two-category shelf art.
        if (0 == mPlaces.Count) {
            mHuogui = UguiMaker.newImage("huogui", mPlaceRtran, "thingsortout_sprite", "huogui2");
            mHuogui.rectTransform.anchoredPosition = new Vector2(0, 24.23f);
            var place_parent = UguiMaker.newGameObject("place_parent", mPlaceRtran).GetComponent<RectTransform>();
            place_parent.anchoredPosition = new Vector2(0, 90f);
            for (int i = 0; i < 3; i++) {
                var place = UguiMaker.newGameObject("place" + i, place_parent).AddComponent<ThingSortOutPlace>();
                place.Init(i);
                mPlaces.Add(place);
            }

            var tagPos = new Vector3[] { new Vector3(-501, -34, 0), new Vector3(-480, 106.2f, 0), new Vector3(-453.35f, 238.6f, 0) };
            for (int i = 0; i < 3; i++) {
                mTags[i] = UguiMaker.newImage("mImage", mPlaceRtran, "thingsortout_sprite", "tag0" + ApkInfo.GetTipsLastName(), true, LoadResourcesEnum.Ab);
                mTags[i].rectTransform.anchoredPosition3D = tagPos[i];
                mTags[i].gameObject.SetActive(false);
            }
            // Tapping a tag speaks the name of its category; tags beyond the category count are
            // inactive, so they can't be tapped.
            mTags[0].gameObject.AddComponent<Button>().onClick.AddListener(ClkTag0);
            mTags[1].gameObject.AddComponent<Button>().onClick.AddListener(ClkTag1);
            mTags[2].gameObject.AddComponent<Button>().onClick.AddListener(ClkTag2);
        }
        else if (mdata_random_type.Count == 2) {
            // Later rounds swap the shelf art and its offset to match two or three categories.
            mHuogui.sprite = ResManager.GetSprite("thingsortout_sprite", "huogui2");
            mHuogui.SetNativeSize();
            mHuogui.rectTransform.anchoredPosition = new Vector2(0, 24.23f);
        }
        else {
            mHuogui.sprite = ResManager.GetSprite("thingsortout_sprite", "huogui");
            mHuogui.SetNativeSize();
            mHuogui.rectTransform.anchoredPosition = new Vector2(0, 84.3f);
        }
        // One visible tag per category, with its sprite chosen by the category id.
        for (int i = 0; i < mdata_random_type.Count; i++) {
            mTags[i].gameObject.SetActive(true);
            mTags[i].sprite = ResManager.GetSprite("thingsortout_sprite", "tag" + mdata_random_type[i] + ApkInfo.GetTipsLastName());
        }
        // Shows one slot per category and hides the rest, so a hidden third slot can't take drops.
        int index_place = 0;
        for (int i = 0; i < mdata_random_type.Count; i++) {
            mPlaces[i].gameObject.SetActive(true);
            index_place++;
        }
        while (index_place < mPlaces.Count) {
            mPlaces[index_place].gameObject.SetActive(false);
            index_place++;
        }
        //------------------------------------------------
        for (int i = 0; i < mStation.Count; i++) {
            // Only items shown this round are prepared; each has its click turned off, its
            // animation stopped and its image re-centred before it falls.
            if (!mStation[i].gameObject.activeSelf) continue;
            mStation[i].ResetSprite();
            mStation[i].mClick.enabled = false;
            mStation[i].mAnimThread.StopAllCoroutines();
            mStation[i].mThing.rectTransform.anchoredPosition = Vector2.zero;
            mStation[i].mAnimThread.SetRtran(mStation[i].mRtran);
            mStation[i].PlayThread("TFallDown");
            mStation[i].BoxEnable(true);
        }
        // The reverse of the cover drop in TStart: the cover rises from 560 to 1200 to reveal the
        // shelf.
        mSound.PlayShortDefaultAb("衣服抖动");
        var pos0 = new Vector3(0, 560);
        var pos1 = new Vector3(0, 1200);
        for (float i = 0; i < 1; i += 0.02f) {
            mBu.rectTransform.anchoredPosition = Vector2.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * i));
            yield return new WaitForSeconds(0.01f);
        }
        mBu.rectTransform.anchoredPosition = pos1;
        mSound.PlayTipDefaultAb("小朋友请帮售货员阿姨拖到货架上吧" + ApkInfo.GetTipsLastName());
        // A new OK button is created each round; OnClkOK runs the check and TOver hides it.
        mOkCtl = OkBtnCtl.Create(transform, "thingsortout_sprite", "btn_up", "btn_down",
     "effect_star0", "effect_star1", new Vector2(Common.gWidth * 0.5f - 80, Common.gHeight * -0.5f + 60), new Vector3(Common.gWidth * 0.5f - 80, Common.gHeight * -0.5f - 80, 0), 0.05f, OnClkOK);
        // The guide drags from the first item towards a point near the shelf centre.
        if (!mdata_isplay_guide_drag) {
            mdata_isplay_guide_drag = true;
            mHand = GuideHandCtl.Create(transform);
            mHand.GuideTipDrag(mStation[0].transform.position, transform.localToWorldMatrix.MultiplyPoint(new Vector3(0, -35, 0)), -1, 1, "hand1");
        }
        // Dragging starts only once everything above is in place.
        can_update_type1 = true;
    }
    //提问界面----------------------------------------------------
    public void InitQues() {
        // The cards and their number texts are built once; later calls only reset positions.
        if (null == mQuestion) {
            mQuestion = UguiMaker.newGameObject("mQuestion", transform).GetComponent<RectTransform>();
            mQuesThread = mQuestion.gameObject.AddComponent<AnimationThread>();
            mQuesThread.SetRtran(mQuestion);
            mQues[0] = UguiMaker.newButton("0", mQuestion, "thingsortout_sprite", "kapai1");
            mQues[1] = UguiMaker.newButton("1", mQuestion, "thingsortout_sprite", "kapai1");
            mQues[2] = UguiMaker.newButton("2", mQuestion, "thingsortout_sprite", "kapai1");
            mQues[0].onClick.AddListener(ClkQues0);
            mQues[1].onClick.AddListener(ClkQues1);
            mQues[2].onClick.AddListener(ClkQues2);
            var text0 = UguiMaker.newText("text", mQues[0].transform);
            var text1 = UguiMaker.newText("text", mQues[1].transform);
            var text2 = UguiMaker.newText("text", mQues[2].transform);
            text0.font = Global.instance.mFontKimi;
            text1.font = Global.instance.mFontKimi;
            text2.font = Global.instance.mFontKimi; 
            text0.rectTransform.sizeDelta = new Vector2(200, 200);
            text1.rectTransform.sizeDelta = new Vector2(200, 200);
            text2.rectTransform.sizeDelta = new Vector2(200, 200);
            text0.rectTransform.anchoredPosition = new Vector2(-1.1f, -8);
            text1.rectTransform.anchoredPosition = new Vector2(-1.1f, -8);
            text2.rectTransform.anchoredPosition = new Vector2(-1.1f, -8);
            text0.alignment = TextAnchor.MiddleCenter;
            text1.alignment = TextAnchor.MiddleCenter;
            text2.alignment = TextAnchor.MiddleCenter;
            text0.fontSize = 130;
            text1.fontSize = 130;
            text2.fontSize = 130;
            text0.color = new Color32(0, 149, 255, 255);
            text1.color = new Color32(0, 149, 255, 255);
            text2.color = new Color32(0, 149, 255, 255);
        }
        // Parks the panel offscreen and puts the cards back at x = -250, 0 and 250, undoing any
        // lift left by a previous answer.
        mQuestion.anchoredPosition = new Vector2(2000, 2000);
        mQues[0].image.rectTransform.anchoredPosition = new Vector2(-250, 0);
        mQues[1].image.rectTransform.anchoredPosition = new Vector2(0, 0);
        mQues[2].image.rectTransform.anchoredPosition = new Vector2(250, 0);
    }
    /// <summary>
    /// Also runs again after a wrong answer, through Invoke, so it restores the front sprites, the
    /// number texts and the card buttons.
    /// </summary>
    public void ShowQuestion() {
        if (null != mQuesError) {
            mQuesError.gameObject.SetActive(false);
        }
        mQues[0].image.sprite = ResManager.GetSprite("thingsortout_sprite", "kapai1");
        mQues[1].image.sprite = ResManager.GetSprite("thingsortout_sprite", "kapai1");
        mQues[2].image.sprite = ResManager.GetSprite("thingsortout_sprite", "kapai1");
        mQues[0].enabled = true;
        mQues[1].enabled = true;
        mQues[2].enabled = true;
        mQues[0].transform.GetChild(0).gameObject.SetActive(true);
        mQues[1].transform.GetChild(0).gameObject.SetActive(true);
        mQues[2].transform.GetChild(0).gameObject.SetActive(true);
        // The two wrong options come from n-2, n-1, n+1 and n+2, so the three cards always show
        // distinct values with the answer once; for example n = 6 might give 4, 7 and 6 in
        // shuffled order.
        List<int> value = new List<int>() { mdata_thing_num - 2, mdata_thing_num - 1, mdata_thing_num + 1, mdata_thing_num + 2 };
        value = Common.BreakRank(value);
        List<int> value1 = new List<int>() { value[0], value[1], mdata_thing_num };
        value1 = Common.BreakRank(value1);
        Text text0 = mQues[0].GetComponentInChildren<Text>();
        Text text1 = mQues[1].GetComponentInChildren<Text>();
        Text text2 = mQues[2].GetComponentInChildren<Text>();
        text0.text = value1[0].ToString();
        text1.text = value1[1].ToString();
        text2.text = value1[2].ToString();
        mSound.PlayShort("素材出去通用");
        // Slides the panel in from the left to y = -300.
        mQuesThread.MoveSin(new Vector2(-1500, -300), new Vector2(0, -300), 0.04f);
    }
    /// <summary>
    /// The three listeners wrap one coroutine, passing the card index.
    /// </summary>
    public void ClkQues(int clk_index) { StartCoroutine(TClkQues(clk_index)); }
    public void ClkQues0() { ClkQues(0); }
    public void ClkQues1() { ClkQues(1); }
    public void ClkQues2() { ClkQues(2); }

    /// <summary>
    /// Handles an answer: a correct one flips the other cards over and starts TStart2; a wrong one
    /// marks the card and re-asks the same count with fresh options.
    /// </summary>
    IEnumerator TClkQues(int clk_index) {
        Global.instance.PlayBtnClickAnimation(mQues[clk_index].transform);
        // All cards are disabled at once so a second tap can't start another answer while this one
        // plays out.
        mQues[0].enabled = false;
        mQues[1].enabled = false;
        mQues[2].enabled = false;
        // The answer is read back from the card's text, which ShowQuestion filled from value1.
        int value = int.Parse(mQues[clk_index].GetComponentInChildren<Text>().text);
        if (value == mdata_thing_num) {
            GlobalParam.AddQuesCorrect();
            Debug.Log("回答正确");
            mSound.PlayShort("按钮点击正确");
            mSound.PlayTipDefaultAb("数得很好" + ApkInfo.GetTipsLastName());
            List<Vector2> pos_begin = new List<Vector2>() { mQues[0].image.rectTransform.anchoredPosition, mQues[1].image.rectTransform.anchoredPosition, mQues[2].image.rectTransform.anchoredPosition };
            // First half: the chosen card rises by sin(...) * 80, up to 80 units, while the others
            // turn edge-on to 90 degrees about y.
            for (float i = 0; i < 1; i += 0.1f) {
                for (int j = 0; j < 3; j++) {
                    if (j == clk_index) {
                        mQues[j].image.rectTransform.anchoredPosition = pos_begin[j] + new Vector2(0, Mathf.Sin(Mathf.PI * 0.5f * i) * 80);
                    }
                    else {
                        mQues[j].transform.localEulerAngles = Vector3.Lerp(Vector3.zero, new Vector3(0, 90, 0), i);
                    }
                }
                yield return new WaitForSeconds(0.01f);
            }
            // While the other cards are edge-on, they switch to the back sprite and hide their
            // numbers, so they turn back showing their backs.
            for (int i = 0; i < 3; i++) {
                if (i == clk_index) continue;
                mQues[i].transform.localEulerAngles = new Vector3(0, 0, 90);
                mQues[i].image.sprite = ResManager.GetSprite("thingsortout_sprite", "kapai0");
                mQues[i].transform.GetChild(0).gameObject.SetActive(false);
            }
            // Second half: the sine goes from 1 to 0, so the chosen card falls back by 80 units
            // while the others turn face-on again.
            for (float i = 0; i < 1; i += 0.1f) {
                for (int j = 0; j < 3; j++) {
                    if (j == clk_index) {
                        mQues[j].image.rectTransform.anchoredPosition = pos_begin[j] + new Vector2(0, Mathf.Sin(Mathf.PI * 0.5f + Mathf.PI * 0.5f * i) * 80);
                    }
                    else {
                        mQues[j].transform.localEulerAngles = Vector3.Lerp(new Vector3(0, 90, 0), Vector3.zero, i);
                    }
                }
                yield return new WaitForSeconds(0.01f);
            }
            // Snaps to exact end values, since the 0.1 float steps stop short of 1.
            for (int i = 0; i < 3; i++) {
                if (i == clk_index) {
                    mQues[i].image.rectTransform.anchoredPosition = pos_begin[i];
                }
                else {
                    mQues[i].transform.localEulerAngles = Vector3.zero;
                }
            }
            pos_begin.Clear();
            // Leaves one second to see the result before the panel slides out to the right.
            yield return new WaitForSeconds(1f);
            mSound.PlayShort("素材出去通用");
            mQuesThread.MoveSin(new Vector2(0, -300), new Vector2(1500, -300), 0.04f);
            // Started by name, so TStart2 takes no arguments.
            StartCoroutine("TStart2");
        }
        else {
            // The same count n stays, so the question after a wrong answer has the same right
            // answer.
            GlobalParam.AddQuesError();
            mSound.PlayTipDefaultAb("不对哦再仔细数数" + ApkInfo.GetTipsLastName());
            mSound.PlayShort("按钮点击错误");
            Debug.Log("回答错误");
            // One error mark is created and then moved to whichever card was chosen wrong.
            if (null == mQuesError) {
                mQuesError = UguiMaker.newImage("mQuesError", mQues[clk_index].transform, "thingsortout_sprite", "kapai2");
            }
            mQuesError.gameObject.SetActive(true);
            // Re-parented on each wrong answer because the chosen card may differ from last time.
            mQuesError.transform.SetParent(mQues[clk_index].transform);
            mQuesError.rectTransform.anchoredPosition = Vector2.zero;
            Global.instance.PlayAngleAnimation(mQues[clk_index].transform, Vector3.zero, 2, 0.1f, 10);
            yield return new WaitForSeconds(0.4f);
            mSound.PlayShort("素材出去通用");
            mQuesThread.MoveSin(new Vector2(0, -300), new Vector2(1500, -300), 0.04f);
            // ShowQuestion re-enables the cards, so nothing can be tapped until then.
            Invoke("ShowQuestion", 1);
        }
    }
    //拖动部分-----------------------------------------------------
    public void OnClkOK() {
        // Passes only when every item sits in a slot and each slot holds only its own category.
        bool right = true;
        int num = 0;
        for (int i = 0; i < mPlaces.Count; i++) {
            num += mPlaces[i].mStations.Count;
        }
        // Counts the items in all slots; any item still outside makes the check fail without
        // looking at categories.
        if (num != mdata_thing_num) {
            right = false;
            mSound.PlayTipDefaultAb("还有一些物品没分玩" + ApkInfo.GetTipsLastName());
        }
        else {
            // Slot i must hold only items of category mdata_random_type[i]; a single wrong item
            // fails the whole check.
            for (int i = 0; i < mdata_random_type.Count; i++) {
                var place = mPlaces[i];
                for (int j = 0; j < place.mStations.Count; j++) {
                    if (mdata_random_type[i] != place.mStations[j].mdata_type) {
                        right = false;
                    }
                }
            }
            if (!right) {
                mSound.PlayTipDefaultAb("有些物品分得不对再仔细看看" + ApkInfo.GetTipsLastName());
            }
        }
        // Success adds a star and a correct answer, and TOver takes the round from there.
        if (right) {
            mSound.PlayTipDefaultAb("做的很好");
            mOkCtl.PlayEffect();
            StartCoroutine("TOver");
            TopTitleCtl.instance.AddStar();
            GlobalParam.AddQuesCorrect();
        }
        else {
            // On failure the OK button resets after 0.5 s and the wrongly placed items pop back
            // out.
            mOkCtl.InvokeReset(0.5f);
            StartCoroutine("TPopError");
            GlobalParam.AddQuesError();
        }
    }
    /// <summary>
    /// Speaks the name of the first chosen category; case values match the category ids in
    /// mdata_keyvalue_things.
    /// </summary>
    public void ClkTag0() {
        Global.instance.PlayBtnClickAnimation(mTags[0].transform);
        switch (mdata_random_type[0]) {
            case 0:
                mSound.PlayTipDefaultAb("服饰" + ApkInfo.GetTipsLastName());
                break;
            case 1:
                mSound.PlayTipDefaultAb("交通工具" + ApkInfo.GetTipsLastName());
                break;
            case 2:
                mSound.PlayTipDefaultAb("水果" + ApkInfo.GetTipsLastName());
                break;
            case 3:
                mSound.PlayTipDefaultAb("食品" + ApkInfo.GetTipsLastName());
                break;
            case 4:
                mSound.PlayTipDefaultAb("玩具" + ApkInfo.GetTipsLastName());
                break;
            case 5:
                mSound.PlayTipDefaultAb("蔬菜" + ApkInfo.GetTipsLastName());
                break;
        }
    }
    /// <summary>
    /// Same as ClkTag0 for the second tag.
    /// </summary>
    public void ClkTag1() {
        Global.instance.PlayBtnClickAnimation(mTags[1].transform);
        switch (mdata_random_type[1]) {
            case 0:
                mSound.PlayTipDefaultAb("服饰" + ApkInfo.GetTipsLastName());
                break;
            case 1:
                mSound.PlayTipDefaultAb("交通工具" + ApkInfo.GetTipsLastName());
                break;
            case 2:
                mSound.PlayTipDefaultAb("水果" + ApkInfo.GetTipsLastName());
                break;
            case 3:
                mSound.PlayTipDefaultAb("食品" + ApkInfo.GetTipsLastName());
                break;
            case 4:
                mSound.PlayTipDefaultAb("玩具" + ApkInfo.GetTipsLastName());
                break;
            case 5:
                mSound.PlayTipDefaultAb("蔬菜" + ApkInfo.GetTipsLastName());
                break;
        }
    }
    /// <summary>
    /// Same as ClkTag0 for the third tag, which is only active when three categories are in play.
    /// </summary>
    public void ClkTag2() {
        Global.instance.PlayBtnClickAnimation(mTags[2].transform);
        switch (mdata_random_type[2]) {
            case 0:
                mSound.PlayTipDefaultAb("服饰" + ApkInfo.GetTipsLastName());
                break;
            case 1:
                mSound.PlayTipDefaultAb("交通工具" + ApkInfo.GetTipsLastName());
                break;
            case 2:
                mSound.PlayTipDefaultAb("水果" + ApkInfo.GetTipsLastName());
                break;
            case 3:
                mSound.PlayTipDefaultAb("食品" + ApkInfo.GetTipsLastName());
                break;
            case 4:
                mSound.PlayTipDefaultAb("玩具" + ApkInfo.GetTipsLastName());
                break;
            case 5:
                mSound.PlayTipDefaultAb("蔬菜" + ApkInfo.GetTipsLastName());
                break;
        }
    }

    /// <summary>
    /// Dragging pauses for 1.5 s while each misplaced item plays TAutoPop; correctly placed items
    /// stay.
    /// </summary>
    IEnumerator TPopError() {
        can_update_type1 = false;
        List<ThingSortOutStation> error_list = new List<ThingSortOutStation>();
        for (int i = 0; i < mdata_random_type.Count; i++) {
            var place = mPlaces[i];
            for (int j = 0; j < place.mStations.Count; j++) {
                if (mdata_random_type[i] != place.mStations[j].mdata_type) {
                    error_list.Add(place.mStations[j]);
                }
            }
        }
        for (int i = 0; i < error_list.Count; i++) {
            error_list[i].PlayThread("TAutoPop");
        }
        yield return new WaitForSeconds(1.5f);
        can_update_type1 = true;
    }

    /// <summary>
    /// Runs only after a passing check, so every active slot holds only its own category and is
    /// non-empty, which makes mStations[0] safe to read.
    /// </summary>
    IEnumerator TOver() {
        can_update_type1 = false;
        for (int i = 0; i < mdata_random_type.Count; i++) {
            ThingSortOutPlace place = mPlaces[i];
            place.transform.SetAsLastSibling();
            place.PlayThread("TOverPlay");
            // Speaks each slot's category in turn, about 1.7 s apart, alongside its end animation.
            switch (place.mStations[0].mdata_type) {
                case 0:
                    mSound.PlayTipDefaultAb("服饰" + ApkInfo.GetTipsLastName());
                    break;
                case 1:
                    mSound.PlayTipDefaultAb("交通工具" + ApkInfo.GetTipsLastName());
                    break;
                case 2:
                    mSound.PlayTipDefaultAb("水果" + ApkInfo.GetTipsLastName());
                    break;
                case 3:
                    mSound.PlayTipDefaultAb("食品" + ApkInfo.GetTipsLastName());
                    break;
                case 4:
                    mSound.PlayTipDefaultAb("玩具" + ApkInfo.GetTipsLastName());
                    break;
                case 5:
                    mSound.PlayTipDefaultAb("蔬菜" + ApkInfo.GetTipsLastName());
                    break;
            }
            yield return new WaitForSeconds(1.7f);
        }
        // Dragging stays off from here on; TStart2 turns it back on for the next round.
        mOkCtl.Hide();
        yield return new WaitForSeconds(0.5f);
        can_update_type1 = false;
        // Level 3 is the last one; the game-over panel gets Reset as its callback, which starts
        // again from level 1.
        if (mdata_guanka == 3) {
            GameOverCtl.GetInstance().Show(3, Reset);
        }
        else {
            // The cover slides down and the tags are hidden before TStart(false) builds the next
            // level's items.
            mdata_guanka++;
            SetData(mdata_guanka, 0);
            mSound.PlayShortDefaultAb("衣服抖动");
            var pos0 = new Vector3(0, 560);
            var pos1 = new Vector3(0, 1200);
            for (float i = 0; i < 1; i += 0.02f) {
                mBu.rectTransform.anchoredPosition = Vector2.Lerp(pos1, pos0, Mathf.Sin(Mathf.PI * 0.5f * i));
                yield return new WaitForSeconds(0.01f);
            }
            mBu.rectTransform.anchoredPosition = pos0;
            for (int i = 0; i < 3; i++) {
                mTags[i].gameObject.SetActive(false);
            }
            StartCoroutine(TStart(false));
        }
    }
}

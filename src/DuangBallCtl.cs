/*
 * Runs a pattern game: rows of 12 balls repeat a short color rule with some balls hidden, and the
 * player fills each gap by picking one of two color buttons. TStart builds the scene once, moves
 * three rows from a 36-ball pool into mBallsQue, and brings in the animal and buttons; the front
 * 12 entries of mBallsQue are the row being answered. A click goes through callbackClickBtn to
 * mAnimal.PushBall, and callbackAnimalPushBallEnd checks the ball, then either refreshes the
 * buttons or runs TResult. TResult clears the row and returns its balls to mAllBalls. After three
 * rows of level 1 the same flow runs for level 2, then the game-over panel offers Reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class DuangBallCtl : BaseScene {
    /// <summary>
    /// mdata_guanka is the level, 1 or 2; it sets how many balls per row start hidden and whether
    /// an emptied queue ends the game.
    /// </summary>
    public static DuangBallCtl instance; public SoundManager mSound { get; set; } int mdata_guanka { get; set; }

    void Awake() {
        instance = this;
        mSound = gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("duangball_sound");
        // The looping clip only starts in TStart when the animal is first created.
        mAudioBee = gameObject.AddComponent<AudioSource>();
        mAudioBee.clip = ResManager.GetClip("duangball_sound", "ef蜜蜂");
        mAudioBee.loop = true;
        mAudioBee.volume = 0.05f;
    }
    void Start() {
        mSceneType = SceneEnum.AnimalEatApple;
        CallLoadFinishEvent();
        Reset();
        // InitStart runs 3 seconds after Reset has started the rule tip, so the background music
        // starts after it.
        Invoke("InitStart", 3f);
    }
    public void InitStart() {
        SoundManager.instance.PlayBgAsync("bgmusic_loop7", "bgmusic_loop7", 0.2f);
    }
    public void Reset() {
        mSound.PlayTipDefaultAb("规则1" + ApkInfo.GetTipsLastName(), 1f, true);
        // Reset also serves as the game-over replay callback; TStart reuses every object it has
        // already built.
        mdata_guanka = 1;
        StartCoroutine("TStart");
    }
    /// <summary>
    /// Only the first 12 queue entries, the current row, are touched: visible balls get their
    /// effect on and hidden ones off.
    /// </summary>
    public void LightCurrectBall() {
        mSound.PlayShortDefaultAb("ef叮铃");
        for (int i = 0; i < 12; i++) {
            mBallsQue[i].ShowEf(mBallsQue[i].IsShow());
        }
    }
    /// <summary>
    /// Scans the queue from the front and keeps the first two distinct ids, normally the two colors
    /// of the current row; callers read colors[0] and colors[1], so the queue must hold at least
    /// two distinct ids.
    /// </summary>
    public List<int> GetCurrentColor() {
        List<int> temp = new List<int>();
        for (int i = 0; i < mBallsQue.Count; i++) {
            if (!temp.Contains(mBallsQue[i].mdata_id)) {
                temp.Add(mBallsQue[i].mdata_id);
                if (temp.Count == 2) { break; }
            }
        }
        return temp;
    }
    /// <summary>
    /// Gives the anchored position of the first hidden ball in the current row, or Vector2.zero
    /// when every ball there is visible.
    /// </summary>
    public Vector2 GetEmptyPos() {
        Vector2 pos = Vector2.zero;
        for (int i = 0; i < 12; i++) {
            if (!mBallsQue[i].IsShow()) {
                pos = mBallsQue[i].mRtran.anchoredPosition;
                break;
            }
        }
        return pos;
    }

    public Image mBg; public RectTransform mRtranSpace; public DuangBallAnimal mAnimal; DuangBallBtn mBtnL; DuangBallBtn mBtnR;

    /// <summary>
    /// While false, TResult replays a solved row ball by ball with sounds before clearing it.
    /// </summary>
    bool mdata_isshow_rule;

    /// <summary>
    /// Built on the first TStart only; later levels find it non-null and show no hint.
    /// </summary>
    GameObject mHandGuide;

    AudioSource mAudioBee;

    /// <summary>
    /// Order matters: mRtranSpace must exist before pool balls are parented to it, and the pool
    /// must hold balls before TCreateBall takes them.
    /// </summary>
    IEnumerator TStart() {
        if (null == mBg) {
            mBg = UguiMaker.newImage("mBg", transform, "duangball_sprite", "bg");
            mBg.rectTransform.sizeDelta = new Vector2(1734f, 962f);
            mRtranSpace = UguiMaker.newGameObject("mRtranSpace", transform, Vector3.zero, Vector3.one).GetComponent<RectTransform>();
            Image mBgtree = UguiMaker.newImage("mBg", transform, "duangball_sprite", "bg_tree");
            mBgtree.rectTransform.pivot = new Vector2(0.5f, 1);
            mBgtree.rectTransform.anchoredPosition = new Vector2(0, Common.gHeight * 0.5f);
        }
        yield return new WaitForSeconds(0.2f);
        // Only level 1 resets the title bar, so the star from level 1 carries into level 2.
        if (mdata_guanka == 1) { TopTitleCtl.instance.Reset(); }
        // The pool is filled once with 36 balls, three rows of 12, parked far off-screen; each
        // finished row hands its balls back.
        if (mAllBalls.Count == 0) {
            for (int i = 0; i < 36; i++) {
                mAllBalls.Add(UguiMaker.newGameObject("ball", mRtranSpace, new Vector3(9999, 9999), Vector3.one).AddComponent<DuangBallBall>());
            }
            yield return new WaitForSeconds(0.2f);
        }
        // Each new row appears at the top and slides every queued row down 100 units, so the first
        // row, answered first, ends lowest.
        for (int i = 0; i < 3; i++) {
            StartCoroutine("TCreateBall");
            yield return new WaitForSeconds(0.8f);
        }
        LightCurrectBall();
        // Animal and buttons are created and slid in only on the first pass; level 2 reuses them.
        if (null == mAnimal) {
            mAudioBee.Play();
            mAnimal = UguiMaker.newGameObject("mAnimal", mRtranSpace, new Vector3(9999, 9999), Vector3.one).AddComponent<DuangBallAnimal>();
            yield return new WaitForSeconds(0.2f);
            mAnimal.mAnim.MoveSin(new Vector2(800, -400), new Vector2(0, -400), 0.02f, 0f, null);
        }
        mAnimal.PlayIdle();
        if (null == mBtnL) {
            mBtnL = UguiMaker.newGameObject("mBtnL", transform, new Vector3(9999, 9999), Vector3.one).AddComponent<DuangBallBtn>();
            mBtnR = UguiMaker.newGameObject("mBtnR", transform, new Vector3(9999, 9999), Vector3.one).AddComponent<DuangBallBtn>();
            yield return new WaitForSeconds(0.2f);
            mBtnL.mAnim.MoveSin(new Vector2(-300, -600), new Vector2(-300, -317), 0.02f, 0f, null);
            mBtnR.mAnim.MoveSin(new Vector2(300, -600), new Vector2(300, -317), 0.02f, 0f, null);
        }
        List<int> colors = GetCurrentColor();
        mBtnL.Flush(colors[0]);
        mBtnR.Flush(colors[1]);
        mBtnL.ShowImage(true);
        mBtnR.ShowImage(true);
        // The hint goes on the button whose mdata_id matches the first hidden ball, otherwise on
        // the right button.
        if (null == mHandGuide) {
            mHandGuide = ResManager.GetPrefab("effect_guide_hand", "effect_guide_hand");
            for (int i = 0; i < 12; i++) {
                if (!mBallsQue[i].IsShow()) {
                    if (mBtnL.mdata_id == mBallsQue[i].mdata_id) {
                        UguiMaker.InitGameObj(mHandGuide, mBtnL.transform, "guide", Vector3.zero, Vector3.one);
                    } else {
                        UguiMaker.InitGameObj(mHandGuide, mBtnR.transform, "guide", Vector3.zero, Vector3.one);
                    }
                    mHandGuide.GetComponent<ParticleSystem>().Play();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// One rule length per queued row, in the same order as rows in mBallsQue; TResult reads and
    /// removes the front entry.
    /// </summary>
    List<int> mdata_rule_num = new List<int>();

    /// <summary>
    /// Positions 0 to 11 of the latest row that start hidden inside a frame.
    /// </summary>
    List<int> ques_indexs = new List<int>();

    List<int> mdata_ball_ids = new List<int>();

    List<DuangBallBall> mAllBalls = new List<DuangBallBall>();

    /// <summary>
    /// Queued rows of 12 balls each; the front row is the one being answered.
    /// </summary>
    List<DuangBallBall> mBallsQue = new List<DuangBallBall>();

    /// <summary>
    /// Builds one row: takes two ids with Common.GetMutexValue(0, 4, 2), picks rule AAB, AABB or
    /// AAAB and lays out 12 balls from a random start in it. Example: a_b = [2, 4], case 0 gives
    /// [2, 2, 4]; begin_index 1 gives 2, 4, 2, 2, 4, 2, 2, 4, 2, 2, 4, 2.
    /// </summary>
    IEnumerator TCreateBall() {
        List<int> rule = null;
        List<int> a_b = Common.GetMutexValue(0, 4, 2);
        // Indexed by mdata_guanka - 1: level 1 hides one ball, level 2 hides three.
        ques_indexs = Common.GetMutexValue(0, 11, new int[] { 1, 3, 3, }[mdata_guanka - 1]);
        switch (Random.Range(0, 1000) % 3) {
            case 0:
                rule = new List<int> { a_b[0], a_b[0], a_b[1], };
                break;
            case 1:
                rule = new List<int> { a_b[0], a_b[0], a_b[1], a_b[1], };
                break;
            case 2:
                rule = new List<int> { a_b[0], a_b[0], a_b[0], a_b[1], };
                break;
        }

        mdata_rule_num.Add(rule.Count);

        List<Vector3> poss = Common.PosSortByWidth(1200f, 12, Common.gHeight * 0.5f - 10);
        int begin_index = Random.Range(0, 1000) % rule.Count;
        for (int i = 0; i < 12; i++) {
            int index = (begin_index + i) % rule.Count;
            mdata_ball_ids.Add(rule[index]);
            // Balls come off the front of mAllBalls and go to the back of mBallsQue, behind rows
            // already queued.
            mBallsQue.Add(mAllBalls[0]);
            DuangBallBall ball = mAllBalls[0]; mAllBalls.RemoveAt(0);
            ball.gameObject.SetActive(true);
            ball.Flush(rule[index]);
            ball.Show(!ques_indexs.Contains(i));
            ball.ShowFame(ques_indexs.Contains(i));
            ball.ShowEf(false);
            ball.mRtran.anchoredPosition = poss[i];
        }
        mSound.PlayShortDefaultAb("ef嘟嘟嘟嘟");
        List<Vector3> pos0 = new List<Vector3>();
        List<Vector3> pos1 = new List<Vector3>();
        for (int i = 0; i < mBallsQue.Count; i++) {
            pos0.Add(mBallsQue[i].mRtran.anchoredPosition3D);
            pos1.Add(mBallsQue[i].mRtran.anchoredPosition3D + new Vector3(0, -100, 0));
        }
        // Twenty steps about 0.01 s apart ease every queued ball down 100 units on a sine curve;
        // the float steps stop just below 1, so the next loop sets the exact end positions.
        for (float p = 0f; p < 1f; p += 0.05f) {
            for (int i = 0; i < mBallsQue.Count; i++) {
                mBallsQue[i].mRtran.anchoredPosition3D = Vector3.Lerp(pos0[i], pos1[i], Mathf.Sin((Mathf.PI / 2) * p));
            }
            yield return new WaitForSeconds(0.01f);
        }
        for (int i = 0; i < mBallsQue.Count; i++) {
            mBallsQue[i].mRtran.anchoredPosition3D = pos1[i];
        }
    }

    /// <summary>
    /// Finishes the current row: a correct row may first be replayed, then is cleared; a wrong row
    /// shakes, fades and is replaced by a new row at the back.
    /// </summary>
    IEnumerator TResult(bool correct) {
        yield return new WaitForSeconds(0.5f);
        if (correct) {
            if (!mdata_isshow_rule) {
                for (int i = 0; i < 12; i++) {
                    mBallsQue[i].ShowEf(false);
                }
                // Colors get sound numbers by first appearance, so the first color plays up_1 and
                // the second up_2.
                int sounde_index = 1;
                Dictionary<int, int> color_soundindex = new Dictionary<int, int>();
                for (int i = 0; i < 12; i++) {
                    mBallsQue[i].ShowEf(true);
                    if (!color_soundindex.ContainsKey(mBallsQue[i].mdata_id)) {
                        color_soundindex.Add(mBallsQue[i].mdata_id, sounde_index); sounde_index++;
                    }
                    mSound.PlayShortDefaultAb("up_" + color_soundindex[mBallsQue[i].mdata_id].ToString());
                    yield return new WaitForSeconds(0.3f);
                    mBallsQue[i].ShowEf(false);
                    // Pauses after each full repeat of the rule counted from index 0; with rule
                    // length 3 the pauses fall after balls 2, 5, 8 and 11.
                    if (i % mdata_rule_num[0] == mdata_rule_num[0] - 1) { yield return new WaitForSeconds(0.5f); }
                }
                mdata_rule_num.RemoveAt(0);
                for (int i = 0; i < 12; i++) {
                    mBallsQue[i].ShowEf(false);
                }
            }
            instance.mSound.PlayShortDefaultAb("ef声波图", 0.2f);
            for (int i = 0; i < 12; i++) {
                mBallsQue[i].ShowEf(true);
            }
            // The front entry is removed twelve times, so exactly the current row goes back to the
            // pool and the next row becomes current.
            for (int i = 0; i < 12; i++) {
                mBallsQue[0].PlayCorrect();
                mAllBalls.Add(mBallsQue[0]);
                mBallsQue.RemoveAt(0);
                yield return new WaitForSeconds(0.05f);
            }
            yield return new WaitForSeconds(1f);
            // An empty queue means all three rows are done: level 2 opens the game-over panel with
            // Reset, otherwise the level rises and TStart queues three new rows.
            if (mBallsQue.Count == 0) {
                TopTitleCtl.instance.AddStar();
                if (mdata_guanka == 2) {
                    GameOverCtl.GetInstance().Show(2, Reset);
                } else {
                    mdata_guanka++;
                    StartCoroutine("TStart");
                }
            } else {
                // The next row is now current, so button colors and highlights are refreshed for
                // it.
                List<int> colors = GetCurrentColor();
                mBtnL.Flush(colors[0]);
                mBtnR.Flush(colors[1]);
                mBtnL.ShowImage(true);
                mBtnR.ShowImage(true);
                LightCurrectBall();
            }
        } else {
            List<Vector3> pos0 = new List<Vector3>();
            for (int i = 0; i < 12; i++) { pos0.Add(mBallsQue[i].mRtran.anchoredPosition3D); }
            // sin(4πp) times 50 swings the row two full times up to 50 units each side while alpha
            // fades from 1 toward 0.
            for (float p = 0f; p < 1f; p += 0.05f) {
                Vector3 offset = new Vector3(Mathf.Sin(Mathf.PI * 4 * p) * 50, 0, 0);
                Color color = Color.Lerp(Color.white, new Color(1, 1, 1, 0), p);
                for (int i = 0; i < 12; i++) {
                    mBallsQue[i].mRtran.anchoredPosition3D = pos0[i] + offset;
                    mBallsQue[i].image.color = color; mBallsQue[i].mEf.color = color;
                }
                yield return new WaitForSeconds(0.01f);
            }
            // This returns the balls to the pool and drops their mdata_rule_num entry, so later
            // entries keep matching their rows.
            for (int i = 0; i < 12; i++) {
                mBallsQue[0].Show(false); mBallsQue[0].ShowFame(false);
                mAllBalls.Add(mBallsQue[0]); mBallsQue.RemoveAt(0);
            }
            mdata_rule_num.RemoveAt(0);
            // The new row joins at the back and all remaining rows slide down 100 units, filling
            // the slot of the removed row.
            StartCoroutine("TCreateBall");
            yield return new WaitForSeconds(0.5f);
            List<int> colors = GetCurrentColor();
            mBtnL.Flush(colors[0]);
            mBtnR.Flush(colors[1]);
            mBtnL.ShowImage(true);
            mBtnR.ShowImage(true);
            LightCurrectBall();
        }
    }

    /// <summary>
    /// Hides the hint and both buttons, which stay hidden until callbackAnimalPushBallEnd or
    /// TResult shows them again, then hands the chosen id to mAnimal.PushBall.
    /// </summary>
    public void callbackClickBtn(int color_id) {
        if (mHandGuide.gameObject.activeSelf) { mHandGuide.gameObject.SetActive(false); }
        mBtnL.ShowImage(false);
        mBtnR.ShowImage(false);
        instance.mAnimal.PushBall(color_id);
    }

    /// <summary>
    /// Compares the chosen id with the first hidden ball of the current row, so that row must still
    /// hold a hidden ball or ball stays null.
    /// </summary>
    public void callbackAnimalPushBallEnd(int color_id) {
        DuangBallBall ball = null;
        for (int i = 0; i < 12; i++) {
            if (!mBallsQue[i].IsShow()) {
                ball = mBallsQue[i];
                break;
            }
        }
        bool correct = false;
        if (ball.mdata_id == color_id) {
            // A queue of exactly 12 is the last row of the level, so each correct pick there plays
            // the pass-level tip instead of random praise.
            if (mBallsQue.Count == 12) {
                mSound.PlayTipDefaultAb("恭喜你过关啦" + ApkInfo.GetTipsLastName(), 1f, false);
            } else {
                if (Random.Range(0, 1000) % 2 == 0) {
                    mSound.PlayTipDefaultAb("你真棒" + ApkInfo.GetTipsLastName(), 1f, false);
                } else {
                    mSound.PlayTipDefaultAb("你真聪明" + ApkInfo.GetTipsLastName(), 1f, false);
                }
            }
            mSound.PlayShort("按钮点击正确");
            ball.Show(true);
            ball.ShowEf(true); ball.ShowFame(false);
            correct = true;
        } else {
            mSound.PlayShort("按钮点击错误");
            mSound.PlayTipDefaultAb("不对呢" + ApkInfo.GetTipsLastName(), 1f, false);
            // The ball shows the picked color so the mismatch is visible before TResult shakes the
            // row away.
            ball.Show(true); ball.ShowFame(false); ball.Flush(color_id);
            for (int i = 0; i < 12; i++) { mBallsQue[i].ShowEf(false); }
            correct = false;
            GlobalParam.AddQuesError();
        }
        bool finish = true;
        for (int i = 0; i < 12; i++) {
            if (!mBallsQue[i].IsShow()) {
                finish = false;
            }
        }
        // A wrong pick ends the row at once whatever blanks remain; a correct pick ends it only
        // when no ball is still hidden.
        if (correct) {
            if (finish) {
                GlobalParam.AddQuesCorrect();
                StartCoroutine(TResult(correct));
            } else {
                List<int> colors = GetCurrentColor();
                mBtnL.Flush(colors[0]);
                mBtnR.Flush(colors[1]);
                mBtnL.ShowImage(true);
                mBtnR.ShowImage(true);
            }
        } else {
            StartCoroutine(TResult(correct));
        }
    }
}

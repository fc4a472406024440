/*
 * Runs one counting level: two fruit pans stand before two animals, each wearing a number badge,
 * and the player uses up/down buttons to change each pan's fruit count until it equals its
 * animal's number, then presses OK. Init picks the random numbers, fruits and animals and builds
 * the lasting scene pieces. Begin then starts the TBegin coroutine, which animates everything in
 * and wires the buttons, so Init must run first. ClkOk checks both pans; on success TClkOk plays
 * the eating celebration, rebuilds and replays the level after the first win, and ends the game
 * after the next.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class FruitPartyGuanka2 : MonoBehaviour
{
    /// <summary>
    /// Number badges parented under each skeleton graphic and moved by LateUpdate; set only in
    /// TBegin and nulled at the end of round one, which switches that update off.
    /// </summary>
    RectTransform mSpineNumLeft;
    RectTransform mSpineNumRight;
    RectTransform mRtranLSpine;
    RectTransform mRtranRSpine;

    /// <summary>
    /// Built once per object; Init treats a null mBg as the first call and only then resets
    /// mdata_playcount.
    /// </summary>
    RawImage mBg;
    Image mDesk;
    Button mBtnLeftUp;
    Button mBtnLeftDown;
    Button mBtnRightUp;
    Button mBtnRightDown;
    Button mOk;

    /// <summary>
    /// Pans holding the countable fruit; destroyed and nulled after round one so Init builds fresh
    /// ones.
    /// </summary>
    FruitPartyPan mLeft;
    FruitPartyPan mRight;
    SkeletonGraphic mSpineLeft;
    SkeletonGraphic mSpineRight;

    ParticleSystem mEffectOK;

    /// <summary>
    /// Count of won rounds: 1 means the first round was just won and the level restarts, any higher
    /// value ends the game.
    /// </summary>
    int mdata_playcount = 0;
    /// <summary>
    /// Index 0 and 2 are the left and right animals' target numbers, index 1 and 3 the starting
    /// counts given to the left and right pans.
    /// </summary>
    List<int> data_num;//8.8 左右数量
    /// <summary>
    /// Index 0 and 1 pick the left and right pan's fruit kind.
    /// </summary>
    List<int> data_fruit;//8.8 左右 +随机打乱左右数量
    /// <summary>
    /// Picks each side's animal; its values index the four-entry prefab, sound and bone tables, so
    /// they must stay within 0 to 3.
    /// </summary>
    List<int> data_animal;//8.8 左右 +随机打乱左右数量

    /// <summary>
    /// Per-animal tables, indexed by data_animal in the order cow, horse, rabbit, sheep, that turn
    /// the bone's skeleton-space position and rotation into the badge's UI position and angle.
    /// </summary>
    float[] mdata_BoneScale = new float[] { 90f, 90f, 90f, 90f };
    float[] mdata_BoneAngle = new float[] { -8.92f, -26f, 26.4f, 28.3f };
    Vector3[] mdata_BoneOffset = new Vector3[] {
        new Vector3(-1.5f,16.09f,0f),
        new Vector3(-2.31f,18.75f,0f),
        new Vector3(-0.02f,17f,0f),
        new Vector3(-0.01f,39.12f,0f)
    };

    /// <summary>
    /// The "zi" bone of each skeleton, found in TBegin; the badges follow it.
    /// </summary>
    Spine.Bone mBoneLeft;
    Spine.Bone mBoneRight;
    Spine.Slot mSlotLeft;
    Spine.Slot mSlotRight;

    /// <summary>
    /// Runs after the frame's animation update so the badge tracks the bone's latest pose. Example:
    /// left animal 0 with bone world (1, 2) gives (90, 180) + (-1.5, 16.09) = (88.5, 196.09), and
    /// the badge angle is the bone rotation minus 8.92 degrees.
    /// </summary>
    void LateUpdate()
    {
        if (null != mBoneLeft && null != mBoneRight && null != mSpineNumLeft && null != mSpineNumRight)
        {
            mSpineNumLeft.anchoredPosition3D = new Vector3(mBoneLeft.WorldX, mBoneLeft.WorldY, 0f) * mdata_BoneScale[data_animal[0]] + mdata_BoneOffset[data_animal[0]];
            mSpineNumLeft.transform.localEulerAngles = new Vector3(0, 0, mBoneLeft.Rotation + mdata_BoneAngle[data_animal[0]]);
            mSpineNumRight.anchoredPosition3D = new Vector3(mBoneRight.WorldX, mBoneRight.WorldY, 0f) * mdata_BoneScale[data_animal[1]] + mdata_BoneOffset[data_animal[1]];
            mSpineNumRight.transform.localEulerAngles = new Vector3(0, 0, mBoneRight.Rotation + mdata_BoneAngle[data_animal[1]]);
        }
    }

    /// <summary>
    /// Set once both counts are right; blocks the four count buttons for the rest of the round
    /// until Begin clears it.
    /// </summary>
    bool temp_ok = false;

    /// <summary>
    /// Safe to call again for a replay: pieces that still exist are kept, and only null ones are
    /// rebuilt.
    /// </summary>
    public void Init()
    {
        if (null == mBg)
        {
            mdata_playcount = 0;
            mBg = UguiMaker.newRawImage("mBg", transform, "fruitparty_texture", "guanka2_bg");
            mBg.rectTransform.sizeDelta = new Vector2(1734, 960);

        }
        if (null == mDesk)
        {
            mDesk = UguiMaker.newImage("mDesk", transform, "fruitparty_sprite", "desk");
            mDesk.rectTransform.pivot = new Vector2(0.5f, 0);
            mDesk.rectTransform.anchoredPosition = new Vector2(0, Common.gHeight * -0.5f);
        }
        if (null == mLeft)
        {
            mLeft = UguiMaker.newGameObject("mLeft", transform).AddComponent<FruitPartyPan>();
            mRight = UguiMaker.newGameObject("mRight", transform).AddComponent<FruitPartyPan>();
        }
        // Drawn anew on every call, so a replayed round gets new numbers, fruits and animals.
        data_num = Common.GetMutexValue(1, 9, 4);//8.8 左右数量
        data_fruit = Common.GetMutexValue(0, 3, 2);//8.8 左右
        data_animal = Common.GetMutexValue(0, 3, 2);//8.8 左右
        mLeft.Init(data_fruit[0], data_num[1]);
        mRight.Init(data_fruit[1], data_num[3]);
        // Parked far off screen until TBegin slides them in.
        mLeft.mRtran.anchoredPosition = new Vector2(9999f, 9999f);
        mRight.mRtran.anchoredPosition = new Vector2(9999f, 9999f);

    }
    /// <summary>
    /// Re-arms both click guards and plays the rule tip in a loop while TBegin builds the rest of
    /// the round.
    /// </summary>
    public void Begin()
    {
        temp_ok = false;
        temp_can_click_ok = true;
        StartCoroutine("TBegin");
        FruitPartyCtl.instance.mSound.PlayTipDefaultAb("规则2" + ApkInfo.GetTipsLastName(), 1f, true);
    }
    /// <summary>
    /// Each stage steps a loop variable with a 0.01 s wait per step, then snaps to the final value,
    /// since the stepped i never reaches 1.
    /// </summary>
    IEnumerator TBegin()
    {
        FruitPartyCtl.instance.mSound.PlayShort("素材出现通用音效", 1f);
        Vector3 pos_left0 = new Vector3(-800, 0);
        Vector3 pos_left1 = new Vector3(-300, 0);
        Vector3 pos_right0 = new Vector3(800, 0);
        Vector3 pos_right1 = new Vector3(284, 0);
        // About 17 steps of 0.06, eased by sin(πi/2) so the pans move fast at first and settle
        // gently.
        for (float i = 0f; i < 1f; i += 0.06f)
        {
            mLeft.mRtran.anchoredPosition3D = Vector3.Lerp(pos_left0, pos_left1, Mathf.Sin(Mathf.PI * 0.5f * i));
            mRight.mRtran.anchoredPosition3D = Vector3.Lerp(pos_right0, pos_right1, Mathf.Sin(Mathf.PI * 0.5f * i));


            yield return new WaitForSeconds(0.01f);
        }
        mLeft.mRtran.anchoredPosition3D = pos_left1;
        mRight.mRtran.anchoredPosition3D = pos_right1;

        string[] prefab_name = new string[] { "cow", "horse", "rabbit", "sheep" };
        // Fresh animal prefabs are created every round; TClkOk destroys them after round one.
        mRtranLSpine = UguiMaker.InitGameObj(ResManager.GetPrefab("fruitparty_prefab", prefab_name[data_animal[0]]), transform, "mRtranLSpine", new Vector3(-327, -320, 0), Vector3.one).GetComponent<RectTransform>();
        mRtranRSpine = UguiMaker.InitGameObj(ResManager.GetPrefab("fruitparty_prefab", prefab_name[data_animal[1]]), transform, "mRtranRSpine", new Vector3(271, -320, 0), Vector3.one).GetComponent<RectTransform>();

        // Each prefab needs a child named "spine" holding the SkeletonGraphic; track 1 is the only
        // animation track used here.
        mSpineLeft = mRtranLSpine.transform.Find("spine").gameObject.GetComponent<SkeletonGraphic>();
        mSpineRight = mRtranRSpine.transform.Find("spine").gameObject.GetComponent<SkeletonGraphic>();
        mSpineLeft.AnimationState.SetAnimation(1, "Idle", true);
        mSpineRight.AnimationState.SetAnimation(1, "Idle", true);
        mBoneLeft = mSpineLeft.Skeleton.FindBone("zi");
        mBoneRight = mSpineRight.Skeleton.FindBone("zi");
        // Both go to sibling slot 1, just after the first child, so they draw behind the desk,
        // pans and later controls.
        mRtranLSpine.transform.SetSiblingIndex(1);
        mRtranRSpine.transform.SetSiblingIndex(1);

        mSpineNumLeft = UguiMaker.newImage("mSpineNumLeft", mSpineLeft.transform, "fruitparty_sprite", "num_bg").rectTransform;
        mSpineNumRight = UguiMaker.newImage("mSpineNumRight", mSpineRight.transform, "fruitparty_sprite", "num_bg").rectTransform;
        // The sprite name is the number itself: data_num[0] = 7 loads sprite "7".
        Image num_left = UguiMaker.newImage("number", mSpineNumLeft, "fruitparty_sprite", data_num[0] + "");
        Image num_right = UguiMaker.newImage("number", mSpineNumRight, "fruitparty_sprite", data_num[2] + "");
        FruitPartyCtl.instance.mSound.PlayShort("素材出现通用音效", 1f);
        // Scale is i plus a 0.5·sin(πi) bump, giving a pop that peaks near 1.1 around i ≈ 0.72
        // before the snap back to 1.
        for (float i = 0f; i < 1f; i += 0.08f)
        {
            float p = Mathf.Sin(Mathf.PI * i) * 0.5f;
            Vector3 scale = Vector3.Lerp(Vector3.zero, Vector3.one, i) + new Vector3(p, p, 0);
            mRtranLSpine.transform.localScale = scale;
            mRtranRSpine.transform.localScale = scale;

            yield return new WaitForSeconds(0.01f);
        }
        mRtranLSpine.transform.localScale = Vector3.one;
        mRtranRSpine.transform.localScale = Vector3.one;

        // Buttons are created only now, so count clicks cannot happen before the animals appear.
        mBtnLeftUp = UguiMaker.newButton("mBtnLeftUp", transform, "fruitparty_sprite", "btn_up");
        mBtnRightUp = UguiMaker.newButton("mBtnRightUp", transform, "fruitparty_sprite", "btn_up");
        mBtnLeftDown = UguiMaker.newButton("mBtnLeftDown", transform, "fruitparty_sprite", "btn_down");
        mBtnRightDown = UguiMaker.newButton("mBtnRightDown", transform, "fruitparty_sprite", "btn_down");
        mBtnLeftUp.transition = Button.Transition.None;
        mBtnRightUp.transition = Button.Transition.None;
        mBtnLeftDown.transition = Button.Transition.None;
        mBtnRightDown.transition = Button.Transition.None;
        mBtnLeftUp.image.rectTransform.anchoredPosition = new Vector2(-547, -199);
        mBtnRightUp.image.rectTransform.anchoredPosition = new Vector2(32, -201f);
        mBtnLeftDown.image.rectTransform.anchoredPosition = new Vector2(-547f, -298);
        mBtnRightDown.image.rectTransform.anchoredPosition = new Vector2(32, -300f);
        mBtnLeftUp.onClick.AddListener(ClkLup);
        mBtnRightUp.onClick.AddListener(ClkRup);
        mBtnLeftDown.onClick.AddListener(ClkLdown);
        mBtnRightDown.onClick.AddListener(ClkRdown);
        for (float i = 0f; i < 1f; i += 0.1f)
        {
            float p = Mathf.Sin(Mathf.PI * i) * 0.5f;
            Vector3 s = Vector3.Lerp(Vector3.zero, new Vector3(0.8f, 0.8f, 1), i) + new Vector3(p, p, 0);
            mBtnLeftUp.transform.localScale = s;
            mBtnRightUp.transform.localScale = s;
            mBtnLeftDown.transform.localScale = s;
            mBtnRightDown.transform.localScale = s;
            yield return new WaitForSeconds(0.01f);
        }

        // Placed at its final spot, then the loop below slides it up from 400 units lower.
        mOk = UguiMaker.newButton("mOk", transform, "fruitparty_sprite", "btn_ok_up");
        mOk.transition = Button.Transition.None;
        mOk.image.rectTransform.pivot = new Vector2(0.5f, 0);
        mOk.image.rectTransform.anchoredPosition = new Vector2(Common.gWidth * 0.5f - 70, -380);
        mOk.onClick.AddListener(ClkOk);
        Vector3 ok_pos0 = new Vector2(Common.gWidth * 0.5f - 70, -780);
        Vector3 ok_pos1 = new Vector2(Common.gWidth * 0.5f - 70, -380);
        for (float i = 0f; i < 1f; i += 0.1f)
        {
            float p = Mathf.Sin(Mathf.PI * i) * 0.5f;
            mOk.image.rectTransform.anchoredPosition = Vector2.Lerp(ok_pos0, ok_pos1, Mathf.Sin(Mathf.PI * 0.5f * i));
            yield return new WaitForSeconds(0.01f);
        }
        mOk.image.rectTransform.anchoredPosition = ok_pos1;
    }
    /// <summary>
    /// Each arrow changes its own pan's count by one; all four are ignored once the answer has been
    /// accepted.
    /// </summary>
    public void ClkLup()
    {
        if (temp_ok) { return; }
        Global.instance.PlayBtnClickAnimation(mBtnLeftUp.transform); mLeft.ClkNum(1);
    }
    public void ClkLdown()
    {
        if (temp_ok) { return; }
        Global.instance.PlayBtnClickAnimation(mBtnLeftDown.transform); mLeft.ClkNum(-1);
    }
    public void ClkRup()
    {
        if (temp_ok) { return; }
        Global.instance.PlayBtnClickAnimation(mBtnRightUp.transform); mRight.ClkNum(1);
    }
    public void ClkRdown()
    {
        if (temp_ok) { return; }
        Global.instance.PlayBtnClickAnimation(mBtnRightDown.transform); mRight.ClkNum(-1);
    }


    /// <summary>
    /// False while an OK press is being handled: re-armed by InvokeOK after a wrong answer, left
    /// false after a right one.
    /// </summary>
    bool temp_can_click_ok = true;
    /// <summary>
    /// Compares each pan's count with its animal's number; the press sound plays even when the
    /// click is then ignored.
    /// </summary>
    public void ClkOk()
    {
        FruitPartyCtl.instance.mSound.PlayShort("button_down", 1f);
        if (!temp_can_click_ok) { return; }
        temp_can_click_ok = false;
        mOk.image.sprite = ResManager.GetSprite("fruitparty_sprite", "btn_ok_down");

        bool bool_ok = true;
        bool bool_left = false;
        bool bool_right = false;
        // A wrong side clears its track and plays "Defeated" once, then loops "Idle".
        if (data_num[0] != mLeft.mdata_num)
        {
            mSpineLeft.AnimationState.ClearTracks();
            mSpineLeft.AnimationState.AddAnimation(1, "Defeated", false, 0);
            mSpineLeft.AnimationState.AddAnimation(1, "Idle", true, 0);
            bool_ok = false;
        }
        else // == left ok
        {
            bool_left = true;
        }
        if (data_num[2] != mRight.mdata_num)
        {
            mSpineRight.AnimationState.ClearTracks();
            mSpineRight.AnimationState.AddAnimation(1, "Defeated", false, 0);
            mSpineRight.AnimationState.AddAnimation(1, "Idle", true, 0);
            bool_ok = false;
        }
        else // == right ok
        {
            bool_right = true;
        }
        // Both sides must match; temp_can_click_ok stays false on success, so OK stays pressed and
        // inert until Begin.
        if (bool_ok)
        {
            temp_ok = true;
            StartCoroutine("TClkOk");
            FruitPartyCtl.instance.mSound.PlayTipDefaultAb("你真棒" + ApkInfo.GetTipsLastName(), 1f, false);
            GlobalParam.AddQuesCorrect();
        }
        else
        {
            FruitPartyCtl.instance.mSound.PlayTipDefaultAb("不对哦" + ApkInfo.GetTipsLastName(), 1f, false);
            // On a failed try, a side that was right still reacts with "Idle_random" instead of
            // "Defeated".
            if (bool_left)
            {
                mSpineLeft.AnimationState.ClearTracks();
                mSpineLeft.AnimationState.AddAnimation(1, "Idle_random", false, 0);
                mSpineLeft.AnimationState.AddAnimation(1, "Idle", true, 0);
            }
            if (bool_right)
            {
                mSpineRight.AnimationState.ClearTracks();
                mSpineRight.AnimationState.AddAnimation(1, "Idle_random", false, 0);
                mSpineRight.AnimationState.AddAnimation(1, "Idle", true, 0);
            }
            // Restores the OK button one second later so the player can try again.
            Invoke("InvokeOK", 1);
            GlobalParam.AddQuesError();
        }


    }
    /// <summary>
    /// Undoes the pressed look from ClkOk and lets OK be clicked again.
    /// </summary>
    void InvokeOK()
    {
        FruitPartyCtl.instance.mSound.PlayShort("button_up", 1f);
        mOk.image.sprite = ResManager.GetSprite("fruitparty_sprite", "btn_ok_up");
        temp_can_click_ok = true;
    }
    /// <summary>
    /// Sequence: stars and effect, fade and remove the arrows, fly the fruit to the animals, eat,
    /// then either end the game or clear the scene and restart.
    /// </summary>
    IEnumerator TClkOk()
    {
        mdata_playcount++;
        // Later rounds add one extra star on top of the one below, so round one gives one star and
        // round two gives two.
        if (mdata_playcount != 1)
        {
            TopTitleCtl.instance.AddStar();
        }
        mSpineLeft.AnimationState.SetAnimation(1, "Open_mouth", true);
        mSpineRight.AnimationState.SetAnimation(1, "Open_mouth", true);

        // The star effect is made once per round and destroyed at its end.
        if (null == mEffectOK)
        {
            mEffectOK = ResManager.GetPrefab("effect_star0", "effect_star1").gameObject.GetComponent<ParticleSystem>();
            UguiMaker.InitGameObj(mEffectOK.gameObject, transform, "effect_ok", Vector3.zero, Vector3.one);
        }
        mEffectOK.transform.localPosition = mOk.image.rectTransform.anchoredPosition3D + new Vector3(0, 50, 0);
        mEffectOK.Play();
        FruitPartyCtl.instance.mSound.PlayShort("正确按钮喷发星星", 1f);
        TopTitleCtl.instance.AddStar();

        Vector3 pos1 = new Vector3(-16f, 300, 0);
        // Twenty steps of 0.05 fade the arrows to clear alpha before they are destroyed.
        for (float j = 0f; j < 1f; j += 0.05f)
        {
            mBtnLeftUp.image.color = Color.Lerp(Color.white, new Color(1f, 1f, 1f, 0f), j);
            mBtnRightUp.image.color = Color.Lerp(Color.white, new Color(1f, 1f, 1f, 0f), j);
            mBtnLeftDown.image.color = Color.Lerp(Color.white, new Color(1f, 1f, 1f, 0f), j);
            mBtnRightDown.image.color = Color.Lerp(Color.white, new Color(1f, 1f, 1f, 0f), j);
            yield return new WaitForSeconds(0.01f);
        }
        Destroy(mBtnLeftUp.gameObject);
        Destroy(mBtnRightUp.gameObject);
        Destroy(mBtnLeftDown.gameObject);
        Destroy(mBtnRightDown.gameObject);

        // Each fruit moves from its pan spot to (-16, 300) on an arc whose height is 80·sin(πi),
        // 40 at i ≈ 0.17 and 80 at i = 0.5, while shrinking from 0.8 to 0.1.
        for (float i = 0f; i < 1f; i += 0.05f)
        {
            Vector3 h = new Vector3(0, Mathf.Sin(Mathf.PI * i) * 80, 0);
            Vector3 s = Vector3.Lerp(new Vector3(0.8f, 0.8f, 1f), new Vector3(0.1f, 0.1f, 1), Mathf.Sin(Mathf.PI * 0.5f * i));
            for (int j = 0; j < 9; j++)
            {
                // Stops at the first hidden fruit, so the shown fruit must fill indices from 0
                // upward, and at most nine are moved.
                if (!mLeft.mFruits[j].gameObject.activeSelf) { break; }
                mLeft.mFruits[j].rectTransform.anchoredPosition3D = Vector3.Lerp(mLeft.mdata_poss[j], pos1, i) + h;
                mLeft.mFruits[j].transform.localScale = s;
            }
            for (int j = 0; j < 9; j++)
            {
                if (!mRight.mFruits[j].gameObject.activeSelf) { break; }
                mRight.mFruits[j].rectTransform.anchoredPosition3D = Vector3.Lerp(mRight.mdata_poss[j], pos1, i) + h;
                mRight.mFruits[j].transform.localScale = s;
            }
            yield return new WaitForSeconds(0.01f);
        }
        mLeft.HideAllFruit();
        mRight.HideAllFruit();
        FruitPartyCtl.instance.mSound.PlayShortDefaultAb("ef吃", 1f);

        mSpineLeft.AnimationState.ClearTracks();
        mSpineLeft.AnimationState.AddAnimation(1, "Eat", false, 0);
        Spine.TrackEntry entry_l = mSpineLeft.AnimationState.AddAnimation(1, "Succeed", false, 0);
        mSpineLeft.AnimationState.AddAnimation(1, "Idle_random", true, 0);
        // The Start event of "Succeed" fires after "Eat" finishes, playing that animal's sound.
        entry_l.Start += StartEndDelegateL;

        mSpineRight.AnimationState.ClearTracks();
        mSpineRight.AnimationState.AddAnimation(1, "Eat", false, 0);
        Spine.TrackEntry entry_r = mSpineRight.AnimationState.AddAnimation(1, "Succeed", false, 0);
        mSpineRight.AnimationState.AddAnimation(1, "Idle_random", true, 0);
        entry_r.Start += StartEndDelegateR;

        yield return new WaitForSeconds(4f);

        // After the second win, wait two more seconds and show the game-over screen with Reset as
        // its callback.
        if (mdata_playcount != 1)
        {
            yield return new WaitForSeconds(2.0f);
            GameOverCtl.GetInstance().Show(2, FruitPartyCtl.instance.Reset);
        }
        else
        {

            FruitPartyCtl.instance.mSound.PlayShort("素材出去通用", 1f);
            Vector3 pos_left0 = mLeft.mRtran.anchoredPosition3D;
            Vector3 pos_left1 = pos_left0 + new Vector3(-600, 0, 0);
            Vector3 pos_right0 = mRight.mRtran.anchoredPosition3D;
            Vector3 pos_right1 = pos_right0 + new Vector3(600, 0, 0);
            Vector3 ok_pos0 = mOk.image.rectTransform.anchoredPosition3D;
            Vector3 ok_pos1 = ok_pos0 + new Vector3(0, -400, 0);
            // sin(πi/2 − π/2) + 1 equals 1 − cos(πi/2), an ease-in: at i = 0.5 the pieces have
            // covered about 29% of the way.
            for (float i = 0f; i < 1f; i += 0.06f)
            {
                mLeft.mRtran.anchoredPosition3D = Vector3.Lerp(pos_left0, pos_left1, Mathf.Sin(Mathf.PI * 0.5f * i - Mathf.PI * 0.5f) + 1);
                mRight.mRtran.anchoredPosition3D = Vector3.Lerp(pos_right0, pos_right1, Mathf.Sin(Mathf.PI * 0.5f * i - Mathf.PI * 0.5f) + 1);
                mOk.image.rectTransform.anchoredPosition = Vector3.Lerp(ok_pos0, ok_pos1, Mathf.Sin(Mathf.PI * 0.5f * i - Mathf.PI * 0.5f) + 1);
                yield return new WaitForSeconds(0.01f);
            }
            Destroy(mLeft.gameObject);
            Destroy(mRight.gameObject);
            Destroy(mOk.gameObject);
            // Nulled so the next Init creates new pans and Begin's TBegin creates a new OK button.
            mLeft = null;
            mRight = null;
            mOk = null;

            FruitPartyCtl.instance.mSound.PlayShort("素材出去通用", 1f);
            for (float i = 0f; i < 1; i += 0.08f)
            {
                Vector3 scale = Vector3.Lerp(Vector3.one, Vector3.zero, i);
                mRtranLSpine.transform.localScale = scale;
                mRtranRSpine.transform.localScale = scale;
                yield return new WaitForSeconds(0.01f);

            }
            mRtranLSpine.transform.localScale = Vector3.zero;
            mRtranRSpine.transform.localScale = Vector3.zero;

            Destroy(mRtranLSpine.gameObject);
            Destroy(mRtranRSpine.gameObject);
            mRtranLSpine = null;
            mRtranRSpine = null;

            // A null badge fails the LateUpdate check, so the destroyed bones are never read.
            mSpineNumLeft = null;
            mSpineNumRight = null;
            mSpineLeft = null;
            mSpineRight = null;

            Destroy(mEffectOK.gameObject);
            mEffectOK = null;
            // Init keeps mdata_playcount at 1 because mBg still exists, so the next win ends the
            // game.
            if (mdata_playcount == 1)
            {
                Init();
                yield return new WaitForSeconds(0.2f);
                Begin();
            }
        }

    }
    /// <summary>
    /// Called when the left "Succeed" animation starts; picks the sound by the left animal index.
    /// </summary>
    void StartEndDelegateL(Spine.AnimationState state, int trackIndex)
    {
        string[] animal_snd = new string[] { "牛0", "马0", "兔子0", "羊0" };
        FruitPartyCtl.instance.mSound.PlayShort("aa_animal_sound", animal_snd[data_animal[0]], 1f);
    }
    /// <summary>
    /// Same as the left handler, using the right animal index.
    /// </summary>
    void StartEndDelegateR(Spine.AnimationState state, int trackIndex)
    {
        string[] animal_snd = new string[] { "牛0", "马0", "兔子0", "羊0" };
        FruitPartyCtl.instance.mSound.PlayShort("aa_animal_sound", animal_snd[data_animal[1]], 1f);
    }
}

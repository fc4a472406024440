/*
 * Runs the seesaw weighing game. A balance object is built once and reused, the left side is
 * filled from the question table, and clicks in Update do three things: they spawn and fly
 * tortoises in, remove tortoises already placed, or check the answer with the submit image. Level
 * 1 first plays a demo and then poses its question, while later levels start with their questions.
 * The inPass flag shuts off all clicks while a coroutine sets a question up and after a correct
 * answer, and only the end of TCreateQue clears it. TNextGame steps through the questions of a
 * level, then the levels, then shows the game-over panel, whose replay callback starts again at
 * level 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 大乌龟和小乌龟：跷跷板左边放着乌龟，点下面的大乌龟(6)/小乌龟(2)按钮，乌龟坐竹蜻蜓飞到右边；
/// 点右边的乌龟把它拿走；两边一样重时按确定。第一关先演示 1 只大乌龟 = 3 只小乌龟
/// </summary>
public class TortoiseBlanceCtr : MonoBehaviour
{
    /// <summary>
    /// Assigned in TInit after a 0.5 s wait rather than in Awake, so it is still null during the
    /// first half second after Start.
    /// </summary>
    public static TortoiseBlanceCtr mTransform { get; set; }

    // 每关每题左边的大乌龟、小乌龟个数
    int[][][] questions = new int[][][]
    {
        new int[][] { new int[] { 1, 1 } },
        new int[][] { new int[] { 2, 0 }, new int[] { 1, 2 } },
    };
    /// <summary>
    /// 1-based level number used as questions[guanka - 1], so it must stay within
    /// 1..questions.Length (2 here); for example guanka 2 with queIndex 1 gives {1, 2}, meaning one
    /// big and two small tortoises on the left.
    /// </summary>
    int guanka = 1;
    /// <summary>
    /// Reset to 0 by setGameData and advanced only in TNextGame after a correct answer.
    /// </summary>
    int queIndex = 0;
    /// <summary>
    /// Starts true so that nothing can be clicked before the first question has been built.
    /// </summary>
    bool inPass = true;
    RawImage bg { get; set; }
    SoundManager mSound { get; set; }
    ToBlance balance { get; set; }
    GameObject animalContain { get; set; }
    GameObject demoContain { get; set; }
    Image submit { get; set; }
    /// <summary>
    /// Created on the first correct answer, parented to submit, and replayed on later ones.
    /// </summary>
    ParticleSystem mOKBtn_Effect { get; set; }

    void Awake()
    {
        // Added in Awake so that the sound component exists before the Start coroutine uses it.
        mSound = gameObject.AddComponent<SoundManager>();
    }

    void Start()
    {
        bg = UguiMaker.newRawImage("bg", transform, "tortoiseblance_texture", "bg");
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.5f);
        mTransform = this;
        mSound.PlayBgAsync("bgmusic_loop1", "bgmusic_loop1", 0.2f);
        TopTitleCtl.instance.Reset();
        setGameData(1);
    }

    /// <summary>
    /// Replay callback handed to GameOverCtl; unlike TInit it does not call PlayBgAsync, and
    /// TNextGame stops the background music before the game-over panel appears.
    /// </summary>
    void reGame()
    {
        TopTitleCtl.instance.Reset();
        setGameData(1);
    }

    /// <summary>
    /// The balance is created only on the first call, but demoContain is destroyed and rebuilt on
    /// every call, so any demo tortoises from an earlier level disappear.
    /// </summary>
    void setGameData(int _guanka)
    {
        guanka = _guanka;
        queIndex = 0;
        if (null == balance)
        {
            balance = UguiMaker.newGameObject("balance", transform).AddComponent<ToBlance>();
            balance.transform.localPosition = new Vector3(0, -120, 0);
            balance.initData();
            balance.showShadow();
        }
        if (null != demoContain)
        {
            Destroy(demoContain);
        }
        demoContain = UguiMaker.newGameObject("demoContain", transform);
        demoContain.transform.localPosition = new Vector3(-560, 300, 0);
        if (guanka == 1)
        {
            StartCoroutine(TPlayDemo());
        }
        else
        {
            // AddStar runs here only for levels after the first; the last star is added in
            // TNextGame.
            TopTitleCtl.instance.AddStar();
            StartCoroutine(TCreateQue());
        }
    }

    /// <summary>
    /// Demo for level 1. One big tortoise (type 1) is put straight onto the balance with dic 2, the
    /// same way as a question's left side, and three small ones (type 2, dic 1) are spawned off
    /// screen to the right and flown in 1.5 s apart. Then the success state and the tip play before
    /// the question begins.
    /// </summary>
    IEnumerator TPlayDemo()
    {
        inPass = true;
        balance.resetData();
        balance.setSpine(getSpine(1, 2, transform, new Vector3(-300, 600, 0)));
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < 3; i++)
        {
            TortoiseBlanceSpine spine = getSpine(2, 1, transform, new Vector3(600, 600, 0));
            flyToBalance(spine);
            yield return new WaitForSeconds(1.5f);
        }
        yield return new WaitForSeconds(1f);
        balance.playSuc();
        mSound.PlayTip("tortoiseblance_sound", "game-tips-demo" + ApkInfo.GetTipsLastName());
        yield return new WaitForSeconds(3f);
        balance.SpineToDemo();
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(TCreateQue());
    }

    /// <summary>
    /// Clears the balance and animalContain, which holds the buttons and every tortoise spawned
    /// from them, then places the left tortoises 0.5 s apart, builds the two buttons and submit,
    /// and only then opens input.
    /// </summary>
    IEnumerator TCreateQue()
    {
        inPass = true;
        balance.resetData();
        if (null != animalContain)
        {
            Destroy(animalContain);
        }
        animalContain = UguiMaker.newGameObject("animalContain", transform);
        // left[0] is the big count and left[1] the small count; t + 1 turns the index into
        // tortoise type 1 or 2.
        int[] left = questions[guanka - 1][queIndex];
        for (int t = 0; t < 2; t++)
        {
            for (int i = 0; i < left[t]; i++)
            {
                // Left-side tortoises go straight to the balance with dic 2 and are not flown.
                balance.setSpine(getSpine(t + 1, 2, transform, new Vector3(-300, 600, 0)));
                yield return new WaitForSeconds(0.5f);
            }
        }
        for (int id = 1; id <= 2; id++)
        {
            // Button ids 1 and 2 match the tortoise types; x = -520 + id * 200 puts them at -320
            // and -120.
            ToButton btn = UguiMaker.newGameObject("button_" + id, animalContain.transform).AddComponent<ToButton>();
            btn.setData(id, 1);
            btn.transform.localPosition = new Vector3(-520 + id * 200, -330, 0);
            // Update finds the buttons with a Physics2D raycast, so each one needs this 2D
            // collider.
            btn.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(180, 140);
        }
        if (null == submit)
        {
            submit = UguiMaker.newImage("submit", transform, "tortoiseblance_sprite", "btn_ok_up", true);
            submit.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
            submit.transform.localPosition = new Vector3(546, -296, 0);
        }
        submit.sprite = ResManager.GetSprite("tortoiseblance_sprite", "btn_ok_up");
        // TNextGame disables submit after each correct answer, so it is turned back on here.
        submit.enabled = true;
        mSound.PlayTip("tortoiseblance_sound", "game-tips-que" + ApkInfo.GetTipsLastName(), 1f, true);
        inPass = false;
    }

    /// <summary>
    /// Handles a left click with a 2D raycast; every hit is tested against the cases in order, and
    /// the first hit that matches any case ends the handling, so priority follows the order of the
    /// hit list.
    /// </summary>
    void Update()
    {
        if (inPass || !Input.GetMouseButtonDown(0))
        {
            return;
        }
        // With a zero direction, RaycastAll returns the colliders that overlap the clicked point.
        RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        foreach (RaycastHit2D hit in hits)
        {
            GameObject go = hit.collider.gameObject;
            ToButton btn = go.GetComponent<ToButton>();
            TortoiseBlanceSpine spine = go.GetComponent<TortoiseBlanceSpine>();
            if (null != btn)
            {
                mSound.PlayShort("button_down", 1f);
                // Spawns a tortoise of the button's type at the button's position inside
                // animalContain and flies it to the balance.
                flyToBalance(getSpine(btn.mID, btn.mDic, animalContain.transform, btn.transform.localPosition));
                return;
            }
            if (null != spine && spine.transform.parent == animalContain.transform)
            {
                // 右边放不下退回来的乌龟，再点一次重新飞
                flyToBalance(spine);
                return;
            }
            // Tortoises already placed on the right sit under containers named contain11 or
            // contain12; a clicked one is passed to balance.drogSpine and then destroyed.
            if (null != spine && (spine.transform.parent.name == "contain11" || spine.transform.parent.name == "contain12"))
            {
                playMoveSound();
                balance.drogSpine(spine);
                Destroy(spine.gameObject);
                return;
            }
            // submit stays disabled from 3 s after a correct answer until the next question, so a
            // click in that window does nothing.
            if (go == submit.gameObject && submit.enabled)
            {
                mSound.PlayShort("button_down", 1f);
                checkFinish();
                return;
            }
        }
    }

    /// <summary>
    /// A balanced result locks input, records a correct answer, plays the effects and schedules the
    /// next step. Otherwise it records an error and leaves input open for another try.
    /// </summary>
    void checkFinish()
    {
        if (balance.getCurrResult())
        {
            inPass = true;
            GlobalParam.AddQuesCorrect();
            balance.playSuc();
            if (null == mOKBtn_Effect)
            {
                mOKBtn_Effect = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
                UguiMaker.InitGameObj(mOKBtn_Effect.gameObject, submit.transform, "okbtn_effect", Vector3.zero, Vector3.one);
            }
            mOKBtn_Effect.Play();
            mSound.PlayShort("正确按钮喷发星星", 1f);
            // Chooses one of the two praise tips by the parity of Common.GetRandValue(1, 100).
            mSound.PlayTip("tortoiseblance_sound", (Common.GetRandValue(1, 100) % 2 == 0 ? "tip你真厉害" : "tip你真棒") + ApkInfo.GetTipsLastName());
            StartCoroutine(TNextGame());
        }
        else
        {
            GlobalParam.AddQuesError();
            balance.playErr();
            mSound.PlayTip("tortoiseblance_sound", "tip就差一点点啦再检查一下" + ApkInfo.GetTipsLastName());
        }
    }

    /// <summary>
    /// After 3 s it moves to the next question, else the next level, else the end. With this table,
    /// level 1's single question brings queIndex to 1, which equals its length, so setGameData(2)
    /// runs; the second correct answer in level 2 ends the game.
    /// </summary>
    IEnumerator TNextGame()
    {
        yield return new WaitForSeconds(3f);
        submit.enabled = false;
        queIndex++;
        if (queIndex < questions[guanka - 1].Length)
        {
            StartCoroutine(TCreateQue());
        }
        else if (guanka < questions.Length)
        {
            setGameData(guanka + 1);
        }
        else
        {
            mSound.StopBg();
            TopTitleCtl.instance.AddStar();
            yield return new WaitForSeconds(1f);
            GameOverCtl.GetInstance().Show(questions.Length, reGame);
        }
    }

    /// <summary>
    /// 乌龟坐竹蜻蜓飞到右边下一个空位，到了放上跷跷板
    /// </summary>
    void flyToBalance(TortoiseBlanceSpine spine)
    {
        playMoveSound();
        spine.closeBox();
        spine.closeShadow();
        // Moved to the last sibling so that it draws above the other UI during the flight.
        spine.transform.SetAsLastSibling();
        spine.setZhuQingting();
        // getEndPos is in the balance's local space; it is converted to world space and then into
        // the spine's own parent space, so the target is right whether the spine lives under
        // transform or under animalContain.
        Vector3 endPos = spine.transform.parent.InverseTransformPoint(balance.transform.TransformPoint(balance.getEndPos(spine)));
        // balance.setSpine is passed as the callback for the end of the move.
        spine.moToEnd(new List<Vector3> { endPos }, balance.setSpine, 20);
    }

    TortoiseBlanceSpine getSpine(int type, int dic, Transform parent, Vector3 pos)
    {
        // Type 1 gives prefab tortoise1 (big) and type 2 gives tortoise2 (small); the demo matches
        // one type 1 against three type 2.
        string name = "tortoise" + type;
        TortoiseBlanceSpine spine = ResManager.GetPrefab("tortoiseblance_prefab", name).AddComponent<TortoiseBlanceSpine>();
        UguiMaker.InitGameObj(spine.gameObject, parent, name, pos, Vector3.one);
        spine.setData(name);
        spine.SetSpineName();
        spine.PlayIdle();
        spine.totype = type;
        spine.todic = dic;
        spine.setBox();
        spine.setDefPos(pos);
        return spine;
    }

    public void playShowAnimal()
    {
        mSound.PlayShort("select0", 1f);
    }

    public void playMoveSound()
    {
        mSound.PlayShort("button_move", 1f);
    }

    /// <summary>
    /// 演示完的乌龟排到左上角，作为 1 只大乌龟 = 3 只小乌龟的提示
    /// </summary>
    public void SpineToDemo(TortoiseBlanceSpine spine)
    {
        // The index is read before reparenting, so the n-th spine added gets x = n * 90, plus 40
        // if small: the demo's big one lands at 0 and the small ones at 130, 220 and 310.
        int index = demoContain.transform.childCount;
        spine.closeBox();
        spine.transform.SetParent(demoContain.transform);
        spine.transform.localEulerAngles = Vector3.zero;
        spine.transform.localScale = Vector3.one * 0.5f;
        spine.transform.localPosition = new Vector3(index * 90 + (spine.totype == 1 ? 0 : 40), 0, 0);
    }

    public void PlayTipsMall()
    {
        mSound.PlayTip("tortoiseblance_sound", "tip放不下了" + ApkInfo.GetTipsLastName());
    }
}

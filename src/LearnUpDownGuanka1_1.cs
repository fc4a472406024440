/*
 * Runs one round of a Unity UI game in which a cock, a hen and three chicks appear on a
 * background, the player taps animals, and the choice is judged against one of two round types
 * held in play_type. Init creates the background and starts TInit, which picks the round type,
 * plays the spoken prompt, grows the animals in one after another, starts their idle loops and
 * builds an invisible button over each. Each Click handler toggles its animal's selection flag,
 * updates its animation and star effect, then calls CheckOver, which judges all five flags
 * together. A pass runs TCheckOver, which removes the animals, stores play_type in the controller
 * and reports the round finished; a fail runs PlayDefeated, which clears every selection. The
 * aniFlag fields let an animal's idle loop pause while it shows another animation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class LearnUpDownGuanka1_1 : MonoBehaviour
{
    /// <summary>
    /// The five skeletons are loaded from prefabs in TInit; the same order (cock, hen, chick0,
    /// chick1, chick2) is used by the grow-in, removal and defeat arrays.
    /// </summary>
    private SkeletonGraphic mCock;
    private SkeletonGraphic mHen;
    private SkeletonGraphic mChick0;
    private SkeletonGraphic mChick1;
    private SkeletonGraphic mChick2;
    /// <summary>
    /// One selection flag per animal: each Click handler toggles its own, CheckOver reads all five
    /// together, and TInit and PlayDefeated clear them all.
    /// </summary>
    private bool mSelectCock = false;
    private bool mSelectHen = false;
    private bool mSelectChick0 = false;
    private bool mSelectChick1 = false;
    private bool mSelectChick2 = false;
    /// <summary>
    /// Round type: 0 makes the cock the only right answer and ends the spoken prompt with the
    /// whoisup clip; 1 accepts the hen or chicks and ends it with the downIs clip.
    /// </summary>
    private int play_type;
    private bool isFirst = true;
    /// <summary>
    /// Failure counter, raised once per PlayDefeated call and used to play the spoken hint on the
    /// 1st, 4th, 7th and later failures.
    /// </summary>
    private int numberClick
    {
        get;
        set;
    }
    /// <summary>
    /// Created once by Init and faded out by TCheckOver at the end of a passed round.
    /// </summary>
    public RawImage mBg
    {
        get;
        set;
    }
    /// <summary>
    /// Star effect template spawned by TInit; each Click handler clones it into its own effect
    /// field the first time that animal is tapped, so it has to exist before any click.
    /// </summary>
    private GameObject effect
    {
        get;
        set;
    }
    private GameObject effectCock
    {
        get;
        set;
    }
    private GameObject effectHen
    {
        get;
        set;
    }
    private GameObject effectChick0
    {
        get;
        set;
    }
    private GameObject effectChick1
    {
        get;
        set;
    }
    private GameObject effectChick2
    {
        get;
        set;
    }
    private SoundManager mSoundMgr
    {
        get;
        set;
    }
    private Button cockBtn
    {
        get;
        set;
    }
    private Button henBtn
    {
        get;
        set;
    }
    private Button chick0Btn
    {
        get;
        set;
    }
    private Button chick1Btn
    {
        get;
        set;
    }
    private Button chick2Btn
    {
        get;
        set;
    }
    /// <summary>
    /// Transparent 1280x800 image kept last among the siblings; CheckOver and PlayDefeated show it
    /// while a result is being handled.
    /// </summary>
    private Image btn
    {
        get;
        set;
    }
    /// <summary>
    /// While an animal's flag is true its idle loop only waits and sets no new idle animation, so a
    /// Succeed or Defeated animation is not overwritten.
    /// </summary>
    private bool aniFlagCock
    {
        get;
        set;
    }
    private bool aniFlagHen
    {
        get;
        set;
    }
    private bool aniFlagChick0
    {
        get;
        set;
    }
    private bool aniFlagChick1
    {
        get;
        set;
    }
    private bool aniFlagChick2
    {
        get;
        set;
    }
    /// <summary>
    /// Raised by CheckOver in round type 1 each time any non-cock animal is selected; TInit sets it
    /// back to zero.
    /// </summary>
    private int successNumber
    {
        get;
        set;
    }
    /// <summary>
    /// Creates the background only if none exists yet, then starts TInit by name so the setup runs
    /// over several frames instead of inside this call.
    /// </summary>
    public void Init()
    {
        if (mBg == null)
        {
            mBg = UguiMaker.newRawImage("mBg", transform, "learnupdown_texture", "bg0");
        }
        StartCoroutine("TInit");
    }
    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        // Casting the tick count to int truncates it and can give a negative bound, so the
        // remainder may be -1; the next line turns that into 1, leaving 0 or 1.
        play_type = Random.Range(0, (int)System.DateTime.Now.Ticks) % 2;
        play_type = play_type < 0 ? -play_type : play_type;
        LearnUpDownGuanka1_1 play = this;
        // A controller value of -1 keeps the random type; otherwise the type is the opposite of
        // the stored one (0 gives 1, anything else gives 0), and since TCheckOver stores play_type
        // there, passed rounds alternate between the two types.
        int curentPlay
        = LearnUpDownCtl.gInstanse.flevelCtrl == -1 ? play_type : LearnUpDownCtl.gInstanse.flevelCtrl == 0 ? 1 : 0;
        this.play_type = curentPlay;
        aniFlagCock = false;
        aniFlagHen = false;
        aniFlagChick0 = false;
        aniFlagChick1 = false;
        aniFlagChick2 = false;
        // Every flag and the success count start cleared, so a round begins with nothing selected
        // and all idle loops running.
        mSelectCock = false;
        mSelectHen = false;
        mSelectChick0 = false;
        mSelectChick1 = false;
        mSelectChick2 = false;
        successNumber = 0;
        WaitForSeconds wf = new WaitForSeconds(1.0f);
        // The cock is placed and its idle loop started first; it then grows from zero scale while
        // the prompt is playing.
        mCock = ResManager.GetPrefab("learnupdown_prefab", "Cock").GetComponent<SkeletonGraphic>();
        UguiMaker.InitGameObj(mCock.gameObject, transform, "mCock", new Vector3(-117, 34, 0f));
        StartCoroutine(PlayCockIdle());
        if (mSoundMgr == null)
        {
            mSoundMgr = gameObject.AddComponent<SoundManager>();
        }
        // Both branches play the same opening clip and differ only in the question clip, which
        // must match the answer rule CheckOver applies for play_type.
        if (play_type == 0)
        {
            mSoundMgr.PlayTipList(new System.Collections.Generic.List<string>
                {
                    {
                        "learnupdown_sound"
                    },
                    {
                        "learnupdown_sound"
                    }
                }, new System.Collections.Generic.List<string>
                {
                    {
                        "whichGroupPictures" + ApkInfo.GetTipsLastName()
                    },
                    {
                        "whoisup" + ApkInfo.GetTipsLastName()
                    }
                }, true);
        }
        else
        {
            mSoundMgr.PlayTipList(new System.Collections.Generic.List<string>
                {
                    {
                        "learnupdown_sound"
                    },
                    {
                        "learnupdown_sound"
                    }
                }, new System.Collections.Generic.List<string>
                {
                    {
                        "whichGroupPictures" + ApkInfo.GetTipsLastName()
                    },
                    {
                        "downIs" + ApkInfo.GetTipsLastName()
                    }
                }, true);
        }
        mSoundMgr.PlayOnly("learnupdown_sound", "animalEnter1");
        for (float i = 0f; i < 1f; i += 0.08f)
        {
            // Scale follows sin(j*90 degrees), rising fast and easing near 1; for example j = 0.48
            // gives sin(0.754) which is about 0.685, and each step waits 0.01 s.
            mCock.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, Mathf.Sin(90f * Mathf.PI / 180f * i));
            yield return new WaitForSeconds(0.01f);
        }
        // The loop stops while j is still below 1, so the scale is set to exactly one afterwards.
        mCock.transform.localScale = Vector3.one;
        mHen = ResManager.GetPrefab("learnupdown_prefab", "Hen").GetComponent<SkeletonGraphic>();
        // The hen's height is randomised: Random.Range(-20, 80) on ints yields -20 to 79, so y
        // lies between -269.8 and -170.8; the chicks get random x offsets the same way.
        UguiMaker.InitGameObj(mHen.gameObject, transform, "mHen", new Vector3(304, -249.8f + Random.Range(-20, 80), 0));
        StartCoroutine(PlayHenIdle());
        mChick0 = ResManager.GetPrefab("learnupdown_prefab", "Chick").GetComponent<SkeletonGraphic>();
        UguiMaker.InitGameObj(mChick0.gameObject, transform, "mChick0", new Vector3(153 + Random.Range(-50, 0), -265f, 0));
        mChick1 = ResManager.GetPrefab("learnupdown_prefab", "Chick_a").GetComponent<SkeletonGraphic>();
        UguiMaker.InitGameObj(mChick1.gameObject, transform, "mChick1", new Vector3(192 + Random.Range(-30, 80), -313, 0));
        mChick2 = ResManager.GetPrefab("learnupdown_prefab", "Chick_b").GetComponent<SkeletonGraphic>();
        UguiMaker.InitGameObj(mChick2.gameObject, transform, "mChick2", new Vector3(401 + Random.Range(-20, 50), -345, 0));
        StartCoroutine(PlayChickIdle0());
        StartCoroutine(PlayChickIdle1());
        StartCoroutine(PlayChickIdle2());
        // All four are hidden at zero scale before the loop, so they appear one at a time in array
        // order, each with its own entry sound.
        Transform[] animals = new Transform[] { mHen.transform, mChick0.transform, mChick1.transform, mChick2.transform };
        foreach (Transform anmial in animals)
        {
            anmial.localScale = Vector3.zero;
        }
        WaitForSeconds wfs = new WaitForSeconds(1f);
        for (int i = 0; i < animals.Length; i++)
        {
            mSoundMgr.PlayOnly("learnupdown_sound", "animalEnter1");
            for (float j = 0f; j < 1f; j += 0.08f)
            {
                float sacle = Mathf.Sin(90 * Mathf.PI / 180 * j);
                animals[i].localScale = Vector3.Lerp(Vector3.zero, Vector3.one, sacle);
                yield return new WaitForSeconds(0.01f);
            }
            animals[i].localScale = Vector3.one;
        }
        // The star template is created only once and left at the origin; its clones are reparented
        // under each button by the Click handlers.
        if (effect == null)
        {
            effect = ResManager.GetPrefab("effect_star0", "effect_star4");
            UguiMaker.InitGameObj(effect.gameObject, transform, "effect_star0", Vector3.zero);
            effect.transform.localScale = Vector3.one;
        }
        // The mask image is built once, sized to 1280x800 and made fully transparent.
        if (btn == null)
        {
            this.btn = UguiMaker.newImage("mask", this.transform, "public", "white", true, LoadResourcesEnum.Ab);
            btn.transform.SetAsLastSibling();
            btn.GetComponent<RectTransform>().sizeDelta = new Vector2(1280f, 800f);
            this.btn.color = new Color(0, 0, 0, 0);
        }
        // Hidden at the start of the round and moved last again because the animals and effect
        // were added after it.
        this.btn.gameObject.SetActive(false);
        this.btn.transform.SetAsLastSibling();
        // The five hit buttons are created only on the first run; each is a child of its animal so
        // it moves with it, and its alpha is 0 so only the animal's art is seen.
        if (cockBtn == null)
        {
            cockBtn = UguiMaker.newButton("btn", mCock.transform, "public", "white", LoadResourcesEnum.Ab);
            cockBtn.onClick.AddListener(ClickCock);
            henBtn = UguiMaker.newButton("btn", mHen.transform, "public", "white", LoadResourcesEnum.Ab);
            henBtn.onClick.AddListener(ClickHen);
            chick0Btn = UguiMaker.newButton("btn", mChick0.transform, "public", "white", LoadResourcesEnum.Ab);
            chick0Btn.onClick.AddListener(ClickChick0);
            chick1Btn = UguiMaker.newButton("btn", mChick1.transform, "public", "white", LoadResourcesEnum.Ab);
            chick1Btn.onClick.AddListener(ClickChick1);
            chick2Btn = UguiMaker.newButton("btn", mChick2.transform, "public", "white", LoadResourcesEnum.Ab);
            chick2Btn.onClick.AddListener(ClickChick2);
            cockBtn.image.color = new Color(1, 1, 1, 0);
            henBtn.image.color = new Color(1, 1, 1, 0);
            chick0Btn.image.color = new Color(1, 1, 1, 0);
            chick1Btn.image.color = new Color(1, 1, 1, 0);
            chick2Btn.image.color = new Color(1, 1, 1, 0);
            // Sizes and offsets fit each button over the visible body of its animal, measured from
            // the animal's pivot.
            cockBtn.image.rectTransform.sizeDelta = new Vector2(172, 221);
            henBtn.image.rectTransform.sizeDelta = new Vector2(132, 195);
            chick0Btn.image.rectTransform.sizeDelta = new Vector2(85, 93);
            chick1Btn.image.rectTransform.sizeDelta = new Vector2(86, 100);
            chick2Btn.image.rectTransform.sizeDelta = new Vector2(100, 100);
            cockBtn.image.rectTransform.anchoredPosition = new Vector2(-8, 135);
            henBtn.image.rectTransform.anchoredPosition = new Vector2(-16, 129);
            chick0Btn.image.rectTransform.anchoredPosition = new Vector2(-21, 80);
            chick1Btn.image.rectTransform.anchoredPosition = new Vector2(8, 50);
            chick2Btn.image.rectTransform.anchoredPosition = new Vector2(-11, 66);
        }
        yield return new WaitForSeconds(1f);
    }
    /// <summary>
    /// Called after every click, so it judges the current selection as soon as it changes, not
    /// after the player confirms.
    /// </summary>
    public void CheckOver()
    {
        btn.gameObject.SetActive(true);
        if (play_type == 0)
        {
            // Type 0 passes only when the cock alone is selected; as a check runs on every tap,
            // tapping the hen or a chick first fails at once.
            if (mSelectCock && !mSelectHen && !mSelectChick0 && !mSelectChick1 && !mSelectChick2)
            {
                btn.gameObject.SetActive(true);
                StartCoroutine("TCheckOver");
                mSoundMgr.PlayOnly("aa_animal_effect_sound", "公鸡yes");
                // Random.Range(100, 1000) % 5 picks one of five praise clips, numbered 0 to 4.
                mSoundMgr.PlayShort("aa_good_sound", "goodsound" + Random.Range(100, 1000) % 5 + ApkInfo.GetTipsLastName());
                GlobalParam.AddQuesCorrect();
            }
            else
            {
                btn.gameObject.SetActive(true);
                mSoundMgr.PlayOnly("aa_animal_effect_sound", "公鸡no");
                StartCoroutine("CheckUpFail");
                GlobalParam.AddQuesError();
            }
        }
        else
        {
            // Any selected non-cock animal counts one success and plays praise, even when the
            // result below is a failure.
            if (mSelectHen || mSelectChick0 || mSelectChick1 || mSelectChick2)
            {
                successNumber++;
                mSoundMgr.PlayShort("aa_good_sound", "goodsound" + Random.Range(100, 1000) % 5 + ApkInfo.GetTipsLastName());
            }
            // Grouped as (!cock && hen) || chick0 || chick1 || chick2: for example tapping only
            // the cock makes this false and goes to the fail branch, tapping the hen first passes,
            // and with nothing selected neither branch runs.
            if (!mSelectCock && mSelectHen || (mSelectChick0 || mSelectChick1 || mSelectChick2))
            {
                btn.gameObject.SetActive(true);
                StartCoroutine("TCheckOver");
                // Pausing the cock's idle loop keeps it still before TCheckOver shrinks it.
                this.aniFlagCock = true;
                GlobalParam.AddQuesCorrect();
            }
            else if (mSelectCock)
            {
                btn.gameObject.SetActive(true);
                StartCoroutine("CheckDownFail");
                GlobalParam.AddQuesError();
            }
        }
    }
    /// <summary>
    /// The order of removal depends on the round type: type 0 removes the hen and chicks first and
    /// the cock last, type 1 removes the cock first and the others after a 3 s pause.
    /// </summary>
    IEnumerator TCheckOver()
    {
        if (play_type == 0)
        {
            Transform[] kill_objs = new Transform[] { mHen.transform, mChick0.transform, mChick1.transform, mChick2.transform };
            WaitForSeconds wfs = new WaitForSeconds(1f);
            for (int i = 0; i < kill_objs.Length; i++)
            {
                mSoundMgr.PlayOnly("learnupdown_sound", "leave");
                for (float j = 0f; j < 1f; j += 0.08f)
                {
                    // Scale follows sin(90 + j*90 degrees), falling from 1 toward 0; j = 0.5 gives
                    // sin(135 degrees), about 0.707; the object is destroyed once the loop ends.
                    float sacle = Mathf.Sin((90f + 90 * j) * Mathf.PI / 180f);
                    kill_objs[i].transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, sacle);
                    yield return new WaitForSeconds(0.01f);
                }
                yield return wfs;
            }
            // Destroyed only after all four have shrunk, with a 1 s pause between each animal.
            GameObject.Destroy(mHen.gameObject);
            GameObject.Destroy(mChick0.gameObject);
            GameObject.Destroy(mChick1.gameObject);
            GameObject.Destroy(mChick2.gameObject);
            yield return new WaitForSeconds(3f);
            mSoundMgr.PlayOnly("learnupdown_sound", "leave");
            for (float k = 0f; k < 1f; k += 0.08f)
            {
                float i = Mathf.Sin((90f + 90 * k) * Mathf.PI / 180f);
                mCock.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, i);
                yield return new WaitForSeconds(0.01f);
            }
            GameObject.Destroy(mCock.gameObject);
        }
        else
        {
            mSoundMgr.PlayOnly("learnupdown_sound", "leave");
            for (float j = 0f; j < 1f; j += 0.08f)
            {
                float i = Mathf.Sin((90f + 90 * j) * Mathf.PI / 180f);
                mCock.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, i);
                yield return new WaitForSeconds(0.01f);
            }
            GameObject.Destroy(mCock.gameObject);
            yield return new WaitForSeconds(3f);
            WaitForSeconds wfs = new WaitForSeconds(1f);
            Transform[] kill_objs = new Transform[] { mHen.transform, mChick0.transform, mChick1.transform, mChick2.transform };
            for (int i = 0; i < kill_objs.Length; i++)
            {
                mSoundMgr.PlayOnly("learnupdown_sound", "leave");
                for (float j = 0f; j < 1f; j += 0.08f)
                {
                    float sacle = Mathf.Sin((90f + 90 * j) * Mathf.PI / 180f);
                    kill_objs[i].transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, sacle);
                    yield return new WaitForSeconds(0.01f);
                }
                yield return wfs;
            }
            GameObject.Destroy(mHen.gameObject);
            GameObject.Destroy(mChick0.gameObject);
            GameObject.Destroy(mChick1.gameObject);
            GameObject.Destroy(mChick2.gameObject);
        }
        yield return new WaitForSeconds(1f);
        // The type is stored before the callback so the controller already holds it when it
        // handles the finished round, and the next TInit picks the other type.
        LearnUpDownCtl.gInstanse.flevelCtrl = play_type;
        LearnUpDownCtl.gInstanse.callbackFinishGuanka1();
        // The background alpha drops by 0.05 every 0.01 s, about 20 steps from 1 to near 0.
        for (float i = 1f; i > 0f; i -= 0.05f)
        {
            mBg.color = new Color(1f, 1f, 1f, i);
            yield return new WaitForSeconds(0.01f);
        }
    }
    /// <summary>
    /// Both fail paths only start PlayDefeated; they are kept apart by name so CheckOver can start
    /// each one by string.
    /// </summary>
    IEnumerator CheckUpFail()
    {
        StartCoroutine(PlayDefeated());
        yield return null;
    }
    IEnumerator CheckDownFail()
    {
        StartCoroutine(PlayDefeated());
        yield return null;
    }
    /// <summary>
    /// Endless loop: with the flag clear it starts a random non-looping idle and waits twice (4 s
    /// in all), with the flag set it just waits 2 s and checks again.
    /// </summary>
    IEnumerator PlayCockIdle()
    {
        string[] animation_names = new string[] { "Idle", "Idle_random1", "Idle_random2" };
        WaitForSeconds wf = new WaitForSeconds(2f);
        while (true)
        {
            if (!aniFlagCock)
            {
                // Random.Range(100, 1007) % 3 gives an index 0 to 2 into the three idle names.
                mCock.AnimationState.SetAnimation(0, animation_names[Random.Range(100, 1007) % 3], false);
                yield return wf;
            }
            yield return wf;
        }
    }
    IEnumerator PlayHenIdle()
    {
        string[] animation_names = new string[] { "Idle", "Idle_random1", "Idle_random2" };
        WaitForSeconds wf = new WaitForSeconds(2f);
        while (true)
        {
            if (!aniFlagHen)
            {
                mHen.AnimationState.SetAnimation(0, animation_names[Random.Range(0, 1000) % 3], false);
                yield return wf;
            }
            yield return wf;
        }
    }
    IEnumerator PlayChickIdle0()
    {
        string[] animation_names = new string[] { "Idle", "Idle_random1", "Idle_random2" };
        WaitForSeconds wf = new WaitForSeconds(2f);
        while (true)
        {
            if (!aniFlagChick0)
            {
                mChick0.AnimationState.SetAnimation(0, animation_names[Random.Range(0, 1000) % 3], false);
                yield return wf;
            }
            yield return wf;
        }
    }
    IEnumerator PlayChickIdle1()
    {
        string[] animation_names = new string[] { "Idle", "Idle_random1", "Idle_random2" };
        WaitForSeconds wf = new WaitForSeconds(2f);
        while (true)
        {
            if (!aniFlagChick1)
            {
                mChick1.AnimationState.SetAnimation(0, animation_names[Random.Range(0, 1000) % 3], false);
                yield return wf;
            }
            yield return wf;
        }
    }
    IEnumerator PlayChickIdle2()
    {
        string[] animation_names = new string[] { "Idle", "Idle_random1", "Idle_random2" };
        // This chick waits 3 s per step instead of 2, so its idles fall out of step with the
        // others.
        WaitForSeconds wf = new WaitForSeconds(3f);
        while (true)
        {
            if (!aniFlagChick2)
            {
                mChick2.AnimationState.SetAnimation(0, animation_names[Random.Range(0, 1000) % 3], false);
                yield return wf;
            }
            yield return wf;
        }
    }
    /// <summary>
    /// Plays the Defeated animation on all five animals, plays the spoken hint when the failure
    /// count modulo 3 is 1, and clears every selection so the next tap starts from an empty set.
    /// </summary>
    IEnumerator PlayDefeated()
    {
        numberClick++;
        this.btn.gameObject.SetActive(true);
        aniFlagCock = true;
        aniFlagHen = true;
        aniFlagChick0 = true;
        aniFlagChick1 = true;
        aniFlagChick2 = true;
        if (numberClick % 3 == 1)
        {
            mSoundMgr.PlayShort("learnupdown_sound", "highIsUpLowIsDown" + ApkInfo.GetTipsLastName());
        }
        SkeletonGraphic[] kill_objs = new SkeletonGraphic[] { mCock, mHen, mChick0, mChick1, mChick2 };
        foreach (var it in kill_objs)
        {
            it.AnimationState.SetAnimation(0, "Defeated", false);
        }
        // The flags are cleared again before the 2 s wait, so each idle loop takes over on its own
        // next tick.
        aniFlagCock = false;
        aniFlagHen = false;
        aniFlagChick0 = false;
        aniFlagChick1 = false;
        aniFlagChick2 = false;
        mSelectCock = false;
        mSelectHen = false;
        mSelectChick0 = false;
        mSelectChick1 = false;
        mSelectChick2 = false;
        // The mask is hidden again after 2 s, once the Defeated animations have had time to play.
        yield return new WaitForSeconds(2f);
        this.btn.gameObject.SetActive(false);
    }
    /// <summary>
    /// Flips each button's enabled state, waits 3 s and flips it back, so each button returns to
    /// its earlier state; a button passed twice is flipped twice each time and ends up unchanged.
    /// </summary>
    IEnumerator BtnsEnable(params Button[] btns)
    {
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].enabled = !btns[i].enabled;
        }
        yield return new WaitForSeconds(3f);

        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].enabled = !btns[i].enabled;
        }
    }
    /// <summary>
    /// Each Click handler follows the same steps: create its effect clone on first use, toggle its
    /// flag, react to the new state, then call CheckOver and the shared click animation.
    /// </summary>
    public void ClickCock()
    {
        if (effectCock == null)
        {
            // The clone is parented to the button at zero local position, so the stars appear at
            // the button's centre.
            effectCock = Instantiate(this.effect.gameObject);
            effectCock.transform.SetParent(cockBtn.transform);
            effectCock.transform.localPosition = Vector3.zero;
            effectCock.transform.localScale = Vector3.one;
        }
        // The flag is toggled, so a second tap on the same animal undoes the selection.
        mSelectCock = !mSelectCock;
        ParticleSystem effect = effectCock.GetComponent<ParticleSystem>();
        if (mSelectCock)
        {
            mSoundMgr.PlayShort("learnupdown_sound", "click");
            this.aniFlagCock = true;
            mCock.AnimationState.SetAnimation(0, "Succeed", true);
            // Stars and the posright sound play only when the tapped animal is a right answer for
            // the round type: the cock for 0, the hen or a chick for 1.
            if (play_type == 0)
            {
                if (!effect.isPlaying)
                {
                    effect.Play();
                }
                mSoundMgr.PlayShort("learnupdown_sound", "posright");
            }
        }
        else
        {
            // Deselecting stops the particles; the cock's aniFlag is left as it was, so its idle
            // loop stays paused after a select then deselect.
            if (effect.isPlaying)
            {
                effect.Stop(true);
            }
        }
        CheckOver();
        Global.instance.PlayBtnClickAnimation(mCock.transform);
    }
    public void ClickHen()
    {
        if (effectHen == null)
        {
            effectHen = Instantiate(this.effect.gameObject);
            effectHen.transform.SetParent(henBtn.transform);
            effectHen.transform.localPosition = Vector3.zero;
            effectHen.transform.localScale = Vector3.one;
        }
        ParticleSystem effect = effectHen.GetComponent<ParticleSystem>();
        mSelectHen = !mSelectHen;
        if (mSelectHen)
        {
            mSoundMgr.PlayShort("learnupdown_sound", "click");
            this.aniFlagHen = true;
            mHen.AnimationState.SetAnimation(0, "Succeed", true);
            if (play_type == 1)
            {
                if (!effect.isPlaying)
                {
                    effect.Play();
                }
                mSoundMgr.PlayShort("learnupdown_sound", "posright");
            }
        }
        else
        {
            if (effect.isPlaying)
            {
                effect.Stop(true);
            }
            // The hen's flag is set on deselect too, so its idle loop stays paused and the looping
            // Succeed animation keeps playing.
            this.aniFlagHen = true;
        }
        CheckOver();
        Global.instance.PlayBtnClickAnimation(mHen.transform);
    }
    /// <summary>
    /// Same steps as ClickHen, using chick0's flag, effect clone, button and skeleton.
    /// </summary>
    public void ClickChick0()
    {
        if (effectChick0 == null)
        {
            effectChick0 = Instantiate(this.effect.gameObject);
            effectChick0.transform.SetParent(chick0Btn.transform);
            effectChick0.transform.localPosition = Vector3.zero;
            effectChick0.transform.localScale = Vector3.one;
        }
        ParticleSystem effect = effectChick0.GetComponent<ParticleSystem>();
        mSelectChick0 = !mSelectChick0;
        if (mSelectChick0)
        {
            mSoundMgr.PlayShort("learnupdown_sound", "click");
            this.aniFlagChick0 = true;
            mChick0.AnimationState.SetAnimation(0, "Succeed", true);
            if (play_type == 1)
            {
                if (!effect.isPlaying)
                {
                    effect.Play();
                }
                mSoundMgr.PlayShort("learnupdown_sound", "posright");
            }
        }
        else
        {
            if (effect.isPlaying)
            {
                effect.Stop(true);
            }
            this.aniFlagChick0 = true;
        }
        CheckOver();
        Global.instance.PlayBtnClickAnimation(mChick0.transform);
    }
    /// <summary>
    /// Same steps as ClickHen, using chick1's flag, effect clone, button and skeleton.
    /// </summary>
    public void ClickChick1()
    {

        if (effectChick1 == null)
        {
            effectChick1 = Instantiate(this.effect.gameObject);
            effectChick1.transform.SetParent(chick1Btn.transform);
            effectChick1.transform.localPosition = Vector3.zero;
            effectChick1.transform.localScale = Vector3.one;
        }
        ParticleSystem effect = effectChick1.GetComponent<ParticleSystem>();
        mSelectChick1 = !mSelectChick1;
        if (mSelectChick1)
        {
            mSoundMgr.PlayShort("learnupdown_sound", "click");
            this.aniFlagChick1 = true;
            mChick1.AnimationState.SetAnimation(0, "Succeed", true);
            if (play_type == 1)
            {
                if (!effect.isPlaying)
                {
                    effect.Play();
                }
                mSoundMgr.PlayShort("learnupdown_sound", "posright");
            }
        }
        else
        {
            if (effect.isPlaying)
            {
                effect.Stop(true);
            }
            this.aniFlagChick1 = true;
        }
        CheckOver();
        Global.instance.PlayBtnClickAnimation(mChick1.transform);
    }
    /// <summary>
    /// Same steps as ClickHen, using chick2's flag, effect clone, button and skeleton.
    /// </summary>
    public void ClickChick2()
    {
        if (effectChick2 == null)
        {
            effectChick2 = Instantiate(this.effect.gameObject);
            effectChick2.transform.SetParent(chick2Btn.transform);
            effectChick2.transform.localPosition = Vector3.zero;
            effectChick2.transform.localScale = Vector3.one;
        }
        ParticleSystem effect = effectChick2.GetComponent<ParticleSystem>();
        mSelectChick2 = !mSelectChick2;
        if (mSelectChick2)
        {
            mSoundMgr.PlayShort("learnupdown_sound", "click");
            this.aniFlagChick2 = true;
            mChick2.AnimationState.SetAnimation(0, "Succeed", true);
            if (play_type == 1)
            {
                if (!effect.isPlaying)
                {
                    effect.Play();
                }
                mSoundMgr.PlayShort("learnupdown_sound", "posright");
            }
        }
        else
        {
            if (effect.isPlaying)
            {
                effect.Stop(true);
            }
            this.aniFlagChick2 = true;
        }
        CheckOver();
        Global.instance.PlayBtnClickAnimation(mChick2.transform);
    }
}

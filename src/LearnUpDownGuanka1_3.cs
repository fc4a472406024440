/*
 * Runs one round of an up/down picking game. A butterfly and a goose pop in at slightly random
 * spots, a spoken prompt asks for the upper or the lower one, and the child taps an animal. Init
 * starts TInit, which picks play_type, builds both Spine animals, a star effect template, a
 * transparent full-screen mask and invisible hit buttons. Each tap toggles that animal's selection
 * flag and calls CheckOver. On a right answer, TCheckOver removes both animals, reports to
 * LearnUpDownCtl and fades the background. On a wrong answer, PlayDefeated plays the failure
 * animation and clears both flags. Two endless idle coroutines pick random idle animations unless
 * the animal's ani flag is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Spine.Unity;

/// <summary>
/// 动物高度分辨
/// </summary>
public class LearnUpDownGuanka1_3 : MonoBehaviour
{

    /// <summary>
    /// Spine graphics instantiated from prefabs in TInit; both are destroyed by TCheckOver once the
    /// round is won.
    /// </summary>
    private SkeletonGraphic mGoose;
    private SkeletonGraphic mButterfly;

    /// <summary>
    /// Toggled by the matching click handler before CheckOver reads them; PlayDefeated clears both
    /// after a wrong answer.
    /// </summary>
    private bool mSelectGoose;
    private bool mSelectButterfly;

    /// <summary>
    /// Counts wrong answers only, since PlayDefeated is the one place it is incremented; the spoken
    /// hint plays on counts 1, 4, 7 and so on.
    /// </summary>
    private int numberClick
    {
        get;
        set;
    }

    //声音
    private SoundManager mSoundMgr
    {
        get;
        set;
    }


    /// <summary>
    /// Star particle template created once in TInit at the centre; the click handlers clone it per
    /// animal.
    /// </summary>
    private GameObject effect
    {
        get;
        set;
    }

    /// <summary>
    /// Clone of effect parented to that animal's hit button, made on that animal's first click and
    /// reused afterwards.
    /// </summary>
    private GameObject effectGoose
    {
        get;
        set;
    }

    private GameObject effectButterfly
    {
        get;
        set;
    }

    /// <summary>
    /// Invisible hit areas parented to the animals, both created in the same null check, so they
    /// are either both null or both set.
    /// </summary>
    private Button gooseBtn
    {
        get;
        set;
    }

    private Button butterFlyBtn
    {
        get;
        set;
    }


    /// <summary>
    /// Background created by Init if not assigned beforehand; TCheckOver fades its alpha after a
    /// win.
    /// </summary>
    public RawImage mBg
    {
        get;
        set;
    }

    /// <summary>
    /// Transparent 1280x800 image kept as the last sibling so it sits above the animals; CheckOver
    /// shows it on every answer, PlayDefeated hides it again, and after a win it stays shown.
    /// </summary>
    private Image btn
    {
        get;
        set;
    }

    /// <summary>
    /// 0 asks for the upper animal (butterfly), 1 for the lower (goose); chosen in TInit and
    /// written back into flevelCtrl on a win.
    /// </summary>
    private int play_type;

    /// <summary>
    /// While true, that animal's idle coroutine stops replacing its current animation, such as the
    /// looping Succeed set on selection.
    /// </summary>
    private bool aniGooseFlag
    {
        get;
        set;
    }

    private bool aniButterFlyFlag
    {
        get;
        set;
    }

    /// <summary>
    /// Ensures the background exists, then starts TInit by name, which lets it also be stopped
    /// through StopCoroutine with that string.
    /// </summary>
    public void Init()
    {
        if (mBg == null)
        {
            mBg = UguiMaker.newRawImage("mBg", transform, "learnupdown_texture", "bg2", false);
        }
        StartCoroutine("TInit");
    }

    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        // The int cast of the tick count can be negative, so the random value and its remainder
        // may be negative; the next line takes the absolute value to keep 0 or 1.
        play_type = Random.Range(0, (int)System.DateTime.Now.Ticks) % 2;
        play_type = play_type < 0 ? -play_type : play_type;
        // A flevelCtrl of -1 keeps the random pick; otherwise the type flips from the last stored
        // one, e.g. flevelCtrl 0 gives play_type 1 and 1 gives 0.
        play_type = LearnUpDownCtl.gInstanse.flevelCtrl == -1 ? play_type : (LearnUpDownCtl.gInstanse.flevelCtrl == 0 ? 1 : 0);
        if (mSoundMgr == null)
            mSoundMgr = gameObject.AddComponent<SoundManager>();
        yield return new WaitForSeconds(0.8f);

        // Both branches queue the same opening question, then a second clip for the up or down
        // variant.
        if (play_type == 0)
        {

            //播放提示语
            mSoundMgr.PlayTipList(new List<string>() { "learnupdown_sound", "learnupdown_sound" },
                new List<string>() { "whichGroupPictures" + ApkInfo.GetTipsLastName(), "whoisup" + ApkInfo.GetTipsLastName() }, true);
        }
        else
        {

            //播放提示语
            mSoundMgr.PlayTipList(new List<string>() { "learnupdown_sound", "learnupdown_sound" },
                new List<string>() { "whichGroupPictures" + ApkInfo.GetTipsLastName(), "downIs" + ApkInfo.GetTipsLastName() }, true);

        }

        // Reset before the animals exist so the idle coroutines started below animate them
        // straight away.
        aniButterFlyFlag = false;
        aniGooseFlag = false;
        mSelectGoose = false;
        mSelectButterfly = false;

        //创建蝴蝶
        mButterfly = ResManager.GetPrefab("learnupdown_prefab", "Butterfly").GetComponent<SkeletonGraphic>();
        // Integer Random.Range excludes its max, so the butterfly lands in x 52..111, y 98..187,
        // well above the goose's x -305..-186, y -354..-245; that placement is what makes it the
        // upper animal.
        UguiMaker.InitGameObj(mButterfly.gameObject, transform, "mButterfly", new Vector3(62 + Random.Range(-10, 50), 108 + Random.Range(-10, 80), 0), Vector3.one);
        StartCoroutine(PlayButterflyIdle());

        //播出场动画和音效
        mSoundMgr.PlayOnly("learnupdown_sound", "animalEnter1", 1, false);
        // Pop-in: i runs 0, 0.08 … 0.96 (13 steps, 0.01 s apart) and scale follows sin(pi/2 * i),
        // which ends near 0.995, so the scale is snapped to exactly one afterwards.
        for (float i = 0; i < 1; i += 0.08f)
        {
            mButterfly.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, Mathf.Sin(Mathf.PI / 2 * i));
            yield return new WaitForSeconds(0.01f);
        }
        mButterfly.transform.localScale = Vector3.one;

        //创建鹅
        mGoose = ResManager.GetPrefab("learnupdown_prefab", "Goose").GetComponent<SkeletonGraphic>();
        UguiMaker.InitGameObj(mGoose.gameObject, transform, "Goose", new Vector3(-205 + Random.Range(-100, 20), -254 + Random.Range(-100, 10), 0), Vector3.one);
        StartCoroutine(PlayGooseIdle());
        // Sprite attached under the goose, so it scales and is destroyed together with it.
        Image img = UguiMaker.newImage("gooseimg", mGoose.transform, "learnupdown_sprite", "gooseimg", false, LoadResourcesEnum.Ab);
        img.rectTransform.localPosition = new Vector3(-12, 176, 0);

        //播出场动画和音效
        mSoundMgr.PlayOnly("learnupdown_sound", "animalEnter1", 1, false);
        for (float i = 0; i < 1; i += 0.08f)
        {
            var h = Mathf.Sin(Mathf.PI / 2 * i);
            mGoose.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, h);
            yield return new WaitForSeconds(0.01f);
        }
        mGoose.transform.localScale = Vector3.one;

        yield return new WaitForSeconds(1);

        // Created only on the first run; it has to exist before any click, since both click
        // handlers clone it.
        if (effect == null)
        {
            effect = ResManager.GetPrefab("effect_star0", "effect_star4");
            UguiMaker.InitGameObj(effect.gameObject, transform, "effect_star0", Vector3.zero, Vector3.one);
            effect.transform.localScale = Vector3.one;
        }

        if (btn == null)
        {
            btn = UguiMaker.newImage("mask", transform, "public", "white", true, LoadResourcesEnum.Ab);
            btn.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 800);
            btn.color = new Color(0, 0, 0, 0);
        }
        btn.gameObject.SetActive(false);
        btn.transform.SetAsLastSibling();

        // Buttons are made once as children of the animals; alpha-zero images keep the hit areas
        // invisible, each sized to its animal.
        if (gooseBtn == null)
        {
            gooseBtn = UguiMaker.newButton("btn", mGoose.transform, "public", "white", LoadResourcesEnum.Ab);
            gooseBtn.onClick.AddListener(OnClickGoose);
            butterFlyBtn = UguiMaker.newButton("btn", mButterfly.transform, "public", "white", LoadResourcesEnum.Ab);
            butterFlyBtn.onClick.AddListener(OnClickButterfly);

            gooseBtn.image.color = new Color(1, 1, 1, 0);
            butterFlyBtn.image.color = new Color(1, 1, 1, 0);

            gooseBtn.image.rectTransform.sizeDelta = new Vector2(172, 221);
            butterFlyBtn.image.rectTransform.sizeDelta = new Vector2(287, 368);

            gooseBtn.image.rectTransform.anchoredPosition = new Vector2(-1, 190);
            butterFlyBtn.image.rectTransform.anchoredPosition = new Vector2(7, 99);
        }
    }

    /// <summary>
    /// Runs after every tap, after the tapped animal's flag was toggled. Type 0 wins only with the
    /// butterfly selected alone, type 1 only with the goose alone; any other state counts as an
    /// error.
    /// </summary>
    public void CheckOver()
    {
        btn.gameObject.SetActive(true);
        if (play_type == 0)
        {
            if (!mSelectGoose && mSelectButterfly)
            {
                // Random.Range(100, 1000) % 5 picks one of five praise clips, e.g. 437 gives
                // goodsound2.
                mSoundMgr.PlayShort("aa_good_sound", "goodsound" + Random.Range(100, 1000) % 5 + ApkInfo.GetTipsLastName(), 1);
                StartCoroutine("TCheckOver");
                //记录正确的题目数
                GlobalParam.AddQuesCorrect();
            }
            else
            {
                StartCoroutine(CheckUpFail());
                //记录错误的题目数
                GlobalParam.AddQuesError();
            }

        }
        else
        {
            if (!mSelectButterfly && mSelectGoose)
            {
                mSoundMgr.PlayOnly("aa_animal_effect_sound", "鹅yes", 1, false);
                mSoundMgr.PlayShort("aa_good_sound", "goodsound" + Random.Range(100, 1000) % 5 + ApkInfo.GetTipsLastName(), 1);
                StartCoroutine("TCheckOver");
                //记录正确的题目数
                GlobalParam.AddQuesCorrect();
            }
            else
            {
                mSoundMgr.PlayOnly("aa_animal_effect_sound", "鹅no", 1, false);
                StartCoroutine(CheckDownFail());
                //记录错误的题目数
                GlobalParam.AddQuesError();
            }
        }
    }

    /// <summary>
    /// Both wrappers only start PlayDefeated; the up/down split matters just for the sounds
    /// CheckOver plays.
    /// </summary>
    IEnumerator CheckUpFail()
    {
        StartCoroutine(PlayDefeated());
        yield break;
    }

    IEnumerator CheckDownFail()
    {
        StartCoroutine(PlayDefeated());
        yield break;
    }



    /// <summary>
    /// The ani flags are set and cleared within the same frame, so they end false and the idle
    /// loops may replace Defeated on their next check. Both selections are cleared so the next tap
    /// starts from nothing selected.
    /// </summary>
    IEnumerator PlayDefeated()
    {

        numberClick++;
        btn.gameObject.SetActive(true);
        aniButterFlyFlag = true;
        aniGooseFlag = true;
        if (numberClick % 3 == 1)
        {
            mSoundMgr.PlayShort("learnupdown_sound", "highIsUpLowIsDown" + ApkInfo.GetTipsLastName(), 1);//错误提示音
        }
        mButterfly.AnimationState.SetAnimation(0, "Defeated", false);
        mGoose.AnimationState.SetAnimation(0, "Defeated", false);
        aniButterFlyFlag = false;
        aniGooseFlag = false;

        btn.gameObject.SetActive(false);
        mSelectButterfly = false;
        mSelectGoose = false;

        yield return new WaitForSeconds(2);
        btn.gameObject.SetActive(false);
        yield break;
    }

    /// <summary>
    /// The wrong animal shrinks out first, then the right one. The shrink uses sin(pi/2 + pi/2*i),
    /// falling from 1 to about 0.06 over 13 steps before Destroy.
    /// </summary>
    IEnumerator TCheckOver()
    {
        if (play_type == 0)
        {
            //鹅退场动画
            Transform[] kill_objs = new Transform[] { mGoose.transform };
            mSoundMgr.PlayOnly("learnupdown_sound", "leave", 1, false);
            for (float i = 0; i < 1; i += 0.08f)
            {
                var h = Mathf.Sin(Mathf.PI / 2 + Mathf.PI / 2 * i);
                for (int a = 0; a < kill_objs.Length; a++)//做个多物体并行动画
                    kill_objs[a].transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, h);
                yield return new WaitForSeconds(0.01f);
            }
            Destroy(mGoose.gameObject);
            yield return new WaitForSeconds(1);

            mSoundMgr.PlayOnly("learnupdown_sound", "leave", 1, false);
            for (float i = 0; i < 1; i += 0.08f)
            {
                var h = Mathf.Sin(Mathf.PI / 2 + Mathf.PI / 2 * i);
                mButterfly.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, h);
                yield return new WaitForSeconds(0.01f);
            }
            Destroy(mButterfly.gameObject);

        }
        else
        {
            mSoundMgr.PlayOnly("learnupdown_sound", "leave", 1, false);
            for (float i = 0; i < 1; i += 0.08f)
            {
                var h = Mathf.Sin(Mathf.PI / 2 + Mathf.PI / 2 * i);
                mButterfly.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, h);
                yield return new WaitForSeconds(0.01f);
            }
            Destroy(mButterfly.gameObject);

            // A 3 s pause here versus 1 s in the other branch, leaving the goose alone on screen
            // longer.
            yield return new WaitForSeconds(3);

            //鹅退场动画
            Transform[] kill_objs = new Transform[] { mGoose.transform };
            mSoundMgr.PlayOnly("learnupdown_sound", "leave", 1, false);
            for (float i = 0; i < 1; i += 0.08f)
            {
                var h = Mathf.Sin(Mathf.PI / 2 + Mathf.PI / 2 * i);
                for (int a = 0; a < kill_objs.Length; a++)//做个多物体并行动画
                    kill_objs[a].transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, h);
                yield return new WaitForSeconds(0.01f);
            }
            Destroy(mGoose.gameObject);

        }

        yield return new WaitForSeconds(3);
        // Stored so the next TInit flips to the other question type.
        LearnUpDownCtl.gInstanse.flevelCtrl = play_type;
        LearnUpDownCtl.gInstanse.callbackFinishGuanka1();
        // Alpha steps 1, 0.95 … about 0.05 over 20 steps; it is never set to zero here.
        for (float i = 1; i > 0; i -= 0.05f)
        {
            mBg.color = new Color(1, 1, 1, i);
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Flips each button's enabled state, waits 3 s and flips it back, so it restores whatever
    /// state the buttons had before.
    /// </summary>
    IEnumerator BtnsEnable(params Button[] btns)
    {
        for (int a = 0; a < btns.Length; a++)
        {
            btns[a].enabled = !btns[a].enabled;
        }

        yield return new WaitForSeconds(3);

        for (int a = 0; a < btns.Length; a++)
        {
            btns[a].enabled = !btns[a].enabled;
        }
    }

    /// <summary>
    /// Clones the star effect under the goose button on first use, toggles the selection, and plays
    /// stars and the posright sound only when the goose is the wanted answer (type 1). CheckOver
    /// must come after the toggle because it reads the flags.
    /// </summary>
    void OnClickGoose()
    {

        if (effectGoose == null)
        {
            effectGoose = Instantiate(effect.gameObject);
            effectGoose.transform.SetParent(gooseBtn.transform);
            effectGoose.transform.localPosition = Vector3.zero;
            effectGoose.transform.localScale = Vector3.one;
        }

        var particle = effectGoose.GetComponent<ParticleSystem>();

        mSelectGoose = !mSelectGoose;

        if (mSelectGoose)
        {
            mSoundMgr.PlayShort("learnupdown_sound", "click", 1);

            if (play_type == 1)
            {
                if (!particle.isPlaying)
                    particle.Play();

                mSoundMgr.PlayShort("learnupdown_sound", "posright", 1);
            }

            aniGooseFlag = true;
            mGoose.AnimationState.SetAnimation(0, "Succeed", true);
        }
        else
        {
            // Deselecting stops the stars, including child particle systems.
            if (particle.isPlaying)
                particle.Stop(true);
        }
        CheckOver();

        Global.instance.PlayBtnClickAnimation(mGoose.transform);
    }

    /// <summary>
    /// Mirror of OnClickGoose; here stars and posright play only when the butterfly is wanted (type
    /// 0).
    /// </summary>
    void OnClickButterfly()
    {
        if (effectButterfly == null)
        {
            effectButterfly = Instantiate(effect.gameObject);
            effectButterfly.transform.SetParent(butterFlyBtn.transform);
            effectButterfly.transform.localPosition = Vector3.zero;
            effectButterfly.transform.localScale = Vector3.one;
        }
        var particle = effectButterfly.GetComponent<ParticleSystem>();

        mSelectButterfly = !mSelectButterfly;

        if (mSelectButterfly)
        {
            mSoundMgr.PlayShort("learnupdown_sound", "click", 1);

            mButterfly.AnimationState.SetAnimation(0, "Succeed", true);
            aniButterFlyFlag = true;

            if (play_type == 0)
            {
                if (!particle.isPlaying)
                    particle.Play();
                mSoundMgr.PlayShort("learnupdown_sound", "posright", 1);
            }

        }
        else
        {
            if (particle.isPlaying)
                particle.Stop(true);
        }

        CheckOver();

        Global.instance.PlayBtnClickAnimation(mButterfly.transform);
    }

    /// <summary>
    /// When free, sets a random non-looping idle clip (Random.Range(0, 1000) % 3 picks one of
    /// three), then waits 2 s twice, giving a new clip every 4 s; while flagged it only polls every
    /// 2 s. One WaitForSeconds instance is reused for every wait.
    /// </summary>
    IEnumerator PlayGooseIdle()
    {

        string[] animation_names = new string[] { "Idle", "Idle_random1", "Idle_random2" };

        WaitForSeconds wf = new WaitForSeconds(2);
        while (true)
        {
            if (!aniGooseFlag)
            {
                mGoose.AnimationState.SetAnimation(0, animation_names[Random.Range(0, 1000) % animation_names.Length], false);
                yield return wf;
            }

            yield return wf;
        }
    }

    /// <summary>
    /// Same loop as the goose's, except the chosen idle clip loops.
    /// </summary>
    IEnumerator PlayButterflyIdle()
    {

        string[] animation_names = new string[] { "Idle", "Idle_random1", "Idle_random2" };

        WaitForSeconds wf = new WaitForSeconds(2);
        while (true)
        {
            if (!aniButterFlyFlag)
            {
                mButterfly.AnimationState.SetAnimation(0, animation_names[Random.Range(0, 1000) % animation_names.Length], true);
                yield return wf;
            }

            yield return wf;
        }
    }
}

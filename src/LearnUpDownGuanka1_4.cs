/*
 * Runs one up/down round in which two Spine animals pop in, one placed high ("birdie") and one low
 * ("Hedgehog"), a spoken prompt asks for the upper or the lower one, and the child taps. Init
 * starts TInit, which picks the prompt type, spawns both animals with idle loops and puts
 * transparent tap buttons on them. Each tap toggles a selection flag and calls CheckOver, which
 * compares the flags with play_type. A match runs TCheckOver, which removes the animals, hands
 * control back to LearnUpDownCtl and fades the background; anything else runs PlayDefeated, which
 * clears the selections. The two ani flags are shared with the idle coroutines so a Succeed
 * animation is not overwritten.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LearnUpDownGuanka1_4 : MonoBehaviour
{
    /// <summary>
    /// Counts failed checks and is never reset, so PlayDefeated can replay the spoken hint on every
    /// third failure.
    /// </summary>
    private int numberClick { get; set; }

    private SoundManager mSoundMgr { get; set; }
    private GameObject effect { get; set; }
    private GameObject effectGoose { get; set; }
    private GameObject effectButterfly { get; set; }

    /// <summary>
    /// Despite the field names, mButterfly holds the "birdie" prefab placed high on screen and
    /// mGoose the "Hedgehog" prefab placed low.
    /// </summary>
    private SkeletonGraphic mGoose;
    private SkeletonGraphic mButterfly;

    private Button gooseBtn { get; set; }
    private Button butterFlyBtn { get; set; }

    public RawImage mBg { get; set; }
    private Image btn { get; set; }

    /// <summary>
    /// Selection toggles set by the tap handlers; a round succeeds only when exactly the correct
    /// one of the two is true.
    /// </summary>
    private bool mSelectGoose = false;
    private bool mSelectButterfly = false;

    /// <summary>
    /// While true, the matching idle coroutine stops choosing new idle animations, so Succeed keeps
    /// playing.
    /// </summary>
    private bool aniGooseFlag { get; set; }
    private bool aniButterFlyFlag { get; set; }

    /// <summary>
    /// 0 means the upper animal (mButterfly) is the answer, 1 means the lower animal (mGoose) is.
    /// </summary>
    private int play_type = 0;


    public void Init()
    {
        // The background is created only once, so calling Init again reuses it.
        if (mBg == null)
        {
            mBg = UguiMaker.newRawImage("mBg", transform, "learnupdown_texture", "bg5", false);
        }
        // TInit is started by its string name, so StopCoroutine("TInit") can find it.
        StartCoroutine("TInit");
    }

    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);

        // Casting Ticks to int can give a negative upper bound, so the result may be negative; the
        // next line folds it back to 0 or 1.
        play_type = UnityEngine.Random.Range(0, (int)System.DateTime.Now.Ticks) % 2;
        play_type = play_type < 0 ? -play_type : play_type;
        // When flevelCtrl holds the previous round's type (TCheckOver stores it), the other type
        // is chosen, so a previous 0 gives 1 and a previous 1 gives 0; -1 keeps the random pick.
        play_type = LearnUpDownCtl.gInstanse.flevelCtrl == -1 ? play_type : (LearnUpDownCtl.gInstanse.flevelCtrl == 0 ? 1 : 0);

        if (mSoundMgr == null)
        {
            mSoundMgr = gameObject.AddComponent<SoundManager>();
        }

        yield return new WaitForSeconds(0.8f);
        if (play_type == 0)
        {
            // Prompt type 0 asks which animal is up.
            mSoundMgr.PlayTipList(new List<string> { "learnupdown_sound", "learnupdown_sound" }, new List<string> { "whichGroupPictures" + ApkInfo.GetTipsLastName(), "whoisup" + ApkInfo.GetTipsLastName() }, true);

        }
        else
        {
            mSoundMgr.PlayTipList(new List<string> { "learnupdown_sound", "learnupdown_sound" }, new List<string> { "whichGroupPictures" + ApkInfo.GetTipsLastName(), "downIs" + ApkInfo.GetTipsLastName() }, true);

        }
        // Clear the animation locks and selections so a repeated round starts with idle loops and
        // nothing selected.
        aniButterFlyFlag = false;
        aniGooseFlag = false;

        mSelectGoose = false;
        mSelectButterfly = false;

        mButterfly = ResManager.GetPrefab("learnupdown_prefab", "birdie").GetComponent<SkeletonGraphic>();
        // Random.Range with ints excludes the max, so x lands in -236..-177 and y in 150..209,
        // well above the Hedgehog.
        UguiMaker.InitGameObj(mButterfly.gameObject, transform, "birdie", new Vector3(-226 + UnityEngine.Random.Range(-10, 50), 160 + UnityEngine.Random.Range(-10, 50), 0), Vector3.one);
        StartCoroutine(PlayButterflyIdle());

        mSoundMgr.PlayOnly("learnupdown_sound", "animalEnter1", 1.0f);
        // i takes 13 values, 0 to 0.96, and sin eases the scale out from 0 to about 0.9995, which
        // is why the scale is forced to exactly one afterwards.
        for (float i = 0; i < 1; i += 0.08f)
        {
            float scale = Mathf.Sin(Mathf.PI * 0.5f * i);
            mButterfly.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, scale);
            yield return new WaitForSeconds(0.01f);
        }
        mButterfly.transform.localScale = Vector3.one;

        mGoose = ResManager.GetPrefab("learnupdown_prefab", "Hedgehog").GetComponent<SkeletonGraphic>();
        // Placed around y = -106, below the birdie, which is what makes it the lower answer.
        UguiMaker.InitGameObj(mGoose.gameObject, transform, "Hedgehog", new Vector3(47 + UnityEngine.Random.Range(-20, 20), -106 + UnityEngine.Random.Range(-20, 10), 0), Vector3.one);
        StartCoroutine(PlayGooseIdle());

        mSoundMgr.PlayOnly("learnupdown_sound", "animalEnter1", 1.0f);
        for (float i = 0; i < 1; i += 0.08f)
        {
            float scale = Mathf.Sin(Mathf.PI * 0.5f * i);
            mGoose.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, scale);
            yield return new WaitForSeconds(0.01f);
        }
        mGoose.transform.localScale = Vector3.one;

        yield return new WaitForSeconds(1.0f);

        if (effect == null)
        {
            // The star effect is loaded once and later cloned under each tap button when first
            // clicked.
            effect = ResManager.GetPrefab("effect_star0", "effect_star4");
            UguiMaker.InitGameObj(effect.gameObject, transform, "effect_star0", Vector3.zero, Vector3.one);
            effect.transform.localScale = Vector3.one;
        }

        if (btn == null)
        {
            // A transparent 1280x800 image kept as the last sibling, so once activated it lies
            // over the animals while a result plays out.
            btn = UguiMaker.newImage("mask", transform, "public", "white", true, LoadResourcesEnum.Ab);
            btn.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 800);
            btn.color = new Color(0, 0, 0, 0);
        }
        btn.gameObject.SetActive(false);
        btn.transform.SetAsLastSibling();

        // The tap buttons are created only on the first run and are children of the animals, so
        // they move and scale with them.
        if (gooseBtn == null)
        {
            gooseBtn = UguiMaker.newButton("btn", mGoose.transform, "public", "white", LoadResourcesEnum.Ab);
            {
                var temp_l = gooseBtn.onClick as UnityEngine.Events.UnityEvent;
                temp_l.AddListener(OnClickGoose);
            }
            butterFlyBtn = UguiMaker.newButton("btn", mButterfly.transform, "public", "white", LoadResourcesEnum.Ab);
            {
                var temp_l = butterFlyBtn.onClick as UnityEngine.Events.UnityEvent;
                temp_l.AddListener(OnClickButterfly);
            }
            // Zero alpha keeps the hit areas invisible; the sizes and offsets fit each button over
            // its animal's body.
            gooseBtn.image.color = new Color(1, 1, 1, 0);
            butterFlyBtn.image.color = new Color(1, 1, 1, 0);
            gooseBtn.image.rectTransform.sizeDelta = new Vector2(217, 182);
            butterFlyBtn.image.rectTransform.sizeDelta = new Vector2(143, 146);
            gooseBtn.image.rectTransform.anchoredPosition = new Vector2(22, 117);
            butterFlyBtn.image.rectTransform.anchoredPosition = new Vector2(-4, 73);
        }
    }

    public void CheckOver()
    {
        // Shown after every tap, so the first tap decides the outcome; only PlayDefeated hides it
        // again.
        btn.gameObject.SetActive(true);
        if (play_type == 0)
        {
            if (!mSelectGoose && mSelectButterfly)
            {
                // Range(100,1000) % 5 picks a praise clip suffix from 0 to 4.
                mSoundMgr.PlayShort("aa_good_sound", "goodsound" + (UnityEngine.Random.Range(100, 1000) % 5).ToString() + ApkInfo.GetTipsLastName(), 1.0f);
                StartCoroutine("TCheckOver");
                GlobalParam.AddQuesCorrect();
            }
            else
            {
                StartCoroutine(CheckUpFail());
                GlobalParam.AddQuesError();
            }
        }
        else
        {
            // For type 1 the lower animal must be the only one selected.
            if (!mSelectButterfly && mSelectGoose)
            {
                mSoundMgr.PlayShort("aa_good_sound", "goodsound" + (UnityEngine.Random.Range(100, 1000) % 5).ToString() + ApkInfo.GetTipsLastName(), 1.0f);
                StartCoroutine("TCheckOver");
                GlobalParam.AddQuesCorrect();
            }
            else
            {
                StartCoroutine(CheckDownFail());
                GlobalParam.AddQuesError();
            }
        }
    }

    IEnumerator CheckUpFail()
    {
        // Both failure paths share the same defeat behaviour.
        StartCoroutine(PlayDefeated());
        yield return null;
    }

    IEnumerator CheckDownFail()
    {
        StartCoroutine(PlayDefeated());
        yield return null;
    }

    IEnumerator PlayDefeated()
    {
        ++numberClick;
        btn.gameObject.SetActive(true);
        aniButterFlyFlag = true;
        aniGooseFlag = true;
        // The hint plays on the 1st, 4th, 7th failure and so on.
        if (numberClick % 3 == 1)
        {
            mSoundMgr.PlayShort("learnupdown_sound", "highIsUpLowIsDown" + ApkInfo.GetTipsLastName());
        }
        // Defeated is not looped; since both ani flags end false, the idle coroutines resume
        // picking idle animations at their next tick.
        mButterfly.AnimationState.SetAnimation(0, "Defeated", false);
        mGoose.AnimationState.SetAnimation(0, "Defeated", false);
        aniButterFlyFlag = false;
        aniGooseFlag = false;

        // Selections are cleared so the next attempt starts fresh, and the mask is lifted after 2
        // seconds to allow it.
        mSelectButterfly = false;
        mSelectGoose = false;

        yield return new WaitForSeconds(2);
        btn.gameObject.SetActive(false);
    }

    IEnumerator TCheckOver()
    {
        // The wrong animal leaves first and the correct one afterwards.
        if (play_type == 0)
        {
            Transform[] kill_objs = new Transform[] { mGoose.transform };
            mSoundMgr.PlayOnly("learnupdown_sound", "leave");
            for (float i = 0; i < 1; i += 0.08f)
            {
                // Phase-shifted sine runs the scale from 1 at i = 0 down to about 0.06 at i = 0.96
                // before the object is destroyed.
                float scale = Mathf.Sin(Mathf.PI * 0.5f + Mathf.PI * 0.5f * i);
                for (int k = 0; k < kill_objs.Length; k++)
                {
                    kill_objs[k].transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, scale);
                }
                yield return new WaitForSeconds(0.01f);
            }
            Destroy(mGoose.gameObject);

            yield return new WaitForSeconds(1.0f);

            mSoundMgr.PlayOnly("learnupdown_sound", "leave");
            for (float i = 0; i < 1; i += 0.08f)
            {
                float scale = Mathf.Sin(Mathf.PI * 0.5f + Mathf.PI * 0.5f * i);
                mButterfly.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, scale);
                yield return new WaitForSeconds(0.01f);
            }
            Destroy(mButterfly.gameObject);
        }
        else
        {
            mSoundMgr.PlayOnly("learnupdown_sound", "leave");
            for (float i = 0; i < 1; i += 0.08f)
            {
                float scale = Mathf.Sin(Mathf.PI * 0.5f + Mathf.PI * 0.5f * i);
                mButterfly.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, scale);
                yield return new WaitForSeconds(0.01f);
            }
            Destroy(mButterfly.gameObject);

            yield return new WaitForSeconds(3.0f);

            mSoundMgr.PlayOnly("learnupdown_sound", "leave");
            Transform[] kill_objs = new Transform[] { mGoose.transform };
            for (float i = 0; i < 1; i += 0.08f)
            {
                float scale = Mathf.Sin(Mathf.PI * 0.5f + Mathf.PI * 0.5f * i);
                for (int k = 0; k < kill_objs.Length; k++)
                {
                    kill_objs[k].transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, scale);
                }
                yield return new WaitForSeconds(0.01f);
            }
            Destroy(mGoose.gameObject);
        }

        yield return new WaitForSeconds(3.0f);

        // Storing the played type makes the next TInit pick the other type.
        LearnUpDownCtl.gInstanse.flevelCtrl = play_type;
        LearnUpDownCtl.gInstanse.callbackFinishGuanka1();

        // Alpha steps down by 0.05 from 1; the loop stops once i reaches 0 or below, so the last
        // alpha set is small but not exactly zero.
        for (float i = 1; i > 0; i -= 0.05f)
        {
            mBg.color = new Color(1, 1, 1, i);
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// 全部btn取反
    /// </summary>
    /// <returns></returns>
    IEnumerator BtnsEnable(params Button[] btns)
    {
        // Each button is inverted rather than set, so a button disabled on entry becomes enabled
        // for 3 seconds; the second loop restores each original state.
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].enabled = !btns[i].enabled;
        }
        yield return new WaitForSeconds(3.0f);
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].enabled = !btns[i].enabled;
        }


    }

    private void OnClickGoose()
    {
        if (effectGoose == null)
        {
            // The effect clone is made on the first tap and kept for later taps.
            effectGoose = Instantiate(effect.gameObject) as GameObject;
            effectGoose.transform.SetParent(gooseBtn.transform);
            effectGoose.transform.localPosition = Vector3.zero;
            effectGoose.transform.localScale = Vector3.one;
        }

        var mEffectParticle = effectGoose.GetComponent<ParticleSystem>();

        // A second tap on the same animal deselects it and stops its particles.
        mSelectGoose = !mSelectGoose;

        if (mSelectGoose)
        {
            mSoundMgr.PlayShort("learnupdown_sound", "click");
            // Sparkles and the right-position sound play only when the lower animal is the answer.
            if (play_type == 1)
            {
                if (!mEffectParticle.isPlaying)
                {
                    mEffectParticle.Play();
                }
                mSoundMgr.PlayShort("learnupdown_sound", "posright");
            }
            // The lock is not cleared on deselect, so Succeed stays until PlayDefeated resets it.
            aniGooseFlag = true;
            mGoose.AnimationState.SetAnimation(0, "Succeed", true);
        }
        else
        {
            if (mEffectParticle.isPlaying)
            {
                mEffectParticle.Stop(true);
            }
        }

        // Checked on every tap, selecting or deselecting, before the click animation plays.
        CheckOver();
        Global.instance.PlayBtnClickAnimation(mGoose.transform);
    }

    private void OnClickButterfly()
    {
        if (effectButterfly == null)
        {
            effectButterfly = Instantiate(effect.gameObject) as GameObject;
            effectButterfly.transform.SetParent(butterFlyBtn.transform);
            effectButterfly.transform.localPosition = Vector3.zero;
            effectButterfly.transform.localScale = Vector3.one;
        }

        var mEffectParticle = effectButterfly.GetComponent<ParticleSystem>();

        mSelectButterfly = !mSelectButterfly;

        if (mSelectButterfly)
        {
            mSoundMgr.PlayShort("learnupdown_sound", "click");
            mButterfly.AnimationState.SetAnimation(0, "Succeed", true);
            aniButterFlyFlag = true;
            // Type 0 makes the upper animal correct, so it gets the yes clip, sparkles and the
            // right-position sound; type 1 gets the no clip.
            if (play_type == 0)
            {
                mSoundMgr.PlayOnly("aa_animal_effect_sound", "燕子yes");
                if (!mEffectParticle.isPlaying)
                {
                    mEffectParticle.Play();
                }

                mSoundMgr.PlayShort("learnupdown_sound", "posright");
            }
            else
            {
                mSoundMgr.PlayOnly("aa_animal_effect_sound", "燕子no");
            }
        }
        else
        {
            if (mEffectParticle.isPlaying)
            {
                mEffectParticle.Stop(true);
            }
        }



        // Like the other handler, every tap is judged immediately.
        CheckOver();
        Global.instance.PlayBtnClickAnimation(mButterfly.transform);
    }

    #region ani play

    /// <summary>
    /// 循环播放鹅动画
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayGooseIdle()
    {
        // Each pass with the flag clear plays one random, non-looping idle and waits 2 seconds,
        // then waits 2 more, so a new idle starts every 4 seconds; with the flag set it only polls
        // every 2 seconds.
        string[] animation_names = { "Idle", "Idle_random1", "Idle_random2" };
        WaitForSeconds wf = new WaitForSeconds(2);
        while (true)
        {
            if (!aniGooseFlag)
            {
                // Range(0,1000) % 3 picks index 0, 1 or 2.
                mGoose.AnimationState.SetAnimation(0, animation_names[UnityEngine.Random.Range(0, 1000) % 3], false);
                yield return wf;
            }

            yield return wf;
        }
    }

    IEnumerator PlayButterflyIdle()
    {
        string[] animation_names = { "Idle", "Idle_random1", "Idle_random2" };
        WaitForSeconds wf = new WaitForSeconds(2);
        while (true)
        {
            if (!aniButterFlyFlag)
            {
                // Unlike the Hedgehog, the birdie's idle animations are looped.
                mButterfly.AnimationState.SetAnimation(0, animation_names[UnityEngine.Random.Range(0, 1000) % 3], true);
                yield return wf;
            }

            yield return wf;
        }
    }

    #endregion ani play
}

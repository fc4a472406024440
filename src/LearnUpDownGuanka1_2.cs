/*
 * Runs one round of an up/down picture question, in which a cat is placed high on the screen and a
 * dog low, and the child taps the animal the spoken prompt asks for. Init creates the background
 * and starts TInit, which picks the question type, plays the prompt, pops both animals in, and
 * builds the invisible tap buttons and a full-screen blocking mask. Each tap toggles that animal's
 * selection and calls CheckOver. A wrong state plays the defeat reaction and clears the
 * selections, while a right one runs TCheckOver, which removes both animals, stores the type in
 * LearnUpDownCtl and reports the round finished.
 */
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏第一关
/// </summary>
public class LearnUpDownGuanka1_2 : MonoBehaviour
{
    /// <summary>
    /// Created from the prefab when missing and destroyed when the round is won; Unity's null check
    /// on a destroyed object makes TInit fetch a fresh one next round.
    /// </summary>
    private SkeletonGraphic mCat;
    private SkeletonGraphic mDog;
    /// <summary>
    /// 小狗高亮
    /// </summary>
    private bool mSelectDog = false;
    /// <summary>
    /// 小猫高亮
    /// </summary>
    private bool mSelectCat = false;

    private bool mSelectFish = false;

    /// <summary>
    /// 0 when the cat, placed above, is the right answer; 1 when the dog, placed below, is.
    /// </summary>
    private int play_type;   //类型


    /// <summary>
    /// Counts failed answers; PlayDefeated uses it to repeat the spoken hint on failures 1, 4, 7
    /// and so on.
    /// </summary>
    private int numberClick { get; set; }
    /// <summary>
    /// Star particle template kept under this object; OnClickDog and OnClickCat each clone it once
    /// into their button.
    /// </summary>
    private GameObject effect { get; set; }
    private GameObject effectCat { get; set; }
    private GameObject effectDog { get; set; }
    private Button catBtn { get; set; }
    private Button dogBtn { get; set; }
    /// <summary>
    /// Faded out at the end of TCheckOver.
    /// </summary>
    public RawImage mBg { get; set; }
    /// <summary>
    /// 防点击图片
    /// </summary>
    private Image btn { get; set; }

    /// <summary>
    /// 第一次不播放小狗idle
    /// </summary>
    private bool isFirst = true;
    /// <summary>
    /// 小狗正在播放
    /// </summary>
    private bool aniDogFlag { get; set; }
    /// <summary>
    /// 小猫正在播放
    /// </summary>
    private bool aniCatFlag { get; set; }
    /// <summary>
    /// Added to this GameObject on the first TInit and reused afterwards.
    /// </summary>
    private SoundManager mSoundMgr { get; set; }


    public void Init()
    {
        if (mBg == null)
        {
            mBg = UguiMaker.newRawImage("mBg", transform, "learnupdown_texture", "bg1", false);
        }

        StartCoroutine("TInit");
    }
    /// <summary>
    /// Sets up one round; the waits space out the prompt, the cat's entrance, the dog's entrance
    /// and the point where taps become possible.
    /// </summary>
    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);

        // The modulo of a negative value is negative, so the next line takes the absolute value to
        // keep the type at 0 or 1.
        play_type = UnityEngine.Random.Range(0, (int)System.DateTime.Now.Ticks) % 2;
        play_type = (play_type < 0 ? -play_type : play_type);

        // A flevelCtrl of -1 keeps the random pick; a stored 0 gives 1 and any other stored value
        // gives 0. Because TCheckOver stores play_type there, consecutive solved rounds alternate
        // between cat and dog.
        play_type = LearnUpDownCtl.gInstanse.flevelCtrl == -1 ? play_type : LearnUpDownCtl.gInstanse.flevelCtrl == 0 ? 1 : 0;

        if (mSoundMgr == null)
        {
            mSoundMgr = gameObject.AddComponent<SoundManager>();
        }
        //播放声音Tips
        if (play_type == 0)
        {
            // Both branches queue the same opening tip; only the second clip depends on the
            // question type.
            mSoundMgr.PlayTipList(new List<string> { "learnupdown_sound", "learnupdown_sound" }, new List<string> { "whichGroupPictures" + ApkInfo.GetTipsLastName(), "whoisup" + ApkInfo.GetTipsLastName() }, true);
        }
        else
        {
            mSoundMgr.PlayTipList(new List<string> { "learnupdown_sound", "learnupdown_sound" }, new List<string> { "whichGroupPictures" + ApkInfo.GetTipsLastName(), "downIs" + ApkInfo.GetTipsLastName() }, true);
        }


        yield return new WaitForSeconds(0.8f);

        // Clears the previous round's selections and animation flags before the animals reappear.
        mSelectDog = false;
        mSelectCat = false;
        mSelectFish = false;
        aniCatFlag = false;
        aniDogFlag = false;

        //初始化节点
        if (mCat == null)
        {
            mCat = ResManager.GetPrefab("learnupdown_prefab", "Cat").GetComponent<SkeletonGraphic>();
        }
        mCat.AnimationState.SetAnimation(0, "Idle", false);
        // The cat lands at x -107 to -98 and y about 22 to 121, while the dog below gets y -383 to
        // -284, so the cat is always the upper animal.
        UguiMaker.InitGameObj(mCat.gameObject, transform, "mCat", new Vector3(-117 + UnityEngine.Random.Range(10, 20), 71.81f + UnityEngine.Random.Range(-50, 50), 0), Vector3.one);
        mSoundMgr.PlayOnly("learnupdown_sound", "animalEnter1", 1.0f);
        // Pop-in: i steps 0, 0.08, … 0.96 (13 steps, 10 ms apart) and sin(πi/2) eases the scale
        // from 0 toward 1, e.g. i = 0.5 gives about 0.71; the line after the loop snaps it to
        // exactly 1.
        for (float i = 0; i < 1; i += 0.08f)
        {
            float temp = Mathf.Sin(Mathf.PI * i / 2);
            mCat.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, temp);
            yield return new WaitForSeconds(0.01f);
        }
        mCat.transform.localScale = Vector3.one;


        // isFirst keeps each idle loop from starting more than once per component; the loops read
        // mCat and mDog on every tick, so they drive replacement animals too.
        if (isFirst)
        {
            StartCoroutine(PlayCatIdle());
        }

        //初始化节点
        if (mDog == null)
        {
            mDog = ResManager.GetPrefab("learnupdown_prefab", "Dog").GetComponent<SkeletonGraphic>();
        }
        UguiMaker.InitGameObj(mDog.gameObject, transform, "Dog", new Vector3(304 + UnityEngine.Random.Range(-50, 50), -333 + UnityEngine.Random.Range(-50, 50), 0), Vector3.one);
        mDog.AnimationState.SetAnimation(0, "Idle", false);

        if (isFirst)
        {
            StartCoroutine(PlayDogIdle());
            isFirst = false;
        }
        
        mSoundMgr.PlayOnly("learnupdown_sound", "animalEnter1", 1.0f);
        for (float i = 0; i < 1.0f; i += 0.08f)
        {
            float temp = Mathf.Sin(Mathf.PI * i / 2);
            mDog.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, temp);
            yield return new WaitForSeconds(0.01f);
        }
        mDog.transform.localScale = Vector3.one;


        yield return new WaitForSeconds(1.0f);

        //启用按钮
        if (effect == null)
        {
            effect = ResManager.GetPrefab("effect_star0", "effect_star4");
            UguiMaker.InitGameObj(effect.gameObject, this.transform, "effect_star0", Vector3.zero, Vector3.one);
            effect.transform.localScale = Vector3.one;
        }

        if (btn == null)
        {
            // Transparent 1280×800 image kept as the last sibling; while active it covers the
            // animals and swallows taps during feedback.
            btn = UguiMaker.newImage("mask", transform, "public", "white", true, LoadResourcesEnum.Ab);
            btn.transform.SetAsLastSibling();
            btn.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 800);
            btn.color = new Color(0, 0, 0, 0);
        }
        btn.transform.SetAsLastSibling();
        // The mask starts hidden so the first taps reach the animal buttons.
        btn.gameObject.SetActive(false);

        // Both buttons are created together and parented to the animals, so they vanish when the
        // animals are destroyed and are rebuilt here in the next round.
        if (catBtn == null)
        {

            dogBtn = UguiMaker.newButton("btn", mDog.transform, "public", "white");
            dogBtn.onClick.AddListener(OnClickDog);

            catBtn = UguiMaker.newButton("btn", mCat.transform, "public", "white");
            catBtn.onClick.AddListener(OnClickCat);

            //按钮隐藏
            dogBtn.image.color = new Color(1, 1, 1, 0);
            // Fully transparent hit areas, sized and offset by hand to cover each animal's body.
            catBtn.image.color = new Color(1, 1, 1, 0);
            dogBtn.image.rectTransform.sizeDelta = new Vector2(172, 221);
            catBtn.image.rectTransform.sizeDelta = new Vector2(308, 245);
            dogBtn.image.rectTransform.anchoredPosition = new Vector2(-26, 141);
            catBtn.image.rectTransform.anchoredPosition = new Vector2(13, 115);

        }




        yield return new WaitForSeconds(1.0f);
        yield break;
    }
    /// <summary>
    /// Runs after every tap, so selecting the wrong animal first is scored as an error at once. The
    /// mask is shown before judging; on success it stays up until the round ends, and on failure
    /// PlayDefeated hides it after 2 seconds.
    /// </summary>
    public void CheckOver()
    {
        btn.gameObject.SetActive(true);
        //检查是否完成
        if (play_type == 0)
        {
            // Type 0 is correct only with the cat selected and the dog not; type 1 mirrors this.
            // Random.Range(100, 1000) % 5 picks one of five praise clips.
            if (mSelectCat == true && mSelectDog == false)
            {
                StartCoroutine("TCheckOver");
                mSoundMgr.PlayOnly("aa_animal_effect_sound", "熊猫yes", 1.0f);
                mSoundMgr.PlayShort("aa_good_sound", "goodsound" + UnityEngine.Random.Range(100, 1000) % 5 + ApkInfo.GetTipsLastName(), 1.0f);
                GlobalParam.AddQuesCorrect();
            }
            else
            {
                mSoundMgr.PlayOnly("aa_animal_effect_sound", "熊猫no", 1.0f);
                StartCoroutine(CheckUpFail());
                GlobalParam.AddQuesError();
            }
        }
        else
        {
            if (mSelectCat == false && mSelectDog == true)
            {
                mSoundMgr.PlayOnly("aa_animal_effect_sound", "熊yes", 1.0f);
                mSoundMgr.PlayShort("aa_good_sound", "goodsound" + UnityEngine.Random.Range(100, 1000) % 5 + ApkInfo.GetTipsLastName(), 1.0f);
                StartCoroutine("TCheckOver");
                GlobalParam.AddQuesCorrect();
            }
            else
            {
                mSoundMgr.PlayOnly("aa_animal_effect_sound", "熊no", 1.0f);
                StartCoroutine(CheckDownFail());
                GlobalParam.AddQuesError();
            }
        }

    }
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
    /// Plays the defeat animation on both animals and clears both selections so the child starts
    /// over. numberClick % 3 == 1 holds for failures 1, 4, 7…, so the hint is spoken every third
    /// failure.
    /// </summary>
    IEnumerator PlayDefeated()
    {
        numberClick++;
        btn.gameObject.SetActive(true);
        aniDogFlag = true;
        aniCatFlag = true;
        if (numberClick % 3 == 1)
        {
            mSoundMgr.PlayShort("learnupdown_sound", "highIsUpLowIsDown" + ApkInfo.GetTipsLastName());
        }
        mCat.AnimationState.SetAnimation(0, "Defeated", false);
        mDog.AnimationState.SetAnimation(0, "Defeated", false);
        // Both flags end false in the same frame, so the idle loops may replace the Defeated
        // animation on their next tick.
        aniDogFlag = false;
        aniCatFlag = false;
        mSelectCat = false;
        mSelectDog = false;
        yield return new WaitForSeconds(2.0f);
        btn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shrinks and destroys the animal that is not the answer first, then, after 3 seconds, the one
    /// that is.
    /// </summary>
    IEnumerator TCheckOver()
    {
        if (play_type == 0)
        {
            Transform[] kill_objs = new Transform[] { mDog.transform };

            //做一个小动物的离开动作
            mSoundMgr.PlayOnly("learnupdown_sound", "leave", 1.0f);
            // sin(π/2 + πi/2) runs from 1 down to about 0.06 at i = 0.96, so the animal shrinks
            // over 13 steps before Destroy removes it.
            for (float i = 0; i < 1; i += 0.08f)
            {
                float temp = Mathf.Sin(Mathf.PI / 2 + Mathf.PI / 2 * i);
                //进行缩放动作
                for (int j = 0; j < kill_objs.Length; j++)
                {
                    kill_objs[j].transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, temp);
                }
                yield return new WaitForSeconds(0.01f);
            }
            Destroy(mDog.gameObject);
            yield return new WaitForSeconds(3.0f);

            mSoundMgr.PlayOnly("learnupdown_sound", "leave", 1.0f);
            for (float i = 0; i < 1; i += 0.08f)
            {
                float temp = Mathf.Sin(Mathf.PI / 2 + Mathf.PI / 2 * i);
                //进行缩放动作
                mCat.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, temp);
                yield return new WaitForSeconds(0.01f);
            }
            Destroy(mCat.gameObject);
        }
        else
        {
            mSoundMgr.PlayOnly("learnupdown_sound", "leave", 1.0f);
            for (float i = 0; i < 1; i += 0.08f)
            {
                float temp = Mathf.Sin(Mathf.PI / 2 + Mathf.PI / 2 * i);
                //进行缩放动作
                mCat.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, temp);
                yield return new WaitForSeconds(0.01f);
            }
            Destroy(mCat.gameObject);

            yield return new WaitForSeconds(3.0f);

            Transform[] kill_objs = new Transform[] { mDog.transform };

            //做一个小动物的离开动作
            mSoundMgr.PlayOnly("learnupdown_sound", "leave", 1.0f);
            for (float i = 0; i < 1; i += 0.08f)
            {
                float temp = Mathf.Sin(Mathf.PI / 2 + Mathf.PI / 2 * i);
                //进行缩放动作
                for (int j = 0; j < kill_objs.Length; j++)
                {
                    kill_objs[j].transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, temp);
                }
                yield return new WaitForSeconds(0.01f);
            }
            Destroy(mDog.gameObject);
        }

        yield return new WaitForSeconds(1.0f);
        //工作流程
        LearnUpDownCtl.gInstanse.flevelCtrl = play_type;
        LearnUpDownCtl.gInstanse.callbackFinishGuanka1();

        // Fades the background alpha down from 1 in steps of 0.05, about 20 steps 10 ms apart.
        for (float i = 1; i > 0; i -= 0.05f)
        {
            mBg.color = new Color(1, 1, 1, i);
            yield return new WaitForSeconds(0.01f);
        }

        yield break;
    }

    /// <summary>
    /// Flips each button's enabled flag, waits 3 seconds and flips it back, so every button ends in
    /// the state it started in.
    /// </summary>
    IEnumerator BtnsEnable(params Button[] btns)
    {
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

    /// <summary>
    /// Toggles the dog's selection. Selecting plays Succeed and holds it by setting aniDogFlag, and
    /// when the dog is the right answer it also starts the stars and a confirming sound.
    /// Deselecting stops the stars. Either way CheckOver then judges the new state.
    /// </summary>
    void OnClickDog()
    {
        if (effectDog == null)
        {
            // The star clone is made on the first tap and parented to the button, so it goes away
            // with the dog.
            effectDog = Instantiate(effect.gameObject);
            effectDog.transform.SetParent(dogBtn.transform);
            effectDog.transform.localPosition = Vector3.zero;
            effectDog.transform.localScale = Vector3.one;
        }

        ParticleSystem anim = effectDog.GetComponent<ParticleSystem>();


        mSelectDog = !mSelectDog;
        //播放选中和未选中的控制
        if (mSelectDog == true)
        {
            mSoundMgr.PlayShort("learnupdown_sound", "click");
            mDog.AnimationState.SetAnimation(0, "Succeed", false);
            aniDogFlag = true;

            if (play_type == 1)
            {
                if (anim.isPlaying == false)
                {
                    anim.Play();
                }
                mSoundMgr.PlayShort("learnupdown_sound", "posright");
            }

        }
        else
        {
            if (anim.isPlaying == true)
            {
                anim.Stop(true);
            }
        }
        //做一个大小变化动作
        CheckOver();
        Global.instance.PlayBtnClickAnimation(mDog.transform);
    }

    /// <summary>
    /// Same flow as OnClickDog for the cat, with the stars and confirming sound tied to type 0.
    /// </summary>
    void OnClickCat()
    {
        if (effectCat == null)
        {
            effectCat = Instantiate(effect.gameObject);
            effectCat.transform.SetParent(catBtn.transform);
            effectCat.transform.localPosition = Vector3.zero;
            effectCat.transform.localScale = Vector3.one;
        }
        ParticleSystem anim = effectCat.GetComponent<ParticleSystem>();

        mSelectCat = !mSelectCat;
        //播放选中和未选中的控制
        if (mSelectCat == true)
        {
            mSoundMgr.PlayShort("learnupdown_sound", "click");
            if (play_type == 0)
            {
                if (anim.isPlaying == false)
                {
                    anim.Play();
                }
                mSoundMgr.PlayShort("learnupdown_sound", "posright");
            }
            mCat.AnimationState.SetAnimation(0, "Succeed", false);
            aniCatFlag = true;
        }
        else
        {
            if (anim.isPlaying == true)
            {
                anim.Stop(true);
            }
            PlayCatIdle();
        }
        CheckOver();
        //做一个大小变化动作
        Global.instance.PlayBtnClickAnimation(mCat.transform);
    }
    /// <summary>
    /// Every pass waits 2 seconds; when aniDogFlag is clear it first picks one of three idle
    /// animations and waits twice, so idle changes come about every 4 seconds.
    /// </summary>
    IEnumerator PlayDogIdle()
    {
        string[] animation_names = new string[] { "Idle", "Idle_random1", "Idle_random2" };
        WaitForSeconds wf = new WaitForSeconds(2);
        while (true)
        {

            if (!aniDogFlag)
            {
                mDog.AnimationState.SetAnimation(0, animation_names[UnityEngine.Random.Range(0, 1000) % 3], false);
                yield return wf;
            }
            yield return wf;
        }

    }

    /// <summary>
    /// Unlike the dog loop, it waits once per pass either way, so a new idle animation can start
    /// every 2 seconds while aniCatFlag is clear.
    /// </summary>
    IEnumerator PlayCatIdle()
    {
        string[] animation_names = new string[] { "Idle", "Idle_random1", "Idle_random2" };
        WaitForSeconds wf = new WaitForSeconds(2);
        while (true)
        {
            if (!aniCatFlag)
            {
                mCat.AnimationState.SetAnimation(0, animation_names[UnityEngine.Random.Range(0, 1000) % 3], false);
                yield return wf;
            }
            else
            {
                yield return wf;
            }

        }
    }
}

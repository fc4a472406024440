/*
 * Runs one stage of a game about above and below. Three animal prefabs are placed at three fixed
 * heights, a spoken prompt names one of them as the reference, and the player taps the animal
 * above or below it. Init picks the order of the four questions once and starts TInit. TInit
 * spawns the animals, scales them in, plays the prompt through PlayTip and then adds invisible
 * buttons. The click handlers judge a tap from find_type and refer_pos and start TError or
 * TCorrect. TCorrect advances playTimes; after every second correct answer it clears the animals
 * and either calls Init for a fresh set or, at four, reports completion and fades out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Lives as a component on the stage object. All its state is kept between the two animal sets, so
/// Init must not rebuild the question order on its second call.
/// </summary>
public class LearnUpDownGuanka2 : MonoBehaviour {

    /// <summary>
    /// Spine graphic of the top animal; its parent is the prefab root that holds the "btn" child
    /// used by TCorrect.
    /// </summary>
    private SkeletonGraphic mUp;

    private SkeletonGraphic mMiddle;

    private SkeletonGraphic mDown;

    //动物下中上  true  小中大！！！

    public RawImage mBg { get; set; }

    /// <summary>
    /// Holds two entries, one per animal set; true means the prompt asks who is above the
    /// reference, false asks who is below.
    /// </summary>
    private List<bool> mdata_find_type; //共4次，后两次选小中大取反

    /// <summary>
    /// Integer division maps playTimes 0 and 1 to entry 0, and 2 and 3 to entry 1, so each set asks
    /// one direction twice.
    /// </summary>
    private bool find_type { get { return mdata_find_type[playTimes / 2]; } }

    /// <summary>
    /// Four reference positions, one per question: 0 is the bottom animal, 1 the middle and 2 the
    /// top, matching the names used in PlayTip.
    /// </summary>
    private List<int> m_data_refer_pos;

    /// <summary>
    /// Valid only while playTimes is 0 to 3; TCorrect stops calling it once playTimes reaches 4.
    /// </summary>
    private int refer_pos { get { return m_data_refer_pos[playTimes]; } }

    /// <summary>
    /// Incremented after each wrong-answer animation ends; nothing in the shown code reads it.
    /// </summary>
    private int clickErrorTimes { get; set; }

    /// <summary>
    /// Template star effect, created once; the per-animal effects are copies of it.
    /// </summary>
    private GameObject clickEffect { get; set; }

    /// <summary>
    /// Copy of clickEffect under the middle button. When the animals are destroyed it goes with
    /// them, and Unity's == null check on a destroyed object lets ClickMiddle create a new one.
    /// </summary>
    private GameObject middleEffect { get; set; }

    private GameObject upEffect { get; set; }

    private GameObject downEffect { get; set; }

    private Button upBtn { get; set; }

    private Button middleBtn { get; set; }

    private Button downBtn { get; set; }

    private string NameUpCh { get; set; }

    private string NameMiddleCh { get; set; }

    private string NameLowCh { get; set; }

    private SoundManager mSoundMgr { get; set; }

    /// <summary>
    /// Counts correct answers from 0 to 4 and drives find_type, refer_pos and the flow in TCorrect.
    /// </summary>
    private int playTimes;

    /// <summary>
    /// Called once to start the stage and again by TCorrect after the second correct answer; only
    /// the first call builds the question data, background and sound manager.
    /// </summary>
    public void Init()
    {
        if (mdata_find_type == null)
        {
            // The reference positions chosen below depend on which direction comes first, so this
            // list must be set before them.
            mdata_find_type = Common.BreakRank(new List<bool> { false, true });
            m_data_refer_pos = new List<int>();
            // "Above" questions use references 0 or 1, so some animal is higher; "below" questions
            // use 2 or 1. Example: if entry 0 is false, the list is {2,1} in some order, then
            // {0,1}.
            if (mdata_find_type[0])
            {
                m_data_refer_pos.AddRange(Common.BreakRank(new List<int> { 0, 1 }));
                m_data_refer_pos.AddRange(Common.BreakRank(new List<int> { 2, 1 }));
            }
            else
            {
                m_data_refer_pos.AddRange(Common.BreakRank(new List<int> { 2, 1 }));
                m_data_refer_pos.AddRange(Common.BreakRank(new List<int> { 0, 1 }));
            }

            mBg = UguiMaker.newRawImage("mBg", transform, "learnupdown_texture", "bg3");

            mSoundMgr = gameObject.AddComponent<SoundManager>();
        }
        // Started by name, so the coroutine is found by its method name TInit.
        StartCoroutine("TInit");
    }

    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.2f);

        // Random.Range with ints excludes the maximum, giving 0..999, so the ids fall in 1..4,
        // 5..9 and 10..14; these id bands keep the three animals distinct.
        int idMin = Random.Range(0, 1000) % 4 + 1;

        int idMiddle = Random.Range(0, 1000) % 5 + 5;

        int idMax = Random.Range(0, 1000) % 5 + 10;
      
        yield return new WaitForSeconds(1);

        string NameLow = MDefine.GetAnimalNameByID_EN(idMin);

        string NameMiddle = MDefine.GetAnimalNameByID_EN(idMiddle);

        string NameUp = MDefine.GetAnimalNameByID_EN(idMax);

        NameLowCh = MDefine.GetAnimalNameByID_CH(idMin);

        NameMiddleCh = MDefine.GetAnimalNameByID_CH(idMiddle);

        NameUpCh = MDefine.GetAnimalNameByID_CH(idMax);

        //初始化动态
        List<string> animations = new List<string>(new string[]{"face_idle",
            "face_sayno", "face_sayyes","face_walk"});

        GameObject upGo = ResManager.GetPrefab("aa_animal_person_prefab", NameUp);
        // Each animal has a fixed height (103, -117, -334) and a random x inside its own range.
        UguiMaker.InitGameObj(upGo, this.transform, "mUp", new Vector3(Random.Range(-359, 368), 103, 0), Vector3.one);
        mUp = upGo.transform.Find("spine").GetComponent<SkeletonGraphic>();
        // Starts at zero scale so the entry loop below can grow it.
        upGo.transform.localScale = Vector3.zero;

        GameObject middleGo = ResManager.GetPrefab("aa_animal_person_prefab", NameMiddle);
        mMiddle = middleGo.transform.Find("spine").GetComponent<SkeletonGraphic>();
        UguiMaker.InitGameObj(middleGo, this.transform, "mMiddle", new Vector3(Random.Range(-184, 160), -117, 0), Vector3.one);
        middleGo.transform.localScale = Vector3.zero;

        GameObject downGo = ResManager.GetPrefab("aa_animal_person_prefab", NameLow);
        mDown = downGo.transform.Find("spine").GetComponent<SkeletonGraphic>();
         // Goes through the spine's parent rather than downGo; this is the same object as long as
         // "spine" is a direct child of the prefab root.
         UguiMaker.InitGameObj(mDown.transform.parent.gameObject, this.transform, "mDown", new Vector3(Random.Range(-279, 110), -334, 0), Vector3.one);
        downGo.transform.localScale = Vector3.zero;

        mUp.AnimationState.SetAnimation(0, "face_idle", true);
        mDown.AnimationState.SetAnimation(0, "face_idle", true);
        mMiddle.AnimationState.SetAnimation(0, "face_idle", true);


        // On the second Init the template effect from the first set is kept.
        if (clickEffect == null)
        {
            clickEffect = ResManager.GetPrefab("effect_star0", "effect_star4");
            UguiMaker.InitGameObj(clickEffect.gameObject, transform, "effect_star0");
            clickEffect.transform.localScale = Vector3.one;
        }

        Transform[] animals = new Transform[] {
            upGo.transform,
            middleGo.transform,
            downGo.transform
        };

        // Brings the animals in one after another, top first, each with its own enter sound.
        for (int i = 0; i < animals.Length; i++)
        {
            mSoundMgr.PlayOnly("learnupdown_sound", "animalEnter1");
            // t runs 0, 0.08, … 0.96, so 13 steps. sin(π/2·t) eases out: fast growth at first,
            // slowing near full size.
            for (float t = 0; t < 1;)
            {
                float s = Mathf.Sin(Mathf.PI / 2 * t);
                animals[i].localScale = Vector3.Lerp(Vector3.zero, Vector3.one, s);
                yield return new WaitForSeconds(0.01f);
                t += 0.08f;
            }
            // The loop stops at about 0.998 scale, so the size is snapped to exactly one.
            animals[i].localScale = Vector3.one;
        }
        upGo.transform.localScale = middleGo.transform.localScale = downGo.transform.localScale = Vector3.one;
     

        // The prompt plays before the buttons exist, so taps during the entry and the start of the
        // prompt have nothing to hit.
        PlayTip();

        upBtn = UguiMaker.newButton("btn", upGo.transform, "public", "white");
        upBtn.onClick.AddListener(ClickUp);

        middleBtn = UguiMaker.newButton("btn", middleGo.transform, "public", "white");
        middleBtn.onClick.AddListener(ClickMiddle);

        downBtn = UguiMaker.newButton("btn", downGo.transform, "public", "white");
        downBtn.onClick.AddListener(ClickDown);

        // Buttons are fully transparent; they only give each animal a tap area sized to its body.
        upBtn.image.color = middleBtn.image.color = downBtn.image.color = new Color(1, 1, 1, 0);

        upBtn.image.rectTransform.sizeDelta = new Vector2(126, 161);

        middleBtn.image.rectTransform.sizeDelta = new Vector2(121, 179);

        downBtn.image.rectTransform.sizeDelta = new Vector2(100, 188);

        upBtn.image.rectTransform.anchoredPosition = new Vector2(-6, 8);

        middleBtn.image.rectTransform.anchoredPosition = new Vector2(-9, 0);

        downBtn.image.rectTransform.anchoredPosition = new Vector2(-1, 6);
    }

    /// <summary>
    /// Flips each button's enabled state, waits a second and flips it back, so a button's state
    /// after the call is the same as before.
    /// </summary>
    IEnumerator BtnsEnable(params Button[] btns)
    {
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].enabled = !btns[i].enabled;
        }
        yield return new WaitForSeconds(1);
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].enabled = !btns[i].enabled;
        }
    }

    /// <summary>
    /// Tapping the top animal. Logic here must stay matched with PlayTip's reference numbering.
    /// </summary>
    void ClickUp()
    {
        Debug.Log("find_type=" + find_type);
        mSoundMgr.PlayShort("learnupdown_sound", "click");
        if (upEffect == null)
        {
            upEffect = Instantiate(clickEffect);
            upEffect.transform.SetParent(upBtn.gameObject.transform);
            upEffect.transform.localPosition = Vector3.zero;
            upEffect.transform.localScale = Vector3.one;

        }
        ParticleSystem particle = upEffect.GetComponent<ParticleSystem>();
        // With an "above" question, top is right for references 0 and 1. With a "below" question,
        // refer_pos is never above 2, so a tap on the top animal is always wrong.
        bool isRight = find_type ? (refer_pos < 2) : (refer_pos > 2);

        if (isRight)
        {
            if (!particle.isPlaying)
            {
                // Plays the star burst only if it is not already running, so repeated taps do not
                // restart it.
                particle.Play();
            }

            mSoundMgr.PlayShort("learnupdown_sound", "posright");
            upBtn.enabled = false;
            StartCoroutine(TCorrect(mUp.transform.parent.gameObject));

            mSoundMgr.PlayOnly("aa_animal_effect_sound", NameUpCh + "yes");
        }
        else
        {
            // A wrong tap stops any running burst from an earlier correct tap.
            particle.Stop();
            StartCoroutine(TError(mUp.transform.parent.gameObject));

            mSoundMgr.PlayOnly("aa_animal_effect_sound", NameUpCh + "no");
        }

        // Runs the shared press animation on the spine whether the answer was right or wrong.
        Global.instance.PlayBtnClickAnimation(mUp.transform);
    }

    void ClickMiddle()
    {
        mSoundMgr.PlayShort("learnupdown_sound", "click");
        if (middleEffect == null)
        {
            middleEffect = Instantiate(clickEffect);
            middleEffect.transform.SetParent(middleBtn.gameObject.transform);
            middleEffect.transform.localPosition = Vector3.zero;
            middleEffect.transform.localScale = Vector3.one;
        }
        ParticleSystem particle = middleEffect.GetComponent<ParticleSystem>();
        // Example: above with reference 0 makes the middle animal right. Below with reference 2
        // makes it right. With reference 1 the middle animal is wrong either way.
        bool isRight = find_type ? (refer_pos < 1) : (refer_pos > 1);
        if (isRight)
        {
            if (!particle.isPlaying)
            {
                particle.Play();
            }
            mSoundMgr.PlayShort("learnupdown_sound", "posright");
            upBtn.enabled = false;
            StartCoroutine(TCorrect(mMiddle.transform.parent.gameObject));

            mSoundMgr.PlayOnly("aa_animal_effect_sound", NameMiddleCh + "yes");
        }
        else
        {
            particle.Stop();
            StartCoroutine(TError(mUp.transform.parent.gameObject));

            mSoundMgr.PlayOnly("aa_animal_effect_sound", NameMiddleCh + "no");

        }

        Global.instance.PlayBtnClickAnimation(mMiddle.transform);
    }

    void ClickDown()
    {
        mSoundMgr.PlayShort("learnupdown_sound", "click");
        if (downEffect == null)
        {
            downEffect = Instantiate(clickEffect);
            downEffect.transform.SetParent(downBtn.gameObject.transform);
            downEffect.transform.localPosition = Vector3.zero;
            downEffect.transform.localScale = Vector3.one;
        }
        ParticleSystem particle = downEffect.GetComponent<ParticleSystem>();
        // The bottom animal can only be right for "below": references 1 and 2 both qualify. For
        // "above", refer_pos < 0 never holds.
        bool isRight = find_type ? (refer_pos < 0) : (refer_pos > 0);
        if (isRight)
        {
            if (!particle.isPlaying)
            {
                particle.Play();
            }

            mSoundMgr.PlayShort("learnupdown_sound", "posright");

            upBtn.enabled = false;
            StartCoroutine(TCorrect(mDown.transform.parent.gameObject));

            mSoundMgr.PlayOnly("aa_animal_effect_sound", NameLowCh + "yes");

        }
        else
        {
            particle.Stop();
            StartCoroutine(TError(mDown.transform.parent.gameObject));
            mSoundMgr.PlayOnly("aa_animal_effect_sound", NameLowCh + "no");

        }

        Global.instance.PlayBtnClickAnimation(mDown.transform);
    }

    /// <summary>
    /// Starts either idle or walk once, each with equal chance, on the top animal.
    /// </summary>
    void PlayUpIdle()
    {
        List<string> list = new List<string>(new string[] { "face_idle", "face_walk" });
        mUp.AnimationState.SetAnimation(0, list[Random.Range(0, 1000) % 2], false);
    }

    void PlayMiddleIdle()
    {
        List<string> list = new List<string>(new string[] { "face_idle", "face_walk" });
        mMiddle.AnimationState.SetAnimation(0, list[Random.Range(0, 1000) % 2], false);
    }
    void PlayDownIdle()
    {
        List<string> list = new List<string>(new string[] { "face_idle", "face_walk" });
        mDown.AnimationState.SetAnimation(0, list[Random.Range(0, 1000) % 2], false);
    }

    /// <summary>
    /// Speaks the question for the current find_type and refer_pos. The first list names the sound
    /// group of each clip and the second the clip, paired by index.
    /// </summary>
    void PlayTip()
    {
        if (find_type)
        {
            // The Chinese prompt says the animal name between the two phrase clips. The other
            // language plays two phrase clips, "of_en", then the name.
            if (ApkInfo.IsChinese())
            {
                // refer_pos 0, 1, 2 pick the bottom, middle and top animal's name, the same
                // numbering the click handlers compare against.
                switch (refer_pos)
                {
                    case 0:
                        mSoundMgr.PlayTipList(
                                      new List<string> { "learnupdown_sound", "aa_animal_name", "learnupdown_sound" },
                                      new List<string> { "liveIn"+ApkInfo.GetTipsLastName(), NameLowCh+ApkInfo.GetTipsLastName(), "upIs" + ApkInfo.GetTipsLastName()}, true);
                        break;
                    case 1:
                        mSoundMgr.PlayTipList(
                                      new List<string> { "learnupdown_sound", "aa_animal_name", "learnupdown_sound" },
                                      new List<string> { "liveIn"+ApkInfo.GetTipsLastName(), NameMiddleCh+ApkInfo.GetTipsLastName(), "upIs" + ApkInfo.GetTipsLastName() }, true);
                        break;
                    case 2:
                        mSoundMgr.PlayTipList(
                                     new List<string> { "learnupdown_sound", "aa_animal_name", "learnupdown_sound" },
                                     new List<string> { "liveIn" + ApkInfo.GetTipsLastName(), NameUpCh + ApkInfo.GetTipsLastName(),"upIs" + ApkInfo.GetTipsLastName() },true);
                        break;
                }
            }
            else
            {
                switch (refer_pos)
                {
                    case 0:
                        mSoundMgr.PlayTipList(
                                             new List<string> { "learnupdown_sound", "learnupdown_sound", "learnupdown_sound","aa_animal_name"},
                                             new List<string> { "liveIn" + ApkInfo.GetTipsLastName(),"upIs"+ ApkInfo.GetTipsLastName(), "of_en", NameLowCh + ApkInfo.GetTipsLastName()}, true);
                        break;
                    case 1:
                        mSoundMgr.PlayTipList(
                                     new List<string> { "learnupdown_sound", "learnupdown_sound", "learnupdown_sound", "aa_animal_name" },
                                     new List<string> { "liveIn" + ApkInfo.GetTipsLastName(), "upIs" + ApkInfo.GetTipsLastName(), "of_en", NameMiddleCh + ApkInfo.GetTipsLastName() },true);
                        break;
                    case 2:
                        mSoundMgr.PlayTipList(
                                     new List<string> { "learnupdown_sound", "learnupdown_sound", "learnupdown_sound", "aa_animal_name" },
                                     new List<string> { "liveIn" + ApkInfo.GetTipsLastName(), "upIs" + ApkInfo.GetTipsLastName(), "of_en", NameUpCh + ApkInfo.GetTipsLastName() },true);
                        break;
                }
            }
        }
        else
        {
            if (ApkInfo.IsChinese())
            {
                switch (refer_pos)
                {
                    case 0:
                        mSoundMgr.PlayTipList(
                                      new List<string> { "learnupdown_sound", "aa_animal_name", "learnupdown_sound" },
                                      new List<string> { "liveIn" + ApkInfo.GetTipsLastName(), NameLowCh + ApkInfo.GetTipsLastName(), "downIs"+ ApkInfo.GetTipsLastName() }, true);
                        break;
                    case 1:
                        mSoundMgr.PlayTipList(
                                      new List<string> { "learnupdown_sound", "aa_animal_name", "learnupdown_sound" },
                                      new List<string> { "liveIn" + ApkInfo.GetTipsLastName(), NameMiddleCh + ApkInfo.GetTipsLastName(), "downIs"+ ApkInfo.GetTipsLastName() }, true);
                        break;
                    case 2:
                        mSoundMgr.PlayTipList(
                                     new List<string> { "learnupdown_sound", "aa_animal_name", "learnupdown_sound" },
                                     new List<string> { "liveIn" + ApkInfo.GetTipsLastName(), NameUpCh + ApkInfo.GetTipsLastName(), "downIs" + ApkInfo.GetTipsLastName() }, true);

                        break;
                }
            }
            else
            {
                // For "below" in the non-Chinese branch the phrase clip is "downIsWho" rather than
                // "downIs".
                switch (refer_pos)
                {
                    case 0:
                        mSoundMgr.PlayTipList(
                                          new List<string> { "learnupdown_sound", "learnupdown_sound", "learnupdown_sound", "aa_animal_name" },
                                          new List<string> { "liveIn" + ApkInfo.GetTipsLastName(), "downIsWho" + ApkInfo.GetTipsLastName(), "of_en", NameLowCh + ApkInfo.GetTipsLastName()}, true);
                        break;
                    case 1:
                        mSoundMgr.PlayTipList(
                                          new List<string> { "learnupdown_sound", "learnupdown_sound", "learnupdown_sound", "aa_animal_name" },
                                          new List<string> { "liveIn" + ApkInfo.GetTipsLastName(), "downIsWho" + ApkInfo.GetTipsLastName(), "of_en", NameMiddleCh + ApkInfo.GetTipsLastName()}, true);
                        break;
                    case 2:
                        mSoundMgr.PlayTipList(
                                          new List<string> { "learnupdown_sound", "learnupdown_sound", "learnupdown_sound", "aa_animal_name" },
                                          new List<string> { "liveIn" + ApkInfo.GetTipsLastName(), "downIsWho" + ApkInfo.GetTipsLastName(), "of_en", NameUpCh + ApkInfo.GetTipsLastName() },true);
                        break;

                }
            }
        }
    }
    /// <summary>
    /// Makes all three animals shake their heads for two seconds, then records a wrong answer and
    /// returns them to idle. Buttons stay enabled, so more taps can start overlapping runs of it.
    /// </summary>
    IEnumerator TError(GameObject errorObj)
    {
        mUp.AnimationState.SetAnimation(0, "face_sayno", true);
        mDown.AnimationState.SetAnimation(0, "face_sayno", true);
        mMiddle.AnimationState.SetAnimation(0, "face_sayno", true);

        yield return new WaitForSeconds(2);

        // The error is counted after the wait, not at the moment of the tap.
        GlobalParam.AddQuesError();

        mUp.AnimationState.SetAnimation(0, "face_idle", true);
        mDown.AnimationState.SetAnimation(0, "face_idle", true);
        mMiddle.AnimationState.SetAnimation(0, "face_idle", true);

        clickErrorTimes++;
    }

    /// <summary>
    /// Records the answer, locks all three buttons and moves to the next question or animal set.
    /// </summary>
    IEnumerator TCorrect(GameObject correctObj)
    {
        GlobalParam.AddQuesCorrect();

        // The buttons are found by their "btn" name under each animal root, so this works for
        // whichever animal was tapped.
        mUp.transform.parent.Find("btn").GetComponent<Button>().enabled = false;
        mDown.transform.parent.Find("btn").GetComponent<Button>().enabled = false;
        mMiddle.transform.parent.Find("btn").GetComponent<Button>().enabled = false;

        clickEffect.gameObject.SetActive(true);
        var state = correctObj.transform.Find("spine").GetComponent<SkeletonGraphic>().AnimationState;
        state.SetAnimation(0, "face_sayyes", false);
        // The yes animation plays once, then idle is queued to loop after it.
        state.AddAnimation(0, "face_idle", true, 0);

        // playTimes here is the count before this answer: 0 or 2 means the first question of a
        // set, 1 or 3 the second.
        switch (playTimes)
        {
            case 0:
            case 2:
                // The same animals stay. After the increment find_type is unchanged (for example
                // 0/2 and 1/2 both give 0), and only refer_pos moves to the next entry.
                yield return new WaitForSeconds(2);
                playTimes++;
                PlayTip();
                yield return new WaitForSeconds(2);
                // Buttons come back only after the next prompt has had two seconds to play.
                mUp.transform.parent.Find("btn").GetComponent<Button>().enabled = true;
                mDown.transform.parent.Find("btn").GetComponent<Button>().enabled = true;
                mMiddle.transform.parent.Find("btn").GetComponent<Button>().enabled = true;
                break;
            case 1:
            case 3:
                playTimes++;
                // The int from Random.Range(100,1000) % 5 is 0..4 and is concatenated into the
                // clip name, picking one of five praise clips.
                mSoundMgr.PlayShort("aa_good_sound", "goodsound" + Random.Range(100, 1000) % 5 + ApkInfo.GetTipsLastName());
                yield return new WaitForSeconds(2);
                #region 进入下一题
                WaitForSeconds wf = new WaitForSeconds(1);

                List<GameObject> glist = new List<GameObject>
                {
                    mUp.transform.parent.gameObject,
                    mMiddle.transform.parent.gameObject,
                    mDown.transform.parent.gameObject,
                };

                // The other two animals shrink one at a time, each with a leave sound; the tapped
                // one goes last.
                for (int i = 0; i < glist.Count; i++)
                {
                    if (glist[i] == correctObj) continue;
                    mSoundMgr.PlayOnly("learnupdown_sound", "leave");

                    for (float t = 0; t < 1;)
                    {
                        // sin(π/2 + π/2·t) falls from 1 toward 0. At the last step, t = 0.96, it
                        // is about 0.06, hence the snap to zero below.
                        float s = Mathf.Sin(Mathf.PI / 2 + Mathf.PI / 2 * t);
                        glist[i].transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, s);
                        yield return new WaitForSeconds(0.01f);
                        t += 0.08f;
                    }
                }
                for (int i = 0; i < glist.Count; i++)
                {
                    if (glist[i] != correctObj)
                        glist[i].transform.localScale = Vector3.zero;
                }
                mSoundMgr.PlayOnly("learnupdown_sound", "leave");

                for (float t = 0; t < 1;)
                {
                    float s = Mathf.Sin(Mathf.PI / 2 + Mathf.PI / 2 * t);
                    correctObj.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, s);
                    yield return new WaitForSeconds(0.01f);
                    t += 0.08f;
                }
                correctObj.transform.localScale = Vector3.zero;
                yield return new WaitForSeconds(0.5f);

                // Destroying the roots also removes the buttons and the star copies parented under
                // them.
                for (int i = 0; i < glist.Count; i++)
                {
                    Destroy(glist[i].gameObject);
                }
                #endregion

                Debug.LogError("playTimes = " + playTimes);
                // 2 means the first set is done: Init keeps the question data and runs TInit for
                // new animals with the second direction.
                if (playTimes == 2)
                {
                    Init();
                }
                else if(playTimes==4){
                    // 4 means all questions are answered; the controller is told before the fade
                    // starts.
                    LearnUpDownCtl.gInstanse.callbackFinishGuanka2();

                    // Fades the background alpha from 1 in 0.05 steps, about 20 waits.
                    for (float t = 1; t > 0;)
                    {
                        mBg.color = new Color(1, 1, 1, t);
                        yield return new WaitForSeconds(0.01f);
                        t -= 0.05f;
                    }
                    // Removes this stage immediately; nothing after this point runs on it.
                    DestroyImmediate(this.gameObject);
                }
                break;
        }

    }
}

/*
 * Runs a game in which four animals are first linked by right-angled lines to four numbered apples
 * and are later given apples by dragging them from a tree. Reset either plays a demo first
 * (TGuide, then TCallbackGuide, ending in CancelGuide) or goes straight to TShowGuanka1, which
 * lays out the animals and apples and has each animal Shoot a path to its apple. For mdata_guanka
 * 1 and 2, ClickOK judges the answer with CheckGuanka1, and callback_over1 moves on after four
 * calls. Values 3 and 4 switch to the tree scene in TShowGuanka2: Update handles dragging,
 * CheckGuanka2 judges, and callback_over2 moves to 4 or shows the game-over panel, whose callback
 * returns to 1. mdata_guanka, the OK click flag and the static AnimalEatAppleTheApple.gSelect are
 * the state these coroutines share.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class AnimalEatAppleCtl : BaseScene
{
    /// <summary>
    /// Static handle set in Awake; TCallbackGuide plays its number sounds through it.
    /// </summary>
    public static AnimalEatAppleCtl instance;

    public Button mOK { get; set; }//需求的UI0
    public ParticleSystem mEffectOK { get; set; }//需求的UI1

    public Transform mTree;//需求的UI2
    public Transform mTheAppleParent;//需求的UI3


    public Image mBg; //需求的UI4
    public Image mTree0; //需求的UI5
    public Image mTree1; //需求的UI6
    public Image mTree2; //需求的UI7
    public Image mTreeGan; //需求的UI7.5
    public Image mGround;//需求的UI8

    /// <summary>
    /// Four animals, created on first use by TGuide or TShowGuanka1 and reused for every later
    /// stage; CancelGuide destroys and clears them so the next show builds new ones.
    /// </summary>
    public List<AnimalEatAppleAnimal> mAnimals = new List<AnimalEatAppleAnimal>();
    /// <summary>
    /// Four numbered apples along the bottom, used while mdata_guanka is 1 or 2; TShowGuanka2
    /// destroys them and clears the list when the tree scene starts.
    /// </summary>
    public List<AnimalEatAppleApple> mApples = new List<AnimalEatAppleApple>();
    /// <summary>
    /// Line end points, one per apple slot, set in Awake at y -300, which is 9 units below the
    /// apples placed at y -291; indexed by the same slot numbers as mApples.
    /// </summary>
    private List<Vector3> mdata_apple_poss = new List<Vector3>();
    /// <summary>
    /// Per-animal values for mdata_guanka 3 and 4, filled by SetGuanka and read by index in
    /// TShowGuanka2, so it must hold at least as many entries as mAnimals.
    /// </summary>
    private List<int> mdata_need_apples = new List<int>();

    private Button mGuideBtn { get; set; }//指导开关
    private Image hand { get; set; }//指导的手
    private GuideHandCtl mHand { get; set; }//指导的手new

    /// <summary>
    /// Set by CancelGuide; while it is false, Reset runs the demo before the first real round.
    /// </summary>
    public bool isplay_guide1;//第一关是否播放
    /// <summary>
    /// Set the first time TShowGuanka2 creates the drag hint, so the hint appears only once per
    /// controller.
    /// </summary>
    public bool isplay_guide2;//第二关是否播放

    public SoundManager mSound { get; set; }
    //---
    private bool temp_can_click_ok { get; set; }//临时的、ok是否能被点击
    private int mdata_guanka { get; set; }//模型变量值 gk
    /// <summary>
    /// SetGuanka sets it only for mdata_guanka 1 (3) and 2 (5); it sets the number of bends in each
    /// line built by TGuide and TShowGuanka1.
    /// </summary>
    private int mdata_complex { get; set; }//模型变量值 复杂度

    private void Awake()
    {
        instance = this;
        mSound = gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("animaleatapple_sound");

        mdata_apple_poss = new List<Vector3>() {
            new Vector3(-416,-300,0),
            new Vector3(-171,-300,0),
            new Vector3(118,-300,0),
            new Vector3(363,-300,0),
        };
    }

    private void Start()
    {
        mSceneType = SceneEnum.AnimalEatApple;
        CallLoadFinishEvent();
        Reset();
    }
    /// <summary>
    /// Off until TShowGuanka2 has opened its curtains, and switched off again when stage 3 or 4 is
    /// judged correct, so drag input is read only while apples hang on the tree.
    /// </summary>
    private bool runUpdate;
    private void Update()
    {
        if (!runUpdate)
            return;

        // Only mdata_guanka values above 2 read input here; stages 1 and 2 take no input in
        // Update.
        if (mdata_guanka > 2)
        {
            UpdateGuanka2();
        }
    }
    /// <summary>
    /// Handles press, drag and release in one per-frame pass. The apple picked on press is kept in
    /// the static AnimalEatAppleTheApple.gSelect, so the drag carries across frames until the
    /// release clears it.
    /// </summary>
    private void UpdateGuanka2()
    {
        //----点击选择
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Uses 3D physics ray casts from the main camera up to 100 units, so apples and
            // animals can only be hit through their colliders.
            RaycastHit[] hits = Physics.RaycastAll(ray, 100);
            for (int i = 0; i < hits.Length; i++)
            {
                // gSelect is overwritten for every hit. If there are hits but none carries the
                // apple component, it ends as null and the drag and release branches below do
                // nothing.
                AnimalEatAppleTheApple.gSelect = hits[i].collider.gameObject.GetComponent<AnimalEatAppleTheApple>();
                if (null != AnimalEatAppleTheApple.gSelect)
                {
                    AnimalEatAppleTheApple.gSelect.Select();
                    AnimalEatAppleTheApple.gSelect.PopLanzi();
                    // The first real pick removes the drag hint created by TShowGuanka2.
                    if (null != mHand)
                        Destroy(mHand.gameObject);
                    break;
                }
            }
        }
        //---移动中
        if (Input.GetMouseButton(0) && null != AnimalEatAppleTheApple.gSelect)
        {
            // While the button is held, the apple follows the pointer in this controller's local
            // space.
            AnimalEatAppleTheApple.gSelect.mRtran.anchoredPosition3D = Common.getMouseLocalPos(transform);
        }

        //---抬起
        if (Input.GetMouseButtonUp(0) && null != AnimalEatAppleTheApple.gSelect)
        {
            bool isNotAddToLanzi = true;
            AnimalEatAppleAnimal thisAnimal = null;

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] hits = Physics.RaycastAll(ray, 100);
            for (int i = 0; i < hits.Length; i++)
            {
                // The animal component is looked up on the parent of the hit collider's object, so
                // an animal's collider has to sit on a child object; the first hit that finds one
                // is used.
                thisAnimal = hits[i].collider.gameObject.transform.parent.GetComponent<AnimalEatAppleAnimal>();
                if (null != thisAnimal)
                    break;
            }
            // Success depends on the return value of AddTheAppleIntoLanzi; both a miss and a
            // rejected apple end in FallDown.
            if (null != thisAnimal && thisAnimal.AddTheAppleIntoLanzi(AnimalEatAppleTheApple.gSelect))//-----------放入篮子，成功
            {
                AnimalEatAppleTheApple.gSelect.SetBoxEnable(true);
                isNotAddToLanzi = false;
            }

            if (isNotAddToLanzi)
                AnimalEatAppleTheApple.gSelect.FallDown();
            // Cleared on every release, so the next press starts a new selection.
            AnimalEatAppleTheApple.gSelect = null;
        }
    }
    /// <summary>
    /// Both branches start at stage 1; isplay_guide1 only decides whether the demo runs first.
    /// CancelGuide and TResetKillGuanka2 also call this.
    /// </summary>
    public void Reset()
    {
        if (!isplay_guide1)
        {
            SetGuanka(1);
            StartCoroutine("TGuide");
        }
        else
        {
            SetGuanka(1);
            StartCoroutine("TShowGuanka1");
        }
    }
    /// <summary>
    /// Passed as the game-over callback by callback_over2 after stage 4.
    /// </summary>
    public void ResetKillGuanka2()
    {
        StartCoroutine("TResetKillGuanka2");
    }
    /// <summary>
    /// 1 gives mdata_complex 3 and 2 gives 5. For 3 and 4, four values from Common.GetMutexValue(1,
    /// 6, 4) go into mdata_need_apples, and mdata_complex keeps its last value. Any other value
    /// changes neither.
    /// </summary>
    public void SetGuanka(int guanka)
    {
        mdata_guanka = guanka;
        switch (guanka)
        {
            case 1:
                {
                    mdata_complex = 3;
                }
                break;
            case 2:
                {
                    mdata_complex = 5;
                }
                break;
            case 3:
                {
                    mdata_need_apples = Common.GetMutexValue(1, 6, 4);
                }
                break;
            case 4:
                {
                    mdata_need_apples = Common.GetMutexValue(1, 6, 4);
                }
                break;
        }
    }
    /// <summary>
    /// Starts the hand demo on the first animal; that coroutine ends by calling CancelGuide.
    /// </summary>
    public void CallbackGuide()
    {
        StartCoroutine("TCallbackGuide");
    }
    /// <summary>
    /// Demo version of stage 1: the same layout and line building as TShowGuanka1, but with locked
    /// animals, a skip button and no OK button. After the rule tip it highlights the first animal's
    /// line and calls SpeedAppleNum on its apple.
    /// </summary>
    private IEnumerator TGuide()
    {
        if (null == mBg)
            mBg = UguiMaker.newImage("mBg", transform, "animaleatapple_sprite", "bg", false);
        mBg.sprite = ResManager.GetSprite("animaleatapple_sprite", "bg");
        mBg.type = Image.Type.Simple;
        yield return new WaitForSeconds(0.2f);
        TopTitleCtl.instance.Reset();
        // Skip button placed 65 units in from half the width and 60 up from minus half the height;
        // OnClkCancelGuide ends the demo after a delay.
        mGuideBtn = UguiMaker.newButton("mGuideBtn", transform, "public", "button_next");
        mGuideBtn.image.rectTransform.sizeDelta = new Vector2(100, 100);
        mGuideBtn.image.rectTransform.anchoredPosition = new Vector2(Common.gWidth * 0.5f - 65, Common.gHeight * -0.5f + 60);
        mGuideBtn.onClick.AddListener(OnClkCancelGuide);
        mGuideBtn.transition = Selectable.Transition.None;

        // Grows from 0 in steps of 0.06 every 0.01 s. The loop stops before f reaches 1, so the
        // scale is set to exactly one afterwards.
        for (float f = 0; f < 1; f += 0.06f)
        {
            mGuideBtn.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, f);
            yield return new WaitForSeconds(0.01f);
        }
        mGuideBtn.transform.localScale = Vector3.one;

        mSound.PlayShort("素材出现通用音效", 1);

        // Animals are created only when the list is empty, so a repeated call reuses the same
        // four.
        if (mAnimals.Count == 0)
        {
            mAnimals = new List<AnimalEatAppleAnimal>();
            for (int i = 0; i < 4; i++)
            {
                AnimalEatAppleAnimal thisObj = UguiMaker.newGameObject("animal", transform).AddComponent<AnimalEatAppleAnimal>();
                mAnimals.Add(thisObj);
            }
        }
        // Animal x positions come from Common.PosSortByWidth(1200, 4, 0), shifted 40 units left;
        // the apple slots use their own fixed x values.
        List<Vector3> poss = Common.PosSortByWidth(1200, 4, 0);
        List<int> animal_ids = Common.GetMutexValue(1, 14, 4);
        for (int i = 0; i < 4; i++)
        {
            mAnimals[i].FlushAnimal(animal_ids[i]);
            mAnimals[i].mRtran.anchoredPosition = poss[i] + new Vector3(-40, 0, 0);
            mAnimals[i].PlayIdle();
            // Animals stay locked during the demo; TShowGuanka1 calls UnLockBtn instead.
            mAnimals[i].LockBtn();
        }
        // Pop-in with overshoot: x = f + 0.5·sin(πf). For example f = 0.7 gives 0.7 + 0.5·0.81 ≈
        // 1.10. The last step (f ≈ 0.95) gives about 1.03, hence the reset to one below.
        for (float f = 0; f < 1; f += 0.05f)
        {
            float x = f + Mathf.Sin(Mathf.PI * f) * 0.5f;
            Vector3 temp = new Vector3(x, x, 1);
            for (int i = 0; i < 4; i++)
                mAnimals[i].mRtran.localScale = temp;
            yield return new WaitForSeconds(0.01f);
        }
        for (int i = 0; i < 4; i++)
            mAnimals[i].mRtran.localScale = Vector3.one;

        mSound.PlayShort("素材出现通用音效", 1);
        // One number per slot, passed to Flush, from Common.GetMutexValue(1, 6, 4).
        List<int> apple_nums = Common.GetMutexValue(1, 6, 4);
        if (mApples.Count == 0)
        {
            mApples = new List<AnimalEatAppleApple>();
            for (int i = 0; i < 4; i++)
            {
                AnimalEatAppleApple temp = UguiMaker.newGameObject("apple", transform).AddComponent<AnimalEatAppleApple>();
                mApples.Add(temp);
            }
        }
        // Same x values as mdata_apple_poss but 9 units higher, so each line ends just below its
        // apple.
        poss = new List<Vector3>() {
            new Vector3(-416,-291,0),
            new Vector3(-171,-291,0),
            new Vector3(118,-291,0),
            new Vector3(363,-291,0),
        };
        for (int i = 0; i < 4; i++)
        {
            mApples[i].Flush(apple_nums[i]);
            mApples[i].mRtran.anchoredPosition = poss[i];
            mApples[i].Show();
        }

        //--L1----------------
        List<int> animal_select_index = Common.BreakRank(new List<int>() { 0, 1, 2, 3 });
        List<Vector3> line_end_poss = new List<Vector3>();
        // Animal i gets slot animal_select_index[i] from Common.BreakRank. That one index sets
        // both the line end and the apple the animal must eat, so each line ends at that animal's
        // own apple.
        for (int i = 0; i < 4; i++)
        {
            int index = animal_select_index[i];
            line_end_poss.Add(mdata_apple_poss[index]);
            mAnimals[i].SetEatApple(mApples[index]);
        }

        // Counts free x and y values for all four lines, using integer division. mdata_complex 3
        // gives (0/2)·4 = 0 x and (2/2)·4 = 4 y values; 5 gives 4 x and 8 y, which matches one or
        // three bends per animal in the path loop.
        int need_xnum = ((mdata_complex - 3) / 2) * mAnimals.Count;
        int need_ynum = ((mdata_complex - 1) / 2) * mAnimals.Count;
        List<int> tempx = new List<int>();
        List<int> tempy = new List<int>();
        List<int> resultx = new List<int>();
        List<int> resulty = new List<int>();
        // Candidate x values every 10 units from -500 to 500 (101 values) and y values from -200
        // to -50 (16 values); every bend lies in these bands.
        for (int i = -500; i <= 500; i += 10)
            tempx.Add(i);
        for (int i = -200; i <= -50; i += 10)
            tempy.Add(i);
        // Removes x candidates within 10 units of each animal's x, so a chosen middle x never runs
        // next to an animal's own column. On the 10-unit grid this drops two or three candidates
        // per animal.
        for (int i = 0; i < 4; i++)
        {
            int animal_posx = (int)mAnimals[i].mRtran.anchoredPosition.x;
            for (int j = -10; j <= 10; j++)
            {
                int posx = animal_posx + j;
                if (tempx.Contains(posx))
                    tempx.Remove(posx);
            }
        }
        // The same exclusion for each line end. For example, an end at x -171 covers -181 to -161
        // and removes -180 and -170.
        for (int i = 0; i < 4; i++)
        {
            int posx = (int)line_end_poss[i].x;
            for (int j = -10; j <= 10; j++)
            {
                int _posx = posx + j;
                if (tempx.Contains(_posx))
                    tempx.Remove(_posx);
            }
        }
        // Values are drawn without replacement, so no two lines share a bend x or a horizontal
        // height. The 16 y candidates cover the at most 8 needed.
        while (need_xnum != 0)
        {
            int rand = UnityEngine.Random.Range(0, 10000) % tempx.Count;
            resultx.Add(tempx[rand]);
            tempx.Remove(tempx[rand]);
            need_xnum--;
        }
        while (need_ynum != 0)
        {
            int rand = UnityEngine.Random.Range(0, 10000) % tempy.Count;
            resulty.Add(tempy[rand]);
            tempy.Remove(tempy[rand]);
            need_ynum--;
        }
        // Builds each right-angled path. It starts at the animal; even steps go vertically to a
        // new y and odd steps horizontally to a new x. A horizontal leg then reaches the end x,
        // and a vertical drop ends at the slot. With mdata_complex 3 this is (ax, ay), (ax, y0),
        // (ex, y0), (ex, -300).
        for (int i = 0; i < 4; i++)
        {
            List<Vector3> poss_list = new List<Vector3>() { mAnimals[i].mRtran.anchoredPosition3D };
            for (int j = 0; j < mdata_complex - 2; j++)
            {
                Vector3 temp = Vector3.zero;
                if (j % 2 == 0)
                {
                    temp.x = poss_list[j].x;
                    // Both result lists are consumed from the front, so each animal takes the next
                    // unused values.
                    temp.y = resulty[0];
                    resulty.RemoveAt(0);
                }
                else
                {
                    temp.x = resultx[0];
                    temp.y = poss_list[j].y;
                    resultx.RemoveAt(0);
                }
                poss_list.Add(temp);
            }
            poss_list.Add(new Vector3(line_end_poss[i].x, poss_list[poss_list.Count - 1].y, 0));
            poss_list.Add(line_end_poss[i]);
            // Points are made relative to the animal before Shoot, so the first point is always
            // zero.
            for (int j = 0; j < poss_list.Count; j++)
                poss_list[j] = poss_list[j] - mAnimals[i].mRtran.anchoredPosition3D;
            mAnimals[i].Shoot(poss_list);
        }
        mSound.PlayShortDefaultAb("收线", 1);
        // Reset so that callback_over1 counts four new calls for this round.
        temp_callback_count = 0;
        mSound.PlayTipDefaultAb("规则" + ApkInfo.GetTipsLastName(), 1, false);
        // Waits 10 seconds for the rule tip before highlighting; CallbackGuide then continues the
        // demo with TCallbackGuide.
        yield return new WaitForSeconds(10);
        mAnimals[0].ShowLineEffect();
        yield return new WaitForSeconds(1);
        mAnimals[0].mEatApple.SpeedAppleNum();
    }
    /// <summary>
    /// Walks a hand over the first animal's mPoints. For each of its apple's mdata_num points it
    /// presses, calls ClickPoint(i), says the number i + 1 and eases on to the next point. It then
    /// shrinks the hand, waits a second and calls CancelGuide, which starts real play.
    /// </summary>
    private IEnumerator TCallbackGuide()
    {
        Vector3 offset_hand = new Vector3(30, -30, 0);
        hand = UguiMaker.newImage("hand", transform, "public", "hand_up0");
        // Point world positions are turned into this controller's local space, then offset 30
        // right and 30 down.
        Vector3 pos0 = transform.worldToLocalMatrix.MultiplyPoint(mAnimals[0].mPoints[0].transform.position) + offset_hand, pos1 = Vector3.zero;
        hand.transform.localPosition = pos0;
        for (int i = 0; i < mAnimals[0].mEatApple.mdata_num; i++)
        {
            yield return new WaitForSeconds(0.2f);
            hand.sprite = ResManager.GetSprite("public", "hand_down0");
            mAnimals[0].ClickPoint(i);
            instance.mSound.PlayTip("number_sound", (i + 1).ToString() + ApkInfo.GetTipsLastName(), 1, false);
            yield return new WaitForSeconds(0.8f);
            hand.sprite = ResManager.GetSprite("public", "hand_up0");
            // Leaves the loop after the last point, so mPoints is read only up to index mdata_num
            // - 1; mPoints must hold at least mdata_num entries.
            if (i == mAnimals[0].mEatApple.mdata_num - 1)
                break;
            pos0 = hand.transform.localPosition;
            pos1 = transform.worldToLocalMatrix.MultiplyPoint(mAnimals[0].mPoints[i + 1].transform.position) + offset_hand;
            // Ease-out move: sin(π/2·f) rises fast then slows, over about 13 steps of 0.08.
            for (float f = 0; f < 1; f += 0.08f)
            {
                hand.transform.localPosition = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * f));
                yield return new WaitForSeconds(0.01f);
            }
            hand.transform.localPosition = pos1;
        }
        for (float f = 0; f < 1; f += 0.08f)
        {
            // -(sin(π/2·f + π/2) - 1) equals 1 - cos(π/2·f), an ease-in: the hand shrinks slowly
            // at first and faster near the end.
            hand.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, -(Mathf.Sin(Mathf.PI * 0.5f * f + Mathf.PI * 0.5f) - 1));
            yield return new WaitForSeconds(0.01f);
        }
        Destroy(hand.gameObject);

        //-----------------------------------
        yield return new WaitForSeconds(1);

        CancelGuide();
    }
    /// <summary>
    /// One round for mdata_guanka 1 or 2. Layout and line building match TGuide, but the animals
    /// are unlocked, there is a one-second pause before the lines, and the OK button follows. Stage
    /// 2 differs only in mdata_complex 5, which gives three bends per line instead of one.
    /// </summary>
    private IEnumerator TShowGuanka1()
    {
        if (null == mBg)
            mBg = UguiMaker.newImage("mBg", transform, "animaleatapple_sprite", "bg", false);
        mBg.sprite = ResManager.GetSprite("animaleatapple_sprite", "bg");
        mBg.type = Image.Type.Simple;
        yield return new WaitForSeconds(0.2f);
        // The title is reset only on entering stage 1; stage 2 runs this same coroutine.
        if (mdata_guanka == 1)
            TopTitleCtl.instance.Reset();

        mSound.PlayShort("素材出现通用音效", 1);

        // In stage 2 the list is already full, so the same animals get new ids and positions.
        if (mAnimals.Count == 0)
        {
            mAnimals = new List<AnimalEatAppleAnimal>();
            for (int i = 0; i < 4; i++)
            {
                AnimalEatAppleAnimal thisObj = UguiMaker.newGameObject("animal", transform).AddComponent<AnimalEatAppleAnimal>();
                mAnimals.Add(thisObj);
            }
        }
        List<Vector3> poss = Common.PosSortByWidth(1200, 4, 0);
        List<int> animal_ids = Common.GetMutexValue(1, 14, 4);
        for (int i = 0; i < 4; i++)
        {
            mAnimals[i].FlushAnimal(animal_ids[i]);
            mAnimals[i].mRtran.anchoredPosition = poss[i] + new Vector3(-40, 0, 0);
            mAnimals[i].PlayIdle();

            mAnimals[i].UnLockBtn();
        }
        for (float f = 0; f < 1; f += 0.05f)
        {
            float x = f + Mathf.Sin(Mathf.PI * f) * 0.5f;
            Vector3 temp = new Vector3(x, x, 1);
            for (int i = 0; i < 4; i++)
                mAnimals[i].mRtran.localScale = temp;
            yield return new WaitForSeconds(0.01f);
        }
        for (int i = 0; i < 4; i++)
            mAnimals[i].mRtran.localScale = Vector3.one;


        mSound.PlayShort("素材出现通用音效", 1);
        List<int> apple_nums = Common.GetMutexValue(1, 6, 4);
        // Apples are likewise reused from stage 1 into stage 2, renumbered by Flush.
        if (mApples.Count == 0)
        {
            mApples = new List<AnimalEatAppleApple>();
            for (int i = 0; i < 4; i++)
            {
                AnimalEatAppleApple temp = UguiMaker.newGameObject("apple", transform).AddComponent<AnimalEatAppleApple>();
                mApples.Add(temp);
            }
        }
        poss = new List<Vector3>() {
            new Vector3(-416,-291,0),
            new Vector3(-171,-291,0),
            new Vector3(118,-291,0),
            new Vector3(363,-291,0),
        };
        for (int i = 0; i < 4; i++)
        {
            mApples[i].Flush(apple_nums[i]);
            mApples[i].mRtran.anchoredPosition = poss[i];
            mApples[i].Show();
        }


        //-----------------
        yield return new WaitForSeconds(1f);

        List<int> animal_select_index = Common.BreakRank(new List<int>() { 0, 1, 2, 3 });
        List<Vector3> line_end_poss = new List<Vector3>();
        for (int i = 0; i < 4; i++)
        {
            int index = animal_select_index[i];
            line_end_poss.Add(mdata_apple_poss[index]);
            mAnimals[i].SetEatApple(mApples[index]);
        }

        // Bend counting, candidate exclusion and path building repeat those in TGuide step for
        // step.
        int need_xnum = ((mdata_complex - 3) / 2) * mAnimals.Count;
        int need_ynum = ((mdata_complex - 1) / 2) * mAnimals.Count;
        List<int> tempx = new List<int>();
        List<int> tempy = new List<int>();
        List<int> resultx = new List<int>();
        List<int> resulty = new List<int>();
        for (int i = -500; i <= 500; i += 10)
            tempx.Add(i);
        for (int i = -200; i <= -50; i += 10)
            tempy.Add(i);
        for (int i = 0; i < 4; i++)
        {
            int animal_posx = (int)mAnimals[i].mRtran.anchoredPosition.x;
            for (int j = -10; j <= 10; j++)
            {
                int posx = animal_posx + j;
                if (tempx.Contains(posx))
                    tempx.Remove(posx);
            }
        }
        for (int i = 0; i < 4; i++)
        {
            int posx = (int)line_end_poss[i].x;
            for (int j = -10; j <= 10; j++)
            {
                int _posx = posx + j;
                if (tempx.Contains(_posx))
                    tempx.Remove(_posx);
            }
        }
        while (need_xnum != 0)
        {
            int rand = UnityEngine.Random.Range(0, 10000) % tempx.Count;
            resultx.Add(tempx[rand]);
            tempx.Remove(tempx[rand]);
            need_xnum--;
        }
        while (need_ynum != 0)
        {
            int rand = UnityEngine.Random.Range(0, 10000) % tempy.Count;
            resulty.Add(tempy[rand]);
            tempy.Remove(tempy[rand]);
            need_ynum--;
        }
        for (int i = 0; i < 4; i++)
        {
            List<Vector3> poss_list = new List<Vector3>() { mAnimals[i].mRtran.anchoredPosition3D };
            for (int j = 0; j < mdata_complex - 2; j++)
            {
                Vector3 temp = Vector3.zero;
                if (j % 2 == 0)
                {
                    temp.x = poss_list[j].x;
                    temp.y = resulty[0];
                    resulty.RemoveAt(0);
                }
                else
                {
                    temp.x = resultx[0];
                    temp.y = poss_list[j].y;
                    resultx.RemoveAt(0);
                }
                poss_list.Add(temp);
            }
            poss_list.Add(new Vector3(line_end_poss[i].x, poss_list[poss_list.Count - 1].y, 0));
            poss_list.Add(line_end_poss[i]);
            for (int j = 0; j < poss_list.Count; j++)
                poss_list[j] = poss_list[j] - mAnimals[i].mRtran.anchoredPosition3D;
            mAnimals[i].Shoot(poss_list);
        }
        mSound.PlayShortDefaultAb("收线", 1);
        yield return new WaitForSeconds(1.5f);

        // The OK button slides in only after the lines have had 1.5 seconds to draw.
        ShowOK();
        temp_callback_count = 0;
        // Only stage 1 resets the title and plays the rule tip again here.
        if (mdata_guanka == 1)
        {
            TopTitleCtl.instance.Reset();
            mSound.PlayTipDefaultAb("规则" + ApkInfo.GetTipsLastName(), 1, true);
        }
    }
    /// <summary>
    /// Switches to the tree scene behind two closing curtains. Hidden behind them, it removes the
    /// bottom apples, moves the animals down with their mdata_need_apples values, swaps the
    /// background, sets up the tree and spawns 24 draggable apples. Then the curtains open and drag
    /// input starts.
    /// </summary>
    private IEnumerator TShowGuanka2()
    {
        // A new parent is made on each call and all tree apples go under it; TGuanka2Over walks
        // its children and TResetKillGuanka2 destroys it.
        mTheAppleParent = UguiMaker.newGameObject("mTheAppleParent", transform).transform;
        // Two tiled halves, 980 wide and 30 shorter than gHeight, pivoted at their top-right and
        // top-left corners so that both pivots meet at x 0.
        Image bu0 = UguiMaker.newImage("bu0", transform, "animaleatapple_sprite", "2bu0");
        Image bu1 = UguiMaker.newImage("bu1", transform, "animaleatapple_sprite", "2bu0");
        bu0.rectTransform.sizeDelta = new Vector2(980, Common.gHeight - 30);
        bu1.rectTransform.sizeDelta = new Vector2(980, Common.gHeight - 30);
        bu0.type = Image.Type.Tiled;
        bu1.type = Image.Type.Tiled;
        bu0.rectTransform.pivot = new Vector2(1, 1);
        bu1.rectTransform.pivot = new Vector2(0, 1);
        // Three 388×128 strips along the top of each half, 388 units apart, stepping outward from
        // the inner edge.
        for (int i = 0; i < 3; i++)
        {
            Image temp = UguiMaker.newImage("image", bu0.transform, "animaleatapple_sprite", "2bu1");
            temp.rectTransform.pivot = new Vector2(1, 1);
            temp.rectTransform.sizeDelta = new Vector2(388, 128);
            temp.rectTransform.anchoredPosition = new Vector2(490 - i * 388, bu0.rectTransform.sizeDelta.y * 0.5f);
        }
        for (int i = 0; i < 3; i++)
        {
            Image temp = UguiMaker.newImage("image", bu1.transform, "animaleatapple_sprite", "2bu1");
            temp.rectTransform.pivot = new Vector2(0, 1);
            temp.rectTransform.sizeDelta = new Vector2(388, 128);
            temp.rectTransform.anchoredPosition = new Vector2(-490 + i * 388, bu0.rectTransform.sizeDelta.y * 0.5f);
        }

        // Closing takes about 50 steps of 0.02 with a sin ease-out. The halves slide from x -784
        // and 784 to 0.
        for (float f = 0; f < 1; f += 0.02f)
        {
            float x = Mathf.Sin(Mathf.PI * 0.5f * f);
            bu0.rectTransform.anchoredPosition = Vector2.Lerp(new Vector2(-784, Common.gHeight * 0.5f), new Vector2(0, Common.gHeight * 0.5f), x);
            bu1.rectTransform.anchoredPosition = Vector2.Lerp(new Vector2(784, Common.gHeight * 0.5f), new Vector2(0, Common.gHeight * 0.5f), x);
            yield return new WaitForSeconds(0.01f);
        }
        bu0.rectTransform.anchoredPosition = new Vector2(0, Common.gHeight * 0.5f);
        bu1.rectTransform.anchoredPosition = new Vector2(0, Common.gHeight * 0.5f);

        //------
        for (int i = 0; i < mApples.Count; i++)
            Destroy(mApples[i].gameObject);
        // The bottom apples have just been destroyed behind the curtains; in stage 4 the list is
        // already empty, so nothing happens.
        mApples.Clear();
        //-------
        List<Vector3> poss = Common.PosSortByWidth(1000, 4, -360);
        // Animals move to y -360 from Common.PosSortByWidth(1000, 4, -360), shifted 60 left, and
        // InitGuanka2 gets mdata_need_apples[i] by index.
        for (int i = 0; i < mAnimals.Count; i++)
        {
            mAnimals[i].InitGuanka2(mdata_need_apples[i]);
            mAnimals[i].mRtran.anchoredPosition = poss[i] + new Vector3(-60, 0, 0);
        }
        mBg.sprite = ResManager.GetSprite("animaleatapple_sprite", "2sky");
        mBg.type = Image.Type.Sliced;
        // The tree is built once and kept from stage 3 into stage 4; after TResetKillGuanka2
        // destroys it, this check builds it again.
        if (null == mTree)
        {
            mTree = UguiMaker.newGameObject("mTree", mBg.transform).transform;
            mTree0 = UguiMaker.newImage("mTree0", mTree, "animaleatapple_sprite", "2tree0");
            mTreeGan = UguiMaker.newImage("mTreeGan", mTree, "animaleatapple_sprite", "2tree_gan");
            mTree1 = UguiMaker.newImage("mTree1", mTree, "animaleatapple_sprite", "2tree1");
            mTree2 = UguiMaker.newImage("mTree2", mTree, "animaleatapple_sprite", "2tree2");
            mGround = UguiMaker.newImage("mGround", mTree, "animaleatapple_sprite", "2ground");
            mTree0.rectTransform.sizeDelta = new Vector2(859, 561);
            mTreeGan.rectTransform.sizeDelta = new Vector2(485, 476);
            mTree1.rectTransform.sizeDelta = new Vector2(824, 496);
            mTree2.rectTransform.sizeDelta = new Vector2(799, 585);
            mGround.type = Image.Type.Sliced;
            mGround.rectTransform.sizeDelta = new Vector2(1423, 233);
            mTree0.rectTransform.anchoredPosition = new Vector2(0, 89);
            mTreeGan.rectTransform.anchoredPosition = new Vector2(0, -82.73f);
            mTree1.rectTransform.anchoredPosition = new Vector2(0, 95);
            mTree2.rectTransform.anchoredPosition = new Vector2(0, 104);
            mGround.rectTransform.anchoredPosition = new Vector2(0, 0);
            mGround.rectTransform.pivot = new Vector2(0.5f, 0);
            mGround.rectTransform.anchoredPosition = new Vector2(0, -480);
        }

        // Colours are set on every call because TGuanka2Over fades them to other colours at the
        // end of stage 3.
        mTree0.color = new Color32(0x08, 0x63, 0x11, 0xff);
        mTree1.color = new Color32(0x0B, 0x8C, 0x18, 0xff);
        mTree2.color = new Color32(0x0D, 0xA8, 0x1D, 0xff);



        mSound.PlayShort("素材出现通用音效", 1);
        //-------------
        poss = new List<Vector3>() {  new Vector3(-336,10,0),
                                      new Vector3(-274,-23,0),
                                      new Vector3(-266,44,0),
                                      new Vector3(-351,156,0),
                                      new Vector3(-221,177,0),
                                      new Vector3(-100,184,0),
                                      new Vector3(-54,256,0),
                                      new Vector3(-190,261,0),
                                      new Vector3(-326,226,0),
                                      new Vector3(-274,285,0),

                                      new Vector3(-71,-72,0),
                                      new Vector3(-138,-18,0),
                                      new Vector3(216,-139,0),
                                      new Vector3(293,-115,0),
                                      new Vector3(164,-61,0),
                                      new Vector3(226,-5,0),
                                      new Vector3(293,-44,0),
                                      new Vector3(77,315,0),
                                      new Vector3(3,343,0),
                                      new Vector3(290,79,0),
                                      new Vector3(351,163,0),
                                      new Vector3(238,243,0),
                                      new Vector3(118,194,0),
                                      new Vector3(193,112,0),
        };
        // Exactly 24 fixed spots in mTheAppleParent's space; the loop reads all 24, so the list
        // must keep that length.
        for (int i = 0; i < 24; i++)
        {
            AnimalEatAppleTheApple temp = UguiMaker.newGameObject("the_apple", mTheAppleParent).AddComponent<AnimalEatAppleTheApple>();
            temp.Init();
            temp.mRtran.anchoredPosition3D = poss[i];
            temp.Show();
        }
        yield return new WaitForSeconds(0.5f);
        // Opening mirrors the closing, after which both halves are destroyed.
        for (float f = 0; f < 1; f += 0.02f)
        {
            float x = Mathf.Sin(Mathf.PI * 0.5f * f);
            bu0.rectTransform.anchoredPosition = Vector2.Lerp(new Vector2(0, Common.gHeight * 0.5f), new Vector2(-784, Common.gHeight * 0.5f), x);
            bu1.rectTransform.anchoredPosition = Vector2.Lerp(new Vector2(0, Common.gHeight * 0.5f), new Vector2(784, Common.gHeight * 0.5f), x);
            yield return new WaitForSeconds(0.01f);
        }
        bu0.rectTransform.anchoredPosition = new Vector2(-784, Common.gHeight * 0.5f);
        bu1.rectTransform.anchoredPosition = new Vector2(784, Common.gHeight * 0.5f);
        Destroy(bu0.gameObject);
        Destroy(bu1.gameObject);
        ShowOK();

        mSound.PlayTipDefaultAb("看看小动物的篮子上是数字几" + ApkInfo.GetTipsLastName(), 1, true);
        // Drag handling in Update starts only now, once the curtains are gone.
        runUpdate = true;
        // The hint drags from 30 units below the first tree apple, turned into world space, to the
        // first animal's basket.
        if (!isplay_guide2)
        {
            isplay_guide2 = true;
            mHand = GuideHandCtl.Create(transform);
            mHand.GuideTipDrag(transform.localToWorldMatrix.MultiplyPoint(poss[0] + new Vector3(0, -30, 0)), mAnimals[0].mLanzi.transform.position, -1, 1f, "hand1");
        }
    }

    /// <summary>
    /// Stops every coroutine on this component, marks the demo as played and destroys the skip
    /// button, the hand and all animals and apples. It then calls Reset, which now goes to
    /// TShowGuanka1.
    /// </summary>
    public void CancelGuide()
    {
        StopAllCoroutines();
        mSound.StopTip();
        isplay_guide1 = true;
        if (null != mGuideBtn)
        {
            Destroy(mGuideBtn.gameObject);
        }
        if (null != hand)
            Destroy(hand.gameObject);
        // The lists are cleared so TShowGuanka1 finds them empty and creates new objects.
        for (int i = 0; i < mAnimals.Count; i++)
            Destroy(mAnimals[i].gameObject);
        mAnimals.Clear();
        for (int i = 0; i < mApples.Count; i++)
            Destroy(mApples[i].gameObject);
        mApples.Clear();
        Reset();
    }
    public void OnClkCancelGuide()
    {
        Global.instance.PlayBtnClickAnimation(mGuideBtn.transform);
        // Turning off raycasts stops further clicks during the one-second wait before CancelGuide.
        mGuideBtn.image.raycastTarget = false;
        mSound.PlayShort("按钮0", 1);
        Invoke("CancelGuide", 1);
    }
    /// <summary>
    /// For mdata_guanka up to 2, every animal must pass CheckGuanka1; above 2, CheckGuanka2. The
    /// first failing animal decides. A wrong answer unlocks the button after one second through
    /// InvokeOK; a right one keeps it locked until the next ShowOK.
    /// </summary>
    public void ClickOK()
    {
        // Blocks repeated presses while a result or animation is pending.
        if (!temp_can_click_ok)
            return;
        temp_can_click_ok = false;

        mOK.image.sprite = ResManager.GetSprite("animaleatapple_sprite", "ok_btn_down");

        mSound.PlayShort("button_down", 1);
        if (mdata_guanka <= 2)
        {

            bool isok = true;
            for (int i = 0; i < mAnimals.Count; i++)
            {
                if (!mAnimals[i].CheckGuanka1())
                {
                    isok = false;
                    break;
                }
            }


            if (isok)//---正确
            {
                mSound.StopTip();
                // On success each animal's points are disabled, it plays PlayCorror, and FlyApples
                // is called; callback_over1 handles moving to the next stage.
                for (int i = 0; i < mAnimals.Count; i++)
                {
                    mAnimals[i].SetPointEnable(false);
                    mAnimals[i].PlayCorror();
                    mAnimals[i].FlyApples();
                }
                // The star effect is loaded once and reused, and moved to the OK button before
                // each play.
                if (null == mEffectOK)
                {
                    mEffectOK = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
                    UguiMaker.InitGameObj(mEffectOK.gameObject, transform, "effect_ok", Vector3.zero, Vector3.one);
                }
                mEffectOK.transform.localPosition = mOK.image.rectTransform.anchoredPosition3D;
                mEffectOK.Play();
                mSound.PlayShort("正确按钮喷发星星", 1);
                mSound.PlayShort("胜利通关音乐", 0.5f);
                TopTitleCtl.instance.AddStar();
                // After two seconds HideOK slides the button away.
                Invoke("HideOK", 2);

                GlobalParam.AddQuesCorrect();
            }
            else//---错误
            {
                mSound.PlayShort("错误", 1);
                mSound.PlayTipDefaultAb("错啦再仔细观察一下" + ApkInfo.GetTipsLastName(), 1, false);
                for (int i = 0; i < mAnimals.Count; i++)
                {
                    mAnimals[i].PlayError();
                }
                Invoke("InvokeOK", 1f);

                GlobalParam.AddQuesError();
            }
        }
        else
        {
            bool isok = true;
            for (int i = 0; i < mAnimals.Count; i++)
            {
                if (!mAnimals[i].CheckGuanka2())
                {
                    isok = false;
                    break;
                }
            }
            if (isok)//---正确
            {
                mSound.StopTip();
                // Stops drag input before the tree apples fall in TGuanka2Over.
                runUpdate = false;
                for (int i = 0; i < mAnimals.Count; i++)
                {
                    mAnimals[i].PlayCorror();
                }
                if (null == mEffectOK)
                {
                    mEffectOK = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
                    UguiMaker.InitGameObj(mEffectOK.gameObject, transform, "effect_ok", Vector3.zero, Vector3.one);
                }
                mEffectOK.transform.localPosition = mOK.image.rectTransform.anchoredPosition3D;
                mEffectOK.Play();
                mSound.PlayShort("正确按钮喷发星星", 1);
                mSound.PlayShort("胜利通关音乐", 0.5f);
                TopTitleCtl.instance.AddStar();
                GlobalParam.AddQuesCorrect();
                Invoke("HideOK", 2);
                // TGuanka2Over ends by calling callback_over2, which picks stage 4 or the
                // game-over panel.
                StartCoroutine("TGuanka2Over");
            }
            else//---错误
            {
                GlobalParam.AddQuesError();
                mSound.PlayShort("错误", 1);
                mSound.PlayTipDefaultAb("错啦再仔细观察一下" + ApkInfo.GetTipsLastName(), 1, false);
                for (int i = 0; i < mAnimals.Count; i++)
                {
                    mAnimals[i].PlayError();
                }
                Invoke("InvokeOK", 1f);
            }
        }

    }

    /// <summary>
    /// Runs one second after a wrong answer to show the released sprite and allow another try.
    /// </summary>
    private void InvokeOK()
    {
        mSound.PlayShort("button_up", 1);
        mOK.image.sprite = ResManager.GetSprite("animaleatapple_sprite", "ok_btn_up");
        temp_can_click_ok = true;
    }
    /// <summary>
    /// The button is created once, so ClickOK is attached once; each call resets the sprite and the
    /// click flag before sliding it in.
    /// </summary>
    public void ShowOK()
    {
        if (null == mOK)
        {
            mOK = UguiMaker.newButton("mOK", transform, "animaleatapple_sprite", "ok_btn_up");
            mOK.onClick.AddListener(ClickOK);
        }
        mOK.image.sprite = ResManager.GetSprite("animaleatapple_sprite", "ok_btn_up");
        temp_can_click_ok = true;

        StartCoroutine("TShowOK");
    }
    public void HideOK()
    {
        temp_can_click_ok = false;
        StartCoroutine("THideOK");
    }
    /// <summary>
    /// Slides at x 582 from y -gHeight/2 - 50 up to -gHeight/2 + 80, easing out over 25 steps, then
    /// snaps to the end.
    /// </summary>
    private IEnumerator TShowOK()
    {
        Vector3 pos0 = new Vector3(582, Common.gHeight * -0.5f + 80, 0), pos1 = new Vector3(582, Common.gHeight * -0.5f - 50, 0);
        for (float f = 0; f < 1; f += 0.04f)
        {
            mOK.image.rectTransform.anchoredPosition3D = Vector3.Lerp(pos1, pos0, Mathf.Sin(Mathf.PI * 0.5f * f));
            yield return new WaitForSeconds(0.01f);
        }
        mOK.image.rectTransform.anchoredPosition3D = pos0;
    }
    /// <summary>
    /// Reverse of TShowOK; HideOK has already cleared the click flag.
    /// </summary>
    private IEnumerator THideOK()
    {
        Vector3 pos0 = new Vector3(582, Common.gHeight * -0.5f + 80, 0), pos1 = new Vector3(582, Common.gHeight * -0.5f - 50, 0);
        for (float f = 0; f < 1; f += 0.04f)
        {
            mOK.image.rectTransform.anchoredPosition3D = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * f));
            yield return new WaitForSeconds(0.01f);
        }
        mOK.image.rectTransform.anchoredPosition3D = pos1;
    }
    /// <summary>
    /// Drops every apple still under mTheAppleParent, fades the three tree layers, waits 5.3
    /// seconds and calls callback_over2.
    /// </summary>
    private IEnumerator TGuanka2Over()
    {
        for (int i = 0; i < mTheAppleParent.childCount; i++)
        {
            // Random.Range(0, 1000) gives 0 to 999, so delays run from 0 to 1.998 seconds.
            float time = UnityEngine.Random.Range(0, 1000) / 1000f * 2;
            mTheAppleParent.GetChild(i).GetComponent<AnimalEatAppleTheApple>().FallDown(time);
        }
        Color32 bcor0 = mTree0.color, bcor1 = mTree1.color, bcor2 = mTree2.color;
        Color32 ecor0 = new Color32(0x9b, 0xb4, 0x25, 0xff), ecor1 = new Color32(0xba, 0xdb, 0x1a, 0xff), ecor2 = new Color32(0xd8, 0xf2, 0x26, 0xff);
        // The fade starts from the current colours and takes about 34 steps of 0.03.
        for (float f = 0; f < 1; f += 0.03f)
        {
            mTree0.color = Color32.Lerp(bcor0, ecor0, f);
            mTree1.color = Color32.Lerp(bcor1, ecor1, f);
            mTree2.color = Color32.Lerp(bcor2, ecor2, f);
            yield return new WaitForSeconds(0.01f);
        }
        yield return new WaitForSeconds(5.3f);
        callback_over2();
    }
    /// <summary>
    /// Restart after the game-over panel: closes the curtains, destroys the tree apples and the
    /// tree, calls Reset, and half a second later opens the curtains over the new stage 1.
    /// </summary>
    private IEnumerator TResetKillGuanka2()
    {
        Image bu0 = UguiMaker.newImage("bu0", transform, "animaleatapple_sprite", "2bu0");
        Image bu1 = UguiMaker.newImage("bu1", transform, "animaleatapple_sprite", "2bu0");
        bu0.rectTransform.sizeDelta = new Vector2(980, Common.gHeight - 30);
        bu1.rectTransform.sizeDelta = new Vector2(980, Common.gHeight - 30);
        bu0.type = Image.Type.Tiled;
        bu1.type = Image.Type.Tiled;
        bu0.rectTransform.pivot = new Vector2(1, 1);
        bu1.rectTransform.pivot = new Vector2(0, 1);
        for (int i = 0; i < 3; i++)
        {
            Image temp = UguiMaker.newImage("image", bu0.transform, "animaleatapple_sprite", "2bu1");
            temp.rectTransform.pivot = new Vector2(1, 1);
            temp.rectTransform.sizeDelta = new Vector2(388, 128);
            temp.rectTransform.anchoredPosition = new Vector2(490 - i * 388, bu0.rectTransform.sizeDelta.y * 0.5f);
        }
        for (int i = 0; i < 3; i++)
        {
            Image temp = UguiMaker.newImage("image", bu1.transform, "animaleatapple_sprite", "2bu1");
            temp.rectTransform.pivot = new Vector2(0, 1);
            temp.rectTransform.sizeDelta = new Vector2(388, 128);
            temp.rectTransform.anchoredPosition = new Vector2(-490 + i * 388, bu0.rectTransform.sizeDelta.y * 0.5f);
        }

        for (float f = 0; f < 1; f += 0.02f)
        {
            float x = Mathf.Sin(Mathf.PI * 0.5f * f);
            bu0.rectTransform.anchoredPosition = Vector2.Lerp(new Vector2(-784, Common.gHeight * 0.5f), new Vector2(0, Common.gHeight * 0.5f), x);
            bu1.rectTransform.anchoredPosition = Vector2.Lerp(new Vector2(784, Common.gHeight * 0.5f), new Vector2(0, Common.gHeight * 0.5f), x);
            yield return new WaitForSeconds(0.01f);
        }
        bu0.rectTransform.anchoredPosition = new Vector2(0, Common.gHeight * 0.5f);
        bu1.rectTransform.anchoredPosition = new Vector2(0, Common.gHeight * 0.5f);
        // Both are destroyed so that TShowGuanka2 builds a new apple parent and tree next time.
        Destroy(mTheAppleParent.gameObject);
        Destroy(mTree.gameObject);
        // Reset starts its own coroutine while this one goes on, so stage 1 is laid out behind the
        // closed curtains.
        Reset();
        yield return new WaitForSeconds(0.5f);
        for (float f = 0; f < 1; f += 0.02f)
        {
            float x = Mathf.Sin(Mathf.PI * 0.5f * f);
            bu0.rectTransform.anchoredPosition = Vector2.Lerp(new Vector2(0, 400), new Vector2(-784, 400), x);
            bu1.rectTransform.anchoredPosition = Vector2.Lerp(new Vector2(0, 400), new Vector2(784, 400), x);
            yield return new WaitForSeconds(0.01f);
        }
        bu0.rectTransform.anchoredPosition = new Vector2(-784, 400);
        bu1.rectTransform.anchoredPosition = new Vector2(784, 400);
        Destroy(bu0.gameObject);
        Destroy(bu1.gameObject);
    }
    /// <summary>
    /// Counts callback_over1 calls in one round; TGuide and TShowGuanka1 set it back to 0.
    /// </summary>
    private int temp_callback_count;
    /// <summary>
    /// Acts only on exactly the fourth call. The stage goes up by one and SetGuanka applies it: up
    /// to 2 the line round repeats, above that the tree scene starts. Further calls do nothing
    /// until the count is reset.
    /// </summary>
    public void callback_over1()
    {
        temp_callback_count++;
        if (temp_callback_count == 4)
        {
            mdata_guanka++;
            SetGuanka(mdata_guanka);
            if (mdata_guanka <= 2)
                StartCoroutine("TShowGuanka1");
            else
                StartCoroutine("TShowGuanka2");
        }
    }
    /// <summary>
    /// From stage 3 it moves to 4 and reruns TShowGuanka2. At 4 it shows the game-over panel with 4
    /// and ResetKillGuanka2 as the callback.
    /// </summary>
    public void callback_over2()
    {
        if (mdata_guanka == 4)
        {
            GameOverCtl.GetInstance().Show(4, ResetKillGuanka2);
        }
        else
        {
            mdata_guanka++;
            SetGuanka(mdata_guanka);
            StartCoroutine("TShowGuanka2");
        }

    }

}

/*
 * Runs a three-level mini game. In level one a cube character shows four number texts that are
 * filled in through a pop-up number pad. In level two the player picks shapes, and those with mID
 * 2 are handed to a cat. In level three the player marks shapes in a scene prefab and presses a
 * submit button. Start waits half a second, then setGameData builds each level inside gameContain
 * through a TCreateGame coroutine, and each solved question goes through TNextGame, which rebuilds
 * the same level, moves to the next one or shows the game-over panel. Update routes pointer
 * presses by raycast, inPass blocks it, and the shared progress lives in mGuanka.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

public class CuboidIsMeCtr : MonoBehaviour
{
    /// <summary>
    /// Assigned only in TInit after the half-second start-up delay, so it is not set by this
    /// instance before then.
    /// </summary>
    public static CuboidIsMeCtr mTransform { get; set; }

    public Guanka mGuanka = new Guanka();
    /// <summary>
    /// Progress counters: guanka is the current level, currQue the 1-based question within it,
    /// allQue the number of questions that finish it, and chooseNum the marking target in level
    /// three.
    /// </summary>
    public class Guanka
    {
        public Guanka()
        {
            // Level three is the last one; TNextGame ends the game once guanka passes this value.
            guanka_last = 3;
        }
        public int guanka { get; set; }
        public int guanka_last { get; set; }

        public int currQue { get; set; }
        public int allQue { get; set; }

        public int chooseNum { get; set; }

        /// <summary>
        /// Resets currQue to 1 and sets allQue per level, e.g. Set(2) gives two level-two questions
        /// before TNextGame moves on; levels 4 and 5 leave allQue unchanged.
        /// </summary>
        public void Set(int _guanka)
        {
            guanka = _guanka;
            currQue = 1;
            switch (_guanka)
            {
                case 1:
                    allQue = 4;
                    break;
                case 2:
                    allQue = 2;
                    break;
                case 3:
                    // Cleared here, then drawn again by TCreateGame3 for each question.
                    chooseNum = 0;
                    allQue = 2;
                    break;
                case 4:
                    break;
                case 5:
                    break;
            }
        }
    }

    Vector3 temp_select_offset = Vector3.zero;

    RawImage bg { get; set; }

    GuideHandCtl mClickGuide;

    /// <summary>
    /// While true, Update ignores all pointer input; the level builders hold it during their build
    /// animations, and a passed submit holds it until the next question is built.
    /// </summary>
    public bool inPass { get; set; }

    #region -- Awake and Start

    SoundManager mSound { get; set; }

    /// <summary>
    /// Added in Awake so the sound manager exists before Start schedules begin.
    /// </summary>
    void Awake()
    {
        mSound = gameObject.AddComponent<SoundManager>();

    }

    void Start()
    {
        // Only the first background is created here; later levels swap its texture in resetbg.
        bg = UguiMaker.newRawImage("bg", transform, "cuboidisme_texture", "bg_1"); 
        StartCoroutine(TInit());

    }

    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.5f);
        mTransform = this;
        begin();

    }

    /// <summary>
    /// Callback given to the game-over panel for restarting.
    /// </summary>
    void reGame()
    {
        begin(false);
    }

    /// <summary>
    /// Starts from level one; on the first start isInit is true and the background made in Start is
    /// kept, while a replay reloads it.
    /// </summary>
    void begin(bool isInit = true)
    {
        mSound.PlayBgAsync("bgmusic_loop1", "bgmusic_loop1", 0.15f);
        setGameData(1, isInit);

    }

    #endregion

    #region -- Update

    /// <summary>
    /// Set when the submit button is pressed and consumed on the next release, so a release
    /// anywhere after that press counts as a submit.
    /// </summary>
    bool isdown { get; set; }

    void Update()
    {
        if (inPass) { return; }
        if (Input.GetMouseButtonDown(0))
        {
            // Every 2D collider under the pointer is checked in the returned order; the first one
            // matching a case below is handled and the loop stops, while hits that match nothing
            // fall through to the next hit.
            RaycastHit2D[] rhinfo = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (rhinfo != null)
            {
                for (int i = 0; i < rhinfo.Length; i++)
                {
                    var obj = rhinfo[i].collider.gameObject;

                    var spine = obj.GetComponent<CuboidIsMeSpine>();
                    if (null != spine && mGuanka.guanka == 1)
                    {
                        spine.stateCtr();
                        break;
                    }
                    // A text's input line is its child named "line"; the number pad opens 140
                    // units below that line.
                    if (obj.name == "line")
                    {
                        closeHand();
                        // Remembered so the number-pad callbacks know which text receives the
                        // typed value.
                        CuboidIsMeText.gSelect = obj.transform.parent.gameObject.GetComponent<CuboidIsMeText>();

                        var pos = CuboidIsMeText.gSelect.linePos() + CuboidIsMeText.gSelect.transform.localPosition
                            + new Vector3(0f, -140f, 0f);
                        showInput(pos);
                        break;
                    }
                    var submitgo = obj.GetComponent<Image>();
                    // The isdown guard ignores further presses until the release has been handled.
                    if (null != submitgo && submitgo.name == "submit" && !isdown)
                    {
                        mSound.PlayShort("button_down");
                        isdown = true;
                        submit.sprite = ResManager.GetSprite("cuboidisme_sprite", "btn_ok_down");
                        break;
                    }
                    var shape = obj.GetComponent<CuboidIsMeShape>();
                    if (null != shape)
                    {
                        closeHand();
                        mSound.PlayShort("button_down");
                        if (mGuanka.guanka == 2)
                        {
                            // In level two the picked shape shrinks from its 0.8 spawn scale while
                            // it is held.
                            shape.transform.localScale = Vector3.one * 0.6f;
                        }
                        CuboidIsMeShape.gSelect = shape;
                        break;
                    }

                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            // On release the selected shape is always cleared, whatever the level.
            if (null != CuboidIsMeShape.gSelect)
            {
                if (mGuanka.guanka == 2)
                {
                    closeHand();
                    // Only shapes with mID 2 are accepted by the cat; any other shape counts as an
                    // error and is restored to its 0.8 spawn scale.
                    if (CuboidIsMeShape.gSelect.mID != 2)
                    {
                        mSound.PlayShort("cuboidisme_sound", "蜜蜂no");
                        GlobalParam.AddQuesError();
                        CuboidIsMeShape.gSelect.playErr();
                        CuboidIsMeShape.gSelect.transform.localScale = Vector3.one * 0.8f;
                        CuboidIsMeShape.gSelect = null;
                        mSound.PlayTip("cuboidisme_sound", "game-tips3-4-7-12" + ApkInfo.GetTipsLastName());
                    }
                    else
                    {
                        GlobalParam.AddQuesCorrect();
                        mSound.PlayShort("button_move");
                        CuboidIsMeShape.gSelect.closeShadow();
                        CuboidIsMeShape.gSelect.transform.SetAsLastSibling();
                        cat.addShape(CuboidIsMeShape.gSelect);
                        // Stopping by name before starting keeps a single pending check, so the
                        // 1.5-second wait counts from the latest accepted shape.
                        StopCoroutine("TDelayCheck");
                        StartCoroutine("TDelayCheck");
                        CuboidIsMeShape.gSelect = null;

                    }
                }
                else
                {
                    // In the other levels a release passes the shape to markLine, which handles
                    // the mark itself.
                    CuboidIsMeShape.gSelect.markLine();
                    CuboidIsMeShape.gSelect = null;
                }
            }

            if (isdown)
            {

                // The submit is judged only on release. A pass locks input, plays the star burst
                // and schedules the next question. A fail restores the up sprite so the button can
                // be pressed again.
                if (checkMarkResult())
                {
                    inPass = true;
                    GlobalParam.AddQuesCorrect();
                    // The effect is parented to submit, so it is destroyed with a rebuilt
                    // container and, since Unity treats destroyed objects as null, created again
                    // here.
                    if (null == mOKBtn_Effect)
                    {
                        mOKBtn_Effect = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
                        mOKBtn_Effect.gameObject.InitGameObj(submit.transform, "okbtn_effect", Vector3.zero);
                    }
                    mSound.PlayShort("正确按钮喷发星星");
                    inPass = true;
                    mOKBtn_Effect.Play();

                    mSound.PlayTip("cuboidisme_sound", "game-tips3-4-7-13" + ApkInfo.GetTipsLastName());

                    StartCoroutine(TNextGame(3f));
                }
                else
                {
                    mSound.PlayTip("cuboidisme_sound", "game-tips3-4-7-17" + ApkInfo.GetTipsLastName());
                    submit.sprite = ResManager.GetSprite("cuboidisme_sprite", "btn_ok_up");
                    GlobalParam.AddQuesError();
                }

                isdown = false;
            }

        }
    }
    #endregion

    #region -- game2

    /// <summary>
    /// Level-three check that passes only when the number of marked shapes equals chooseNum and
    /// every shape with mID 2 is marked. With chooseNum 3 and three mID 2 shapes, marking exactly
    /// those passes. Marking two of them plus one other shape also gives 3 marks but fails on the
    /// unmarked target.
    /// </summary>
    bool checkMarkResult()
    {
        bool isResult = true;
        int count = scene.transform.childCount;
        int numMark = 0;
        List<CuboidIsMeShape> chooses = new List<CuboidIsMeShape>();
        for (int i = 0; i < count; i++)
        {
            // Every direct child of the scene is expected to carry a CuboidIsMeShape.
            var shape = scene.transform.GetChild(i).gameObject.GetComponent<CuboidIsMeShape>();
            if (shape.isMark)
            {
                numMark++;
            }

            if (shape.mID == 2)
            {
                chooses.Add(shape);
            }
        }
        if (numMark == mGuanka.chooseNum)
        {
            for (int i = 0; i < chooses.Count; i++)
            {
                var cs = chooses[i];
                if (!cs.isMark)
                {
                    isResult = false;
                    break;
                }
            }

        }
        else
        {
            isResult = false;
        }

        return isResult;
    }


    /// <summary>
    /// Level-two delayed check, started by name from Update after each accepted shape.
    /// </summary>
    IEnumerator TDelayCheck()
    {
        yield return new WaitForSeconds(1.5f);
        checkChooseResult();
    }

    /// <summary>
    /// Level two passes once no shape with mID 2 is still parented to shapeGo; otherwise nothing
    /// happens and play continues.
    /// </summary>
    void checkChooseResult()
    {
        bool isResult = true;
        for (int i = 0; i < shapes.Count; i++)
        {
            var shape = shapes[i];
            if (shape.transform.parent == shapeGo.transform
                && shape.mID == 2)
            {
                isResult = false;
                break;
            }
        }

        if (isResult)
        {
            mSound.PlayTip("cuboidisme_sound", "game-tips3-4-7-15" + ApkInfo.GetTipsLastName());
            mSound.PlayShort("cuboidisme_sound" ,"蜜蜂yes");
            cat.PlaySuc();
            StartCoroutine(TNextGame(3.0f));
        }


    }

    #endregion

    #region -- input
    EquationInput inputobj { get; set; }


    /// <summary>
    /// 显示输入控件
    /// </summary>
    /// <param name="pos"></param>
    private void showInput(Vector3 pos)
    {
        // The number pad is built once with its colours, layout and callbacks, then reused and
        // only moved and shown again for each line clicked.
        if (null == inputobj)
        {
            InputData nInputData = new InputData();
            nInputData.bgcolor = new Color(255.0f / 255.0f, 255.0f / 255.0f, 89.0f / 255.0f, 255.0f / 255.0f);
            nInputData.color_blockBG = new Color(251.0f / 255.0f, 191.0f / 255.0f, 0.0f / 255.0f, 255.0f / 255.0f);
            nInputData.color_blockNum = new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
            nInputData.nConstraintCount = 3;
            nInputData.fNumScale = 0.3f;
            nInputData.mid = "0";
            nInputData.vCellSize = new Vector2(95.0f, 65.0f);
            nInputData.vBgSize = new Vector2(357, 272);
            nInputData.color_blockUp = new Color(251.0f / 255.0f, 191.0f / 255.0f, 0.0f / 255.0f, 255.0f / 255.0f);
            nInputData.color_blockDown = new Color(229f / 255.0f, 155.0f / 255.0f, 0.0f / 255.0f, 255.0f / 255.0f);

            nInputData.strAlatsName = "cuboidisme";

            inputobj = UguiMaker.newGameObject("inputobj", transform).gameObject.AddComponent<EquationInput>();
            inputobj.init("cuboidisme", 3, false, true, nInputData);
            inputobj.SetInputNumberCallBack(getNumfromInputNumObj);
            inputobj.SetClearNumberCallBack(CleanInputNum);
            inputobj.SetFinishInputCallBack(FinishInputNum);
            inputobj.SetHideCallBack(closeMirr);
        }

        inputobj.transform.SetAsLastSibling();
        inputobj.transform.localPosition = pos;
        mSound.PlayShort("button_down");
        inputobj.ShowEffect(string.Empty);
    }
    #endregion

    #region -- mirr
    Image mirror { get; set; }
    /// <summary>
    /// Places the mirror on the left rotated 90 degrees, or on the right rotated -90 degrees when
    /// dic is 1, and reveals it 0.2 seconds later.
    /// </summary>
    void showMirr(int dic)
    {
        if (null == mirror)
        {
            // Created once and kept hidden until TShowMirr enables it.
            mirror = UguiMaker.newImage("mirror", transform, "cuboidisme_sprite", "mirrow");
            mirror.color = new Color(255.0f / 255.0f, 255.0f / 255.0f, 89.0f / 255.0f, 255.0f / 255.0f);
            mirror.enabled = false;
        }
        var pos = new Vector3(-180f, -240f, 0f);
        var rot = new Vector3(0, 0, 90f);
        if (dic == 1)
        {
            pos = new Vector3(180f, -240f, 0f);
            rot = new Vector3(0, 0, -90f);
        }

        mirror.transform.SetAsLastSibling();
        mirror.transform.localPosition = pos;
        mirror.transform.localEulerAngles = rot;

        StartCoroutine(TShowMirr());
    }

    IEnumerator TShowMirr()
    {
        yield return new WaitForSeconds(0.2f);
        mirror.enabled = true;
    }

    void closeMirr()
    {
        if (null != mirror)
        {
            mirror.enabled = false;
        }
    }

    #endregion

    #region --  input num callback
    /// <summary>
    /// Writes the typed value to the selected text and hides the pad; an empty entry is ignored,
    /// and int.Parse needs the string to hold a whole number.
    /// </summary>
    void getNumfromInputNumObj()
    {
        mSound.PlayShort("按钮点击正确");
        string inputNum = inputobj.strInputNum;
        if (inputNum == string.Empty)
        {
            return;
        }

        CuboidIsMeText.gSelect.setText(int.Parse(inputNum));

        inputobj.HideEffect(string.Empty);
    }

    void CleanInputNum()
    {
        mSound.PlayShort("音效0");
    }

    /// <summary>
    /// Judges the selected level-one text. A correct answer advances currQue, so the next setQue
    /// shows texts[currQue - 1], and checkResult runs three seconds later. A wrong answer leaves
    /// currQue unchanged and plays a tip chosen by whether it was the first question.
    /// </summary>
    void FinishInputNum()
    {
        string inputNum = inputobj.strInputNum;
        if (inputNum == string.Empty)
        {
            return;
        }

        mSound.PlayShort("button_up");

        if (CuboidIsMeText.gSelect.checkFix())
        {
            GlobalParam.AddQuesCorrect();
            if (mGuanka.currQue == 1)
            {
                mSound.PlayTip("cuboidisme_sound", "game-tips3-4-7-3" + ApkInfo.GetTipsLastName());
                // The first correct answer also turns the cube back to idle.
                cube.PlayTransformationToIdle();
                mGuanka.currQue++;
                StartCoroutine(TDelayCheck(3f));
            }
            else 
            {
                mGuanka.currQue++;
                // currQue has already moved on; getResult tells whether every text is now correct,
                // and that picks the tip.
                if (getResult())
                {
                    mSound.PlayTip("cuboidisme_sound", "game-tips3-4-7-8" + ApkInfo.GetTipsLastName());
                }
                else
                {
                    mSound.PlayTip("cuboidisme_sound", "你真棒" + ApkInfo.GetTipsLastName());
                }
                StartCoroutine(TDelayCheck(3f));
            }
            mSound.PlayShort("cuboidisme_sound", "蜜蜂yes");
            cube.PlaySuc();
        }
        else 
        {
            mSound.PlayShort("cuboidisme_sound","蜜蜂no");
            cube.PlayErr();
            GlobalParam.AddQuesError();
            string tipss = "game-tips3-4-7-4";
            if (mGuanka.currQue == 1)
            {
                tipss = "game-tips3-4-7-5";
            }
            mSound.PlayTip("cuboidisme_sound", tipss + ApkInfo.GetTipsLastName());
        }

    }


    /// <summary>
    /// Level-one delayed check, distinct from the parameterless level-two overload.
    /// </summary>
    IEnumerator TDelayCheck(float delay)
    {
        yield return new WaitForSeconds(delay);
        checkResult();
    }

    /// <summary>
    /// Background textures are named by level, e.g. level 2 loads "bg_2".
    /// </summary>
    void resetbg()
    {
        bg.texture = ResManager.GetTexture("cuboidisme_texture", "bg_" + mGuanka.guanka);
    }
    #endregion

    #region -- set game

    /// <summary>
    /// Destroying the old container also destroys everything parented under it, such as the submit
    /// button, so each question starts from an empty container.
    /// </summary>
    void rebuildContain()
    {
        if (null != gameContain)
        {
            Destroy(gameContain);
        }

        gameContain = UguiMaker.newGameObject("gameContain", transform);
    }
    GameObject gameContain { get; set; }

    /// <summary>
    /// Entry point for a level: it resets the counters and swaps the background, except on the very
    /// first start. It then starts the level's builder and calls Reset on the top title for level
    /// one and AddStar for later levels.
    /// </summary>
    void setGameData(int guanka, bool isinit = false)
    {
        mGuanka.Set(guanka);
        if (!isinit)
        {
            resetbg();
        }

        if (guanka == 1)
        {
            StartCoroutine(TCreateGame1());

            TopTitleCtl.instance.Reset();
        }
        else if (mGuanka.guanka == 2)
        {
            StartCoroutine(TCreateGame2());
            TopTitleCtl.instance.AddStar();
        }
        else
        {
            StartCoroutine(TCreateGame3());
            TopTitleCtl.instance.AddStar();
        }
    }


    /// <summary>
    /// 播放打开箱子的音效
    /// </summary>
    public void playOpenOrCloseBox()
    {
        mSound.PlayShort("08-蓝圈");
    }

    public void playCleanMarkSound()
    {
        mSound.PlayShort("进去");
    }

    public void  playMarkSound()
    {
        mSound.PlayShort("cuboidisme_sound", "addBox");
    }

    public void  playWalkSound()
    {
        mSound.PlayShort("cuboidisme_sound", "role_run");
    }
    #endregion

    #region -- game1
    CuboidIsMeSpine cube { get; set; }

    GameObject textContain { get; set; }

    /// <summary>
    /// Builds level one. The cube enters from off-screen, walks a three-point path and transforms.
    /// The four texts then appear, the first question is shown and the guide hand points at the
    /// first input. Input stays blocked for the whole sequence.
    /// </summary>
    IEnumerator TCreateGame1()
    {
        inPass = true;
        rebuildContain();
        var createPos = new Vector3(-1550f, -221f, 0);
        var pos1 = new Vector3(-866f, -221f, 0);
        var pos2 = new Vector3(-261f, -221f, 0);

        var prefab = "cuboid";
        cube = ResManager.GetPrefab("cuboidisme_prefab", prefab).AddComponent<CuboidIsMeSpine>();
        // Spawned at x -1550 and moved to pos1 half a second later.
        cube.gameObject.InitGameObj(gameContain.transform, prefab, createPos);
        cube.setData(prefab);
        cube.SetSpineName();
        yield return new WaitForSeconds(0.5f);
        cube.transform.localPosition = pos1;

        var pos11 = new Vector3(-500f, -221f, 0f);

        cube.moToEnd(new List<UnityEngine.Vector3>() { pos1, pos11 , pos2 }, null, 8.0f);

        yield return new WaitForSeconds(4.5f);

        cube.PlayIdleToTransformation();
        mSound.PlayTip("cuboidisme_sound", "game-tips3-4-7-2" + ApkInfo.GetTipsLastName(), 1f, true);
        yield return new WaitForSeconds(2.5f);
        pos1 = new Vector3(0f, 555f, 0f);

        textContain = UguiMaker.newGameObject("textContain", gameContain.transform);
        textContain.transform.localPosition = Vector3.zero;

        // Texts are created in this order, so currQue 1 to 4 map to all, yellow, blue and red
        // through setQue.
        var textNames = new List<string>() { "all", "yellow", "blue", "red" };
        var poss = new List<Vector3>()
            { new Vector3(342f, 181f, 0),
            new Vector3(402f, 90f, 0),
            new Vector3(402f, -20f, 0),
            new Vector3(402f, -110f, 0)};
        // Cleared so a replay does not keep texts from a destroyed container.
        texts.Clear();
        for (int i = 0; i < textNames.Count; i++)
        {
            var name = "text_" + textNames[i];
            var text = UguiMaker.newGameObject(name, textContain.transform).AddComponent<CuboidIsMeText>();
            text.setData(textNames[i], poss[i]);
            texts.Add(text);
        }
        pos2 = Vector3.zero;

        setQue();

        cube.setBox();
        yield return new WaitForSeconds(1.5f);
        GuideClick(texts[0].getInputPos(), new Vector3(6f, -26f, 0f));
        inPass = false;
    }

    void closeCube()
    {
        cube.PlayTransformationToIdle();
    }

    List<CuboidIsMeText> texts = new List<CuboidIsMeText>();

    /// <summary>
    /// Shows texts[currQue - 1], so currQue must lie between 1 and the number of texts; the spoken
    /// tip plays only when checkResult calls it.
    /// </summary>
    void setQue(bool isPlayTips = false)
    {
        var text = texts[mGuanka.currQue - 1];
        mSound.PlayShort("素材出现通用音效");
        if (isPlayTips)
        {
            mSound.PlayTip("cuboidisme_sound", "game-tips3-4-7-6" + ApkInfo.GetTipsLastName(), 1f ,true);
        }
        text.setQue();
    }

    /// <summary>
    /// Public hook that plays the error animation on the cube in level one or the cat in level two,
    /// then the error sound; level three has no character.
    /// </summary>
    public void playErrSound()
    {
        if (mGuanka.guanka == 1)
        {
            cube.PlayErr();
        }
        else if (mGuanka.guanka == 2)
        {
            cat.PlayErr();
        }
        mSound.PlayShort("错误");
    }

    /// <summary>
    /// Runs after a correct level-one answer. When every text is correct, the next step starts
    /// after 7.5 seconds for Chinese and after 4.5 seconds otherwise; if not, the next question is
    /// shown.
    /// </summary>
    public void checkResult()
    {

        bool isResult = getResult();
        if (isResult)
        {
            if (ApkInfo.IsChinese())
            { 
               StartCoroutine(TNextGame(7.5f));
            }
            else 
            {
                StartCoroutine(TNextGame(4.5f));
            }
        }
        else
        {
            setQue(true);
        }
    }

    /// <summary>
    /// True only if every text passes checkFix; the loop stops at the first one that fails.
    /// </summary>
    bool getResult()
    {
        bool isResult = true;
        for (int i = 0; i < texts.Count; i++)
        {
            var text = texts[i];
            if (!text.checkFix())
            {
                isResult = false;
                break;
            }
        }
        return isResult;
    }
    #endregion

    #region -- game2

    CuboidIsMeSpine cat { get; set; }

    GameObject shapeGo { get; set; }

    /// <summary>
    /// Builds one level-two question. The cat grows in, then the shapes pop in one by one on fixed
    /// slots, and on the first question the hand points at a shape with mID 2.
    /// </summary>
    IEnumerator TCreateGame2()
    {
        inPass = true;
        rebuildContain();
        var createPos = new Vector3(-1550f, -221f, 0);
        var pos1 = new Vector3(-866f, -221f, 0);
        var pos2 = new Vector3(-397f, -300f, 0);

        var prefab = "cat";
        cat = ResManager.GetPrefab("cuboidisme_prefab", prefab).AddComponent<CuboidIsMeSpine>();
        cat.gameObject.InitGameObj(gameContain.transform, prefab, createPos);
        cat.setData(prefab, true);
        cat.SetSpineName();
        cat.PlayIdle();
        cat.setBox();

        var scale1 = Vector3.zero;
        cat.transform.localScale = scale1;
        yield return new WaitForSeconds(0.2f);
        var scale2 = Vector3.one * 1.5f;

        mSound.PlayShort("素材出现通用音效");
        cat.transform.localPosition = pos2;
        // Ten steps of 0.01 seconds grow the scale toward 1.5, then the next line snaps it to the
        // exact target.
        for (float i = 0f; i < 1f; i += 0.1f)
        {
            cat.transform.localScale = Vector3.Lerp(scale1, scale2, i);
            yield return new WaitForSeconds(0.01f);
        }
        cat.transform.localScale = scale2;

        // Builds leng shapes in total, of which cubeNum have mID 2 and the rest take 1, 3 or 4.
        // For example, leng 6 and cubeNum 2 give two 2s and four others. leng must not exceed the
        // eight slots in poss.
        int leng = Common.GetRandValue(4, 8);

        int cubeNum = Common.GetRandValue(1,4);
        var numList = new List<int>();
        for (int i = 0; i < cubeNum; i++)
        {
            numList.Add(2);
        }
        var anther = leng - cubeNum;

        for (int i = 0; i < anther; i++)
        {
            // Each filler id is the first entry BreakRank returns for {1, 3, 4}.
            var id = Common.BreakRank(new List<int>() { 1, 3, 4 })[0];
            numList.Add(id);
        }
        shapeGo = UguiMaker.newGameObject("shapeGo", gameContain.transform);

        // Shape i is placed at slot poss[i], following this order.
        numList = Common.BreakRank(numList);
        var poss = new List<Vector3>()
            { new Vector3(9, 142, 0),
            new Vector3(261, 142, 0),
            new Vector3(467, 142, 0),
            new Vector3(96, -51, 0),
            new Vector3(358, -51, 0),
            new Vector3(9, -219, 0),
            new Vector3(261, -219, 0),
            new Vector3(467, -219, 0)};

        scale1 = Vector3.zero;
        scale2 = Vector3.one * 0.8f;
        yield return new WaitForSeconds(0.5f);

        shapes.Clear();
        CuboidIsMeShape shapedemo = null;
        for (int i = 0; i < numList.Count; i++)
        {
            var shape = UguiMaker.newGameObject("shape_" + i, shapeGo.transform).AddComponent<CuboidIsMeShape>();
            shape.setData(numList[i], poss[i]);

            mSound.PlayShort("素材出现通用音效");
            for (float j = 0f; j < 1f; j += 0.1f)
            {

                shape.transform.localScale = Vector3.Lerp(scale1, scale2, j);
                yield return new WaitForSeconds(0.01f);
            }

            shape.transform.localScale = scale2;

            // The last shape with mID 2 becomes the guide target.
            if (numList[i] == 2)
            {
                shapedemo = shape;
            }

            shapes.Add(shape);
        }

        mSound.PlayTip("cuboidisme_sound", "game-tips3-4-7-11" + ApkInfo.GetTipsLastName(), 1f, true);

        if (mGuanka.currQue == 1)
        {
            GuideClick(shapedemo.transform.position, new Vector3(6f, -26f, 0f));
        }

        inPass = false;

    }

    /// <summary>
    /// Holds every shape of the current level-two question, including those already given to the
    /// cat.
    /// </summary>
    List<CuboidIsMeShape> shapes = new List<CuboidIsMeShape>();
    /// <summary>
    /// 重新整理土块的index
    /// </summary>
    void rebuildShapeIndex()
    {
        // Moves the shapes still under shapeGo to the top of its sibling order in list order, and
        // leaves shapes parented elsewhere untouched.
        for (int i = 0; i < shapes.Count; i++)
        {
            var shape = shapes[i];
            if (shape.transform.parent == shapeGo.transform)
            {
                shape.transform.SetAsLastSibling();
            }
        }
    }
    #endregion


    #region -- game3

    CuboidIsMeSceneCtr scene { get; set; }
    /// <summary>
    /// Builds one level-three question. The drawn chooseNum and rand pick the scene prefab, e.g. 2
    /// and 3 load "scene_2_3". The submit button then slides in, and on the first question the hand
    /// points at the shape getDEmoShape finds.
    /// </summary>
    IEnumerator TCreateGame3()
    {
        inPass = true;
        rebuildContain();
        mGuanka.chooseNum = Common.GetRandValue(1, 5);
        var rand = Common.GetRandValue(1, 5);
        var sceneName = "scene_" + mGuanka.chooseNum + "_" + rand;
        scene = ResManager.GetPrefab("cuboidisme_prefab", sceneName).AddComponent<CuboidIsMeSceneCtr>();
        scene.gameObject.InitGameObj(gameContain.transform, sceneName, Vector3.zero);

        yield return new WaitForSeconds(0.01f);

        showSubmit();

        if (mGuanka.currQue == 1)
        {
            GuideClick(scene.getDEmoShape().transform.position, new Vector3(6f, -26f, 0f));
        }
        mSound.PlayTip("cuboidisme_sound", "game-tips3-4-7-16" + ApkInfo.GetTipsLastName(), 1f, true);
        inPass = false;
    }

    #endregion

    #region 

    /// <summary>
    /// Advances after a passed question. For level two, allQue is 2: the first pass moves currQue
    /// from 1 to 2 and rebuilds level two, and the second moves it to 3 and starts level three.
    /// Past level three the music stops and the game-over panel is shown with reGame as its
    /// restart.
    /// </summary>
    IEnumerator TNextGame(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        mGuanka.currQue++;
        if (mGuanka.currQue > mGuanka.allQue)
        {
            mGuanka.guanka++;
            if (mGuanka.guanka > mGuanka.guanka_last)
            {
                mSound.StopBg();
                TopTitleCtl.instance.AddStar();
                yield return new WaitForSeconds(1.0f);
                GameOverCtl.GetInstance().Show(mGuanka.guanka_last, reGame);
            }
            else
            {
                setGameData(mGuanka.guanka);
            }
        }
        else
        {
            // Level one has no branch here, so it only moves on through the level change above.
            if (mGuanka.guanka == 2)
            {
                StartCoroutine(TCreateGame2());
            }
            else if (mGuanka.guanka == 3)
            {
                StartCoroutine(TCreateGame3());
            }
        }
    }

    #endregion

    #region -- submit
    Image submit { get; set; }

    


    /// <summary>
    /// The button and its 100 by 100 collider are created the first time in each container. If the
    /// button still exists but is hidden, it is brought to the front with its up sprite. Either
    /// way, TShowSub slides it in.
    /// </summary>
    void showSubmit()
    {
        if (null == submit)
        {
            submit = UguiMaker.newImage("submit", gameContain.transform, "cuboidisme_sprite", "btn_ok_up");
            var collider = submit.gameObject.AddComponent<BoxCollider2D>();
            collider.size = new Vector2(100, 100);
            submit.transform.localPosition = new Vector3(523f, -326f, 0f) + new Vector3(0, -300f, 0f);
            submit.transform.localScale = Vector3.one;
        }
        else
        {
            if (!submit.enabled)
            {
                submit.transform.SetAsLastSibling();
                submit.sprite = ResManager.GetSprite("cuboidisme_sprite", "btn_ok_up");
            }

        }

        StartCoroutine(TShowSub());
    }

    /// <summary>
    /// Slides the button up 300 units to its resting spot in 20 steps of 0.01 seconds.
    /// </summary>
    IEnumerator TShowSub()
    {
        mSound.PlayShort("素材出现通用音效");
        var pos1 = new Vector3(523f, -326f, 0f) + new Vector3(0f, -300f, 0f);
        submit.transform.localPosition = pos1;
        submit.enabled = true;
        var pos2 = new Vector3(523f, -326f, 0f);
        for (float i = 0f; i < 1f; i += 0.05f)
        {
            submit.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            yield return new WaitForSeconds(0.01f);
        }
        submit.transform.localPosition = pos2;
    }

    /// <summary>
    /// Hides the image only; showSubmit reads this flag to restore the up sprite.
    /// </summary>
    void closeSubmit()
    {
        if (null != submit)
        {
            submit.enabled = false;
        }



    }
    #endregion

    #region

    ParticleSystem mOKBtn_Effect { get; set; }
    ParticleSystem mBtn_Effect { get; set; }

    /// <summary>
    /// Creates the guide hand once, brings it to the front and points it at a world position
    /// shifted by a local offset.
    /// </summary>
    public void GuideClick(Vector3 _worldPos, Vector3 _localOffset)
    {
        if (mClickGuide == null)
        {
            mClickGuide = GuideHandCtl.Create(transform);
        }
        mClickGuide.transform.SetAsLastSibling();
        mClickGuide.GuideTipClick(0.8f, 0.7f, true, true, "hand1");
        mClickGuide.SetClickTipPos(_worldPos);
        mClickGuide.SetClickTipOffsetPos(_localOffset, 1);
    }

    /// <summary>
    /// Stops the guide hand if one exists, so the first pick or line click dismisses it.
    /// </summary>
    void closeHand()
    {
        if (null != mClickGuide)
        {
            mClickGuide.StopClick();
        }
    }
    #endregion

}

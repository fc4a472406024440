/*
 * Runs a sorting game in which animals ride in on a car, step onto a stage, and must be grouped
 * into left, middle and right sides. setGameData builds each level: Guanka.Set picks the animal
 * count, getDicNum splits it into three groups of at least two, and the roles are loaded into one
 * incoming car. Update handles all pointer input: hat taps open a colour picker, role presses
 * start a drag, and a press on the submit button is judged by checkFinish on release. Level 1 is
 * judged on hat colours, other levels on roles dropped into the three take cars. A pass locks
 * input through inPass and runs TPlayCarScale, then TnextGame, which builds the next level or
 * shows the game-over screen after guanka_last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using System;

/// <summary>
/// Builds its own hierarchy in Start; the order of the children created there decides draw order,
/// since later uGUI siblings render on top.
/// </summary>
public class LearnLeftMiddleRightCtr : MonoBehaviour
{
    /// <summary>
    /// Holds the state of the current level: its number, how many animals it uses, and every role
    /// created for it, grouped by side. One instance serves the whole game and is reset by Set at
    /// the start of each level.
    /// </summary>
    public class Guanka
    {
        public int guanka
        {
            get;
            set;
        }
        /// <summary>
        /// Number of animals in the level; setGameData splits it across the three sides and reads
        /// that many entries of animalIDs, so it must stay between 6 and 8: below 6 getDicNum finds
        /// no split, above 8 animalIDs runs out.
        /// </summary>
        public int allNum;
        public int guanka_last
        {
            get;
            set;
        }
        public Guanka()
        {
            // Level after which TnextGame ends the game instead of building another; with 2,
            // levels 1 and 2 are played.
            guanka_last = 2;
        }

        /// <summary>
        /// All roles of the level in the order they board the car; spineleft, spinemiddle and
        /// spineright hold the same roles split by side, which checkFinish reads in level 1.
        /// </summary>
        public List<LearnLMRSpine> spines = new List<LearnLMRSpine>();
        public List<LearnLMRSpine> spineleft = new List<LearnLMRSpine>();
        public List<LearnLMRSpine> spinemiddle = new List<LearnLMRSpine>();
        public List<LearnLMRSpine> spineright = new List<LearnLMRSpine>();

        public List<int> animalIDs
        {
            get;
            set;
        }
        /// <summary>
        /// Resets the level. The previous roles' objects are destroyed before the lists are
        /// cleared, since clearing alone would leave them in the scene.
        /// </summary>
        public void Set(int _guanka)
        {
            guanka = _guanka;
            List<int> ids = new List<int>();
            ids.Add(1);
            ids.Add(3);
            ids.Add(8);
            ids.Add(10);
            ids.Add(6);
            ids.Add(7);
            ids.Add(9);
            ids.Add(14);


            // Eight distinct animal IDs; setGameData takes them from the front of this list, one
            // per role, so no animal appears twice in a level.
            animalIDs = Common.BreakRank<int>(ids);
            allNum = Common.GetRandValue(6, 8);
            for (int i = 0; i < spines.Count; i++)
            {
                if (null != spines[i])
                {
                    GameObject.Destroy(spines[i].gameObject);
                }
            }
            spines.Clear();
            spineleft.Clear();
            spinemiddle.Clear();
            spineright.Clear();
            switch (_guanka)
            {
                case 1:
                    break;
                case 2:
                    // Eight animals give getDicNum six possible splits: the orderings of 2+2+4 and
                    // of 2+3+3.
                    allNum = 8;
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
            }
        }
    }
    /// <summary>
    /// Static handle on the running controller, assigned in TInit after a half-second delay, so it
    /// does not point at this instance before then.
    /// </summary>
    public static LearnLeftMiddleRightCtr mTransform
    {
        get;
        set;
    }
    private RawImage bg
    {
        get;
        set;
    }
    private RawImage bgtop
    {
        get;
        set;
    }
    public Guanka mGuanka = new Guanka();
    /// <summary>
    /// While true, Update ignores all pointer input; set when a submit passes and cleared when the
    /// take cars have parked or the level-1 guide hand appears.
    /// </summary>
    private bool inPass
    {
        get;
        set;
    }
    private bool isPlayBg;
    private SoundManager mSound
    {
        get;
        set;
    }
    private GameObject carContain
    {
        get;
        set;
    }
    public GameObject roleContain
    {
        get;
        set;
    }

    void Awake()
    {
        // Added in Awake so the sound manager exists before Start and the coroutines it launches.
        mSound = gameObject.AddComponent<SoundManager>();
    }
    // Use this for initialization
    void Start()
    {
        // Creation order sets draw order: background, the car layer, the stage, the role layer
        // above it, and the top overlay last over everything.
        bg = UguiMaker.newRawImage("bg", transform, "learnleftmiddleright_texture", "bg", false);
        carContain = UguiMaker.newGameObject("carContain", transform);
        RawImage stage = UguiMaker.newRawImage("stage", transform, "learnleftmiddleright_texture", "rolestage", false);
        stage.rectTransform.sizeDelta = new Vector2(1734, 560);
        stage.transform.localPosition = new Vector3(0, -200, 0);
        roleContain = UguiMaker.newGameObject("roleContain", transform);

        bgtop = UguiMaker.newRawImage("bg_top", transform, "learnleftmiddleright_texture", "bg_top", false);
        bgtop.rectTransform.pivot = new Vector2(0.5f, 1);
        // The overlay hangs from its top edge (pivot y = 1) placed at y = gHeight / 2, the upper
        // edge, and spans the full height.
        bgtop.rectTransform.sizeDelta = new Vector2(1734, Common.gHeight);
        bgtop.transform.localPosition = new Vector3(0, Common.gHeight * 0.5f, 0);

        // Level setup runs in a coroutine, half a second after the scene objects exist.
        StartCoroutine(TInit());
    }
    public void PopTopbg()
    {
        // Brings the top overlay back in front of any children added to this transform after it,
        // such as the submit button or the colour picker.
        bgtop.transform.SetAsLastSibling();
    }
    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.5f);
        mTransform = this;
        begin(true);
    }

    private void reGame()
    {
        begin(false);
    }
    /// <summary>
    /// Starts a game from level 1: prepares the ten stage slots OutFromCar sends roles to and the
    /// five colour numbers, each passed through Common.BreakRank, then builds level 1.
    /// </summary>
    void begin(bool isInit = true)
    {
        List<Vector3> pos = new List<Vector3>();
        pos.Add(new Vector3(489, -112, 0));
        pos.Add(new Vector3(415, -333, 0));
        pos.Add(new Vector3(298, -114, 0));
        pos.Add(new Vector3(221, -328, 0));
        pos.Add(new Vector3(104, -134, 0));
        pos.Add(new Vector3(-17, -345, 0));
        pos.Add(new Vector3(-164, -154, 0));
        pos.Add(new Vector3(-401, -87, 0));
        pos.Add(new Vector3(-476, -345, 0));
        pos.Add(new Vector3(-278, -321, 0));
        stageRolePoss = Common.BreakRank<Vector3>(pos);

        List<int> _colors = new List<int>();
        _colors.Add(1);
        _colors.Add(2);
        _colors.Add(3);
        _colors.Add(4);
        _colors.Add(5);
        // colors feeds both the picker's choices and, indexed modulo 5, the colour each role is
        // given in setData.
        colors = Common.BreakRank<int>(_colors);

        setGameData(1, true);
    }
    private List<Vector3> stageRolePoss
    {
        get;
        set;
    }
    private List<int> colors
    {
        get;
        set;
    }
    private LearnLMRColor colorInput
    {
        get;
        set;
    }
    private ParticleSystem mOKBtn_Effect
    {
        get;
        set;
    }
    private bool isdownSub
    {
        get;
        set;
    }
    private LearnLMRCar spine_out_from_car
    {
        get;
        set;
    }
    /// <summary>
    /// A dragged role is held 80 units below the pointer.
    /// </summary>
    Vector3 temp_select_offset = new Vector3(0, -80, 0);
    /// <summary>
    /// Adds the local positions of tran, its parent and its grandparent, giving a position in the
    /// space of the grandparent's parent; for a hat under a role under roleContain that is this
    /// controller's space, where the colour picker is placed. Scale and rotation of those levels
    /// are not applied.
    /// </summary>
    public Vector3 getStagePos(Transform tran)
    {
        Vector3 tmp_stage_pos = tran.parent.parent.localPosition + tran.parent.localPosition + tran.localPosition;
        tmp_stage_pos.z = 0;
        return tmp_stage_pos;
    }
    void Update()
    {
        // inPass blocks press, drag and release handling alike.
        if (inPass)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Every 2D collider under the pointer is returned; the loop stops at the first hit it
            // handles, except a hat of the role that is already selected, which is passed over.
            RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (null != hits)
            {
                bool isClickDest = false;
                for (int i = 0; i < hits.Length; i++)
                {
                    GameObject g = hits[i].collider.gameObject;
                    // Hat tap selects the role owning the hat and opens the picker 30 units above
                    // it. Roles are compared by animal ID, which is unique within a level because
                    // each role takes a different entry of animalIDs, so tapping the selected
                    // role's hat again does not reopen the picker.
                    if (g.name == "hat")
                    {
                        closeHand();
                        isClickDest = true;
                        if (null != LearnLMRSpine.gSelect)
                        {
                            if (LearnLMRSpine.gSelect.mID != g.transform.parent.gameObject.GetComponent<LearnLMRSpine>().mID)
                            {
                                LearnLMRSpine.gSelect = g.transform.parent.gameObject.GetComponent<LearnLMRSpine>();
                                Vector3 mClickStagePos = getStagePos(g.transform);
                                showColorInput(mClickStagePos + new Vector3(0, 30, 0));
                                break;
                            }
                        }
                        else
                        {
                            LearnLMRSpine.gSelect = g.transform.parent.gameObject.GetComponent<LearnLMRSpine>();
                            Vector3 mClickStagePos = getStagePos(g.transform);
                            showColorInput(mClickStagePos + new Vector3(0, 30, 0));
                            break;
                        }
                    }
                    else if (g.name.Split('_')[0] == "color")
                    {
                        mSound.PlayShort("inputnumclick", 1);
                        isClickDest = true;
                        LearnLMRColor.gColor = int.Parse(g.name.Split('_')[1]);
                        LearnLMRSpine.gSelect.setColorToHat(LearnLMRColor.gColor);
                        LearnLMRSpine.gSelect = null;
                        if (null != colorInput)
                        {
                            colorInput.close();
                        }
                        break;
                    }
                    else if (g.name == "submit")
                    {
                        isClickDest = true;
                        mSound.StopTip();
                        mSound.PlayShort("button_down", 1);
                        Image img = hits[i].collider.gameObject.GetComponent<Image>();
                        img.sprite = ResManager.GetSprite("learnleftmiddleright_sprite", "btn_ok_down", LoadResourcesEnum.Ab);
                        isdownSub = true;
                        if (null != colorInput)
                        {
                            colorInput.close();
                        }
                        break;
                    }
                    else if (g.name.Split('_')[0] == "spine")
                    {
                        PlayMouseMoveSound();
                        LearnLMRSpine.gSelect = g.gameObject.GetComponent<LearnLMRSpine>();
                        LearnLMRSpine.gSelect.transform.SetAsLastSibling();
                        LearnLMRSpine.gSelect.closeShadow();
                        spine_out_from_car = LearnLMRSpine.gSelect.transform.parent.parent.gameObject.GetComponent<LearnLMRCar>();
                        LearnLMRSpine.gSelect.transform.parent = roleContain.transform;

                        break;
                    }
                }
                // In level 1 a tap on nothing recognised dismisses the picker and drops the
                // selection.
                if (!isClickDest)
                {
                    if (mGuanka.guanka == 1)
                    {
                        if (null != colorInput)
                        {
                            colorInput.close();
                        }
                        LearnLMRSpine.gSelect = null;
                    }
                }
            }
        }
        if (Input.GetMouseButton(0))
        {
            if (null != LearnLMRSpine.gSelect)
            {
                // Only level 2 makes the role follow the pointer; in other levels a pressed role
                // is reparented but stays put.
                if (mGuanka.guanka == 2)
                {
                    LearnLMRSpine.gSelect.gameObject.GetComponent<RectTransform>().anchoredPosition3D = Common.getMouseLocalPos(transform) + temp_select_offset;
                }
            }
        }


        if (Input.GetMouseButtonUp(0))
        {

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Only cars built with isaddBox, the three take cars, carry colliders, so only they
            // can receive a dropped role.
            RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            bool isSeccess = false;
            if (hits != null)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    LearnLMRCar car = hits[i].collider.gameObject.GetComponent<LearnLMRCar>();
                    if (null != car)
                    {
                        isSeccess = true;
                        if (null != LearnLMRSpine.gSelect)
                        {
                            mSound.PlayShort("按钮点击正确", 1);
                            // Only the first car hit receives the role.
                            car.AddSpine(LearnLMRSpine.gSelect);
                            break;
                        }
                    }
                }
            }


            // isdownSub holds only if submit was pressed since the last release, so this release
            // completes a submit tap.
            if (isdownSub)
            {
                if (checkFinish())
                {
                    GlobalParam.AddQuesCorrect();
                    playSpineSuc();
                    // The star effect is created once, parented to the submit button, and replayed
                    // on later passes.
                    if (null == mOKBtn_Effect)
                    {
                        mOKBtn_Effect = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
                        UguiMaker.InitGameObj(mOKBtn_Effect.gameObject, submit.transform, "okbtn_effect", Vector3.zero, Vector3.one);
                    }
                    mSound.PlayShort("正确按钮喷发星星",1);
                    // Input stays locked until the next level unlocks it through TCarsMove or
                    // TDelayGuid.
                    inPass = true;
                    mOKBtn_Effect.Play();
                    StartCoroutine(TPlayCarScale());
                }
                else
                {
                    GlobalParam.AddQuesError();
                    playSpineErr();
                    mSound.PlayShort("button_up", 1);
                    // On failure only the button sprite is restored; input stays open so the
                    // player can try again.
                    submit.sprite = ResManager.GetSprite("learnleftmiddleright_sprite", "btn_ok_up", LoadResourcesEnum.Ab);
                }
            }

            // Every level-2 release ends the drag: a role dropped outside all cars returns to its
            // default position, the car it came from gets resetRolePos, and the selection is
            // cleared.
            if (mGuanka.guanka == 2)
            {
                if (!isSeccess)
                {
                    if (null != LearnLMRSpine.gSelect)
                    {
                        mSound.PlayShort("按钮点击错误", 1);
                        LearnLMRSpine.gSelect.setDefPos();
                    }

                }

                if (null != spine_out_from_car)
                {
                    spine_out_from_car.resetRolePos();
                }
                spine_out_from_car = null;
                LearnLMRSpine.gSelect = null;
            }

            // Cleared on every release so a later release without a submit press is not judged.
            isdownSub = false;
        }
    }
    private GuideHandCtl mClickGuide;
    /// <summary>
    /// Presents each take car in carlist order: plays the tip for its side (left, middle, anything
    /// else), pulses its scale 0.6 to 0.8 and back, waits 2 s, then drives it off to x = 937 and
    /// waits 1 s before the next; TnextGame follows the last car.
    /// </summary>
    IEnumerator TPlayCarScale()
    {
        for (int i = 0; i < carlist.Count; i++)
        {
            LearnLMRCar car = carlist[i];
            Vector3 startScale = Vector3.one * 0.6f;
            Vector3 endScale = Vector3.one * 0.8f;
            string tipeTips = "game-tips2-6-2-4";
            if (car.mDic == "left")
            {
                tipeTips = "game-tips2-6-2-3";
            }
            else if (car.mDic == "middle")
            {
                tipeTips = "game-tips2-6-2-5";
            }
            mSound.PlayTip("learnleftmiddleright_sound",tipeTips + ApkInfo.GetTipsLastName(), 1,false);

            // About 20 steps of 0.05; each yield lasts at least one frame, so the pulse runs
            // longer at low frame rates. Lerp never reaches f = 1 inside the loop, hence the
            // explicit end scale after it.
            for (float f = 0; f < 1; f += 0.05f)
            {

                car.transform.localScale = Vector3.Lerp(startScale, endScale, f);
                yield return new WaitForSeconds(0.01f);
            }
            car.transform.localScale = endScale;
            for (float f = 0; f < 1; f += 0.05f)
            {

                car.transform.localScale = Vector3.Lerp(endScale, startScale, f);
                yield return new WaitForSeconds(0.01f);
            }
            yield return new WaitForSeconds(2);
            car.transform.localScale = startScale;

            car.MoveOut(car.transform.localPosition, new Vector3(937, 130, 0));
            yield return new WaitForSeconds(1);
        }
        StartCoroutine(TnextGame());
    }
    public void PlayMouseDownSound()
    {
        mSound.PlayShort("button_down", 1);
    }
    public void PlayMouseMoveSound()
    {
        mSound.PlayShort("button_move", 1);
    }
    public void PlayMouseUpSound()
    {
        mSound.PlayShort("button_up", 1);
    }
    /// <summary>
    /// Returns false as soon as any role of the level has colour 0; true when all are non-zero or
    /// the level has no roles.
    /// </summary>
    bool checkFinishColor()
    {
        bool isSuccess = true;
        for (int i = 0; i < mGuanka.spines.Count; i++)
        {
            LearnLMRSpine spine = mGuanka.spines[i];
            if (spine.mColor == 0)
            {
                isSuccess = false;
                break;
            }
        }
        return isSuccess;
    }
    /// <summary>
    /// Plays the error animation on every role; the sound uses the ID of the last role in spines,
    /// or 0 when there are none.
    /// </summary>
    private void playSpineErr()
    {
        int id = 0;
        for (int i = 0; i < mGuanka.spines.Count; i++)
        {
            LearnLMRSpine spine = mGuanka.spines[i];
            spine.PlayErr();
            id = spine.mID;
        }
        mSound.PlayShort("aa_animal_effect_sound", MDefine.GetAnimalEffectSoundNameByID_CH(id, "no"), 1);
    }
    /// <summary>
    /// Same pattern as playSpineErr with the success animation and the yes sound.
    /// </summary>
    private void playSpineSuc()
    {
        int id = 0;
        for (int i = 0; i < mGuanka.spines.Count; i++)
        {
            LearnLMRSpine spine = mGuanka.spines[i];
            spine.PlaySuc();
            id = spine.mID;
        }
        mSound.PlayShort("aa_animal_effect_sound", MDefine.GetAnimalEffectSoundNameByID_CH(id, "yes"), 1);
    }
    /// <summary>
    /// Judges a submit. Level 1: every role needs a non-zero colour, all roles of a side must share
    /// one colour, and the three sides must use three different colours. Other levels: no role may
    /// remain under roleContain and each take car's checkFix must pass. Each failure plays a spoken
    /// tip.
    /// </summary>
    bool checkFinish()
    {
        bool isSuccess = true;
        if (mGuanka.guanka == 1)
        {
            for (int i = 0; i < mGuanka.spines.Count; i++)
            {
                LearnLMRSpine spine = mGuanka.spines[i];
                if (spine.mColor == 0)
                {
                    isSuccess = false;
                    break;
                }
            }
            if (!isSuccess)
            {
                mSound.PlayTip("learnleftmiddleright_sound","game-tips2-6-2-10" + ApkInfo.GetTipsLastName(), 1,false);
            }
            else
            {
                // Counts colour runs in a side: lastColor starts at 0, which no painted role has,
                // so the first role counts one and each change adds one. Example: colours 2,2,2
                // give 1 and pass; 2,3,2 give 3 and fail.
                int lastColor = 0;
                int colorNum = 0;
                List<int> colorList = new List<int>();
                for (int i = 0; i < mGuanka.spineleft.Count; i++)
                {
                    LearnLMRSpine spine = mGuanka.spineleft[i];
                    if (spine.mColor != lastColor)
                    {
                        colorNum++;
                        lastColor = spine.mColor;
                    }
                }
                if (colorNum > 1)
                {
                    isSuccess = false;
                    mSound.PlayTip("learnleftmiddleright_sound","game-tips2-6-2-7" + ApkInfo.GetTipsLastName(), 1,false);
                }
                else
                {
                    // colorList is still empty here, so this test passes; the left side's colour
                    // is recorded so the middle side's can be checked against it.
                    if (colorList.IndexOf(lastColor) < 0)
                    {
                        colorList.Add(lastColor);
                        lastColor = 0;
                        colorNum = 0;
                        for (int i = 0; i < mGuanka.spinemiddle.Count; i++)
                        {
                            LearnLMRSpine spine = mGuanka.spinemiddle[i];
                            if (spine.mColor != lastColor)
                            {
                                colorNum++;
                                lastColor = spine.mColor;
                            }
                        }
                        if (colorNum > 1)
                        {
                            isSuccess = false;
                        }
                        else
                        {
                            if (colorList.IndexOf(lastColor) < 0)
                            {
                                colorList.Add(lastColor);

                                lastColor = 0;
                                colorNum = 0;
                                // The right side's colour is not checked against colorList; the
                                // first-role comparison below catches a repeat.
                                for (int i = 0; i < mGuanka.spineright.Count; i++)
                                {
                                    LearnLMRSpine spine = mGuanka.spineright[i];
                                    if (spine.mColor != lastColor)
                                    {
                                        colorNum++;
                                        lastColor = spine.mColor;
                                    }
                                }
                                if (colorNum > 1)
                                {
                                    isSuccess = false;
                                }
                            }
                            else
                            {
                                isSuccess = false;
                            }
                        }
                    }
                    else
                    {
                        isSuccess = false;
                    }
                }

                // Each side holds at least two roles, since getDicNum yields no part below 2, so
                // index 0 exists. Comparing one role per side pairwise catches any two sides
                // sharing a colour.
                if (isSuccess)
                {
                    LearnLMRSpine spineLeft = mGuanka.spineleft[0];
                    LearnLMRSpine spineMiddle = mGuanka.spinemiddle[0];
                    LearnLMRSpine spineRight = mGuanka.spineright[0];
                    if (spineLeft.mColor == spineMiddle.mColor || spineLeft.mColor == spineRight.mColor || spineMiddle.mColor == spineRight.mColor)
                    {
                        isSuccess = false;
                    }
                }
                if (!isSuccess)
                {
                    string tipsName2 = "game-tips2-6-2-6";
                    // Parity of a random draw picks one of two failure tips.
                    if (Common.GetRandValue(1, 10) % 2 == 0)
                    {
                        tipsName2 = "game-tips2-6-2-7";
                    }
                    mSound.PlayTip("learnleftmiddleright_sound", tipsName2 + ApkInfo.GetTipsLastName(), 1,false);
                }
            }
        }
        else
        {
            // Any child still under roleContain fails the level before the cars are checked.
            if (roleContain.transform.childCount > 0)
            {
                isSuccess = false;
                mSound.PlayTip("learnleftmiddleright_sound","game-tips2-6-2-11" + ApkInfo.GetTipsLastName(), 1,false);
            }
            else
            {
                // Only the first failing car plays a tip; the loop stops there.
                for (int i = 0; i < carlist.Count; i++)
                {
                    LearnLMRCar car = carlist[i];
                    bool isfix = car.checkFix();
                    if (!isfix)
                    {
                        isSuccess = false;
                        string clickChangeTips = "game-tips2-6-2-12";
                        if (Common.GetRandValue(1, 10) % 2 == 0)
                        {
                            clickChangeTips = "game-tips2-6-2-13";
                        }
                        mSound.PlayTip("learnleftmiddleright_sound",clickChangeTips + ApkInfo.GetTipsLastName(), 1,false);
                        break;
                    }
                }
            }
        }

        return isSuccess;
    }


    private Image submit
    {
        get;
        set;
    }
    /// <summary>
    /// Creates the submit button on first use with a 100 by 100 collider, which Update's raycast
    /// recognises by the name submit; later calls restore the released sprite and re-enable the
    /// image.
    /// </summary>
    void showSubmit(Image mirr_up = null)
    {
        if (null == submit)
        {
            submit = UguiMaker.newImage("submit", transform, "learnleftmiddleright_sprite", "btn_ok_up", true, LoadResourcesEnum.Ab);
            BoxCollider2D box = submit.gameObject.AddComponent<BoxCollider2D>();
            box.size = new Vector2(100, 100);
            submit.transform.localPosition = new Vector3(564, -334, 0);
            submit.transform.localScale = Vector3.one * 0.8f;
        }
        else
        {
            submit.sprite = ResManager.GetSprite("learnleftmiddleright_sprite", "btn_ok_up", LoadResourcesEnum.Ab);
            submit.enabled = true;
        }
    }
    /// <summary>
    /// Disables the button's Image; does nothing before the button exists.
    /// </summary>
    void closeSub()
    {
        if (null != submit)
        {
            submit.enabled = false;
        }
    }
    /// <summary>
    /// The picker is created once and reused; each call moves it to pos and shows it with the
    /// current colors list.
    /// </summary>
    void showColorInput(Vector3 pos)
    {
        mSound.PlayShort("move_reset", 1);

        if (null == colorInput)
        {
            colorInput = UguiMaker.newGameObject("colorInput", transform).AddComponent<LearnLMRColor>();
        }

        colorInput.transform.localPosition = pos;
        colorInput.show(colors);
    }
    /// <summary>
    /// Level 2 uses a different pass tip and a 2 s wait instead of 5. Past guanka_last the game
    /// ends with reGame as callback, which restarts from level 1 through begin; otherwise the next
    /// level is built.
    /// </summary>
    IEnumerator TnextGame()
    {
        float delay = 5;
        string passSound = "game-tips2-6-2-8";
        if (mGuanka.guanka == 2)
        {
            passSound = "game-tips2-6-2-9";
            delay = 2;
        }

        mSound.PlayTip("learnleftmiddleright_sound",passSound + ApkInfo.GetTipsLastName(), 1, false);
        yield return new WaitForSeconds(delay);
        mGuanka.guanka++;
        if (mGuanka.guanka > mGuanka.guanka_last)
        {
            TopTitleCtl.instance.AddStar();
            yield return new WaitForSeconds(1);
            GameOverCtl.GetInstance().Show(mGuanka.guanka_last, reGame);
        }
        else
        {
            setGameData(mGuanka.guanka, true);
        }
    }
    /// <summary>
    /// Collects the LearnLMRCar of every child of carContain, then destroys them. createCar parents
    /// every car there, so this also removes the take cars while carlist keeps references until
    /// CleanCarList, whose null check skips them because Unity's == treats destroyed objects as
    /// null.
    /// </summary>
    void cleanCar()
    {
        int num = carContain.transform.childCount;
        List<LearnLMRCar> cc = new List<LearnLMRCar>();
        for (int i = 0; i < num; i++)
        {
            LearnLMRCar car = carContain.transform.GetChild(i).gameObject.GetComponent<LearnLMRCar>();
            cc.Add(car);
        }
        for (int i = 0; i < cc.Count; i++)
        {
            GameObject.Destroy(cc[i].gameObject);
        }
    }
    /// <summary>
    /// Builds a level. Level 1 resets the title bar and empties the take-car list; later levels
    /// call AddStar and pass isSet true to setData. Old cars are removed, then one car enters from
    /// x = 937 towards x = -937 carrying every role of the level.
    /// </summary>
    void setGameData(int guanka, bool isNext = false)
    {
        mGuanka.Set(guanka);
        bool isSet = true;
        if (guanka == 1)
        {
            isSet = false;
            TopTitleCtl.instance.Reset();
            CleanCarList();
        }
        else
        {
            isSet = true;
            TopTitleCtl.instance.AddStar();
        }

        cleanCar();

        Vector3 startPos = new Vector3(937, 130, 0);
        Vector3 endPos = new Vector3(-937, 130, 0);

        LearnLMRCar mCar = createCar("intocar", startPos);
        PopTopbg();
        closeSub();

        // endPos lies left of startPos, so dic stays left.
        string dic = "left";
        if (endPos.x > startPos.x)
        {
            dic = "right";
        }

        // Splits allNum into left, middle and right counts of at least two each. Example: allNum 8
        // with split (3,2,3) gives left roles from animalIDs[0..2], middle from [3..4] and right
        // from [5..7].
        Vector3 animalNum = getDicNum(mGuanka.allNum);
        int leftNum = (int)animalNum.x;
        int middleNum = (int)animalNum.y;
        int rightNum = (int)animalNum.z;

        int idIndex = 0;
        List<LearnLMRSpine> spines = new List<LearnLMRSpine>();


        for (int i = 0; i < leftNum; i++)
        {
            int animalID = mGuanka.animalIDs[idIndex];
            string animalName = MDefine.GetAnimalNameByID_EN(animalID);
            LearnLMRSpine mRole = createRole(animalName, transform);
            // Colours cycle through the five entries of colors by role index, so role 5 reuses
            // colors[0] and role 7 uses colors[2].
            mRole.setData(animalName, "left", animalID, isSet, colors[idIndex % 5]);
            spines.Add(mRole);
            mGuanka.spineleft.Add(mRole);
            idIndex++;
        }
        for (int i = 0; i < middleNum; i++)
        {
            int animalID = mGuanka.animalIDs[idIndex];
            string animalName = MDefine.GetAnimalNameByID_EN(animalID);
            LearnLMRSpine mRole = createRole(animalName, transform);
            mRole.setData(animalName, "middle", animalID, isSet, colors[idIndex % 5]);
            spines.Add(mRole);
            mGuanka.spinemiddle.Add(mRole);
            idIndex++;
        }
        for (int i = 0; i < rightNum; i++)
        {
            int animalID = mGuanka.animalIDs[idIndex];
            string animalName = MDefine.GetAnimalNameByID_EN(animalID);
            LearnLMRSpine mRole = createRole(animalName, transform);
            mRole.setData(animalName, "right", animalID, isSet, colors[idIndex % 5]);
            spines.Add(mRole);
            mGuanka.spineright.Add(mRole);
            idIndex++;
        }
        // spines takes the order Common.BreakRank returns, which is the order the roles are added
        // to the car; the side lists keep creation order.
        mGuanka.spines = Common.BreakRank(spines);

        for (int i = 0; i < mGuanka.spines.Count; i++)
        {
            LearnLMRSpine spine = mGuanka.spines[i];
            mCar.AddSpine(spine);
        }

        mCar.CarPlay(dic);
        // Level 2 passes true as CarMove's last argument, other levels false.
        if (mGuanka.guanka == 2)
        {
            mCar.CarMove(startPos, endPos, true);
        }
        else
        {
            mCar.CarMove(startPos, endPos, false);
        }
    }
    /// <summary>
    /// Lists every (i, j, k) with each part from 2 to max - 1 and i + j + k = max, then takes the
    /// first entry of the list Common.BreakRank returns. max must be at least 6 or the list is
    /// empty and [0] throws. Example: max 7 gives (2,2,3), (2,3,2) and (3,2,2).
    /// </summary>
    Vector3 getDicNum(int max)
    {
        List<Vector3> nums = new List<Vector3>();
        for (int i = 2; i < max; i++)
        {
            for (int j = 2; j < max; j++)
            {
                for (int k = 2; k < max; k++)
                {
                    if (i + j + k == max)
                    {
                        nums.Add(new Vector3(i, j, k));
                    }
                }
            }
        }
        Vector3 rand = Common.BreakRank(nums)[0];
        return rand;
    }
    public void playCarRunSound()
    {
        // Starts the looping car sound; stopCarRunSound ends it.
        mSound.PlayOnly("learnleftmiddleright_sound", "car_run", 1, true);
    }
    public void stopCarRunSound()
    {
        mSound.StopOnly(false);
    }
    /// <summary>
    /// The three take cars, in the order TCarsMove parks them and TPlayCarScale presents them.
    /// </summary>
    private List<LearnLMRCar> carlist = new List<LearnLMRCar>();
    public void CleanCarList()
    {
        for (int i = 0; i < carlist.Count; i++)
        {
            LearnLMRCar car = carlist[i];
            if (null != car)
            {
                GameObject.Destroy(car.gameObject);
            }
        }
        carlist.Clear();
    }
    /// <summary>
    /// Replaces the take cars with three new ones at x = -937, scaled 0.6 and given 430 by 360
    /// colliders so drops in Update can hit them.
    /// </summary>
    public void createTakeCar()
    {
        CleanCarList();
        Vector3 startPos = new Vector3(-937, 130, 0);
        for (int i = 0; i < 3; i++)
        {
            LearnLMRCar car = createCar("car_" + i, startPos, 0.6f, true);
            carlist.Add(car);
        }
        StartCoroutine(TCarsMove());
    }
    /// <summary>
    /// Sends the cars right one second apart: the first to x = 382, the second to 0, the third to
    /// -382. endPoss has three entries to match the three cars createTakeCar makes. After the last
    /// car starts, the instruction tip plays and input is unlocked.
    /// </summary>
    IEnumerator TCarsMove()
    {
        List<Vector3> endPoss = new List<Vector3>();
        endPoss.Add(new Vector3(382, 130, 0));
        endPoss.Add(new Vector3(0, 130, 0));
        endPoss.Add(new Vector3(-382, 130, 0));
        for (int i = 0; i < carlist.Count; i++)
        {
            Vector3 endPos = endPoss[i];
            LearnLMRCar car = carlist[i];
            car.CarPlay("right");
            car.CarMove(car.transform.localPosition, endPos, false);
            yield return new WaitForSeconds(1f);
        }

        mSound.PlayTip("learnleftmiddleright_sound", "game-tips2-6-2-2" + ApkInfo.GetTipsLastName(), 1, true);
        inPass = false;
    }

    /// <summary>
    /// Moves a role from a car onto slot index of stageRolePoss, which has ten slots, so index must
    /// be 0 to 9. In level 1 it also starts the delayed guide hand and plays a tip; every call
    /// shows the submit button.
    /// </summary>
    public void OutFromCar(LearnLMRSpine spine, int index)
    {
        mSound.PlayShort("learnleftmiddleright_sound","out_car", 1);
        spine.transform.parent = roleContain.transform;
        spine.MoveTo(spine.transform.localPosition, stageRolePoss[index]);
        string tipsName = "game-tips2-6-2-1";
        if (mGuanka.guanka == 1)
        {
            StartCoroutine(TDelayGuid());
            mSound.PlayTip("learnleftmiddleright_sound", tipsName + ApkInfo.GetTipsLastName(), 1,true);
        }
        showSubmit(null);
    }
    /// <summary>
    /// After 1 s points the hand at the first role's hat, then unlocks input.
    /// </summary>
    IEnumerator TDelayGuid()
    {
        yield return new WaitForSeconds(1f);
        GuideClick(mGuanka.spines[0].hat.transform.position, new Vector3(6, -26, 0));
        inPass = false;
    }
    /// <summary>
    /// isPlayBg keeps later calls from restarting the background music.
    /// </summary>
    public void PlayBg()
    {
        if (!isPlayBg)
        {
            mSound.PlayBgAsync("bgmusic_loop3", "bgmusic_loop3", 0.3f);
            isPlayBg = true;
        }
    }
    /// <summary>
    /// Every car goes under carContain, so it draws behind the stage and roles; only with isaddBox
    /// does it get a collider.
    /// </summary>
    LearnLMRCar createCar(string carName, Vector3 startPos, float _scale = 1, bool isaddBox = false)
    {
        LearnLMRCar car = UguiMaker.newGameObject(carName, carContain.transform).AddComponent<LearnLMRCar>();
        car.initCar(startPos, true);
        car.transform.localScale = Vector3.one * _scale;
        if (isaddBox)
        {
            BoxCollider2D box = car.gameObject.AddComponent<BoxCollider2D>();
            box.size = new Vector2(430, 360);
        }
        return car;
    }
    /// <summary>
    /// The object is named spine_ plus the prefab name; Update recognises role presses by that
    /// spine prefix.
    /// </summary>
    LearnLMRSpine createRole(string preName, Transform parent, float _scale = 1)
    {
        LearnLMRSpine spine = ResManager.GetPrefab("learnleftmiddleright_prefab", preName).AddComponent<LearnLMRSpine>();
        UguiMaker.InitGameObj(spine.gameObject, parent, "spine_" + preName, Vector3.zero, Vector3.one * _scale);
        spine.SetSpineName();
        return spine;
    }
    /// <summary>
    /// The guide hand is created on first use and shared with GuideDrag; it is moved to the last
    /// sibling so it draws over the scene.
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
        mClickGuide.SetClickTipOffsetPos(_localOffset, 1f);
    }
    void GuideDrag(Vector3 _pos1, Vector3 pos2)
    {
        if (mClickGuide == null)
        {
            mClickGuide = GuideHandCtl.Create(transform);
        }
        mClickGuide.transform.SetAsLastSibling();
        mClickGuide.GuideTipDrag(_pos1, pos2, -1, 1, "hand");
        mClickGuide.SetDragDate(new Vector3(0, -30, 0), 0.4f);
    }
    /// <summary>
    /// Stops the click hint; Update calls it when a hat is tapped.
    /// </summary>
    void closeHand()
    {
        if (null != mClickGuide)
        {
            mClickGuide.StopClick();
        }
    }
    void closeHandDrag()
    {
        if (null != mClickGuide)
        {
            mClickGuide.StopDrag();
        }
    }
}

/*
 * Runs a two-level counting game on a UGUI canvas. Start paints the background and, after half a
 * second, begin builds level 1 through setGameData. In level 1, three rabbits, the carrot nodes
 * and a 3x3 grid of nodes carry road numbers from 3 to 8. The player clicks nodes column by column
 * so the active rabbit walks a path to its house, and setNextRole and NextGame then advance. In
 * level 2, two desks with up/down buttons must end with equal counts before submit; NextGame2Que
 * runs a second round, then the game-over panel. Update turns 2D raycast clicks into selections on
 * press and judges them on release, inPass blocks input during animations, and the selection lives
 * in static gSelect and chooseButton fields shared with the node, role and button classes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class PullingRadishCtr : MonoBehaviour
{
    /// <summary>
    /// Static handle to the running controller, assigned in TInit only after its half-second wait;
    /// before that it holds null or whatever instance set it last.
    /// </summary>
    public static PullingRadishCtr mTransform { get; set; }
    /// <summary>
    /// Level bookkeeping: guanka is the current level and guanka_last the final one; roleIindex
    /// counts the rabbit in level 1 or the round in level 2, and Set puts it back to 0.
    /// </summary>
    public class Guanka
    {

        public Guanka()
        {
            // NextGame ends the game once guanka rises past this value, so there are two levels.
            guanka_last = 2;
        }
        public int guanka { get; set; }
        public int guanka_last { get; set; }
        public int roleIindex { get; set; }

        public void Set(int _guanka)
        {
            guanka = _guanka;
            roleIindex = 0;
            switch (_guanka)
            {
                case 1:break;
                case 2:break;
                case 3:break;
                case 4:break;
                case 5:break;
            }
        }
    }

    public Guanka mGuanka = new Guanka();
    /// <summary>
    /// Horizontal shift: level 1's road starts at -1069 + offsetx = -1302 and slides in to 0. Every
    /// path point in TPlayEffectRoadPath also carries it, and the line placement takes it back out.
    /// </summary>
    float offsetx = -233;
    RawImage bg { get; set; }

    /// <summary>
    /// Names of the nodes a role reached by correct moves, in order; TPlayEffectRoadPath draws the
    /// path once four are stored and then empties it.
    /// </summary>
    List<string> road_path = new List<string>();

    /// <summary>
    /// Row slots for level 1, where index i is row i in each of the three lists: the spot rabbit i
    /// walks to, where house i stands, and where carrot node "0_i" sits.
    /// </summary>
    List<Vector3> rolePoss = new List<Vector3> { new Vector3(-561, 118, 0), new Vector3(-561, -93, 0), new Vector3(-561, -306, 0) };
    List<Vector3> housePoss = new List<Vector3> { new Vector3(507, 235, 0), new Vector3(507, 25, 0), new Vector3(507, -191, 0) };
    List<Vector3> luoboPoss = new List<Vector3> { new Vector3(-413, 144, 0), new Vector3(-413, -55, 0), new Vector3(-413, -253, 0)};
    /// <summary>
    /// roleList holds the level's animals (three rabbits in level 1, two in level 2); houseList is
    /// filled only in level 1 and trees, the desks, only in level 2.
    /// </summary>
    List<PullingRadishSpine> roleList = new List<PullingRadishSpine>();
    List<PullingRadishHouse> houseList = new List<PullingRadishHouse>();
    List<PullingRadishDesk> trees = new List<PullingRadishDesk>();
    private GuideHandCtl mClickGuide;

    /// <summary>
    /// Input gate: while true Update ignores all clicks. It is set during moves, carrying, home
    /// entry and after a correct submit, and cleared by askQue, showSubmit, finishMove and
    /// TLuoboIntoPack.
    /// </summary>
    bool inPass { get; set; }
    SoundManager mSound { get; set; }

    ParticleSystem mOKBtn_Effect { get; set; }

    void Awake()
    {
        // The sound helper is attached in Awake so it exists before any other method here plays a
        // sound.
        mSound = gameObject.AddComponent<SoundManager>();
    }

    GameObject roleGo { get; set; }
    // Use this for initialization
    void Start()
    {
        // The background starts as bg_1; resetbgText swaps it per level.
        bg = UguiMaker.newRawImage("bg", transform, "pullingradish_texture", "bg_1");
        StartCoroutine(TInit());
    }


    /// <summary>
    /// Waits half a second before publishing mTransform and building level 1.
    /// </summary>
    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.5f);
        mTransform = this;
        begin();
    }


    /// <summary>
    /// Callback handed to the game-over panel. It restarts at level 1 with isInit false so the
    /// background is set back to bg_1 after level 2 changed it.
    /// </summary>
    void reGame()
    {
        begin(false);
    }

    void begin(bool isInit = true)
    {
        // isInit only decides whether the background is reset; both paths restart the background
        // music and build level 1.
        if (isInit == false)
        {
            resetbgText(1);
        }
        mSound.PlayBgAsync("bgmusic_loop7", "bgmusic_loop7", 0.3f);
        setGameData(1, isInit);
    }


    void resetbgText(int guanka)
    {
        // Loads the texture "bg_" + level, so level 2 loads bg_2.
        bg.texture = ResManager.GetTexture("pullingradish_texture", "bg_" + guanka);
    }

    /// <summary>
    /// Set when the submit button is pressed; the answer is judged on the following mouse release,
    /// and then it is cleared.
    /// </summary>
    bool isdown { get; set; }
    // Update is called once per frame
    void Update()
    {
        if (inPass)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            // A zero-length 2D raycast returns every collider under the cursor's world point, so
            // overlapping nodes and buttons are all examined in hit order.
            RaycastHit2D[] _RaycastHit2D = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (_RaycastHit2D != null)
            {
                // Each press cancels pending and playing tips and forgets the previous node and
                // button choice before looking at what was hit.
                customStopTis();
                PullingRadishNodle.gSelect = null;
                PullingRadishButton.chooseButton = null;

                for (int i = 0; i < _RaycastHit2D.Length; i++)
                {
                    GameObject go = _RaycastHit2D[i].collider.gameObject;
                    PullingRadishNodle nodle = go.GetComponent<PullingRadishNodle>();
                    if (null != nodle)
                    {
                        closeHand();
                        // A node is selectable when no role is selected, or when it is not the
                        // node the selected role already stands on. Clicking the role's current
                        // node falls through to the Image checks instead.
                        if (null != PullingRadishSpine.gSelect)
                        {
                            if (PullingRadishSpine.gSelect.MNodle != nodle)
                            {
                                mSound.PlayOnly("button_down");
                                PullingRadishNodle.gSelect = nodle;
                                // Shrinks the chosen node from 0.8 to 0.6 scale; TScaleNodleOut
                                // restores it on release.
                                StartCoroutine("TScaleNodleIn");
                                break;
                            }
                        }
                        else
                        {
                            mSound.PlayOnly("button_down");
                            PullingRadishNodle.gSelect = nodle;
                            StartCoroutine("TScaleNodleIn");
                            break;
                        }
                    }
                    Image sprre = go.GetComponent<Image>();
                    if (null != sprre)
                    {
                        // The press only changes the sprite and sets isdown, and the answer is
                        // judged on release. The isdown check keeps a second press from replaying
                        // this.
                        if (sprre.name == "submit" && !isdown)
                        {
                            mSound.PlayShort("button_down");
                            isdown = true;
                            submit.sprite = ResManager.GetSprite("pullingradish_sprite", "btn_ok_down");
                            break;
                        }
                        // Button images are named with a "button" prefix and a direction after the
                        // underscore, such as "button_up" splitting into "button" and "up"; the
                        // direction is read on release.
                        string[] buttons = sprre.name.Split('_');
                        if (buttons[0] == "button")
                        {
                            PullingRadishButton.chooseButton = sprre;
                            // StopCoroutine with a name stops only coroutines started by that
                            // name, which is why these scale animations are started by string; a
                            // running shrink is cut off before a new one starts.
                            StopCoroutine("TScaleMirrorIn");
                            StartCoroutine("TScaleMirrorIn", sprre);
                        }
                    }
                }
                
            } 

        }

        if (Input.GetMouseButtonUp(0))
{
            if (null != PullingRadishNodle.gSelect)
            {
                mSound.PlayOnly("button_up");
                // For a carrot node with no role selected, the role is found by matching number;
                // askQue already selects a role, so this only matters when none is selected.
                if (PullingRadishNodle.gSelect.mType == "luobo" && null == PullingRadishSpine.gSelect)
                {
                    PullingRadishSpine.gSelect = getCurrRoadSpine(PullingRadishNodle.gSelect);  
                }
                Vector3 startPos = PullingRadishSpine.gSelect.transform.localPosition;
                Vector3 endPos = PullingRadishNodle.gSelect.transform.localPosition;

                // A move is correct only when the node's number equals the role's and the node is
                // exactly one step ahead. With currNodle 1, only a node whose mRoadNodle is 2
                // passes, so skipping ahead or going back fails.
                if (PullingRadishSpine.gSelect.mNum == PullingRadishNodle.gSelect.mNum && PullingRadishNodle.gSelect.mRoadNodle == (PullingRadishSpine.gSelect.currNodle + 1))
                {
                    GlobalParam.AddQuesCorrect();
                    // Input stays locked until finishMove, or a coroutine it starts, releases it.
                    inPass = true;
                    PullingRadishSpine.gSelect.closeMirr();
                    // The role walks in a straight line from its spot to the node, and finishMove
                    // runs when it arrives.
                    PullingRadishSpine.gSelect.moToEnd(new List<Vector3>  { startPos, endPos }, finishMove);
		    
                }
                else
                {
                    mSound.PlayShort("aa_animal_effect_sound", "兔子no");
                    GlobalParam.AddQuesError();
                    // A wrong number and a wrong step get different tips, each played after
                    // TDelayPlay's one-second wait.
                    if (PullingRadishSpine.gSelect.mNum != PullingRadishNodle.gSelect.mNum)
                    {
                        StartCoroutine("TDelayPlay", "game-tips2-2-8-2");
                    }
                    else
                    {
                        StartCoroutine("TDelayPlay", "game-tips2-2-8-3");
                    }
                    PullingRadishSpine.gSelect.PlayErr();
		                
                }
                // Runs for right and wrong moves alike. It reads PullingRadishNodle.gSelect on
                // each step rather than holding on to one node.
                StartCoroutine("TScaleNodleOut");
            }

            if (isdown)
            {
                // Win when both desks hold the same count.
                if (checkComPare())
                {
                    GlobalParam.AddQuesCorrect();
                    if (null == mOKBtn_Effect)
                    {
                        // The star particle effect is made once under the submit button and reused
                        // on later wins.
                        mOKBtn_Effect = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
                        UguiMaker.InitGameObj(mOKBtn_Effect.gameObject, submit.transform, "okbtn_effect", Vector3.zero, Vector3.one);
                    }
                    mSound.PlayOnly("正确按钮喷发星星");
                    animalsHappy();
                    StartCoroutine("TDelayPlay", "game-tips2-2-8-9");
                    mSound.PlayShort("pullingradish_sound", "all_happy");
                    // inPass stays true through NextGame2Que's feeding and the next build;
                    // showSubmit in TCreateGame2Role clears it.
                    inPass = true;
                    mOKBtn_Effect.Play();
                    StartCoroutine(NextGame2Que());
                }
                else
                {
                    mSound.PlayShort("pullingradish_sound", "all_err");
                    animalsSad();
                    GlobalParam.AddQuesError();
                    mSound.PlayShort("button_up");
                    StartCoroutine("TDelayPlay", "game-tips2-2-8-10");
                    // On a wrong answer the button pops back up; after a win it stays pressed
                    // until showSubmit resets the sprite.
                    submit.sprite = ResManager.GetSprite("pullingradish_sprite", "btn_ok_up");
                }
                isdown = false;
            }

            if (null != PullingRadishButton.chooseButton)
            {
                // The hit Image is a child: the PullingRadishButton and its mID sit on the parent,
                // and mID picks the desk with the same MID.
                PullingRadishButton button = PullingRadishButton.chooseButton.transform.parent.gameObject.GetComponent<PullingRadishButton>();
                int id = button.mID;

                PullingRadishDesk desk = getMirrDesk(id);

                string[] buttonInfos = PullingRadishButton.chooseButton.name.Split('_');
                // "up" calls addFood unless mNum is above 9; any other direction calls droFood
                // unless mNum is 0 or less. At either limit a tip plays instead of the change.
                if (buttonInfos[1] == "up")
                {
				
                    if (desk.mNum > 9)
                    {
                        mSound.PlayTip("pullingradish_sound", "game-tips2-2-8-8"+ApkInfo.GetTipsLastName());
                    }
                    else
                    {
						mSound.PlayShort("select0");
                        desk.addFood();
                    }
                }
                else
                {
                    if (desk.mNum <= 0)
                    {
                        mSound.PlayTip("pullingradish_sound", "game-tips2-2-8-7"+ApkInfo.GetTipsLastName());
                    }
                    else
                    {
						mSound.PlayShort("音效0");
                        desk.droFood();
                    }
                }
                StopCoroutine("TScaleMirrorOut");
                StartCoroutine("TScaleMirrorOut", PullingRadishButton.chooseButton);
            }

        }
    }

    void animalsHappy()
    {
        for (int i = 0; i < roleList.Count; i++)
        {
            roleList[i].PlaySuc();
        }
    }


    void animalsSad()
    {
        for (int i = 0; i < roleList.Count; i++)
        {
            roleList[i].PlayErr();
        }
    }

    /// <summary>
    /// Stops the delayed tip, which is started by name so it can be stopped by name, and any tip
    /// already playing.
    /// </summary>
    void customStopTis()
    {
        StopCoroutine("TDelayPlay");
        mSound.StopTip();
    }

    /// <summary>
    /// Compares the first two desks only, and level 2 builds exactly two. Equal counts, such as 5
    /// and 5, and also both at 0, count as correct.
    /// </summary>
    bool checkComPare()
    {
        bool ret = false;

        PullingRadishDesk desk1 = trees[0];
        PullingRadishDesk desk2 = trees[1];

        if (desk1.mNum == desk2.mNum)
        {
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Returns the first desk whose MID matches, or null when none does.
    /// </summary>
    PullingRadishDesk getMirrDesk(int _id)
    {
        PullingRadishDesk ret = null;
        for (int i = 0; i < trees.Count; i++)
        {
            PullingRadishDesk desk = trees[i];
            if (desk.MID == _id)
            {
                ret = desk;
                break;
            }
        }
        return ret;
    }



    /// <summary>
    /// Press feedback: t takes 0, 0.25, 0.5 and 0.75, one step every 0.01 s. The loop never reaches
    /// t = 1, so the scale snaps to the end value afterwards.
    /// </summary>
    IEnumerator TScaleMirrorIn(Image mirr)
    {
        Vector3 startScale = Vector3.one;
        Vector3 endScale = Vector3.one * 0.8f;
        for (float t = 0.0f; t < 1.0f; t += 0.25f)
        {
            mirr.transform.localScale = Vector3.Lerp(startScale, endScale, t);
            yield return new WaitForSeconds(0.01f);
        }
        mirr.transform.localScale = endScale;
    }

    /// <summary>
    /// The reverse of TScaleMirrorIn, from 0.8 back to full size.
    /// </summary>
    IEnumerator TScaleMirrorOut(Image mirr)
    {
        Vector3 startScale = Vector3.one * 0.8f;
        Vector3 endScale = Vector3.one;
        for (float t = 0.0f; t < 1.0f; t += 0.25f)
        {
            mirr.transform.localScale = Vector3.Lerp(startScale, endScale, t);
            yield return new WaitForSeconds(0.01f);
        }
        mirr.transform.localScale = endScale;
    }

    /// <summary>
    /// The same stepped lerp with 0.2 steps; it scales whatever PullingRadishNodle.gSelect is at
    /// each step, not a captured node.
    /// </summary>
    IEnumerator TScaleNodleIn()
    {
        Vector3 startScale = Vector3.one * 0.8f;
        Vector3 endScale = Vector3.one * 0.6f;
        for (float t = 0.0f; t < 1.0f; t += 0.2f)
        {
            PullingRadishNodle.gSelect.transform.localScale = Vector3.Lerp(startScale, endScale, t);
            yield return new WaitForSeconds(0.01f);
        }
        PullingRadishNodle.gSelect.transform.localScale = endScale;
    }

    IEnumerator TScaleNodleOut()
    {
        Vector3 startScale = Vector3.one * 0.6f;
        Vector3 endScale = Vector3.one * 0.8f;
        for (float t = 0.0f; t < 1.0f; t += 0.2f)
        {
            PullingRadishNodle.gSelect.transform.localScale = Vector3.Lerp(startScale, endScale, t);
            yield return new WaitForSeconds(0.01f);
        }
        PullingRadishNodle.gSelect.transform.localScale = endScale;
    }


    /// <summary>
    /// Called when a correct move's walk ends. It records the reached node for the path effect and
    /// advances the role's current node, then branches: a carrot is carried, a node with mRoadNodle
    /// 3 sends the role home, and any other node unlocks input for the next move.
    /// </summary>
    void finishMove()
    {
        // Started while gSelect is still set, because the coroutine's first step, which runs at
        // once, reads the node's name.
        StartCoroutine(TPlayEffectRoadPath());
        PullingRadishSpine.gSelect.setCurrNodle(PullingRadishNodle.gSelect);
        if (PullingRadishNodle.gSelect.mType == "luobo")
        {
            playGetLuoboSound();
            StartCoroutine("TLuoboIntoPack");
        }
        else
        { 
            PullingRadishSpine.gSelect.PlaySuc();
            // Entering home keeps inPass true; within this class input unlocks again only in
            // askQue, reached through setNextRole.
            if (PullingRadishNodle.gSelect.mRoadNodle == 3)
            {
                mSound.PlayShort("aa_animal_effect_sound", "兔子yes");
                StartCoroutine("TRoleIntoHome");
            }
            else
            { 
                mSound.PlayShort("aa_animal_effect_sound", "兔子yes");
                inPass = false;
                PullingRadishNodle.gSelect = null;
            }
            playOverNodleSound();
        }
    }


    /// <summary>
    /// The door opens 2.5 s after arrival and the role goes in one second later. getCurrHouse reads
    /// PullingRadishNodle.gSelect, so the house must be looked up before the selection is cleared.
    /// </summary>
    IEnumerator TRoleIntoHome()
    {
        yield return new WaitForSeconds(2.5f);
        PullingRadishHouse house = getCurrHouse();
        house.openDoor();
        yield return new WaitForSeconds(1f);
        PullingRadishNodle.gSelect = null;
        house.roleIntoHouse(PullingRadishSpine.gSelect);
    }


    /// <summary>
    /// Picks the house whose mhang equals the reached node's mhang, or null if none matches.
    /// </summary>
    PullingRadishHouse getCurrHouse()
    {
        PullingRadishHouse ret = null;
        for (int i = 0; i < houseList.Count; i++)
        {
            if (PullingRadishNodle.gSelect.mhang == houseList[i].mhang)
            {
                ret = houseList[i];
                break;
            }
        }
        return ret;
    }
    /// <summary>
    /// Hands each of the carrot node's luobos to the role 0.1 s apart, then clears the selection
    /// and unlocks input.
    /// </summary>
    IEnumerator TLuoboIntoPack()
    {
        for (int i = 0; i < PullingRadishNodle.gSelect.luobos.Count; i++)
        {
            PullingRadishSpine.gSelect.addLuobo(PullingRadishNodle.gSelect.luobos[i]);
            yield return new WaitForSeconds(0.1f);
        }
        PullingRadishNodle.gSelect = null;
        inPass = false;
    }

    /// <summary>
    /// The first role whose mNum equals the node's, or null.
    /// </summary>
    PullingRadishSpine getCurrRoadSpine(PullingRadishNodle nodle)
    {
        PullingRadishSpine ret = null;
        for (int i = 0; i < roleList.Count; i++)
        {
            if (nodle.mNum == roleList[i].mNum)
            {
                ret = roleList[i];
                break;
            }
        }
        return ret;
    }

    public void playOverHomeSound()
    {
        mSound.PlayTip("pullingradish_sound", "game-tips2-2-8-5"+ApkInfo.GetTipsLastName());
    }
    public void playOverNodleSound()
    {
        StartCoroutine("TDelayPlay", "game-tips2-2-8-4");
    }


    /// <summary>
    /// Plays the tip after one second with the suffix from ApkInfo. It is started by name so
    /// customStopTis can cancel it before it sounds.
    /// </summary>
    IEnumerator TDelayPlay(string tipsname)
    {
        yield return new WaitForSeconds(1f);
        mSound.PlayTip("pullingradish_sound", tipsname+ApkInfo.GetTipsLastName());
    }
    public void playGetLuoboSound()
    {
        mSound.PlayShort("08-蓝圈");
    }

    public void playOpenLightSound()
    {
        mSound.PlayShort("按钮-增加减少");
    }

    public void PlayWalkSound()
    {
        mSound.PlayShort("pullingradish_sound", "走路");
    }

    public void playDoorSound()
    {
        mSound.PlayShort("pullingradish_sound", "window_close");
    }

    //-------------

    GameObject gameContain { get; set; }
    /// <summary>
    /// Rebuilds a level from scratch. It resets Guanka to this level with counter 0 and destroys
    /// the previous gameContain with everything built under it. Then it hides submit, which lives
    /// outside gameContain and so survives, and builds the level inside a fresh container.
    /// </summary>
    void setGameData(int guanka, bool isinit = false)
    {
        mGuanka.Set(guanka);
        if (null != gameContain)
        {
            Destroy(gameContain);
        }
        closeSubmit();
        gameContain = UguiMaker.newGameObject("gameContain", this.transform);
        // Level 1 resets the title stars; later levels switch the background and add a star.
        if (1 == guanka)
        {
	        TopTitleCtl.instance.Reset();
            StartCoroutine(TCreateGame1Role());
        }
        else
        {
            resetbgText(guanka);
            StartCoroutine(TCreateGame2Role());
	        TopTitleCtl.instance.AddStar();
        }
    }
		


    /// <summary>
    /// Builds level 1 over time: three rabbits, the road with a carrot node per row, a 3x3 grid of
    /// numbered nodes and the houses. Then it walks the rabbits in, shows the guide hand and asks
    /// the first question.
    /// </summary>
    IEnumerator TCreateGame1Role()
    {
        roleList.Clear();
        houseList.Clear();
        GameObject anotherContain = UguiMaker.newGameObject("anotherContain", gameContain.transform);
        GameObject roleContain = UguiMaker.newGameObject("roleContain", gameContain.transform);
        // list picks the rabbit prefab, rabbit1 to rabbit4, and stampNumlist the road numbers;
        // only the first three entries of each are used.
        List<int> list = Common.BreakRank<int>(new List<int>{ 1, 2, 3,4});
        List<int> stampNumlist = Common.BreakRank<int>(new List<int>{ 3,4,5,6,7,8});
        Vector3 startScale = Vector3.zero;
        Vector3 endScale = Vector3.one;


        List<int> numlist = new List<int>();
        int annum = 3;
        for (int i = 0; i < annum; i++)
        {
            string pfName = "rabbit" + list[i];
            // Rabbits start off to the left and walk to rolePoss later.
            Vector3 pos = new Vector3(-969, -102, 0);
            int roadNum = stampNumlist[i];
            PullingRadishSpine spine = ResManager.GetPrefab("pullingradish_prefab", pfName).AddComponent<PullingRadishSpine>();
            UguiMaker.InitGameObj(spine.gameObject, roleContain.transform, pfName, pos, Vector3.one);
            spine.setData(pfName, list[i], roadNum);

            endScale = spine.MEndScale;
            spine.transform.localScale = endScale;
            spine.SetSpineName();
            spine.PlayIdle();
            numlist.Add(roadNum);
            roleList.Add(spine);

            yield return new WaitForSeconds(0.2f);
	    
        }

        yield return new WaitForSeconds(0.5f);
        // The road container is parked at -1302 on x and slides to 0 further down.
        anotherContain.transform.localPosition = new Vector3(-1069 + offsetx, 0, 0);
        RawImage road = UguiMaker.newRawImage("road", anotherContain.transform, "pullingradish_texture", "road",true);
        PullingRadishNodle nodledemo = null;
        for (int i = 0; i < annum; i++)
        {
            int roadNum = numlist[i];
            PullingRadishNodle nodle1 = UguiMaker.newGameObject("0_" + i, anotherContain.transform).AddComponent<PullingRadishNodle>();
            nodle1.transform.localPosition = luoboPoss[i];
            // Carrot nodes are named "0_i" so TPlayEffectRoadPath reads them as column 0, row i.
            nodle1.setData(roadNum, "luobo", -1, 0, true);

            if (i == 0)
            {
                nodledemo = nodle1;
            }
        }

        Vector3 startSnowPos = new Vector3(-215, 146, 0);
        // GetMutexValue's results are compared with cell indices 0 to 8. A grid node's cell is
        // column index * 3 + row, and whether it is listed sets the last setData argument.
        List<int> selectRuleIndex = Common.GetMutexValue(0, (annum * annum) - 1, 2);
        for (int i = 0; i < annum; i++)
        {
            numlist = Common.BreakRank<int>(numlist);
            int c = i + 1;//行数
            for (int j = 0; j < annum; j++)
            {
                int roadNum = numlist[j];//路牌编号  
                // Grid nodes are named "c_j", with c the column 1 to 3 and j the row 0 to 2,
                // spaced 250 across and 200 down; i = 1, j = 1 gives "2_1" at (35, -54).
                PullingRadishNodle nodle2 = UguiMaker.newGameObject(c + "_" + j, anotherContain.transform).AddComponent<PullingRadishNodle>();
                nodle2.transform.localPosition = startSnowPos + new Vector3(i * 250, -j * 200, 0);
                nodle2.setData(roadNum, "point", j, c, selectRuleIndex.Contains(i * annum + j));
            }
        }


       
        yield return new WaitForSeconds(0.5f);
        mSound.PlayShort("pullingradish_sound", "houth_move");
		
        Vector3 startRoadPos = new Vector3(-1069 + offsetx, 0, 0);
        Vector3 endRoadPos = Vector3.zero;
        // Twenty steps of 0.05, at 0.01 s each, slide the road in, and then it snaps to 0.
        for (float t = 0.0f; t < 1.0f; t += 0.05f)
        {
            anotherContain.transform.localPosition = Vector3.Lerp(startRoadPos, endRoadPos, t);
            yield return new WaitForSeconds(0.01f);
        }
        anotherContain.transform.localPosition = endRoadPos;
        yield return new WaitForSeconds(0.5f);
        mSound.PlayShort("pullingradish_sound", "houth_move");
        for (int i = 0; i < annum; i++)
        {
            int roadNum = numlist[i];
            PullingRadishHouse house = UguiMaker.newGameObject("house_" + i, anotherContain.transform).AddComponent<PullingRadishHouse>();
            // Houses get the level and row index, and house i stands at housePoss[i].
            house.setData(mGuanka.guanka,i);
            house.show(housePoss[i]);
            houseList.Add(house);
        }
	   
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < roleList.Count; i++)
        {
            PullingRadishSpine spine = roleList[i];
            // Each rabbit walks from its start to its row slot, half a second apart.
            spine.moToEnd(new List<Vector3> { spine.transform.localPosition, rolePoss[i] });
            yield return new WaitForSeconds(0.5f);
        }
        yield return new WaitForSeconds(1.5f);
        // Points the guide hand at the first carrot node before the first question.
        GuideClick(nodledemo.transform.position, new Vector3(6, -26, 0));
        askQue();
    }



    /// <summary>
    /// Moves level 1 to the next rabbit. After the third, when the counter passes 2, the level ends
    /// 1.5 s later; otherwise the next rabbit is asked.
    /// </summary>
    public void setNextRole()
    {
        mGuanka.roleIindex++;
        if (mGuanka.roleIindex > 2)
        {
            playOverHomeSound();
            StartCoroutine(NextGame(1.5f));
        }
        else
        {
			mSound.PlayShort("select0");
            askQue();
        }
    }
	
    void askQue()
    {
        // Makes the current rabbit the active role and shows its marker; the node choice starts
        // empty and input unlocks.
        PullingRadishSpine.gSelect = roleList[mGuanka.roleIindex];
        PullingRadishSpine.gSelect.showMirr();
        PullingRadishNodle.gSelect = null;
        mSound.PlayTip("pullingradish_sound", "game-tips2-2-8-1"+ApkInfo.GetTipsLastName(), 1f, true);
        inPass = false;
    }

    /// <summary>
    /// After a correct submit it waits 3 s and feeds the animals when desk 0 holds more than 0,
    /// then advances the round. roleIindex starts at 0 in level 2, so the first pass builds a new
    /// round and the second, with the counter at 2 &gt; 1, moves on to the next level.
    /// </summary>
    IEnumerator NextGame2Que()
    {
        yield return new WaitForSeconds(3f);
        PullingRadishDesk desk1 = trees[0];
        if (desk1.mNum > 0)
        {
            // roleList and trees both hold two entries in level 2, so the same index pairs each
            // animal with its desk.
            for (int i = 0; i < roleList.Count; i++)
            {
                PullingRadishSpine spine = roleList[i];
                PullingRadishDesk desk = trees[i];
                desk.foodToMouth();
                spine.playOpenMouth();
            }
            yield return new WaitForSeconds(2f);
        }
        yield return new WaitForSeconds(1f);
        mGuanka.roleIindex++;

        if(mGuanka.roleIindex>1)
        {
            StartCoroutine(NextGame(2));
        }
        else
        {
            // Rebuilds only the container; unlike setGameData, the background, Guanka and title
            // stars stay as they are.
            if (null != gameContain)
            {
                Destroy(gameContain);
            }
            closeSubmit();
            gameContain = UguiMaker.newGameObject("gameContain", transform);
            StartCoroutine(TCreateGame2Role());
        }
    }


    /// <summary>
    /// Advances the level after the delay. Past guanka_last the music stops and the game-over panel
    /// shows with reGame as its restart callback; otherwise the next level is built.
    /// </summary>
    IEnumerator NextGame(float delay)
    {
        yield return new WaitForSeconds(delay);
        mGuanka.guanka++;
        if (mGuanka.guanka > mGuanka.guanka_last)
        {
            mSound.StopBg();
			TopTitleCtl.instance.AddStar();
            GameOverCtl.GetInstance().Show(mGuanka.guanka_last, reGame);
        }
        else
        {
            
            setGameData(mGuanka.guanka, true);
        }
    }

    #region   粒子效果
    /// <summary>
    /// Collects the names of reached nodes. On the fourth one, the carrot plus three columns, it
    /// draws a highlighted line between consecutive points, blinks it, then removes it.
    /// </summary>
    IEnumerator TPlayEffectRoadPath()
    {
        road_path.Add(PullingRadishNodle.gSelect.gameObject.name);
        Debug.Log("node="+ PullingRadishNodle.gSelect.gameObject.name +"  "+ road_path.Count);
        if (4 != road_path.Count)
        {
            yield break;
        }
       
        Transform road = transform.Find("gameContain/anotherContain/road");
        // Twelve path points, three rows per column, indexed by column * 3 + row, with column 0
        // holding the carrots.
        Vector3[] poss = new Vector3[] 
        {
            new Vector3(-413+offsetx,156,0),
            new Vector3(-426+offsetx,-52.7f,0),
            new Vector3(-420+offsetx,-253.45f,0),
            new Vector3(-206.9f+offsetx,155.6f,0),
            new Vector3(-206.9f+offsetx,-47.6f,0),
            new Vector3(-206.9f+offsetx,-255,0),
            new Vector3(35.3f+offsetx,155.5998f,0),
            new Vector3(35.3f+offsetx,-47.60009f,0),
            new Vector3(35.3f+offsetx,-255,0),
            new Vector3(285.6f+offsetx,155.5998f,0),
            new Vector3(285.6f+offsetx,-47.60009f,0),
            new Vector3(285.6f+offsetx,-255,0)
        };
	    
        Color32 color = new Color32(220, 255, 0, 255);
        List<Image> roadimg = new List<Image>();
        List<Vector3> roadpos = new List<Vector3>();
        for (int i = 0; i < road_path.Count; i++)
        {
            string[] node = road_path[i].Split('_');
            // A name such as "2_1" gives num 2 and poNum 1, so index 7 and that point.
            int num = int.Parse(node[0]);
            int poNum = int.Parse(node[1]);
            roadpos.Add(poss[num * 3 + poNum]);
            Debug.Log((num * 3 + poNum) + " " + roadpos[roadpos.Count - 1]);
        }
	   
        for (int i = 1; i < road_path.Count; i++)
        {
            Vector3 startpos = roadpos[i-1];
            Vector3 endpos = roadpos[i];
            Image line = UguiMaker.newImage("line", road.transform, "pullingradish_sprite", "road_path");
            line.type = Image.Type.Sliced;
            line.rectTransform.pivot = new Vector2(0, 0.5f);
            line.rectTransform.sizeDelta = new Vector2(Vector3.Distance(startpos, endpos), 70);
            // With the pivot at the left middle, the width extends from start toward end. The
            // start is pushed 35 units back away from the end, and -offsetx removes the shift
            // baked into poss.
            line.rectTransform.anchoredPosition3D = startpos + (startpos - endpos).normalized * 35 + new Vector3(-offsetx, 0, 0);
            // The unsigned angle from +x to the segment takes the sign of the cross product's z,
            // so a segment pointing straight down turns -90 degrees.
            line.rectTransform.localEulerAngles = new Vector3(0, 0, Mathf.Sign(Vector3.Cross(Vector3.right, (endpos - startpos)).z) * Vector3.Angle(Vector3.right, (endpos - startpos)));
            line.color = color;
            roadimg.Add(line);
        }

        // Runs 200 frames, since t steps by 0.005 and yield 1 waits one frame. Alpha is |sin(4πt)|
        // * 255 over two sine periods, so the lines pulse four times.
        for (float t = 0.0f; t < 1f; t += 0.005f)
        {
            color.a = (byte)(Mathf.Abs(Mathf.Sin(4 * Mathf.PI * t) * 255));
            for (int i = 0; i < roadimg.Count; i++)
            {
                roadimg[i].color = color;
            }
            yield return 1;
        }

        // Cleared so the next role's path starts empty.
        road_path.Clear();

        for (int i = 0; i < roadimg.Count; i++)
        {
            Destroy(roadimg[i].gameObject);
        }
        roadimg.Clear();
    }


    #endregion
    /// <summary>
    /// Builds one round of level 2: two numbered desks, two animals standing by them, their food,
    /// two up/down buttons and the submit button. showSubmit unlocks input at the end.
    /// </summary>
    IEnumerator TCreateGame2Role()
    {
        GameObject roleContain = UguiMaker.newGameObject("roleContain", gameContain.transform);
        GameObject anotherContain = UguiMaker.newGameObject("anotherContain", gameContain.transform);
        List<Vector3> treePoss = new List<Vector3> { new Vector3(-256, -165, 0), new Vector3(266, -165, 0)};
		Vector3 startScale = Vector3.zero;
		Vector3 endScale = Vector3.one;
		
        List<int> stampNumlist = Common.BreakRank<int>(new List<int> { 3, 4, 5, 6, 7, 8});
        trees.Clear();
        for (int i = 0; i < 2; i++)
        {
            PullingRadishDesk desk = UguiMaker.newGameObject("desk_" + i, anotherContain.transform).AddComponent<PullingRadishDesk>();
            desk.transform.localPosition = treePoss[i];
            // Desk i gets the i-th number from stampNumlist and index i.
            desk.setData(stampNumlist[i], i);
            mSound.PlayShort("素材出现通用音效");
            for (float t = 0.0f; t < 1.0f; t += 0.1f)
            {
                desk.transform.localScale = Vector3.Lerp(startScale, endScale, t);
                yield return new WaitForSeconds(0.01f);
            }
            desk.transform.localScale = endScale;
            trees.Add(desk);
            yield return new WaitForSeconds(0.2f);
        }
        List<string> prefabList = new List<string>{ "horse", "sheep"};

        bool isHight = true;
        // An even random value swaps horse and sheep for cow and rabbit and passes isHight false
        // to the animals and desks.
        if (Common.GetRandValue(1, 100) % 2 == 0)
        {
            isHight = false;
            prefabList = new List<string> { "cow", "rabbit" };
        }
        roleList.Clear();
        for (int i = 0; i < 2; i++)
        {
            mSound.PlayShort("素材出现通用音效");
            string pfName = prefabList[i];
            // Each animal stands at its desk's spot plus a per-prefab offset.
            Vector3 pos = treePoss[i] + getOfset(pfName);
            PullingRadishSpine spine = ResManager.GetPrefab("pullingradish_prefab", pfName).AddComponent<PullingRadishSpine>();
            UguiMaker.InitGameObj(spine.gameObject, roleContain.transform, pfName, pos, Vector3.one);
            spine.setData(pfName, i, -1, null, isHight);
            endScale = spine.MEndScale;
            for (float t = 0.0f; t < 1.0f; t += 0.1f)
            {
                spine.transform.localScale = Vector3.Lerp(startScale, endScale, t);
                yield return new WaitForSeconds(0.01f);
            }
            spine.transform.localScale = endScale;
            spine.SetSpineName();
            spine.PlayIdle();
            roleList.Add(spine);
            yield return new WaitForSeconds(0.2f);
        }
        for (int i = 0; i < trees.Count; i++)
        {
			mSound.PlayShort("select0");
            PullingRadishDesk desk = trees[i];
            desk.showFoods(isHight);
            yield return new WaitForSeconds(1);
        }
        List<Vector3> buttonsPos = new List<Vector3> { new Vector3(-508, -85, 0), new Vector3(508, -85, 0) };
		mSound.PlayShort("select0");
        for (int i = 0; i < 2; i++)
        {
            PullingRadishButton button = UguiMaker.newGameObject("button_" + i, anotherContain.transform).AddComponent<PullingRadishButton>();
            button.setData(i);
            button.transform.localPosition = buttonsPos[i];
        }

        showSubmit();
        mSound.PlayTip("pullingradish_sound", "game-tips2-2-8-6"+ApkInfo.GetTipsLastName(), 1f, true);
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Per-prefab placement offset, with zero for unknown names; a horse at desk 0 stands at (-269,
    /// -125).
    /// </summary>
    Vector3 getOfset(string prefab)
    {
        Vector3 ret = Vector3.zero;
        switch (prefab)
        {
            case "horse":
                ret = new Vector3(-13f, 40, 0);
                break;
            case "sheep":
                ret = new Vector3(-13f, 0, 0);
                break;
            case "cow":
                ret = new Vector3(-13f, 50, 0);
                break;
            case "rabbit":
                ret = new Vector3(-13f, 80, 0);
                break;
        }
        return ret;
    }

    Image submit { get; set; }
    /// <summary>
    /// Submit is made once, outside gameContain, with a 100x100 BoxCollider2D so Update's 2D
    /// raycast can hit it and match its name "submit". Later calls reset the sprite, bring it to
    /// the front and re-enable it.
    /// </summary>
    void showSubmit()
    {
        if (null == submit)
        {
            submit = UguiMaker.newImage("submit", transform, "pullingradish_sprite", "btn_ok_up", true);
            submit.transform.localScale = Vector3.one * 0.8f;
            BoxCollider2D box2d = submit.gameObject.AddComponent<BoxCollider2D>();
            box2d.size = new Vector2(100, 100);
            submit.transform.localPosition = new Vector3(0, -321, 0);
        }
        else
        {
            submit.sprite = ResManager.GetSprite("pullingradish_sprite", "btn_ok_up");
            submit.transform.SetAsLastSibling();
            submit.enabled = true;
            submit.GetComponent<BoxCollider2D>().enabled = true;
        }
        inPass = false;
    }

    /// <summary>
    /// Hides submit and turns off its collider so raycasts no longer find it; it does nothing
    /// before the first showSubmit.
    /// </summary>
    void closeSubmit()
    {
        if (null != submit)
        {
            submit.enabled = false;
            submit.GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    #region 指引
    /// <summary>
    /// The guide hand is made once and shared with GuideDrag. It is moved to the last sibling each
    /// time so it draws above the scene.
    /// </summary>
    public void GuideClick(Vector3 _worldPos, Vector3 _localOffset)
    {
        if (mClickGuide == null)
        {
            mClickGuide = GuideHandCtl.Create(this.transform);
        }
        mClickGuide.transform.SetAsLastSibling();
        mClickGuide.GuideTipClick(0.8f, 0.7f, true, true, "hand1");
        mClickGuide.SetClickTipPos(_worldPos);
        mClickGuide.SetClickTipOffsetPos(_localOffset, 1);
    }
    void GuideDrag(Vector3 _pos1, Vector3 pos2)
    {
        if (mClickGuide == null)
        {
            mClickGuide = GuideHandCtl.Create(this.transform);
        }
        mClickGuide.transform.SetAsLastSibling();
        mClickGuide.GuideTipDrag(_pos1, pos2, -1, 1f, "hand");
        mClickGuide.SetDragDate(new Vector3(0, -30, 0), 0.4f);
    }
    /// <summary>
    /// Stops the click hand; Update calls it when a node is clicked.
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
    #endregion

}

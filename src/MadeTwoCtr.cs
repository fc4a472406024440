/*
 * Runs a two-level counting game. In level 1 one animal type appears, a second animal joins it,
 * and two number buttons follow, where only the 2 is correct. In level 2 four animal groups of one
 * to three members are spread out, and the player taps the group of exactly two. Start picks a
 * random scene, builds the scene-change dial and calls reGame, which goes through setNextGame and
 * setGameData to the TCreateSpine coroutine that spawns animals and buttons. Update turns taps
 * into button choices, group picks or scene changes, and each solved round runs TNextScene, which
 * advances quesTimes, then the level, and finally shows the game-over panel. The nested Guanka
 * class holds the shared round state, and MadeTwoSpine instances play the animal animations.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 动物配好组
/// 第一关：依次出现两只动物，下方两个数字选项，选择正确的数量
/// 第二关：在多组动物中找出两只一组的动物
/// </summary>
public class MadeTwoCtr : MonoBehaviour
{
    /// <summary>
    /// Static handle to the running controller, assigned in Start; MadeTwoSpine reads the current
    /// level from it and calls stopPlayOnly through it, so it is null until Start has run.
    /// </summary>
    public static MadeTwoCtr mtransform { get; set; }

    //field值
    List<MadeTwoSpine> spineList = new List<MadeTwoSpine>();
    /// <summary>
    /// Level-1 number buttons in creation order; TPlayErrButton walks them to hide the wrong one,
    /// and TCreateSpine clears this list together with spineList at the start of each level-1
    /// round.
    /// </summary>
    List<GameObject> buttonList = new List<GameObject>();
    /// <summary>
    /// Shared round state for the whole game; Start, the coroutines and MadeTwoSpine all read it.
    /// </summary>
    public Guanka mGuanka = new Guanka();
    RawImage bg { get; set; }

    /// <summary>
    /// While true, Update ignores all input; it is set when a round is solved and cleared by
    /// setGameData when the next round is built.
    /// </summary>
    bool inPass { get; set; }

    public SoundManager mSound { get; set; }
    void Awake()
    {
        // The sound player is added in Awake so it exists before Start launches TInit, which uses
        // it right away.
        mSound = gameObject.AddComponent<SoundManager>();
    }

    // Use this for initialization
    void Start()
    {
        //初始化
        mGuanka.randomBg();
        // The background depends on the scene index just drawn by randomBg, so these two calls
        // must stay in this order.
        setBg();
        mtransform = this;
        StartCoroutine(TInit());
    }
    Image jijiebg { get; set; }
    /// <summary>
    /// Waits half a second, starts the looping background music, builds the scene-change dial with
    /// a 100x100 collider that Update finds by its jijieGo name prefix, turns the dial face to
    /// match the scene, and then starts level 1.
    /// </summary>
    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.5f);
        mSound.PlayBgAsync("bgmusic_loop3", "bgmusic_loop3", 0.05f);
        GameObject jijieGo = UguiMaker.newGameObject("jijieGo_" + 1, transform);
        jijieGo.transform.localPosition = new Vector3(574, 280, 0);
        jijiebg = UguiMaker.newImage("jijiebg", jijieGo.transform, "madetwo_sprite", "jijie_bg", true, LoadResourcesEnum.Ab);
        Image jijietop = UguiMaker.newImage("jijietop", jijieGo.transform, "madetwo_sprite", "jijie_top", true, LoadResourcesEnum.Ab);
        BoxCollider2D box = jijieGo.AddComponent<BoxCollider2D>();
        box.size = new Vector2(100, 100);
        // The dial turns 90 degrees per scene. Example: sceneIndex 2 gives 180 degrees, the same
        // angle TNextBg reaches after two steps from 0.
        float angle = 90 * mGuanka.sceneIndex;
        Vector3 endAngle = new Vector3(0, 0, angle);
        jijiebg.rectTransform.localEulerAngles = endAngle;

        reGame();
    }
 
    bool isMouseDown { get; set; }
    GameObject chooseGo { get; set; }
    /// <summary>
    /// Only the left mouse button is handled. On press, the colliders under the pointer are tested
    /// and the first one whose name starts with button, spinesGos or jijieGo before its first
    /// underscore is acted on. On release, a pressed button is judged.
    /// </summary>
    void Update()
    {
        if (inPass) return;
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // A zero direction turns the cast into a point test that returns the colliders
            // overlapping the pointer's world position.
            RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hits != null)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    GameObject go = hits[i].collider.gameObject;
                    // Names are split on underscores, so button_0 and button_1 both match the
                    // button prefix.
                    if (null != go && (go.name.Split('_'))[0] == "button")
                    {
                        chooseGo = go;
                        isMouseDown = true;
                        mSound.PlayShort("button_down", 1f);
                        // The button stays enlarged while held; a wrong release shrinks it back,
                        // and a correct one leaves it enlarged.
                        setScaleGo(chooseGo, 1.2f);

                        break;
                    }
                    else if (null != go && (go.name.Split('_'))[0] == "spinesGos")
                    {
                        // Each group holds one spine child per animal, so the child count is the
                        // group size, and only a group of exactly two is the answer.
                        int num = go.transform.childCount;
                        string act = "Idle";
                        if (num == 2)
                        {
                            act = "Succeed";
                            // The name of the first child is used as the animal key for getOffset,
                            // so it must match an animal name for the tortoise or cat offsets to
                            // apply.
                            ctreateMirror(go.transform.localPosition - new Vector3(60, 0, 0), go.transform.GetChild(0).name);
                            StartCoroutine(TNextScene());
                        }
                        else
                        {
                            // A wrong group leaves inPass false, so the player can go on tapping
                            // other groups.
                            act = "Defeated";
                            // Picks one of two defeat tips; the drawn index is appended to the
                            // clip name.
                            int index = Common.GetRandValue(1, 2);
                            mSound.PlayTip("madetwo_sound", "game-tips3-2-2-" + index + ApkInfo.GetTipsLastName(), 1, false);
                        }
                         
                        // Both outcomes play the group animation after the sound choice above.
                        StartCoroutine(TplayPartTwoSpine(go, num, act));
                        break;
                    }
                    else if (null != go && (go.name.Split('_'))[0] == "jijieGo")
                    {
                        // The scene can be changed whenever input is not blocked, including in the
                        // middle of a round.
                        StartCoroutine(TNextBg());
                        break;
                    }
                }
            }
        }
        // The release is checked even when the press hit nothing. isMouseDown, which is reset
        // below on every release, records whether a button was pressed.
        if (Input.GetMouseButtonUp(0))
        {
            if (isMouseDown)
            {
                // chooseGo is only read when isMouseDown is set, and both are assigned together on
                // the same press.
                if (checkChoose(chooseGo))
                {
                    GlobalParam.AddQuesCorrect();
                    // TNextScene only increments quesTimes after its long delay, so TplaySpine
                    // still picks the sound of the current animal.
                    StartCoroutine("TplaySpine", "Succeed");
                    // Blocks input at once, so taps during the pass delay are ignored; TNextScene
                    // sets the same flag again.
                    inPass = true;
                    StartCoroutine(TNextScene());
                    // Hides the wrong number, so only the 2 stays on screen during the pass tip.
                    StartCoroutine(TPlayErrButton());
                }
                else
                {
                    GlobalParam.AddQuesError();
                    StartCoroutine("TplaySpine", "Defeated");
                    mSound.PlayTip("madetwo_sound", "game-tips3-2-2-18" + ApkInfo.GetTipsLastName(), 1, false);
                    // The wrong button shrinks back but stays active, so the player can try again.
                    setScaleGo(chooseGo, 1f);
                    mSound.PlayShort("button_up", 1f);
                }
            }
            isMouseDown = false;
        }
    }
    /// <summary>
    /// Plays the level-2 group reaction. It plays one effect sound built from the first child's
    /// animal and suc or err, adds the hand sound for a successful cat group, and then starts each
    /// member's success or defeat animation 0.2 seconds apart. Example: a group of three on a miss
    /// starts its animations at 0, 0.2 and 0.4 seconds.
    /// </summary>
    IEnumerator TplayPartTwoSpine(GameObject go, int num, string act)
    {
        MadeTwoSpine spine0 = go.transform.GetChild(0).gameObject.GetComponent<MadeTwoSpine>();
        string eff = "suc";
        if (act == "Defeated")
        {
            eff = "err";
        }
        else
        {
            if (spine0.prefab == "cat")
            {
                // MadeTwoSpine stops this sound through stopPlayOnly once the cat's success
                // animation has completed twice.
                mSound.PlayOnly("madetwo_sound", "effect_" + spine0.prefab + "_" + "hand", 1, true);
            }
        }
        string effectsound = "effect_" + spine0.prefab + "_" + eff;
        mSound.PlayShort("madetwo_sound", effectsound, 0.2f);
        string endAct = "Idle";
        for (int i = 0; i < num; i++)
        {
            MadeTwoSpine spine = go.transform.GetChild(i).gameObject.GetComponent<MadeTwoSpine>();
            string[] names = { act, endAct };
            if (spine.prefab == "cat" && act == "Succeed")
            {
                names = new string[] { act, act, endAct };
            }
            if (act == "Defeated")
            {
                spine.PlayErr();
            }
            else
            {
                spine.PlaySuc();
            }
            yield return new WaitForSeconds(0.2f);
        }
    }
    /// <summary>
    /// Level-1 counterpart that reacts with every animal in spineList, 0.5 seconds apart. The
    /// effect sound takes its animal name from spineNameList at quesTimes, and the cat check reads
    /// spineList[0], so spineList must not be empty on success.
    /// </summary>
    IEnumerator TplaySpine(string act)
    {
        string eff = "suc";
        if (act == "Defeated")
        {
            eff = "err";
        }
        else
        {
            MadeTwoSpine spine0 = spineList[0];
            if (spine0.prefab == "cat")
            {
                mSound.PlayOnly("madetwo_sound", "effect_" + spine0.prefab + "_" + "hand", 1, true);
            }
        }

        string effectsound = "effect_" + mGuanka.spineNameList[mGuanka.quesTimes] + "_" + eff;
        mSound.PlayShort("madetwo_sound", effectsound, 0.2f);
        for (int i = 0; i < spineList.Count; i++)
        {
            MadeTwoSpine spine = spineList[i];
            if (act == "Defeated")
            {
                spine.PlayErr();
            }
            else
            {
                spine.PlaySuc();
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
    /// <summary>
    /// Called back from MadeTwoSpine when a cat's success animation ends, to stop the sound that
    /// was started with PlayOnly.
    /// </summary>
    public void stopPlayOnly()
    {
        mSound.StopOnly(false);
    }
    /// <summary>
    /// Disables each button whose number is not 2, one every 0.01 seconds. The number is read from
    /// the last character of the num image's sprite name, the same way checkChoose reads it.
    /// </summary>
    IEnumerator TPlayErrButton()
    {
        Vector3 startAngle = Vector3.zero;
        Vector3 endAngle = new Vector3(0, 180, 0);
        for (int i = 0; i < buttonList.Count; i++)
        {
            GameObject go = buttonList[i];
            Image numimg = go.transform.Find("num").gameObject.GetComponent<Image>();
            string namestr = numimg.sprite.name;
            string num = namestr.Substring(namestr.Length - 1, 1);
            if (num != "2")
            {
                go.active = false;
                yield return new WaitForSeconds(0.01f);
            }
        }
    }
    /// <summary>
    /// Judges a button by the last character of its num sprite name, which TCreateSpine builds as
    /// default followed by 1 or 2. Example: default2 ends in 2 and is correct, while default1 is
    /// not. The button needs a child named num that carries an Image with a sprite.
    /// </summary>
    bool checkChoose(GameObject go)
    {
        bool isTrue = false;
        Image numimg = go.transform.Find("num").gameObject.GetComponent<Image>();
        string namestr = numimg.sprite.name;
        string num = namestr.Substring(namestr.Length - 1, 1);
        if (num == "2")
        {
            isTrue = true;
        }
        return isTrue;
    }
    void setScaleGo(GameObject go, float scaleNum)
    {
        go.transform.localScale = Vector3.one * scaleNum;
    }
    /// <summary>
    /// Creates the background raw image once and afterwards only swaps its texture. Taking
    /// sceneIndex modulo 4 keeps the lookup inside the four scene names even when TNextBg has
    /// briefly pushed the index to 4.
    /// </summary>
    void setBg()
    {
        if (null == bg)
        {
            bg = UguiMaker.newRawImage("bg", transform, "madetwo_texture", mGuanka.sceneList[mGuanka.sceneIndex % 4], false);
        }
        else
        {
            bg.texture = ResManager.GetTexture("madetwo_texture", mGuanka.sceneList[mGuanka.sceneIndex % 4], LoadResourcesEnum.Ab);
        }
    }
    /// <summary>
    /// Advances the scene, swaps the background and turns the dial face toward 90 degrees times the
    /// new index in 20 steps of 0.05, waiting 0.01 seconds per step. Example: index 3 becomes 4,
    /// the face turns from 270 to 360 degrees, and the index is then reset to 0, so the next turn
    /// targets 90 degrees.
    /// </summary>
    IEnumerator TNextBg()
    {
        mGuanka.sceneIndex++;
        setBg();
        Vector3 startAngle = jijiebg.rectTransform.localEulerAngles;
        float angle = 90 * mGuanka.sceneIndex;
        Vector3 endAngle = new Vector3(0, 0, angle);
        mSound.PlayShort("08-蓝圈", 0.1f);
        for (float i = 0; i < 1; i += 0.05f)
        {
            jijiebg.rectTransform.localEulerAngles = Vector3.Lerp(startAngle, endAngle, i);
            yield return new WaitForSeconds(0.01f);
        }
        // The loop stops just below 1, so the exact end angle is set here.
        jijiebg.rectTransform.localEulerAngles = endAngle;
        if (angle == 360)
        {
            mGuanka.sceneIndex = 0;
        }
    }
    /// <summary>
    /// Ends a solved round. It blocks input, plays the pass tip for the level and waits 7 seconds
    /// in level 1 or 5 in level 2 before moving on. When quesTimes reaches the length of
    /// spineNameList, the level rises: past guanka_last a star is added and the game-over panel
    /// opens with reGame as its replay action; otherwise level 2 is built on the current
    /// background.
    /// </summary>
    IEnumerator TNextScene()
    {
        inPass = true;
        string passName = string.Empty;
        if (mGuanka.guanka == 1)
        {
            passName = "game-tips3-2-2-17";
        }
        else
        {
            passName = "game-tips3-2-2-3";
        }
        mSound.PlayTip("madetwo_sound", passName + ApkInfo.GetTipsLastName(), 1, false);
        float delay = 7;
        if (mGuanka.guanka == 2)
        {
            delay = 5;
        }
        yield return new WaitForSeconds(delay);
        mGuanka.quesTimes++;
        // Example for level 1: four names (tortoise, bee and bird in shuffled order, then cat)
        // give four rounds, or three when Set has dropped bee for scene index 3.
        if (mGuanka.quesTimes >= mGuanka.spineNameList.Count)
        {

            mGuanka.guanka++;
            if (mGuanka.guanka > mGuanka.guanka_last)
            {
                TopTitleCtl.instance.AddStar();
                yield return new WaitForSeconds(1.5f);
                // reGame restarts at level 1 with a full rebuild.
                GameOverCtl.GetInstance().Show(mGuanka.guanka_last, reGame);
            }
            else
            {
                setBg();
                // Passing true for isInit makes setGameData destroy the old container and its
                // animals.
                setNextGame(2, true);
            }
        }
        else
        {
            // Without isInit, level 1 keeps its container, so animals from earlier rounds stay on
            // screen, each at its own fixed spot from getAnimalPos.
            setGameData();
        }
    }
    void reGame()
    {
        setNextGame(1, true);
    }
    /// <summary>
    /// Loads level data through Guanka.Set, then either resets the title bar for level 1 or adds a
    /// star when a later level begins, and builds the first round.
    /// </summary>
    void setNextGame(int guanka, bool isInit = false)
    {
        mGuanka.Set(guanka);
        if (guanka == 1)//1==》2
        {
            TopTitleCtl.instance.Reset();
        }
        else
        {
            TopTitleCtl.instance.AddStar();
        }

        setGameData(isInit);
    }
    /// <summary>
    /// Parent of every animal, group and button container in the current level; level 2 replaces it
    /// each round, level 1 only when isInit is set.
    /// </summary>
    GameObject contain { get; set; }
    /// <summary>
    /// Reopens input, clears queued title tips, prepares contain and removes the previous button
    /// row before starting TCreateSpine. Level 2 always gets a fresh contain because every round
    /// draws new groups.
    /// </summary>
    void setGameData(bool isInit = false)
    {
        inPass = false;
        TopTitleCtl.instance.mSoundTipData.Clean();
        //设置体
        if (mGuanka.guanka == 1)
        {
            if (null != contain)
            {
                if (isInit)
                {
                    Destroy(contain);
                    contain = UguiMaker.newGameObject("contain", transform);
                }
            }
            else
            {
                contain = UguiMaker.newGameObject("contain", transform);
            }
        }
        else 
        {
            if (null != contain)
            {
                Destroy(contain);
            }
            contain = UguiMaker.newGameObject("contain", transform);
        }
        
        if (null != buttonContain)//buttonContain为每关的swtich体
        {
            // Removes the last round's number buttons even when level 1 keeps contain.
            Destroy(buttonContain);
        }
        StartCoroutine(TCreateSpine());
    }
    /// <summary>
    /// Maps an animal and a step from 1 to 3 to a tip clip name with the suffix from
    /// ApkInfo.GetTipsLastName. Steps 1 and 2 go with each animal's appearance, and step 3 asks the
    /// question. An unknown animal gives an empty string with no suffix, and an index outside 1 to
    /// 3 gives just the suffix. bird and birdx share clips.
    /// </summary>
    string getAnimalDis(string prefab, int index)
    {
        string dis = string.Empty;
        switch (prefab)
        {
            case "cat":
                if (index == 1)
                {
                    dis = "game-tips3-2-2-7";
                }
                else if (index == 2)
                {
                    dis = "game-tips3-2-2-8";
                }
                else if (index == 3)
                {
                    dis = "game-tips3-2-2-9";
                }
                dis += ApkInfo.GetTipsLastName();
                break;
            case "bee":
                if (index == 1)
                {
                    dis = "game-tips3-2-2-13";
                }
                else if (index == 2)
                {
                    dis = "game-tips3-2-2-14";
                }
                else if (index == 3)
                {
                    dis = "game-tips3-2-2-15";
                }
                dis += ApkInfo.GetTipsLastName();
                break;
            case "bird":
            case "birdx":
                if (index == 1)
                {
                    dis = "game-tips3-2-2-4";
                }
                else if (index == 2)
                {
                    dis = "game-tips3-2-2-5";
                }
                else if (index == 3)
                {
                    dis = "game-tips3-2-2-6";
                }
                dis += ApkInfo.GetTipsLastName();
                break;
            case "tortoise":
                if (index == 1)
                {
                    dis = "game-tips3-2-2-10";
                }
                else if (index == 2)
                {
                    dis = "game-tips3-2-2-11";
                }
                else if (index == 3)
                {
                    dis = "game-tips3-2-2-12";
                }
                dis += ApkInfo.GetTipsLastName();
                break;
            case "Fox":
                if (index == 1)
                {
                    dis = "game-tips3-2-2-7";
                }
                else if (index == 2)
                {
                    dis = "game-tips3-2-2-8";
                }
                else if (index == 3)
                {
                    dis = "game-tips3-2-2-8";
                }
                dis += ApkInfo.GetTipsLastName();
                break;
        }
        return dis;
    }
    /// <summary>
    /// Fixed level-1 positions for the first and second animal of each type. Each type has its own
    /// spot, which keeps the animals kept from earlier rounds apart. Unknown types and other
    /// indexes return the origin.
    /// </summary>
    Vector3 getAnimalPos(string prefab, int index)
    {
        Vector3 pos = Vector3.zero;
        switch (prefab)
        {
            case "cat":
                if (index == 1)
                {
                    pos = new Vector3(-54, -141, 0);
                }
                else if (index == 2)
                {
                    pos = new Vector3(80, -141, 0);
                }
                break;
            case "bee":
                if (index == 1)
                {
                    pos = new Vector3(-514, -259, 0);
                }
                else if (index == 2)
                {
                    pos = new Vector3(-398, -271, 0);
                }
                break;
            case "bird":
                if (index == 1)
                {
                    pos = new Vector3(-96, 152, 0);
                }
                else if (index == 2)
                {
                    pos = new Vector3(29, 152, 0);
                }
                break;
            case "tortoise":
                if (index == 1)
                {
                    pos = new Vector3(347, -334, 0);
                }
                else if (index == 2)
                {
                    pos = new Vector3(456, -327, 0);
                }
                break;
            case "Fox":
                if (index == 1)
                {
                    pos = new Vector3(-96, 81, 0);
                }
                else if (index == 2)
                {
                    pos = new Vector3(190, 81, 0);
                }
                break;
        }
        return pos;
    }
    /// <summary>
    /// Holds the two level-1 number buttons; TCreateSpine creates it under contain.
    /// </summary>
    GameObject buttonContain { get; set; }
    /// <summary>
    /// A single marker image that is created on first use and reused afterwards; it is hidden and
    /// stops bobbing when a new round is built.
    /// </summary>
    Image mirror { get; set; }
    /// <summary>
    /// Builds one round. In level 1 it spawns the first animal with its tip, waits 5 seconds, adds
    /// the second animal, waits 5 more, asks the question and lays out the two number buttons in
    /// shuffled order, so buttons appear about ten seconds into the round. In level 2 it redraws
    /// names and group sizes and grows each group in at a shuffled spot before the tip plays.
    /// </summary>
    IEnumerator TCreateSpine()
    {
        string prefab = mGuanka.spineNameList[mGuanka.quesTimes];
        if (null != mirror)
        {
            // TplayMirror is started by name in ctreateMirror, which is what lets this
            // stop-by-name call end it.
            StopCoroutine("TplayMirror");
            mirror.enabled = false;
        }
        if (mGuanka.guanka == 1)//guanka相当于游戏关卡
        {
            spineList.Clear();
            buttonList.Clear();
            Vector3 endPos = new Vector3(0, 0, 0);
            mSound.PlayShort("素材出现通用音效", 1f);
            Vector3 startPos = getAnimalPos(prefab, 1);
            MadeTwoSpine spine = createSpine(prefab, startPos);
            spineList.Add(spine);
            mSound.PlayTip("madetwo_sound", getAnimalDis(prefab, 1), 1, false);
            yield return new WaitForSeconds(5);
            mSound.PlayShort("素材出现通用音效", 1f);
            MadeTwoSpine spine1 = createSpine(prefab, getAnimalPos(prefab, 2));
            spineList.Add(spine1);
            mSound.PlayTip("madetwo_sound", getAnimalDis(prefab, 2), 1, false);
            yield return new WaitForSeconds(5);
            mSound.PlayTip("madetwo_sound", getAnimalDis(prefab, 3), 1, true);

            List<int> rankList = new List<int>();
            rankList.Add(1);
            rankList.Add(2);
            // Shuffles 1 and 2, so the correct button lands on the left or the right at random.
            List<int> anNum = Common.BreakRank<int>(rankList);
            Vector3 startbtnPos = new Vector3(-90, -217, 0);
            mSound.PlayShort("素材出现通用音效", 1f);
            buttonContain = UguiMaker.newGameObject("buttonContain", contain.transform);
            for (int i = 0; i < anNum.Count; i++)
            {
                GameObject go = UguiMaker.newGameObject("button_" + i, buttonContain.transform);
                Image btnbg = UguiMaker.newImage("btnbg", go.transform, "madetwo_sprite", "button_bg", true, LoadResourcesEnum.Ab);
                btnbg.sprite = ResManager.GetSprite("madetwo_sprite", "button_bg", LoadResourcesEnum.Ab);
                btnbg.transform.localScale = Vector3.one * 1.2f;
                // Example: button_0 sits at x -90 and button_1 at x 100.
                go.transform.localPosition = startbtnPos + new Vector3(i * 190, 0, 0);
                Image num = UguiMaker.newImage("num", go.transform, "public", "default" + anNum[i], true, LoadResourcesEnum.Ab);
                num.transform.localScale = Vector3.one * 0.5f;
                BoxCollider2D box = go.AddComponent<BoxCollider2D>();
                box.size = new Vector2(103, 103);
                buttonList.Add(go);
            }

            // The marker is placed over the first animal.
            ctreateMirror(startPos, prefab);
        }
        else
        {
            // Each level-2 round draws new names and sizes, so spineNameList holds four entries
            // again by the time TNextScene compares quesTimes against it.
            mGuanka.randomPrefab();
            List<Vector3> poss = new List<Vector3>();
            poss.Add(new Vector3(47, -8, 0));
            poss.Add(new Vector3(-40, -270, 0));
            poss.Add(new Vector3(424, -260, 0));
            poss.Add(new Vector3(-397, -222, 0));
            // Four spots for four groups, shuffled so the group of two changes place from round to
            // round.
            poss = Common.BreakRank<Vector3>(poss);
            for (int i = 0; i < mGuanka.spineNameList.Count; i++)
            {
                mSound.PlayShort("素材出现通用音效", 1f);
                GameObject spinesGo = UguiMaker.newGameObject("spinesGos_" + i, contain.transform);
                spinesGo.transform.localPosition = poss[i];
                spinesGo.transform.localScale = Vector3.zero;
                int num = mGuanka.spineNumList[i];
                string prefabstr = mGuanka.spineNameList[i];
                // Centers the members 100 units apart. Example: num 3 starts at x -100 and gives
                // -100, 0 and 100, each with a random vertical jitter of up to 20 either way.
                var startChildvec = new Vector3(-50 * (num - 1), 0, 0);
                for (int j = 0; j < num; j++)
                {
                    float ran = Common.GetRandNumber(-20, 20);
                    var childvec = startChildvec + new Vector3(j * 100, ran, 0);
                    MadeTwoSpine childspine = createSpine(prefabstr, spinesGo.transform, childvec);
                }
                Vector3 startscale = Vector3.zero, endscale = Vector3.one;
                // Each group scales from zero to full size in ten steps before the next group
                // appears; the exact size is set after the loop because it stops below 1.
                for (float j = 0; j < 1; j += 0.1f)
                {
                    spinesGo.transform.localScale = Vector3.Lerp(startscale, endscale, j);
                    yield return new WaitForSeconds(0.01f);
                }
                spinesGo.transform.localScale = endscale;
                // The collider is added only after the group has grown, so a group cannot be
                // tapped while it appears; its width scales with the member count.
                BoxCollider2D box = spinesGo.AddComponent<BoxCollider2D>();
                box.size = new Vector2(num * 100, 150);
                box.offset = new Vector2(0, 95);
            }
            mSound.PlayTip("madetwo_sound", "game-tips3-2-2-19" + ApkInfo.GetTipsLastName(), 1, true);
        }
    }
    /// <summary>
    /// Shows the marker at pos plus a per-animal offset. A reused marker is moved to the last
    /// sibling so it draws over objects created since, and its bobbing coroutine is started from
    /// the new spot.
    /// </summary>
    void ctreateMirror(Vector3 pos, string groupPrefab)
    {
        if (null == mirror)
        {
            mirror = UguiMaker.newImage("mirror", transform, "madetwo_sprite", "mirror", true, LoadResourcesEnum.Ab);
        }
        else
        {
            mirror.transform.SetAsLastSibling();
            mirror.enabled = true;
        }
        mirror.transform.localPosition = pos + getOffset(groupPrefab);
        StartCoroutine("TplayMirror");
    }
    /// <summary>
    /// The default marker offset is (50, 150); tortoise and cat get taller offsets.
    /// </summary>
    Vector3 getOffset(string _prefab)
    {
        Vector3 offset = new Vector3(50, 150);
        switch (_prefab)
        {
            case "tortoise":
                offset = new Vector3(50, 180);
                break;
            case "cat":
                offset = new Vector3(70, 200);
                break;
        }
        return offset;
    }
    /// <summary>
    /// Bobs the marker 10 units up and back in 20 steps each way, 0.01 seconds per step, and
    /// repeats until stopped by name. The base position is read after the first wait.
    /// </summary>
    IEnumerator TplayMirror()
    {
        yield return new WaitForSeconds(0.01f);
        Vector3 pos1 = mirror.transform.localPosition;
        var pos2 = pos1 + new Vector3(0, 10, 0);
        while (true)
        {
            for (float j = 0; j < 1; j += 0.05f)
            {
                mirror.transform.localPosition = Vector3.Lerp(pos1, pos2, j);
                yield return new WaitForSeconds(0.01f);
            }
            mirror.transform.localPosition = pos2;
            for (float j = 0; j < 1; j += 0.05f)
            {
                mirror.transform.localPosition = Vector3.Lerp(pos2, pos1, j);
                yield return new WaitForSeconds(0.01f);
            }
            mirror.transform.localPosition = pos1;
        }
    }
    /// <summary>
    /// Creates a level-2 animal under the given group. Bees get no shadow, the idle loop uses the
    /// plain Idle set, and the scale comes from animalScaleDic, so the name must be one of its keys
    /// (cat, tortoise, bee or bird) or the lookup throws.
    /// </summary>
    MadeTwoSpine createSpine(string prefab, Transform parent, Vector3 startPos)//第二关createSpine
    {
        MadeTwoSpine mspine = ResManager.GetPrefab("madetwo_prefab", prefab)
                .GetComponent<MadeTwoSpine>();

        bool isShadow = true;
        if (prefab == "bee")
        {
            isShadow = false;
        }
        mspine.setData(prefab, isShadow);
        string act = "Idle";
        mspine.SetSpineName(act, "Idle_random1", "Idle_random2", "Defeated", "Succeed");

        GameObject go = UguiMaker.InitGameObj(mspine.gameObject, parent, prefab, startPos, Vector3.one * mGuanka.animalScaleDic[prefab]);
        // PlayIdle must run before any success or defeat call, because it is also where the
        // SkeletonGraphic is found.
        mspine.PlayIdle();
        return mspine;
    }
    /// <summary>
    /// Creates a level-1 animal under contain. A bird in level 1 uses the fly idle and defeat
    /// animations and has no shadow, and a bee never has one.
    /// </summary>
    MadeTwoSpine createSpine(string prefab, Vector3 startPos)
    {
        MadeTwoSpine mspine = ResManager.GetPrefab("madetwo_prefab", prefab)
                .GetComponent<MadeTwoSpine>();

        bool isShadow = true;
        string act = "Idle";
        string defeated = "Defeated";
        if (prefab == "bird" && mGuanka.guanka == 1)
        {
            isShadow = false;
            act = "Idle_fly";
            defeated = "Defeated_fly";
        }
        if (prefab == "bee")
        {
            isShadow = false;
        }
        mspine.setData(prefab, isShadow);
        mspine.SetSpineName(act, "Idle_random1", "Idle_random2", defeated, "Succeed");
       
        GameObject go = UguiMaker.InitGameObj(mspine.gameObject, contain.transform, prefab, startPos, Vector3.one * mGuanka.animalScaleDic[prefab]);
        mspine.PlayIdle();
        return mspine;
    }
    /// <summary>
    /// Round state: the current level and the last level (2), the question index within the level,
    /// the scene index, the animal names, the level-2 group sizes, and a scale per animal.
    /// </summary>
    public class Guanka
    {
        public List<string> sceneList;
        public Dictionary<string,float> animalScaleDic;
        public int sceneIndex;
        public int quesTimes;
        public Guanka()
        {
            sceneList = new List<string>();
            sceneList.Add("chun");
            sceneList.Add("xia");
            sceneList.Add("qiu");
            sceneList.Add("dong");
            animalScaleDic = new Dictionary<string, float>();
            guanka_last = 2;
        }
        int _guanka;
        int _guankalast;
        public int guanka 
        {
            get { return _guanka; }
            set
            {
                _guanka = value;
            }
        }
        public int guanka_last
        {
            get { return _guankalast; }
            set
            {
                _guankalast = value;
            }
        }

        List<int> _spineNumList;
        public List<int> spineNumList
        {
            get { return _spineNumList; }
            set
            {
                _spineNumList = value;
            }
        }

        //每一关的动物集合
        List<string> _spineNameList;
        public List<string> spineNameList
        {
            get { return _spineNameList; }
            set
            {
                _spineNameList = value;
            }
        }
        /// <summary>
        /// Shuffles the four animal names and pairs them with shuffled group sizes from either {1,
        /// 1, 2, 3} or {3, 1, 2, 3}. Both sets contain exactly one 2, so each level-2 round has a
        /// single correct group.
        /// </summary>
        public void randomPrefab()
        {
            List<string> prefabs = new List<string>();
            prefabs.Add("cat");
            prefabs.Add("tortoise");
            prefabs.Add("bee");
            prefabs.Add("bird");
            spineNameList = Common.BreakRank<string>(prefabs);
            // An even draw picks the first size set.
            if (Common.GetRandValue(1, 50) % 2 == 0)
            {
                List<int> list = new List<int>();
                list.Add(1);
                list.Add(1);
                list.Add(2);
                list.Add(3);
                spineNumList = Common.BreakRank<int>(list);
            }
            else
            {
                List<int> list = new List<int>();
                list.Add(3);
                list.Add(1);
                list.Add(2);
                list.Add(3);
                spineNumList = Common.BreakRank<int>(list);
            }
        }
        public void randomBg()
        {
            sceneIndex = Common.GetRandValue(0, 3);
        }
        /// <summary>
        /// Resets the question index and rebuilds the scale table; clearing it first lets Add run
        /// again on replay without duplicate-key errors. Level 1 plays tortoise, bee and bird in
        /// random order with cat always last, level 2 draws through randomPrefab, and levels 3 to 5
        /// keep the previous names.
        /// </summary>
        public void Set(int _guanka)
        {
            guanka = _guanka;
            quesTimes = 0;
            animalScaleDic.Clear();
            animalScaleDic.Add("cat", 0.09f);
            animalScaleDic.Add("tortoise", 0.25f);
            animalScaleDic.Add("bee", 0.2f);
            animalScaleDic.Add("bird", 0.06f);
            switch (_guanka)
            {
                case 1:
                    List<string> prefabs = new List<string>();
                    prefabs.Add("tortoise");
                    prefabs.Add("bee");
                    prefabs.Add("bird");
                    spineNameList = Common.BreakRank<string>(prefabs);
                    spineNameList.Add("cat");
                    break;
                case 2:
                    randomPrefab();
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
            }
            // Bee is dropped only when the scene index is 3 at the moment Set runs; later scene
            // changes do not repeat this check.
            if (sceneIndex == 3 && spineNameList.Contains("bee"))
            {
                spineNameList.Remove("bee");
            }
        }
    }

}

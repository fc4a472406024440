/*
 * Runs a fruit-sorting round on Unity UI. Each level grows a set of trees, hangs a counted batch
 * of fruit on each, and places one animal character and one pack per fruit type. In Update,
 * pressing a fruit gathers every fruit of that type under a temporary drag object that follows the
 * pointer. Releasing over the pack of the same type moves them into it; any other release sends
 * them back to their default spots. When a pack reports full through fix(), a coroutine plays that
 * character's success animation and counting prompts, and once checkFinish holds, TNextGame
 * repeats or advances the level. While these sequences run, the inPass flag blocks input, and
 * Guanka holds the per-level layout plus the spawned characters and packs that Set destroys on the
 * next level.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 摘水果 大班
/// </summary>
public class PickFruitCtr : MonoBehaviour
{
    /// <summary>
    /// Added to the pointer position on every drag update, so a non-zero value would shift the
    /// dragged group away from the pointer.
    /// </summary>
    Vector3 temp_select_offset = new Vector3(0, 0, 0);
    /// <summary>
    /// Local offsets for companion fruit arranged around the grabbed fruit inside the drag object.
    /// Tree types are distinct and each tree holds at most five fruit, so a drag gathers at most
    /// four companions, which matches these four entries.
    /// </summary>
    List<Vector3> dragPoss = new List<Vector3>() {
    new Vector3(-32,53,0),
    new Vector3(39,47,0),
    new Vector3(68,-8,0),
    new Vector3(-65,-8,0),
    };
    /// <summary>
    /// Every fruit spawned this level, including those already moved into a pack. TcreateTree
    /// clears and refills it, and Update scans it to find companions of the grabbed type.
    /// </summary>
    List<Fruit> Fruits = new List<Fruit>();
    public Guanka mGuanka = new Guanka();
    /// <summary>
    /// Per-level configuration, together with the characters and packs spawned for the current
    /// level.
    /// </summary>
    public class Guanka
    {
        public Guanka()
        {
            // TNextGame ends the game once guanka passes this value, so only levels 1 and 2 are
            // played.
            guanka_last = 2;
        }
        //关卡数
        public int guanka { get; set; }
        //关卡上限
        public int guanka_last { get; set; }

        //一关有多少棵树
        public int treeNum { get; set; }

        /// <summary>
        /// Fruit type names in the order returned by Common.BreakRank. Only the first treeNum
        /// entries are used, and each one names a tree image, a fruit type, a pack and a character.
        /// </summary>
        public List<string> treeList { get; set; }

        //一关有多少棵树位置信息
        public List<Vector3> treePoss { get; set; }

        //role id
        public List<int> animalIDs { get; set; }

        //一关有几次拖动机会  一般播放
        public int times { get; set; }

        //当前关卡已经播放几次了
        public int currTimes { get; set; }


        //每个树上有几个果子
        public Dictionary<string, int> treeFruit = new Dictionary<string, int>();

        /// <summary>
        /// Filled by TcreateTree in step with pickSpines, one entry per tree type. Set destroys
        /// both lists by the same index, so they must stay the same length.
        /// </summary>
        public List<PickPack> packs = new List<PickPack>();

        public List<PickFruitSpine> pickSpines = new List<PickFruitSpine>();

        /// <summary>
        /// Rebuilds the level: it picks tree types, character ids and fruit counts, then destroys
        /// the previous level's characters and packs and sets tree positions for the given level
        /// number.
        /// </summary>
        public void Set(int _guanka)
        {
            guanka = _guanka;
            // Cleared first so that the Add calls below never meet a key left from the last level.
            treeFruit.Clear();
            treeList = Common.BreakRank(new List<string>() { "tao", "pingguo", "juzi" });
            animalIDs = Common.BreakRank<int>(new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 12, 13 });

            // ranks supplies the fruit count for each tree by index. Chinese builds may give a
            // tree a single fruit; other builds give 2 to 5.
            List<int> ranks = null;
            if (ApkInfo.IsChinese())
            {
                ranks = Common.BreakRank(new List<int>() { 1, 2, 3, 4, 5 });
            }
            else
            {
                ranks = Common.BreakRank(new List<int>() { 2, 3, 4, 5 });
            }

            // Indexes packs with the pickSpines index, which relies on both lists having been
            // filled together.
            for (int i = 0; i < pickSpines.Count; i++)
            {
                Destroy(pickSpines[i].gameObject);
                Destroy(packs[i].gameObject);
            }
            pickSpines.Clear();
            packs.Clear();

            // With times at 1, TNextGame plays each level twice. After the first finish currTimes
            // becomes 1, which is not greater than 1, so the level restarts; after the second
            // finish it becomes 2 and the level advances.
            times = 1;
            // Only levels 1 and 2 assign positions and a tree count. Any other number leaves
            // treePoss and treeNum as they were.
            switch (_guanka)
            {
                case 1:
                    treePoss = new List<Vector3>() { 
                        new Vector3(-263,-210,0),
                        new Vector3(263,-210,0),
                    };
                    treeNum = 2;
                    break;
                case 2:
                    treePoss = new List<Vector3>() { 
                        new Vector3(-370,-139,0),
                        new Vector3(370,-139,0),
                        new Vector3(0,-249,0)
                    };
                    treeNum = 3;
                    break;
                case 3:

                case 4:

                case 5:

                default:
                    break;
            }

            // Pairs tree i with count i. For example, with treeList [juzi, tao, pingguo] and ranks
            // [4, 2, 5], level 1 gives juzi 4 fruit and tao 2.
            for (int i = 0; i < treeNum; i++)
            {
                string tree = treeList[i];
                int fruitNum = ranks[i];

                treeFruit.Add(tree, fruitNum);
            }
        }
    }
    void Awake()
    {
        // Added in Awake so the SoundManager exists before TInit and TcreateTree use it.
        mSound = gameObject.AddComponent<SoundManager>();
    }
    void Start()
    {
        bg = UguiMaker.newRawImage("bg", transform, "pickfruit_texture", "bg", false);
        StartCoroutine(TInit());
    }
    IEnumerator TInit()
    {
        // Delays the music and the first level by half a second after Start.
        yield return new WaitForSeconds(0.5f);
        mSound.PlayBgAsync("bgmusic_loop3", "bgmusic_loop3", 0.1f);
        reGame();
    }
    void reGame()
    {
        setNextGame(1, true);
    }
    /// <summary>
    /// isNext is true when entering a new level, and false when replaying the same level for its
    /// next repeat. Only a new level resets currTimes and touches the title: level 1 resets it,
    /// while later levels add a star.
    /// </summary>
    void setNextGame(int guanka, bool isNext = false)
    {
        mGuanka.Set(guanka);
        closeSub();

        // Re-enables input after a finishing sequence had set inPass.
        inPass = false;
        if (isNext)
        {
            mGuanka.currTimes = 0;
        }

        if (guanka == 1)
        {
            if (isNext)
            {
                TopTitleCtl.instance.Reset();
            }
        }
        else
        {
            if (isNext)
            {
                TopTitleCtl.instance.AddStar();
            }
        }

        StartCoroutine(TcreateTree());
    }

    //是否按下了提交
    bool isdownSub { get; set; }
    /// <summary>
    /// Created on the first successful submit and reused after that.
    /// </summary>
    ParticleSystem mOKBtn_Effect { get; set; }

    GameObject dragGo { get; set; }
    /// <summary>
    /// Runs in three phases on the mouse or primary touch: press picks up a fruit group or presses
    /// submit, hold moves the group, and release drops it and then acts on a pending submit.
    /// </summary>
    void Update()
    {
        if (inPass)
        {
            return;
        }
        //1.检测是否按下有果子（不限于树，已经放到框里面的也可以）
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // A zero-length 2D raycast at the pointer's world point returns every collider under
            // it. The loop takes the first fruit or the submit button among them.
            RaycastHit2D[] hits = Physics2D.RaycastAll((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hits != null)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    Fruit mFruit = hits[i].collider.gameObject.GetComponent<Fruit>();
                    if (null != mFruit)
                    {
                        string mFruitType = mFruit.mFruitType;
                        // The drag object is named after the fruit type, and the release check
                        // compares a pack's type to dragGo.name.
                        dragGo = UguiMaker.newGameObject(mFruitType, transform);
                        mSound.PlayShort("pickfruit_sound", "水果拖动声", 1);
                        dragGo.GetComponent<RectTransform>().anchoredPosition3D = Common.getMouseLocalPos(transform) + temp_select_offset;
                        // The grabbed fruit sits at the centre of the group, and other fruit of
                        // its type are placed around it at dragPoss.
                        mFruit.transform.parent = dragGo.transform;
                        mFruit.transform.localPosition = Vector3.zero;

                        int index = 0;
                        for (int j = 0; j < Fruits.Count; j++)
                        {
                            Fruit iterFruit = Fruits[j];
                            if (iterFruit != mFruit && iterFruit.mFruitType == mFruitType)
                            {
                                iterFruit.transform.parent = dragGo.transform;
                                iterFruit.transform.localPosition = dragPoss[index];
                                index++;
                            }
                        }
                        break;
                    }
                    else
                    {
                        // Pressing submit only swaps the sprite and sets isdownSub; the check
                        // itself runs on release.
                        if (hits[i].collider.gameObject.name == "submit")
                        {
                            mSound.StopTip();
                            mSound.PlayShort("button_down", 1);

                            Image img = hits[i].collider.gameObject.GetComponent<Image>();
                            img.sprite = ResManager.GetSprite("pickfruit_sprite", "btn_ok_down", LoadResourcesEnum.Ab);
                            isdownSub = true;
                            break;
                        }
                    }
                }//end for
            }//end if
        }//end if
        //2.移动的时候
        if (Input.GetMouseButton(0) && null != dragGo)
        {
            // Keeps the group under the pointer for as long as the button is held.
            dragGo.GetComponent<RectTransform>().anchoredPosition3D = Common.getMouseLocalPos(transform) + temp_select_offset;
        }
        //3.检测抬起
        if (Input.GetMouseButtonUp(0))
        {
            if (null != dragGo)
            {
                // Release has three outcomes: the matching pack (isRight), a pack of another type
                // (isError), or no pack at all.
                bool isRight = false;
                bool isError = false;
                PickPack mtemp_pack = null;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit2D[] hits = Physics2D.RaycastAll((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hits != null)
                {
                    mSound.StopTip();

                    for (int i = 0; i < hits.Length; i++)
                    {
                        // The first pack hit decides the outcome. mtemp_pack keeps that pack after
                        // the loop, so playErr below receives the wrong pack's type.
                        mtemp_pack = hits[i].collider.gameObject.GetComponent<PickPack>();
                        if (null != mtemp_pack)
                        {
                            if (mtemp_pack.mFruitType == dragGo.name)
                            {
                                GlobalParam.AddQuesCorrect();

                                isRight = true;
                                mSound.PlayShort("pickfruit_sound", "水果落到框里声-01", 1);

                                int childCount = dragGo.transform.childCount;
                                // Switches off the colliders of the dropped fruit, so the press
                                // raycast no longer finds them.
                                List<Fruit> mFruits = new List<Fruit>();
                                for (int j = 0; j < childCount; j++)
                                {
                                    Fruit mFruit = dragGo.transform.GetChild(j).gameObject.GetComponent<Fruit>();
                                    BoxCollider2D box = mFruit.gameObject.GetComponent<BoxCollider2D>();
                                    box.enabled = false;
                                    mFruits.Add(mFruit);
                                }

                                for (int j = 0; j < mFruits.Count; j++)
                                {
                                    Fruit mFruit = mFruits[j];
                                    mtemp_pack.addFruit(mFruit);
                                }
                            }
                            else
                            {
                                isError = true;
                            }
                            break;
                        }
                    }
                }

                if (!isRight)
                {
                    if (isError)
                    {
                        GlobalParam.AddQuesError();
                        // Makes the character that owns the pack that was hit react with its "no"
                        // sound and error animation.
                        playErr(mtemp_pack.mFruitType);
                        mSound.PlayTip("pickfruit_sound", "game-wrong6-1-1" + ApkInfo.GetTipsLastName(), 1, false);
                    }
                    else
                    {
                        mSound.PlayShort("pickfruit_sound", "水果反回桌面声-01", 1);
                    }

                    // The children are copied first because reparenting them below removes them
                    // from dragGo, which would shift GetChild indices mid-loop.
                    int childCount = dragGo.transform.childCount;
                    List<Fruit> mFruits = new List<Fruit>();
                    for (int j = 0; j < childCount; j++)
                    {

                        Fruit mFruit = dragGo.transform.GetChild(j).gameObject.GetComponent<Fruit>();
                        mFruits.Add(mFruit);
                    }

                    for (int j = 0; j < mFruits.Count; j++)
                    {
                        Fruit mFruit = mFruits[j];
                        // Fruit go back under fruitContain before back() is called, so they keep
                        // drawing above the characters and packs.
                        mFruit.transform.parent = fruitContain.transform;
                        mFruit.back();
                    }

                    // Destroyed only after every fruit has been moved out; otherwise the fruit
                    // would be destroyed with it.
                    Destroy(dragGo);

                    dragGo = null;

                }
                else
                {
                    Destroy(dragGo);
                    dragGo = null;
                    //判断果框是否已装满
                    bool ret = mtemp_pack.fix();
                    // A full pack starts TPlayCurrSpine, which sets inPass until its sequence
                    // ends.
                    if (ret)
                    {
                        StartCoroutine(TPlayCurrSpine(mtemp_pack.mFruitType));
                    }
                }
            }
            // Handled on the release that follows a submit press, even if a fruit drop was also
            // processed above.
            if (isdownSub)
            {
                if (checkFinish())
                {
                    if (null == mOKBtn_Effect)
                    {
                        mOKBtn_Effect = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
                        UguiMaker.InitGameObj(mOKBtn_Effect.gameObject, submit.transform, "okbtn_effect", Vector3.zero, Vector3.one);
                    }
                    GlobalParam.AddQuesCorrect();
                    //这是正确喷发星星特效
                    mSound.PlayShort("正确按钮喷发星星", 1);

                    // Blocks input for the whole TplayFinishSucc sequence. setNextGame clears the
                    // flag again.
                    inPass = true;
                    mOKBtn_Effect.Play();
                    StartCoroutine(TplayFinishSucc());
                }
                else//按钮弹出
                {
                    mSound.PlayShort("button_up", 1);
                    submit.sprite = ResManager.GetSprite("pickfruit_sprite", "btn_ok_up", LoadResourcesEnum.Ab);

                    // A submit before all packs are full counts as an error only on level 2.
                    if (mGuanka.guanka == 2)
                    {
                        GlobalParam.AddQuesError();
                        StartCoroutine(TplayErr());
                    }
                }
            }
            // Clears the shared static selection on every release.
            Fruit.gSelect = null;
            isdownSub = false;
        }
    }


    /// <summary>
    /// Plays the success reaction for the characters of every pack whose fix() reports full.
    /// </summary>
    void playCurr()
    {
        for (int i = 0; i < mGuanka.packs.Count; i++)
        {
            PickPack pack = mGuanka.packs[i];

            if (!pack.fix())
            {
                continue;
            }

            playSucc(pack.mFruitType);
        }
    }

    //都完成了 进入下一关
    bool checkFinish()
    {
        // Starts true, so a level with no packs counts as finished.
        bool ret = true;
        for (int i = 0; i < mGuanka.packs.Count; i++)
        {
            PickPack pack = mGuanka.packs[i];

            if (!pack.fix())
            {
                ret = false;
                break;
            }
        }

        return ret;
    }
    /// <summary>
    /// Waits 3 s, then counts one more play of the current level, and either replays it, advances
    /// to the next level, or ends the game after guanka_last.
    /// </summary>
    IEnumerator TNextGame()
    {
        yield return new WaitForSeconds(3);
        mGuanka.currTimes++;
        if (mGuanka.currTimes > mGuanka.times)
        {
            mGuanka.guanka++;
            if (mGuanka.guanka > mGuanka.guanka_last)
            {
                TopTitleCtl.instance.AddStar();
                yield return new WaitForSeconds(2);
                // reGame is passed as the callback, and it restarts from level 1.
                GameOverCtl.GetInstance().Show(mGuanka.guanka_last, reGame);
            }
            else
            {
                setNextGame(mGuanka.guanka, true);
            }
        }
        else
        {
            setNextGame(mGuanka.guanka, false);
        }
    }
    /// <summary>
    /// Plays the "yes" sound and the success animation for every character of the given fruit type.
    /// </summary>
    void playSucc(string fruitType)
    {
        for (int i = 0; i < mGuanka.pickSpines.Count; i++)
        {
            PickFruitSpine spine = mGuanka.pickSpines[i];
            if (spine.mFruitType == fruitType)
            {
                mSound.PlayShort("aa_animal_effect_sound", MDefine.GetAnimalEffectSoundNameByID_CH(spine.mID, "yes"), 1);
                spine.PlaySuc();
            }
        }
    }
    /// <summary>
    /// Cheers each pack's character in turn, 2 s apart, then runs TplayFinishSucc.
    /// </summary>
    IEnumerator TPlaySucc()
    {
        inPass = true;
        for (int j = 0; j < mGuanka.packs.Count; j++)
        {
            string fruitType = mGuanka.packs[j].mFruitType;
            for (int i = 0; i < mGuanka.pickSpines.Count; i++)
            {
                PickFruitSpine spine = mGuanka.pickSpines[i];
                if (spine.mFruitType == fruitType)
                {
                    mSound.PlayShort("aa_animal_effect_sound", MDefine.GetAnimalEffectSoundNameByID_CH(spine.mID, "yes"), 1);
                    spine.PlaySuc();
                }
            }
            yield return new WaitForSeconds(2);
        }
        StartCoroutine(TplayFinishSucc());
    }

    /// <summary>
    /// Runs when a single pack fills. It plays the counting prompt for the first character of that
    /// type, then shows its number and the fruit-out animation. Afterwards it either moves on to
    /// TNextGame or hands control back to the player.
    /// </summary>
    IEnumerator TPlayCurrSpine(string fruitType)
    {
        inPass = true;
        for (int i = 0; i < mGuanka.pickSpines.Count; i++)
        {
            PickFruitSpine spin = mGuanka.pickSpines[i];
            if (spin.mFruitType == fruitType)
            {
                mSound.PlayShort("aa_animal_effect_sound", MDefine.GetAnimalEffectSoundNameByID_CH(spin.mID, "yes"), 1);
                spin.PlaySuc();

                // abNames, soundNames and vals are consumed together by PlayTipList, so all three
                // must keep the same length: five entries here, six in the Chinese build.
                List<string> abNames = new List<string>() { "pickfruit_sound", "pickfruit_sound", "pickfruit_sound", "pickfruit_sound", "pickfruit_sound" };
                List<string> soundNames = new List<string>() { 
            "game-tips3-1-5-3" + ApkInfo.GetTipsLastName(),
            spin.mNum + ApkInfo.GetTipsLastName(),
            "game-tips3-1-5-4" + ApkInfo.GetTipsLastName(),
            spin.mNum + ApkInfo.GetTipsLastName(),
            getFrruitSound(spin.mFruitType)
            };
                List<float> vals = new List<float>() { 1, 1, 1, 1, 1 };
                if (ApkInfo.IsChinese())
                {
                    abNames = new List<string>() { "pickfruit_sound", "pickfruit_sound", "pickfruit_sound", "pickfruit_sound", "pickfruit_sound", "pickfruit_sound" };
                    vals = new List<float>() { 1, 1, 1, 1, 1, 1 };
                    soundNames = new List<string>() { 
            "game-tips3-1-5-3" + ApkInfo.GetTipsLastName(),
            spin.mNum + ApkInfo.GetTipsLastName(),
            "game-tips3-1-5-4" + ApkInfo.GetTipsLastName(),
            spin.mNum + ApkInfo.GetTipsLastName(),
            "game-tips3-1-5-5",
            getFrruitSound(spin.mFruitType)
            };
                }
                mSound.PlayTipList(abNames, soundNames, vals);

                // The 2 s gaps let the prompt play before playNum and before the pack's fruit-out
                // animation.
                yield return new WaitForSeconds(2);

                spin.playNum();

                yield return new WaitForSeconds(2);

                playFruitOut(spin.mFruitType);

                // Only the first character of this fruit type plays the sequence.
                break;
            }
        }

        yield return new WaitForSeconds(3);

        mSound.PlayShort("pickfruit_sound", "奖章解冻的特效声", 1);

        yield return new WaitForSeconds(1);

        //结束了吗？
        if (checkFinish())
        {
            StartCoroutine(TNextGame());
        }
        else
        {
            inPass = false;
        }
    }

    /// <summary>
    /// Runs the full finish sequence after a correct submit, taking each character in order. Each
    /// one gets 2 s plus 2 s plus a 6 s gap, and the last gets 2 s instead of the gap; three
    /// characters take 2 + 10 + 10 + 6 = 28 s before TNextGame adds its own 3 s.
    /// </summary>
    IEnumerator TplayFinishSucc()
    {
        yield return new WaitForSeconds(2);
        int last = mGuanka.pickSpines.Count;
        for (int i = 0; i < mGuanka.pickSpines.Count; i++)
        {
            PickFruitSpine spin = mGuanka.pickSpines[i];
            spin.PlaySuc();

            // Always uses the six-clip list, including the extra clip, whatever the build
            // language.
            List<string> abNames = new List<string>() { "pickfruit_sound", "pickfruit_sound", "pickfruit_sound", "pickfruit_sound", "pickfruit_sound", "pickfruit_sound" };
            List<string> soundNames = new List<string>() { 
            "game-tips3-1-5-3" + ApkInfo.GetTipsLastName(),
            spin.mNum + ApkInfo.GetTipsLastName(),
            "game-tips3-1-5-4" + ApkInfo.GetTipsLastName(),
            spin.mNum + ApkInfo.GetTipsLastName(),
            "game-tips3-1-5-5",
            getFrruitSound(spin.mFruitType)
            };
            List<float> vals = new List<float>() { 1, 1, 1, 1, 1, 1 };

            mSound.PlayTipList(abNames, soundNames, vals);

            yield return new WaitForSeconds(2);

            spin.playNum();

            yield return new WaitForSeconds(2);

            playFruitOut(spin.mFruitType);

            if (i == mGuanka.pickSpines.Count - 1)
            {
                yield return new WaitForSeconds(2);
            }
            else
            {
                yield return new WaitForSeconds(6);
            }

        }

        StartCoroutine(TNextGame());
    }

    /// <summary>
    /// Plays the fruit-out animation of the first pack with the given fruit type.
    /// </summary>
    void playFruitOut(string fruitType)
    {
        for (int j = 0; j < mGuanka.packs.Count; j++)
        {
            PickPack pack = mGuanka.packs[j];
            if (pack.mFruitType == fruitType)
            {
                pack.playFruitOut();
                break;
            }
        }
    }

    /// <summary>
    /// Maps a fruit type to its name clip and appends the language suffix from
    /// ApkInfo.GetTipsLastName.
    /// </summary>
    string getFrruitSound(string fruit)
    {
        string sound = string.Empty;
        switch (fruit)
        {
            case "tao":
                sound = "game-tips3-1-5-8";
                break;
            case "li":
                sound = "game-tips3-1-5-7";
                break;
            case "pingguo":
                sound = "game-tips3-1-5-6";
                break;
            case "juzi":
                sound = "game-tips3-1-5-9";
                break;
        }
        return sound + ApkInfo.GetTipsLastName();
    }

    /// <summary>
    /// Plays the "no" sound and the error animation for every character of the given fruit type.
    /// </summary>
    void playErr(string fruitType)
    {
        for (int i = 0; i < mGuanka.pickSpines.Count; i++)
        {
            PickFruitSpine spine = mGuanka.pickSpines[i];
            if (spine.mFruitType == fruitType)
            {
                mSound.PlayShort("aa_animal_effect_sound", MDefine.GetAnimalEffectSoundNameByID_CH(spine.mID, "no"), 1);
                spine.PlayErr();
            }
        }
    }
    IEnumerator TplayErr()
    {
        yield return new WaitForSeconds(0.01f);
    }
    /// <summary>
    /// 果树
    /// </summary>
    /// <param name="tree"></param>
    /// <returns></returns>
    Vector3 getTreeShowPos(string tree)
    {
        // Offset of the shadow under a tree, chosen by tree type; any other type keeps the zero
        // offset.
        Vector3 ret = new Vector3(0, 0, 0);
        switch (tree)
        {
            case "tao":
                ret = new Vector3(10, 30, 0);
                break;
            case "li":
                ret = new Vector3(3, 20, 0);
                break;
            case "pingguo":
                ret = new Vector3(17, 20, 0);
                break;
            case "juzi":
                ret = new Vector3(23, 20, 0);
                break;
        }
        return ret;
    }

    GameObject TreeContain { get; set; }
    /// <summary>
    /// Builds the level scene as a staged animation: it grows each tree in turn, then pops in each
    /// fruit, then places one character and one pack per tree. It ends with the instruction tip.
    /// Both containers are destroyed and recreated, so nothing from the previous level is left.
    /// </summary>
    IEnumerator TcreateTree()
    {
        if (null != TreeContain)
        {
            Destroy(TreeContain);
        }

        TreeContain = UguiMaker.newGameObject("TreeContain", transform);

        float dis = Common.gWidth / (mGuanka.treeNum + 1) + 50;

        Vector3 startScale = Vector3.zero;
        Vector3 endScale = Vector3.one;

        Dictionary<string, Vector3> treeDic = new Dictionary<string, Vector3>();
        //树
        for (int i = 0; i < mGuanka.treeNum; i++)
        {
            GameObject treeGo = UguiMaker.newGameObject("treeGo", TreeContain.transform);
            RectTransform rect = treeGo.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(512, 512);
            // With the pivot at the bottom centre, treePoss gives the tree's base. The tree image
            // is raised by 250 units and the fruit offsets below are measured from the same base.
            rect.pivot = new Vector2(0.5f, 0);

            Vector3 pos = mGuanka.treePoss[i];
            treeGo.transform.localPosition = pos;

            RawImage shadow = UguiMaker.newRawImage("shadow", treeGo.transform, "pickfruit_texture", "shadow", false);
            Color color = shadow.color;
            color.a = 0.3568627f;
            shadow.color = color;
            string treestr = mGuanka.treeList[i];
            shadow.transform.localPosition = getTreeShowPos(treestr);

            RawImage tree = UguiMaker.newRawImage("tree", treeGo.transform, "pickfruit_texture", "tree_" + treestr, false);
            tree.transform.localPosition = new Vector3(0, 250, 0);

            mSound.PlayShort("素材出现通用音效", 1);
            // The tree grows over about 20 steps of 0.05 with a 0.01 s wait each. Float steps may
            // stop just short of 1, so the next line sets the scale to exactly one.
            for (float f = 0; f < 1; f += 0.05f)
            {
                treeGo.transform.localScale = Vector3.Lerp(startScale, endScale, f);
                yield return new WaitForSeconds(0.01f);
            }
            treeGo.transform.localScale = endScale;
            yield return new WaitForSeconds(0.1f);

            // Tree types are distinct, so Add never hits a duplicate key.
            treeDic.Add(mGuanka.treeList[i], pos);
        }

        if (null != fruitContain)
        {
            Destroy(fruitContain);
        }


        fruitContain = UguiMaker.newGameObject("fruitContain", transform);

        Fruits.Clear();


        List<Vector3> ofsetPoss = new List<Vector3>() { 
                    new Vector3(-126,360,0),
                    new Vector3(0,399,0),
                    new Vector3(125,328,0),
                    new Vector3(-33,254,0),
                    new Vector3(-130,242,0)
                };
        // One ordering of five slots is shared by all trees. With at most five fruit per tree,
        // index i always stays in range.
        ofsetPoss = Common.BreakRank<Vector3>(ofsetPoss);

        //水果
        foreach (var item in treeDic.Keys)
        {
            Vector3 pos = treeDic[item];
            int fruitNum = mGuanka.treeFruit[item];
            for (int i = 0; i < fruitNum; i++)
            {
                GameObject fruitGo = UguiMaker.newGameObject("fruit_" + i, fruitContain.transform);
                Fruit mFruit = fruitGo.AddComponent<Fruit>();
                mFruit.setData(item);
                // For example, the level 1 tree at (-263,-210) with slot (0,399) puts the fruit's
                // default spot at (-207,189,0).
                mFruit.setDefPos(pos + ofsetPoss[i] + new Vector3(56, 0, 0));

                mSound.PlayShort("select0", 1);
                for (float f = 0; f < 1; f += 0.1f)
                {
                    mFruit.transform.localScale = Vector3.Lerp(startScale, endScale, f);
                    yield return new WaitForSeconds(0.01f);
                }
                mFruit.transform.localScale = endScale;

                // The collider is added only after the pop-in finishes, so a fruit can't be
                // grabbed while it is still growing.
                BoxCollider2D box = mFruit.gameObject.AddComponent<BoxCollider2D>();
                box.size = new Vector2(100, 100);

                Fruits.Add(mFruit);
            }
        }
        List<Vector3> stempPos = new List<Vector3>();
        foreach (var item in treeDic.Keys)
        {
            Vector3 pos = treeDic[item];
            stempPos.Add(pos);
        }
        // Characters stand at the tree positions in the order returned by Common.BreakRank, so a
        // character may stand at a different tree's base than the one for its fruit.
        List<Vector3> userPoss = Common.BreakRank<Vector3>(stempPos);

        int index = 0;
        foreach (var item in treeDic.Keys)
        {
            int fruitNum = mGuanka.treeFruit[item];

            mSound.PlayShort("素材出现通用音效", 1);
            Vector3 pos = userPoss[index];

            // animalIDs[index] picks a different character for each tree because the id list has
            // no repeats.
            string person = MDefine.GetAnimalNameByID_EN(mGuanka.animalIDs[index]);
            //上角角色
            PickFruitSpine mroleSpin = UguiMaker.InitGameObj(ResManager.GetPrefab("aa_animal_person_prefab", person), transform, "role_" + item, pos, Vector3.one * 1.2f).AddComponent<PickFruitSpine>();
            // Overrides the position given to InitGameObj, moving the character 100 left and 100
            // down from the chosen base.
            mroleSpin.transform.localPosition = pos + new Vector3(-100, -100, 0);
            mroleSpin.setData(fruitNum, item, mGuanka.animalIDs[index]);
            mroleSpin.SetSpineName("face_idle", string.Empty, string.Empty, "face_sayno", "face_sayyes", "face_walk");
            mroleSpin.PlayIdle();
            mGuanka.pickSpines.Add(mroleSpin);
            //右下角
            PickPack mPack = UguiMaker.newGameObject("pack_" + index, transform).AddComponent<PickPack>();
            // The pack sits 150 right and 70 up from its character. For a character at
            // (-363,-310), that puts the pack at (-213,-240).
            Vector3 pos1 = mroleSpin.transform.localPosition + new Vector3(150, 70, 0);
            mPack.Init(fruitNum, pos1, item);
            mGuanka.packs.Add(mPack);

            index++;
        }
        // fruitContain was created before the characters and packs, so moving it to last sibling
        // keeps the fruit drawn on top of them.
        fruitContain.transform.SetAsLastSibling();

        mSound.PlayTip("pickfruit_sound", "game-tips3-1-5-1" + ApkInfo.GetTipsLastName(), 1, true);
    }
    public static MadeTwoCtr mtransform { get; set; }
    RawImage bg { get; set; }

    /// <summary>
    /// Set while a success or finish sequence runs; Update returns immediately while it holds.
    /// </summary>
    bool inPass { get; set; }

    SoundManager mSound { get; set; }

    GameObject fruitContain { get; set; }
    Image submit { get; set; }

    /// <summary>
    /// Creates the submit button with a 100x100 collider the first time it is needed. Later calls
    /// restore the up sprite and re-enable the image.
    /// </summary>
    void showSubmit()
    {
        if (null == submit)
        {
            submit = UguiMaker.newImage("submit", transform, "pickfruit_sprite", "btn_ok_up", true);
            BoxCollider2D box = submit.gameObject.AddComponent<BoxCollider2D>();
            box.size = new Vector2(100, 100);
            submit.transform.localPosition = new Vector3(558, -328, 0);
            submit.transform.localScale = Vector3.one * 0.8f;
        }
        else
        {
            submit.sprite = ResManager.GetSprite("pickfruit_sprite", "btn_ok_up", LoadResourcesEnum.Ab);
            submit.enabled = true;
        }
    }
    /// <summary>
    /// Hides only the button image; the object is kept so that showSubmit can reuse it.
    /// </summary>
    void closeSub()
    {
        if (null != submit)
        {
            submit.enabled = false;
        }
    }
}

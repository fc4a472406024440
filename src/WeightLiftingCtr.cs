/*
 * Runs a three-level weighing game in which animals carry coloured weight plates. Guanka holds the
 * per-level state: shuffled animal IDs, a different plate count for each animal, the spawned
 * animal and plate objects, and a question counter. After a half-second delay, setGameData builds
 * each level in turn. In level 1 the player drags plates onto animals until every animal's state
 * reads "both". In level 2 the player taps the lightest and then the heaviest animal, and in level
 * 3 drags animals onto three numbered spots. Update turns mouse presses, drags and releases into
 * these moves, inPass blocks input between questions and levels, and TNextGame advances the level
 * until a game-over panel restarts at level 1.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections;
using LitJson;

public class WeightLiftingCtr : MonoBehaviour {
    /// <summary>
    /// Per-level data shared with the controller. Set must run before a level is built, because it
    /// reshuffles the data, resets the question counter and destroys the previous plates.
    /// </summary>
    public class Guanka {
        /// <summary>
        /// Current level number, starting at 1. TNextGame increments it and compares it with
        /// guanka_last.
        /// </summary>
        public int guanka { get; set; }
        public int guanka_last { get; set; }
        /// <summary>
        /// Number of animals, set to 3 for levels 1 to 3. It bounds the loop that reads weights, so
        /// it cannot exceed the four entries in that list.
        /// </summary>
        public int roleNum { get; set; }
        /// <summary>
        /// Shuffled animal IDs. The first roleNum entries choose which animals spawn, in spawn
        /// order.
        /// </summary>
        public List<int> prefabIDList { get; set; }
        public List<string> allPianList { get; set; }
        /// <summary>
        /// Shuffled plate counts 1 to 4. Entry i is how many plates animal i receives, so no two
        /// animals share a count.
        /// </summary>
        private List<int> weights { get; set; }

        /// <summary>
        /// One list of colour names per animal, rebuilt by Set and handed to the matching animal in
        /// getAnimal.
        /// </summary>
        public List<List<string>> pianlist = new List<List<string>>();
        /// <summary>
        /// Spawned animals, in spawn order. Set destroys them only at level 1, so levels 2 and 3
        /// work with the animals created in level 1.
        /// </summary>
        public List<AnimalSpineCtr> spins = new List<AnimalSpineCtr>();

        /// <summary>
        /// The draggable tray plates created in level 1. Every call to Set destroys and clears
        /// them.
        /// </summary>
        public List<TieBing> ties = new List<TieBing>();
        /// <summary>
        /// Question number within level 2 or 3, starting at 1. Update increments it on each correct
        /// answer.
        /// </summary>
        public int currQues = 1;



        public Guanka() {
            // Highest level played. Once guanka passes this value, TNextGame ends the game.
            guanka_last = 3;
        }

        public void Set(int _guanka) {
            guanka = _guanka;
            prefabIDList = Common.BreakRank(new List<int>() { 1, 7, 9, 14, 16 });
            weights = Common.BreakRank(new List<int>() { 1,2,3,4 });
            allPianList = Common.BreakRank(new List<string>() { "green", "blue","yellow","red" });

            currQues = 1;

            // 题目集合
            pianlist.Clear();

            // Animals are only torn down when a game starts at level 1. Moving to levels 2 and 3
            // keeps them on screen.
            if(guanka == 1) {
                for(int i = 0; i < spins.Count; i++) {
                    Destroy(spins[i].gameObject);
                }
                spins.Clear();
            }
            for(int i = 0; i < ties.Count; i++) {
                Destroy(ties[i].gameObject);
            }
            ties.Clear();

            // Cases 4 and 5 leave roleNum at whatever it held before.
            switch(_guanka) {
                case 1:
                    roleNum = 3;
                    break;
                case 2:
                    currQues = 1;
                    roleNum = 3;
                    break;
                case 3:
                    currQues = 1;
                    roleNum = 3;
                    break;
                case 4:
                    break;
                case 5:
                    break;
            }

            // Worked example: weights shuffled to [3,1,4,2] and colours to [red,green,blue,yellow]
            // give the three animals [red,green,blue], [red] and [red,green,blue,yellow]. Each
            // list is a prefix of the same shuffled colours.
            for(int i = 0; i < roleNum; i++) {
                int num = weights[i];
                var datas = new List<string>();
                for(int j = 0; j < num; j++) {
                    datas.Add(allPianList[j]);
                }
                pianlist.Add(datas);
            }
        }
    }



    /// <summary>
    /// Static handle to the running controller. Here it is assigned in TInit only after the
    /// half-second delay, so it is null before then.
    /// </summary>
    public static WeightLiftingCtr mtransform { get; set; }

    private UnityEngine.UI.RawImage bg { get; set; }

    public Guanka mGuanka = new Guanka();
    /// <summary>
    /// While true, Update ignores all input. It is set during level transitions and after a correct
    /// tap in level 2, and cleared by setGameData, setMap1Ques and setMap2Ques.
    /// </summary>
    private bool inPass { get; set; }
    private SoundManager mSound { get; set; }
    private ParticleSystem lihua { get; set; }

    private GuideHandCtl mClickGuide;


    /// <summary>
    /// Added to the cursor position while something is dragged. It is (0,-70,0) for an animal and
    /// zero for plates, and it is reset on every release.
    /// </summary>
    private Vector3 temp_select_offset = new Vector3(0, 0, 0);


    void Awake() {
        // Added in Awake so the sound manager exists before Start and TInit use it.
        mSound = gameObject.AddComponent<SoundManager>();
    }

    // Use this for initialization
    void Start() {
        // The background is created at once, while music, the static handle and the first level
        // wait for TInit.
        bg = UguiMaker.newRawImage("bg", transform, "weightlifting_texture", "bg", false);
        StartCoroutine(TInit());
    }

    private IEnumerator TInit() {
        yield return new WaitForSeconds(0.5f);
        mSound.PlayBgAsync("bgmusic_loop3", "bgmusic_loop3", 0.1f);

        mtransform = this;

        reGame();
    }

    private void reGame() {
        setGameData(1, true);
    }

    /// <summary>
    /// Input runs in three phases each frame: a press picks something up or answers a question, a
    /// hold moves the picked object, and a release drops it and judges the result.
    /// </summary>
    void Update() {
        if(inPass) {
            return;
        }

        if(Input.GetMouseButtonDown(0)) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // A zero-length ray at the cursor's world point returns every 2D collider under the
            // cursor. Hits are handled in the order returned.
            RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if(hits != null) {
                for(int i = 0; i < hits.Length; i++) {
                    GameObject col = hits[i].collider.gameObject;

                    TieBing tie = col.GetComponent<TieBing>();
                    // Only plates lying in the tray ("answer") are picked up directly. While held
                    // they are enlarged to 1.2 and drawn above their siblings.
                    if(null != tie && tie.mWhere == "answer") {
                        mSound.StopTip();
                        mSound.PlayShort("weightlifting_sound", "水果拖动声");
                        tie.transform.SetAsLastSibling();
                        tie.transform.localScale = Vector3.one * 1.2f;
                        tie.closeShadow();
                        // Grabbing a plate stops the level-1 drag hint started by GuideDrag.
                        closeHandDrag();
                        TieBing.gSelect = tie;
                        break;
                    }

                    // Pressing an animal's left or right box removes its top plate. The box's
                    // parent object must carry the AnimalSpineCtr.
                    if(col.name == "left_Contain" || col.name == "right_Contain") {
                        string st = "right";
                        if(col.name == "left_Contain") {
                            st = "left";
                        }
                        AnimalSpineCtr animal = col.transform.parent.gameObject.GetComponent<AnimalSpineCtr>();
                        // An empty string means that side held no plate, so nothing is picked up.
                        string pianName = animal.deleteTop(st);
                        //检测box是否为空
                        if(pianName != string.Empty) {
                            mSound.PlayShort("weightlifting_sound", "水果拖动声");

                            // A new plate marked "choose" is created at the cursor to carry the
                            // removed colour. On release it is destroyed rather than returned to
                            // the tray.
                            GameObject go = UguiMaker.newGameObject("pian_choose", this.transform);
                            TieBing tieb = go.AddComponent<TieBing>();
                            tieb.setData(pianName, Common.getMouseLocalPos(this.transform), "choose");
                            TieBing.gSelect = tieb;
                        }
                        // The loop stops here even when the box was empty, so no other hit under
                        // the cursor is processed.
                        break;
                    }

                    AnimalSpineCtr ac = col.GetComponent<AnimalSpineCtr>();
                    if(null != ac) {
                        mSound.PlayShort("button_down");

                        // In level 2 a tap on an animal is the answer itself; there is no drag.
                        if(mGuanka.guanka == 2) {
                            //检测选择是否正确
                            int tempWeight = ac.getWeight();
                            int limitWeight = 0;
                            // Question 1 expects the lightest animal and question 2 the heaviest;
                            // see getLimitWeiht.
                            limitWeight = limitWeight = getLimitWeiht(mGuanka.currQues);

                            // The parity of a random number picks one of two equivalent voice
                            // lines, for praise or for correction.
                            int rand = Common.GetRandValue(0, 1000) % 2;
                            if(tempWeight == limitWeight) {
                                GlobalParam.AddQuesCorrect();
                                mSound.PlayShort("aa_animal_effect_sound", MDefine.GetAnimalEffectSoundNameByID_CH(ac.mID, "yes"));
                                mSound.PlayOnly("weightlifting_sound", "奖章解冻的特效声",1f,false);
                                ac.playSucceed();
                                ac.showIngXing();

                                // Input stays locked until TsetQues calls setMap2Ques three
                                // seconds later, or until the next level is set up.
                                inPass = true;
                                if(rand == 0) {
                                    mSound.PlayTip("weightlifting_sound", "game-tips3-4-4-13" + ApkInfo.GetTipsLastName(), 1f, false);
                                } else {
                                    mSound.PlayTip("weightlifting_sound", "game-tips3-4-4-14" + ApkInfo.GetTipsLastName(), 1f, false);
                                }
                                mGuanka.currQues++;
                                // Level 2 has two questions, so the increment after the second
                                // correct answer ends the level.
                                if(mGuanka.currQues > 2) {
                                    NextGame();
                                } else {
                                    // Stopping by name first cancels any pending prompt, so only
                                    // one TsetQues is waiting at a time.
                                    StopCoroutine("TsetQues");
                                    StartCoroutine("TsetQues");
                                }
                            } else {
                                GlobalParam.AddQuesError();
                                mSound.PlayShort("aa_animal_effect_sound", MDefine.GetAnimalEffectSoundNameByID_CH(ac.mID, "no"));
                                ac.playNo();
                                if(rand == 0) {
                                    mSound.PlayTip("weightlifting_sound", "game-tips3-4-4-15" + ApkInfo.GetTipsLastName(), 1f, false);
                                } else {
                                    mSound.PlayTip("weightlifting_sound", "game-tips3-4-4-16" + ApkInfo.GetTipsLastName(), 1f, false);
                                }
                            }
                        } else {
                            // In levels 1 and 3 an animal can be dragged unless it already sits on
                            // its spot. It is held 70 units below the cursor.
                            if(!ac.mMoveok) {
                                ac.transform.SetAsLastSibling();
                                temp_select_offset = new Vector3(0, -70, 0);
                                ac.closeShadow();
                                AnimalSpineCtr.gSelect = ac;
                            }
                        }
                    }
                }
            }
        }

        // While the button is held, the selected object follows the cursor in the controller's
        // local space.
        if(Input.GetMouseButton(0)) {
            if(null != TieBing.gSelect) {
                TieBing.gSelect.gameObject.GetComponent<RectTransform>().anchoredPosition3D = Common.getMouseLocalPos(this.transform) + temp_select_offset;
            }

            if(null != AnimalSpineCtr.gSelect) {
                AnimalSpineCtr.gSelect.gameObject.GetComponent<RectTransform>().anchoredPosition3D = Common.getMouseLocalPos(this.transform) + temp_select_offset;
            }
        }

        if(Input.GetMouseButtonUp(0)) {
            if(null != TieBing.gSelect) {
                // 射线检测
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                bool isOK = false;
                if(hits != null) {
                    for(int i = 0; i < hits.Length; i++) {
                        GameObject col = hits[i].collider.gameObject;

                        // The drop target is the first hit whose parent carries an AnimalSpineCtr.
                        // The part of the collider's name before '_' gives the side, e.g.
                        // "left_Contain" gives "left".
                        AnimalSpineCtr animal = col.transform.parent.gameObject.GetComponent<AnimalSpineCtr>();
                        if(null != animal) {
                            mSound.PlayShort("weightlifting_sound", "06硬币落入抽屉声-01");
                            // The result of addWeight alone decides whether a correct or an error
                            // answer is recorded.
                            if(animal.addWeight(TieBing.gSelect.mType, col.name.Split('_')[0])) {
                                GlobalParam.AddQuesCorrect();
                            } else {
                                GlobalParam.AddQuesError();
                            }
                            isOK = true;
                            break;
                        }
                    }
                }
                TieBing.gSelect.transform.localScale = Vector3.one;
                // A tray plate goes back to its default place, with a return sound if it landed on
                // nothing. A plate taken from an animal is destroyed whether or not it landed on
                // another animal.
                if(TieBing.gSelect.mWhere == "answer") {
                    if(!isOK) {
                        mSound.PlayShort("weightlifting_sound", "08硬币反回桌面-02");
                    }
                    TieBing.gSelect.setDef();
                } else {
                    mSound.PlayShort("button_up");
                    Destroy(TieBing.gSelect.gameObject);
                }

                // After every plate release, TcheckFinish is restarted to test whether the level
                // is complete.
                StopCoroutine("TcheckFinish");
                StartCoroutine("TcheckFinish");
            }

            if(null != AnimalSpineCtr.gSelect) {
                // 射线检测
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                GameObject pian = null;
                if(hits != null) {
                    for(int i = 0; i < hits.Length; i++) {
                        GameObject col = hits[i].collider.gameObject;

                        AnimalSpineCtr ac = col.GetComponent<AnimalSpineCtr>();
                        // The first hit that is not an animal is taken as the spot. Its name must
                        // have an integer after the first '_', as in "gold_2".
                        if(null != col && null == ac) {
                            pian = col;
                            break;
                        }
                    }
                }

                if(null != pian) {
                    int name = int.Parse(pian.name.Split('_')[1]);
                    // The spot this animal belongs on, derived from its weight rank by
                    // getChooseIndex.
                    int index = getChooseIndex(AnimalSpineCtr.gSelect.getWeight());
                    // The animal must be on its own spot, and that spot must be the one asked now.
                    // This forces spots to be filled in the order 1, 2, 3.
                    if(name == index && index == mGuanka.currQues) {
                        GlobalParam.AddQuesCorrect();
                        mSound.PlayShort("按钮点击正确");
                        // The animal snaps onto the spot. Setting mMoveok stops the press handler
                        // from picking it up again.
                        AnimalSpineCtr.gSelect.transform.localPosition = pian.transform.localPosition;
                        AnimalSpineCtr.gSelect.mMoveok = true;
                        AnimalSpineCtr.gSelect.playPrizeSucceed();
                        mSound.PlayShort("aa_animal_effect_sound", MDefine.GetAnimalEffectSoundNameByID_CH(AnimalSpineCtr.gSelect.mID, "yes"));
                        mSound.PlayOnly("weightlifting_sound", "奖章解冻的特效声",1f,false);
                        AnimalSpineCtr.gSelect.showIngXing();

                        if(Common.GetRandValue(1, 1000) % 2 == 0) {
                            mSound.PlayTip("weightlifting_sound", "game-tips3-4-4-13" + ApkInfo.GetTipsLastName(), 1f, false);
                        } else {
                            mSound.PlayTip("weightlifting_sound", "game-tips3-4-4-14" + ApkInfo.GetTipsLastName(), 1f, false);
                        }
                        mGuanka.currQues++;
                        // Level 3 has three questions, so the level ends after the third correct
                        // placement.
                        if(mGuanka.currQues > 3) {
                            NextGame();
                        } else {
                            StopCoroutine("TsetQues");
                            StartCoroutine("TsetQues");
                        }
                        // Placed animals are drawn above the others after each drop.
                        PoPOK();
                    } else {
                        GlobalParam.AddQuesError();
                        mSound.PlayShort("aa_animal_effect_sound", MDefine.GetAnimalEffectSoundNameByID_CH(AnimalSpineCtr.gSelect.mID, "yes"));
                        mSound.PlayShort("weightlifting_sound", "08硬币反回桌面-02");
                        PoPOK();
                        // After a wrong drop the animal returns to its default position and can be
                        // dragged again.
                        AnimalSpineCtr.gSelect.setToDefPos();
                    }
                } else {
                    mSound.PlayShort("weightlifting_sound", "08硬币反回桌面-02");
                    PoPOK();
                    AnimalSpineCtr.gSelect.setToDefPos();
                }
            }

            // Both selections and the offset are cleared on every release, so the next press
            // starts fresh.
            TieBing.gSelect = null;
            AnimalSpineCtr.gSelect = null;
            temp_select_offset = Vector3.zero;
        }
    }

    /// <summary>
    /// The fireworks effect is created once at (0,-800) and reused. It is raised above all siblings
    /// before each play.
    /// </summary>
    private void showLihua() {
        if(null == lihua) {
            lihua = ResManager.GetPrefab("weightlifting_prefab", "effect_lihua_weight").GetComponent<ParticleSystem>();
            UguiMaker.InitGameObj(lihua.gameObject, this.transform, "lihua", new Vector3(0, -800, 0), Vector3.one);
        }
        mSound.PlayOnly("正确按钮喷发星星");
        lihua.transform.SetAsLastSibling();
        lihua.Play();
    }

    /// <summary>
    /// 使正重的正确的落到前面来
    /// </summary>
    private void PoPOK() {
        //锁定动物
        for(int i = 0; i < mGuanka.spins.Count; i++) {
            // Moves every animal whose mMoveok is set to the end of the sibling list, so animals
            // on their spots render above animals still being placed.
            AnimalSpineCtr temp = mGuanka.spins[i];
            if(temp.mMoveok) {
                temp.transform.SetAsLastSibling();
            }
        }
    }

    /// <summary>
    /// Plays a single fixed voice tip.
    /// </summary>
    public void playhartsound() {
        mSound.PlayTip("weightlifting_sound", "game-tips3-4-4-5" + ApkInfo.GetTipsLastName(), 1f, false);
    }

    /// <summary>
    /// Picks one of two voice tips with even odds from the parity of a random number.
    /// </summary>
    public void playbothsound() {
        if(Common.GetRandValue(1, 100) % 2 == 0) {
            mSound.PlayTip("weightlifting_sound", "game-tips3-4-4-7" + ApkInfo.GetTipsLastName(), 1f, false);
        } else {
            mSound.PlayTip("weightlifting_sound", "game-tips3-4-4-8" + ApkInfo.GetTipsLastName(), 1f, false);
        }
    }

    //获取选择序号
    private int getChooseIndex(int _weight) {
        // Ranks the weight among all animals' weights in ascending order, counting from 1, then
        // maps rank 3 (heaviest) to spot 1, rank 1 (lightest) to spot 2 and rank 2 to spot 3.
        // Example: weights 2, 4 and 1 sort to [1,2,4]; weight 4 is rank 3 and belongs on spot 1,
        // and weight 1 belongs on spot 2.
        int num = 0;
        List<int> temp = new List<int>();
        for(int i = 0; i < mGuanka.spins.Count; i++) {
            temp.Add(mGuanka.spins[i].getWeight());
        }
        temp.Sort();
        for(int i = 0; i < temp.Count; i++) {
            int weight = temp[i];
            // There is no break, so with equal weights the last match would win. A weight not
            // found leaves num at 0, which matches no spot.
            if(weight == _weight) {
                num = i + 1;
            }
        }

        if(num == 3) {
            num = 1;
        } else if(num == 1) {
            num = 2;
        } else if(num == 2) {
            num = 3;
        }

        return num;
    }

    //获取选择目标重量
    private int getLimitWeiht(int ques) {
        // Sorts the current weights in ascending order. Question 1 returns the smallest; any other
        // question returns the third entry, which is the largest when there are three animals. At
        // least three animals must exist.
        int num = 0;
        List<int> temp = new List<int>();
        for(int i = 0; i < mGuanka.spins.Count; i++) {
            temp.Add(mGuanka.spins[i].getWeight());
        }
        temp.Sort();

        if(ques == 1) {
            num = temp[0];
        } else {
            num = temp[2];
        }

        return num;
    }

    /// <summary>
    /// After a 0.01 s wait, ends the level only if every animal's currAn is "both". With no animals
    /// the test also passes.
    /// </summary>
    private IEnumerator TcheckFinish() {
        yield return new WaitForSeconds(0.01f);
        bool boo = true;
        for(int i = 0; i < mGuanka.spins.Count; i++) {
            AnimalSpineCtr ac = mGuanka.spins[i];
            if(ac.currAn != "both") {
                boo = false;
                break;
            }
        }
        if(boo) {
            NextGame();
        }
    }

    private void NextGame() {
        // Locks input at once, so no answer registers during the wait before the next level.
        inPass = true;
        StartCoroutine("TNextGame");
    }

    private IEnumerator TNextGame() {
        float delay = 6.0f;
        // Level 1 waits 6 s before moving on and later levels wait 4 s, letting the success sounds
        // and animations play out.
        if(mGuanka.guanka != 1) {
            delay = 4f;
        }

        yield return new WaitForSeconds(delay);
        mGuanka.guanka += 1;
        // After level 3, guanka becomes 4. Fireworks play, a star is added 4 s later, and after
        // another second the game-over panel opens; its callback restarts at level 1.
        if(mGuanka.guanka > mGuanka.guanka_last) {
            showLihua();
            yield return new WaitForSeconds(4.0f);
            TopTitleCtl.instance.AddStar();
            yield return new WaitForSeconds(1.0f);
            GameOverCtl.GetInstance().Show(mGuanka.guanka_last, delegate {
                reGame();
            });
        } else {
            setGameData(mGuanka.guanka, true);
        }
    }

    private void setGameData(int guanka, bool isNext = false) {
        // Builds the given level after mGuanka.Set has reset its data. It then removes the level-3
        // podium, reopens input and updates the title stars: reset at level 1, one star added for
        // each later level.
        mGuanka.Set(guanka);
        if(null != goldplace) {
            Destroy(goldplace);
            goldplace = null;
        }

        inPass = false;
        if(guanka == 1) {
            TopTitleCtl.instance.Reset();
            TopTitleCtl.instance.SetFontSizeEn(26);
        } else {
            TopTitleCtl.instance.AddStar();
        }


        // Level 1 spawns animals and plates, level 2 reuses the existing animals and adds spots,
        // and level 3 raises the podium.
        if(guanka == 1) {
            mSound.PlayTip("weightlifting_sound", "game-tips3-4-4-1" + ApkInfo.GetTipsLastName(), 1f, false);
            StartCoroutine(TcreateRole());
        } else if(guanka == 2) {
            // Level 2 reuses the level-1 animals, hiding their lines and weight boxes.
            for(int i = 0; i < mGuanka.spins.Count; i++) {
                AnimalSpineCtr animal = mGuanka.spins[i];
                animal.closeLine();
                animal.closeWeightBox();
                animal.SetBox();
            }

            // 秤
            GameObject gold_pos1 = UguiMaker.newGameObject("gold_1", transform);
            // Three 135x178 colliders named gold_1 to gold_3 are the spots read by the animal
            // release handler in level 3. gold_1 sits in the centre and highest, gold_2 on the
            // right and gold_3 on the left. Nothing in this controller removes them, so they
            // remain for level 3.
            BoxCollider2D boxCol1 = gold_pos1.AddComponent<BoxCollider2D>();
            boxCol1.size = new Vector2(135, 178);
            gold_pos1.transform.localPosition = new Vector3(-26, -220, 0);

            GameObject gold_pos2 = UguiMaker.newGameObject("gold_2", transform);
            BoxCollider2D boxCol2 = gold_pos2.AddComponent<BoxCollider2D>();
            boxCol2.size = new Vector2(135, 178);
            gold_pos2.transform.localPosition = new Vector3(153, -265, 0);

            GameObject gold_pos3 = UguiMaker.newGameObject("gold_3", transform);
            BoxCollider2D boxCol3 = gold_pos3.AddComponent<BoxCollider2D>();
            boxCol3.size = new Vector2(135, 178);
            gold_pos3.transform.localPosition = new Vector3(-199, -239, 0);

            setMap2Ques(mGuanka.currQues);
        } else {
            StartCoroutine(TcreateGoldPlace());
        }
    }

    /// <summary>
    /// Root of the podium image. setGameData destroys it on every call, so it only exists during
    /// level 3.
    /// </summary>
    private GameObject goldplace { get; set; }
    /// <summary>
    /// Creates the podium at y -500 and slides it up to -270 in 0.1 steps of the interpolation,
    /// each 0.01 s apart. It then snaps to the end and plays the prompt for the current question.
    /// </summary>
    private IEnumerator TcreateGoldPlace() {
        Vector3 endPos = new Vector3(0, -270, 0);
        Vector3 startPos = new Vector3(0, -500, 0);
        if(null == goldplace) {
            goldplace = UguiMaker.newGameObject("goldplace", this.transform);
            goldplace.transform.localPosition = startPos;
        }

        // A new podium image is created under the root on each call.
        Image placebg = UguiMaker.newImage("placebg", goldplace.transform, "weightlifting_sprite", "goldplace", true, LoadResourcesEnum.Ab);
        float j = 0;
        while(j < 1.0f) {
            goldplace.transform.localPosition = Vector3.Lerp(startPos, endPos, j);
            yield return new WaitForSeconds(0.01f);
            j += 0.1f;
        }

        goldplace.transform.localPosition = endPos;

        setMap3Ques(mGuanka.currQues);
    }

    /// <summary>
    /// Plays the looping prompt for questions 1 to 3. Any other number plays nothing.
    /// </summary>
    private void setMap3Ques(int que) {
        string name = string.Empty;
        if(que == 1) {
            name = "game-tips3-4-4-17";
        } else if(que == 2) {
            name = "game-tips3-4-4-18";
        } else if(que == 3) {
            name = "game-tips3-4-4-19";
        }
        if(name != string.Empty) {
            mSound.PlayTip("weightlifting_sound", name + ApkInfo.GetTipsLastName(), 1.0f, true);
        }
    }

    /// <summary>
    /// Spacing example: with gWidth 1200 and 3 animals, dis = 300 + 100 = 400 and startX = -600 +
    /// 400 - 200 = -400, so the animals stand at -400, 0 and 400. The formula centres the row on x
    /// = 0 for any width and count.
    /// </summary>
    private IEnumerator TcreateRole() {
        yield return new WaitForSeconds(1.0f);
        float ofsetDis = 100f;
        float dis = Common.gWidth / (mGuanka.roleNum + 1) + ofsetDis;
        float startX = -Common.gWidth * 0.5f + dis - ofsetDis * (mGuanka.roleNum + 1) * 0.5f;
        float startY = -90;
        Vector3 scale = Vector3.one;

        if(mGuanka.guanka == 2) {
            startY = -120;
        }

        Vector3 startPos = new Vector3(startX, startY, 0);

        AnimalSpineCtr spinedemo = null;
        for(int i = 0; i < mGuanka.roleNum; i++) {
            mSound.PlayShort("素材出现通用音效", 1f);
            int id = mGuanka.prefabIDList[i];
            string prefab = MDefine.GetAnimalNameByID_EN(id);
            Vector3 pos = startPos + new Vector3(i * dis, 0, 0);
            AnimalSpineCtr spine = getAnimal("spine_" + i, prefab, pos, scale, i, id);
            // spins is filled in spawn order, so index i also selects the plate list in pianlist.
            mGuanka.spins.Add(spine);
            if(i == 0) {
                spinedemo = spine;
            }
            yield return new WaitForSeconds(1.0f);
        }
        if(mGuanka.guanka == 1) {
            GameObject pandemo = null;

            //天平盘
            dis = Common.gWidth / (mGuanka.allPianList.Count + 1);
            startX = -Common.gWidth * 0.5f + dis;
            startPos = new Vector3(startX, -200, 0);
            Vector3 startScale = Vector3.zero;
            Vector3 endScale = Vector3.one;
            for(int i = 0; i < mGuanka.allPianList.Count; i++) {
                string namestr = "pian_" + mGuanka.allPianList[i];
                GameObject pian = UguiMaker.newGameObject(namestr, this.transform);
                TieBing tie = pian.AddComponent<TieBing>();
                Vector3 pos = startPos + new Vector3(i * dis, 0, 0);
                tie.setData(mGuanka.allPianList[i], pos, "answer");
                mSound.PlayShort("素材出现通用音效", 1f);
                float j = 0;
                // Each plate grows from zero scale before the next one appears. Its collider is
                // added only afterwards, so a plate cannot be grabbed while it grows.
                while(j < 1.0f) {
                    pian.transform.localScale = Vector3.Lerp(startScale, endScale, j);
                    yield return new WaitForSeconds(0.01f);
                    j += 0.1f;
                }

                pian.transform.localScale = endScale;

                BoxCollider2D box = pian.gameObject.AddComponent<BoxCollider2D>();
                box.size = new Vector2(100, 100);
                mGuanka.ties.Add(tie);
                if(i == 0) {
                    pandemo = pian;
                }
            }

            int id1 = mGuanka.prefabIDList[0];
            int id2 = mGuanka.prefabIDList[1];
            int id3 = mGuanka.prefabIDList[2];

            // The voice sequence is an intro line, the three animal names in spawn order, then two
            // instruction lines. The bundle list, clip list and volume list pair up by position.
            List<string> sbSnmes = new List<string> { "weightlifting_sound", "aa_animal_name", "aa_animal_name", "aa_animal_name", "weightlifting_sound", "weightlifting_sound" };
            List<string> spSnmes = new List<string> {"game-tips3-4-4-2" + ApkInfo.GetTipsLastName(),
                MDefine.GetAnimalNameByID_CH(id1) + ApkInfo.GetTipsLastName(),
                MDefine.GetAnimalNameByID_CH(id2) + ApkInfo.GetTipsLastName(),
                MDefine.GetAnimalNameByID_CH(id3) + ApkInfo.GetTipsLastName(),
                "game-tips3-4-4-3" + ApkInfo.GetTipsLastName(),
                "game-tips3-4-4-4" + ApkInfo.GetTipsLastName()
            };
            List<float> vals = new List<float> {1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f};
            mSound.PlayTipList(sbSnmes, spSnmes, vals, true);


            // The drag hint runs from the first plate to the first animal's areaLine until a plate
            // is grabbed.
            GuideDrag(pandemo.transform.position, spinedemo.areaLine.transform.position);
        } else if(mGuanka.guanka == 2) {
            setMap2Ques(mGuanka.currQues);
        }
    }

    /// <summary>
    /// After 3 s, replays the prompt for the current question. In level 2 this also reopens input
    /// through setMap2Ques.
    /// </summary>
    private IEnumerator TsetQues() {
        yield return new WaitForSeconds(3);
        if(mGuanka.guanka == 2) {
            setMap2Ques(mGuanka.currQues);
        } else {
            setMap3Ques(mGuanka.currQues);
        }
    }

    private int currID { get; set; }
    private void setMap1Ques(int index) {
        // index counts from 1 into prefabIDList. The method plays the intro, that animal's name
        // and two instruction lines, then reopens input.
        currID = mGuanka.prefabIDList[index - 1];

        List<string> sbSnmes = new List<string> { "weightlifting_sound", "aa_animal_name", "weightlifting_sound", "weightlifting_sound" };
        List<string> spSnmes = new List<string> {"game-tips3-4-4-2" + ApkInfo.GetTipsLastName(),
           MDefine.GetAnimalNameByID_CH(currID) + ApkInfo.GetTipsLastName(),
            "game-tips3-4-4-3" + ApkInfo.GetTipsLastName(),
            "game-tips3-4-4-4" + ApkInfo.GetTipsLastName()
        };
        List<float> vals = new List<float> {1.0f, 1.0f, 1.0f, 1.0f};
        mSound.PlayTipList(sbSnmes, spSnmes, vals, true);

        inPass = false;
    }

    private void setMap2Ques(int index) {
        // Question 1 gets its own looping prompt; every later question shares the second one.
        if(index == 1) {
            mSound.PlayTip("weightlifting_sound", "game-tips3-4-4-11" + ApkInfo.GetTipsLastName(), 1.0f, true);
        } else {
            mSound.PlayTip("weightlifting_sound", "game-tips3-4-4-12" + ApkInfo.GetTipsLastName(), 1.0f, true);
        }

        inPass = false;
    }

    private AnimalSpineCtr getAnimal(string goName, string prefabName, Vector3 pos, Vector3 scale, int index, int id) {
        // Sets up an animal from its prefab and gives it animal index's plate list and a starting
        // side. The side is left or right at random by parity, or "both" in level 2.
        AnimalSpineCtr animal = ResManager.GetPrefab("weightlifting_prefab", prefabName).GetComponent<AnimalSpineCtr>();
        GameObject go = UguiMaker.InitGameObj(animal.gameObject, this.transform, goName, pos, scale);

        string st = Common.GetRandValue(1, 100) % 2 == 0 ? "right" : "left";
        if(mGuanka.guanka == 2) {
            st = "both";
        }
        animal.setWeight(mGuanka.pianlist[index], st, prefabName);

        animal.setData(id, "weightlifting_sprite", "shadow_role", pos);

        //动物头顶ui
        animal.SetSpineName();

        // The starting animation matches the side chosen above: tilted right or left, or idle for
        // "both".
        if(st == "right") {
            animal.playBothToRight(false);
        } else if(st == "left") {
            animal.playBothToLeft(false);
        } else {
            animal.PlayIdle();
        }
        return animal;
    }

    /*
        引导动画相关
    */
    public void GuideClick(Vector3 _worldPos, Vector3 _localOffset) {
        // The guide hand is created once and reused by both the click and drag hints.
        if(this.mClickGuide == null) this.mClickGuide = GuideHandCtl.Create(this.transform);
        this.mClickGuide.transform.SetAsLastSibling();
        this.mClickGuide.GuideTipClick(0.8f, 0.7f, true, true, "hand1");
        this.mClickGuide.SetClickTipPos(_worldPos);
        this.mClickGuide.SetClickTipOffsetPos(_localOffset, 1f);
    }

    private void GuideDrag(Vector3 _pos1, Vector3 pos2) {
        // The drag hint moves from _pos1 to pos2, with the hand drawn 30 units lower.
        if (this.mClickGuide == null) this.mClickGuide = GuideHandCtl.Create(this.transform);
        this.mClickGuide.transform.SetAsLastSibling();
        this.mClickGuide.GuideTipDrag(_pos1, pos2, -1, 1f, "hand");
        this.mClickGuide.SetDragDate(new Vector3(0, -30, 0), 0.4f);
    }

    private void closeHand() {
        // Stops only the click hint; closeHandDrag stops the drag hint.
        if(null != this.mClickGuide) {
            this.mClickGuide.StopClick();
        }
    }

    private void closeHandDrag() {
        if(null != this.mClickGuide) {
            this.mClickGuide.StopDrag();
        }
    }
}

/*
 * Runs the animal comparison game: it builds the stage, brings two animals onto it per question,
 * plays a spoken question and judges which animal the player clicks. Start waits 0.5 s before
 * setting the static mTransform and starting level 1, so AnimalCompSpine.PlayWalkSound works only
 * after that. Each question flows from TShowRole to a click in Update, then to playSuc or
 * TplayErr, and on success to TNextQues. TNextQues shows the next question, moves to the next
 * level through setGameData, or ends the game. inPass blocks clicks while animals walk in and
 * after a correct answer, until TShowRole clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using System.Security.Cryptography;
using LitJson;
using Mono.Data.Sqlite;

public class AnimalCompareCtr : MonoBehaviour
{
    public static AnimalCompareCtr mTransform { get; set; }

    /// <summary>
    /// Level state: current level, last level (2), question index and the order of question types.
    /// </summary>
    public class Guanka
    {
        public Guanka()
        {
            guanka_last = 2;
        }
        
        public int guanka { get; set; }
        public int guanka_last { get; set; }
        public List<string> prefabs { get; set; }
        public int quesIndex { get; set; }
        public List<string> comTypes { get; set; }
        /// <summary>
        /// Resets quesIndex and rebuilds comTypes from three types via Common.BreakRank. Only the
        /// first two entries are ever asked, because TNextQues changes level once quesIndex passes
        /// 1.
        /// </summary>
        public void Set(int _guanka)
        {
            guanka = _guanka;

            List<string> list = new List<string>();
            list.Add("cat");
            list.Add("deer");
            list.Add("dog");
            list.Add("elephant");
            list.Add("giraffe");
            list.Add("rabbit");
            prefabs = Common.BreakRank<string>(list);

          
            list = new List<string>();
            list.Add("bizi");
            list.Add("bozi");
            list.Add("erduo");
            comTypes = Common.BreakRank<string>(list);

            quesIndex = 0;

            switch (_guanka)
            {
                case 1: break;
                case 2: break;
                case 3: break;
                case 4: break;
                case 5: break;
            }
        }
    }

    public Guanka mGuanka = new Guanka();


    #region

    /// <summary>
    /// Animals of the current question; playSuc and TplayErr make each play its reaction.
    /// </summary>
    private List<AnimalCompSpine> animals = new List<AnimalCompSpine>();
    private RawImage bg { get; set; }
    private bool inPass { get; set; }
    private SoundManager mSound { get; set; }
    private ParticleSystem mOKBtn_Effect { get; set; }

    void Awake()
    {
        mSound = gameObject.AddComponent<SoundManager>();
    }

    private GameObject roleGo { get; set; }

    void Start()
    {
        // roleGo is created between the stage background and stagetop, so the animals placed under
        // it sit between those two images in sibling order.
        bg = UguiMaker.newRawImage("bg", transform, "animalcompare_texture", "bg", false);
        RawImage image = UguiMaker.newRawImage("bg_stage_bg", transform, "animalcompare_texture", "bg_stage_bg", true);
        image.rectTransform.localPosition = new Vector3(20, -105, 0);
        roleGo = UguiMaker.newGameObject("roleGo", transform);
        RawImage topImage = UguiMaker.newRawImage("stagetop", transform, "animalcompare_texture", "bg_stage_top", true);
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.5f);

        // Set only here, after the delay; AnimalCompSpine reaches PlayWalkSound through it.
        mTransform = this;

        begin();
    }

    void reGame()
    {
        begin(false);
    }

    private void begin(bool isInit = true)
    {
        mSound.PlayBgAsync("bgmusic_loop7", "bgmusic_loop7", 0.3f);
        // Always starts at level 1, also when the game-over screen calls reGame.
        setGameData(1, isInit);
    }

    void Update()
    {
        if (inPass) { return; }
        if (Input.GetMouseButtonDown(0))//0代表左键，1代表右键。
        {
            Ray ray_l = Camera.main.ScreenPointToRay(Input.mousePosition);
            // A zero-length RaycastAll acts as a point test, returning every 2D collider under the
            // cursor, such as the boxes from AnimalCompSpine.setBox.
            RaycastHit2D[] hit = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (null != hit)
            {
                for (int i = 0; i < hit.Length; i++)
                {
                    GameObject go = hit[i].collider.gameObject;
                    AnimalCompSpine animal_comp_l = go.GetComponent<AnimalCompSpine>();
                    if (null != animal_comp_l)
                    {
                        mSound.StopTip();
                        AnimalCompSpine.gSelect = animal_comp_l;
                        // Level 1 accepts the "leng" animal and later levels the "sort" one.
                        // getTipsName picks a different question per level in the same way.
                        // Example: for "bizi" in level 1 the elephant is right and the dog wrong.
                        if (mGuanka.guanka == 1)
                        {
                            if (animal_comp_l.comType == "leng")
                            {
                                // Set before TNextQues so clicks during its roughly 5 s of waits
                                // are ignored.
                                inPass = true;
                                playSuc();
                                StartCoroutine(TNextQues());
                            }
                            else
                            {
                                // Restarting by name cancels an unfinished error sequence, so
                                // repeated wrong clicks restart its 1 s wait instead of stacking
                                // tips.
                                StopCoroutine("TplayErr");
                                StartCoroutine("TplayErr");
                            }
                        }
                        else
                        {
                            if (animal_comp_l.comType == "sort")
                            {
                                inPass = true;
                                playSuc();
                                StartCoroutine(TNextQues());
                            }
                            else
                            {
                                StopCoroutine("TplayErr");
                                StartCoroutine("TplayErr");
                            }
                        }
                    }
                }
            }
        }
    }

    private void playSuc()
    {
        GlobalParam.AddQuesCorrect();
        mSound.PlayShort("animalcompare_sound", "all_happy", 1f);
        for (int i = 0; i < animals.Count; i++)
        {
            AnimalCompSpine spine = animals[i];
            spine.PlaySuc();
        }
    }


    /// <summary>
    /// Counts an error, plays every animal's failure animation, then after 1 s one of two tips.
    /// inPass stays false, so the player may answer again.
    /// </summary>
    private IEnumerator TplayErr()
    {
        GlobalParam.AddQuesError();
        mSound.PlayShort("animalcompare_sound", "all_err", 1f);
        for (int i = 0; i < animals.Count; i++)
        {
            AnimalCompSpine spine = animals[i];
            spine.PlayErr();
        }

        yield return new WaitForSeconds(1f);

        string errstr = "game-tips3-3-3-11";
        if (Common.GetRandValue(1, 50) % 2 == 0)
        {
            errstr = "game-tips3-3-3-12";
        }
        mSound.PlayTip("animalcompare_sound", errstr + ApkInfo.GetTipsLastName());
    }

    private IEnumerator TNextQues()
    {
        yield return new WaitForSeconds(1f);
        string pkstr = "game-tips3-3-3-9";
        if (Common.GetRandValue(1, 50) % 2 == 0)
        {
            pkstr = "game-tips3-3-3-10";
        }
        mSound.PlayTip("animalcompare_sound", pkstr + ApkInfo.GetTipsLastName());
        yield return new WaitForSeconds(4f);
        mGuanka.quesIndex++;
        // Example: level 1 question 0, then question 1; quesIndex 2 moves to level 2, whose Set
        // resets it. After level 2's second question the level becomes 3, above guanka_last, and
        // the game ends after four questions.
        if (mGuanka.quesIndex > 1)
        {
            mGuanka.guanka++;
            if (mGuanka.guanka > mGuanka.guanka_last)
            {
                // This star plus the one setGameData adds when level 2 starts.
                TopTitleCtl.instance.AddStar();
                yield return new WaitForSeconds(1f);
                mSound.StopBg();
                GameOverCtl.GetInstance().Show(mGuanka.guanka_last, reGame);
            }
            else
            {
                setGameData(mGuanka.guanka);
            }
        }
        else
        {
            roleInToStage();
        }
    }


    private GameObject roleContain { get; set; }
    private void setGameData(int guanka, bool isinit = false)
    {
        mGuanka.Set(guanka);
        // Level 1 resets the top title; a later level adds a star for the one just finished.
        if (guanka == 1)
        {
            TopTitleCtl.instance.Reset();
        }
        else
        {
            TopTitleCtl.instance.AddStar();
        }
        roleInToStage();
    }

    private void roleInToStage()
    {
        if (null != roleContain)
        {
            // Destroying the old container removes the last question's animals before new ones are
            // made.
            Destroy(roleContain);
        }
        roleContain = UguiMaker.newGameObject("roleContain", roleGo.transform);
        StartCoroutine(TShowRole());
    }

    private List<CpmAnimalType> getPrafabIndexs(string _type)
    {
        // Maps a question type to two animals, one tagged "leng" and one "sort", in the order
        // Common.BreakRank gives; any other type returns null.
        List<CpmAnimalType> list = null;
        List<string> filterPrafab = new List<string>();
        filterPrafab.Add("cat");
        filterPrafab.Add("deer");
        filterPrafab.Add("dog");
        filterPrafab.Add("elephant");
        filterPrafab.Add("giraffe");
        filterPrafab.Add("rabbit");
        switch (_type)
        {
            case "bizi":
                List<CpmAnimalType> temp = new List<CpmAnimalType>();
                temp.Add(new CpmAnimalType("elephant", "leng"));
                temp.Add(new CpmAnimalType("dog", "sort"));
                list = Common.BreakRank<CpmAnimalType>(temp);
                break;
            case "bozi":
                temp = new List<CpmAnimalType>();
                temp.Add(new CpmAnimalType("giraffe", "leng"));
                temp.Add(new CpmAnimalType("deer", "sort"));
                list = Common.BreakRank<CpmAnimalType>(temp);
                break;
            case "erduo":            
                temp = new List<CpmAnimalType>();
                temp.Add(new CpmAnimalType("rabbit", "leng"));
                temp.Add(new CpmAnimalType("cat", "sort"));
                list = Common.BreakRank<CpmAnimalType>(temp);
                break;
            case "weiba":
                temp = new List<CpmAnimalType>();
                temp.Add(new CpmAnimalType("cat", "leng"));
                temp.Add(new CpmAnimalType("rabbit", "sort"));
                list = Common.BreakRank<CpmAnimalType>(temp);
                break;
        }
        return list;
    }
    private string currType { get; set; }
    private IEnumerator TShowRole()
    {
        inPass = true;
        animals.Clear();
        List<string> prefabs = mGuanka.comTypes;
        currType = prefabs[mGuanka.quesIndex];
        // Only "erduo" may become "weiba", which uses the same two animals with their roles
        // swapped.
        if (currType == "erduo" && Common.GetRandValue(1, 50) % 2 == 0)
        {//erduo weiba转换
            currType = "weiba";
        }

        float stageY = -255f;

        List<CpmAnimalType> indexs = getPrafabIndexs(currType);

        yield return new WaitForSeconds(0.1f);

        Vector3 pos1 = new Vector3(-353, stageY, 0);
        string p1 = indexs[0].prefab;
        AnimalCompSpine spine1 = ResManager.GetPrefab("animalcompare_prefab", p1).AddComponent<AnimalCompSpine>();
        GameObject go1 = UguiMaker.InitGameObj(spine1.gameObject, roleContain.transform, p1, pos1, Vector3.one);
        // setData must come before SetSpineName and the show and Play calls, which depend on its
        // lookups.
        spine1.setData(p1, 0, indexs[0].comType);
        spine1.SetSpineName();
        spine1.showce();
        spine1.PlayWalk();
        Vector3 endPos1 = new Vector3(-115, stageY, 0);
        // The path begins at the spawn point, so the first leg is empty and the walk goes straight
        // to the middle.
        spine1.moToEnd(new List<Vector3>() { pos1, endPos1 });
        animals.Add(spine1);

        // The 3 s waits let each walk-in play out; inPass keeps input blocked throughout.
        yield return new WaitForSeconds(3f);

        Vector3 pos2 = new Vector3(353, stageY, 0);
        string p2 = indexs[1].prefab;
        AnimalCompSpine spine2 = ResManager.GetPrefab("animalcompare_prefab", p2).AddComponent<AnimalCompSpine>();
        GameObject go2 = UguiMaker.InitGameObj(spine2.gameObject, roleContain.transform, p2, pos2, Vector3.one);
        spine2.setData(p2, 0, indexs[1].comType);
        spine2.SetSpineName();
        spine2.showce();
        // Rotating the root 180 degrees about Y mirrors the right-hand animal.
        spine2.transform.localEulerAngles = new Vector3(0, 180f, 0);
        spine2.PlayWalk();
        Vector3 endPos2 = new Vector3(115, stageY, 0);
        spine2.moToEnd(new List<Vector3>() { pos2, endPos2 });

        yield return new WaitForSeconds(3f);

        // Added after its wait, still before inPass is cleared, so both animals react to the first
        // answer.
        animals.Add(spine2);



        mSound.PlayTip("animalcompare_sound", getTipsName(currType) + ApkInfo.GetTipsLastName(), 1f, true);
        inPass = false;
    }

    private string getTipsName(string _type)
    {
        string result = "game-tips3-3-3-1";

        // Level 1 maps the four types to the tips ending in -1 to -4, other levels to -5 to -8. An
        // unknown type keeps -1.
        if (mGuanka.guanka == 1)
        {
            switch (_type)
            {
                case "bizi":
                    result = "game-tips3-3-3-1";
                    break;
                case "bozi":
                    result = "game-tips3-3-3-2";
                    break;
                case "erduo":
                    result = "game-tips3-3-3-3";
                    break;
                case "weiba":
                    result = "game-tips3-3-3-4";
                    break;
            }
        }
        else
        {
            switch (_type)
            {
                case "bizi":
                    result = "game-tips3-3-3-5";
                    break;
                case "bozi":
                    result = "game-tips3-3-3-6";
                    break;
                case "erduo":
                    result = "game-tips3-3-3-7";
                    break;
                case "weiba":
                    result = "game-tips3-3-3-8";
                    break;
            }
        }

        return result;
    }
    #endregion
    public void PlayWalkSound()
    {
        // Called at the start of each walk leg by AnimalCompSpine through mTransform.
        mSound.PlayOnly("animalcompare_sound", "走路", 1f, false);
    }

    /// <summary>
    /// Pairs an animal prefab name with its answer role, which setData copies into
    /// AnimalCompSpine.comType.
    /// </summary>
    public class CpmAnimalType
    {
        public CpmAnimalType(string _prefab, string _comType)
        {
            prefab = _prefab;
            comType = _comType;
        }
        public string prefab { get; set; }
        public string comType { get; set; }
    }
}

/*
 * Runs a drag-and-drop round in which the player drags a garland onto the animal named in a spoken
 * prompt. Init creates three holder objects at once and starts TInit, which lays out three pairs
 * of animals with shadows, music markers and front/back labels, picks one target per pair, plays
 * the first prompt and shows a hint hand. Update then handles dragging: press picks up a layer-11
 * object, release raycasts layer-10 animals and checks the hit name against rightDic[num]. Each
 * correct drop advances num and replays the prompt through PlayTips, and the third ends the round
 * through CallBackFinish and Finish. Objects are matched across holders by sharing the animal's
 * name.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimalDanceLevel2 : MonoBehaviour
{
    /// <summary>
    /// 动物父节点
    /// </summary>
    Transform animalPar { get; set; }
    /// <summary>
    /// 下部分头
    /// </summary>
    Transform headDown { get; set; }
    /// <summary>
    /// 上部分头
    /// </summary>
    Transform headUp { get; set; }
    /// <summary>
    /// 底部
    /// </summary>
    Transform bottomPar { get; set; }
    /// <summary>
    /// 气球容器
    /// </summary>
    Transform ballonPar { get; set; }
    /// <summary>
    /// 可以点击的
    /// </summary>
    bool canClick = false;
    /// <summary>
    /// 选择的物体
    /// </summary>
    Transform mSelect { get; set; }
    /// <summary>
    /// 花环对象
    /// </summary>
    GameObject garland { get; set; }
    /// <summary>
    /// 气球对象
    /// </summary>
    GameObject balloon { get; set; }
    /// <summary>
    /// 阴影父节点
    /// </summary>
    Transform shadowPar { get; set; }
    /// <summary>
    /// 音乐父节点
    /// </summary>
    Transform musicPar { get; set; }
    /// <summary>
    /// 字体父节点
    /// </summary>
    Transform fontPar { get; set; }
    /// <summary>
    /// 已答对的次数
    /// </summary>
    int num = 0;
    /// <summary>
    /// Holds one target animal name per pair, three in all, reordered once before the first prompt;
    /// rightDic[num] is always the animal the player must currently choose.
    /// </summary>
    List<string> rightDic;//随机化的 正确顺序列表
    /// <summary>
    /// 手对象
    /// </summary>
    Image hand { get; set; }
    /// <summary>
    /// Reused as scratch storage by each random draw in TInit; its last value is whatever the final
    /// draw produced.
    /// </summary>
    [HideInInspector]
    public int ran;//随机数
    /// <summary>
    /// The three holders are created here synchronously, while TInit waits one second before using
    /// them, so shadowPar, musicPar and fontPar already exist when the layout loop adds children to
    /// them.
    /// </summary>
    public void Init()
    {
        StartCoroutine(TInit());
        // The null checks mean a second Init call reuses the existing holders, though it still
        // starts another TInit.
        if (shadowPar == null)
        {
            shadowPar = UguiMaker.newGameObject("shadowPar", transform).transform;
            UguiMaker.InitGameObj(shadowPar.gameObject, this.transform, "shadowPar", Vector3.zero, Vector3.one);
        }
        if (musicPar == null)
        {
            musicPar = UguiMaker.newGameObject("musicPar", transform).transform;
            UguiMaker.InitGameObj(musicPar.gameObject, this.transform, "musicPar", Vector3.zero, Vector3.one);
        }
        if (fontPar == null)
        {
            fontPar = UguiMaker.newGameObject("fontPar", transform).transform;
            UguiMaker.InitGameObj(fontPar.gameObject, this.transform, "fontPar", Vector3.zero, Vector3.one);
        }
    }

    /// <summary>
    /// Builds the whole scene step by step and only sets canClick at the very end, so Update
    /// ignores input until the hand hint is in place.
    /// </summary>
    IEnumerator TInit()
    {
        yield return new WaitForSeconds(1.0f);
        rightDic = new List<string>();
        #region 浮渣父节点
        headUp = UguiMaker.newGameObject("headUp", this.transform).transform;
        UguiMaker.InitGameObj(headUp.gameObject, this.transform, "headUp", Vector3.zero, Vector3.one);
        #endregion

        #region 创建动物
        // animal collects all six names pair by pair and later fills animalStr row by row, so row
        // i of animalStr is pair i.
        List<string> animal = new List<string>();

        List<string> animal1 = new List<string>();
        animal1.Add("Cat"); animal1.Add("Fox");
        List<string> animal1List = animal1;
        // animal1List starts as the same list object as animal1 and is then replaced by the result
        // of Common.BreakRank.
        animal1List = Common.BreakRank(animal1List);//随机化
        //重要：随机化后，把随机化后的数值添加进来，得到一个新的数组
        for (int i = 0; i < 2; i++)
        {
            animal.Add(animal1List[i]);
        }
        //重要：随机化后，把随机化后的数值添加进来，得到一个正确数组
        ran = Random.Range(101, 1001) % 2;
        rightDic.Add(animal1List[ran]);

        List<string> animal2 = new List<string>();
        animal2.Add("Monkey"); animal2.Add("Rabbit");
        // Only the first pair goes through Common.BreakRank; this pair and the third keep their
        // listed order, so Monkey and Duck land at j = 0.
        animal1List = animal2;
        for (int i = 0; i < 2; i++)
        {
            animal.Add(animal1List[i]);
        }
        ran = Random.Range(101, 1001) % 2;
        rightDic.Add(animal1List[ran]);

        List<string> animal3 = new List<string>();
        animal3.Add("Duck"); animal3.Add("Dog");
        animal1List = animal3;
        for (int i = 0; i < 2; i++)
        {
            animal.Add(animal1List[i]);
        }
        ran = Random.Range(101, 1001) % 2;
        rightDic.Add(animal1List[ran]);

        #region 动物初始化
        animalPar = UguiMaker.newGameObject("animalP", this.transform).transform;
        UguiMaker.InitGameObj(animalPar.gameObject, this.transform, "animalP", Vector3.zero, Vector3.one);

        //下浮渣父节点
        headDown = UguiMaker.newGameObject("headDown", this.transform).transform;
        UguiMaker.InitGameObj(headDown.gameObject, this.transform, "headDown", Vector3.zero, Vector3.one);
        // animalStr[i, j] is pair i, member j; for example animal[3] lands in animalStr[1, 1].
        string[,] animalStr = new string[3, 2];
        int _index = 0;
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                animalStr[i, j] = animal[_index++];
            }
        }
        float _x=-450;
        float _y=-250;
        string[] _fb = new string[] { "forward", "back" };
        for (int i = 0; i < 3; i++)
        {
            // Columns sit at x = -450, 0 and 450; _y is reset here because it accumulates inside
            // the inner loop.
            _x = -450 + i * 450;//中间的初始化
            _y = -250;

                AnimalDanceCtrl.gInstanse.mSound.PlayShortDefaultAb("enter", 1);
            for (int j = 0; j < 2; j++)
            { 
               
                // Gives y = -250 for j = 0 and -250 + 280 = 30 for j = 1.
                _y += j * 280;

               
                // The middle pair is placed side by side instead: (-120, -100) and (120, -100).
                if (i == 1)//位置不同
                {
                    if (j == 0)
                    {
                        _x = -120;
                    }
                    else
                    {
                        _x = 120;
                    }
                    _y = -100;
                }

                Vector3 pos = new Vector3(_x, _y, 0);

                #region 初始化动物
                GameObject _animal = ResManager.GetPrefab("animaldance_prefab", animalStr[i, j]);

                // The animal, its shadow, music marker and label are all named animalStr[i, j] and
                // share pos; later Find calls on animalPar and fontPar rely on these names
                // matching rightDic entries.
                UguiMaker.InitGameObj(_animal, animalPar, animalStr[i, j], pos, Vector3.zero);

                #endregion
                #region 阴影
                Image _shadow = UguiMaker.newImage("shadow", shadowPar, "animaldance_sprite", "shadow", false, LoadResourcesEnum.Ab);
                UguiMaker.InitGameObj(_shadow.gameObject, shadowPar, animalStr[i, j], pos, Vector3.zero);
                ADShadow ads = _shadow.gameObject.AddComponent<ADShadow>();
                ads.Init();
                // New shadows go to the start of shadowPar's child order.
                _shadow.transform.SetAsFirstSibling();
                #endregion
                #region 动物移动动画
                ADAnimation ad = _animal.AddComponent<ADAnimation>();
                ad.SInit();

                // Tag rule per pair: column 0 tags the lower animal (y = -250) forward; the middle
                // pair tags the left one (x = -120) forward; column 2 is reversed, tagging the
                // lower one back and the upper (y = 30) forward. Both tag names must exist in the
                // project's tag list, as Unity rejects unknown tags.
                if (i == 0)
                {
                    if (pos.y < 0)
                    {
                        _animal.tag = _fb[0];//标记为前
                    }
                    else { _animal.tag = _fb[1]; }
                }
                else if (i == 1)
                {
                    if (pos.x < 0) { _animal.tag = _fb[0]; }
                    else { _animal.tag = _fb[1]; }
                }
                else
                {
                    if (pos.y < 0) { _animal.tag = _fb[1]; }
                    else { _animal.tag = _fb[0]; }
                }
                ran = Random.Range(101, 1001) % 3+1;
                #endregion
                #region 创建音乐部分
                GameObject music = UguiMaker.newGameObject("music", musicPar);
                UguiMaker.InitGameObj(music, musicPar, animalStr[i, j], pos, Vector3.zero);
                ads = music.AddComponent<ADShadow>();
                ads.SInitMusic();
                #endregion

                // Only the right-hand animal of the middle pair is turned 180 degrees about Y.
                if (i == 1 && j == 1)//第二排第二个
                {
                    _animal.transform.localEulerAngles = new Vector3(0, 180, 0);
                }
                // Layer 10 is the only layer the release raycast in Update tests, so this is what
                // makes animals droppable targets.
                _animal.layer = 10;

                #region 字体部分
                // The label text comes from the tag just set, so it always agrees with the
                // animal's front/back role.
                Text _font = UguiMaker.newText(string.Empty, fontPar);
                UguiMaker.InitGameObj(_font.gameObject, fontPar, animalStr[i, j], pos, Vector3.zero);
                _font.alignment = TextAnchor.MiddleCenter;
                _font.resizeTextForBestFit = true;
                _font.resizeTextMaxSize = 10;
                _font.resizeTextMaxSize = 60;
                if(ApkInfo.IsChinese())
                    _font.font = Global.instance.mFontKimi;
                else
                    _font.font = Global.instance.mFontKimi;
                //判断前后
                if (_animal.tag == "forward")//前
                {
                    if (ApkInfo.IsChinese())
                        _font.text = "前";
                    else
                        _font.text = "front";
                }
                else//后
                {
                    if (ApkInfo.IsChinese())
                        _font.text = "后";
                    else
                        _font.text = "back";
                }
                // Each label gets ADShadow set up with InitFont; a correct drop later finds it by
                // name and calls FontFly.
                ads = _font.gameObject.AddComponent<ADShadow>();
                ads.InitFont();
                #endregion

                // Each new animal moves to the start of animalPar's child order, ahead of those
                // created before it.
                _animal.transform.SetAsFirstSibling();//置顶

                // Paces the entrance so the six animals appear half a second apart, with the enter
                // sound played once per pair.
                yield return new WaitForSeconds(0.5f);
            }
        }
        #endregion
        #endregion

        #region 气球花环容器初始化
        ballonPar = UguiMaker.newGameObject("ballonPar", this.transform).transform;
        UguiMaker.InitGameObj(ballonPar.gameObject, this.transform, "ballonPar", Vector3.zero, Vector3.one);
        #endregion

        #region 底部容器初始化
        bottomPar = UguiMaker.newGameObject("bottom", this.transform).transform;
        // Everything under bottomPar is offset 310 units down, so the garland at local y -200 sits
        // at -510 relative to this object.
        UguiMaker.InitGameObj(bottomPar.gameObject, this.transform, "bottom", new Vector3(0, -310, 0),Vector3.one);
        #endregion

        //初始化底部显示
        Image img = null;
        AnimalDanceCtrl.gInstanse.mSound.PlayShortDefaultAb("enter", 1);
        string[] btm = new string[]
        {
            "garland"//花环
        };
        BoxCollider bc = null;
        Vector3 _pos = new Vector3(0, -200f, 0);

        img = UguiMaker.newImage(string.Empty, bottomPar, "animaldance_sprite", btm[0], false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(img.gameObject, bottomPar, btm[0], _pos, Vector3.one*0.8f);
        _fb = new string[]{ "forward" };

        // Physics.Raycast only detects 3D colliders, so the garland gets a BoxCollider sized to
        // its rect; the Vector2 size becomes a Vector3 with z = 0.
        bc = img.gameObject.AddComponent<BoxCollider>();
        bc.size = img.rectTransform.sizeDelta;
        bc.center = Vector3.zero;
        ADBallon adb = img.gameObject.AddComponent<ADBallon>();

        adb.Init();
        // Layer 11 is the only layer the press raycast in Update picks up, which makes this the
        // draggable item.
        img.gameObject.layer = 11;
        garland = img.gameObject;
        // Update checks the dragged item's tag: forward activates head objects, anything else
        // spawns a balloon.
        garland.tag = _fb[0];

        #region 播放提示音
        // Reorders the three targets so the prompt order does not follow the column order.
        rightDic = Common.BreakRank(rightDic);//随机化
        if (ApkInfo.IsChinese())
        {
            // The prompt names the target's pair partner, not the target; for example, if the
            // target is a forward-tagged Dog, PlayTip gives Duck and the prompt asks for the
            // animal in front of Duck.
            string _animal1 = rightDic[num];
            string _animalTag = animalPar.Find(_animal1).tag;
            _animal1 = PlayTip(_animal1, _animalTag);
            string _animal2 = string.Empty;
            if (_animalTag == "forward")
            {
                _animal2 = "前面的动物戴上花环";
            }
            else
            {
                _animal2 = "后面的动物戴上花环";
            }
            // Passes the clip names in order with one float per name: three entries for Chinese,
            // two for the other language.
            AnimalDanceCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string>
                ( new string[]
                {
                    "给", _animal1, _animal2
                }), new List<float> { 1f, 1f, 1f }, true);
        }
        else
        {
            string _animal1 = rightDic[num];
            string _animalTag = animalPar.Find(_animal1).tag;
            _animal1 = PlayTip(_animal1, _animalTag);
            string _animal2 = string.Empty;
            if (_animalTag == "forward")
            {
                _animal2 = "给前面的动物戴上花环_en";
            }
            else
            {
                _animal2 = "给后面的动物戴上花环_en";
            }
            AnimalDanceCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string>
                ( new string[]
                {
                    _animal2, _animal1+ApkInfo.GetTipsLastName()
                }), new List<float> { 1f, 1f }, true);

        #endregion
        }
        // The hand is created half a second after the prompt starts.
        yield return new WaitForSeconds(0.5f);

        // Called in this order, bottomPar ends up last among this object's children, after the
        // fontPar and musicPar holders.
        musicPar.SetAsLastSibling();
        fontPar.SetAsLastSibling();
        bottomPar.SetAsLastSibling();

        hand = UguiMaker.newImage("hand", this.transform,"public","hand",false,LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(hand.gameObject, this.transform, "hand", Vector3.zero, Vector3.one);
        // A top-left pivot puts the hand's corner, not its centre, on the gesture points.
        hand.rectTransform.pivot = new Vector2(0, 1);

        CTSHand sph = hand.gameObject.AddComponent<CTSHand>();
        // The hint targets the first animal to pick, converted into this object's local space and
        // raised 100 units, starting from the bottom holder's local position.
        Transform _ani = animalPar.transform.Find(rightDic[num]);
        Vector3 postar = _ani.position;
        postar = this.transform.InverseTransformPoint(postar);
        postar.z = 0;
        postar.y   += 100;
        Vector3 posinit = bottomPar.transform.position;
        posinit = this.transform.InverseTransformPoint(posinit);
        posinit.z = 0;
        Vector3 initp = posinit;
        Vector3 targetp = postar;
        sph.InitGes(hand, targetp, initp);
        canClick = true;
    }
    /// <summary>
    /// Drag state lives in mSelect: null while nothing is held, and always reset on button release.
    /// </summary>
    void Update()
    {
        if (!canClick) return;
        if (Input.GetMouseButton(0))
        {
            if (mSelect == null)
            {
                #region 选择物体
                Ray rayBotton = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit rhBotton;
                // Only the first frame of a press with nothing held tries a pick-up, limited to
                // layer 11 within 1000 units; later frames just move mSelect.
                if (Physics.Raycast(rayBotton, out rhBotton, 1000.0f, 1 << 11))
                {
                    mSelect = rhBotton.transform;
                    Vector3 _botPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    _botPos.z = 0;
                    // The cursor point is converted into the held object's parent space and z is
                    // zeroed on both sides of the conversion so it stays on the UI plane.
                    _botPos = mSelect.parent.InverseTransformPoint(_botPos);
                    _botPos.z = 0;

                    mSelect.localPosition = _botPos;
                    mSelect.SetAsLastSibling();
                    #region 销毁手
                    // The hint hand is hidden on the first successful pick-up.
                    if(hand!=null&& hand.gameObject.activeSelf==true)
                    hand.gameObject.SetActive(false);
                    #endregion
                }
                #endregion
            }
            else
            {
                #region 移动物体
                Vector3 _pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                _pos.z = 0;
                _pos = mSelect.parent.InverseTransformPoint(_pos);
                _pos.z = 0;
                mSelect.localPosition = _pos;
                #endregion
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            #region 抬起处理 判断正确错误等等
            if (mSelect != null)
            {
                Ray rayAnimal = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit rhAnimal;
                // On release the drop target is whatever layer-10 animal lies under the cursor;
                // missing all animals sends the item back.
                if (Physics.Raycast(rayAnimal, out rhAnimal, 1000.0f, 1 << 10))//判断
                {
                    Transform target = rhAnimal.transform;
                    string animalName = target.name;
                    bool isRight = false;
                    // Correctness is a name comparison, which is why animals are named exactly as
                    // the entries in rightDic.
                    if (rightDic[num] == animalName)
                    {
                        isRight = true;
                    }
                    if (isRight)
                    {
                        // Disabling the animal's collider removes it from later drop raycasts.
                        BoxCollider bc = target.GetComponent<BoxCollider>();
                        bc.enabled = false;
                        AnimalDanceCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-6-2-10" + ApkInfo.GetTipsLastName(), 1f, false);
                        #region 设置头
                        // The held item's tag decides the reward: a forward tag shows the head
                        // objects named after the animal under headUp and headDown, otherwise a
                        // balloon is placed 100 units right and up from the animal with the held
                        // item's scale.
                        if (mSelect.CompareTag("forward"))
                        {
                            Transform animalUp = headUp.Find(animalName);
                            Transform animaldown = headDown.Find(animalName);
                            animalUp.gameObject.SetActive(true);
                            animaldown.gameObject.SetActive(true);
                        }
                        else
                        {
                            Vector3 balpos = target.localPosition + new Vector3(100, 100f, 0);
                            Vector3 balscale = mSelect.localScale;
                            Image img = UguiMaker.newImage(string.Empty, ballonPar,"animaldance_sprite","ballon",false,LoadResourcesEnum.Ab);
                            UguiMaker.InitGameObj(img.gameObject, ballonPar, target.name + "_ballon", balpos, balscale);
                        }
                        #endregion
                        #region 动物弹一下
                        ADAnimation adan = target.GetComponent<ADAnimation>();
                        adan.Play_Succeed();
                        #endregion
                        #region 底部字体淡出消失
                        ADShadow ads = fontPar.Find(animalName).GetComponent<ADShadow>();
                        ads.FontFly();
                        #endregion
                        #region 气球归位
                        ADBallon bc1 = mSelect.GetComponent<ADBallon>();
                        #endregion
                        #region 控制内部
                        // num counts correct answers; reaching 3 means every rightDic entry has
                        // been used.
                        num++;
                        // On the last answer input is switched off and the garland hidden before
                        // any further index into rightDic, which only has three entries.
                        if (num == 3)//判断是否结束
                        {
                            canClick = false;
                            mSelect.gameObject.SetActive(false);
                            CallBackFinish();//动画结束
                        }
                        else
                        {
                         
                                    // Otherwise the item goes back, and after 2.5 s PlayTips
                                    // announces rightDic[num] using the already incremented num.
                                    bc1.SetBackPos();//气球归位
                                    StartCoroutine(PlayTips());//播放提示语
                                
                        }
                        #endregion
                        GlobalParam.AddQuesCorrect();//正确
                    }
                    else
                    {//错误
                        // A local ran that hides the field: 101 to 1000 % 2 + 7 gives 7 or 8,
                        // choosing one of two error clips.
                        int ran = Random.Range(101, 1001) % 2+7;//7 or 8
                        AnimalDanceCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-6-2-" + ran+ApkInfo.GetTipsLastName(), 1, false);
                        ADAnimation adan = target.GetComponent<ADAnimation>();
                        adan.Play_Defeated();//动物播放错误动画
                        // A wrong drop leaves num unchanged, so the same target stays current.
                        ADBallon bc1 = mSelect.GetComponent<ADBallon>();

                        bc1.CtrlBackPos();//气球回到初始位置
                        GlobalParam.AddQuesError();//记算错误

                    }
                }
                else//回到初始位置
                {
                    ADBallon bc1 = mSelect.GetComponent<ADBallon>();
                    bc1.CtrlBackPos();
                }
            }
            // Cleared on every release, hit or miss, so the next press starts a fresh pick-up.
            mSelect = null;
            #endregion
        }
    }
    #region 控制动画结束
    /// <summary>
    /// 控制动画结束
    /// </summary>
    void CallBackFinish()
    {
        // Runs as a coroutine so Update's release handling finishes at once while the 2 s delay in
        // Finish passes.
        StartCoroutine(Finish());
    }

    /// <summary>
    /// 动画结束
    /// </summary>
    /// <returns></returns>
    IEnumerator Finish()
    {
        // Leaves time for the final success animation and sound before handing control back to
        // AnimalDanceCtrl.
        yield return new WaitForSeconds(2.0f);
        AnimalDanceCtrl.gInstanse.CallBackFinish2();
    }

    #region 判断该动物对象 返回他顺序在前还是顺序在后
    /// <summary>
    /// Returns the other member of the animal's pair, for example "Cat" gives "Fox"; _b takes the
    /// tag but is not returned, and a name outside the six gives an empty string.
    /// </summary>
    string PlayTip(string _animal, string _tag)
    {
        string _a = string.Empty;
        string _b = string.Empty;
        switch (_animal)
        {
            case "Dog":
                _a = "Duck";
                _b = _tag;
                break;
            case "Duck":
                _a = "Dog";
                _b = _tag;
                break;
            case "Rabbit":
                _a = "Monkey";
                _b = _tag;
                break;
            case "Monkey":
                _a = "Rabbit";
                _b = _tag;
                break;
            case "Cat":
                _a = "Fox";
                _b = _tag;
                break;
            case "Fox":
                _a = "Cat";
                _b = _tag;
                break;
            default:
                break;
        }
        return _a;
    }
    #endregion
    #region 播放提示语
    /// <summary>
    /// Repeats the opening prompt logic for the current rightDic[num] after a 2.5 s delay, so it
    /// must only start while num is below 3.
    /// </summary>
    IEnumerator PlayTips()
    {
        yield return new WaitForSeconds(2.5f);
        {

            #region  播放第二个提示语
            if (ApkInfo.IsChinese())
            {
                string _animal1 = rightDic[num];
                string _animalTag = animalPar.Find(_animal1).tag;
                _animal1 = PlayTip(_animal1, _animalTag);
                string _animal2 = string.Empty;
                if (_animalTag == "forward")
                {
                    _animal2 = "前面的动物戴上花环";
                }
                else
                {
                    _animal2 = "后面的动物戴上花环";
                }
                AnimalDanceCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string>
                ( new string[]
                {
                    "给", _animal1, _animal2
                }), new List<float> { 1f, 1f, 1f }, true);
            }
            else
            {
                string _animal1 = rightDic[num];
                string _animalTag = animalPar.Find(_animal1).tag;
                _animal1 = PlayTip(_animal1, _animalTag);
                string _animal2 = string.Empty;
                if (_animalTag == "forward")
                {
                    _animal2 = "给前面的动物戴上花环_en";
                }
                else
                {
                    _animal2 = "给后面的动物戴上花环_en";
                }                          
                AnimalDanceCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string>
                ( new string[]
                {
                    _animal2, _animal1+ApkInfo.GetTipsLastName()
                }), new List<float> { 1f, 1f }, true);
            }
            #endregion


        }

    }
    #endregion  
    #endregion  
}

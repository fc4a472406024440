/*
 * Runs one counting round in Unity's UI. It draws the background, picks two different fish kinds
 * at random and swims 2 to 6 copies of each across the screen. It shows a box frame for each kind,
 * then checks each frame's selectNumber against how many fish that kind has. Init leads to InitBG
 * and then TInit, which starts GetFish and the bubbles. GetFish ends by starting
 * CreateSelectFrames, and that method wires the check button to TCheck. Later steps find their
 * objects by name ("bg", "fishParent", "boxFrameParent", "checkbtn", "effectStar", "handEffect",
 * "btn_book"), so renaming any of these breaks those lookups.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
public class HFLeve1 : MonoBehaviour {
    #region 变量
    /// <summary>
    /// Root of the background. It is built once and also parents the check button and the bubbles;
    /// later code reaches it through transform.Find("bg").
    /// </summary>
    private GameObject BG;
    public SoundManager soundMgr { get; set; }
    #endregion
    #region 关卡一
    public static bool gIsplayBook = false;
    /// <summary>
    /// 第一关入口
    /// </summary>
    public void Init() {
        InitBG();
    }

    private void InitBG() {
        //相同的背景不做第二次初始化
        if (BG == null) {
            BG = UguiMaker.newGameObject("bg", transform);
            //加载背景图片
            RawImage moutain= UguiMaker.newRawImage("moutain", BG.transform, "happyfish_texture", "bg_bluemoutain");
            UguiMaker.InitGameObj(moutain.gameObject, BG.transform, "moutain", new Vector3(0, 144f, 0));
            RawImage sand1 = UguiMaker.newRawImage("sand1", BG.transform, "happyfish_texture", "bg_sand1");
            UguiMaker.InitGameObj(sand1.gameObject, BG.transform, "sand1", new Vector3(361f, -264.2f, 0));
            RawImage stone = UguiMaker.newRawImage("stone", BG.transform, "happyfish_texture", "bg_stone");
            // Places the stone flush with the left edge: its x is -gWidth/2 plus half its own
            // width. For example, gWidth 1280 and a width of 400 give -640 + 200 = -440.
            UguiMaker.InitGameObj(stone.gameObject, BG.transform, "stone", new Vector3(Common.gWidth * -0.5f + stone.rectTransform.sizeDelta.x*0.5f, -103, 0));
            RawImage sand = UguiMaker.newRawImage("sand", BG.transform, "happyfish_texture", "bg_sand");
            // Mirror of the stone rule: the sand's right edge sits on +gWidth/2.
            UguiMaker.InitGameObj(sand.gameObject, BG.transform, "sand", new Vector3(Common.gWidth * 0.5f-sand.rectTransform.sizeDelta.x * 0.5f, -304, 0));
            RawImage coral = UguiMaker.newRawImage("coral", BG.transform, "happyfish_texture", "bg_coral");
            UguiMaker.InitGameObj(coral.gameObject, BG.transform, "coral", new Vector3(0, -290, 0));
        }
        StartCoroutine(TInit());
    }

    /// <summary>
    /// 内引导过程
    /// </summary>
    IEnumerator TInit() {
        yield return new WaitForSeconds(0.01f);
        //初始化音效
        if (soundMgr == null) {
            soundMgr = gameObject.AddComponent<SoundManager>();
        }
        StartCoroutine(GetFish());
        StartCoroutine(BubblePopUpInit());
        yield return new WaitForSeconds(1f);
        // The opening tip starts one second after the fish and bubble coroutines begin, so it
        // plays while they animate.
        soundMgr.PlayTip("happyfish_sound", "game-tips2-1-5-1" + ApkInfo.GetTipsLastName(),1f);
    }
    IEnumerator GetFish() {
        yield return new WaitForSeconds(0.1f);
        string fish1name = string.Empty;
        string fish2name = string.Empty;
        List<string> list_FishName = new List<string>();
        // Prefabs are loaded by enum names, so only FishNamesEnum values 1 to 22 whose names are
        // not in this list can be picked.
        List<string> nofish = new List<string> { "fish_haixing","fish_shuimu","fish_wuzei","fish_zhang","lobster","tortoise","crab" };
        for (int i = 1; i <= 22; i++) {
            FishNamesEnum _fn = (FishNamesEnum)i;
            //排除不需要量取比较的
            if (nofish.Contains(_fn.ToString())) continue;
            list_FishName.Add(_fn.ToString());
        }
        // Range(101, 1001) gives an int from 101 to 1000, and the modulo turns it into a list
        // index. For example, 437 % 15 = 2.
        int _index = UnityEngine.Random.Range(101, 1001) % list_FishName.Count;
        fish1name = list_FishName[_index];
        // Removing the first pick means the second kind is always different from the first.
        list_FishName.RemoveAt(_index);
        list_FishName = Common.BreakRank(list_FishName);

        _index = UnityEngine.Random.Range(101, 1001) % list_FishName.Count;
        fish2name = list_FishName[_index];

        //创建一个fish父类用来方便管理
        GameObject fishParent = UguiMaker.newGameObject("fishParent", transform);
        GameObject fishP1 = UguiMaker.newGameObject(fish1name, fishParent.transform);
        GameObject fishP2 = UguiMaker.newGameObject(fish2name,fishParent.transform);

        #region 第一组鱼游动

        //生成并随机多条鱼
        int _fishNumber = UnityEngine.Random.Range(101, 1001) % 5 + 2;
        // The object returned here becomes the first visible fish and also the source that the
        // clones below copy.
        GameObject fish1 = ResManager.GetPrefab("happyfish_prefab", fish1name);
        // The float modulo gives a value from 1.0 up to just under 1.2, and truncating to one
        // decimal leaves 1.0 or 1.1. For example, 1.17 becomes 11.7, then 11, then 1.1.
        float randomScale = UnityEngine.Random.Range(101f, 1001f) % 0.2f + 1;
        randomScale = ((int)(randomScale * 10)) / 10f;
        int index = 0;
        float initY = 210;
        bool dir = false;
        Vector3 leftInitPos = new Vector3(-730, initY, 0);
        // index is shared by both groups, so every fish name ("kind+0", "kind+1", …) is unique
        // across the level.
        UguiMaker.InitGameObj(fish1, fishP1.transform, fish1name + "+" + (index++), leftInitPos, fish1.transform.localScale * randomScale);
        FishPlay fp = fish1.GetComponent<FishPlay>();
        if (fp == null) {
            fp = fish1.AddComponent<FishPlay>();
        }
        fp.Init(dir);

        WaitForSeconds wf = new WaitForSeconds(0.1f);
        yield return wf;
        List<GameObject> fishList = new List<GameObject>();//放置克隆鱼，用来随机控制游动时间
        // The loop starts at 1 because fish1 already counts as one fish. fishP1.childCount
        // therefore ends equal to _fishNumber, which TCheck treats as the correct answer.
        for (int i = 1; i < _fishNumber; i++) {
            // Clones copy fish1's already scaled transform and are not given Init here. They are
            // positioned and started in the random-stop loop.
            GameObject _fish1 = Instantiate(fish1) as GameObject;
            _fish1.name = fish1name + "+" + (index++);
            _fish1.transform.SetParent(fishP1.transform);
            randomScale = UnityEngine.Random.Range(101f, 1001f) % 0.2f + 1;
            randomScale = ((int)(randomScale * 10)) / 10f;
            _fish1.transform.localScale = fish1.transform.localScale * randomScale;
            if (fp == null) {
                fp = _fish1.AddComponent<FishPlay>();
            }
            fishList.Add(_fish1);
            yield return wf;
        }
        #endregion

        #region 第二组鱼游动

        // If the two counts match, the second one drops by 1, so the counts always differ; for
        // example 2 and 2 become 2 and 1. NextCheck's more/less split depends on this.
        int _fishNumber2 = UnityEngine.Random.Range(101, 1001) % 5 + 2;
        if (_fishNumber2 == _fishNumber) {
            _fishNumber2 -= 1;
        }
        GameObject fish2 = ResManager.GetPrefab("happyfish_prefab", fish2name);
        // Modulo 0.3 lets this scale truncate to 1.0, 1.1 or 1.2.
        randomScale = UnityEngine.Random.Range(101f, 1001f) % 0.3f + 1;
        randomScale = ((int)(randomScale * 10)) / 10f;
        // The second group's lead fish swims 80 units below the first, at y 130.
        initY -= 80;
        leftInitPos = new Vector3(-730, initY, 0);
        UguiMaker.InitGameObj(fish2, fishP2.transform, fish2name + "+" +(index++), leftInitPos, fish2.transform.localScale * randomScale);
        fp = fish2.GetComponent<FishPlay>();
        if (fp == null) {
            fp = fish2.AddComponent<FishPlay>();
        }
        fp.Init(dir);
        yield return wf;
        for (int i = 1; i < _fishNumber2; i++) {
            GameObject _fish2 = Instantiate(fish2) as GameObject;
            _fish2.name = fish2name + "+" + (index++);
            _fish2.transform.SetParent(fishP2.transform);
            randomScale = UnityEngine.Random.Range(101f, 1001f) % 0.2f + 1;
            randomScale = ((int)(randomScale * 10)) / 10f;
            _fish2.transform.localScale = fish2.transform.localScale * randomScale;
            fp = _fish2.GetComponent<FishPlay>();
            if (fp == null) {
                fp = _fish2.AddComponent<FishPlay>();
            }
            fishList.Add(_fish2);
            yield return wf;
        }
        #endregion
        

        #region 随机停止
        // Clone rows start at y 80 and each is 50 lower than the one before. Five clones land at
        // 80, 30, -20, -70 and -120.
        initY -= 50f;
        WaitForSeconds wfs = new WaitForSeconds(1f);
        yield return wf;
        // Clones of both kinds are drawn in random order without repeats. Each gets its own row
        // and the opposite direction of the previous one, and the loop stops once the list is
        // empty.
        int _inde = UnityEngine.Random.Range(101, 1001) % fishList.Count;
        for (int i = fishList.Count; i > 0; i--) {
             GameObject fish = fishList[_inde];
             randomScale = UnityEngine.Random.Range(101f, 1001f) % 0.2f + 1;
             randomScale = ((int)(randomScale * 10)) / 10f;
             leftInitPos = new Vector3(-730, initY, 0);
             initY -= 50f;
             // This multiplies the clone's existing scale again, so clones can end up to about 1.1
             // × 1.1 larger than the lead fish.
             fish.transform.localScale = fish.transform.localScale * randomScale;
             fish.transform.localPosition = leftInitPos;
             fp = fish.GetComponent<FishPlay>();
             fp.Init(dir);
             dir = !dir;
             fishList.RemoveAt(_inde);
             yield return wf;
             if (fishList.Count == 0) { break; }
             _inde = UnityEngine.Random.Range(101, 1001) % fishList.Count;
         }
        #endregion

        //显示方框
        int boxNumber = 2;
        // The names go in group order, so frame 0 matches fish group 0 and frame 1 matches group
        // 1.
        string[] fishNames = new string[] { fish1name, fish2name };
        StartCoroutine(CreateSelectFrames(fishNames,  boxNumber));
    }
    /// <summary>
    /// Builds a dark side panel holding one box frame per fish kind. _boxNumber must not exceed
    /// _fishNames.Length.
    /// </summary>
    IEnumerator CreateSelectFrames(string[] _fishNames , int _boxNumber = 2) {
        GameObject boxFrameParent = UguiMaker.newGameObject("boxFrameParent", transform);
        boxFrameParent = UguiMaker.InitGameObj(boxFrameParent, transform, "boxFrameParent", new Vector3(400, 0));
        Image boximg = boxFrameParent.GetComponent<Image>();
        if (boximg == null) {
            boximg = boxFrameParent.AddComponent<Image>();
            boximg.raycastTarget = false;
            boximg.color = new Color32(0, 0, 0, 124);
        }
        RectTransform rt = boxFrameParent.GetComponent<RectTransform>();
        // This overrides the x of 400 set just above; the panel ends at x 440, sized 380 by 800.
        rt.anchoredPosition = new Vector2(440, 0);
        rt.sizeDelta = new Vector2(380, 800);
        Vector3 initPos = new Vector3(0, -600, 0);
        Vector3 targetInitPos = new Vector3(0,240,0);//初始准备出现的位置
        float deltaY = -180;
        WaitForSeconds wf = new WaitForSeconds(0.5f);
        for (int i = 0; i < _boxNumber; i++) {
            Image img = UguiMaker.newImage(_fishNames[i], boxFrameParent.transform, "happyfish_sprite", "box_frame", result: false, resouceType: LoadResourcesEnum.Ab);
            img.SetNativeSize();
            GameObject go = UguiMaker.InitGameObj(img.gameObject, boxFrameParent.transform, _fishNames[i], initPos);
            BoxFrame bf = go.GetComponent<BoxFrame>();
            if (bf == null) {
                bf = go.AddComponent<BoxFrame>();
                // Frames rise from y -600 to targets 240 - 180·i, so two frames settle at y 240
                // and 60. The entry animation only starts when BoxFrame was newly added.
                bf.StartCoroutine(bf.OnEnter(targetInitPos + new Vector3(0, deltaY * i, 0),_fishNames[i]));
            }
            //修改盒子的大小来包含文字
            img.rectTransform.sizeDelta = new Vector2(355, 158);
            soundMgr.PlayShort("happyfish_sound", "boxFrameEnter", 0.3f);
            yield return wf;
        }
        yield return new WaitForSeconds(2f);
        // The book button appears in parallel, about one second later, while this method keeps
        // building the check button.
        StartCoroutine(BookBtnInit());
        //添加一个按钮
        Image checkBtn = UguiMaker.newImage("checkbtn", BG.transform, "happyfish_sprite", "ok_btn_up", result: true, resouceType: LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(checkBtn.gameObject, BG.transform, "checkbtn", new Vector3(-150,-330,0));
        // The hand is added while the button has no children yet; effectStar is only attached
        // further down.
        CreateHand(checkBtn.transform);
        // Pressing swaps to the pressed sprite and hides the hand hint for good.
        EventTriggerListener.Get(checkBtn.gameObject).onDown += delegate (GameObject _go) {//鼠标按下事件
            soundMgr.PlayShort("happyfish_sound", "buttonDown", 0.2f);
            //将按钮变小
            checkBtn.sprite = ResManager.GetSprite("happyfish_sprite", "ok_btn_down", LoadResourcesEnum.Ab);
            Transform _t = checkBtn.transform.Find("handEffect");
            if (_t != null) {
                _t.gameObject.SetActive(false);
            }
        };
        EventTriggerListener.Get(checkBtn.gameObject).onUp += delegate (GameObject _go) {//鼠标弹上
            soundMgr.PlayShort("happyfish_sound", "buttonUp", 0.2f);
            checkBtn.sprite = ResManager.GetSprite("happyfish_sprite", "ok_btn_up", LoadResourcesEnum.Ab);
            // Every release starts a new check. After a correct answer, TCheck turns off
            // raycastTarget so no further presses register.
            StartCoroutine(TCheck());
        };
        //特效
        GameObject effectStar = ResManager.GetPrefab("happyfish_prefab", "effect_star", checkBtn.transform);
        effectStar = UguiMaker.InitGameObj(effectStar, checkBtn.transform, "effectStar", Vector3.zero);
        float p = 0;
        WaitForEndOfFrame _wf = new WaitForEndOfFrame();
        // Steps of 0.02 give about 51 frames. Because each step lerps the current scale toward one
        // with p rising to 1, the button settles at scale 1.
        for (float i = 0; i <= 1f; i+=0.02f) {
            p = Mathf.Sin(0.5f * Mathf.PI * i);
            checkBtn.transform.localScale = Vector3.Lerp(checkBtn.transform.localScale, Vector3.one, p);
            yield return _wf;
        }
        Transform bg = transform.Find("bg");
    }
    /// <summary>
    /// 书按钮
    /// </summary>
    IEnumerator BookBtnInit() {
        yield return new WaitForSeconds(1.0f);
        Image img = UguiMaker.newImage("btn_book", transform, "happyfish_sprite", "btn_book", result: true, resouceType: LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(img.gameObject, transform, "btn_book", new Vector3(-568f,275,0),Vector3.one);
        img.SetNativeSize();
        img.rectTransform.sizeDelta = new Vector2(90, 90);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float p = 0;
        // Steps of 0.08 give 13 frames of an ease-out from scale 0 to 1. The line after the loop
        // snaps it to exactly 1.
        for (float i = 0; i <= 1f; i += 0.08f) {
            p = Mathf.Sin(0.5f * Mathf.PI * i);
            img.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, p);
            yield return wf;
        }
        img.transform.localScale = Vector3.one;
        // Plain assignment replaces any handler already stored on the listener, unlike the += used
        // on the check button.
        EventTriggerListener.Get(img.gameObject).onDown = delegate (GameObject go) {
            img.color = new Color32(255, 146, 29, 255);
        };
        EventTriggerListener.Get(img.gameObject).onUp = delegate (GameObject go) {
            soundMgr.PlayShort("happyfish_sound", "bookBtn", 0.2f);
            img.color = new Color32(255, 255, 255, 255);
            // Opening again only reactivates the panel if it was already built and then hidden;
            // otherwise the hand hint is hidden and the panel is built below if none exists yet.
            if (BG_learnModel != null&&!BG_learnModel.gameObject.activeSelf) {
                BG_learnModel.gameObject.SetActive(true);
                img.color = new Color32(255, 255, 255, 250);
                KnowledgeLearnModel klm = BG_learnModel.GetComponent<KnowledgeLearnModel>();
                if (klm == null)
                {
                    klm = BG_learnModel.gameObject.AddComponent<KnowledgeLearnModel>();
                   
                }
                // Reopening restarts the panel's entry animation from the existing
                // KnowledgeLearnModel.
                klm.StartCoroutine(klm.OnEnter(0f));
                return;
            }
            else
            {
                Transform _btn = transform.Find("bg").Find("checkbtn");
                if (_btn != null)
                {
                    Transform _t = _btn.Find("handEffect");
                    if (_t != null)
                    {
                        _t.gameObject.SetActive(false);
                    }
                }
            }   
            // Reached when the panel is already showing, or on the first press; only the first
            // press continues past here.
            if (BG_learnModel != null) {
                return;
            }
            //未创建先创建一个弹出来的上层
            BG_learnModel = UguiMaker.newImage("BG_learnModel", img.transform, "happyfish_sprite", "bg_blue", result: false, resouceType: LoadResourcesEnum.Ab);
            BG_learnModel.SetNativeSize();
            BG_learnModel.rectTransform.sizeDelta = new Vector2(1734f, 960);//缩放到宽屏大小;
            UguiMaker.InitGameObj(BG_learnModel.gameObject, img.transform, "BG_learnModel", new Vector3(568, -275, 0));

            //加载预制背景
            GameObject _prefab = ResManager.GetPrefab("happyfish_prefab", "water");
            // The water animation sits just below the bottom edge, at -gHeight/2 - 10, with a
            // faint alpha of 81. Its collider is centred 330 above its pivot and sized 1280 by
            // 800.
            UguiMaker.InitGameObj(_prefab, BG_learnModel.transform, "bg_hw", new Vector3(0,  Common.gHeight * -0.5f-10,0),new Vector3(1.2f,1.3f,1f));
            SkeletonGraphic sg = _prefab.GetComponent<SkeletonGraphic>();
            _prefab.gameObject.layer = 11;
            sg.color = new Color32(255, 255, 255, 81);
            BoxCollider bx = _prefab.GetComponent<BoxCollider>();
            if (bx == null) {
                bx = _prefab.AddComponent<BoxCollider>();
            }
            bx.center = new Vector3(0,330,0);
            bx.size = new Vector3(1280f,800f,0);
            SkeletonGraphic _sg = _prefab.GetComponent<SkeletonGraphic>();
            // Loops the "animation" clip on track 3.
            _sg.AnimationState.SetAnimation(3, "animation", true);

            KnowledgeLearnModel _klm = BG_learnModel.GetComponent<KnowledgeLearnModel>();
            if (_klm == null)
            {
                _klm = BG_learnModel.gameObject.AddComponent<KnowledgeLearnModel>();
                _klm.StartCoroutine(_klm.OnEnter(0.0f));
            }
           
        };
    }
    /// <summary>
    /// Sends the frames off one by one, last child first, half a second apart, then hides their
    /// parent. boxFrameParent must exist, or boxP is null.
    /// </summary>
    public IEnumerator BoxFramesLeaveOff() {
        yield return new WaitForSeconds(1f);
        WaitForSeconds wf = new WaitForSeconds(0.5f);
        Transform boxP = transform.Find("boxFrameParent");
        for (int i = boxP.childCount - 1; i >= 0; i--) {
            Transform boxT = boxP.GetChild(i);
            BoxFrame bf = boxT.GetComponent<BoxFrame>();
            if (bf != null) {
                bf.StartCoroutine(bf.OnLeaveOff());
                soundMgr.PlayShort("happyfish_sound", "boxFrameEnter", 0.3f);
            }
            yield return wf;
        }
       boxP.gameObject.SetActive(false);
    }
    #region 初始化气泡
    //气泡弹出来
    IEnumerator BubblePopUpInit() {
        yield return new WaitForSeconds(0.1f);
        Vector3[] bubblePos = {new Vector3(-629,-115),new Vector3(-671,-206),new Vector3(-592,-214),new Vector3(-524,-308),
            new Vector3(254,-314),new Vector3(324,-323),new Vector3(377,-394),
            new Vector3(564,-403),new Vector3(631,-345),new Vector3(697,-357),
            new Vector3(-711,-152)};
        GameObject go = UguiMaker.newGameObject("bubbles", BG.transform);
        UguiMaker.InitGameObj(go,go.transform, "bubbles", Vector3.zero);
        BubbleFly _bubbleFly = null;
        WaitForSeconds wf = new WaitForSeconds(0.1f);
        for (int i = 0; i < bubblePos.Length; i++) {
            Image img = UguiMaker.newImage("bubble" + i, go.transform, "happyfish_sprite", "bubble_grey", result: false, resouceType: LoadResourcesEnum.Ab);
            GameObject _go = UguiMaker.InitGameObj(img.gameObject, go.transform, "bubble" + i, bubblePos[i]);
            _bubbleFly = _go.GetComponent<BubbleFly>();
            if (_bubbleFly == null) {
                int index = UnityEngine.Random.Range(101, 1001) % 4 + 1;
                _bubbleFly = _go.AddComponent<BubbleFly>();
                _bubbleFly.StartCoroutine(_bubbleFly.CreateBubble(index));
            }
            yield return wf;
        }
    }
    #endregion
    
    #region 判断选择是否正确
    /// <summary>
    /// Reads the two frames by child index 0 and 1 and uses their names to find the matching fish
    /// groups. The group's child count is the right answer. Both frames and both groups must exist.
    /// </summary>
    IEnumerator TCheck() {
        yield return new WaitForSeconds(0.11f);
        Transform bxP = transform.Find("boxFrameParent");
        Transform fishP = transform.Find("fishParent");
        string fishName1 = bxP.GetChild(0).name;
        string fishName2 = bxP.GetChild(1).name;
        int F1 = fishP.Find(fishName1).childCount;
        int F2 = fishP.Find(fishName2).childCount;
        int b1 = bxP.GetChild(0).GetComponent<BoxFrame>().selectNumber;
        int b2 = bxP.GetChild(1).GetComponent<BoxFrame>().selectNumber;
            // Each wrong frame shakes its own fish group, so two wrong answers shake both groups.
            if (b1 != F1) {
                StartCoroutine(FishShake(fishP));
            }
            if (b2 != F2) {
                StartCoroutine(FishShake(fishP, 1));
            }
        if (b1 == F1 && b2 == F2) {
            Transform checkbtn = transform.Find("bg").Find("checkbtn");
            if (checkbtn != null) {
                checkbtn.GetComponent<Image>().raycastTarget = false;
                // Plays the star effect attached under the check button. The sound only plays if
                // the effect was idle.
                ParticleSystem ps = checkbtn.Find("effectStar").GetComponent<ParticleSystem>();
                if (ps != null) {
                    if (!ps.isPlaying) {
                        ps.Play();
                        soundMgr.PlayShort("happyfish_sound", "stareffect", 0.1f);
                    }
                }
                //生成特效,按钮收缩
                WaitForSeconds wf = new WaitForSeconds(0.01f);
                for (float i = 0; i <= 1f; i += 0.08f) {
                    float p = Mathf.Sin(0.5f * Mathf.PI * i);
                        checkbtn.localScale = Vector3.Lerp(checkbtn.localScale, Vector3.zero, p);
                        yield return wf;
                }
                checkbtn.localScale = Vector3.zero;
                // The button first shrinks to zero over about 13 steps, then is destroyed one
                // second later. The correct answer is recorded only if the button was still found.
                Destroy(checkbtn.gameObject, 1f);
                //记录正确状态
                GlobalParam.AddQuesCorrect();
            }
            //关闭其他播放音乐
            StopTip();
            soundMgr.PlayShort("happyfish_sound", "game-tips2-1-5-3" + ApkInfo.GetTipsLastName(), 1f);


            string smore = string.Empty;
            string sless = string.Empty;
            // The counts always differ, so the else branch means group 2 has more. For example, F1
            // = 4 and F2 = 3 make fish kind 1 "more".
            if (F1 > F2) {
                smore = fishName1;
                sless = fishName2;
            } else {
                smore = fishName2;
                sless = fishName1;
            }
            StartCoroutine(NextCheck(smore, sless));
        } else {
            //播放错误音效
            AudioSource asd = GetComponent<AudioSource>();
            if (asd.isPlaying) {
                asd.Stop();
            }
            //播放小乐提问
            string[] sounds= { "game-tips2-1-5-2", "game-tips2-1-5-2-1" };
            // (101..1000) % 2 chooses one of the two question tips, and it only plays if PlayOnly
            // audio is not already running.
            int index = UnityEngine.Random.Range(101,1001)%2;
            if (!soundMgr.IsPlayingOnly()) {
                soundMgr.PlayOnly("happyfish_sound", sounds[index] + ApkInfo.GetTipsLastName(), 1f,false);
            }
        }
    }
    /// <summary>
    /// 鱼震动
    /// </summary>
    IEnumerator FishShake(Transform _p,int index = 0) {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Transform childP = _p.GetChild(index);
        Transform t = null;
        float p = 0;
        float yr = 0;
        for (float i = 0; i <= 1f; i += 0.02f) {
            p = Mathf.Sin(0.5f * Mathf.PI * i);
            for (int a = 0; a < childP.childCount; a++) {
                t = childP.GetChild(a);
                yr = t.localEulerAngles.y;
                t.transform.localEulerAngles = new Vector3(0, yr, 20 * Mathf.Sin(4 * Mathf.PI * p));
            }
            yield return wf;
        }
        //所有动作结束后记录答题状态
        GlobalParam.AddQuesError();
    }
    /// <summary>
    /// 下一步判断
    /// </summary>
    IEnumerator NextCheck(string _more,string _less) {
        yield return new WaitForSeconds(0.01f);
        Transform bxP = transform.Find("boxFrameParent");
        Image[] imgC = bxP.GetComponentsInChildren<Image>();
        for (int a = 0; a < imgC.Length; a++) {
            imgC[a].raycastTarget = false;
        }
        //为方框添加collider
        for (int i = 0; i < bxP.childCount; i++) {
            Transform t = bxP.GetChild(i);
            BoxCollider bc = t.GetComponent<BoxCollider>();
            if (bc == null) {
                bc = t.gameObject.AddComponent<BoxCollider>();
            }
            bc.center = Vector3.zero;
            bc.size = t.GetComponent<RectTransform>().sizeDelta;
        }
        yield return new WaitForSeconds(4f);
        StopTip();
        soundMgr.PlayTip("happyfish_sound", "game-tips2-1-5-4" + ApkInfo.GetTipsLastName(),1f);
        FishPlay.flag = 0;
        FishPlay.fishName = _more;
        FishPlay.fishLess = _less;

    }
    /// <summary>
    /// 禁止按钮
    /// </summary>
    public IEnumerator ProhibbitButton() {
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(BoxFramesLeaveOff());
        Transform fishP = transform.Find("fishParent");
        BoxCollider[] fbcs = fishP.GetComponentsInChildren<BoxCollider>();
        for (int i = 0; i < fbcs.Length; i++)
        {
            fbcs[i].enabled = false;
        }
        Transform btn_book = transform.Find("btn_book");
        btn_book.GetComponent<Image>().raycastTarget = false;
        yield return new WaitForSeconds(3f);
        HappyFishCtrl.gInstanse.CallBackFinish1();
    }

    #endregion


    /// <summary>
    /// Stops every playing AudioSource on this object except one whose clip is named "stareffect".
    /// </summary>
    private void StopTip() {
        AudioSource[] aus = transform.GetComponents<AudioSource>();
        for (int i = 0; i < aus.Length; i++) {
            if (aus[i].isPlaying) {
                if (aus[i].clip != null && aus[i].clip.name == "stareffect") continue;
                aus[i].Stop();
            }
        }
    }
    #endregion

    /// <summary>
    /// 创建一个手（判断是否只有一只）
    /// </summary>
    void CreateHand(Transform btnLeft) {
        if (HappyFishCtrl.gInstanse.isFirst) {
            if (btnLeft.childCount > 2) {
                return;
            }
            GameObject _handGo = UguiMaker.newGameObject("handEffect",btnLeft);
            _handGo = UguiMaker.InitGameObj(_handGo, btnLeft, "handEffect", Vector3.zero, Vector3.one*1.2f);
            _handGo.transform.rotation = Quaternion.Euler(0,0,80);
            MHand mh = _handGo.GetComponent<MHand>();
            if (mh == null) {
                mh = _handGo.AddComponent<MHand>();
            }
        }
    }

    /// <summary>
    /// Null until the first book press builds the panel. After that, its active state decides
    /// whether a press reopens it or does nothing.
    /// </summary>
    private Image BG_learnModel { get; set; }
}

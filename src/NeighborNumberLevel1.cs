/*
 * Runs a two-round counting game. Round one lays out two rows whose sizes differ by one, and the
 * player moves an animal aside so the rows match. Round two lays out equal rows, and the player
 * makes a move that makes them differ. Init picks the round from isFirst and starts TInit or
 * SInit, which build the rows, the side holders, a pressable button and (in round one) a pointing
 * hand, then set canClick. Update then passes every frame to ToEqual or ToNoEqual, which raycast
 * on press, walk the last animal of a row to or from its side holder on release, and judge the row
 * sizes when the button is released. A correct round one runs CheckRight, Finish, CarInFinish,
 * AnimalSitInCar and CarOut, which clears the children and starts round two; a correct round two
 * runs SCheckRight, AnimalFlyOff, LeaveFinish and SFinish, which reports to
 * NeighborNumberCtrl.gInstanse.CallBackFinish1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// All of the game's objects are created as children of this component's transform, which the
/// GetComponentsInChildren scans and the clearing loop in CarOut rely on.
/// </summary>
public class NeighborNumberLevel1 : MonoBehaviour
{
    /// <summary>
    /// Parent of the top row at y = 0; its children sit left to right from x = -480 in steps of
    /// 150, and its child count is what the button compares against downPar.
    /// </summary>
    private Transform upPar { get; set; }
    /// <summary>
    /// Right-hand holder for top-row animals taken out of the row; they stack leftward from x = 380
    /// in steps of 140. In round two it starts out holding the top special animal.
    /// </summary>
    private Transform upRPar { get; set; }
    /// <summary>
    /// Parent of the bottom row at y = -260, laid out like upPar.
    /// </summary>
    private Transform downPar { get; set; }
    /// <summary>
    /// Right-hand holder for the bottom row, used like upRPar but at y = -260.
    /// </summary>
    private Transform downRPar { get; set; }
    /// <summary>
    /// Pressed and released button sprites, swapped in on mouse press and release; both are loaded
    /// near the end of TInit and SInit, before canClick is set.
    /// </summary>
    private Sprite spDown { get; set; }
    private Sprite spUp { get; set; }
    /// <summary>
    /// Pointing hint, created only in round one at scale zero and shown after one second unless a
    /// press has already hit something.
    /// </summary>
    private Transform hand { get; set; }
    /// <summary>
    /// Transform grabbed on mouse press; while it is set, further presses select nothing, and every
    /// release clears it.
    /// </summary>
    private Transform mSelect { get; set; }
    private Image button { get; set; }
    /// <summary>
    /// Created by Finish; CarInFinish and AnimalSitInCar read its NNCar, so both need Finish to
    /// have run first.
    /// </summary>
    private GameObject car { get; set; }
    /// <summary>
    /// Pool of names built once from IDs 1 to 14 with 6 skipped, giving 13 names. The top row reads
    /// names from the front and the bottom row from index upIndex on.
    /// </summary>
    private List<string> animals = null;
    /// <summary>
    /// True for round one. CarOut clears it, after which Init and Update switch to the round-two
    /// methods.
    /// </summary>
    private bool isFirst = true;

    /// <summary>
    /// Gates Update. It is set only at the end of TInit or SInit and cleared on a correct answer,
    /// so no input is read while an ending plays.
    /// </summary>
    private bool canClick;
    /// <summary>
    /// Set when a press hit the button; a release judges the rows only if this is set.
    /// </summary>
    private bool isDown;
    /// <summary>
    /// Records the first press that hit something, so the hint adjustment runs once and the delayed
    /// hand in TInit stays hidden.
    /// </summary>
    private bool clicked;
    /// <summary>
    /// Number of ordinary animals in the top row, used as the offset into animals for the bottom
    /// row.
    /// </summary>
    private int upIndex;
    private int downIndex;
    private int _aniIndex;
    private Color32 c1 = new Color32(255, 255, 0, 255);
    private Color32 c0 = new Color32(255, 255, 255, 255);
    /// <summary>
    /// Public entry that starts the coroutine for the current round. CarOut calls it again after
    /// round one, so the object must be active when it runs for StartCoroutine to work.
    /// </summary>
    public void Init()
    {
        if (isFirst) 
        {
            StartCoroutine(TInit());
        }
        else 
        {
            StartCoroutine(SInit());
        }
    }
    /// <summary>
    /// Builds round one step by step, yielding between animals so they appear one at a time. Input
    /// is enabled only after the button, sprites and hand exist.
    /// </summary>
    private IEnumerator TInit()
    {        
        yield return new WaitForSeconds(0.1f);
        //初始化小动物列表
        if (null == animals)
        {
            string _animalName = string.Empty;
            animals = new List<string>();

            // IDs 1 to 14 with 6 skipped yield 13 names.
            for (int i = 1; i < 15; i++)
            {
                if (i == 6)
                    continue;
                _animalName = MDefine.GetAnimalNameByID_EN(i);
                animals.Add(_animalName);
            }
        }

        // The list returned by Common.BreakRank replaces the pool. The same call on aNumList below
        // decides the order of the two counts.
        animals = Common.BreakRank(animals);

        //初始化动物数量
        int _animalNum = Random.Range(101, 1001) % 2 + 2;
        // The integer Random.Range gives 101 to 1000, so % 2 + 2 gives 2 or 3. The loop stores
        // that value and one less, for example 3 gives 3 and 2, so the rows always differ by
        // exactly one. aNumList[0] goes to the top row and aNumList[1] to the bottom, in whatever
        // order BreakRank returns them.
        List<int> aNumList = new List<int>();

        //随机数量
        for (int i = 0; i < 2; i++)
        {
            aNumList.Add(_animalNum);
            _animalNum--;
        }
        aNumList = Common.BreakRank(aNumList);

        //生成动物
        Vector3 initPos = new Vector3(-480, 0, 0);
        //生成父物体                
        upPar = UguiMaker.newGameObject("upPar", transform).transform;
        UguiMaker.InitGameObj(upPar.gameObject, transform, "upPar", Vector3.zero, Vector3.one);
        GameObject _animal = null;

        _animalNum = aNumList[0];
        // One half-second wait object, reused between each animal's appearance.
        WaitForSeconds wfs = new WaitForSeconds(0.5f);
        upIndex = _animalNum;
        NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
        NNAnimal aan = null;
        for (int i = 0; i < _animalNum; i++)
        {
            _animal = ResManager.GetPrefab("aa_animal_person_prefab", animals[i]);
            // Ordinary animals are placed at their final slot at scale zero; x advances by 150 per
            // animal.
            UguiMaker.InitGameObj(_animal, upPar, animals[i], initPos, Vector3.zero);
            initPos.x += 150;
            aan = _animal.AddComponent<NNAnimal>();
            aan.Init(false);
            animals.RemoveAt(i);            
            yield return wfs;
        }
        // Four special animals; the top row takes w_animal[0], and after RemoveAt(0) the bottom
        // row takes the next entry, so the two rows get different entries of the list.
        List<string> w_animal = new List<string> { "bee", "bird", "dog", "horse" };
        w_animal = Common.BreakRank(w_animal);
        _animal = ResManager.GetPrefab("neighbornumber_prefab", w_animal[0]);
        UguiMaker.InitGameObj(_animal, upPar, w_animal[0], initPos, Vector3.zero);
        // InitBox adds the collider the raycasts need; only these special animals get one in this
        // method.
        InitBox(_animal);
        initPos.x += 150;
        aan = _animal.AddComponent<NNAnimal>();
        aan.dir = 1;
        aan.Init(false);
        w_animal.RemoveAt(0);       
        // Layer 10 is the layer the raycast mask 1024 (1 << 10) in ToEqual and ToNoEqual picks up,
        // which is what makes this animal movable.
        _animal.layer = 10;
        yield return wfs;
        // In round one the side holders start empty; animals reach them only by being clicked.
        upRPar = UguiMaker.newGameObject("upR", transform).transform;
        UguiMaker.InitGameObj(upRPar.gameObject, transform, "upR", Vector3.zero, Vector3.one);
        yield return wfs;
        downPar = UguiMaker.newGameObject("downPar", transform).transform;
        UguiMaker.InitGameObj(downPar.gameObject, transform, "downPar", Vector3.zero, Vector3.one);
        // The bottom row starts 260 units below the top row, again at x = -480.
        initPos = new Vector3(-480, -260, 0);

        _animalNum = aNumList[1];
        downIndex = _animalNum;
        
        for (int i = 0; i < _animalNum; i++)
        {
            // Offsetting by upIndex takes names after the ones the top row read, e.g. with 3 top
            // animals the bottom row starts at index 3.
            _animal = ResManager.GetPrefab("aa_animal_person_prefab", animals[upIndex + i]);
            UguiMaker.InitGameObj(_animal, downPar, animals[upIndex + i], initPos, Vector3.zero);
            initPos.x += 150;
            aan = _animal.AddComponent<NNAnimal>();
            aan.Init(false);
            yield return wfs;
        }
        yield return wfs;
        
        _animal = ResManager.GetPrefab("neighbornumber_prefab", w_animal[0]);
        UguiMaker.InitGameObj(_animal, downPar, w_animal[0], initPos, Vector3.zero);
        // The horse is placed 20 units lower than the row's y of -260; only the bottom row's horse
        // gets this, and only in round one.
        if (w_animal[0] == "horse")
        {
            Vector3 _pos = initPos;
            _pos.y = -280;
            _animal.transform.localPosition = _pos;
        }
        InitBox(_animal);
        initPos.x += 150;
        aan = _animal.AddComponent<NNAnimal>();
        aan.Init(false);
        w_animal.RemoveAt(0);        
        _animal.gameObject.layer = 10;        
        downRPar = UguiMaker.newGameObject("downR", transform).transform;
        UguiMaker.InitGameObj(downRPar.gameObject, transform, "downR", Vector3.zero, Vector3.one);

        yield return new WaitForSeconds(2f);

        yield return new WaitForSeconds(0.1f);
        NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
        // Button at (560, -600); its collider and layer are set up below so the raycast can find
        // it.
        button = UguiMaker.newImage("button", transform, "neighbornumber_sprite", "button_up", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(button.gameObject, transform, "button", new Vector3(560, -600, 0), Vector3.one);        
        button.rectTransform.pivot = new Vector2(0.5f, 0);
        BoxCollider bc = button.gameObject.AddComponent<BoxCollider>();
        // With the pivot moved to bottom centre, the collider centre is raised by half the height
        // so the box covers the image instead of straddling its base.
        bc.center = new Vector3(0, button.rectTransform.sizeDelta.y / 2, 0);
        bc.size = button.rectTransform.sizeDelta;
        // Layer 11 matches the raycast mask 2048 (1 << 11) used for the button.
        button.gameObject.layer = 11;
        NNBtn nnb = button.gameObject.AddComponent<NNBtn>();
        nnb.Init(new Vector3(560, -280, 0));        
        spDown = ResManager.GetSprite("neighbornumber_sprite", "button_down", LoadResourcesEnum.Ab);
        spUp = ResManager.GetSprite("neighbornumber_sprite", "button_up", LoadResourcesEnum.Ab);
        NeighborNumberCtrl.gInstanse.mSound.PlayTipDefaultAb("tip去掉一个变得一样多" + ApkInfo.GetTipsLastName(), 1f, true);
        // The pool is passed through BreakRank again; round two keeps this list because animals is
        // no longer null there.
        animals = Common.BreakRank(animals);
        canClick = true;

        //手指暗示
        Vector3 hpos = new Vector3(430, 40, 0);
        // The hint goes 30 right and 50 above the last child of the row with more children, which
        // in round one is that row's special animal. For example, a top row of 3 ordinary animals
        // puts its special animal at x = -30, so the hand goes to (0, 50). A tie would pick the
        // bottom row.
        if (upPar.childCount > downPar.childCount)
        {
            hpos = upPar.GetChild(upPar.childCount - 1).localPosition + new Vector3(30, 50, 0);
        }
        else 
        {
            hpos = downPar.GetChild(downPar.childCount - 1).localPosition + new Vector3(30, 50, 0);
        }
        hand = UguiMaker.newGameObject("hand", transform).transform;
        // Created at scale zero, so it stays invisible until the check below.
        UguiMaker.InitGameObj(hand.gameObject, transform, "hand", hpos, Vector3.zero);
        NNHand nnha = hand.gameObject.AddComponent<NNHand>();
        nnha.Init();

        yield return new WaitForSeconds(1f);
        // Shown and played only if no press has hit anything during the preceding second.
        if (!clicked)
        {
            hand.transform.localScale = Vector3.one;
            nnha.CtrlPlay();
        }
    }

    /// <summary>
    /// Builds round two. Both rows get the same count, and each side holder gets a special animal
    /// that walks in from the right, so the rows start equal and the player must move one in.
    /// </summary>
    private IEnumerator SInit()
    {
        yield return new WaitForSeconds(0.1f);

        //初始化小动物列表
        if (null == animals)
        {
            string _animalName = string.Empty;
            animals = new List<string>();

            for (int i = 1; i < 15; i++)
            {
                if (i == 6)
                    continue;
                _animalName = MDefine.GetAnimalNameByID_EN(i);
                animals.Add(_animalName);
            }
        }

        animals = Common.BreakRank(animals);

        // Shorter 0.3 second step than round one.
        WaitForSeconds wfs = new WaitForSeconds(0.3f);
        //初始化动物数量
        int _animalNum = Random.Range(101, 1001) % 3 + 2;
        // The count is 2, 3 or 4 (value % 3 + 2), and both entries get the same value, so the rows
        // start equal whatever BreakRank returns.
        List<int> aNumList = new List<int>();

        //随机数量
        for (int i = 0; i < 2; i++)
        {
            aNumList.Add(_animalNum);
        }
        aNumList = Common.BreakRank(aNumList);

        //生成动物
        Vector3 initPos = new Vector3(-480, 0, 0);
        //生成父物体                
        upPar = UguiMaker.newGameObject("upPar", transform).transform;
        UguiMaker.InitGameObj(upPar.gameObject, transform, "upPar", Vector3.zero, Vector3.one);
        GameObject _animal = null;

        _animalNum = aNumList[0];
        NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");

        NNAnimal aan = null;
        upIndex = _animalNum;
        for (int i = 0; i < _animalNum; i++)
        {
            // Each top animal starts 500 units above its slot at full scale and is handed the slot
            // through SInit; slots still step 150 apart.
            Vector3 _temp = initPos;
            _temp.y += 500;
            _animal = ResManager.GetPrefab("aa_animal_person_prefab", animals[i]);
            UguiMaker.InitGameObj(_animal, upPar, animals[i], _temp, Vector3.one);
            aan = _animal.AddComponent<NNAnimal>();
            aan.SInit(initPos);
            initPos.x += 150;
            yield return wfs;
        }

        List<string> w_animal = new List<string> { "bee", "bird", "dog", "horse" };
        w_animal = Common.BreakRank(w_animal);
        upRPar = UguiMaker.newGameObject("upR", transform).transform;
        UguiMaker.InitGameObj(upRPar.gameObject, transform, "upR", Vector3.zero, Vector3.one);
        _animal = ResManager.GetPrefab("neighbornumber_prefab", w_animal[0]);
        // The special animal starts half the screen width plus 150 right of centre, and SInit is
        // given x = 380, the first slot of the side holder.
        UguiMaker.InitGameObj(_animal, upRPar, w_animal[0], new Vector3(Common.gWidth * 0.5f + 150, 0, 0), Vector3.one);
        InitBox(_animal);
        aan = _animal.AddComponent<NNAnimal>();
        aan.SInit(new Vector3(380, 0, 0));
        w_animal.RemoveAt(0);        
        _animal.layer = 10;
        yield return wfs;
        downPar = UguiMaker.newGameObject("downPar", transform).transform;
        UguiMaker.InitGameObj(downPar.gameObject, transform, "downPar", Vector3.zero, Vector3.one);
        initPos = new Vector3(-480, -260, 0);

        _animalNum = aNumList[1];
        downIndex = _animalNum;
        
        for (int i = 0; i < _animalNum; i++)
        {
            // Bottom animals start 500 units below their slots.
            Vector3 _temp = initPos;
            _temp.y -= 500;
            _animal = ResManager.GetPrefab("aa_animal_person_prefab", animals[upIndex + i]);
            UguiMaker.InitGameObj(_animal, downPar, animals[upIndex + i], _temp, Vector3.one);
            aan = _animal.AddComponent<NNAnimal>();
            aan.SInit(initPos);
            initPos.x += 150;
            yield return wfs;
        }
        // The bottom special animal goes straight into downRPar, mirroring the top one at y =
        // -260.
        downRPar = UguiMaker.newGameObject("downR", transform).transform;
        UguiMaker.InitGameObj(downRPar.gameObject, transform, "downR", Vector3.zero, Vector3.one);
        _animal = ResManager.GetPrefab("neighbornumber_prefab", w_animal[0]);
        UguiMaker.InitGameObj(_animal, downRPar, w_animal[0], new Vector3(Common.gWidth * 0.5f + 150, -260, 0), Vector3.one);
        InitBox(_animal);
        aan = _animal.AddComponent<NNAnimal>();
        aan.SInit(new Vector3(380, -260, 0));
        w_animal.RemoveAt(0);        
        _animal.gameObject.layer = 10;       
   

        yield return new WaitForSeconds(2f);

        yield return wfs;
        NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
        yield return new WaitForSeconds(0.5f);
        NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
        // Same button setup as round one.
        button = UguiMaker.newImage("button", transform, "neighbornumber_sprite", "button_up", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(button.gameObject, transform, "button", new Vector3(560, -600, 0), Vector3.one);        
        button.rectTransform.pivot = new Vector2(0.5f, 0);
        BoxCollider bc = button.gameObject.AddComponent<BoxCollider>();
        bc.center = new Vector3(0, button.rectTransform.sizeDelta.y / 2, 0);
        bc.size = button.rectTransform.sizeDelta;
        button.gameObject.layer = 11;
        NNBtn nnb = button.gameObject.AddComponent<NNBtn>();
        nnb.Init(new Vector3(560, -280, 0));
        spDown = ResManager.GetSprite("neighbornumber_sprite", "button_down", LoadResourcesEnum.Ab);
        spUp = ResManager.GetSprite("neighbornumber_sprite", "button_up", LoadResourcesEnum.Ab);
        NeighborNumberCtrl.gInstanse.mSound.PlayTipDefaultAb("tip添加一个变得不一样多" + ApkInfo.GetTipsLastName(), 1f, true);
        // The pool is passed through BreakRank again after use.
        animals = Common.BreakRank(animals);
        canClick = true;
    }
    /// <summary>
    /// Adds a box collider sized for one of the four special animal names, with zero depth. Any
    /// other name gets no collider, so the raycasts cannot hit it.
    /// </summary>
    private void InitBox(GameObject _ani)
    {
        BoxCollider bc = null;
        switch (_ani.name)
        {
            case "bee":
                bc = _ani.AddComponent<BoxCollider>();
                bc.center = new Vector3(0, 80, 0);
                bc.size = new Vector3(118, 125, 0);
                break;
            case "dog":
                bc = _ani.AddComponent<BoxCollider>();
                bc.center = new Vector3(-8, 80, 0);
                bc.size = new Vector3(120, 150, 0);
                break;
            case "bird":
                bc = _ani.AddComponent<BoxCollider>();
                bc.center = new Vector3(0, 60, 0);
                bc.size = new Vector3(100, 100, 0);
                break;
            case "horse":
                bc = _ani.AddComponent<BoxCollider>();
                bc.center = new Vector3(0, 85, 0);
                bc.size = new Vector3(110, 170, 0);
                break;
        }       
    }
    /// <summary>
    /// Nothing is read until canClick is set at the end of setup, and nothing after it is cleared
    /// by a correct answer.
    /// </summary>
    private void Update()
    {
        if (!canClick)
            return;
        if (isFirst)
        {
            ToEqual();
        }
        else 
        {
            ToNoEqual();
        }
    }
    /// <summary>
    /// Round-one input. A press picks one target and a release acts on it. Releasing over the
    /// button checks whether the two rows have equal child counts; releasing an animal moves it
    /// between its row and the matching side holder.
    /// </summary>
    private void ToEqual()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (mSelect == null)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                Transform tf = null;
                // Layer 10 (mask 1024) is tested before the button's layer 11 (mask 2048), so a
                // press over both takes the animal. 1000 is the ray length.
                if (Physics.Raycast(ray, out hit, 1000, 1024))
                {
                    tf = hit.transform;
                    NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonDown");
                }
                else if (Physics.Raycast(ray, out hit, 1000, 2048))
                {
                    //按下按钮
                    isDown = true;
                    // Pressed sprite; SetNativeSize resizes the image to it.
                    button.sprite = spDown;
                    button.SetNativeSize();
                    tf = hit.transform;
					// Moved last among its siblings and enlarged to 1.2 while held; the release
					// sets the scale back to one.
					tf.SetAsLastSibling();
					tf.localScale = Vector3.one * 1.2f;
                    NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonDown");
                }
                mSelect = tf;

                // The hint is adjusted only on the first hit. An animal moves the hand to (600,
                // -250), anything else hides it, and any later hit hides it.
                if (null != mSelect)
                { 
                    if (!clicked)
                    {
                        clicked = true;
                        if (mSelect.gameObject.layer == 10)
                        {
                            //暗示
                            if (!isDown && hand.gameObject.activeSelf)
                            {
                                hand.transform.localPosition = new Vector3(600, -250, 0);
                            }
                        }
                        else if (hand.gameObject.activeSelf) 
                        {
                            hand.gameObject.SetActive(false);
                        }
                    }
                    else if (hand.gameObject.activeSelf)
                    {
                        hand.gameObject.SetActive(false);
                    }
                }
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (mSelect != null)
            {
                //判断移动物体
                if (mSelect.gameObject.layer == 11)
                {
                    //回复按钮                    
                    if (isDown)
                    {
                        isDown = false;
                        button.sprite = spUp;
                        button.SetNativeSize();                        
                        // Animals are collected first so every one that is not walking reacts
                        // together.
                        NNAnimal[] aAni = transform.GetComponentsInChildren<NNAnimal>();                        
                        if (isFirst)
                        {

                            // Counts include each row's special animal. For example, top 3 + 1 = 4
                            // and bottom 2 + 1 = 3: moving the top special animal into upRPar
                            // leaves 3 and 3, which passes.
                            if (upPar.childCount == downPar.childCount)
                            {
                                
                                // Input stops here; CheckRight drives the rest of the round.
                                canClick = false;
                                
                                NNBtn _nnbtn = mSelect.GetComponent<NNBtn>();
                                _nnbtn.PlayEffect(Vector3.zero);
                                for (int i = 0; i < aAni.Length; i++)
                                {
                                    // Animals still walking are left out of the reaction.
                                    if (aAni[i].isWalking)
                                        continue;
                                    aAni[i].Play_Succeed();
                                }
                                NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("all_happy");
                                NeighborNumberCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-2-12-7" + ApkInfo.GetTipsLastName());
                                //流程
                                CheckRight();
                                GlobalParam.AddQuesCorrect();

                            }
                            else
                            {
                                // A wrong answer leaves canClick set, so the player can keep
                                // moving animals and press again.
                                for (int i = 0; i < aAni.Length; i++)
                                {
                                    if (aAni[i].isWalking)
                                        continue;
                                    aAni[i].Play_Defeated();                                    
                                }
                                NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("all_err");
                                NeighborNumberCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-2-12-6" + ApkInfo.GetTipsLastName());
                                GlobalParam.AddQuesError();
                            }
                        }
                    }
                }
                else if (mSelect.gameObject.layer == 10)
                {
                    //判断父物体 移动                    
                    Transform parTf = mSelect.parent;
                    NNAnimal _aani = mSelect.GetComponent<NNAnimal>();
                    // The branch depends on the current parent: names containing "up" are upPar
                    // ("upPar") and upRPar ("upR"); anything else is downPar or downRPar.
                    if (parTf.name.Contains("up"))
                    {
                        //上方动物
                        if (parTf == upPar)
                        {
                            //原父物体
                            int _index = mSelect.GetSiblingIndex();
                            //兄弟节点数量
                            int _siblingCount = upPar.childCount;
                            // Only the last child can move, so animals leave and return in stack
                            // order.
                            if (_index == _siblingCount - 1)
                            {
                                //移动动物
                                int _parCount = upRPar.childCount;
                                // The count is read before SetParent, so the moving animal is not
                                // counted: the first one goes to x = 380, the second to 240.
                                Vector3 _targetPos = new Vector3(380 - _parCount * 140, 0, 0);
                                _aani.transform.SetParent(upRPar);
                                Vector3 _eulerAngles = new Vector3(0, 180, 0);
                                // Walking right uses a 180 degree turn about Y, except the dog,
                                // which gets zero; walking back reverses both.
                                if (_aani.name == "dog")
                                {
                                    _eulerAngles = Vector3.zero;
                                }
                                _aani.CtrlWalk(_targetPos, _eulerAngles);
                            }
                        }
                        else
                        {
                            int _index = mSelect.GetSiblingIndex();
                            int _siblingCount = upRPar.childCount;
                            if (_index == _siblingCount - 1)
                            {
                                int _parCount = upPar.childCount;
                                // Back into the row at the next free slot; with 3 children left it
                                // lands at -480 + 450 = -30.
                                Vector3 _targetPos = new Vector3(-480 + _parCount * 150, 0, 0);
                                _aani.transform.SetParent(upPar);
                                Vector3 _eulerAngles = Vector3.zero;
                                if (_aani.name == "dog")
                                {
                                    _eulerAngles = new Vector3(0, 180, 0);
                                }
                                _aani.CtrlWalk(_targetPos, _eulerAngles);
                            }
                        }
                    }
                    else if (parTf == downPar)
                    {
                        // The bottom row follows the same rules at y = -260.
                        int _index = mSelect.GetSiblingIndex();
                        int _siblingCount = downPar.childCount;
                        if (_index == _siblingCount - 1)
                        {
                            int _parCount = downRPar.childCount;
                            Vector3 _targetPos = new Vector3(380 - _parCount * 140, -260, 0);
                            _aani.transform.SetParent(downRPar);
                            Vector3 _eulerAngles = new Vector3(0, 180, 0);
                            if (_aani.name == "dog")
                            {
                                _eulerAngles = Vector3.zero;
                            }
                            _aani.CtrlWalk(_targetPos, _eulerAngles);
                        }
                    }
                    else
                    {
                        // The remaining case is downRPar.
                        int _index = mSelect.GetSiblingIndex();
                        int _siblingCount = downRPar.childCount;
                        if (_index == _siblingCount - 1)
                        {
                            int _parCount = downPar.childCount;
                            Vector3 _targetPos = new Vector3(-480 + _parCount * 150, -260, 0);
                            _aani.transform.SetParent(downPar);
                            Vector3 _eulerAngles = Vector3.zero;
                            if (_aani.name == "dog")
                            {
                                _eulerAngles = new Vector3(0, 180, 0);
                            }
                            _aani.CtrlWalk(_targetPos, _eulerAngles);
                        }
                    }
                }
                // Sets the enlarged button, or the selected animal, back to unit scale.
                mSelect.localScale = Vector3.one;
            }
            // Cleared on every release, even when the press hit nothing, so the next press can
            // select again.
            mSelect = null;
        }
    }
    /// <summary>
    /// Round-two input. It works like ToEqual, except the button enlarges to 1.3, there is no hand
    /// hint, and a release passes when the row counts differ.
    /// </summary>
    private void ToNoEqual()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (mSelect == null)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                Transform tf = null;
                if (Physics.Raycast(ray, out hit, 1000, 1024))
                {
                    tf = hit.transform;
                    NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonDown");
                }
                else if (Physics.Raycast(ray, out hit, 1000, 2048))
                {
                    //按下按钮
                    isDown = true;
                    button.sprite = spDown;
                    button.SetNativeSize();
                    tf = hit.transform;
                    tf.SetAsLastSibling();
                    // The button enlarges to 1.3 here, against 1.2 in round one.
                    tf.localScale = Vector3.one * 1.3f;
                    NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonDown");
                }
                mSelect = tf;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (mSelect != null)
            {
                //判断移动物体
                if (mSelect.gameObject.layer == 11)
                {
                    //回复按钮                    
                    if (isDown)
                    {
                        isDown = false;
                        button.sprite = spUp;
                        button.SetNativeSize();
                        NNAnimal[] aAni = transform.GetComponentsInChildren<NNAnimal>();
                        // The rows start equal, with the special animals in the side holders.
                        // Moving one into a row (for example 3 + 1 against 3) makes this pass, and
                        // moving it back makes it fail again.
                        if (upPar.childCount != downPar.childCount)
                        {
                            // Input stops here; SCheckRight drives the rest of the round.
                            canClick = false;
                            NNBtn _nnbtn = mSelect.GetComponent<NNBtn>();
                            _nnbtn.PlayEffect(Vector3.zero);
                            for (int i = 0; i < aAni.Length; i++)
                            {
                                if (aAni[i].isWalking)
                                    continue;
                                aAni[i].Play_Succeed();
                            }
                            NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("all_happy");
                            NeighborNumberCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-2-12-8" + ApkInfo.GetTipsLastName());
                            //流程
                            SCheckRight();
                            GlobalParam.AddQuesCorrect();
                        }
                        else 
                        {
                            // On a wrong answer canClick stays set, so the player can try again.
                            NeighborNumberCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-2-12-5" + ApkInfo.GetTipsLastName());
                            for (int i = 0; i < aAni.Length; i++)
                            {
                                if (aAni[i].isWalking)
                                    continue;
                                aAni[i].Play_Defeated();
                            }
                            NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("all_err");
							GlobalParam.AddQuesError();
                        }
                    }
                }
                else if (mSelect.gameObject.layer == 10)
                {
                    //判断父物体 移动
                    Transform parTf = mSelect.parent;
                    NNAnimal _aani = mSelect.GetComponent<NNAnimal>();
                    // The same parent test and stack-order moves as in ToEqual.
                    if (parTf.name.Contains("up"))
                    {
                        //上方动物
                        if (parTf == upPar)
                        {
                            //原父物体
                            int _index = mSelect.GetSiblingIndex();
                            //兄弟节点数量
                            int _siblingCount = upPar.childCount;
                            if (_index == _siblingCount - 1)
                            {
                                //移动动物
                                int _parCount = upRPar.childCount;
                                Vector3 _targetPos = new Vector3(380 - _parCount * 140, 0, 0);
                                _aani.transform.SetParent(upRPar);
                                Vector3 _eulerAngles = new Vector3(0, 180, 0);
                                if (_aani.name == "dog")
                                {
                                    _eulerAngles = Vector3.zero;
                                }
                                _aani.CtrlWalk(_targetPos, _eulerAngles);
                            }
                        }
                        else
                        {
                            int _index = mSelect.GetSiblingIndex();
                            int _siblingCount = upRPar.childCount;
                            if (_index == _siblingCount - 1)
                            {
                                int _parCount = upPar.childCount;
                                Vector3 _targetPos = new Vector3(-480 + _parCount * 150, 0, 0);
                                _aani.transform.SetParent(upPar);
                                Vector3 _eulerAngles = Vector3.zero;
                                if (_aani.name == "dog")
                                {
                                    _eulerAngles = new Vector3(0, 180, 0);
                                }
                                _aani.CtrlWalk(_targetPos, _eulerAngles);
                            }
                        }
                    }
                    else if (parTf == downPar)
                    {
                        int _index = mSelect.GetSiblingIndex();
                        int _siblingCount = downPar.childCount;
                        if (_index == _siblingCount - 1)
                        {
                            int _parCount = downRPar.childCount;
                            Vector3 _targetPos = new Vector3(380 - _parCount * 140, -260, 0);
                            _aani.transform.SetParent(downRPar);
                            Vector3 _eulerAngles = new Vector3(0, 180, 0);
                            if (_aani.name == "dog")
                            {
                                _eulerAngles = Vector3.zero;
                            }
                            _aani.CtrlWalk(_targetPos, _eulerAngles);
                        }
                    }
                    else
                    {
                        int _index = mSelect.GetSiblingIndex();
                        int _siblingCount = downRPar.childCount;
                        if (_index == _siblingCount - 1)
                        {
                            int _parCount = downPar.childCount;
                            Vector3 _targetPos = new Vector3(-480 + _parCount * 150, -260, 0);
                            _aani.transform.SetParent(downPar);
                            Vector3 _eulerAngles = Vector3.zero;
                            if (_aani.name == "dog")
                            {
                                _eulerAngles = new Vector3(0, 180, 0);
                            }
                            _aani.CtrlWalk(_targetPos, _eulerAngles);
                        }
                    }
                }
                // Sets the selected object back to unit scale.
                mSelect.localScale = Vector3.one;
            }
            // Cleared on every release so the next press can select.
            mSelect = null;
        }
    }
    /// <summary>
    /// Starts the round-one ending. Every NNBtn under this object exits, and Finish brings in the
    /// car after a delay.
    /// </summary>
    private void CheckRight()
    {
        //先触发所有物体-离开动画	
        NNBtn[] org = transform.GetComponentsInChildren<NNBtn>();
        for (int i = 0; i < org.Length; i++)
        {
            org[i].CtrlExit();
        }

        StartCoroutine(Finish());
        //移动过来汽车
    }
    /// <summary>
    /// After five seconds, creates the car at (-1100, -150) at scale 1.2. downPar is then moved
    /// last among the siblings, so the bottom row draws after the car in UGUI order.
    /// </summary>
    private IEnumerator Finish()
    {
        yield return new WaitForSeconds(5);
        car = UguiMaker.newGameObject("car", transform);
        UguiMaker.InitGameObj(car, transform, "car", new Vector3(-1100, -150, 0), Vector3.one * 1.2f);
        NNCar nnc = car.AddComponent<NNCar>();
        nnc.SetData(0);
        downPar.SetAsLastSibling();
    }
    /// <summary>
    /// Public, and needs car to exist. Animals in the side holders walk off to the right at their
    /// row's height, and every other animal is given a seat position and passed to NNCar.SitInCar;
    /// AnimalSitInCar then sends the car away.
    /// </summary>
    public void CarInFinish()
    {
        //获取全部动物并且控制行走
        NNAnimal[] aan = transform.GetComponentsInChildren<NNAnimal>();
        NNCar cnn = car.GetComponent<NNCar>();
        Vector3 _target = new Vector3(-210, 40, 0);
        // This is integer division before the conversion to float: 6 animals give 80 and 7 give
        // 68. The count includes animals walking away, and it needs at least one NNAnimal.
        float _interval = 480 / aan.Length;
        for (int i = 0; i < aan.Length; i++)
        {
            if (aan[i].transform.parent == upRPar)
            {
                Vector3 _eulerAngles = new Vector3(0, 180, 0);
                if (aan[i].name == "dog")
                {
                    _eulerAngles = Vector3.zero;
                }
                aan[i].CtrlWalk(new Vector3(Common.gWidth * 0.5f + 150, 0, 0), _eulerAngles);
            }
            else if (aan[i].transform.parent == downRPar)
            {
                Vector3 _eulerAngles = new Vector3(0, 180, 0);
                if (aan[i].name == "dog")
                {
                    _eulerAngles = Vector3.zero;
                }
                aan[i].CtrlWalk(new Vector3(Common.gWidth * 0.5f + 150, -260, 0), _eulerAngles);
            }
            else
            {
                // Seats start at (-210, 40) and move right by _interval for each seated animal; y
                // stays 40 throughout.
                aan[i].target = _target;
                cnn.SitInCar(aan[i], _target);
                _target.x += _interval;
                if (i % 2 == 1)
                {
                    _target.y = 40f;
                }
            }
        }

        StartCoroutine(AnimalSitInCar());
    }
    /// <summary>
    /// Allows 1.5 seconds for seating, then plays the boarding sound and tells the car to leave.
    /// </summary>
    private IEnumerator AnimalSitInCar()
    {
        yield return new WaitForSeconds(1.5f);
        NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("getincar");

        NNCar cnn = car.GetComponent<NNCar>();
        cnn.CarGoOut();
    }
    /// <summary>
    /// Public; it acts only in round one, so a later call does nothing.
    /// </summary>
    public void CarOut()
    {
        //清理
        if (isFirst)
        {
            isFirst = false;
            // Destroy takes effect at the end of the frame, so the children stay in place while
            // the loop indexes by childCount, and each of them is destroyed.
            for (int i = 0; i < transform.childCount; i++)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
            // With isFirst now false, Init runs SInit, which reuses animals because it is no
            // longer null.
            Init();
        }
    }
    /// <summary>
    /// Starts the round-two ending: plays the sound, makes every NNBtn exit, and then sends the
    /// animals away.
    /// </summary>
    private void SCheckRight()
    {
        NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("out");
        NNBtn[] org = transform.GetComponentsInChildren<NNBtn>();
        for (int i = 0; i < org.Length; i++)
        {
            org[i].CtrlExit();
        }
        StartCoroutine(AnimalFlyOff());
    }
    /// <summary>
    /// After six seconds, sends every animal away with SCtrlAllLeave. Animals in a side holder get
    /// a point right of the screen at their row's height; the rest get Vector3.zero and leave 0.1 s
    /// apart.
    /// </summary>
    private IEnumerator AnimalFlyOff()
    {
        yield return new WaitForSeconds(6);
        NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("out");
        NNAnimal[] nnas = transform.GetComponentsInChildren<NNAnimal>();
        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        for (int i = 0; i < nnas.Length; i++)
        {
            if (nnas[i].transform.parent == upRPar)
            {
                nnas[i].SCtrlAllLeave(new Vector3(Common.gWidth * 0.5f + 150, 0, 0));
            }
            else if (nnas[i].transform.parent == downRPar)
            {
                nnas[i].SCtrlAllLeave(new Vector3(Common.gWidth * 0.5f + 150, -260, 0));
            }
            else 
            {
                nnas[i].SCtrlAllLeave(Vector3.zero);
                yield return wfs;
            }            
        }        
    }
    /// <summary>
    /// Public. It returns as long as any NNAnimal has not set isLeave, so SFinish starts only once
    /// all of them report done.
    /// </summary>
    public void LeaveFinish()
    {
        //检查离开动画是否播放完毕
        NNAnimal[] nna = transform.GetComponentsInChildren<NNAnimal>();
        for (int i = 0; i < nna.Length; i++)
        {
            if (!nna[i].isLeave)
            {
                return;
            }
        }
        StartCoroutine(SFinish());
    }
    /// <summary>
    /// Waits one second, then reports round two as complete to the controller.
    /// </summary>
    private IEnumerator SFinish()
    {
        yield return new WaitForSeconds(1);
        NeighborNumberCtrl.gInstanse.CallBackFinish1();
        yield return new WaitForSeconds(0.1f);
    }    
}

/*
 * Runs a two-round counting game in which two rows of animals are built, the player taps the
 * animal at the end of a row to walk it to or from a holding area on the right, and then presses a
 * button to check the rows. In the first round the rows start one apart, and the check passes when
 * upPar and downPar hold equally many children. In the second round they start equal, and it
 * passes when they differ. Init picks the round from isFirst, and Update routes input to ToEqual
 * or ToNoEqual only while canClick is set. A passed first round leads to Finish placing a car; the
 * public CarInFinish seats the row animals, and CarOut clears everything and calls Init again.
 * Layer 10 marks movable animals and layer 11 marks the check button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NeighborNumberLevel2 : MonoBehaviour
{
    /// <summary>
    /// Pool of English animal names for the rows. It is built once from IDs 1 to 14 with 6 skipped
    /// (13 names) and is reused by the second round after the first round's up-row names have been
    /// removed from it.
    /// </summary>
    List<string> animals;

    /// <summary>
    /// True for the first round (make the rows equal). CarOut sets it false before the second round
    /// (make them unequal), and Init, Update and the button check all branch on it.
    /// </summary>
    bool isFirst = true;

    /// <summary>
    /// Gates Update. It is set only once a round's setup coroutine has placed everything, and it is
    /// cleared on a correct answer so that no further input is read.
    /// </summary>
    bool canClick;

    /// <summary>
    /// Set when a press lands on the button and cleared on release, so each button press yields
    /// exactly one check.
    /// </summary>
    bool isDown;

    /// <summary>
    /// Marks that the round's first selection has happened, so the tutorial hand moves or hides
    /// differently on that first press and is hidden on every later one.
    /// </summary>
    bool clicked;

    /// <summary>
    /// Number of animals in the up row. The down row's names are read from animals starting at this
    /// offset, so the two rows take different entries.
    /// </summary>
    int upIndex;

    int downIndex;

    /// <summary>
    /// Up row container. Its child count is one of the two values the check compares.
    /// </summary>
    Transform upPar { get; set; }

    /// <summary>
    /// Right-hand holding area for animals taken off the up row. Its name "upR" contains "up",
    /// which the release code uses to tell up from down.
    /// </summary>
    Transform upRPar { get; set; }

    /// <summary>
    /// Down row container, placed at y = -260. Its child count is the other value the check
    /// compares.
    /// </summary>
    Transform downPar { get; set; }

    /// <summary>
    /// Holding area for the down row. Its name "downR" does not contain "up", so it falls into the
    /// down branch on release.
    /// </summary>
    Transform downRPar { get; set; }

    /// <summary>
    /// The button's pressed and released sprites, swapped on press and release, each followed by
    /// SetNativeSize.
    /// </summary>
    Sprite spDown { get; set; }

    Sprite spUp { get; set; }

    /// <summary>
    /// Tutorial hand; it exists only in the first round, and only ToEqual moves or hides it.
    /// </summary>
    Transform hand { get; set; }

    /// <summary>
    /// Transform hit at press time, kept until the next mouse-up. While it is set, further presses
    /// are ignored.
    /// </summary>
    Transform mSelect { get; set; }

    Image button { get; set; }

    GameObject car { get; set; }

    int _aniIndex;

    Color32 c1 = new Color32(255, 255, 0, 255);
    Color32 c0 = new Color32(255, 255, 255, 255);

    /// <summary>
    /// Starts the setup coroutine for the current round. CarOut calls this again after clearing
    /// isFirst, so the second call builds the second round.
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
    /// Builds the first round: rows with counts one apart, each ending with an extra clickable
    /// animal, then the button, the prompt and the tutorial hand, and finally input is enabled.
    /// Each spawn is followed by a 0.5 s wait, so the rows appear one animal at a time.
    /// </summary>
    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        // The name pool is kept across rounds, so this build normally runs only once.
        if (animals == null)
        {
            string _animalname = string.Empty;
            animals = new List<string>();
            for (int i = 1; i < 15; i++)
            {
                if (i == 6)
                {
                    continue;
                }
                _animalname = MDefine.GetAnimalNameByID_EN(i);
                animals.Add(_animalname);
            }
        }
        // Common.BreakRank's result replaces the pool before any name is drawn.
        animals = Common.BreakRank(animals);

        // Integer Random.Range excludes its upper bound, giving 101 to 1000; % 2 + 2 then gives 2
        // or 3 animals.
        var _animalNum = UnityEngine.Random.Range(101, 1001) % 2 + 2;

        var aNumList = new List<int>();
        // Produces the pair {n, n-1}: {3, 2} for n = 3, {2, 1} for n = 2. The pair then passes
        // through Common.BreakRank, and index 0 goes to the up row and index 1 to the down row, so
        // either row may be the longer one.
        for (int i = 0; i < 2; i++)
        {
            aNumList.Add(_animalNum);
            if (isFirst)
            {
                if (_animalNum == 1)
                {
                    _animalNum++;
                }
                else
                {
                    _animalNum--;
                }
            }
        }
        aNumList = Common.BreakRank(aNumList);

        // Row slots start at x = -480 and step by 150. A row of three therefore occupies -480,
        // -330 and -180, and the extra animal lands at -30.
        var initPos = new Vector3(-480.0f, 0, 0);

        upPar = UguiMaker.newGameObject("upPar", transform).transform;
        UguiMaker.InitGameObj(upPar.gameObject, transform, "upPar", Vector3.zero, Vector3.one);

        GameObject _animal = null;

        _animalNum = aNumList[0];

        var wfs = new WaitForSeconds(0.5f);

        upIndex = _animalNum;

        NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");

        NNAnimal aan = null;
        // Each up-row name is read at animals[i] and then removed from the pool. The pool shrinks
        // by the up count (13 becomes 10 or 11), and those names are gone for the second round
        // too.
        for (int i = 0; i < _animalNum; i++)
        {
            _animal = ResManager.GetPrefab("aa_animal_person_prefab", animals[i]);
            UguiMaker.InitGameObj(_animal, upPar, animals[i], initPos, Vector3.zero);
            initPos.x += 150.0f;
            aan = _animal.AddComponent<NNAnimal>();
            aan.Init(false);
            animals.RemoveAt(i);
            yield return wfs;
        }

        // Pool for the extra animal at the end of each row. Index 0 goes to the up row and is then
        // removed, so the down row's extra animal is a different one of the four.
        List<string> w_animal = new List<string>() { "bee", "bird", "dog", "horse" };
        w_animal = Common.BreakRank(w_animal);

        _animal = ResManager.GetPrefab("neighbornumber_prefab", w_animal[0]);
        UguiMaker.InitGameObj(_animal, upPar, w_animal[0], initPos, Vector3.zero);
        // InitBox gives it a collider, and layer 10 below makes it a target of the animal raycast
        // in ToEqual and ToNoEqual.
        InitBox(_animal);
        initPos.x += 150.0f;
        aan = _animal.AddComponent<NNAnimal>();
        aan.dir = 1;
        aan.Init(false);
        w_animal.RemoveAt(0);
        _animal.layer = 10;

        yield return wfs;

        // In the first round the holding areas start empty; animals reach them only by being
        // reparented on release.
        upRPar = UguiMaker.newGameObject("upR", transform).transform;
        UguiMaker.InitGameObj(upRPar.gameObject, transform, "upR", Vector3.zero, Vector3.one);
        yield return wfs;

        downPar = UguiMaker.newGameObject("downPar", transform).transform;
        UguiMaker.InitGameObj(downPar.gameObject, transform, "downPar", Vector3.zero, Vector3.one);
        initPos = new Vector3(-480.0f, -260.0f, 0);

        _animalNum = aNumList[1];

        downIndex = _animalNum;

        for (int i = 0; i < _animalNum; i++)
        {
            // Down-row names start at offset upIndex in the already shrunken pool.
            _animal = ResManager.GetPrefab("aa_animal_person_prefab", animals[upIndex + i]);
            UguiMaker.InitGameObj(_animal, downPar, animals[upIndex + i], initPos, Vector3.zero);
            initPos.x += 150.0f;
            aan = _animal.AddComponent<NNAnimal>();
            aan.Init(false);
            yield return wfs;
        }
        _animal = ResManager.GetPrefab("neighbornumber_prefab", w_animal[0]);
        UguiMaker.InitGameObj(_animal, downPar, w_animal[0], initPos, Vector3.zero);
        InitBox(_animal);
        initPos.x += 150.0f;
        aan = _animal.AddComponent<NNAnimal>();
        aan.Init(false);
        w_animal.RemoveAt(0);
        _animal.gameObject.layer = 10;

        downRPar = UguiMaker.newGameObject("downR", transform).transform;
        UguiMaker.InitGameObj(downRPar.gameObject, transform, "downR", Vector3.zero, Vector3.one);

        yield return new WaitForSeconds(2.0f);

        yield return new WaitForSeconds(0.1f);

        NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");

        button = UguiMaker.newImage("button", transform, "neighbornumber_sprite", "button_up", false, LoadResourcesEnum.Ab);
        // The button sits at y = -600 with a bottom pivot. The collider is raised by half the
        // image height, so it covers the image above the pivot rather than being centred on it.
        // NNBtn.Init then receives (560, -280).
        UguiMaker.InitGameObj(button.gameObject, transform, "button", new Vector3(560.0f, -600f, 0), Vector3.one);
        button.rectTransform.pivot = new Vector2(0.5f, 0.0f);
        BoxCollider bc = button.gameObject.AddComponent<BoxCollider>();
        bc.center = new Vector3(0.0f, button.rectTransform.sizeDelta.y / 2, 0);
        bc.size = button.rectTransform.sizeDelta;
        // Layer 11 keeps the button separate from the layer-10 animals in the two press raycasts.
        button.gameObject.layer = 11;

        NNBtn nnb = button.gameObject.AddComponent<NNBtn>();
        nnb.Init(new Vector3(560.0f, -280, 0));

        spDown = ResManager.GetSprite("neighbornumber_sprite", "button_down", LoadResourcesEnum.Ab);
        spUp = ResManager.GetSprite("neighbornumber_sprite", "button_up", LoadResourcesEnum.Ab);

        NeighborNumberCtrl.gInstanse.mSound.PlayTipDefaultAb("tip去掉一个变得一样多" + ApkInfo.GetTipsLastName(), 1f, true);


        animals = Common.BreakRank(animals);
        // Input opens only after every object of the round exists.
        canClick = true;

        var hpos = new Vector3(430, 40, 0);
        // The hand goes beside the last child of the longer row, offset by (30, 50). In this round
        // the two counts always differ by one, and that last child is the row's extra clickable
        // animal.
        if (upPar.childCount > downPar.childCount)
        {
            hpos = upPar.GetChild(upPar.childCount - 1).localPosition + new Vector3(30, 50, 0);
        }
        else
        {
            hpos = downPar.GetChild(downPar.childCount - 1).localPosition + new Vector3(30, 50, 0);
        }
        hand = UguiMaker.newGameObject("hand", transform).transform;
        UguiMaker.InitGameObj(hand.gameObject, transform, "hand", hpos, Vector3.zero);
        var nnha = hand.gameObject.AddComponent<NNHand>();
        nnha.Init();
    }

    /// <summary>
    /// Builds the second round. Both rows get the same count, and each animal drops into its slot
    /// from 500 units above (up row) or below (down row). The extra animals start in the holding
    /// areas instead of at the row ends. No hand is created here.
    /// </summary>
    IEnumerator SInit()
    {
        // CarOut's Destroy calls take effect at the end of that frame, so after this wait the new
        // objects are built once the old ones are gone.
        yield return new WaitForSeconds(0.1f);
        if (animals == null)
        {
            string _animalname = string.Empty;
            animals = new List<string>();
            for (int i = 1; i < 15; i++)
            {
                if (i == 6)
                {
                    continue;
                }
                _animalname = MDefine.GetAnimalNameByID_EN(i);
                animals.Add(_animalname);
            }
        }
        animals = Common.BreakRank(animals);
        var wfs = new WaitForSeconds(0.5f);

        // % 3 + 2 gives 2, 3 or 4, and both entries get the same value, so the rows start equal
        // (for example 4 and 4).
        var _animalNum = UnityEngine.Random.Range(101, 1001) % 3 + 2;
        var aNumList = new List<int>();
        for (int i = 0; i < 2; i++)
        {
            aNumList.Add(_animalNum);
        }
        aNumList = Common.BreakRank(aNumList);

        var initPos = new Vector3(-480.0f, 0, 0);

        upPar = UguiMaker.newGameObject("upPar", transform).transform;
        UguiMaker.InitGameObj(upPar.gameObject, transform, "upPar", Vector3.zero, Vector3.one);

        GameObject _animal = null;

        _animalNum = aNumList[0];

        NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");

        NNAnimal aan = null;
        upIndex = _animalNum;
        // Nothing is removed here, so the up row uses animals[0..n-1] and the down row uses
        // animals[n..2n-1]. That needs at most 8 names, against the 10 or 11 left after the first
        // round.
        for (int i = 0; i < _animalNum; i++)
        {
            var temp = initPos;
            temp.y += 500;
            _animal = ResManager.GetPrefab("aa_animal_person_prefab", animals[i]);
            UguiMaker.InitGameObj(_animal, upPar, animals[i], temp, Vector3.one);
            aan = _animal.AddComponent<NNAnimal>();
            // NNAnimal.SInit receives the slot itself, while the object is spawned 500 units above
            // it.
            aan.SInit(initPos);
            initPos.x += 150.0f;
            yield return wfs;
        }

        List<string> w_animal = new List<string>() { "bee", "bird", "dog", "horse" };
        w_animal = Common.BreakRank(w_animal);
        upRPar = UguiMaker.newGameObject("upR", transform).transform;
        UguiMaker.InitGameObj(upRPar.gameObject, transform, "upR", Vector3.zero, Vector3.one);
        _animal = ResManager.GetPrefab("neighbornumber_prefab", w_animal[0]);
        // The extra up animal is created at half of Common.gWidth plus 150. SInit receives (380,
        // 0), which is the same first holding slot the release code computes for an empty holding
        // area.
        UguiMaker.InitGameObj(_animal, upRPar, w_animal[0], new Vector3(Common.gWidth * 0.5f + 150, 0, 0), Vector3.one);
        InitBox(_animal);
        aan = _animal.AddComponent<NNAnimal>();
        aan.SInit(new Vector3(380, 0, 0));
        w_animal.RemoveAt(0);
        _animal.layer = 10;

        yield return wfs;

        downPar = UguiMaker.newGameObject("downPar", transform).transform;
        UguiMaker.InitGameObj(downPar.gameObject, transform, "downPar", Vector3.zero, Vector3.one);
        initPos = new Vector3(-480.0f, -260.0f, 0);

        _animalNum = aNumList[1];

        downIndex = _animalNum;

        for (int i = 0; i < _animalNum; i++)
        {
            var temp = initPos;
            // Down-row animals start 500 units below their slot instead of above.
            temp.y -= 500;
            _animal = ResManager.GetPrefab("aa_animal_person_prefab", animals[upIndex + i]);
            UguiMaker.InitGameObj(_animal, downPar, animals[upIndex + i], temp, Vector3.one);
            aan = _animal.AddComponent<NNAnimal>();
            aan.SInit(initPos);
            initPos.x += 150.0f;
            yield return wfs;
        }
        downRPar = UguiMaker.newGameObject("downR", transform).transform;
        UguiMaker.InitGameObj(downRPar.gameObject, transform, "downR", Vector3.zero, Vector3.one);
        _animal = ResManager.GetPrefab("neighbornumber_prefab", w_animal[0]);
        // Same placement as the up extra animal, on the down row's y of -260.
        UguiMaker.InitGameObj(_animal, downRPar, w_animal[0], new Vector3(Common.gWidth * 0.5f + 150, -260.0f, 0), Vector3.one);
        InitBox(_animal);
        aan = _animal.AddComponent<NNAnimal>();
        aan.SInit(new Vector3(380, -260.0f, 0));
        w_animal.RemoveAt(0);
        _animal.gameObject.layer = 10;

        // Waits 2.5 s in total after the last spawn, then plays two entrance sounds 0.5 s apart
        // before the button is made.
        yield return new WaitForSeconds(2.0f);

        yield return wfs;

        NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");

        yield return new WaitForSeconds(0.5f);

        NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");

        button = UguiMaker.newImage("button", transform, "neighbornumber_sprite", "button_up", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(button.gameObject, transform, "button", new Vector3(560.0f, -600f, 0), Vector3.one);
        button.rectTransform.pivot = new Vector2(0.5f, 0.0f);
        BoxCollider bc = button.gameObject.AddComponent<BoxCollider>();
        bc.center = new Vector3(0.0f, button.rectTransform.sizeDelta.y / 2, 0);
        bc.size = button.rectTransform.sizeDelta;
        button.gameObject.layer = 11;

        NNBtn nnb = button.gameObject.AddComponent<NNBtn>();
        nnb.Init(new Vector3(560.0f, -280, 0));

        spDown = ResManager.GetSprite("neighbornumber_sprite", "button_down", LoadResourcesEnum.Ab);
        spUp = ResManager.GetSprite("neighbornumber_sprite", "button_up", LoadResourcesEnum.Ab);

        NeighborNumberCtrl.gInstanse.mSound.PlayTipDefaultAb("tip添加一个变得不一样多" + ApkInfo.GetTipsLastName(), 1f, true);

        animals = Common.BreakRank(animals);
        canClick = true;
    }

    /// <summary>
    /// Adds a BoxCollider sized for one of the four extra animals, chosen by GameObject name, since
    /// the press raycasts only hit colliders. A name outside the four gets no collider here.
    /// </summary>
    void InitBox(GameObject _ani)
    {
        BoxCollider bc = null;

        switch (_ani.name)
        {
            case "bee":
                bc = _ani.AddComponent<BoxCollider>();
                bc.center = new Vector3(0f, 80, 0);
                bc.size = new Vector3(118, 125, 0);
                break;

            case "dog":
                bc = _ani.AddComponent<BoxCollider>();
                bc.center = new Vector3(-8f, 80, 0);
                bc.size = new Vector3(120, 150, 0);
                break;

            case "bird":
                bc = _ani.AddComponent<BoxCollider>();
                bc.center = new Vector3(0f, 60, 0);
                bc.size = new Vector3(100, 100, 0);
                break;

            case "horse":
                bc = _ani.AddComponent<BoxCollider>();
                bc.center = new Vector3(0f, 85, 0);
                bc.size = new Vector3(110, 170, 0);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Reads input each frame only while canClick is true; the round flag picks which rule handles
    /// it.
    /// </summary>
    void Update()
    {
        if (!canClick)
        {
            return;
        }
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
    /// First-round input. A press raycasts layer 10 first, then layer 11, and keeps the hit in
    /// mSelect. On release, the code either checks the rows (button) or walks the selected animal
    /// between its row and its holding area. The release is handled wherever the pointer is, as
    /// long as a press set mSelect.
    /// </summary>
    void ToEqual()
    {
        // Requiring mSelect == null keeps a second press from replacing the selection before its
        // release.
        if (Input.GetMouseButtonDown(0) && mSelect == null)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            Transform sel = null;
            // Because animals are tried before the button, an animal wins if both lie under the
            // pointer.
            if (Physics.Raycast(ray, out hit, 1000.0f, 1 << 10))
            {
                sel = hit.transform;
                NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonDown");
            }
            else if (Physics.Raycast(ray, out hit, 1000.0f, 1 << 11))
            {
                isDown = true;
                button.sprite = spDown;
                button.SetNativeSize();
                sel = hit.transform;

                // SetAsLastSibling draws the button above its siblings while it is enlarged.
                sel.SetAsLastSibling();
                sel.localScale = Vector3.one * (1.2f);
                NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonDown");
            }
            // sel is null when nothing was hit; mSelect then stays null and the release below
            // returns early.
            mSelect = sel;
            if (mSelect != null)
            {
                // On the round's first successful press, an animal press moves the hand to (600,
                // -250) and a button press hides it. Every later press hides it.
                if (!clicked)
                {
                    clicked = true;
                    if (mSelect.gameObject.layer == 10)
                    {
                        if (!isDown)
                        {
                            if (hand.gameObject.activeSelf)
                            {
                                hand.transform.localPosition = new Vector3(600, -250, 0);
                            }
                        }
                    }
                    else
                    {
                        if (hand.gameObject.activeSelf)
                        {
                            hand.gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    if (hand.gameObject.activeSelf)
                    {
                        hand.gameObject.SetActive(false);
                    }
                }
            }
        }
        if (!Input.GetMouseButtonUp(0))
        {
            return;
        }
        if (mSelect == null)
        {
            return;
        }
        if (mSelect.gameObject.layer == 11)
        {
            if (isDown)
            {
                isDown = false;
                button.sprite = spUp;
                button.SetNativeSize();
                // The animals are collected before the outcome so every NNAnimal under this object
                // reacts. Animals still walking are skipped.
                NNAnimal[] animals = transform.GetComponentsInChildren<NNAnimal>();
                if (isFirst)
                {
                    // Counts are child counts, which change as soon as an animal is reparented, so
                    // an animal still walking already counts in its new place. Example: rows of
                    // 3+1 and 2+1 children; moving the up row's last animal out gives 3 and 3,
                    // which passes.
                    if (upPar.childCount == downPar.childCount)
                    {
                        // Turning input off stops any further press while the success sequence and
                        // the car run.
                        canClick = false;

                        NNBtn nnb = mSelect.GetComponent<NNBtn>();
                        nnb.PlayEffect(Vector3.zero);
                        for (int i = 0; i < animals.Length; i++)
                        {
                            if (animals[i].isWalking)
                            {
                                continue;
                            }
                            animals[i].Play_Succeed();
                        }
                        NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("all_happy");
                        NeighborNumberCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-2-12-7" + ApkInfo.GetTipsLastName(), 1f, false);
                        CheckRight();
                        GlobalParam.AddQuesCorrect();
                    }
                    else
                    {
                        for (int i = 0; i < animals.Length; i++)
                        {
                            if (animals[i].isWalking)
                            {
                                continue;
                            }
                            animals[i].Play_Defeated();
                        }
                        NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("all_err");
                        NeighborNumberCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-2-12-6" + ApkInfo.GetTipsLastName(), 1f, false);
                        // On a wrong check canClick stays true, so the player can keep moving
                        // animals and press again.
                        GlobalParam.AddQuesError();
                    }
                }
            }
        }
        else if (mSelect.gameObject.layer == 10)
        {
            // The parent's name tells up ("upPar", "upR") from down ("downPar", "downR"), and the
            // parent's identity tells row from holding area.
            Transform pare = mSelect.parent;
            NNAnimal aan = mSelect.GetComponent<NNAnimal>();
            if (pare.name.Contains("up"))
            {
                if (pare == upPar)
                {
                    // Only the last child may move. In a row that is the rightmost animal; in a
                    // holding area it is the one added most recently, which sits leftmost.
                    var index = mSelect.GetSiblingIndex();
                    var maxCount = upPar.childCount;
                    if (index == maxCount - 1)
                    {
                        // Holding slots fill leftward from x = 380 in steps of 140, counted before
                        // this animal joins: the first goes to 380, the second to 240.
                        var childCount = upRPar.childCount;
                        var tPos = new Vector3(380 - childCount * 140, 0, 0);
                        aan.transform.SetParent(upRPar);
                        // The second CtrlWalk argument is (0, 180, 0) when leaving the row and
                        // zero when returning, with the two swapped for the dog.
                        var target = new Vector3(0, 180, 0);
                        if (aan.name == "dog")
                        {
                            target = Vector3.zero;
                        }
                        aan.CtrlWalk(tPos, target);
                    }
                }
                else
                {
                    var index = mSelect.GetSiblingIndex();
                    var maxCount = upRPar.childCount;
                    if (index == maxCount - 1)
                    {
                        var childCount = upPar.childCount;
                        // A returning animal takes the next row slot. With 3 children in the row
                        // it goes to -480 + 3 × 150 = -30, the same spacing used at spawn.
                        var tPos = new Vector3(-480 + childCount * 150, 0, 0);
                        aan.transform.SetParent(upPar);
                        var target = Vector3.zero;
                        if (aan.name == "dog")
                        {
                            target = new Vector3(0, 180, 0);
                        }
                        aan.CtrlWalk(tPos, target);
                    }
                }
            }
            else
            {
                // Any parent whose name lacks "up" is treated as down; downPar and downRPar are
                // then told apart by identity.
                if (pare == downPar)
                {
                    var index = mSelect.GetSiblingIndex();
                    var maxCount = downPar.childCount;
                    if (index == maxCount - 1)
                    {
                        var childCount = downRPar.childCount;
                        var tPos = new Vector3(380 - childCount * 140, -260.0f, 0);
                        aan.transform.SetParent(downRPar);
                        var target = new Vector3(0, 180, 0);
                        if (aan.name == "dog")
                        {
                            target = Vector3.zero;
                        }
                        aan.CtrlWalk(tPos, target);
                    }
                }
                else
                {
                    var index = mSelect.GetSiblingIndex();
                    var maxCount = downRPar.childCount;
                    if (index == maxCount - 1)
                    {
                        var childCount = downPar.childCount;
                        var tPos = new Vector3(-480 + childCount * 150, -260f, 0);
                        aan.transform.SetParent(downPar);
                        var target = Vector3.zero;
                        if (aan.name == "dog")
                        {
                            target = new Vector3(0, 180, 0);
                        }
                        aan.CtrlWalk(tPos, target);
                    }
                }
            }
        }
        // Resets whatever was selected to scale one, undoing the button's press enlargement, and
        // clears mSelect so the next press is accepted.
        mSelect.localScale = Vector3.one;
        mSelect = null;
    }

    /// <summary>
    /// Second-round input. It uses the same press and release handling and the same move rules and
    /// slot positions as ToEqual, so changes to one should match the other. It has no hand logic,
    /// uses a 1.3 press scale and has the opposite pass rule.
    /// </summary>
    void ToNoEqual()
    {
        if (Input.GetMouseButtonDown(0) && mSelect == null)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            Transform sel = null;
            if (Physics.Raycast(ray, out hit, 1000.0f, 1 << 10))
            {
                sel = hit.transform;
                NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonDown");
            }
            else if (Physics.Raycast(ray, out hit, 1000.0f, 1 << 11))
            {
                isDown = true;
                button.sprite = spDown;
                button.SetNativeSize();
                sel = hit.transform;
                sel.SetAsLastSibling();
                sel.localScale = Vector3.one * (1.3f);
                NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonDown");
            }
            mSelect = sel;
        }
        if (!Input.GetMouseButtonUp(0))
        {
            return;
        }
        if (mSelect == null)
        {
            return;
        }
        if (mSelect.gameObject.layer == 11)
        {
            if (isDown)
            {
                isDown = false;
                button.sprite = spUp;
                button.SetNativeSize();
                NNAnimal[] animals = transform.GetComponentsInChildren<NNAnimal>();
                // Passes when the row counts differ. For example, rows of 3 and 3 with one holding
                // animal brought into the up row give 4 and 3.
                if (upPar.childCount != downPar.childCount)
                {
                    canClick = false;

                    NNBtn nnb = mSelect.GetComponent<NNBtn>();
                    nnb.PlayEffect(Vector3.zero);

                    for (int i = 0; i < animals.Length; i++)
                    {
                        if (animals[i].isWalking)
                        {
                            continue;
                        }
                        animals[i].Play_Succeed();
                    }
                    NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("all_happy");
                    NeighborNumberCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-2-12-8" + ApkInfo.GetTipsLastName(), 1f, false);
                    SCheckRight();
                    GlobalParam.AddQuesCorrect();
                }
                else
                {
                    // A wrong answer leaves canClick set, so the rows can be changed and checked
                    // again.
                    NeighborNumberCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-2-12-5" + ApkInfo.GetTipsLastName(), 1f, false);
                    for (int i = 0; i < animals.Length; i++)
                    {
                        if (animals[i].isWalking)
                        {
                            continue;
                        }
                        animals[i].Play_Defeated();
                    }
                    NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("all_err");
                    GlobalParam.AddQuesError();
                }
            }
        }
        else if (mSelect.gameObject.layer == 10)
        {
            Transform pare = mSelect.parent;
            NNAnimal aan = mSelect.GetComponent<NNAnimal>();
            if (pare.name.Contains("up"))
            {
                if (pare == upPar)
                {
                    var index = mSelect.GetSiblingIndex();
                    var maxCount = upPar.childCount;
                    if (index == maxCount - 1)
                    {
                        var childCount = upRPar.childCount;
                        var tPos = new Vector3(380 - childCount * 140, 0, 0);
                        aan.transform.SetParent(upRPar);
                        var target = new Vector3(0, 180, 0);
                        if (aan.name == "dog")
                        {
                            target = Vector3.zero;
                        }
                        aan.CtrlWalk(tPos, target);
                    }
                }
                else
                {
                    var index = mSelect.GetSiblingIndex();
                    var maxCount = upRPar.childCount;
                    if (index == maxCount - 1)
                    {
                        var childCount = upPar.childCount;
                        var tPos = new Vector3(-480 + childCount * 150, 0, 0);
                        aan.transform.SetParent(upPar);
                        var target = Vector3.zero;
                        if (aan.name == "dog")
                        {
                            target = new Vector3(0, 180, 0);
                        }
                        aan.CtrlWalk(tPos, target);
                    }
                }
            }
            else
            {
                if (pare == downPar)
                {
                    var index = mSelect.GetSiblingIndex();
                    var maxCount = downPar.childCount;
                    if (index == maxCount - 1)
                    {
                        var childCount = downRPar.childCount;
                        var tPos = new Vector3(380 - childCount * 140, -260.0f, 0);
                        aan.transform.SetParent(downRPar);
                        var target = new Vector3(0, 180, 0);
                        if (aan.name == "dog")
                        {
                            target = Vector3.zero;
                        }
                        aan.CtrlWalk(tPos, target);
                    }
                }
                else
                {
                    var index = mSelect.GetSiblingIndex();
                    var maxCount = downRPar.childCount;
                    if (index == maxCount - 1)
                    {
                        var childCount = downPar.childCount;
                        var tPos = new Vector3(-480 + childCount * 150, -260f, 0);
                        aan.transform.SetParent(downPar);
                        var target = Vector3.zero;
                        if (aan.name == "dog")
                        {
                            target = new Vector3(0, 180, 0);
                        }
                        aan.CtrlWalk(tPos, target);
                    }
                }
            }
        }
        mSelect.localScale = Vector3.one;
        mSelect = null;
    }

    /// <summary>
    /// Calls CtrlExit on every NNBtn under this object, then starts the car sequence.
    /// </summary>
    void CheckRight()
    {
        NNBtn[] nnBtns = transform.GetComponentsInChildren<NNBtn>();
        for (int i = 0; i < nnBtns.Length; i++)
        {
            nnBtns[i].CtrlExit();
        }
        StartCoroutine(Finish());
    }

    /// <summary>
    /// After 5 s, creates the car at (-1100, -150) with scale 1.2 and passes 0 to NNCar.SetData.
    /// Making downPar the last sibling draws the down row over the car and the other children.
    /// </summary>
    IEnumerator Finish()
    {
        yield return new WaitForSeconds(5);

        car = UguiMaker.newGameObject("car", transform);
        UguiMaker.InitGameObj(car, transform, "car", new Vector3(-1100, -150, 0), Vector3.one * 1.2f);

        NNCar nnc = car.AddComponent<NNCar>();
        nnc.SetData(0);

        downPar.SetAsLastSibling();
    }

    /// <summary>
    /// Animals still in a row are seated in the car; animals in a holding area walk to half of
    /// Common.gWidth plus 150 on their row's y. It then starts AnimalSitInCar.
    /// </summary>
    public void CarInFinish()
    {
        NNAnimal[] animals = transform.GetComponentsInChildren<NNAnimal>();
        NNCar nnc = car.GetComponent<NNCar>();
        Vector3 sitPos = new Vector3(-210, 40, 0);
        // Integer seat spacing from the total NNAnimal count, including animals walking off. For 7
        // animals it is 480 / 7 = 68, so seated animals get x = -210, -142, -74 and so on. This
        // needs at least one NNAnimal, since the division would otherwise be by zero.
        var v3 = 480 / animals.Length;
        for (int i = 0; i < animals.Length; i++)
        {
            if (animals[i].transform.parent == upRPar)
            {
                var target = new Vector3(0, 180, 0);
                if (animals[i].name == "dog")
                {
                    target = Vector3.zero;
                }
                animals[i].CtrlWalk(new Vector3(Common.gWidth * 0.5f + 150, 0, 0), target);
            }
            else if (animals[i].transform.parent == downRPar)
            {
                var target = new Vector3(0, 180, 0);
                if (animals[i].name == "dog")
                {
                    target = Vector3.zero;
                }
                animals[i].CtrlWalk(new Vector3(Common.gWidth * 0.5f + 150, -260, 0), target);
            }
            else
            {
                // The same seat position is stored on the animal and handed to NNCar.SitInCar.
                animals[i].target = sitPos;
                nnc.SitInCar(animals[i], sitPos);
                sitPos.x += v3;
                if (i % 2 == 1)
                {
                    sitPos.y = 40;
                }
            }
        }
        StartCoroutine(AnimalSitInCar());
    }

    /// <summary>
    /// 1.5 s after seating starts, plays the boarding sound and tells the car to leave.
    /// </summary>
    IEnumerator AnimalSitInCar()
    {
        yield return new WaitForSeconds(1.5f);

        NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("getincar");

        NNCar nnc = car.GetComponent<NNCar>();
        nnc.CarGoOut();
    }

    /// <summary>
    /// Acts only after the first round: it clears isFirst, destroys every child and calls Init,
    /// which then runs SInit. Destroy takes effect at the end of the frame, so childCount and
    /// GetChild stay valid throughout the loop. After the second round the call does nothing.
    /// </summary>
    public void CarOut()
    {
        if (isFirst)
        {
            isFirst = false;
            for (int i = 0; i < transform.childCount; i++)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
            Init();
        }
    }

    /// <summary>
    /// The second round's success path has no button exit or car, only the delayed hand-off below.
    /// </summary>
    void SCheckRight()
    {
        StartCoroutine(SFinish());
    }

    /// <summary>
    /// Waits 5.5 s after a correct second answer, then calls NeighborNumberCtrl.CallBackFinish2.
    /// </summary>
    IEnumerator SFinish()
    {
        yield return new WaitForSeconds(5.5f);
        NeighborNumberCtrl.gInstanse.CallBackFinish2();
        yield return new WaitForSeconds(0.1f);
    }
}

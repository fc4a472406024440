/*
 * Runs one zone of a counting game in which three sibling objects named middle, left and right
 * each hold animals. The middle zone flies in a random number of one species. The player then uses
 * add and sub buttons to fill the left zone with one fewer animal and the right zone with one
 * more. Side zones fill a three-by-three grid: GetTargetPos hands out slots, GetTargetBackLastPos
 * takes back the last one, and flynumber and posBackList track what is placed. Confirm buttons run
 * CheckLeft or CheckRight, which feed TCheck, and the static flags carry results across the
 * instances.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AnimalPlace2 : MonoBehaviour
{
    /// <summary>
    /// Shared by every zone instance. CheckRight sets it when the right count is one more than the
    /// middle, and it is cleared together with clickLeft at the end of a successful round.
    /// </summary>
    static bool clickRight;
    /// <summary>
    /// Shared by every zone instance. CheckLeft sets it when the left count is one less than the
    /// middle. TCheck then reveals the right confirm button and does not score the pending right
    /// side as a failure.
    /// </summary>
    static bool clickLeft;

    /// <summary>
    /// True while this zone's add button is held. The repeating enter loop checks it before and
    /// after each added animal and stops once the onUp handler clears it.
    /// </summary>
    bool isAddDown;
    /// <summary>
    /// True while this zone's sub button is held. The repeating removal loop checks it in the same
    /// way as isAddDown.
    /// </summary>
    bool isMinusDown;
    List<Vector3> posBackList = new List<Vector3>(); //动物在選項區的目標位置
    /// <summary>
    /// Nine fixed slots for the middle zone, filled row by row in Init: y=-40, then y=110, then
    /// y=-190, each row at x=-110, 0 and 110. MiddleEnter sends animal i to posList[i].
    /// </summary>
    List<Vector3> posList = new List<Vector3>();

    private SoundManager soundMgr { get; set; }

    /// <summary>
    /// Next free grid slot for a side zone. GetTargetPos hands it out and advances it, and
    /// GetTargetBackLastPos rewinds it when an animal is removed.
    /// </summary>
    Vector3 initPos { get; set; } //动物进入游戏区的位置

    /// <summary>
    /// Number of animals placed through GetTargetPos and not yet removed. Child 0 is the button, so
    /// this is also the child index of the newest animal.
    /// </summary>
    int flynumber { get; set; }
    /// <summary>
    /// Count labels beside the left and right buttons. Each is created only in its own case of
    /// RegisterButtonClick, so only the matching zone instance has it set.
    /// </summary>
    Text _text { get; set; }
    Text _textR { get; set; }
    /// <summary>
    /// Setup runs as a coroutine so it can wait briefly and then stagger the fly-in and the button
    /// creation.
    /// </summary>
    void Start()
    {
        StartCoroutine(Init());
    }

    IEnumerator Init()
    {
        yield return new WaitForSeconds(0.01f);
        posBackList.Clear();
        posList.Clear();
        // First slot handed out by GetTargetPos: the left end of the y=110 row.
        initPos = new Vector3(-110f, 110.0f, 0);
        Vector3 init = Vector3.zero;
        // Middle slots in spawn order: the y=-40 row is indices 0-2, the y=110 row is 3-5 and the
        // y=-190 row is 6-8.
        for (int i = 0; i < 3; i++)
        {
            init.x = -110 + i * 110;
            init.y = -40f;
            posList.Add(init);
        }

        for (int i = 0; i < 3; i++)
        {
            init.x = -110 + i * 110;
            init.y = 110f;
            posList.Add(init);
        }

        for (int i = 0; i < 3; i++)
        {
            init.x = -110 + i * 110;
            init.y = -190f;
            posList.Add(init);
        }

        // soundMgr is assigned only here, so each zone instance gets its own SoundManager
        // component.
        if (soundMgr == null)
        {
            soundMgr = gameObject.AddComponent<SoundManager>();
        }

        // Animals start flying in at once, but the buttons are built two seconds later, after the
        // middle zone's entry has begun.
        StartCoroutine(AnimalsFlyEnter());
        yield return new WaitForSeconds(2f);
        StartCoroutine(RegisterButtonClick());
    }

    IEnumerator AnimalsFlyEnter()
    {
        // Only the object named middle spawns animals on start. The left and right zones stay
        // empty until the player presses add.
        switch (name)
        {
            case "middle":
                StartCoroutine(MiddleEnter());
                break;
            case "left":
                break;
            case "right":
                break;
        }
        yield break;
    }
    /// <summary>
    /// Flies a random-sized group of one species into the middle zone, one animal every 0.1
    /// seconds, each from a random point below the screen to its fixed slot.
    /// </summary>
    IEnumerator MiddleEnter()
    {
        // Each name here is also the prefab name passed to ResManager.GetPrefab and later read
        // back from the object's name.
        List<string> animals = new List<string>()
        {
            "Bee",
            "Cat",
            "Tortoise",
            "chook",
            "duck",
            "pig",
            "sheep"
        };

        float xMin = -500f;
        float xMax = 500f;
        float yMin = -700f;

        // Each animal starts at a random x between -500 and 500 at y=-700, below the grid. A new
        // start point is rolled after every spawn.
        float posX = Random.Range(xMin, xMax);

        Vector3 initPos = new Vector3(posX, yMin, 0);
        string animal_name = animals[Random.Range(0, animals.Count)];
        int middleAnimalNumber = LittleAnimalFriendsCtrl.gInstanse.LA2.middle_animalNumber;
        // The random value modulo middle_animalNumber plus two gives, for a non-negative value, a
        // count between 2 and middle_animalNumber+1. For example, 57 % 5 + 2 = 4 animals, which
        // take posList[0] to posList[3].
        int number = Common.GetRandNumber(21, 101) % middleAnimalNumber + 2;
        WaitForSeconds wf = new WaitForSeconds(0.1f);
        for (int i = 0; i < number; ++i)
        {
            GameObject animal = ResManager.GetPrefab("littleanimalfriends_prefab", animal_name);
            Transform parent = GameObject.Find("middle").transform;
            Vector3 scale = animal.transform.localScale;
            // SetParent keeps the world scale by default, so the prefab's local scale is saved
            // beforehand and restored afterwards.
            animal.transform.SetParent(parent);
            animal.transform.localScale = scale;
            // Naming the object after its species lets LeftEnter and RightEnter read the middle
            // species from middle.GetChild(0).name.
            animal.name = animal_name;
            soundMgr.PlayShort("littleanimalfriends_sound", "animalfly", 0.1f);
            AnimalPlay ap = animal.AddComponent<AnimalPlay>();
            ap.Init(initPos, posList[i]);
            posX = Random.Range(xMin, xMax);
            initPos = new Vector3(posX, yMin, 0);
            // Animals in the y=110 row move to the front of the sibling list so they draw behind
            // the others. The y=-190 row goes last so it draws on top, and the y=-40 row keeps
            // spawn order.
            if (i >= 3 && i <= 5)
            {
                animal.transform.SetAsFirstSibling();
            }
            else if (i > 5)
            {
                animal.transform.SetAsLastSibling();
            }
            yield return wf;
        }
    }

    /// <summary>
    /// Adds one animal to the left zone. Apart from the early exit it never yields, so the new
    /// child is in place as soon as StartCoroutine returns, and LeftEnterOneByOne reads childCount
    /// right after starting it.
    /// </summary>
    IEnumerator LeftEnter()
    {
        // Ten children means the button plus nine animals, which is the full grid.
        if (transform.childCount == 10)
        { yield break; }
        List<string> allAnimals = new List<string>()
        {
            "Bee",
            "Cat",
            "Tortoise",
            "chook",
            "duck",
            "pig",
            "sheep"
        };

        Transform middle = transform.parent.Find("middle");
        Transform right = transform.parent.Find("right");

        string animal_name = string.Empty;
        // Child 0 is the btnleft button, so a count of 1 means the zone has no animals yet.
        int index = transform.childCount;
        // The first animal picks a species that differs from the middle group and from the right
        // zone's first animal, which is child 1 after its button. Every later animal copies the
        // species of this zone's child 1.
        if (index == 1)
        {
            if (middle.childCount > 0)
            {
                Transform trans = middle.GetChild(0);
                allAnimals.Remove(trans.name);
            }
            if (right.childCount > 1)
            {
                Transform tran = right.GetChild(1);
                allAnimals.Remove(tran.name);
            }
            animal_name = allAnimals[Random.Range(0, allAnimals.Count)];
        }
        else
        {
            animal_name = transform.GetChild(1).name;
        }

        float xMin = -500f;
        float xMax = 500f;
        float yMin = -700f;

        // If the random x lands left of -330, the animal may start anywhere from y=-700 to y=0
        // along the left side. Otherwise it starts below the screen at y=-700.
        float posX = Random.Range(xMin, xMax);
        float yMax = 0f;
        float posY = 0f;
        if (posX < -330f)
        {
            yMax = 0f;
            posY = Random.Range(yMin, yMax);
        }
        else
        {
            posY = yMin;
        }
        // This local initPos is only the flight start. The grid target comes from GetTargetPos,
        // which reads and advances the member initPos.
        Vector3 initPos = new Vector3(posX, posY, 0);

        GameObject animal = ResManager.GetPrefab("littleanimalfriends_prefab", animal_name);
        Transform parent = GameObject.Find("left").transform;
        Vector3 scale = animal.transform.localScale;
        animal.transform.SetParent(parent);
        animal.transform.localScale = scale;
        animal.name = animal_name;
        soundMgr.PlayShort("littleanimalfriends_sound", "animalfly", 0.1f);
        AnimalPlay ap = animal.AddComponent<AnimalPlay>();
        ap.Init(initPos, GetTargetPos());

        posX = Random.Range(xMin, xMax);
        initPos = new Vector3(posX, yMin, 0);
    }

    /// <summary>
    /// Removes the newest animal. Animals sit at indices 1..flynumber after the button, so index
    /// flynumber is the last one added. Moving it to the zones' parent drops childCount at once,
    /// and returning its slot lets the next add refill the same place.
    /// </summary>
    IEnumerator LeftOff()
    {
        int index = flynumber;
        // Nothing to remove when no animal has been placed.
        if (index == 0)
        { yield break; }

        Transform childTran = transform.GetChild(flynumber);
        Transform parent = childTran.parent.parent;
        childTran.SetParent(parent);
        soundMgr.PlayShort("littleanimalfriends_sound", "animalfly", 0.1f);
        AnimalPlay ap = childTran.GetComponent<AnimalPlay>();
        ap.StartCoroutine(ap.AnimalFlyOff(false));

        GetTargetBackLastPos();
    }

    /// <summary>
    /// Mirror of LeftEnter for the right zone. It excludes the middle species and the species of
    /// the left zone's first animal, and the raised start heights apply when x lands right of 330.
    /// </summary>
    IEnumerator RightEnter()
    {
        if (transform.childCount == 10)
        { yield break; }
        List<string> allAnimals = new List<string>()
        {
            "Bee",
            "Cat",
            "Tortoise",
            "chook",
            "duck",
            "pig",
            "sheep"
        };
        Transform middle = transform.parent.Find("middle");
        Transform left = transform.parent.Find("left");
        string animal_name = string.Empty;
        int index = transform.childCount;

        if (index == 1)
        {
            if (middle.childCount > 0)
            {
                Transform trans = middle.GetChild(0);
                allAnimals.Remove(trans.name);
            }
            if (left.childCount > 1)
            {
                Transform tran = left.GetChild(1);
                allAnimals.Remove(tran.name);
            }
            animal_name = allAnimals[Random.Range(0, allAnimals.Count)];
        }
        else
        {
            animal_name = transform.GetChild(1).name;
        }

        float xMin = -500f;
        float xMax = 500f;
        float yMin = -700f;

        float posX = Random.Range(xMin, xMax);
        float yMax = 0f;
        float posY = 0f;
        if (posX > 330f)
        {
            yMax = 0f;
            posY = Random.Range(yMin, yMax);
        }
        else
        {
            posY = yMin;
        }
        Vector3 initPos = new Vector3(posX, posY, 0);
        GameObject animal = ResManager.GetPrefab("littleanimalfriends_prefab", animal_name);
        Transform parent = GameObject.Find("right").transform;
        Vector3 scale = animal.transform.localScale;
        animal.transform.SetParent(parent);
        animal.transform.localScale = scale;
        animal.name = animal_name;
        soundMgr.PlayShort("littleanimalfriends_sound", "animalfly", 0.1f);
        AnimalPlay ap = animal.AddComponent<AnimalPlay>();
        ap.Init(initPos, GetTargetPos());

        posX = Random.Range(xMin, xMax);

        initPos = new Vector3(posX, yMin, 0);
    }

    /// <summary>
    /// Same steps as LeftOff, acting on the children of the instance it runs on.
    /// </summary>
    IEnumerator RightOff()
    {
        int index = flynumber;
        if (index == 0)
        { yield break; }

        Transform childTran = transform.GetChild(flynumber);
        Transform parent = childTran.parent.parent;
        childTran.SetParent(parent);
        soundMgr.PlayShort("littleanimalfriends_sound", "animalfly", 0.1f);
        AnimalPlay ap = childTran.GetComponent<AnimalPlay>();
        ap.StartCoroutine(ap.AnimalFlyOff(false));

        GetTargetBackLastPos();
    }

    /// <summary>
    /// Runs when the left confirm button is released. The left count leaves out the button child,
    /// while the middle zone has no button. When left is one less than middle, for example 3
    /// against 4, clickLeft is set and the button, add and sub stop taking raycasts, which locks
    /// the answer. TCheck runs whether or not the counts matched.
    /// </summary>
    IEnumerator CheckLeft()
    {
        int _leftN = transform.childCount - 1;
        Transform middle = transform.parent.Find("middle");
        int _middleN = middle.childCount;
        if (_leftN == _middleN - 1)
        {
            clickLeft = true;
            Transform btnTran = this.transform.Find("btnleft");
            btnTran.GetComponent<Image>().raycastTarget = false;
            btnTran.Find("add").GetComponent<Image>().raycastTarget = false;
            btnTran.Find("sub").GetComponent<Image>().raycastTarget = false;
        }
        StartCoroutine(TCheck());
        yield break;
    }
    /// <summary>
    /// Same as CheckLeft for the right zone, which must hold one more than the middle, for example
    /// 5 against 4. A match sets clickRight and locks the right controls.
    /// </summary>
    IEnumerator CheckRight()
    {
        int _rightN = transform.childCount - 1;
        Transform middle = transform.parent.Find("middle");
        int _middleN = middle.childCount;
        if (_rightN == _middleN + 1)
        {
            clickRight = true;
            Transform btnTran = this.transform.Find("btnright");
            btnTran.GetComponent<Image>().raycastTarget = false;
            btnTran.Find("add").GetComponent<Image>().raycastTarget = false;
            btnTran.Find("sub").GetComponent<Image>().raycastTarget = false;
        }
        StartCoroutine(TCheck());
        yield break;
    }

    /// <summary>
    /// Builds the controls for a side zone; the middle zone gets none. The confirm button becomes
    /// child 0, with the add and sub images and a number circle under it, and each gets pointer
    /// down and up handlers that swap sprites and play sounds.
    /// </summary>
    IEnumerator RegisterButtonClick()
    {
        string name = this.name;
        switch (name)
        {
            case "left":
                {
                    Image btnLeftImage = UguiMaker.newImage("btnleft", transform, "littleanimalfriends_sprite",
                   "btnRightUp", true, LoadResourcesEnum.Ab);
                    btnLeftImage.SetNativeSize();
                    GameObject g = UguiMaker.InitGameObj(btnLeftImage.gameObject, transform, "btnleft", new Vector3(942, -300f, 0f), Vector3.one);

                    Image add = UguiMaker.newImage("add", btnLeftImage.rectTransform, "littleanimalfriends_sprite",
                        "addUp", true, LoadResourcesEnum.Ab);
                    add.SetNativeSize();
                    UguiMaker.InitGameObj(add.gameObject, btnLeftImage.rectTransform, "add", new Vector3(-940f, 40f, 0f), Vector3.one * 1.5f);

                    Image sub = UguiMaker.newImage("sub", btnLeftImage.rectTransform, "littleanimalfriends_sprite",
                        "subUp", true, LoadResourcesEnum.Ab);
                    sub.SetNativeSize();
                    UguiMaker.InitGameObj(sub.gameObject, btnLeftImage.rectTransform, "sub", new Vector3(-940f, -40f, 0f), Vector3.one * 1.5f);

                    Image bgL = UguiMaker.newImage("numberBGL", btnLeftImage.rectTransform, "littleanimalfriends_sprite",
                        "circle", false, LoadResourcesEnum.Ab);
                    // Shows the left zone's animal count, starting at 0. The add and sub loops
                    // keep it up to date.
                    _text = UguiMaker.newText("leftNumber", bgL.rectTransform);

                    _text.text = "0";
                    _text.fontSize = 40;
                    _text.font = Font.CreateDynamicFontFromOSFont("Arial", 40);
                    _text.raycastTarget = false;
                    _text.alignment = TextAnchor.MiddleCenter;
                    UguiMaker.InitGameObj(bgL.gameObject, btnLeftImage.rectTransform, "numberBGL", new Vector3(-1025f, 0f, 0f), Vector3.one);

                    // Pressing only swaps the sprite and plays a sound. The answer is checked on
                    // release.
                    EventTriggerListener.Get(btnLeftImage.gameObject).onDown = go =>
                    {
                        btnLeftImage.sprite = ResManager.GetSprite("littleanimalfriends_sprite",
                      "btnRightDown", LoadResourcesEnum.Ab);
                        soundMgr.PlayShort("littleanimalfriends_sound", "buttonDown", 0.2f);
                    };
                    EventTriggerListener.Get(btnLeftImage.gameObject).onUp = go =>
                    {
                        btnLeftImage.sprite = ResManager.GetSprite("littleanimalfriends_sprite",
                      "btnRightUp", LoadResourcesEnum.Ab);
                        soundMgr.PlayShort("littleanimalfriends_sound", "buttonUp", 0.2f);
                        StartCoroutine(CheckLeft());
                    };

                    // Holding add sets isAddDown and starts a loop that adds one animal every half
                    // second. Releasing clears the flag, which ends the loop.
                    EventTriggerListener.Get(add.gameObject).onDown = go =>
                    {
                        add.sprite = ResManager.GetSprite("littleanimalfriends_sprite",
                           "addDown", LoadResourcesEnum.Ab);
                        soundMgr.PlayShort("littleanimalfriends_sound", "add_sub", 0.2f);
                        isAddDown = true;
                        StartCoroutine(LeftEnterOneByOne());

                    };
                    EventTriggerListener.Get(add.gameObject).onUp = go =>
                    {
                        isAddDown = false;
                        add.sprite = ResManager.GetSprite("littleanimalfriends_sprite",
                           "addUp", LoadResourcesEnum.Ab);

                    };
                    // Holding sub removes animals the same way, controlled by isMinusDown.
                    EventTriggerListener.Get(sub.gameObject).onDown = go =>
                    {
                        sub.sprite = ResManager.GetSprite("littleanimalfriends_sprite",
                           "subDown", LoadResourcesEnum.Ab);
                        soundMgr.PlayShort("littleanimalfriends_sound", "add_sub", 0.2f);
                        isMinusDown = true;
                        StartCoroutine(LeftOffOneByOne());

                    };
                    EventTriggerListener.Get(sub.gameObject).onUp = go =>
                    {
                        isMinusDown = false;
                        sub.sprite = ResManager.GetSprite("littleanimalfriends_sprite",
                           "subUp", LoadResourcesEnum.Ab);
                    };
                }
                break;
            case "right":
                {
                    Image btnRightImage = UguiMaker.newImage("btnright", transform, "littleanimalfriends_sprite",
                   "btnRightUp", true, LoadResourcesEnum.Ab);
                    btnRightImage.SetNativeSize();
                    GameObject g = UguiMaker.InitGameObj(btnRightImage.gameObject, transform, "btnright", new Vector3(182f, -300f, 0f), Vector3.one);

                    Image add = UguiMaker.newImage("add", btnRightImage.rectTransform, "littleanimalfriends_sprite",
                        "addUp", true, LoadResourcesEnum.Ab);
                    btnRightImage.SetNativeSize();
                    UguiMaker.InitGameObj(add.gameObject, btnRightImage.rectTransform, "add", new Vector3(-180f, 40f, 0f), Vector3.one * 1.5f);

                    Image sub = UguiMaker.newImage("sub", btnRightImage.rectTransform, "littleanimalfriends_sprite",
                        "subUp", true, LoadResourcesEnum.Ab);
                    sub.SetNativeSize();
                    UguiMaker.InitGameObj(sub.gameObject, btnRightImage.rectTransform, "sub", new Vector3(-180f, -40f, 0f), Vector3.one * 1.5f);

                    Image bgR = UguiMaker.newImage("numberBGR", btnRightImage.rectTransform, "littleanimalfriends_sprite",
                        "circle", false, LoadResourcesEnum.Ab);
                    // Right zone label, updated by the right add and sub loops.
                    _textR = UguiMaker.newText("leftNumber", bgR.rectTransform);

                    _textR.text = "0";
                    _textR.fontSize = 40;
                    _textR.font = Font.CreateDynamicFontFromOSFont("Arial", 40);
                    _textR.raycastTarget = false;
                    _textR.alignment = TextAnchor.MiddleCenter;
                    UguiMaker.InitGameObj(bgR.gameObject, btnRightImage.rectTransform, "numberBGR", new Vector3(-272, 0f, 0f), Vector3.one);
                    EventTriggerListener.Get(btnRightImage.gameObject).onDown = go =>
                    {
                        btnRightImage.sprite = ResManager.GetSprite("littleanimalfriends_sprite",
                      "btnRightDown", LoadResourcesEnum.Ab);
                        soundMgr.PlayShort("littleanimalfriends_sound", "buttonDown", 0.2f);
                    };
                    EventTriggerListener.Get(btnRightImage.gameObject).onUp = go =>
                    {
                        btnRightImage.sprite = ResManager.GetSprite("littleanimalfriends_sprite",
                      "btnRightUp", LoadResourcesEnum.Ab);
                        soundMgr.PlayShort("littleanimalfriends_sound", "buttonUp", 0.2f);
                        StartCoroutine(CheckRight());
                    };

                    EventTriggerListener.Get(add.gameObject).onDown = go =>
                    {
                        add.sprite = ResManager.GetSprite("littleanimalfriends_sprite",
                           "addDown", LoadResourcesEnum.Ab);
                        soundMgr.PlayShort("littleanimalfriends_sound", "add_sub", 0.2f);
                        isAddDown = true;

                        StartCoroutine(RightEnterOneByOne());
                    };
                    EventTriggerListener.Get(add.gameObject).onUp = go =>
                    {
                        isAddDown = false;
                        add.sprite = ResManager.GetSprite("littleanimalfriends_sprite",
                           "addUp", LoadResourcesEnum.Ab);

                    };
                    EventTriggerListener.Get(sub.gameObject).onDown = go =>
                    {
                        sub.sprite = ResManager.GetSprite("littleanimalfriends_sprite",
                           "subDown", LoadResourcesEnum.Ab);
                        soundMgr.PlayShort("littleanimalfriends_sound", "add_sub", 0.2f);
                        isMinusDown = true;

                        StartCoroutine(RightOffOneByOne());

                    };
                    EventTriggerListener.Get(sub.gameObject).onUp = go =>
                    {
                        isMinusDown = false;
                        sub.sprite = ResManager.GetSprite("littleanimalfriends_sprite",
                           "subUp", LoadResourcesEnum.Ab);
                    };

                    // The right confirm button's own image starts disabled, so it is hidden and
                    // takes no clicks. TCheck enables it once the left answer is locked.
                    btnRightImage.GetComponent<Image>().enabled = false;
                }
                break;
        }
        yield break;
    }

    /// <summary>
    /// Adds one animal, updates the label, then waits 0.5 seconds while add is held. The loop
    /// starts only if fewer than ten children exist, for example with 4 animals leftNumber is 5.
    /// Because i only increases, the loop ends through the isAddDown checks, and LeftEnter itself
    /// stops adding at nine animals.
    /// </summary>
    private IEnumerator LeftEnterOneByOne()
    {
        WaitForSeconds wf = new WaitForSeconds(0.5f);
        int leftNumber = 10 - transform.childCount;
        for (int i = leftNumber; i > 0; i++)
        {
            if (!isAddDown)
            {
                break;
            }
            StartCoroutine(LeftEnter());
            leftNumber = 10 - transform.childCount;
            // The label counts animals only, leaving out the button child.
            _text.text = (transform.childCount - 1).ToString();
            if (!isAddDown)
            {
                break;
            }
            yield return wf;
        }
    }
    /// <summary>
    /// Removes one animal every 0.5 seconds while sub is held. The loop does not start when the
    /// zone has no animals, and LeftOff ignores calls once flynumber is 0.
    /// </summary>
    private IEnumerator LeftOffOneByOne()
    {
        WaitForSeconds wf = new WaitForSeconds(0.5f);
        int leftNumber = transform.childCount - 1;
        for (int i = leftNumber; i > 0; i++)
        {
            if (!isMinusDown)
            {
                break;
            }
            StartCoroutine(LeftOff());
            leftNumber = transform.childCount - 1;
            // LeftOff has already reparented the animal, so this count already reflects the
            // removal.
            _text.text = leftNumber.ToString();

            if (!isMinusDown)
            {
                break;
            }
            yield return wf;
        }
    }

    /// <summary>
    /// Right zone version of LeftEnterOneByOne, writing the count to _textR.
    /// </summary>
    private IEnumerator RightEnterOneByOne()
    {
        WaitForSeconds wf = new WaitForSeconds(0.5f);
        int leftNumber = 10 - transform.childCount;
        for (int i = leftNumber; i > 0; i++)
        {
            if (!isAddDown)
            {
                break;
            }
            StartCoroutine(RightEnter());
            leftNumber = 10 - transform.childCount;

            _textR.text = (transform.childCount - 1).ToString();
            if (!isAddDown)
            {
                break;
            }
            yield return wf;
        }
    }

    /// <summary>
    /// Right zone version of LeftOffOneByOne, writing the count to _textR.
    /// </summary>
    private IEnumerator RightOffOneByOne()
    {
        WaitForSeconds wf = new WaitForSeconds(0.5f);
        int leftNumber = transform.childCount - 1;
        for (int i = leftNumber; i > 0; i++)
        {
            if (!isMinusDown)
            {
                break;
            }
            StartCoroutine(RightOff());
            leftNumber = transform.childCount - 1;

            _textR.text = leftNumber.ToString();
            if (!isMinusDown)
            {
                break;
            }
            yield return wf;
        }
    }

    /// <summary>
    /// Judges both side zones after either confirm. Success needs left = middle - 1 and right =
    /// middle + 1; with a middle of 4 that means 3 and 5. On success it rewards, announces the
    /// counts, clears the board and resets the round. Otherwise it plays failure and records an
    /// error, unless the left answer has just been locked.
    /// </summary>
    private IEnumerator TCheck()
    {
        Transform parent = transform.parent;
        Transform middle = parent.Find("middle");
        Transform left = parent.Find("left");
        Transform right = parent.Find("right");
        // Once the left answer is locked, the right confirm button is revealed. Child 0 of right
        // is btnright.
        if (clickLeft)
        {
            Transform _btn = right.GetChild(0);
            _btn.GetComponent<Image>().enabled = true;
        }

        int _leftN = left.childCount - 1;
        int _rightN = right.childCount - 1;
        int _middleN = middle.childCount;
        // Both sides are tested together here, so success needs both answers in place even though
        // each confirm checked only its own side.
        if (_leftN == _middleN - 1 && _rightN == _middleN + 1)
        {//可以做题
            // The right button stops taking raycasts so the round cannot be confirmed again during
            // the reward.
            Transform btnTran = right.Find("btnright");
            btnTran.GetComponent<Image>().raycastTarget = false;
            btnTran.Find("add").GetComponent<Image>().raycastTarget = false;
            btnTran.Find("sub").GetComponent<Image>().raycastTarget = false;
            //正确
            GameObject effect = ResManager.GetPrefab("littleanimalfriends_prefab", "effect_star");
            UguiMaker.InitGameObj(effect, transform.parent, "effect", new Vector3(562.0f, -287f, 0f), Vector3.one);
            ParticleSystem ps = effect.GetComponent<ParticleSystem>();
            // The star effect plays once and is destroyed two seconds later.
            if (!ps.isPlaying)
            {
                soundMgr.PlayOnly("littleanimalfriends_sound", "stareffect", 0.2f, false);
                ps.Play();
                Destroy(effect, 2f);
            }
            Transform animalChild = null;
            // Side zone loops start at 1 to skip the button child. The middle loop starts at 0
            // because that zone has no button.
            for (int i = 1; i < left.childCount; i++)
            {
                animalChild = left.GetChild(i);
                AnimalPlay play = animalChild.GetComponent<AnimalPlay>();
                play.PlaySuccess(false);
            }
            for (int i = 1; i < right.childCount; i++)
            {
                animalChild = right.GetChild(i);
                AnimalPlay play = animalChild.GetComponent<AnimalPlay>();
                play.PlaySuccess(false);
            }
            for (int i = 0; i < middle.childCount; i++)
            {
                AnimalPlay play = middle.GetChild(i).GetComponent<AnimalPlay>();
                play.PlaySuccess(false);
            }
            GlobalParam.AddQuesCorrect();

            yield return new WaitForSeconds(2f);
            // Any sound on the AudioSource two levels up is stopped before the count announcement
            // starts.
            AudioSource _audio = transform.parent.parent.GetComponent<AudioSource>();
            if (_audio.isPlaying)
            {
                _audio.Stop();
            }

            int left_animalCount = left.childCount - 1;
            int right_animalCount = right.childCount - 1;
            int middle_animalCount = middle.childCount;
            // Both branches queue the left, right and middle counts with tip clips, adding the
            // GetTipsLastName suffix to every clip name. They differ only in whether the middle
            // count comes before or after its tip clip.
            if (ApkInfo.IsChinese())
            {
                soundMgr.PlaySoundList(
                    "littleanimalfriends_sound",
                    new List<string>() {
                        left_animalCount.ToString() + ApkInfo.GetTipsLastName(),"game-tips3-2-6-5"+ ApkInfo.GetTipsLastName(),
                        right_animalCount.ToString() + ApkInfo.GetTipsLastName(),"game-tips3-2-6-6" + ApkInfo.GetTipsLastName(),
                         middle_animalCount.ToString() + ApkInfo.GetTipsLastName(),"game-tips3-2-6-7" + ApkInfo.GetTipsLastName(),
                    });
            }
            else {
                soundMgr.PlaySoundList(
           "littleanimalfriends_sound",
           new List<string>() {
                        left_animalCount.ToString() + ApkInfo.GetTipsLastName(),"game-tips3-2-6-5"+ ApkInfo.GetTipsLastName(),
                        right_animalCount.ToString() + ApkInfo.GetTipsLastName(),"game-tips3-2-6-6" + ApkInfo.GetTipsLastName(),"game-tips3-2-6-7" + ApkInfo.GetTipsLastName(),
                         middle_animalCount.ToString() + ApkInfo.GetTipsLastName(),
           });
            }
            Image _imageM = UguiMaker.newImage("numberBGM", transform.parent, "littleanimalfriends_sprite",
                      "circle", false, LoadResourcesEnum.Ab);

            // The middle number circle is created at zero scale under the zones' parent, and
            // ShowNumberMiddle is then started on it.
            UguiMaker.InitGameObj(_imageM.gameObject, transform.parent, "middleText", new Vector3(-60f, -300f, 0f), Vector3.zero);

            Text _textM = UguiMaker.newText("middleNumber", _imageM.rectTransform);
            _textM.text = middle_animalCount.ToString();
            _textM.fontSize = 40;
            _textM.font = Font.CreateDynamicFontFromOSFont("Arial", 40);
            _textM.raycastTarget = false;
            _textM.alignment = TextAnchor.MiddleCenter;
            _textM.rectTransform.localScale = Vector3.one;

            NumberShow ns = _imageM.GetComponent<NumberShow>();
            if (ns == null)
            {
                ns = _imageM.gameObject.AddComponent<NumberShow>();
            }
            ns.StartCoroutine(ns.ShowNumberMiddle());
            // The existing right and left number circles are found through their buttons and given
            // NumberShow components too.
            Transform _textR = btnTran.Find("numberBGR");
            ns = _textR.gameObject.AddComponent<NumberShow>();
            ns.StartCoroutine(ns.ShowNumber());


            Transform btnLeft = left.transform.Find("btnleft");
            Transform _textL = btnLeft.Find("numberBGL");
            ns = _textL.gameObject.AddComponent<NumberShow>();
            ns.StartCoroutine(ns.ShowNumber());

            // Animals leave in the order left, middle, right, one second apart. SetAsLastSibling
            // puts each group on top while it flies off.
            yield return new WaitForSeconds(6f);

            left.SetAsLastSibling();
            for (int i = 1; i < left.childCount; i++)
            {
                animalChild = left.GetChild(i);
                AnimalPlay play = animalChild.GetComponent<AnimalPlay>();
                play.StartCoroutine(play.AnimalFlyOff(true));
            }

            yield return new WaitForSeconds(1f);

            middle.SetAsLastSibling();
            for (int i = 0; i < middle.childCount; i++)
            {
                AnimalPlay play = middle.GetChild(i).GetComponent<AnimalPlay>();
                play.StartCoroutine(play.AnimalFlyOff(true));
            }

            yield return new WaitForSeconds(1f);

            right.SetAsLastSibling();
            for (int i = 1; i < right.childCount; i++)
            {
                animalChild = right.GetChild(i);
                AnimalPlay play = animalChild.GetComponent<AnimalPlay>();
                play.StartCoroutine(play.AnimalFlyOff(true));
            }

            yield return new WaitForSeconds(3f);

            // After the last group leaves, the shared flags clear so the next round starts with
            // both answers open, and LA2 resets its data.
            clickLeft = clickRight = false;

            LittleAnimalFriendsCtrl.gInstanse.LA2.ResetData();
        }
        else if (name != "left" || !clickLeft)
        {
            Transform animalChild = null;
            for (int i = 1; i < left.childCount; i++)
            {
                animalChild = left.GetChild(i);
                AnimalPlay play = animalChild.GetComponent<AnimalPlay>();
                play.PlayFail();
            }
            for (int i = 0; i < middle.childCount; i++)
            {
                AnimalPlay play = middle.GetChild(i).GetComponent<AnimalPlay>();
                play.PlayFail();
            }
            for (int i = 1; i < right.childCount; i++)
            {
                animalChild = right.GetChild(i);
                AnimalPlay play = animalChild.GetComponent<AnimalPlay>();
                play.PlayFail();
            }
            GlobalParam.AddQuesError();

        }
    }
    /// <summary>
    /// Hands out the current initPos and advances it along the row, wrapping after x=110 to x=-110
    /// one row 150 lower. Starting from (-110,110), the slots run (0,110), (110,110), (-110,-40)
    /// and so on down to y=-190. The slot is pushed onto posBackList and counted in flynumber.
    /// </summary>
    Vector3 GetTargetPos()
    {
        Vector3 posReturn = initPos;
        float targetPosX = posReturn.x;
        float targetPosY = posReturn.y;
        float posX = targetPosX + 110f;
        if (posReturn.x == 110)
        {
            initPos = new Vector3(-110, targetPosY - 150, 0);
        }
        else
        {
            initPos = new Vector3(posX, targetPosY, 0);
        }

        posBackList.Add(posReturn);
        flynumber += 1;
        return posReturn;
    }

    /// <summary>
    /// Undoes the latest GetTargetPos. It pops the last slot, makes it the next one to hand out and
    /// lowers flynumber. An empty list leaves everything unchanged.
    /// </summary>
    void GetTargetBackLastPos()
    {
        int index = posBackList.Count;
        if (index == 0)
        { return; }
        Vector3 returnPos = posBackList[index - 1];
        // Remove drops the first equal entry, which is the last one here because the handed-out
        // slots are consecutive and all distinct.
        posBackList.Remove(returnPos);
        initPos = returnPos;
        flynumber -= 1;
    }
}

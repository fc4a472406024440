/*
 * Runs a two-stage fruit-exchange question on a UGUI canvas. Init starts TInit, which walks a cat
 * and a second animal in, shows two fish against 2 to 4 fruit, and offers "change" and "nochange"
 * images. Update raycasts mouse presses onto BoxColliders. While isFirst is true, a "change" press
 * goes to CreateTab, which records a trade as a tab under tabPar, and a "nochange" press goes to
 * ChangeAnimal, which swaps the offered animal and fruit. After the second recorded trade, the
 * player sets num with add and minus buttons, and a submit press compares num with answer, which
 * is derived from the two tabs. canClick blocks input while coroutines animate, and objects are
 * found again by name with transform.Find, so those names must stay unchanged.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The parent of this transform must have a child named bg, because the final Settle moves tabPar
/// under it.
/// </summary>
public class ExchangeFoodLevel1 : MonoBehaviour
{
    /// <summary>
    /// Holds the animals that can appear on the right, in the order Common.BreakRank returns. An
    /// animal that crosses to the left is removed, so later picks cycle only through the rest.
    /// </summary>
    private List<string> animalFList;
    /// <summary>
    /// Holds the fruit names to cycle through. The fruit given to the left display in a trade is
    /// removed, so the next offer takes the first remaining entry.
    /// </summary>
    private List<string> fruits;

    private bool canClick;  //是否可以点击
    private bool clicked;   //是否点击过
    private bool isDown;    //hand是否向下移动
    /// <summary>
    /// CreateTab increments this inside its own test, so the first change press sees 1 and the
    /// second sees 2, and these values choose its branches.
    /// </summary>
    private int changeid;   //创建果盘的次数
    /// <summary>
    /// Counts the fruit the player has placed in the answer display. Add caps it at 10, minus stops
    /// it at 0, and submit compares it with answer.
    /// </summary>
    private int num;
    /// <summary>
    /// Holds the number of fruit offered on the right, from 2 to 4.
    /// </summary>
    private int fnum;
    /// <summary>
    /// Names the animal currently on the right. It is also that animal's child name under
    /// animalPar, which Find relies on.
    /// </summary>
    private string animalStr = string.Empty;
    private string fruitstr = string.Empty;

    /// <summary>
    /// Names the animal on the left. That animal sits directly under this transform and is looked
    /// up there with Find.
    /// </summary>
    private string curLeftAnimal = string.Empty;

    /// <summary>
    /// Holds the expected value of num. It is computed once, when the answer stage is built in
    /// CreateTab.
    /// </summary>
    private int answer;
    /// <summary>
    /// True while change and nochange presses are handled. The second trade sets it false, which
    /// switches Update to add, minus and submit.
    /// </summary>
    private bool isFirst = true;
    /// <summary>
    /// Init does not reset this, so the first correct answer replays the level and the second ends
    /// it.
    /// </summary>
    private bool isFirstPlay = true;

    private Transform cat{set;get;}
    private Transform extab { set; get; }
    /// <summary>
    /// Stays non-null from a press until its release, and while it is set Update ignores new
    /// presses.
    /// </summary>
    private Transform mSelect{ set; get; }//选中物体
    private Transform buttonPar { set; get; }
    private Transform tabPar{ set; get; }
    private Transform animalPar{set; get; }
    private Transform mhand{set; get; }
    /// <summary>
    /// The submit image is named button_up, so Update's final else branch treats a press on it as a
    /// submit.
    /// </summary>
    private Image button { set; get; }
    private Image qm { set; get; }

    private Sprite btnUp{set; get; }
    private Sprite btnDown{set; get; }
    private ParticleSystem effect{ set; get; }

    public void Init()
    {
        // Resets only the per-round flags and counters. The lists and object references are
        // replaced as TInit and CreateTab rebuild the scene.
        canClick = false;  //是否可以点击
        clicked = false;    //是否点击过
        isDown = false;    //hand是否向下移动
        isFirst = true;    //题型最初状态
        changeid = 0;   //创建果盘的次数
        num = 0;
        fnum = 0;
        StartCoroutine(TInit());
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private IEnumerator TInit()
    {
        // This wait gives objects destroyed by Settle, before it calls Init, time to go before new
        // objects with the same names are created and found by name.
        yield return new WaitForSeconds(0.1f);

        cat = ResManager.GetPrefab("exchangefood_prefab", "cat").transform;
        // The cat is created at scale zero. Its EFSpine is configured only after Init and a
        // further 0.1 s wait.
        UguiMaker.InitGameObj(cat.gameObject, transform, "cat", new Vector3(-840, -370, 0), Vector3.zero);
        SetRotEnter(cat);
        EFSpine catSpine = cat.gameObject.AddComponent<EFSpine>();
        catSpine.Init();
        yield return new WaitForSeconds(0.1f);
        catSpine.initPos = new Vector3(-860, -370, 0);
        catSpine.targetPos = new Vector3(-270, -370, 0);
        catSpine.speed = 10;
        ExchangeFoodCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
        catSpine.CtrlMove();
        // CreateTab and ChangeAnimal find the left animal through this name.
        curLeftAnimal = "cat";

        ExchangeFoodCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-3-18-1" + ApkInfo.GetTipsLastName(), 1f, true);

        animalPar = UguiMaker.newGameObject("animalPar", transform).transform;
        UguiMaker.InitGameObj(animalPar.gameObject, transform, "animalP", Vector3.zero, Vector3.one);
        // The first entry of the reordered list becomes the right-hand animal. It is parented
        // under animalPar, apart from the cat, which sits directly under this transform.
        animalFList = new List<string>() { "cow", "duck", "dog", "horse" };
        animalFList = Common.BreakRank<string>(animalFList);
        animalStr = animalFList[0];
        Transform animalF = ResManager.GetPrefab("exchangefood_prefab", animalFList[0]).transform;
        UguiMaker.InitGameObj(animalF.gameObject, animalPar, animalFList[0], new Vector3(-840, -370, 0), Vector3.zero);
        SetRotEnter(animalF);
        EFSpine animalSpine = animalF.gameObject.AddComponent<EFSpine>();
        animalSpine.Init();
        yield return new WaitForSeconds(0.1f);
        animalSpine.initPos = new Vector3(860, -370, 0);
        animalSpine.targetPos = new Vector3(270, -370, 0);
        animalSpine.speed = 10;
        ExchangeFoodCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
        animalSpine.CtrlMove();

        yield return new WaitForSeconds(1.8f);
        animalSpine.Play_Idle();
        catSpine.Play_Idle();

        extab = UguiMaker.newGameObject("exTab", transform).transform;
        UguiMaker.InitGameObj(extab.gameObject, transform, "exTab", new Vector3(-290, 500, 0), Vector3.one);
        string[] exname = new string[] { "change", "nochange" };
        Vector3[] pos = new Vector3[] { new Vector3(-100, 0, 0), new Vector3(100, 0, 0) };
        Image img = null;
        BoxCollider bc = null;
        for (int i = 0; i < exname.Length; i++)
        {
            // The sprite name carries the ApkInfo.GetTipsLastName() suffix, but the object name
            // stays "change" or "nochange", which is what Update compares.
            img = UguiMaker.newImage(string.Empty, extab, "exchangefood_sprite", exname[i] + ApkInfo.GetTipsLastName());
            UguiMaker.InitGameObj(img.gameObject, extab, exname[i], pos[i]);
            // The BoxCollider is sized from sizeDelta so that Physics.Raycast in Update can hit
            // this UI image.
            bc = img.gameObject.AddComponent<BoxCollider>();
            bc.center = Vector3.zero;
            bc.size = img.rectTransform.sizeDelta;
            img.gameObject.AddComponent<EFTab>();
        }
        // extab's own EFTab slides the pair from y 500 to 80. It also sits at index 0 of the
        // GetComponentsInChildren result used later, which is why that loop starts at 1.
        EFTab eft = extab.gameObject.AddComponent<EFTab>();
        eft.initPos = new Vector3(-290, 500, 0);
        eft.tarPos = new Vector3(-290, 80, 0);
        eft.initScale = Vector3.one;
        eft.tarScale = Vector3.one;
        eft.CtrlMove();

        Image disL = UguiMaker.newImage("display", transform, "exchangefood_sprite", "displayFrame");
        UguiMaker.InitGameObj(disL.gameObject, transform, "displayL", new Vector3(-290, -500, 0), Vector3.one * 0.7f);
        pos = new Vector3[] { new Vector3(-130, 0, 0), new Vector3(130, 0, 0) };
        for (int i = 0; i < 2; i++)
        {
            img = UguiMaker.newImage(string.Empty, disL.transform, "exchangefood_sprite", "fish");
            UguiMaker.InitGameObj(img.gameObject, disL.transform, "fish" + i, pos[i], Vector3.one * 1.5f);
            img.gameObject.AddComponent<EFTab>();
        }
        eft = disL.gameObject.AddComponent<EFTab>();
        eft.initPos = new Vector3(-290, -500, 0);
        // Here -360 + 22 gives a resting y of -338.
        eft.tarPos = new Vector3(-290, -360 + 22, 0);
        eft.initScale = Vector3.one * 0.7f;
        eft.tarScale = Vector3.one * 0.7f;
        eft.CtrlMove();

        Image disR = UguiMaker.newImage("display", transform, "exchangefood_sprite", "displayFrame");
        UguiMaker.InitGameObj(disR.gameObject, transform, "displayR", new Vector3(270, -500, 0), Vector3.one * 0.7f);
        pos = new Vector3[] { new Vector3(-130, 0, 0), new Vector3(130, 0, 0), new Vector3(-130, 0, 0), new Vector3(130, 0, 0) };
        fruits = new List<string>() { "apple", "carrot", "peach", "pear" };
        // Integer Random.Range excludes 1001, so the value falls between 101 and 1000, and % 4 can
        // select any of the four fruits.
        string fruitname = fruits[UnityEngine.Random.Range(101, 1001) % fruits.Count];
        fruitstr = fruitname;
        // The result is 2, 3 or 4. For example, 250 % 3 = 1 gives fnum 3.
        fnum = UnityEngine.Random.Range(101, 1001) % 3 + 2;
        List<Vector3> posList = SetFruitPos(fnum);
        Vector3 temp = Vector3.zero;

        // Four images are always created so that ChangeAnimal can reuse them. An index beyond
        // posList's length places its image at the origin.
        for (int i = 0; i < 4; i++)
        {
            if (i <= posList.Count - 1)
            {
                temp = posList[i];
            }
            else
            {
                temp = Vector3.zero;
            }
            img = UguiMaker.newImage(string.Empty, disR.transform, "exchangefood_sprite", fruitname);
            UguiMaker.InitGameObj(img.gameObject, disR.transform, fruitname, temp);
            img.gameObject.AddComponent<EFTab>();
            // Hidden images are skipped by later GetComponentsInChildren calls, which ignore
            // inactive objects by default. That keeps those counts equal to fnum.
            if (i > (fnum - 1))
            {
                img.gameObject.SetActive(false);
            }
        }
        eft = disR.gameObject.AddComponent<EFTab>();
        eft.initPos = new Vector3(270, -500, 0);
        eft.tarPos = new Vector3(270, -360 + 22, 0);
        eft.initScale = Vector3.one * 0.7f;
        eft.tarScale = Vector3.one * 0.7f;
        eft.CtrlMove();

        // Each recorded trade adds one tab under tabPar. The answer later reads child 0 and child
        // 1.
        tabPar = UguiMaker.newGameObject("tabPar", transform).transform;
        UguiMaker.InitGameObj(tabPar.gameObject, transform, "tabPar", Vector3.zero, Vector3.one);

        yield return new WaitForSeconds(5f);
        string[] exsoundname = new string[] { "exchange", "noexchange" };
        EFTab[] extabs = extab.GetComponentsInChildren<EFTab>();
        // extabs[0] is extab itself, so i - 1 maps the change and nochange children to their
        // sounds in order.
        for (int i = 1; i < extabs.Length; i++)
        {
            ExchangeFoodCtrl.gInstanse.mSound.PlayShortDefaultAb(exsoundname[i - 1] + ApkInfo.GetTipsLastName());
            extabs[i].CtrlBlinkScale();
            yield return new WaitForSeconds(1f);
        }

        // Input opens only after both tabs have been announced, about 7 s after the tables appear.
        canClick = true;
    }

    private void Update()
    {
        if (!canClick)
        {
            return;
        }

        // A press registers only when nothing is selected.
        if (mSelect == null)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // The cast uses Camera.main and 3D physics. The BoxColliders added in this class
                // are what make these UI images hittable.
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                //确定点击的物体
                if (Physics.Raycast(ray, out hit))
                {
                    ExchangeFoodCtrl.gInstanse.mSound.PlayShortDefaultAb("button_down");
                    mSelect = hit.transform;
                    // The hit object is enlarged while held and restored to scale one on release.
                    mSelect.localScale = Vector3.one * 1.2f;
                }
                // The hint-hand handling below applies only in the answer stage, after mhand has
                // been created.
                if (!isFirst && mSelect != null)
                {
                    if (!clicked)
                    {
                        clicked = true;
                        // Layer 10 is given to add and minus in CreateTab. A first press on one of
                        // them moves the hand to (600, -350) instead of hiding it, while any other
                        // first press, and every later press, hides the hand.
                        if (mSelect.gameObject.layer == 10)
                        {
                            if (!isDown && mhand.gameObject.activeSelf)
                            {
                                mhand.transform.localPosition = new Vector3(600, -350, 0);
                            }
                        }
                        else
                        {
                            if (mhand.gameObject.activeSelf)
                            {
                                mhand.gameObject.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        if (mhand.gameObject.activeSelf)
                        {
                            mhand.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        // Release is processed only while canClick is true, because of the early return. A
        // selection still held when a coroutine clears canClick stays in mSelect and blocks new
        // presses until a later release.
        if (Input.GetMouseButtonUp(0))
        {
            if (mSelect != null)
            {
                mSelect.localScale = Vector3.one;
                if (isFirst)
                {
                    if (mSelect.name == "change")
                    {
                        CtrlCreateTab();
                    }
                    else if (mSelect.name == "nochange")
                    {
                        CtrlChangeAnimal();
                    }
                }
                else
                {
                    if (mSelect.name == "add")
                    {
                        // The cap of 10 fills the two rows of five in CreateCub's grid.
                        if (num >= 10)
                        {
                            ExchangeFoodCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-3-18-6" + ApkInfo.GetTipsLastName(), 1f, false);
                        }
                        else
                        {
                            ExchangeFoodCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
                            // num is passed before the increment, so CreateCub receives the index
                            // of the fruit being added.
                            CreateCub(num);
                            ++num;
                        }
                    }
                    else if (mSelect.name == "minus")
                    {
                        if (num <= 0)
                        {
                            ExchangeFoodCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-3-18-7" + ApkInfo.GetTipsLastName(), 1f, false);
                        }
                        else
                        {
                            ExchangeFoodCtrl.gInstanse.mSound.PlayShortDefaultAb("out");
                            Transform dr = transform.Find("displayR");
                            // The last shown fruit is child num - 1. It is shrunk to zero rather
                            // than destroyed, so CreateCub can later scale the same child back up.
                            Transform fl = dr.GetChild(num - 1);
                            EFTab eft = fl.GetComponent<EFTab>();
                            eft.tarScale = Vector3.zero;
                            eft.CtrlScale();
                            --num;
                        }
                    }
                    else
                    {
                        button.sprite = btnUp;
                        button.SetNativeSize();
                        if (num == answer)
                        {
                            // Input stays closed, because Settle either rebuilds the level through
                            // Init or finishes the game.
                            canClick = false;
                            CtrlSettle();
                            ExchangeFoodCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-3-18-10" + ApkInfo.GetTipsLastName(), 1f, false);
                            GlobalParam.AddQuesCorrect();
                        }
                        else
                        {
                            Transform ani = transform.Find("cat");
                            EFSpine efs = ani.GetComponent<EFSpine>();
                            efs.Play_Defeated();

                            ani = animalPar.Find(animalStr);
                            efs = ani.GetComponent<EFSpine>();
                            efs.Play_Defeated();

                            // The expression Random.Range(101, 1001) % 2 + 8 selects tip 8 or tip
                            // 9.
                            ExchangeFoodCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-3-18-" + ((UnityEngine.Random.Range(101, 1001) % 2) + 8) + ApkInfo.GetTipsLastName(), 1f, false);
                            GlobalParam.AddQuesError();
                        }
                    }
                }
            }
            // The selection is cleared on every handled release, including releases on objects
            // with no matching name.
            mSelect = null;
        }
    }

    /// <summary>
    /// 交换
    /// </summary>
    private void CtrlCreateTab()
    {
        // Runs CreateTab as a coroutine so the sequence can wait between animation steps.
        StartCoroutine(CreateTab());
    }

    /// <summary>
    /// 交换
    /// </summary>
    private IEnumerator CreateTab()
    {
        // Each call records one trade. The body runs only for changeid 1 and 2, and any later call
        // only reopens input at the end. The flow is: drop a new tab, fade the displays, fly their
        // items into the tab, send both animals off, then either set up a second offer (changeid
        // 1) or build the answer stage (changeid 2).
        canClick = false;
        if (changeid++ < 2)
        {
            GameObject tabcub = UguiMaker.newGameObject("tab", transform);
            // The tab is parented under tabPar and slides from y 500 to the origin.
            UguiMaker.InitGameObj(tabcub, tabPar, "tab", new Vector3(0, 500, 0));
            EFTab tpdc = tabcub.AddComponent<EFTab>();
            tpdc.initPos = new Vector3(0, 500, 0);
            tpdc.tarPos = Vector3.zero;
            tpdc.initScale = Vector3.one;
            tpdc.tarScale = Vector3.one;
            tpdc.Init();
            ExchangeFoodCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
            
            yield return new WaitForSeconds(0.2f);

            Transform dL = transform.Find("displayL");
            Transform dR = transform.Find("displayR");
            // Making the displays the last siblings draws them above the new tab.
            dL.SetAsLastSibling();
            dR.SetAsLastSibling();
            EFTab eft = dL.GetComponent<EFTab>();
            // Both display frames are faded here. Their Image colours are set back to opaque white
            // when the frames are reused below.
            eft.CtrlAlpha();
            eft = dR.GetComponent<EFTab>();
            eft.CtrlAlpha();


            eft = extab.GetComponent<EFTab>();
            eft.initScale = Vector3.one;
            eft.tarScale = Vector3.zero;
            eft.CtrlScale();
            ExchangeFoodCtrl.gInstanse.mSound.PlayShortDefaultAb("out");
            // Each array includes the frame's own EFTab at index 0 and skips inactive children.
            // efts therefore holds the frame plus two items, and eftfs holds the frame plus the
            // fnum shown fruit.
            EFTab[] efts = dL.GetComponentsInChildren<EFTab>();
            EFTab[] eftfs = dR.GetComponentsInChildren<EFTab>();
           
            if (changeid == 1)
            {
                // This index is the number of shown fruit, which is spoken in the first trade's
                // announcement.
                int index = eftfs.Length - 1;
                if (ApkInfo.IsChinese())
                {
                    ExchangeFoodCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string>() { "小猫的俩条鱼可以换", index.ToString(), "个", fruitstr }, new List<float>() {1f,1f,1f,1f }, false);
                }
                else
                {
                    ExchangeFoodCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string>() { "小猫的俩条鱼可以换"+ApkInfo.GetTipsLastName(), index.ToString()+ ApkInfo.GetTipsLastName(), fruitstr + ApkInfo.GetTipsLastName() }, new List<float>() { 1f, 1f, 1f }, false);
                }
                
            }

            Vector3[] pos = new Vector3[] { new Vector3(230, 490, 0), new Vector3(300, 490, 0) };
            for (int i = 1; i < efts.Length; i++)
            {
                efts[i].initPos = efts[i].transform.localPosition;
                efts[i].tarPos = pos[i - 1];
                // These items start at double scale. Fish shrink to 1 and any other item to 0.6.
                efts[i].initScale = Vector3.one * 2;
                if (efts[i].name.Contains("fish"))
                {
                    efts[i].tarScale = Vector3.one;
                }
                else
                {
                    efts[i].tarScale = Vector3.one * 0.6f;
                }

                efts[i].CtrlMove();
            }

            // The default spacing covers four fruit (Length 5): x = -370, -310, -250, -190. Three
            // fruit give -360, -280, -200, and two give -340, -230.
            float initx = -370;
            float dx = 60;
            if (eftfs.Length == 3)
            {
                initx = -340;
                dx = 110;
            }
            else if (eftfs.Length == 4)
            {
                initx = -360;
                dx = 80;
            }
            for (int i = 1; i < eftfs.Length; i++)
            {
                eftfs[i].initPos = eftfs[i].transform.localPosition;
                eftfs[i].tarPos = new Vector3(initx + (i - 1) * dx, 490, 0);
                eftfs[i].initScale = Vector3.one;
                eftfs[i].tarScale = Vector3.one * 0.6f;

                eftfs[i].CtrlMove();
            }

            if (changeid == 2)
            {
                // For the second trade, the spoken item names come from the first item of each
                // display.
                string name1 = efts[1].name;
                string name2 = eftfs[1].name;
                int index = eftfs.Length - 1;
                if (ApkInfo.IsChinese())
                {
                    ExchangeFoodCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string>() { curLeftAnimal, "的两个", name1, "可以换", index.ToString(), "个", name2 }, new List<float>() { 1f, 1f, 1f, 1f, 1f, 1f, 1f }, false);
                }
                else
                {
                    ExchangeFoodCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string>() { curLeftAnimal+ ApkInfo.GetTipsLastName(), "2_en", name1 + ApkInfo.GetTipsLastName(), "可以换_en", index.ToString()+ ApkInfo.GetTipsLastName(), name2 + ApkInfo.GetTipsLastName() }, new List<float>() { 1f, 1f, 1f, 1f, 1f, 1f }, false);
                }
            }

            yield return new WaitForSeconds(5f);
            Transform par = null;
            // The tab created by this call is tabPar's last child. The items are reparented into
            // it so they move with it.
            par = tabPar.GetChild(tabPar.childCount - 1);
            for (int i = 1; i < efts.Length; i++)
            {
                efts[i].transform.SetParent(par);
            }
            for (int i= 1; i < eftfs.Length; i++)
            {
                eftfs[i].transform.SetParent(par);
            }
            eft = par.GetComponent<EFTab>();
            eft.initScale = Vector3.one;
            eft.tarScale = Vector3.one * 0.8f;
            eft.initPos = Vector3.zero;
            // The formula -490 + index * 290 places the first tab at x -490 and the second at x
            // -200.
            eft.tarPos = new Vector3(-490 + par.GetSiblingIndex() * 290, 290, 0);
            eft.CtrlMove();

            yield return new WaitForSeconds(0.2f);

            Transform ani = transform.Find(curLeftAnimal);
            EFSpine efs = ani.GetComponent<EFSpine>();
            efs.initPos = new Vector3(-270, -370, 0);
            efs.targetPos = new Vector3(-830, -370, 0);
            // On the second trade, the left animal leaves with SetRotEnter applied instead of
            // SetRotLeave.
            if (changeid == 2)
            {
                SetRotEnter(efs.transform);
            }
            else
            {
                SetRotLeave(efs.transform);
            }
            efs.CtrlMove();

            // GetComponentInChildren skips inactive objects by default, so this returns the active
            // animal under animalPar.
            efs = animalPar.GetComponentInChildren<EFSpine>();
            efs.initPos = new Vector3(270, -370, 0);
            efs.targetPos = new Vector3(800, -370, 0);
            SetRotLeave(efs.transform);
            efs.CtrlMove();

            yield return new WaitForSeconds(2f);

            ani.gameObject.SetActive(false);
            // Moving the right animal out of animalPar to this transform lets
            // transform.Find(curLeftAnimal) locate it later. SetAsFirstSibling draws it behind the
            // other children.
            efs.transform.SetParent(transform);
            efs.transform.SetAsFirstSibling();

            if (changeid == 2)
            {
                efs.gameObject.SetActive(false);
            }

            if (changeid <= 1)
            {
                // After removal, IndexOf(animalStr) below returns -1 when the removed name was
                // animalStr, and the wrap then picks index 0. For example, [cow, duck, dog, horse]
                // with cow removed gives duck.
                animalFList.Remove(efs.name);
                efs.initPos = new Vector3(-800, -370, 0);
                efs.targetPos = new Vector3(-270, -370, 0);
                SetRotLeave(efs.transform);
                efs.CtrlMove();
                curLeftAnimal = efs.name;

                int index = animalFList.IndexOf(animalStr);
                index = (index + 1) % animalFList.Count;
                animalStr = animalFList[index];

                // The next animal is reused if it already exists under animalPar and is created
                // otherwise.
                ani = animalPar.Find(animalStr);
                if (ani == null)
                {
                    ani = ResManager.GetPrefab("exchangefood_prefab", animalStr).transform;
                    UguiMaker.InitGameObj(ani.gameObject, animalPar, animalStr, new Vector3(-840, -370, 0), Vector3.zero);
                    EFSpine s = ani.gameObject.AddComponent<EFSpine>();
                    s.Init();
                }
                else
                {
                    ani.gameObject.SetActive(true);
                }

                EFSpine efs1 = ani.GetComponent<EFSpine>();
                efs1.initPos = new Vector3(860, -370, 0);
                efs1.targetPos = new Vector3(270, -370, 0);
                SetRotEnter(ani);
                efs1.CtrlMove();

                yield return new WaitForSeconds(1.5f);

                efs.Play_Idle();
                efs1.Play_Idle();

                if (ApkInfo.IsChinese())
                {
                    ExchangeFoodCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string>() { curLeftAnimal, "想用两个", fruitstr, "换些东西，你觉得可以换些什么呢" }, new List<float>() { 1f, 1f, 1f, 1f }, true);
                }
                else
                {
                    ExchangeFoodCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string>() { curLeftAnimal + ApkInfo.GetTipsLastName(), "想用两个_en", fruitstr + ApkInfo.GetTipsLastName(), "换些东西，你觉得可以换些什么呢_en" }, new List<float>() { 1f, 1f, 1f, 1f }, true);
                }


                extab.localPosition = new Vector3(-290, 500, 0);
                extab.localScale = Vector3.one;
                eft = extab.GetComponent<EFTab>();
                eft.initPos = new Vector3(-290, 500, 0);
                eft.tarPos = new Vector3(-290, 80, 0);
                eft.initScale = Vector3.one;
                eft.tarScale = Vector3.one;
                eft.CtrlMove();

                // Both displays are dropped to y -500 so that CtrlMove brings them back up.
                Vector3 temp;
                temp = dL.localPosition;
                temp.y = -500;
                dL.localPosition = temp;
                temp = dR.localPosition;
                temp.y = -500;
                dR.localPosition = temp;
                Image img = null;
                pos = new Vector3[] { new Vector3(-130, 0, 0), new Vector3(130, 0, 0) };
                for (int i = 0; i < 2; i++)
                {
                    // The left animal now offers two of the fruit it received in the first trade.
                    img = UguiMaker.newImage(string.Empty, dL.transform, "exchangefood_sprite", fruitstr);
                    UguiMaker.InitGameObj(img.gameObject, dL.transform, fruitstr, pos[i], Vector3.one * 1.2f);
                    img.gameObject.AddComponent<EFTab>();
                }
                eft = dL.GetComponent<EFTab>();
                eft.initPos = new Vector3(-290, -500, 0);
                eft.tarPos = new Vector3(-290, -360 + 20, 0);
                eft.initScale = Vector3.one * 0.7f;
                eft.tarScale = Vector3.one * 0.7f;
                img = dL.GetComponent<Image>();
                // This restores the frame to full opacity after the CtrlAlpha fade above.
                img.color = new Color32(255, 255, 255, 255);
                eft.CtrlMove();
                
                // Removing first makes IndexOf return -1, so the next fruit is the first remaining
                // one. For example, removing peach from [apple, carrot, peach, pear] gives apple.
                fruits.Remove(fruitstr);
                index = fruits.IndexOf(fruitstr);
                index = (index + 1) % fruits.Count;
                fruitstr = fruits[index];
                
                fnum = UnityEngine.Random.Range(101, 1001) % 3 + 2;
                // When the first tab's child count minus four equals 3 and the roll is 3, the
                // offer is raised to 4.
                int fnum1 = tabPar.GetChild(0).childCount - 4;
                if (fnum1 == 3 && fnum == 3)
                {
                    fnum = 4;
                }
                Transform tr = null;
                // All old right-hand children are hidden, and fnum fresh images are added. For
                // fnum 2 to 4, SetFruitPos returns at least fnum positions.
                for (int i = 0; i < dR.childCount; i++)
                {
                    tr = dR.GetChild(i);
                    tr.gameObject.SetActive(false);
                }
                List<Vector3> posList = SetFruitPos(fnum);
                for (int i = 0; i < fnum; i++)
                {
                    img = UguiMaker.newImage(string.Empty, dR.transform, "exchangefood_sprite", fruitstr);
                    UguiMaker.InitGameObj(img.gameObject, dR.transform, fruitstr, posList[i]);
                    img.gameObject.AddComponent<EFTab>();
                }
                eft = dR.GetComponent<EFTab>();
                eft.initPos = new Vector3(270, -500, 0);
                eft.tarPos = new Vector3(270, -360 + 20, 0);
                eft.initScale = Vector3.one * 0.7f;
                eft.tarScale = Vector3.one * 0.7f;
                img = dR.GetComponent<Image>();
                img.color = new Color32(255, 255, 255, 255);
                eft.CtrlMove();
            }
            else
            {
                // This branch handles the second trade and builds the answer stage.
                isFirst = false;
                Transform cat = transform.Find("cat");
                cat.localPosition = new Vector3(-860, -370, 0);
                SetRotEnter(cat);
                EFSpine catSpine = cat.GetComponent<EFSpine>();
                catSpine.initPos = new Vector3(-860, -370, 0);
                catSpine.targetPos = new Vector3(-400, -370, 0);
                cat.gameObject.SetActive(true);
                catSpine.speed = 14;
                catSpine.CtrlMove();

                // The next animal comes from the wrap over animalFList. animalStr was not removed
                // in this branch, so its successor is taken.
                int index = animalFList.IndexOf(animalStr);
                index = (index + 1) % animalFList.Count;
                animalStr = animalFList[index];

                ani = animalPar.Find(animalStr);
                if (ani == null)
                {
                    ani = ResManager.GetPrefab("exchangefood_prefab", animalStr).transform;
                    UguiMaker.InitGameObj(ani.gameObject, animalPar, animalStr, new Vector3(840, -370, 0), Vector3.zero);
                    EFSpine s = ani.gameObject.AddComponent<EFSpine>();
                    s.Init();
                }
                else
                {
                    ani.gameObject.SetActive(true);
                }

                yield return new WaitForSeconds(0.1f);
                efs = ani.GetComponent<EFSpine>();
                efs.initPos = new Vector3(860, -370, 0);
                efs.targetPos = new Vector3(70, -370, 0);
                SetRotEnter(ani);
                efs.speed = 10;
                efs.CtrlMove();

                if (ApkInfo.IsChinese())
                {
                    ExchangeFoodCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string>() { "小猫想用两条鱼和", animalStr, "换些东西，按照之前的交换规律，可以换几个呢" }, new List<float>() { 1f, 1f, 1f }, true);
                }
                else
                {
                    ExchangeFoodCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string>() { "小猫想用两条鱼和_en", animalStr + ApkInfo.GetTipsLastName(), "换些东西，按照之前的交换规律，可以换几个呢_en" }, new List<float>() { 1f, 1f, 1f }, true);
                }

                yield return new WaitForSeconds(1f);
                catSpine.Play_Idle();

                yield return new WaitForSeconds(1.5f);

                efs.Play_Idle();

                // Destroy takes effect at the end of the frame, so childCount stays fixed through
                // this loop. The 0.1 s wait lets the objects disappear before new children are
                // added and indexed.
                for (int i = 0; i < dR.childCount; i++)
                {
                    Destroy(dR.GetChild(i).gameObject);
                }
                yield return new WaitForSeconds(0.1f);



                Image img = null;
                dL.localPosition = new Vector3(-400, -500, 0);
                img = dL.GetComponent<Image>();
                img.color = new Color32(255, 255, 255, 255);
                pos = new Vector3[] { new Vector3(-130, 0, 0), new Vector3(130, 0, 0) };

                for (int i = 0; i < 2; i++)
                {
                    img = UguiMaker.newImage(string.Empty, dL.transform, "exchangefood_sprite", "fish");
                    UguiMaker.InitGameObj(img.gameObject, dL.transform, "fish" + i, pos[i], Vector3.one * 2);
                    img.gameObject.AddComponent<EFTab>();
                }
                eft = dL.GetComponent<EFTab>();
                eft.initPos = new Vector3(-400, -500, 0);
                eft.tarPos = new Vector3(-400, -360 + 20, 0);
                eft.CtrlMove();

                dR.localPosition = new Vector3(70, -500, 0);
                eft = dR.GetComponent<EFTab>();
                eft.initPos = new Vector3(70, -500, 0);
                eft.tarPos = new Vector3(70, -360 + 20, 0);
                eft.initScale = Vector3.one * 0.7f;
                eft.tarScale = Vector3.one * 0.7f;
                img = dR.GetComponent<Image>();
                img.color = new Color32(255, 255, 255, 255);
                eft.CtrlMove();
                img = UguiMaker.newImage(string.Empty, dR.transform, "exchangefood_sprite", fruitstr);
                // num starts at 0, so the preset first fruit sits at x -230, the slot CreateCub
                // would use for index 0, and num becomes 1.
                UguiMaker.InitGameObj(img.gameObject, dR.transform, fruitstr, new Vector3(-230 + (num++) * 110, 0, 0), Vector3.zero);
                eft = img.gameObject.AddComponent<EFTab>();
                // The bottom-centre pivot makes the fruit grow upward from its row as it scales
                // in.
                img.rectTransform.pivot = new Vector2(0.5f, 0);
                eft.initScale = Vector3.zero;
                eft.tarScale = Vector3.one * 0.6f;
                eft.CtrlScale();


                buttonPar = UguiMaker.newGameObject("buttonPar", transform).transform;
                UguiMaker.InitGameObj(buttonPar.gameObject, transform, "buttonPar", new Vector3(810, -300, 0), Vector3.one*1.2f);
                string[] btns = new string[] { "add", "minus" };
                pos = new Vector3[] { new Vector3(50, 50, 0), new Vector3(50, -50, 0) };
                BoxCollider bc = null;
                for (int i = 0; i < 2; i++)
                {
                    img = UguiMaker.newImage(string.Empty, buttonPar, "exchangefood_sprite", btns[i]);
                    UguiMaker.InitGameObj(img.gameObject, buttonPar, btns[i], pos[i]);
                    bc = img.gameObject.AddComponent<BoxCollider>();
                    bc.center = Vector3.zero;
                    bc.size = img.rectTransform.sizeDelta;
                    // Layer 10 marks add and minus for the hint-hand handling in Update.
                    img.gameObject.layer = 10;
                }
                button = UguiMaker.newImage("button", buttonPar, "exchangefood_sprite", "button_up");
                // The object is named button_up, so Update handles it in the submit branch.
                UguiMaker.InitGameObj(button.gameObject, buttonPar, "button_up", new Vector3(153, -40, 0));
                btnUp = ResManager.GetSprite("exchangefood_sprite", "button_up");
                btnDown = ResManager.GetSprite("exchangefood_sprite", "button_down");
                bc = button.gameObject.AddComponent<BoxCollider>();
                bc.center = Vector3.zero;
                bc.size = button.rectTransform.sizeDelta;
                EFTab pcp = buttonPar.gameObject.AddComponent<EFTab>();
                pcp.initPos = new Vector3(810, -300, 0);
                pcp.tarPos = new Vector3(390, -300, 0);
                pcp.initScale = Vector3.one * 1.2f;
                pcp.tarScale = Vector3.one * 1.2f;
                pcp.CtrlMove();

                ExchangeFoodCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");

                // The star effect is parented to the submit button and played by Settle.
                effect = ResManager.GetPrefab("exchangefood_prefab", "effect_star").GetComponent<ParticleSystem>();
                UguiMaker.InitGameObj(effect.gameObject, button.transform, "effect", Vector3.zero);

                Vector3 hpos = new Vector3(483, -260, 0);
                mhand = UguiMaker.newGameObject("hand", transform).transform;
                // The hand starts at scale zero and becomes visible only if the hint is triggered
                // below.
                UguiMaker.InitGameObj(mhand.gameObject, transform, "hand", hpos, Vector3.zero);
                EFHand nnha = mhand.gameObject.AddComponent<EFHand>();
                nnha.Init();

                // The first tab holds the two fish and then the fruit from the first trade, so its
                // last child is a fruit, and fn1 counts the children whose names contain that
                // fruit's name. The second tab gives fn2 the same way: the number of fruit
                // received for two of the first fruit.
                Transform tab1 = tabPar.GetChild(0);
                string f1 = tab1.GetChild(tab1.childCount - 1).name;
                int fn1 = 0;
                Transform temp1 = null;
                for (int i = 0; i < tab1.childCount; i++)
                {
                    temp1 = tab1.GetChild(i);
                    if (temp1.name.Contains(f1))
                    {
                        ++fn1;
                    }
                }

                Transform tab2 = tabPar.GetChild(1);
                string f2 = tab2.GetChild(tab2.childCount - 1).name;
                int fn2 = 0;
                Transform temp2 = null;
                for (int i = 0; i < tab2.childCount; i++)
                {
                    temp2 = tab2.GetChild(i);
                    if (temp2.name.Contains(f2))
                    {
                        ++fn2;
                    }
                }
                float t1 = fn1;
                float t2 = fn2 / 2f;
                // answer = fn1 * fn2 / 2, and Convert.ToInt32 rounds halves to even. For example,
                // 3 and 4 give 6, while 3 and 3 give 4.5, which becomes 4.
                answer = Convert.ToInt32(t1 * t2);

                // Input opens before the 2 s wait. The hand animation plays only if no press has
                // happened by then.
                canClick = true;
                yield return new WaitForSeconds(2f);
                if (!clicked)
                {
                    mhand.transform.localScale = Vector3.one;
                    nnha.CtrlPlay();
                }
            }
        }

        // Reached after every call, including ones past the second trade that skip the body.
        canClick = true;
    }

    private void CtrlChangeAnimal()
    {
        // Runs ChangeAnimal as a coroutine so the sequence can wait between animation steps.
        StartCoroutine(ChangeAnimal());
    }

    private IEnumerator ChangeAnimal()
    {
        // Replaces the right animal and the offered fruit without recording a trade. Both displays
        // slide down, the next animal in animalFList walks in, and the right display is refilled
        // with the next fruit before input reopens.
        canClick = false;

        EFTab exft = extab.GetComponent<EFTab>();
        exft.initScale = Vector3.one;
        exft.tarScale = Vector3.zero;
        exft.CtrlScale();

        Transform dL = transform.Find("displayL");
        Transform dR = transform.Find("displayR");
        EFTab eft = dL.GetComponent<EFTab>();
        // The displays animate from y -300 down to -500, whatever their current height.
        eft.initPos = new Vector3(-290, -300, 0);
        eft.tarPos = new Vector3(-290, -500, 0);
        eft.initScale = Vector3.one * 0.7f;
        eft.tarScale = Vector3.one * 0.7f;
        eft.CtrlMove();

        eft = dR.GetComponent<EFTab>();
        eft.initPos = new Vector3(270, -300, 0);
        eft.tarPos = new Vector3(270, -500, 0);
        eft.initScale = Vector3.one * 0.7f;
        eft.tarScale = Vector3.one * 0.7f;
        eft.CtrlMove();
        ExchangeFoodCtrl.gInstanse.mSound.PlayShortDefaultAb("out");
        yield return new WaitForSeconds(0.2f);

        Transform cur = transform.Find(curLeftAnimal);
        EFSpine efs = cur.GetComponent<EFSpine>();
        // The right animal leaves to x 850 and is hidden after 2 s.
        Transform ani = animalPar.Find(animalStr);

        efs = ani.GetComponent<EFSpine>();
        efs.initPos = new Vector3(270, -370, 0);
        efs.targetPos = new Vector3(850, -370, 0);
        SetRotLeave(ani);
        ExchangeFoodCtrl.gInstanse.mSound.PlayShortDefaultAb("out");
        efs.CtrlMove();

        yield return new WaitForSeconds(2f);
        ani.gameObject.SetActive(false);

        // The wrap cycles the list. For example, in [cow, duck, dog, horse], horse is followed by
        // cow.
        int index = animalFList.IndexOf(animalStr);
        index = (index + 1) % animalFList.Count;
        animalStr = animalFList[index];

        ani = animalPar.Find(animalStr);
        if (ani == null)
        {
            ani = ResManager.GetPrefab("exchangefood_prefab", animalStr).transform;
            UguiMaker.InitGameObj(ani.gameObject, animalPar, animalStr, new Vector3(-840, -370, 0), Vector3.zero);
            EFSpine s = ani.gameObject.AddComponent<EFSpine>();
            s.Init();
        }
        else
        {
            ani.gameObject.SetActive(true);
        }

        yield return new WaitForSeconds(0.1f);
        efs = ani.GetComponent<EFSpine>();
        efs.initPos = new Vector3(860, -370, 0);
        efs.targetPos = new Vector3(270, -370, 0);
        SetRotEnter(ani);
        efs.speed = 12;
        ExchangeFoodCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
        efs.CtrlMove();
        yield return new WaitForSeconds(2f);
        efs.Play_Idle();

        // imgs[0] is dR's own Image and imgs[1] is its first active child. That child's sprite
        // name gives the current fruit, and the next entry of fruits, wrapping, becomes the new
        // fruit.
        Image[] imgs = dR.GetComponentsInChildren<Image>();
        fruitstr = imgs[1].sprite.name;
        index = fruits.IndexOf(fruitstr);
        index = (index + 1) % fruits.Count;
        fruitstr = fruits[index];

        Sprite sp = ResManager.GetSprite("exchangefood_sprite", fruitstr);

        fnum = UnityEngine.Random.Range(101, 1001) % 3 + 2;
        // The raise to 4 is checked only once a tab exists.
        if (tabPar.childCount > 0)
        {
            int fnum1 = tabPar.GetChild(0).childCount - 4;
            if (fnum1 == 3 && fnum == 3)
            {
                fnum = 4;
            }
        }
        List<Vector3> posList = SetFruitPos(fnum);
        // When there are already enough children, _num is zero or negative and no images are
        // added. New images are positioned in the next loops.
        int _num = fnum - dR.childCount;
        for (int i = 0; i < _num; i++)
        {
            Image img = UguiMaker.newImage(string.Empty, dR.transform, "exchangefood_sprite", fruitstr);
            UguiMaker.InitGameObj(img.gameObject, dR.transform, fruitstr, Vector3.zero);
            img.gameObject.AddComponent<EFTab>();
        }

        // All children are hidden, and only the first fnum are shown at SetFruitPos positions, so
        // leftover images stay inactive.
        for (int i = 0; i < dR.childCount; i++)
        {
            dR.GetChild(i).gameObject.SetActive(false);
        }

        for (int i = 0; i < fnum; i++)
        {
            Transform fl = dR.GetChild(i);
            fl.localPosition = posList[i];
            fl.gameObject.SetActive(true);
        }

        imgs = dR.GetComponentsInChildren<Image>();
        // Only active children are returned here, so only the shown fruit are given the new
        // sprite, resized and renamed. Hidden ones keep their old name.
        for (int i = 1; i < imgs.Length; i++)
        {
            imgs[i].sprite = sp;
            imgs[i].SetNativeSize();
            imgs[i].name = fruitstr;
        }
        eft = dL.GetComponent<EFTab>();
        eft.initPos = new Vector3(-290, -500, 0);
        eft.tarPos = new Vector3(-290, -360 + 20, 0);
        eft.initScale = Vector3.one * 0.7f;
        eft.tarScale = Vector3.one * 0.7f;
        eft.CtrlMove();

        eft = dR.GetComponent<EFTab>();
        eft.initPos = new Vector3(270, -500, 0);
        eft.tarPos = new Vector3(270, -360 + 20, 0);
        eft.initScale = Vector3.one * 0.7f;
        eft.tarScale = Vector3.one * 0.7f;
        eft.CtrlMove();

        // extab scales back in so the player can choose change or nochange again.
        exft.initScale = Vector3.zero;
        exft.tarScale = Vector3.one;
        exft.CtrlScale();

        yield return new WaitForSeconds(0.5f);

        canClick = true;
    }

    //动物进来
    private void SetRotEnter(Transform temp)
    {
        // Faces an animal by name. On entry, cat, dog and duck are turned 180° about Y, and cow
        // and horse are reset to identity. Other names keep their rotation, and SetRotLeave
        // applies the opposite turn for each name.
        switch (temp.name)
        {
            case "cat":
                temp.localRotation = Quaternion.AngleAxis(180, new Vector3(0, 1, 0));
                break;
            case "cow":
                temp.localRotation = Quaternion.identity;
                break;
            case "dog":
                temp.localRotation = Quaternion.AngleAxis(180, new Vector3(0, 1, 0));
                break;
            case "duck":
                temp.localRotation = Quaternion.AngleAxis(180, new Vector3(0, 1, 0));
                break;
            case "horse":
                temp.localRotation = Quaternion.identity;
                break;
        }
    }

    //动物离开
    private void SetRotLeave(Transform temp)
    {
        switch (temp.name)
        {
            case "cat":
                temp.localRotation = Quaternion.identity;
                break;
            case "cow":
                temp.localRotation = Quaternion.AngleAxis(180, new Vector3(0, 1, 0));
                break;
            case "dog":
                temp.localRotation = Quaternion.identity;
                break;
            case "duck":
                temp.localRotation = Quaternion.identity;
                break;
            case "horse":
                temp.localRotation = Quaternion.AngleAxis(180, new Vector3(0, 1, 0));
                break;
        }
    }

    private void CreateCub(int _num = 0)
    {
        Transform dr = transform.Find("displayR");
        int temp = dr.childCount;
        // A child at this index still exists after minus shrank it, so it is scaled back to 0.6
        // where it was.
        if (_num < temp)
        {
            Transform fl = dr.GetChild(_num);
            EFTab eft = fl.GetComponent<EFTab>();
            eft.tarScale = Vector3.one * 0.6f;
            eft.CtrlScale();
        }
        else
        {
            Image img = UguiMaker.newImage(string.Empty, dr.transform, "exchangefood_sprite", fruitstr);
            // The grid position uses the field num, which equals _num when called from Update.
            // Five fruit fit per row, 110 apart, with rows 90 lower. For example, num 7 gives x =
            // -230 + 2 * 110 = -10 and y = -90.
            UguiMaker.InitGameObj(img.gameObject, dr.transform, fruitstr, new Vector3(-230 + (num % 5) * 110, (num / 5) * (-90), 0), Vector3.zero);
            RectTransform rt = img.rectTransform;
            // The bottom-centre pivot makes the fruit grow upward as it scales in from zero.
            rt.pivot = new Vector2(0.5f, 0);
            EFTab eft = img.gameObject.AddComponent<EFTab>();
            eft.tarScale = Vector3.one * 0.6f;
            eft.CtrlScale();
        }
    }

    private void CtrlSettle()
    {
        StartCoroutine(Settle());
    }

    private IEnumerator Settle()
    {

        // Both animals play their success animation. The star effect starts only if it is not
        // already playing.
        Transform cat = transform.Find("cat");
        EFSpine efs = cat.GetComponent<EFSpine>();
        efs.Play_Succeed();
        Transform ani = animalPar.Find(animalStr);
        efs = ani.GetComponent<EFSpine>();
        efs.Play_Succeed();
        if (!effect.isPlaying)
        {
            ExchangeFoodCtrl.gInstanse.mSound.PlayShortDefaultAb("effect");
            effect.Play();
        }

        // The first correct answer clears the stage and restarts the question with Init. A later
        // one ends the level.
        if (isFirstPlay)
        {
            isFirstPlay = false;
            yield return new WaitForSeconds(1.5f);

            EFTab pcp = buttonPar.GetComponent<EFTab>();
            pcp.initPos = new Vector3(390, -300, 0);
            // The buttons slide 300 down, and both displays slide 140 down from their answer-stage
            // heights.
            pcp.tarPos = new Vector3(390, -300 - 300, 0);
            pcp.initScale = Vector3.one * 1.2f;
            pcp.tarScale = Vector3.one * 1.2f;
            pcp.CtrlMove();

            Transform dR = transform.Find("displayR");
            EFTab eft = dR.GetComponent<EFTab>();
            eft.initScale = Vector3.one * 0.7f;
            eft.tarScale = Vector3.one * 0.7f;
            eft.initPos = new Vector3(70, -340, 0);
            eft.tarPos = new Vector3(70, -340 - 140, 0);
            eft.CtrlMove();

            Transform dL = transform.Find("displayL");
            eft = dL.GetComponent<EFTab>();
            eft.initScale = Vector3.one * 0.7f;
            eft.tarScale = Vector3.one * 0.7f;
            eft.initPos = new Vector3(-400, -340, 0);
            eft.tarPos = new Vector3(-400, -340 - 140, 0);
            eft.CtrlMove();

            // efs still refers to the right animal here, so it leaves to the right before the cat
            // leaves to the left.
            efs.initPos = new Vector3(70, -370, 0);
            efs.targetPos = new Vector3(810, -370, 0);
            efs.speed = 15;
            SetRotLeave(efs.transform);
            efs.CtrlMove();
            efs = cat.GetComponent<EFSpine>();
            efs.speed = 15;
            efs.initPos = new Vector3(-400, -370, 0);
            efs.targetPos = new Vector3(-830, -370, 0);
            SetRotLeave(efs.transform);
            efs.CtrlMove();
                        
            yield return new WaitForSeconds(1.5f);

            // Every child of this transform is destroyed. Destroy is deferred, so the loop sees a
            // stable childCount, and TInit waits before rebuilding.
            for (int i = 0; i < transform.childCount; i++)
            {
                Destroy(transform.GetChild(i).gameObject);
            }

            Init();
        }
        else
        {
            Transform tabP = transform.Find("tabPar");
            Transform bg = transform.parent.Find("bg");
            // The recorded tabs are moved under the sibling named bg before ExchangeFoodCtrl is
            // told that this level is finished.
            tabP.SetParent(bg);
            yield return new WaitForSeconds(3f);
            ExchangeFoodCtrl.gInstanse.CallBackFinish1();
        }

    }

    /*---------------------------------工具函数---------------------------*/
    private List<Vector3> SetFruitPos(int _num)
    {
        // Returns x positions on y 0. Three gives -160, 0, 160. Four gives -210, -70, 70, 210. Two
        // gives four entries, -130, 130, -130, 0, of which callers use the first two. Any other
        // count gives that many zeros, and zero gives an empty list.
        List<Vector3> temp = new List<Vector3>();
        float len1 = 0;
        float len2 = 0;

        if (_num == 2)
        {
            len1 = -130;
            len2 = 130;
            temp.Add(new Vector3(len1, 0, 0));
            temp.Add(new Vector3(-len1, 0, 0));
        }
        else if (_num == 3)
        {
            len1 = -160;
            len2 = 160;
        }
        else if (_num == 4)
        {
            len1 = -210;
            len2 = 140;
        }

        for (int i = 0; i < _num; i++)
        {
            temp.Add(new Vector3(len1 + i * len2, 0, 0));
        }

        return temp;
    }

}

/*
 * Builds and runs a vending-machine round in which the player drags coins from a wallet into four
 * slots, one under each product. TInit builds the machine, the products, the price tabs, a side
 * screen, a button, the coin slots, the wallet, a red packet and a character. Clicking the red
 * packet runs OpenFinish, which slides the wallet into view and sets canClick, so Update starts
 * handling presses and drags. Releasing the button runs Check, which totals the coin names in each
 * slot, lights each tab red or green and, when every slot totals 9, plays the delivery sequence.
 * The first successful round destroys the scene and calls Init again for a second category; the
 * second calls the controller's final callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class VMLevel1 : MonoBehaviour
{
    /// <summary>
    /// Category numbers 1 to 4. The list is created only once, so it survives between rounds, and
    /// each TInit removes its first entry. The second round therefore always draws a different
    /// category from the three that remain.
    /// </summary>
    private List<int> indexList;
    /// <summary>
    /// Root of the machine graphics; most later lookups go through machine.Find by the names given
    /// in TInit.
    /// </summary>
    private Transform machine { get; set; }
    private Transform fetchout { get; set; }
    /// <summary>
    /// Pointing hand shown before the red packet is opened; it is created only while isdrag is
    /// false.
    /// </summary>
    private Transform mhand { get; set; }
    /// <summary>
    /// Drag-hint hand created by OpenFinish and hidden by the first successful grab in Update.
    /// </summary>
    private Image dhand { get; set; }
    /// <summary>
    /// Coin currently being dragged; it is null when nothing is held and is cleared on every mouse
    /// release.
    /// </summary>
    private RectTransform mSelect { get; set; }
    /// <summary>
    /// Character instance; Check reads its VMSpine and parents the delivery car under it.
    /// </summary>
    private GameObject kb { get; set; }
    /// <summary>
    /// Gate for Update; it becomes true only after OpenFinish has shown the wallet, and false again
    /// when Check succeeds.
    /// </summary>
    private bool canClick;
    /// <summary>
    /// Set on the first press whose raycast hits anything and never cleared, so neither hint hand
    /// is created in later rounds.
    /// </summary>
    private bool isdrag;
    private List<Sprite> spList;
    /// <summary>
    /// Picks which finish path Check takes: true restarts the level once, false ends it with
    /// CallBackFinish2.
    /// </summary>
    private bool isFirst = true;

    /// <summary>
    /// Entry point, called from outside and again by Check after the first success; it only starts
    /// the TInit coroutine.
    /// </summary>
    public void Init()
    {
        StartCoroutine(TInit());
    }

    private IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        // The machine starts at y=900 and VMShape gets tarPos y=60; CtrlMove, which is called only
        // after every part is built, slides it down.
        machine = UguiMaker.newImage(string.Empty, transform, "vendingmachine_sprite", "machine", false).transform;
        UguiMaker.InitGameObj(machine.gameObject, transform, "machine", new Vector3(0f, 900f, 0f), Vector3.one * 0.9f);
        VMShape vms = machine.gameObject.AddComponent<VMShape>();
        vms.initPos = new Vector3(0f, 900f, 0f);
        vms.tarPos = new Vector3(0f, 60f, 0f);

        // With the list built once as [1,2,3,4], every call then replaces it with the list
        // returned by Common.BreakRank before taking the first entry.
        if (null==indexList)
        {
            indexList = new List<int>();
            for (int i = 1; i <= 4; i++)
            {
                indexList.Add(i);
            }
        }
        indexList = Common.BreakRank(indexList);

        VendingMachineCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-2-19-1" + ApkInfo.GetTipsLastName(), 1,true);

        Transform temp = null;
        Transform shoppings = UguiMaker.newGameObject("shoppings", machine).transform;
        UguiMaker.InitGameObj(shoppings.gameObject, machine, "shoppings", new Vector3(0f, 250f, 0f), Vector3.one);
        // The first entry chooses the product set and both scales, and is then removed. For
        // example, with [3,1,4,2] the round uses the food items with scale 1 on top and 0.4 on the
        // side screen, leaving [1,4,2].
        int index = indexList[0];
        // InitShops returns null only for values outside 1 to 4, which indexList never holds.
        // Category 2 returns twelve names, but both loops below read only the first four.
        List<string> shopList = InitShops(index);
        indexList.RemoveAt(0);
        Vector3[] posV = new Vector3[] {
            new Vector3(-317f, 0f, 0f),
            new Vector3(-180.5f, 0f, 0f),
            new Vector3(-42f, 0f, 0f),
            new Vector3(96f, 0f, 0f),
        };
        Image img = null;
        float sc =  InitScaleUp(index);
        // Products are created in order, so child i of "shoppings" matches tab i and slot i; Check
        // depends on this when it shakes shop.GetChild(i).
        for (int i = 0; i < 4; i++)
        {
            img = UguiMaker.newImage(string.Empty, shoppings, "vendingmachine_sprite", shopList[i], false);
            UguiMaker.InitGameObj(img.gameObject, shoppings, shopList[i], posV[i], Vector3.one*sc);
            img.gameObject.AddComponent<VMShape>();
        }

        Transform moneyTab = UguiMaker.newGameObject("moneyTab", machine).transform;
        UguiMaker.InitGameObj(moneyTab.gameObject, machine, "moneyTab", Vector3.zero, Vector3.one);
        Vector3[] tabPos = new Vector3[] {
            new Vector3(-322f, 143.3f, 0f),
            new Vector3(-181f, 143.3f, 0f),
            new Vector3(-44f, 143.3f, 0f),
            new Vector3(93f, 143.3f, 0f),
        };

        // Each tab gets four images in this order: blue, green, red, and a fourth whose name has
        // the tip suffix added. Check walks only the first childCount-1 children, so it never
        // changes the fourth image.
        string[] lights = new string[] { "blueLight", "greenLight", "redLight", "9y" };
        string tempName = string.Empty;
        for (int i = 0; i < tabPos.Length; i++)
        {
            temp = UguiMaker.newGameObject(string.Empty, moneyTab).transform;
            // Tabs are named "0" to "3" so Check can get them with Find(i.ToString()) and compare
            // them with slot names.
            UguiMaker.InitGameObj(temp.gameObject, moneyTab, i.ToString(), tabPos[i], Vector3.one);
            for (int j = 0; j < 4; j++)
            {
                tempName = lights[j];
                if (3 == j)
                {
                    tempName += ApkInfo.GetTipsLastName();
                }
                img = UguiMaker.newImage(string.Empty, temp, "vendingmachine_sprite", tempName, false);
                UguiMaker.InitGameObj(img.gameObject, temp, tempName, Vector3.zero, Vector3.one);
                // Only blue and the fourth image start visible; green and red stay hidden until
                // Check shows one of them.
                if (j > 0 && j!=3) img.gameObject.SetActive(false);
                if (j < 3) img.gameObject.AddComponent<VMLight>();
            }
        }
        
        Transform rightScreen = UguiMaker.newGameObject("rightScreen", machine).transform;
        UguiMaker.InitGameObj(rightScreen.gameObject, machine, "rightScreen", new Vector3(252f,0f,0f),Vector3.one);

        Transform fruitPar = UguiMaker.newGameObject("fruitPar", rightScreen).transform;
        UguiMaker.InitGameObj(fruitPar.gameObject, rightScreen, "fruitPar", Vector3.zero, Vector3.one);
        VMShape vmshp = fruitPar.gameObject.AddComponent<VMShape>();

        // The side screen shows the same four products in a vertical column, 48 to 49 units apart,
        // scaled by InitScaleRight.
        posV = new Vector3[] {
            new Vector3(0f, 81.3f, 0f),
            new Vector3(0f, 33.2f, 0f),
            new Vector3(0f,-15.4f, 0f),
            new Vector3(0f,  -64.2f, 0f),
        };
        sc = InitScaleRight(index);
        for (int i = 0; i < 4; i++)
        {
            img = UguiMaker.newImage(string.Empty, fruitPar, "vendingmachine_sprite", shopList[i], false);
            UguiMaker.InitGameObj(img.gameObject, fruitPar, shopList[i], posV[i], Vector3.one * sc);
        }

        img = UguiMaker.newImage(string.Empty, rightScreen, "vendingmachine_sprite", "greenScreen", false);
        UguiMaker.InitGameObj(img.gameObject, rightScreen, "greenScreen", new Vector3(0f, 8f, 0f), Vector3.one);
        VMLight vmlt = img.gameObject.AddComponent<VMLight>();

        // InitScreen is called only after the products and the green screen exist under
        // rightScreen.
        vmshp.InitScreen();

        fetchout = UguiMaker.newGameObject("fetchout",machine).transform;
        // The object is renamed to "fectchout" by InitGameObj, and Check finds it by that name.
        UguiMaker.InitGameObj(fetchout.gameObject, machine, "fectchout", new Vector3(-113f, -265f, 0f), Vector3.one);
        VMBottom vmfch = fetchout.gameObject.AddComponent<VMBottom>();
        vmfch.Init();

        yield return new WaitForSeconds(0.1f);

        VendingMachineCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");

        Transform btn = UguiMaker.newGameObject("button", machine).transform;
        UguiMaker.InitGameObj(btn.gameObject, machine, "button", new Vector3(250f, -270f, 0f), Vector3.one);
        // Offsets for the shadow, the button face and the label, in the order of the btns array.
        posV = new Vector3[] {
            new Vector3(13f, -8f, 0f),
            new Vector3(0f, 0f, 0f),
            new Vector3(0f, 80f, 0f),
        };
        string[] btns = new string[] {"btnShadow", "button_up","shipment" };
        for (int i = 0; i < btns.Length; i++)
        {
            string btnName = btns[i];
            if (2 == i)
            {
                btnName += ApkInfo.GetTipsLastName();
            }
            img = UguiMaker.newImage(string.Empty, btn, "vendingmachine_sprite", btnName, false);
            UguiMaker.InitGameObj(img.gameObject, btn, btnName, posV[i], Vector3.one);
        }
        Sprite up = ResManager.GetSprite("vendingmachine_sprite", "button_up");
        Sprite down = ResManager.GetSprite("vendingmachine_sprite", "button_down");
        Image button = btn.Find("button_up").GetComponent<Image>();
        // The button ignores input until OpenFinish turns raycastTarget back on, so it cannot be
        // pressed before the wallet appears.
        button.raycastTarget = false;
        Transform btnshadow = btn.Find("btnShadow");
        // Press shows the down sprite and hides the shadow; SetNativeSize resizes the image to fit
        // each sprite.
        EventTriggerListener.Get(button.gameObject).onDown = delegate (GameObject go)
        {
            button.sprite = down;
            button.SetNativeSize();
            VendingMachineCtrl.gInstanse.mSound.PlayShortDefaultAb("button_down");
            btnshadow.gameObject.SetActive(false);
        };
        // Release restores the up sprite and shadow and starts Check, so every button release
        // grades the slots again.
        EventTriggerListener.Get(button.gameObject).onUp = delegate (GameObject go)
        {
            button.sprite = up;
            button.SetNativeSize();
            StopCoroutine(Check());
            StartCoroutine(Check());
            VendingMachineCtrl.gInstanse.mSound.PlayShortDefaultAb("button_up");
            btnshadow.gameObject.SetActive(true);

        };

        Transform moneybox = UguiMaker.newGameObject("moneyBox", machine).transform;
        UguiMaker.InitGameObj(moneybox.gameObject, machine, "moneyBox", Vector3.zero, Vector3.one);
        // Slot x positions line up with the product and tab positions above them, to within a few
        // units.
        Vector3[] moneyPos = new Vector3[] {
            new Vector3(-324f, 50,0f),
            new Vector3(-184, 50, 0f),
            new Vector3(-44, 50, 0f),
            new Vector3(96, 50, 0f),
        };
        for (int i = 0; i < 4; i++)
        {
            temp = UguiMaker.newGameObject(string.Empty, moneybox).transform;
            // Slots are named "0" to "3"; Check compares these names with tab names, and each
            // slot's children are the coins placed in it.
            UguiMaker.InitGameObj(temp.gameObject, moneybox, i.ToString(), new Vector3(moneyPos[i].x, 50f, moneyPos[i].z), Vector3.one);
            // The collider extends 85 units below the slot origin and is 290 units tall, covering
            // the whole column where coins stack.
            BoxCollider bc = temp.gameObject.AddComponent<BoxCollider>();
            bc.center = new Vector3(0f,-85f,0f);
            bc.size = new Vector3(135f, 290f, 0f);
            // Layer 10 marks a slot: the release raycast in Update is masked to it, and the press
            // handler checks it to decide which group to bring to front.
            temp.gameObject.layer = 10;
        }

        VendingMachineCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
        vms.CtrlMove(0.08f);
        yield return new WaitForSeconds(1);

        // The wallet starts off screen at y=-785; OpenFinish moves it up. Update expects it to
        // hold a child "money" whose children are coin groups named after the coins.
        Transform money = UguiMaker.newGameObject("money", machine).transform;
        UguiMaker.InitGameObj(money.gameObject, machine, "money", new Vector3(-190f, -785f, 0f), Vector3.one);
        VMShape wmshp = money.gameObject.AddComponent<VMShape>();

        img = UguiMaker.newImage(string.Empty, machine, "vendingmachine_sprite", "redpacket", true);
        // The red packet starts at scale zero and grows while it moves up from y=-642 to y=-290.
        UguiMaker.InitGameObj(img.gameObject, machine, "redpacket", new Vector3(-117f, -642f, 0f), Vector3.zero);
        VMShape vmsh = img.gameObject.AddComponent<VMShape>();
        vmsh.initPos = new Vector3(-117f, -642f, 0f);
        vmsh.tarPos = new Vector3(-117f, -290f, 0f);
        vmsh.initScale = Vector3.zero;
        vmsh.tarScale = Vector3.one;
        vmsh.CtrlScaMove(0.04f);

        kb = ResManager.GetPrefab("vendingmachine_prefab", "kbaby");
        UguiMaker.InitGameObj(kb, transform, "kBaby", new Vector3(745f, -750f, 0f), Vector3.zero);
        VMSpine vmsp = kb.gameObject.AddComponent<VMSpine>();
        vmsp.target = new Vector3(470f, -360f, 0f);
        vmsp.CtrlEnter();
        VendingMachineCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");

        wmshp.InitWallet();
        // Moving the slots to last sibling draws them above the wallet, since later uGUI siblings
        // render on top.
        moneybox.SetAsLastSibling();

        // Sprites "0" to "9" are loaded only on the first run and kept for later rounds.
        if (null == spList)
        {
            spList = new List<Sprite>();
            Sprite sp = null;
            for (int i = 0; i < 10; i++)
            {
                sp = ResManager.GetSprite("vendingmachine_sprite", i.ToString());
                spList.Add(sp);
            }
        }

        yield return new WaitForSeconds(1f);

        // The pointing hand appears only if the player has never dragged; OpenFinish hides it
        // under the same condition.
        if (!isdrag)
        {
            mhand = UguiMaker.newGameObject("hand",transform).transform;
            UguiMaker.InitGameObj(mhand.gameObject, transform,"hand",new Vector3(-73f,-230f,0f),Vector3.one);
            VMHand vmh=mhand.gameObject.AddComponent<VMHand>();
            vmh.Init();
            vmh.CtrlPlay();
        }

        // By now img and vmsh refer to the red packet. Turning off raycastTarget in the handler
        // lets the packet be opened only once.
        EventTriggerListener.Get(img.gameObject).onClick += delegate (GameObject go)
        {
            img.raycastTarget = false;
            vmsh.CtrlShake();
            StartCoroutine(OpenFinish());
        };

    }

    private Vector3 dir = Vector3.zero;
    /// <summary>
    /// Pointer world position from the previous drag frame; the drag sound plays only when the
    /// pointer has moved since then.
    /// </summary>
    private Vector3 lastPos = Vector3.zero;

    public void Update()
    {
        // Until OpenFinish sets canClick, presses, drags and releases are all ignored, including
        // the mouse-up branch.
        if (!canClick) return;
        if (Input.GetMouseButton(0))
        {
            // The press raycast has no layer mask, so it can hit a slot or any other collider. The
            // last child of whatever it hits is taken as the coin on top of that stack.
            if (null == mSelect)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                Transform mcontainer = null;
                if (Physics.Raycast(ray, out hit))
                {
                    mcontainer = hit.transform;
                    int count = mcontainer.childCount;
                    // If the hit object has no children, nothing is selected, but isdrag below is
                    // still set.
                    if (count > 0)
                    {
                        Transform sel = mcontainer.GetChild(count - 1);
                        mSelect = sel.GetComponent<RectTransform>();
                        Transform tempParent = mSelect.parent;

                        // The pointer is turned into world space and then into the parent's local
                        // space, with z zeroed on both, so the coin stays on the canvas plane
                        // under the pointer.
                        Vector3 z1 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        z1.z = 0;
                        Vector3 z2 = tempParent.InverseTransformPoint(z1);
                        z2.z = 0;
                        mSelect.anchoredPosition3D = z2;
                        mSelect.SetAsLastSibling();

                        // Both the coin and its container move to last sibling so the dragged coin
                        // draws above the others.
                        tempParent.SetAsLastSibling();

                        // Coins in slots sit at scale 0.65; grabbing one brings it back to full
                        // size.
                        mSelect.localScale = Vector3.one;
                        mSelect.gameObject.SetActive(false);
                        mSelect.gameObject.SetActive(true);

                        // If the coin came from a slot, all slots are drawn above the wallet;
                        // otherwise the wallet is drawn on top. Either way the source group covers
                        // the other one while dragging.
                        if (mSelect.parent.gameObject.layer == 10)
                        {
                            machine.Find("moneyBox").SetAsLastSibling();
                        }
                        else
                        {
                           machine.Find("money").SetAsLastSibling();
                        }
                    }

                    // The first grab sets isdrag and hides the drag hint.
                    if (!isdrag)
                    {
                        isdrag = true;
                        if (null != dhand && dhand.gameObject.activeSelf)
                        {
                            dhand.gameObject.SetActive(false);
                        }
                    }

                }
            }
            else
            {
                Vector3 z1 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                z1.z = 0;
                // The lastPos check skips the first drag frame after start. The sound check stops
                // a new drag sound from starting while one is still playing.
                if (Vector3.zero != (z1 - lastPos) && Vector3.zero != lastPos && !VendingMachineCtrl.gInstanse.mSound.IsPlayingOnly())
                {
                    VendingMachineCtrl.gInstanse.mSound.PlayOnlyDefaultAb("drag",0.2f);
                }
                lastPos = z1;
                Vector3 z2 = mSelect.parent.InverseTransformPoint(z1);
                z2.z = 0;
                mSelect.anchoredPosition3D = z2;
            }

        }

        if (Input.GetMouseButtonUp(0))
        {
            if (null != mSelect)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                Transform mcontainer = null;
                // On release only layer 10 slots can be hit, within 1000 units.
                if (Physics.Raycast(ray, out hit, 1000f, 1 << 10))
                {
                    mcontainer = hit.transform;
                    if (mcontainer != mSelect.parent)
                    {
                        int count = mcontainer.childCount;
                        // A slot holds at most 9 coins. A new coin stacks downward by 27 units:
                        // the first goes at y=25, and with 3 already there the next goes at
                        // 25-81=-56.
                        if (count < 9)
                        {
                            mSelect.SetParent(mcontainer);
                            mSelect.anchoredPosition3D = new Vector3(0f, 25 - count * 27, 0f);
                            mSelect.localScale = Vector3.one * 0.65f;
                        }
                        else
                        {
                            // When the slot is full, the coin goes back to the wallet group named
                            // after it; for example, a coin named "5" goes under money/money/5.
                            string name = mSelect.name;
                            Transform moneyp1 = machine.Find("money");
                            Transform moneyp2 = moneyp1.Find("money");
                            Transform moneys = moneyp2.Find(name);
                            mSelect.SetParent(moneys);
                            mSelect.localScale = Vector3.one;
                            VMMoney dme = mSelect.GetComponent<VMMoney>();
                            // The animation start is read after SetParent, which keeps the world
                            // position, so the coin moves back from where it was dropped.
                            dme.init = mSelect.anchoredPosition3D;
                            Vector3 v1 = Vector3.zero;
                            if (name.Equals("5"))
                            {
                                float y1 = 90f;
                                float x1 = 30;
                                // After reparenting, childCount-1 is this coin's own index in the
                                // group. Coins named "5" stack 30 units apart from y=90, so the
                                // third (index 2) lands at y=30.
                                int i1 = moneys.childCount - 1;
                                v1 = new Vector3(0, y1 - (i1) * x1, 0f);
                            }
                            else if (name.Equals("2"))
                            {
                                float y1 = 90f;
                                float x1 = 15;
                                int i1 = moneys.childCount - 1;
                                v1 = new Vector3(0, y1 - (i1) * x1, 0f);
                            }
                            else
                            {
                                float y1 = 90f;
                                float x1 = 41;
                                float y2 = 36f;
                                float x2 = 15;
                                int i1 = moneys.childCount - 1;
                                // Other coins fill a three-column grid: i1/3 is integer division,
                                // giving the row, and i1%3 gives the column. For i1=4 this gives
                                // x=41-36=5 and y=90-15=75.
                                float x3 = i1 / 3;
                                float y3 = i1 % 3;
                                v1 = new Vector3(x1 - (y3) * y2, y1 - (x3) * x2,0f);
                            }
                            dme.tar =v1;
                            dme.CtrlBack();
                        }
                    }
                    else
                    {
                        // Dropping back on the same slot snaps the coin to its own stack position.
                        // It is already the last child, so childCount-1 is its index.
                        int count = mcontainer.childCount - 1;
                        mSelect.anchoredPosition3D = new Vector3(0f, 25 - count * 27, 0f);
                        mSelect.localScale = Vector3.one * 0.65f;
                    }
                }
                else
                {
                    // Missing every slot sends the coin back to its wallet group, using the same
                    // stacking rules as the full-slot case.
                    string name = mSelect.name;
                    Transform moneyp1 = machine.Find("money");
                    Transform moneyp2 = moneyp1.Find("money");
                    Transform moneys = moneyp2.Find(name);
                    mSelect.SetParent(moneys);
                    mSelect.localScale = Vector3.one;
                    VMMoney dme = mSelect.GetComponent<VMMoney>();
                    dme.init = mSelect.anchoredPosition3D;
                    Vector3 v1 = Vector3.zero;
                    if (name.Equals("5"))
                    {
                        float y1 = 90f;
                        float x1 = 30;
                        int i1 = moneys.childCount - 1;
                        v1 = new Vector3(0, y1 - (i1) * x1, 0f);
                    }
                    else if (name.Equals("2"))
                    {
                        float y1 = 90f;
                        float x1 = 15;
                        int i1 = moneys.childCount - 1;
                        v1 = new Vector3(0, y1 - (i1) * x1, 0f);
                    }
                    else
                    {
                        float y1 = 90f;
                        float x1 = 41;
                        float y2 = 36f;
                        float x2 = 15;
                        int i1 = moneys.childCount - 1;
                        float x3 = i1 / 3;
                        float y3 = i1 % 3;
                        v1 = new Vector3(x1 - (y3) * y2, y1 - (x3) * x2, 0f);
                    }
                    dme.tar = v1;
                    dme.CtrlBack();
                }
            }
            // Selection is cleared on every release, so the next press starts a new raycast.
            mSelect = null;
        }
    }

    private List<string> InitShops(int _type = 0)
    {
        List<string> l = null;

        // Case numbers match the category values in indexList; each list is reordered by
        // Common.BreakRank before it is returned.
        switch (_type)
        {
            case 1:
                l = new List<string>() {"apple", "lemon", "orange", "tomato"};
                l = Common.BreakRank(l);
                break;
            case 2:
                l = new List<string>() { "carrot1", "carrot2", "carrot3", "carrot4", "hs", "qz", "bj", "ng", "td", "li", "md","kg" };
                l = Common.BreakRank(l);
                break;
            case 3:
                l = new List<string>() { "food1", "food2", "food3", "food4" };
                l = Common.BreakRank(l);
                break;
            case 4:
                l = new List<string>() { "toy1", "toy2", "toy3", "toy4" };
                l = Common.BreakRank(l);
                break;

            default:
                break;
        }

        return l;
    }

    /// <summary>
    /// Scale for the product row; categories 2 and 4 are drawn at half size, and any other value
    /// keeps 1.
    /// </summary>
    private float InitScaleUp(int index)
    {
        float f = 1f;
        switch (index)
        {
            case 1:
                f = 1;
                break;
            case 2:
                f = 0.5f;
                break;
            case 3:
                f = 1;
                break;
            case 4:
                f = 0.5f;
                break;
            default:
                break;
        }
        return f;
    }
    /// <summary>
    /// Scale for the side-screen column, which is always smaller than the row scale for the same
    /// category.
    /// </summary>
    private float InitScaleRight(int index)
    {
        float f = 1f;
        switch (index)
        {
            case 1:
                f = 0.5f;
                break;
            case 2:
                f = 0.3f;
                break;
            case 3:
                f = 0.4f;
                break;
            case 4:
                f = 0.25f;
                break;
            default:
                break;
        }
        return f;
    }

    private IEnumerator OpenFinish()
    {
        VendingMachineCtrl.gInstanse.mSound.PlayOnlyDefaultAb("giveMoney");

        // The hand exists only if isdrag was false during TInit. isdrag can become true only after
        // canClick is set below, so both checks agree within a round.
        if (!isdrag)
        {
            transform.Find("hand").gameObject.SetActive(false);
        }

        yield return new WaitForSeconds(1f);
        VMShape rvmsh = machine.Find("redpacket").GetComponent<VMShape>();
        rvmsh.initScale = Vector3.one;
        rvmsh.tarScale = Vector3.zero;
        // The red packet shrinks to nothing, then the wallet slides up from y=-785 to y=-460.
        rvmsh.CtrlScale();
        yield return new WaitForSeconds(0.2f);

        Transform mPar = machine.Find("money");
        VMShape vmsh = mPar.GetComponent<VMShape>();
        vmsh.initPos = new Vector3(-190f, -785f, 0f);
        vmsh.tarPos = new Vector3(-190f, -460f, 0f);
        vmsh.CtrlMove(0.08f);
        yield return new WaitForSeconds(0.2f);
        // Dragging and the button are enabled only now, once the wallet is in place.
        canClick = true;

        Image btn = machine.Find("button").Find("button_up").GetComponent<Image>();
        btn.raycastTarget = true;

        yield return new WaitForSeconds(1f);
        if (!isdrag)
        {
            dhand = UguiMaker.newImage(string.Empty, transform, "vendingmachine_sprite", "hand", false);
            UguiMaker.InitGameObj(dhand.gameObject, transform, "dhand", new Vector3(-380f, -266f, 0f), Vector3.zero);
            VMHand vmh = dhand.gameObject.AddComponent<VMHand>();
            // The hint runs from the first wallet group to slot "0" and is skipped once the player
            // has dragged.
            Transform mbox = machine.Find("moneyBox").Find("0");
            Transform money = machine.Find("money").Find("money");
            Vector3 p1 = money.GetChild(0).position;
            Vector3 p2 = mbox.position;
            vmh.Init(dhand, p2, p1);
        }

    }

    private IEnumerator Check()
    {
        Transform moneyBox = machine.Find("moneyBox");
        Transform temp = null;
        List<string> errList = new List<string>();
        // Each slot's total is the sum of its coin names parsed as integers; every coin name must
        // therefore be an integer, or int.Parse throws. Any slot not totaling 9 goes into errList
        // by name, including an empty slot, which totals 0. For example, "5","2","2" passes, while
        // "5","2" totals 7 and fails.
        for (int i = 0; i < moneyBox.childCount; i++)
        {
            temp = moneyBox.GetChild(i);
            int num = 0;
            for (int j = 0; j < temp.childCount; j++)
            {
                int curr = int.Parse(temp.GetChild(j).name);
                num += curr;
            }
            if (num != 9)
            {
                errList.Add(temp.name);
            }
        }
        bool suc = false;
        Transform shop = machine.Find("shoppings");
        if (errList.Count != 0)
        {
            Transform tab = machine.Find("moneyTab");
            for (int i = 0; i < tab.childCount; i++)
            {
                temp = tab.Find(i.ToString());
                if (errList.Contains(i.ToString()))
                {
                    // The loop stops before the last child, so the fourth image is left as it is.
                    // For a failed slot, every visible light is hidden, red is shown, and the
                    // product at the same index shakes.
                    for (int j = 0; j < temp.childCount-1; j++)
                    {
                        Transform temp1 = temp.GetChild(j);
                        if (temp1.gameObject.activeSelf) temp1.gameObject.SetActive(false);
                        if(temp1.name.Contains("red"))
                        {
                            temp1.gameObject.SetActive(true);
                            VMShape vmsp = shop.GetChild(i).GetComponent<VMShape>();
                            vmsp.CtrlShake();
                        }
                    }
                }
                else
                {
                    // Slots that pass show green even when other slots have failed.
                    temp = tab.Find(i.ToString());
                    for (int j = 0; j < temp.childCount-1; j++)
                    {
                        Transform temp1 = temp.GetChild(j);
                        if (temp1.gameObject.activeSelf) temp1.gameObject.SetActive(false);
                        if(temp1.name.Contains("green"))
                        {
                            temp1.gameObject.SetActive(true);
                        }
                    }

                }
            }
        }
        else
        {
            // All four slots total 9, so every tab turns green and the delivery sequence runs.
            suc = true;
            Transform tab = machine.Find("moneyTab");
            for (int i = 0; i < tab.childCount; i++)
            {
                temp = tab.Find(i.ToString());
                for (int j = 0; j < temp.childCount-1; j++)
                {
                    Transform temp1 = temp.GetChild(j);
                    if (temp1.gameObject.activeSelf) temp1.gameObject.SetActive(false);
                    if(temp1.name.Contains("green"))
                    {
                        temp1.gameObject.SetActive(true);
                    }
                }
            }
        }

        if (suc)
        {
            // Dragging and the button stay off from here until the round is rebuilt.
            canClick = false;
            Image btn = machine.Find("button").Find("button_up").GetComponent<Image>();
            btn.raycastTarget = false;
            VMSpine vmsp = kb.GetComponent<VMSpine>();

            VendingMachineCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-2-19-2" + ApkInfo.GetTipsLastName(), 1, false);
            // The character speaks for the length of the tip clip that was just started.
            float wait = VendingMachineCtrl.gInstanse.mSound.mComSoundTip.clip.length;
            vmsp.TipSpeak(wait, false);

            vmsp.Play_RightSpeak();
            VendingMachineCtrl.gInstanse.mSound.PlayShortDefaultAb("drop");
            Transform rightScreen = machine.Find("rightScreen");
            Transform fruitPar = rightScreen.Find("fruitPar");
            VMShape vms = fruitPar.GetComponent<VMShape>();
            vms.CtrlScreen();
            Transform greenSc = rightScreen.Find("greenScreen");
            VMLight vml = greenSc.GetComponent<VMLight>();
            vml.CtrlShine();

            VMShape vmsh = machine.Find("money").GetComponent<VMShape>();
            vmsh.initPos = new Vector3(-190f, -450f, 0f);
            vmsh.tarPos = new Vector3(-190f, -700f, 0f);
            vmsh.CtrlMove(0.08f);

            // The product row moves under the fetch slot's own fruitPar. Its x of 113 cancels the
            // fetch slot's -113 offset, so each product keeps its old x; each starts raised at
            // y=515.
            Transform shps = machine.Find("shoppings");
            Transform fpar = machine.Find("fectchout").Find("fruitPar");

            shps.SetParent(fpar);
            shps.localPosition = new Vector3(113f, 0f, 0f);
            for (int i = 0; i < shps.childCount; i++)
            {
                Transform t = shps.GetChild(i);
                Vector3 v = t.localPosition;
                v.y = 515f;
                t.localPosition = v;
            }

            Transform fetch = machine.Find("fectchout");
            VMBottom vmb = fetch.GetComponent<VMBottom>();
            vmb.CtrlOpen();
            VendingMachineCtrl.gInstanse.mSound.PlayShortDefaultAb("window_open");

            // The row itself has no VMShape, so this collects just the four products. Each is set
            // to y=0 in turn, 0.5 seconds apart, after the fetch slot opens.
            VMShape[] vmshps = shps.GetComponentsInChildren<VMShape>();

            for (int i = 0; i < vmshps.Length; i++)
            {
                Vector3 tpos = vmshps[i].transform.localPosition;
                tpos .y = 0f;
                vmshps[i].transform.localPosition = tpos;
                yield return new WaitForSeconds(0.5f);
            }

            yield return new WaitForSeconds(2f);
            // The car is built under the character at x=587, with two rolling wheels, and then
            // moved to x=-506. The pos array holds the four seat positions in the car.
            Transform par = UguiMaker.newGameObject(string.Empty, kb.transform).transform;
            UguiMaker.InitGameObj(par.gameObject,kb.transform,"car",new Vector3(587f,50f,0f),Vector3.one);
            VMShape carvm= par.gameObject.AddComponent<VMShape>();
            Vector3[] pos = new Vector3[]
            {
                new Vector3(-108f,80f,0f),
                new Vector3(-20f,80f,0f),
                new Vector3(85f,101f,0f),
                new Vector3(145f,140f,0f),
            };
            Transform kf = UguiMaker.newGameObject(string.Empty, par).transform;
            UguiMaker.InitGameObj(kf.gameObject, par, "kfruit", Vector3.zero, Vector3.one);
            Transform carbody= UguiMaker.newImage(string.Empty, par, "vendingmachine_sprite", "car", false).transform;
            UguiMaker.InitGameObj(carbody.gameObject,par,"carbody",new Vector3(0f,70f,0f),Vector3.one*1.5f);
            Image img = UguiMaker.newImage(string.Empty, carbody, "vendingmachine_sprite", "shadow", false);
            UguiMaker.InitGameObj(img.gameObject,carbody,"shadow",new Vector3(0f,-70f,0f),Vector3.one*2f);
            img = UguiMaker.newImage(string.Empty, carbody, "vendingmachine_sprite", "wheel", false);
            UguiMaker.InitGameObj(img.gameObject, carbody, "wheel1", new Vector3(-105f, -54f, 0f), Vector3.one * 1.5f);
            VMWheel vmw=img.gameObject.AddComponent<VMWheel>();
            vmw.CtrlRoll();
            img = UguiMaker.newImage(string.Empty, carbody, "vendingmachine_sprite", "wheel", false);
            UguiMaker.InitGameObj(img.gameObject, carbody, "wheel2", new Vector3(110f, -54f, 0f), Vector3.one * 1.5f);
            vmw= img.gameObject.AddComponent<VMWheel>();
            vmw.CtrlRoll();
            carvm.initPos = new Vector3(587f,50f,0f);
            carvm.tarPos = new Vector3(-506f,50f,0f);
            carvm.CtrlMove(0.08f);

            VendingMachineCtrl.gInstanse.mSound.PlayShortDefaultAb("car_run");
            yield return new WaitForSeconds(1f);
            vmsp = kb.GetComponent<VMSpine>();
            vmsp.target = new Vector3(-780f, -360f, 0f);
            vmsp.CtrlKBEnter();
            yield return new WaitForSeconds(0.5f);

            // Products are always taken from the end of the row. Each SetParent removes one child,
            // and count-- keeps GetChild(count-1) on the new last child: indices 3, 2, 1 and 0 go
            // to seats 0 to 3.
            int count = shps.childCount;
            Transform ftemp = shps.GetChild(count - 1);
            ftemp.SetParent(kf);
            VMShape fvm = ftemp.GetComponent<VMShape>();
            fvm.initPos = ftemp.localPosition;
            fvm.tarPos = pos[0];
            // Each product shrinks from 1.8 to 1 as it moves into its seat.
            fvm.initScale = Vector3.one*1.8f;
            fvm.tarScale = Vector3.one;
            fvm.CtrlScaMove(0.08f);
            VendingMachineCtrl.gInstanse.mSound.PlayShortDefaultAb("getincar");
            yield return new WaitForSeconds(0.3f);
            count--;

            ftemp = shps.GetChild(count - 1);
            ftemp.SetParent(kf);
            fvm = ftemp.GetComponent<VMShape>();
            fvm.initPos = ftemp.localPosition;
            fvm.tarPos = pos[1];
            fvm.initScale = Vector3.one*1.8f;
            fvm.tarScale = Vector3.one;
            fvm.CtrlScaMove(0.08f);
            VendingMachineCtrl.gInstanse.mSound.PlayShortDefaultAb("getincar");
            yield return new WaitForSeconds(0.3f);
            count--;

            ftemp = shps.GetChild(count - 1);
            ftemp.SetParent(kf);
            fvm = ftemp.GetComponent<VMShape>();
            fvm.initPos = ftemp.localPosition;
            fvm.tarPos = pos[2];
            fvm.initScale = Vector3.one*1.8f;
            fvm.tarScale = Vector3.one;
            fvm.CtrlScaMove(0.08f);
            VendingMachineCtrl.gInstanse.mSound.PlayShortDefaultAb("getincar");
            yield return new WaitForSeconds(0.3f);
            count--;

            ftemp = shps.GetChild(count - 1);
            ftemp.SetParent(kf);
            fvm = ftemp.GetComponent<VMShape>();
            fvm.initPos = ftemp.localPosition;
            fvm.tarPos = pos[3];
            fvm.initScale = Vector3.one * 1.8f;
            fvm.tarScale = Vector3.one;
            fvm.CtrlScaMove(0.08f);
            VendingMachineCtrl.gInstanse.mSound.PlayShortDefaultAb("getincar");
            // Recorded once per solved round, after the fourth product is loaded.
            GlobalParam.AddQuesCorrect();

            yield return new WaitForSeconds(2f);

            // After the first success every child of this object is destroyed, the first callback
            // runs, and Init rebuilds the level with the remaining categories. isFirst is already
            // false, so the next success ends the game.
            if (isFirst)
            {
                isFirst = false;
                canClick = false;
                for (int i = 0; i < transform.childCount; i++)
                {
                    Destroy(transform.GetChild(i).gameObject);
                }
                VendingMachineCtrl.gInstanse.CallBackFinish1();
                yield return new WaitForSeconds(0.1f);
                Init();
            }
            else
            {
                VendingMachineCtrl.gInstanse.CallBackFinish2();
            }

        }
        else
        {
            // A wrong answer is recorded on each failed press. canClick stays true, so the player
            // can move coins and press again.
            GlobalParam.AddQuesError();
            VMSpine vmsp = kb.GetComponent<VMSpine>();
            VendingMachineCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-2-19-3" + ApkInfo.GetTipsLastName(), 1, false);
            float wait = VendingMachineCtrl.gInstanse.mSound.mComSoundTip.clip.length;
            vmsp.TipSpeak(wait, false);
            vmsp.Play_WrongSpeak();
        }
    }
}

/*
 * A Unity UI mini-game in which a sheep walks into a shop, the player taps one of two bags, opens
 * a shopping list, drags the three listed foods into the bag, and then pays. In shop mode the
 * player pays by dragging money onto a desk until it matches the total, then returns the leftover
 * notes to the till. In market mode the items pass over a scanner conveyor and the player types
 * the total on a keypad. A chain of coroutines drives each stage and hands off to the next: TInit,
 * then TroleIn, then TBgMove, then goInMarket, then TSetPayData or TSetPayDataWithPhone, and
 * finally TShowPay or TRoleGoOut followed by TNextGame. Update handles every tap and drag, but
 * ignores all input while `inPass` is true, so each animation sets it and clears it when done. The
 * item being dragged is held in the static `gSelect` fields of shoppingFood and ShoppingMoney, and
 * Update clears both on every mouse release.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using LitJson;

public class ShoppingCtr : MonoBehaviour
{
    /// <summary>
    /// When true the game runs inside the supermarket flow. Start then skips building the scene,
    /// TInit waits only briefly and plays no music, stars are not touched per level, and a
    /// completed bag leads to the scanner-and-keypad checkout instead of the money desk.
    /// </summary>
    public static bool isMarket = false;//是否超市

    /// <summary>
    /// Set by TInit once the first level is about to begin, so it stays null until then.
    /// </summary>
    public static ShoppingCtr mTransform
    {
        get; set;
    }

    /// <summary>
    /// Tracks the current level number and the last level. TNextGame compares the two to decide
    /// between the next level and the game-over screen.
    /// </summary>
    public class Guanka
    {
        /// <summary>
        /// Two levels in total. TNextGame ends the game once `guanka` passes 2.
        /// </summary>
        public Guanka()
        {
            guanka_last = 2;
        }
        public int guanka
        {
            get;
            set;
        }
        public int guanka_last
        {
            get;
            set;
        }

        /// <summary>
        /// Stores the level number. Each switch case is empty, so no per-level setup happens here.
        /// </summary>
        public void Set(int _guanka)
        {
            guanka = _guanka;
            switch (_guanka)
            {
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
            }
        }
    }

    /// <summary>
    /// One instance lives for the whole session. Level 1 is reset by `begin(1)`, and TNextGame
    /// increments it.
    /// </summary>
    public Guanka mGuanka = new Guanka();
    private RawImage bg
    {
        get; set;
    }


    /// <summary>
    /// Added to the cursor position while dragging. Because it is zero, a dragged item's pivot sits
    /// exactly under the pointer.
    /// </summary>
    private Vector3 temp_select_offset = new Vector3(0, 0, 0);
    /// <summary>
    /// Input gate checked at the top of Update and in showInput. Every animation coroutine sets it
    /// to true and clears it when the player may act again.
    /// </summary>
    private bool inPass
    {
        get; set;
    }
    private SoundManager mSound
    {
        get; set;
    }
    private ParticleSystem mOKBtn_Effect
    {
        get; set;
    }


    private EquationInput inputobj
    {
        get;
        set;
    }

    /// <summary>
    /// The SoundManager is added here, before Start, so that every later coroutine can play sounds
    /// without a null check.
    /// </summary>
    void Awake()
    {
        mSound = this.gameObject.AddComponent<SoundManager>();
    }

    private RawImage doorbg
    {
        get; set;
    }

    private GameObject roleContain
    {
        get; set;
    }

    private RawImage leftdoor
    {
        get; set;
    }

    private RawImage rightdoor
    {
        get; set;
    }


    // Use this for initialization
    void Start()
    {
        // In market mode the scene is not built here, so MStart must run before any other method
        // uses `bg`, `doorbg` or the doors.
        if (!isMarket)
        {
            MStart();
        }
    }

    /// <summary>
    /// Sibling order follows creation order: door background, then the role container, then both
    /// doors, then the wide background. This order is later adjusted with SetSiblingIndex so the
    /// sheep can appear between the door layers.
    /// </summary>
    public void MStart()
    {
        Debug.LogError("MStart");
        doorbg = UguiMaker.newRawImage("doorbg", transform, "shopping_texture", "doorbg");
        doorbg.transform.localPosition = new Vector3(-465, 74, 0);
        doorbg.rectTransform.sizeDelta = new Vector2(355, 533);

        roleContain = UguiMaker.newGameObject("roleContain", this.transform);

        leftdoor = UguiMaker.newRawImage("leftdoor", transform, "shopping_texture", "door_left");
        leftdoor.transform.localPosition = new Vector3(-364, 133, 0);
        rightdoor = UguiMaker.newRawImage("rightdoor", transform, "shopping_texture", "door_right");
        rightdoor.transform.localPosition = new Vector3(-535, 103, 0);



        // The background is 2757 wide, much wider than the screen. TBgMove later scrolls it left
        // to reveal the road.
        bg = UguiMaker.newRawImage("bg", transform, "shopping_texture", "bg_1", false);
        bg.transform.localPosition = new Vector3(481, 0, 0);
        bg.rectTransform.sizeDelta = new Vector2(2757, 960);
        // TInit starts the first level after a delay, so the objects above must exist before it
        // runs.
        StartCoroutine(TInit());
    }

    /// <summary>
    /// Restarts a level after a previous round has moved things around. The background is put back
    /// to the first texture and position, and the role container returns to index 2 so the sheep
    /// draws above the door background again.
    /// </summary>
    public void InitStart(bool isInit)
    {

        Debug.LogError("InitStart");
        bg.texture = ResManager.GetTexture("shopping_texture", "bg_1", LoadResourcesEnum.Ab);
        bg.transform.localPosition = new Vector3(481, 0, 0);
        bg.rectTransform.sizeDelta = new Vector2(2757, 960);
        roleContain.transform.SetSiblingIndex(2);
        // After a full restart (`isInit`) play begins at level 1. Otherwise it resumes at the
        // level that TNextGame has already advanced to.
        if (isInit)
        {
            begin(1);
        }
        else
        {
            begin(mGuanka.guanka);
        }


    }


    /// <summary>
    /// The 0.5 s wait in shop mode lets the scene settle before the background music starts. Market
    /// mode waits only 0.01 s and leaves music alone.
    /// </summary>
    IEnumerator TInit()
    {
        if (isMarket)
        {
            yield return new WaitForSeconds(0.01f);
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            mSound.PlayBgAsync("bgmusic_loop3", "bgmusic_loop3", 0.3f);
        }

        // `mTransform` is published only here, just before the first level begins.
        mTransform = this;
        begin(1);
    }




    /// <summary>
    /// Passed to the game-over screen as its replay callback. It tears down the payment objects and
    /// restarts from level 1.
    /// </summary>
    private void reGame()
    {
        closePay();
        InitStart(true);
    }

    /// <summary>
    /// Every level start goes through setGameData with isNext set to true.
    /// </summary>
    private void begin(int _guanka)
    {
        setGameData(_guanka, true);
    }




    // Update is called once per frame
    void Update()
    {

        // While an animation or a sound prompt is running, all mouse input is dropped, including
        // any drag already in progress.
        if (inPass)
        {
            return;
        }


        // On press, every collider under the pointer is checked, and the first one that matches a
        // rule handles the click and stops the loop with `break`. Foods, however, do not stop the
        // loop.
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // A zero-length 2D raycast at the pointer's world position returns every collider that
            // overlaps that point.
            RaycastHit2D[] aRaycastHit2DArray = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (aRaycastHit2DArray != null)
            {
                for (int i = 0; i < aRaycastHit2DArray.Length; i++)
                {
                    // The checks run in this order: an unfilled bag, the menu card, the
                    // total-price row in market mode, a food, and desk or tip money. A food only
                    // sets `gSelect` without breaking, so money under the same point can still be
                    // picked up.
                    GameObject go = aRaycastHit2DArray[i].collider.gameObject;
                    ShoppingPack pack = go.GetComponent<ShoppingPack>();
                    // Choosing a bag starts the mirror blinking, turns the sheep and walks it
                    // toward that bag's index, and starts scrolling the scene. `stopPlayPack` also
                    // destroys the other bag.
                    if (null != pack && !pack.isGetFoods)
                    {
                        playClickDown();
                        stopPlayPack(pack);
                        StartCoroutine("TPlayMirr");
                        spine.setDic("c");
                        spine.playceWalk(pack.mIndex);
                        mSound.PlayShort("shopping_sound", "role_run");
                        StartCoroutine(TBgMove());
                        break;
                    }
                    // Tapping the menu card stops its pulsing, removes the dark overlay and opens
                    // the store shelf.
                    if (go.name == "markmemu")
                    {
                        playClickDown();
                        stopScaleMemu();
                        GameObject.Destroy(memuGo);
                        memuGo = null;
                        StartCoroutine(goInMarket());
                        break;
                    }
                    // The total-price row created by showAllPay opens the number keypad. showInput
                    // does nothing while `inPass` is set.
                    if (go.name == "allpayGo")
                    {
                        showInput();
                        break;
                    }


                    // Bringing the food to the last sibling index draws it above everything else
                    // while it is dragged.
                    shoppingFood food = go.GetComponent<shoppingFood>();
                    if (null != food)
                    {
                        playClickMove();
                        food.transform.SetAsLastSibling();
                        shoppingFood.gSelect = food;
                    }
                    ShoppingMoney money = go.GetComponent<ShoppingMoney>();
                    if (null != money)
                    {
                        // Only desk and tip money can be dragged. Money of type box is a drop
                        // target and is ignored here.
                        if (money.mType == "desk" || money.mType == "tips")
                        {
                            playClickMove();

                            //生成出一个新的money
                            if (money.mType == "tips")
                            {
                                // A tip note is never dragged itself. Instead a copy of the same
                                // value is created, or taken from `drogMoneydic` if one is stored
                                // there, and placed at the tip's position, so the tip panel stays
                                // complete.
                                string tempValue = money.mValue;
                                string moneyName = "money_" + tempValue;
                                Vector3 tempPos = money.transform.localPosition;
                                // `drogMoneydic` is keyed by the value string, such as "5".
                                if (drogMoneydic.ContainsKey(tempValue))
                                {
                                    money = drogMoneydic[tempValue];
                                }
                                else
                                {
                                    money = UguiMaker.newGameObject(moneyName, this.transform).AddComponent<ShoppingMoney>();
                                    money.setData(tempValue, false, "tips");
                                    money.transform.localScale = Vector3.one;
                                }
                                money.setPos(tempPos);
                            }

                            // The selected money is moved to the top of the draw order so it stays
                            // visible while it follows the pointer.
                            money.transform.SetAsLastSibling();

                            ShoppingMoney.gSelect = money;
                            break;
                        }

                    }
                }
            }

        }
        // While the button is held, the selected item's anchored position follows the pointer in
        // this object's local space.
        if (Input.GetMouseButton(0))
        {
            if (null != shoppingFood.gSelect)
            {
                // `temp_select_offset` is zero, so the item's pivot tracks the cursor exactly.
                shoppingFood.gSelect.GetComponent<RectTransform>().anchoredPosition3D = Common.getMouseLocalPos(this.transform) + temp_select_offset;
            }
            if (null != ShoppingMoney.gSelect)
            {
                ShoppingMoney.gSelect.GetComponent<RectTransform>().anchoredPosition3D = Common.getMouseLocalPos(this.transform) + temp_select_offset;
            }
        }

        // On release the dropped item is checked against what lies under the pointer. Both
        // `gSelect` fields are cleared afterwards whatever the outcome.
        if (Input.GetMouseButtonUp(0))
        {
            // A food counts as correct only when it is dropped on the bag that is collecting foods
            // and its id appears in the tip list.
            if (null != shoppingFood.gSelect)
            {
                bool isGetGameObject = false;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit2D[] aRaycastHit2DArray = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (aRaycastHit2DArray != null)
                {
                    for (int i = 0; i < aRaycastHit2DArray.Length; i++)
                    {
                        GameObject go = aRaycastHit2DArray[i].collider.gameObject;
                        ShoppingPack pack = go.GetComponent<ShoppingPack>();
                        // checkFit also marks the matching tip through `setState`, and this
                        // happens before the bag accepts the food.
                        if (null != pack && pack.isGetFoods && checkFit(shoppingFood.gSelect.mFoodId))
                        {
                            GlobalParam.AddQuesCorrect();
                            playOk();
                            // A true result from `setFoods` moves on to payment: input is locked
                            // and, after the prompt, the shop or market payment stage is built.
                            bool b = pack.setFoods(shoppingFood.gSelect);
                            if (b)
                            {
                                inPass = true;
                                mSound.PlayTip("shopping_sound", "game-tips1-2-9-7" + ApkInfo.GetTipsLastName(), 1f, false);
                                // Market mode pays through the scanner and keypad, while shop mode
                                // pays with money on the desk.
                                if (isMarket)
                                {
                                    StartCoroutine(TSetPayDataWithPhone());
                                }
                                else
                                {
                                    StartCoroutine(TSetPayData());
                                }


                            }
                            isGetGameObject = true;
                            break;
                        }
                    }
                }

                // A food dropped anywhere else counts as an error and returns to its shelf
                // position.
                if (!isGetGameObject)
                {
                    GlobalParam.AddQuesError();
                    playfial();
                    shoppingFood.gSelect.setDefPos();
                }

            }
            // Cleared on every release, whether or not a food was dragged, so a drag never
            // survives past mouse-up.
            shoppingFood.gSelect = null;

            // A money drop has two valid targets: a till slot of the same value, or the desk area
            // `deskMoneyContainGo`. Anywhere else sends it back.
            if (null != ShoppingMoney.gSelect)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit2D[] aRaycastHit2DArray = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                bool isGetGameObject = false;
                if (aRaycastHit2DArray != null)
                {
                    for (int i = 0; i < aRaycastHit2DArray.Length; i++)
                    {
                        GameObject go = aRaycastHit2DArray[i].collider.gameObject;
                        ShoppingMoney tempMoney = go.GetComponent<ShoppingMoney>();
                        // Till slots are ShoppingMoney objects of type box created by TShowPay.
                        // The first slot hit decides the outcome, even if its value differs.
                        if (null != tempMoney && tempMoney.mType == "box")
                        {
                            // Values are compared as strings, so "1" matches only "1" and not
                            // "01".
                            if (tempMoney.mValue == ShoppingMoney.gSelect.mValue)
                            {
                                string soundname = "06硬币落入抽屉声-01";
                                if (ShoppingMoney.gSelect.mValue != "1")
                                {
                                    soundname = "05纸币入抽屉时候夹子夹住声-02";
                                }
                                mSound.PlayShort("shopping_sound", soundname);
                                isGetGameObject = true;
                                // Unity defers Destroy to the end of the frame, so `checkMoney`
                                // still sees this note among the children of `moneyContainGo`.
                                Destroy(ShoppingMoney.gSelect.gameObject);

                                // `addMoney` updates the till slot's own display. The note being
                                // dragged is removed.
                                tempMoney.addMoney();
                                GlobalParam.AddQuesCorrect();
                                checkMoney();
                            }

                            break;
                        }

                        // Dropping on the desk area attaches the note to the desk stack.
                        // `addMoneyToDesk` returns true once the desk total equals `answerNum`.
                        if (go == deskMoneyContainGo)
                        {
                            string soundname = "06硬币落入抽屉声-01";
                            if (ShoppingMoney.gSelect.mValue != "1")
                            {
                                soundname = "05纸币入抽屉时候夹子夹住声-02";
                            }
                            mSound.PlayShort("shopping_sound", soundname);
                            isGetGameObject = true;
                            // The same handling applies to a note dragged from the desk back onto
                            // the desk. addMoneyToDesk skips the note itself, so its value is
                            // counted only once.
                            bool b = addMoneyToDesk(ShoppingMoney.gSelect);
                            if (b)
                            {
                                string tipssoundname = "game-tips1-2-9-5";
                                if (Common.GetRandValue(1, 10) % 2 == 0)
                                {
                                    tipssoundname = "game-tips1-2-9-6";
                                }
                                mSound.PlayTip("shopping_sound", tipssoundname + ApkInfo.GetTipsLastName(), 1f, false);
                                inPass = true;
                                mSound.PlayShort("aa_animal_effect_sound", "羊yes");
                                Destroy(moneyTipsGo);
                                moneyTipsGo = null;

                                spine.PlaySuc();
                                StartCoroutine(TShowPay());
                            }
                            break;
                        }
                    }
                }
                // A miss plays the bounce sound, counts an error and returns the note to its
                // default position.
                if (!isGetGameObject)
                {
                    string soundname = "08硬币反回桌面-02";
                    if (ShoppingMoney.gSelect.mValue != "1")
                    {
                        soundname = "06纸币入抽屉放错反弹声-03";
                    }
                    mSound.PlayShort("shopping_sound", soundname);
                    GlobalParam.AddQuesError();
                    ShoppingMoney.gSelect.setDefPos();
                    // Copies made from tips, and notes taken off the desk, are destroyed rather
                    // than returned. Removing a desk note changes the desk total, so TDelayCheck
                    // checks the sum again.
                    if (ShoppingMoney.gSelect.mType == "tips" || ShoppingMoney.gSelect.transform.parent == deskMoneyContainGo.transform)
                    {
                        if (ShoppingMoney.gSelect.transform.parent == deskMoneyContainGo.transform)
                        {
                            Destroy(ShoppingMoney.gSelect.gameObject);
                            StartCoroutine(TDelayCheck());
                        }
                        else
                        {
                            Destroy(ShoppingMoney.gSelect.gameObject);
                        }

                    }
                }

            }
            ShoppingMoney.gSelect = null;

        }
    }



    /// <summary>
    /// Waits 0.1 s before summing the desk, so that the note destroyed in Update has really left
    /// `deskMoneyContainGo` before checkChooseAnswer counts its children.
    /// </summary>
    IEnumerator TDelayCheck()
    {
        inPass = true;
        // One tenth of a second covers Unity's end-of-frame destruction of the removed note.
        yield return new WaitForSeconds(0.1f);
        if (checkChooseAnswer())
        {
            string soundname = "game-tips1-2-9-5";
            if (Common.GetRandValue(1, 10) % 2 == 0)
            {
                soundname = "game-tips1-2-9-6";
            }
            mSound.PlayTip("shopping_sound", soundname + ApkInfo.GetTipsLastName(), 1f, false);

            inPass = true;
            mSound.PlayShort("aa_animal_effect_sound", "羊yes");
            Destroy(moneyTipsGo);
            moneyTipsGo = null;

            spine.PlaySuc();
            StartCoroutine(TShowPay());
        }
        else
        {
            inPass = false;
        }
    }


    /// <summary>
    /// The note just dropped is destroyed only at the end of the frame, so a child count of 1 means
    /// it was the last note left. The till stage is then complete.
    /// </summary>
    void checkMoney()
    {
        // For example, with two notes left, dropping one gives a count of 2 and nothing happens.
        // Dropping the final one gives a count of 1 and the exit sequence starts.
        if (moneyContainGo.transform.childCount <= 1)
        {
            mSound.PlayTip("shopping_sound", "game-tips1-2-9-6" + ApkInfo.GetTipsLastName(), 1f, false);
            mSound.PlayShort("aa_animal_effect_sound", "羊yes");
            spine.PlaySuc();
            StartCoroutine(TRoleGoOut());
        }
    }

    /// <summary>
    /// The exit sequence: close the till, slide the payment scene back down, walk the sheep left
    /// while shrinking it from 0.8 to 0.4 scale, step it behind the door layer, close the doors,
    /// then start the next level.
    /// </summary>
    IEnumerator TRoleGoOut()
    {
        inPass = true;

        yield return new WaitForSeconds(2.5f);
        // Both 2.5 s pauses let the success prompt and animation play before the till is closed
        // and the scene starts moving.
        finishBox();
        yield return new WaitForSeconds(2.5f);

        mSound.PlayShort("shopping_sound", "houth_move");


        Vector3 enddeskPos = new Vector3(0, -271, 0);
        Vector3 startdexkPos = new Vector3(0, 165, 0);

        Vector3 endbgPos = new Vector3(0, -197, 0);
        Vector3 startbgPos = new Vector3(0, 219, 0);


        Vector3 endSpinePos = new Vector3(-104, -256);
        Vector3 startSpinePos = new Vector3(-104, 219, 0);

        Vector3 endtipsPos = Vector3.zero;
        Vector3 starttipsPos = new Vector3(0, 550, 0);


        Vector3 enddeskfoodPos = Vector3.zero;
        Vector3 startdeskfoodPos = new Vector3(0, 462, 0);

        // Twenty steps of 0.05, each followed by a 0.01 s wait, so the slide takes at least about
        // 0.2 s. The end positions are then set exactly, because float steps never reach 1.
        for (float i = 0; i < 1; i += 0.05f)
        {
            bg.transform.localPosition = Vector3.Lerp(startbgPos, endbgPos, i);
            // The door background keeps a fixed y offset of 271 from the background. For example,
            // bg at y -197 puts doorbg at y 74, which is its position from MStart.
            doorbg.transform.localPosition = new Vector3(-465, 271 + bg.transform.localPosition.y, 0);
            desfoodkGo.transform.localPosition = Vector3.Lerp(startdeskfoodPos, enddeskfoodPos, i);
            deskMoneyContainGo.transform.localPosition = Vector3.Lerp(startdeskfoodPos, enddeskfoodPos, i);
            spine.transform.localPosition = Vector3.Lerp(startSpinePos, endSpinePos, i);
            boxGo.transform.localPosition = Vector3.Lerp(startdexkPos, enddeskPos, i);
            desk.transform.localPosition = Vector3.Lerp(startdexkPos, enddeskPos, i);
            yield return new WaitForSeconds(0.01f);
        }
        bg.transform.localPosition = endbgPos;
        doorbg.transform.localPosition = new Vector3(-465, 271 + bg.transform.localPosition.y, 0);
        boxGo.transform.localPosition = enddeskPos;
        desk.transform.localPosition = enddeskPos;

        endSpinePos = new Vector3(-500, -13, 0);
        startSpinePos = new Vector3(-104, -256, 0);

        Vector3 endScale = Vector3.one * 0.4f;
        Vector3 startScale = Vector3.one * 0.8f;

        spine.setDic("b");
        spine.PlayWalk();

        Destroy(desfoodkGo);
        mSound.PlayShort("shopping_sound", "role_run");

        // About 100 steps of 0.01, walking the sheep from (-104,-256) to (-500,-13) while it
        // shrinks toward the door.
        for (float i = 0; i < 1; i += 0.01f)
        {
            spine.transform.localPosition = Vector3.Lerp(startSpinePos, endSpinePos, i);
            spine.transform.localScale = Vector3.Lerp(startScale, endScale, i);
            yield return new WaitForSeconds(0.01f);
        }
        spine.transform.localScale = endScale;
        spine.transform.localPosition = endSpinePos;


        startSpinePos = endSpinePos;
        endSpinePos = startSpinePos + new Vector3(300, 100, 0);
        // Index 1 puts the role container behind the door images created after it, so the sheep
        // disappears behind the closing doors.
        roleContain.transform.SetSiblingIndex(1);
        for (float i = 0; i < 1; i += 0.02f)
        {
            spine.transform.localPosition = Vector3.Lerp(startSpinePos, endSpinePos, i);
            yield return new WaitForSeconds(0.01f);

        }
        spine.transform.localPosition = endSpinePos;



        Vector3 endRightPos = new Vector3(-535, 103, 0);
        Vector3 startRightPos = new Vector3(-684, 71, 0);

        Vector3 endLeftPos = new Vector3(-364, 133, 0);
        Vector3 startLeftPos = new Vector3(-221, 159, 0);

        mSound.PlayShort("shopping_sound", "01玻璃门开启声");
        // Closing uses the same two positions as the door opening in TroleIn, but lerped in the
        // opposite direction.
        for (float i = 0; i < 1; i += 0.02f)
        {
            rightdoor.transform.localPosition = Vector3.Lerp(startRightPos, endRightPos, i);
            leftdoor.transform.localPosition = Vector3.Lerp(startLeftPos, endLeftPos, i);
            yield return new WaitForSeconds(0.01f);
        }
        rightdoor.transform.localPosition = endRightPos;
        leftdoor.transform.localPosition = endLeftPos;
        yield return new WaitForSeconds(1.0f);

        StartCoroutine(TNextGame());



    }

    /// <summary>
    /// Advances the level. Past `guanka_last` it awards the final star and shows game over with
    /// reGame as the replay callback. Otherwise it clears the payment objects and restarts the
    /// intro at the new level.
    /// </summary>
    IEnumerator TNextGame()
    {
        inPass = true;
        mGuanka.guanka++;
        yield return new WaitForSeconds(0.5f);
        // With `guanka_last` at 2, finishing level 1 gives 2 and the game continues, while
        // finishing level 2 gives 3 and the game ends.
        if (mGuanka.guanka > mGuanka.guanka_last)
        {
            TopTitleCtl.instance.AddStar();
            yield return new WaitForSeconds(1.0f);
            GameOverCtl.GetInstance().Show(mGuanka.guanka_last, reGame);
        }
        else
        {
            // InitStart(false) calls `begin(mGuanka.guanka)`, so the level incremented above is
            // the one that starts.
            closePay();
            InitStart(false);
        }
    }


    /// <summary>
    /// Linear search of the three tip foods by id. The first match is marked and the search stops
    /// there, so a food whose id is not on the list returns false.
    /// </summary>
    private bool checkFit(int _id)
    {
        bool isFit = false;
        for (int i = 0; i < tipsFoods.Count; i++)
        {
            int id = tipsFoods[i].mFoodId;
            if (id == _id)
            {
                isFit = true;
                // Marks the tip as found. Nothing stops the same id from matching again on a later
                // drop.
                tipsFoods[i].setState();
                break;
            }
        }
        return isFit;
    }

    private void playClickDown()
    {
        mSound.PlayShort("button_down");
    }

    private void playClickMove()
    {
        mSound.PlayShort("button_move");
    }

    private void playClickUp()
    {
        mSound.PlayShort("button_up");
    }
    private void playOk()
    {
        mSound.PlayShort("按钮点击正确");
    }
    private void playfial()
    {
        mSound.PlayShort("按钮点击错误");
    }

    /// <summary>
    /// Besides storing the level, this updates the title stars outside market mode: level 1 resets
    /// them and every later level adds one. It then starts the sheep's entrance.
    /// </summary>
    private void setGameData(int guanka, bool isNext = false)
    {
        mGuanka.Set(guanka);
        // In market mode the stars are left alone.
        if (!isMarket)
        {
            if (guanka == 1)
            {
                TopTitleCtl.instance.Reset();
            }
            else
            {
                TopTitleCtl.instance.AddStar();
            }
        }

        StartCoroutine(TroleIn());
    }

    /// <summary>
    /// Ends the road stage: the sheep is hidden, and destroying `passGo1` also removes its child
    /// `mirr1`.
    /// </summary>
    private void closePart1()
    {
        spine.gameObject.active = false;
        GameObject.Destroy(passGo1);
        GameObject.Destroy(passGo2);
    }


    private GameObject passGo1
    {
        get; set;
    }

    private Image mirr1
    {
        get; set;
    }
    private GameObject passGo2
    {
        get; set;
    }


    private ShoppingSpine spine
    {
        get; set;
    }

    /// <summary>
    /// Intro for each level: builds the road pieces if missing, spawns a fresh sheep, opens the
    /// doors, walks the sheep in while growing it from 0.5 to 0.8 scale, then pops in two bags and
    /// unlocks input.
    /// </summary>
    IEnumerator TroleIn()
    {
        inPass = true;

        // The road objects survive between levels unless closePart1 destroyed them, so they are
        // created only when missing.
        if (null == passGo1)
        {
            passGo1 = UguiMaker.newGameObject("passGo1", transform);
            passGo1.transform.localPosition = new Vector3(523, 9, 0);
            Image passbg = UguiMaker.newImage("passbg", passGo1.transform, "shopping_sprite", "pass_road");

            mirr1 = UguiMaker.newImage("mirr", passGo1.transform, "shopping_sprite", "pass_mirr");
            mirr1.transform.localPosition = new Vector3(0, -28, 0);

        }
        if (null != spine)
        {
            Destroy(spine.gameObject);
            spine = null;
        }
        Debug.LogError("羊来了");
        // A new sheep prefab is made every level, and any previous one is destroyed first so only
        // one exists.
        spine = ResManager.GetPrefab("shopping_prefab", "sheep").AddComponent<ShoppingSpine>();
        // The sheep is first placed far to the left, at x -4800, and moved to x -480 after 0.1 s,
        // so it appears only after its idle animation has been started.
        GameObject spineGo = UguiMaker.InitGameObj(spine.gameObject, roleContain.transform, "sheep", new Vector3(-4800, -60, 0), Vector3.one);
        spine.setData("dog", 12);
        spine.SetSpineName();
        spine.PlayIdle();

        yield return new WaitForSeconds(0.1f);
        // This is also the starting point of the walk below.
        spine.transform.localPosition = new Vector3(-480, -60, 0);



        if (null == passGo2)
        {
            passGo2 = UguiMaker.newGameObject("passGo2", transform);
            passGo2.transform.localPosition = new Vector3(523, -344, 0);
            Image passbg = UguiMaker.newImage("passbg", passGo2.transform, "shopping_sprite", "pass_road");
        }


        Vector3 startRightPos = new Vector3(-535, 103, 0);
        Vector3 endRightPos = new Vector3(-684, 71, 0);

        Vector3 startLeftPos = new Vector3(-364, 133, 0);
        Vector3 endLeftPos = new Vector3(-221, 159, 0);

        mSound.PlayShort("shopping_sound", "01玻璃门开启声");
        // Fifty steps of 0.02 move each door from its closed position to its open position.
        for (float i = 0; i < 1; i += 0.02f)
        {
            rightdoor.transform.localPosition = Vector3.Lerp(startRightPos, endRightPos, i);
            leftdoor.transform.localPosition = Vector3.Lerp(startLeftPos, endLeftPos, i);
            yield return new WaitForSeconds(0.01f);
        }
        rightdoor.transform.localPosition = endRightPos;
        leftdoor.transform.localPosition = endLeftPos;


        // Making the role container the last sibling draws the sheep above the doors while it
        // walks forward.
        roleContain.transform.SetAsLastSibling();
        spine.PlayWalk();
        mSound.PlayShort("shopping_sound", "role_run");
        Vector3 startSpinePos = new Vector3(-480, -60, 0);
        Vector3 endSpinePos = new Vector3(-104, -256, 0);
        Vector3 startScale = Vector3.one * 0.5f;
        Vector3 endScale = Vector3.one * 0.8f;

        // About 100 steps that move the sheep from the doorway to the counter while scaling it up.
        for (float i = 0; i < 1; i += 0.01f)
        {
            spine.transform.localPosition = Vector3.Lerp(startSpinePos, endSpinePos, i);
            spine.transform.localScale = Vector3.Lerp(startScale, endScale, i);
            yield return new WaitForSeconds(0.01f);
        }
        spine.transform.localScale = endScale;
        spine.transform.localPosition = endSpinePos;
        spine.PlayIdle();
        // The bag list is rebuilt from scratch each level. stopPlayPack and TShowPackDemo read
        // exactly two entries from it.
        packs.Clear();
        Vector3 startPos = new Vector3(-356, -200, 0);
        Vector3 startscale = Vector3.zero;
        Vector3 endscale = Vector3.one;
        // Bag i sits at (-356 + 516·i, -200 - 47·i), so the first is at (-356,-200) and the second
        // at (160,-247). Each scales up from zero over 20 steps.
        for (int i = 0; i < 2; i++)
        {
            int index = i + 1;
            mSound.PlayShort("素材出现通用音效");
            ShoppingPack pack = UguiMaker.newGameObject("pack_" + i, this.transform).AddComponent<ShoppingPack>();
            // Bag indices are 1 and 2. The index is passed to the sheep's walk when the bag is
            // chosen.
            pack.setData(index, startPos + new Vector3(i * 516, (i * -47), 0));
            for (float j = 0; j < 1; j += 0.05f)
            {
                pack.transform.localScale = Vector3.Lerp(startscale, endscale, j);
                yield return new WaitForSeconds(0.01f);
            }
            pack.transform.localScale = endscale;
            packs.Add(pack);
        }
        // Input opens only after both bags are in place. The hint pulse is started by name so
        // stopPlayPack can stop it.
        inPass = false;
        StartCoroutine("TShowPackDemo");

    }

    /// <summary>
    /// Stops the blinking coroutine and leaves the mirror visible, because stopping it during the
    /// off phase would otherwise leave it hidden.
    /// </summary>
    public void stopMirr()
    {
        StopCoroutine("TPlayMirr");
        mirr1.enabled = true;
    }
    /// <summary>
    /// Toggles the mirror every 0.2 s forever. It must be started and stopped by name, as Update
    /// and stopMirr do.
    /// </summary>
    IEnumerator TPlayMirr()
    {
        while (true)
        {
            mirr1.enabled = false;
            yield return new WaitForSeconds(0.2f);
            mirr1.enabled = true;
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Hint animation: every two seconds each bag in turn grows to 1.3 and back, with a 0.5 s gap
    /// between bags. It runs until stopPlayPack stops it by name.
    /// </summary>
    IEnumerator TShowPackDemo()
    {
        Vector3 startscale = Vector3.one;
        Vector3 endscale = Vector3.one * 1.3f;
        while (true)
        {
            yield return new WaitForSeconds(2.0f);
            for (int i = 0; i < 2; i++)
            {
                ShoppingPack pack = packs[i];
                for (float j = 0; j < 1; j += 0.05f)
                {
                    pack.transform.localScale = Vector3.Lerp(startscale, endscale, j);
                    yield return new WaitForSeconds(0.01f);
                }
                pack.transform.localScale = endscale;
                for (float j = 0; j < 1; j += 0.05f)
                {
                    pack.transform.localScale = Vector3.Lerp(endscale, startscale, j);
                    yield return new WaitForSeconds(0.01f);
                }
                pack.transform.localScale = startscale;
                yield return new WaitForSeconds(0.5f);
            }

        }
    }

    private ShoppingPack currPack
    {
        get; set;
    }

    /// <summary>
    /// Called when a bag is chosen. It stops the pulse, resets both scales, destroys the bag that
    /// was not chosen, and hides the chosen one as `currPack` until goInMarket shows it again.
    /// </summary>
    public void stopPlayPack(ShoppingPack _pack)
    {
        StopCoroutine("TShowPackDemo");
        Vector3 stopScale = Vector3.one;

        for (int i = 0; i < 2; i++)
        {
            ShoppingPack pack = packs[i];
            pack.transform.localScale = stopScale;
            if (pack != _pack)
            {
                Destroy(pack.gameObject);
            }
            else
            {
                pack.gameObject.active = false;
                currPack = pack;
            }

        }
    }

    private GameObject memuGo
    {
        get; set;
    }

    private RawImage markMemu
    {
        get; set;
    }
    /// <summary>
    /// Scrolls the wide background left, carrying the road pieces and door images with it. It then
    /// stops the mirror and drops in the menu card over a dark overlay, and plays a prompt.
    /// </summary>
    IEnumerator TBgMove()
    {
        Debug.LogError("bg go");
        passGo2.transform.SetAsLastSibling();
        // `dis` is chosen so that the background's right edge ends at the screen's right edge. The
        // end x equals `gWidth/2 - width/2`, so x plus half the width gives `gWidth/2`. For
        // example, with `gWidth` 1734 and width 2757, dis = 557 - (867 - 1378.5) = 1068.5.
        float dis = 557 - (Common.gWidth * 0.5f - bg.rectTransform.sizeDelta.x * 0.5f);
        Vector3 startbgPos = new Vector3(557, 0, 0);
        Vector3 endbgPos = new Vector3(557 - dis, 0, 0);

        Vector3 startPass1Pos = new Vector3(523, 9, 0);
        Vector3 startPass2Pos = new Vector3(523, -344, 0);

        Vector3 endPass1Pos = new Vector3(523 - dis, 9, 0);
        Vector3 endPass2Pos = new Vector3(523 - dis, -344, 0);

        // Each door piece's offset from the background is captured once before the loop, then
        // reapplied every step so the pieces move rigidly with the background.
        Transform[] tranOffset = new Transform[] { transform.Find("doorbg"), transform.Find("leftdoor"), transform.Find("rightdoor") };
        Vector3[] posOffset = new Vector3[] { tranOffset[0].localPosition - bg.transform.localPosition, tranOffset[1].localPosition - bg.transform.localPosition, tranOffset[2].localPosition - bg.transform.localPosition };
        for (float i = 0; i < 1; i += 0.01f)
        {

            bg.transform.localPosition = Vector3.Lerp(startbgPos, endbgPos, i);
            passGo1.transform.localPosition = Vector3.Lerp(startPass1Pos, endPass1Pos, i);
            passGo2.transform.localPosition = Vector3.Lerp(startPass2Pos, endPass2Pos, i);
            for (int p = 0; p < tranOffset.Length; p++)
            {
                tranOffset[p].transform.localPosition = bg.transform.localPosition + posOffset[p];

            }
            yield return new WaitForSeconds(0.01f);
        }
        bg.transform.localPosition = endbgPos;
        passGo1.transform.localPosition = endPass1Pos;
        passGo2.transform.localPosition = endPass2Pos;
        for (int p = 0; p < tranOffset.Length; p++)
        {
            tranOffset[p].transform.localPosition = bg.transform.localPosition + posOffset[p];
        }
        stopMirr();

        // The overlay and card are made only if missing, because Update destroys `memuGo` when the
        // card is tapped.
        if (null == memuGo)
        {
            memuGo = UguiMaker.newGameObject("memuGo", this.transform);
            Image memubg = memuGo.AddComponent<Image>();
            memubg.sprite = ResManager.GetSprite("public", "white");
            memubg.rectTransform.sizeDelta = new Vector2(1734, 960);
            Color labackcolor = Color.black;
            labackcolor.a = 0.6f;
            memubg.color = labackcolor;
            markMemu = UguiMaker.newRawImage("markmemu", memuGo.transform, "shopping_texture", "markmemu" + ApkInfo.GetTipsLastName());

        }

        Vector3 startMemuPos = new Vector3(0, 500, 0);
        Vector3 endMemuPos = new Vector3(0, 0, 0);
        for (float i = 0; i < 1; i += 0.1f)
        {
            markMemu.transform.localPosition = Vector3.Lerp(startMemuPos, endMemuPos, i);
            yield return new WaitForSeconds(0.01f);
        }
        // The collider is added only after the card has landed, so a tap during the slide does not
        // register.
        BoxCollider2D box = markMemu.gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(420, 420);
        markMemu.transform.localPosition = endMemuPos;

        StartCoroutine("TScaleMemu");

        mSound.PlayTip("shopping_sound", "game-tips1-2-9-8" + ApkInfo.GetTipsLastName(), 1f, true);
    }

    private void stopScaleMemu()
    {
        StopCoroutine("TScaleMemu");
    }
    /// <summary>
    /// Pulses the menu card between scale 1 and 1.1 until stopScaleMemu stops it by name.
    /// </summary>
    IEnumerator TScaleMemu()
    {
        Vector3 startscale = Vector3.one;
        Vector3 endscale = Vector3.one * 1.1f;
        while (true)
        {

            for (float i = 0; i < 1.0f; i += 0.05f)
            {
                markMemu.transform.localScale = Vector3.Lerp(startscale, endscale, i);
                yield return new WaitForSeconds(0.01f);
            }
            markMemu.transform.localScale = endscale;

            for (float i = 0; i < 1.0f; i += 0.05f)
            {
                markMemu.transform.localScale = Vector3.Lerp(endscale, startscale, i);
                yield return new WaitForSeconds(0.01f);
            }
            markMemu.transform.localScale = startscale;
        }
    }

    private GameObject foodContain
    {
        get; set;
    }

    private GameObject memuTipsGo
    {
        get;
        set;
    }

    /// <summary>
    /// Builds the store stage. It swaps in the shelf background, lays out nine foods with price
    /// tags in a 3×3 grid, picks three random ids for the shopping list, slides that list in from
    /// the left, and shows the chosen bag ready to take foods.
    /// </summary>
    IEnumerator goInMarket()
    {
        closePart1();

        if (null == foodContain)
        {
            foodContain = UguiMaker.newGameObject("foodContain", this.transform);
        }

        bg.texture = ResManager.GetTexture("shopping_texture", "bg_2", LoadResourcesEnum.Ab);
        bg.transform.localPosition = new Vector3(0, 0, 0);
        bg.rectTransform.sizeDelta = new Vector2(1734, 960);


        Vector3 startPos = new Vector3(-193, 237, 0);
        float dish = 190.0f;
        float disv = 225.0f;
        // For food i the column is i%3 and the row is i/3. For example, i = 4 gives (-193 + 190,
        // 237 - 225 + 60), which is (-3, 72).
        for (int i = 0; i < 9; i++)
        {
            int index = i + 1;
            shoppingFood food = UguiMaker.newGameObject("food_" + index, foodContain.transform).AddComponent<shoppingFood>();
            food.setData(index);
            food.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(100, 120);
            // The price tag is placed at the same point as its food, with its graphics offset
            // downward inside `valueGo`.
            Vector3 endPos = startPos + new Vector3(i % 3 * dish, -(i / 3) * disv + 60, 0);
            food.setPos(endPos);
            GameObject valueGo = UguiMaker.newGameObject("valueGo_" + index, foodContain.transform);
            valueGo.transform.localScale = Vector3.one * 0.6f;
            valueGo.transform.localPosition = endPos;

            Image valuebg = UguiMaker.newImage("valuebg", valueGo.transform, "shopping_sprite", "paynumbg");
            valuebg.transform.localPosition = new Vector3(0, -145, 0);
            Image valueImage = UguiMaker.newImage("value", valueGo.transform, "public", "default" + food.mValue);
            valueImage.transform.localScale = Vector3.one * 0.25f;
            valueImage.transform.localPosition = new Vector3(15, -135, 0);
            Color valuecolor = new Color(0.3333333f, 0.2039216f, 0.1411765f, 1);
            valueImage.color = valuecolor;
            Image valueImage_danwei = UguiMaker.newImage("valueImagedanwei", valueGo.transform, "shopping_sprite", "danweifu");
            valueImage_danwei.transform.localPosition = new Vector3(-25, -135, 0);
        }

        // `BreakRank` shuffles the ids 1 to 9. The first three become the shopping list and
        // `foodIds`, which both payment stages use later.
        List<int> ids = Common.BreakRank(new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9 });

        startPos = new Vector3(-40, 185, 0);

        foodIds.Clear();
        tipsFoods.Clear();
        if (null == memuTipsGo)
        {
            memuTipsGo = UguiMaker.newGameObject("memuTipsGo", this.transform);
            Image juyubg = UguiMaker.newImage("tipsbg", memuTipsGo.transform, "shopping_sprite", "memuTips_bg");
            juyubg.transform.localPosition = new Vector3(-70, 0, 0);

            // The list is filled only when `memuTipsGo` is null, and closePart2 clears it after
            // each bag is finished. Otherwise `foodIds` and `tipsFoods` would stay empty after the
            // Clear calls above.
            for (int i = 0; i < 3; i++)
            {
                int id = ids[i];
                shoppingFood food = UguiMaker.newGameObject("food_" + id, memuTipsGo.transform).AddComponent<shoppingFood>();
                food.setData(id);
                foodIds.Add(id);
                // For i below 3, i/3 is 0, so all three entries share x -40 and sit 180 apart: at
                // y 185, 5 and -175.
                Vector3 endPos = startPos + new Vector3(i / 3 * dish, (i % 3 * -180), 0);
                food.setPos(endPos);
                tipsFoods.Add(food);
            }
        }

        // The list starts 108 units beyond the left edge of the screen and slides 216 units in.
        float startX = -(Common.gWidth * 0.5f) - 108;
        startPos = new Vector3(startX, -32, 0);
        Vector3 endPos1 = new Vector3(startX + 216, -32, 0);
        mSound.PlayShort("shopping_sound", "houth_move");
        for (float j = 0; j < 1; j += 0.05f)
        {
            memuTipsGo.transform.localPosition = Vector3.Lerp(startPos, endPos1, j);
            yield return new WaitForSeconds(0.01f);
        }
        memuTipsGo.transform.localPosition = endPos1;
        Vector3 packPos = new Vector3(412, -264f);
        if (currPack.mIndex == 1)
        {
            packPos = new Vector3(412, -264f); ;
        }
        // After `setGetFoodState` the bag counts as collecting, which Update requires before it
        // accepts a dropped food.
        currPack.setGetFoodState();
        currPack.transform.localScale = Vector3.one;
        currPack.transform.localPosition = packPos;
        currPack.gameObject.active = true;
        mSound.PlayTip("shopping_sound", "game-tips1-2-9-12" + ApkInfo.GetTipsLastName(), 1f, true);
    }


    /// <summary>
    /// Clears the store stage once the bag is full. Both payment stages call it first. Nulling the
    /// fields lets goInMarket rebuild them next level.
    /// </summary>
    private void closePart2()
    {


        GameObject.Destroy(foodContain);
        foodContain = null;
        GameObject.Destroy(memuTipsGo);
        memuTipsGo = null;

        GameObject.Destroy(currPack.gameObject);
        currPack = null;
    }



    /// <summary>
    /// Maps a note value to its fixed place on the tip panel. An unknown value returns the origin.
    /// </summary>
    private Vector3 getTipsMoneyPos(string valuestr)
    {
        Vector3 pos = Vector3.zero;
        switch (valuestr)
        {
            case "10":
                pos = new Vector3(196, 175, 0);
                break;
            case "5":
                pos = new Vector3(420, 180, 0);
                break;
            case "1":
                pos = new Vector3(343, -36, 0);
                break;
            case "05":
                pos = new Vector3(205, 61, 0);
                break;
            case "01":
                pos = new Vector3(425, 66, 0);
                break;
        }
        return pos;
    }

    private RawImage chuansong
    {
        get; set;
    }

    private RawImage light
    {
        get; set;
    }
    private GameObject payFoodsContain
    {
        get; set;
    }

    private GameObject viewGo
    {
        get; set;
    }

    /// <summary>
    /// Consulted when a tip note is pressed, so that an entry stored under the same value is reused
    /// instead of creating a new copy.
    /// </summary>
    private Dictionary<string, ShoppingMoney> drogMoneydic = new Dictionary<string, ShoppingMoney>();
    private List<ShoppingPack> packs = new List<ShoppingPack>();
    /// <summary>
    /// The three food ids chosen in goInMarket. They drive the desk foods in TSetPayData and the
    /// scanner order in foodsIn.
    /// </summary>
    private List<int> foodIds = new List<int>();
    /// <summary>
    /// The shopping-list entries shown in goInMarket. checkFit marks them as foods are dropped in
    /// the bag.
    /// </summary>
    private List<shoppingFood> tipsFoods = new List<shoppingFood>();
    /// <summary>
    /// Market payment stage. After a 5 s pause it replaces the store with a checkout scene
    /// (counter, conveyor, scanner light and receipt view) and then sends the first item down the
    /// conveyor.
    /// </summary>
    IEnumerator TSetPayDataWithPhone()
    {
        yield return new WaitForSeconds(5f);
        closePart2();
        bg.texture = ResManager.GetTexture("happysupermarket_texture", "bg_1", LoadResourcesEnum.Ab);
        bg.transform.localPosition = new Vector3(0, -197, 0);
        bg.rectTransform.sizeDelta = new Vector2(1734, 1356);

        spine.setDic("z");
        spine.gameObject.active = true;
        RawImage marketDesk = UguiMaker.newRawImage("marketDesk", this.transform, "happysupermarket_texture", "desk");
        marketDesk.transform.localPosition = new Vector3(0, -220, 0);
        Image weixin = UguiMaker.newImage("weixin", this.transform, "happysupermarket_sprite", "weixin");
        weixin.transform.localPosition = new Vector3(-273, -35, 0);

        chuansong = UguiMaker.newRawImage("chuansong", this.transform, "happysupermarket_texture", "chuansong");
        chuansong.transform.localPosition = new Vector3(-346, -224, 0);



        // The container from a previous round is removed before a new one is made, so old scanned
        // items do not remain.
        if (null != payFoodsContain)
        {
            GameObject.Destroy(payFoodsContain);
        }

        payFoodsContain = UguiMaker.newGameObject("payFoodsContain", this.transform);


        Image lightdesk = UguiMaker.newImage("lightdesk", this.transform, "happysupermarket_sprite", "lightdesk");
        lightdesk.transform.localPosition = new Vector3(43, -87, 0);
        light = UguiMaker.newRawImage("light", lightdesk.transform, "happysupermarket_texture", "light");
        light.transform.localPosition = new Vector3(-164, -131, 0);

        // The scanner light stays hidden until TFoodsIn flashes it for each item.
        light.enabled = false;


        viewGo = UguiMaker.newGameObject("viewGo", this.transform);
        RawImage viewbg = UguiMaker.newRawImage("viewbg", viewGo.transform, "happysupermarket_texture", "resultview");
        viewbg.transform.localPosition = new Vector3(281, -25, 0);

        // `infoodIndex` counts scanned items, from 0 to 3. setFoodPos advances it.
        infoodIndex = 0;

        foodsIn();


    }

    /// <summary>
    /// Index into `foodIds` of the item currently on the conveyor. It is also encoded in that
    /// item's name.
    /// </summary>
    private int infoodIndex
    {
        get; set;
    }
    /// <summary>
    /// Builds the next item from `foodIds[infoodIndex]` at the left end of the conveyor, starts the
    /// belt scrolling, and starts its slide toward the scanner.
    /// </summary>
    void foodsIn()
    {
        int id = foodIds[infoodIndex];

        // The name encodes position and id as "infood_{index}_{id}". For example, "infood_2_7" is
        // read back by markValue and setFoodPos through Split('_'), with part 1 as the index and
        // part 2 as the id.
        GameObject gameObject = UguiMaker.newGameObject("infood_" + infoodIndex + "_" + id, payFoodsContain.transform);
        gameObject.transform.localPosition = new Vector3(-826, -163, 0);

        shoppingFood tempFoodDemo = UguiMaker.newGameObject("food_" + id, gameObject.transform).AddComponent<shoppingFood>();
        tempFoodDemo.setData(id);
        tempFoodDemo.transform.localPosition = new Vector3(0, -90);

        RawImage foodbox = UguiMaker.newRawImage("foodbox", gameObject.transform, "happysupermarket_texture", "foodbox");
        foodbox.transform.localPosition = new Vector3(0, -45f, 0);
        foodbox.transform.localScale = Vector3.one * 0.8f;
        // Any previous belt or slide coroutine is stopped first, because both are started by name
        // and a second copy would run alongside the first.
        stopChuansong();
        StopCoroutine("TFoodsIn");
        StartCoroutine("TChuansongRun");

        StartCoroutine("TFoodsIn", gameObject);
    }

    void stopChuansong()
    {
        StopCoroutine("TChuansongRun");
    }


    /// <summary>
    /// Moves the item 4 units per 0.01 s tick toward the scanner. When less than one step remains
    /// it snaps to the scanner and flashes the light twice. It then writes a receipt line and hands
    /// off to setFoodPos.
    /// </summary>
    IEnumerator TFoodsIn(GameObject go)
    {
        Vector3 endPos = new Vector3(-181, -163, 0);
        float speedcurr = 4f;
        bool boo = true;
        while (boo)
        {
            // The normalized direction times the speed gives a constant 4-unit step. From x -826
            // to -181 is 645 units, or about 161 ticks.
            go.transform.localPosition += (endPos - go.transform.localPosition).normalized * speedcurr;
            float dis = Vector3.Distance(go.transform.localPosition, endPos);
            // Snapping once the remaining distance is below one step stops the item from
            // overshooting and oscillating around the end point.
            if (speedcurr > dis)
            {
                stopChuansong();
                go.transform.localPosition = endPos;
                BoxCollider2D box = go.gameObject.AddComponent<BoxCollider2D>();
                box.size = new Vector2(150, 200);
                box.offset = new Vector2(0, -50);

                // The flash alternates between the light's own colour and the same colour at alpha
                // 0.5, each held for 0.1 s.
                Color srcColor = light.color;
                Color endColor = srcColor;
                endColor.a = 0.5f;
                light.enabled = true;
                light.color = endColor;
                mSound.PlayShort("happysupermarket_sound", "shoot");
                yield return new WaitForSeconds(0.1f);
                light.color = srcColor;
                yield return new WaitForSeconds(0.1f);
                light.color = endColor;
                yield return new WaitForSeconds(0.1f);
                light.color = srcColor;

                // First of two receipt writes for this item. setFoodPos writes another one.
                markValue(go.name);
                light.enabled = false;
                yield return new WaitForSeconds(0.2f);

                setFoodPos(go);
                boo = false;
                break;
            }
            yield return new WaitForSeconds(0.01f);
        }

    }
    /// <summary>
    /// Scrolls the conveyor texture by shifting its UV rect 0.005 per tick. Outside market mode it
    /// makes one shift and exits.
    /// </summary>
    IEnumerator TChuansongRun()
    {
        float rectx = 0;
        while (true)
        {
            // The x offset is negative and grows, so the texture appears to move one way along the
            // belt.
            chuansong.uvRect = new Rect(-rectx, 0, 1, 1);
            rectx += 0.005f;
            // In market mode the loop runs until stopChuansong stops it by name.
            if (!isMarket)
            {
                break;
            }
            yield return new WaitForSeconds(0.01f);

        }
    }


    /// <summary>
    /// Moves a scanned item to its bagging spot. It disables the item's collider, advances the scan
    /// count and adds a receipt line, then either sends the next item or, after the third, shows
    /// the total row.
    /// </summary>
    void setFoodPos(GameObject go)
    {
        // For example, "infood_1_4" gives index 1, which selects the second bagging position.
        int index = int.Parse(go.name.Split('_')[1]);

        BoxCollider2D box = go.GetComponent<BoxCollider2D>();
        box.enabled = false;

        Vector3 tempEndPos = endPoss[index];
        go.transform.localPosition = tempEndPos;
        infoodIndex++;
        markValue(go.name);
        // Three matches the number of foods on the shopping list.
        if (infoodIndex < 3)
        {
            foodsIn();

        }
        else
        {
            showAllPay();
        }
    }

    /// <summary>
    /// Running sum of scanned prices. markValue runs twice per item, so this holds double the real
    /// total, and FinishInputNum compares the answer against half of it.
    /// </summary>
    private int allPayNuum
    {
        get; set;
    }


    /// <summary>
    /// Bagging spots and receipt rows, indexed by scan position 0 to 2.
    /// </summary>
    List<Vector3> endPoss = new List<Vector3> { new Vector3(548, -104.0f, 0.0f), new Vector3(625, -103.0f, 0.0f), new Vector3(559, -197.0f, 0.0f) };
    List<Vector3> payPoss = new List<Vector3> { new Vector3(175, 140f, 0.0f), new Vector3(175, 87f, 0.0f), new Vector3(175, 28f, 0.0f) };
    /// <summary>
    /// Adds a receipt row at `payPoss[index]` showing the food icon and its price image, and adds
    /// the price to `allPayNuum`. A second call for the same item draws an identical row on top of
    /// the first.
    /// </summary>
    void markValue(string food_index_id)
    {
        string[] strarray = food_index_id.Split('_');
        int foodid = int.Parse(strarray[2]);
        int index = int.Parse(strarray[1]);
        GameObject gameObject = UguiMaker.newGameObject("go_" + index, viewGo.transform);
        gameObject.transform.localPosition = payPoss[index];
        shoppingFood tempFoodDemo = UguiMaker.newGameObject("food_" + foodid, gameObject.transform).AddComponent<shoppingFood>();
        tempFoodDemo.setData(foodid);
        tempFoodDemo.transform.localScale = Vector3.one * 0.4f;
        Image danyuan = UguiMaker.newImage("danyuan", gameObject.transform, "happysupermarket_sprite", "pay_danyuan");
        danyuan.transform.localPosition = new Vector3(66, 0, 0);
        Image image_mao = UguiMaker.newImage("maohao", gameObject.transform, "happysupermarket_sprite", "pay_maohao");
        image_mao.transform.localPosition = new Vector3(98, 0, 0);

        Image image = UguiMaker.newImage("num", gameObject.transform, "happysupermarket_sprite", "pay_num_" + tempFoodDemo.mValue);
        image.transform.localPosition = new Vector3(141, 0, 0);
        gameObject.transform.localScale = Vector3.one * 0.8f;
        // For example, items priced 3, 2 and 4, each marked twice, leave `allPayNuum` at 18, so
        // the expected answer is 9.
        allPayNuum += tempFoodDemo.mValue;

    }

    private GameObject payAllGo
    {
        get; set;
    }

    private GameObject payAllNumGo
    {
        get; set;
    }
    /// <summary>
    /// Adds the total row named "allpayGo", the name Update looks for on tap to open the keypad. It
    /// flashes the empty answer box and unlocks input.
    /// </summary>
    void showAllPay()
    {
        payAllGo = UguiMaker.newGameObject("allpayGo", viewGo.transform);
        payAllGo.transform.localPosition = new Vector3(175, -32, 0);
        Image all_pay = UguiMaker.newImage("all_pay", payAllGo.transform, "happysupermarket_sprite", "pay_pay_all");
        all_pay.transform.localPosition = new Vector3(0, 0, 0);
        Image maohao = UguiMaker.newImage("maohao", payAllGo.transform, "happysupermarket_sprite", "pay_maohao");
        maohao.transform.localPosition = new Vector3(58, 0, 0);

        Image textInput = UguiMaker.newImage("textInput", payAllGo.transform, "happysupermarket_sprite", "xuxian");
        textInput.rectTransform.sizeDelta = new Vector2(110, 50);
        textInput.transform.localPosition = new Vector3(127, 0, 0);

        // The collider is much larger than the row and offset up and right, so taps near the row
        // open the keypad.
        BoxCollider2D box = payAllGo.AddComponent<BoxCollider2D>();
        box.size = new Vector2(250, 220);
        box.offset = new Vector2(128 - 18, 74);

        StartCoroutine(TTipsInoutSpace(textInput));


        // Input is unlocked here, once all three items have been scanned and the total row is in
        // place.
        inPass = false;
        mSound.PlayTip("happysupermarket_sound", "game-tips1-2-11-12" + ApkInfo.GetTipsLastName());

    }

    /// <summary>
    /// Blinks the dotted answer box four times, hiding it for 0.4 s and showing it for 0.2 s each
    /// time, and leaves it at its original colour.
    /// </summary>
    IEnumerator TTipsInoutSpace(Image textInput)
    {
        Color endcolor = textInput.color;
        Color startcolor = textInput.color;
        startcolor.a = 0f;
        textInput.enabled = true;
        yield return new WaitForSeconds(0.2f);
        textInput.color = startcolor;
        yield return new WaitForSeconds(0.4f);
        textInput.color = endcolor;
        yield return new WaitForSeconds(0.2f);
        textInput.color = startcolor;
        yield return new WaitForSeconds(0.4f);
        textInput.color = endcolor;
        yield return new WaitForSeconds(0.2f);
        textInput.color = startcolor;
        yield return new WaitForSeconds(0.4f);
        textInput.color = endcolor;
        yield return new WaitForSeconds(0.2f);
        textInput.color = startcolor;
        yield return new WaitForSeconds(0.4f);
        textInput.color = endcolor;
    }

    /// <summary>
    /// Redraws the typed answer from digit sprites. It removes the old digits, draws nothing for
    /// -1, draws one sprite below 10, and otherwise draws a tens sprite and a units sprite.
    /// </summary>
    void setInputNum(int num)
    {
        if (null != payAllNumGo)
        {
            Destroy(payAllNumGo);
        }
        payAllNumGo = UguiMaker.newGameObject("payAllNumGo", payAllGo.transform);
        // -1 is the clear signal used by CleanInputNum and TErrInputNum. It leaves an empty digit
        // container.
        if (num == -1)
        {
            return;
        }
        // Only the single-digit path writes the value back into the keypad's `strInputNum`.
        if (num < 10)
        {
            inputobj.strInputNum = num.ToString();
            Image image = UguiMaker.newImage("num", payAllNumGo.transform, "happysupermarket_sprite", "pay_num_" + num);
            image.transform.localPosition = new Vector3(110, 0, 0);
        }
        else
        {

            // For example, 23 gives sprite "pay_num_2" at x 110 and "pay_num_3" at x 140.
            int tempi = num / 10;
            int tempi1 = num % 10;
            Image image = UguiMaker.newImage("num1", payAllNumGo.transform, "happysupermarket_sprite", "pay_num_" + tempi);
            image.transform.localPosition = new Vector3(110, 0, 0);
            Image image1 = UguiMaker.newImage("num1", payAllNumGo.transform, "happysupermarket_sprite", "pay_num_" + tempi1);
            image1.transform.localPosition = new Vector3(140, 0, 0);
        }

    }


    /// <summary>
    /// Shakes the typed answer by swinging its y rotation up to 20 degrees. Over ten steps sin(4πi)
    /// completes two full swings. It then clears the answer.
    /// </summary>
    IEnumerator TErrInputNum()
    {
        if (null != payAllNumGo)
        {
            for (float i = 0; i < 1; i += 0.1f)
            {
                // At i = 0.125 the angle is 20·sin(π/2), which is the full 20 degrees.
                payAllNumGo.transform.localEulerAngles = new Vector3(0, 20 * Mathf.Sin(4 * Mathf.PI * i), 0);
                yield return new WaitForSeconds(0.01f);
            }
            payAllNumGo.transform.localEulerAngles = new Vector3(0, 0, 0);
            setInputNum(-1);

        }
    }



    /// <summary>
    /// Opens the keypad, creating it on first use and wiring its number, clear and finish callbacks
    /// to this controller. It does nothing while input is locked.
    /// </summary>
    void showInput()
    {
        if (inPass)
        {
            return;
        }
        // The keypad is created once and reused on later taps, so the callbacks are registered
        // only once.
        if (null == inputobj)
        {
            InputInfoData tempInfo = new InputInfoData();

            inputobj = UguiMaker.newGameObject("inputobj", this.transform).gameObject.AddComponent<EquationInput>();
            inputobj.transform.localPosition = new Vector3(-60, -140, 0);
            inputobj.init("happysupermarket", 4, true);
            inputobj.SetInputNumberCallBack(getNumfromInputNumObj);
            inputobj.SetClearNumberCallBack(CleanInputNum);
            inputobj.SetFinishInputCallBack(FinishInputNum);

        }
        mSound.PlayShort("button_down");

        inputobj.ShowEffect(string.Empty);

    }


    /// <summary>
    /// Checks the last parsed number against half of `allPayNuum`, since each price was added
    /// twice. A correct answer plays success and starts the phone payment. A wrong one plays a
    /// random error prompt, shakes and clears the answer.
    /// </summary>
    private void FinishInputNum()
    {
        mSound.PlayShort("button_down");
        string temp = inputobj.strInputNum;
        // `currNum` comes from getNumfromInputNumObj. If no digit was ever typed it keeps its
        // previous value, which starts at 0.
        if (currNum == allPayNuum / 2)
        {
            GlobalParam.AddQuesCorrect();
            spine.PlaySuc();
            mSound.PlayTip("happysupermarket_sound", "game-tips1-2-11-14" + ApkInfo.GetTipsLastName());
            StartCoroutine(TPayForWeiXin());
        }
        else
        {
            string tipssoundname = "game-tips1-2-11-15";
            if (Common.GetRandValue(1, 20) % 2 == 0)
            {
                tipssoundname = "game-tips1-2-11-16";
            }
            mSound.PlayTip("happysupermarket_sound", tipssoundname + ApkInfo.GetTipsLastName());
            GlobalParam.AddQuesError();

            StartCoroutine(TErrInputNum());
            spine.PlayErr();
        }
    }

    /// <summary>
    /// After the success prompt, the sheep plays its scan animation. A payment flash then shrinks
    /// from 1.2 to 1 and fades out, and after 2 s the supermarket controller is told the game is
    /// over.
    /// </summary>
    IEnumerator TPayForWeiXin()
    {
        yield return new WaitForSeconds(3.5f);
        spine.playShoot();
        yield return new WaitForSeconds(1f);

        mSound.PlayShort("happysupermarket_sound", "shoot");
        Image payLight = UguiMaker.newImage("payLight", this.transform, "happysupermarket_sprite", "paylight");
        payLight.transform.localPosition = new Vector3(-170, 40, 0);
        Vector3 startscale = Vector3.one * 1.2f;
        payLight.transform.localScale = startscale;
        Vector3 endscale = Vector3.one;

        Color startColor = payLight.color;
        Color endColor = startColor;
        endColor.a = 0;
        // Alpha and scale are lerped together over 20 steps, so the flash fades as it settles.
        for (float i = 0; i < 1; i += 0.05f)
        {
            payLight.transform.localScale = Vector3.Lerp(startscale, endscale, i);
            payLight.color = Color.Lerp(startColor, endColor, i);
            yield return new WaitForSeconds(0.01f);
        }
        payLight.transform.localScale = endscale;

        GameObject.Destroy(payLight.gameObject);
        yield return new WaitForSeconds(2.0f);
        // This is the end of the market flow. Control passes to HappySuperMarketCtr instead of to
        // TNextGame.
        HappySuperMarketCtr.mtransform.GameOver();
    }

    /// <summary>
    /// Clear callback from the keypad: only the digit sprites are removed, and `currNum` keeps its
    /// last value.
    /// </summary>
    void CleanInputNum()
    {
        setInputNum(-1);
    }


    /// <summary>
    /// Last number parsed from the keypad text. FinishInputNum checks it.
    /// </summary>
    private int currNum
    {
        get;
        set;
    }

    /// <summary>
    /// Number callback from the keypad: reads its text, parses it into `currNum` and redraws the
    /// digits.
    /// </summary>
    void getNumfromInputNumObj()
    {
        string tempstr = inputobj.strInputNum;
        mSound.PlayShort("inputnumclick");
        Debug.Log("getNumfromInputNumObj setNum : " + tempstr);

        // An empty keypad string is ignored, so `int.Parse` never sees it.
        if (tempstr == null || tempstr == string.Empty)
        {
            return;
        }
        currNum = int.Parse(tempstr);

        setInputNum(currNum);

    }
    private GameObject deskGo
    {
        get;
        set;
    }


    private GameObject desfoodkGo
    {
        get;
        set;
    }
    private GameObject moneyContainGo
    {
        get;
        set;
    }


    private GameObject boxGo
    {
        get;
        set;
    }



    private GameObject moneyGo
    {
        get;
        set;
    }


    private GameObject moneyTipsGo
    {
        get;
        set;
    }
    private RawImage boxtop
    {
        get;
        set;
    }
    private RawImage desk
    {
        get;
        set;
    }


    /// <summary>
    /// Desk drop zone. Its collider marks where money may be dropped, and its children are the
    /// notes placed so far, which addMoneyToDesk and checkChooseAnswer sum.
    /// </summary>
    private GameObject deskMoneyContainGo
    {
        get;
        set;
    }

    /// <summary>
    /// Price total of the foods on the desk. The desk money must match it to within 0.01.
    /// </summary>
    private float answerNum
    {
        get;
        set;
    }

    /// <summary>
    /// Shop payment stage. After 5 s it clears the store and builds the till, desk and desk foods
    /// once, sums their prices into `answerNum`, fills the tip panel with the five notes, and
    /// creates the desk drop zone.
    /// </summary>
    IEnumerator TSetPayData()
    {
        yield return new WaitForSeconds(5f);
        closePart2();
        bg.texture = ResManager.GetTexture("shopping_texture", "bg_3", LoadResourcesEnum.Ab);
        bg.transform.localPosition = new Vector3(0, -197, 0);
        bg.rectTransform.sizeDelta = new Vector2(1734, 1356);
        spine.setDic("z");
        spine.gameObject.active = true;

        // The till and desk are built only when missing. closePay destroys them between levels,
        // and after that Unity's `==` reports them as null.
        if (null == deskGo)
        {
            deskGo = UguiMaker.newGameObject("deskGo", this.transform);
            boxGo = UguiMaker.newGameObject("boxGo", deskGo.transform);
            RawImage boxbg = UguiMaker.newRawImage("boxbg", boxGo.transform, "shopping_texture", "box_bg");
            boxbg.transform.localPosition = new Vector3(0, -75f, 0);
            moneyGo = UguiMaker.newGameObject("moneyGo", boxGo.transform);
            boxtop = UguiMaker.newRawImage("boxtop", boxGo.transform, "shopping_texture", "box_top");
            boxtop.transform.localPosition = new Vector3(0, -334, 0);
            desk = UguiMaker.newRawImage("desk", deskGo.transform, "shopping_texture", "desk");
            desk.transform.localPosition = new Vector3(0, -271, 0);
        }
        Vector3 startPos = new Vector3(-534, -207, 0);
        answerNum = 0;

        desfoodkGo = UguiMaker.newGameObject("desfoodkGo", deskGo.transform);
        // Foods sit in a row 156 apart from x -534. Three ids give x -534, -378 and -222.
        for (int i = 0; i < foodIds.Count; i++)
        {
            int index = foodIds[i];
            shoppingFood tempFoodDemo = UguiMaker.newGameObject("food_" + index, desfoodkGo.transform).AddComponent<shoppingFood>();
            tempFoodDemo.setData(index, true);
            // i%3 repeats columns beyond three foods, but `foodIds` holds three here.
            Vector3 endPos = startPos + new Vector3(i % 3 * 156, 0, 0);

            tempFoodDemo.setPos(endPos);
            answerNum += tempFoodDemo.mValue;
        }


        // The shuffle changes only the creation order and so the draw order. Each note's position
        // comes from getTipsMoneyPos by value.
        List<string> moneyValues = Common.BreakRank(new List<string>() { "01", "05", "1", "5", "10" });


        if (null == moneyTipsGo)
        {
            moneyTipsGo = UguiMaker.newGameObject("moneyTipsGo", this.transform);
            Image bg = UguiMaker.newImage("moneyTipsbg", moneyTipsGo.transform, "shopping_sprite", "money_tips_bg");
            bg.transform.localPosition = new Vector3(320, 107, 0);
            bg.rectTransform.sizeDelta = new Vector2(565, 386);

            for (int i = 0; i < moneyValues.Count; i++)
            {
                ShoppingMoney money = UguiMaker.newGameObject("money_" + moneyValues[i], moneyTipsGo.transform).AddComponent<ShoppingMoney>();
                money.setData(moneyValues[i], false, "tips");
                money.transform.localScale = Vector3.one;
                money.setPos(getTipsMoneyPos(moneyValues[i]));
                mSound.PlayShort("素材出现通用音效");
            }
        }


        CloseBox();
        mSound.PlayShort("select1");



        yield return new WaitForSeconds(1f);

        mSound.PlayTip("shopping_sound", "game-tips1-2-9-16" + ApkInfo.GetTipsLastName(), 1f, true);


        // The drop zone is a 680×200 box offset to (305,-240), covering the desk strip where
        // getDeskMoneyPos places notes.
        if (null == deskMoneyContainGo)
        {
            deskMoneyContainGo = UguiMaker.newGameObject("deskMoneyContainGo", this.transform);
            BoxCollider2D collider = deskMoneyContainGo.AddComponent<BoxCollider2D>();
            collider.size = new Vector2(680, 200);
            collider.offset = new Vector3(305, -240);
        }
        inPass = false;

    }


    /// <summary>
    /// After the desk total is right, slides the scene up to reveal the till. It moves the desk
    /// notes into a new container as the change to put away, fills the till with five value slots,
    /// opens the till, and unlocks input.
    /// </summary>
    IEnumerator TShowPay()
    {
        yield return new WaitForSeconds(4f);
        mSound.PlayShort("shopping_sound", "houth_move");


        Vector3 startdexkPos = boxGo.transform.localPosition;
        Vector3 enddeskPos = new Vector3(0, 165, 0);

        Vector3 startbgPos = bg.transform.localPosition;
        Vector3 endbgPos = new Vector3(0, 145, 0);


        Vector3 startSpinePos = spine.transform.localPosition;
        Vector3 endSpinePos = new Vector3(-104, 219, 0);

        Vector3 starttipsPos = Vector3.zero;
        Vector3 endtipsPos = new Vector3(0, 550, 0);


        Vector3 startdeskfoodPos = desfoodkGo.transform.localPosition;
        Vector3 enddeskfoodPos = new Vector3(0, 462, 0);
        Debug.LogError("bg go");
        for (float i = 0; i < 1; i += 0.05f)
        {
            bg.transform.localPosition = Vector3.Lerp(startbgPos, endbgPos, i);
            desfoodkGo.transform.localPosition = Vector3.Lerp(startdeskfoodPos, enddeskfoodPos, i);
            deskMoneyContainGo.transform.localPosition = Vector3.Lerp(startdeskfoodPos, enddeskfoodPos, i);
            spine.transform.localPosition = Vector3.Lerp(startSpinePos, endSpinePos, i);
            boxGo.transform.localPosition = Vector3.Lerp(startdexkPos, enddeskPos, i);
            desk.transform.localPosition = Vector3.Lerp(startdexkPos, enddeskPos, i);
            // As in TRoleGoOut, the door background follows the background at a y offset of 271.
            doorbg.transform.localPosition = new Vector3(-465, 271 + bg.transform.localPosition.y, 0);
            yield return new WaitForSeconds(0.01f);
        }
        bg.transform.localPosition = endbgPos;
        doorbg.transform.localPosition = new Vector3(-465, 271 + bg.transform.localPosition.y, 0);
        boxGo.transform.localPosition = enddeskPos;
        desk.transform.localPosition = enddeskPos;

        // `moneyContainGo` holds the notes still to be put away. checkMoney watches its child
        // count.
        moneyContainGo = UguiMaker.newGameObject("moneyContainGo", this.transform);
        BoxCollider2D desxBox = deskMoneyContainGo.GetComponent<BoxCollider2D>();
        // Disabling the desk collider stops further drops onto the desk during the till stage.
        desxBox.enabled = false;
        int leng = deskMoneyContainGo.transform.childCount;
        List<ShoppingMoney> stempList = new List<ShoppingMoney>();
        // The notes are collected into a list before reparenting. Moving a child changes the child
        // indices, so reparenting inside this loop would skip notes.
        for (int i = 0; i < leng; i++)
        {
            ShoppingMoney tempMoney = deskMoneyContainGo.transform.GetChild(i).gameObject.GetComponent<ShoppingMoney>();
            tempMoney.openBox();
            stempList.Add(tempMoney);
        }
        // `setPos` is given the note's current local position, presumably recording it as the spot
        // it returns to on a miss.
        for (int i = 0; i < leng; i++)
        {
            ShoppingMoney tempMoney = stempList[i];
            tempMoney.transform.parent = moneyContainGo.transform;
            tempMoney.setPos(tempMoney.transform.localPosition);
        }



        List<string> moneyValues = Common.BreakRank(new List<string>() { "01", "05", "1", "5", "10" });
        Dictionary<string, Vector3> moneyPosDic = new Dictionary<string, Vector3>();
        // One slot of type box per value, placed by getBoxMoneyPos. Update matches dropped notes
        // against these slots by value.
        for (int i = 0; i < moneyValues.Count; i++)
        {
            ShoppingMoney money = UguiMaker.newGameObject("money_" + moneyValues[i], moneyGo.transform).AddComponent<ShoppingMoney>();
            money.setData(moneyValues[i], true, "box");
            money.setPos(getBoxMoneyPos(moneyValues[i]));
        }

        yield return new WaitForSeconds(1f);
        mSound.PlayShort("shopping_sound", "window_close");

        // Moving the box to y -32 and the lid to -334 shows the till open.
        boxGo.transform.localPosition = new Vector3(0, -32, 0);
        boxtop.transform.localPosition = new Vector3(0, -334, 0);

        yield return new WaitForSeconds(1f);
        mSound.PlayTip("shopping_sound", "game-tips1-2-9-18" + ApkInfo.GetTipsLastName(), 1f, true);

        inPass = false;
    }

    /// <summary>
    /// Puts a note on the desk in its value's column, stacked 20 units lower for each note of the
    /// same value already there, up to 5. It returns true, and locks input, when the desk total
    /// including this note equals `answerNum`.
    /// </summary>
    bool addMoneyToDesk(ShoppingMoney _money)
    {
        bool boo = false;

        int moneyValueCountNum = 0;
        ShoppingMoney firstMoney = null;
        float numValue = 0;
        for (int i = 0; i < deskMoneyContainGo.transform.childCount; i++)
        {
            ShoppingMoney tempMoney = deskMoneyContainGo.transform.GetChild(i).gameObject.GetComponent<ShoppingMoney>();
            // Skipping the note itself keeps it from being counted twice when it was already on
            // the desk.
            if (tempMoney == _money)
            {
                continue;
            }
            if (tempMoney.mValue == _money.mValue)
            {
                if (null == firstMoney)
                {
                    firstMoney = tempMoney;
                }
                moneyValueCountNum++;

            }
            numValue += tempMoney.mValueNum;
        }
        numValue += _money.mValueNum;

        // The stack offset stops after five. For example, a third "5" note has two before it and
        // lands at (144,-229), while a seventh lands at the same spot as a sixth.
        int addCount = moneyValueCountNum;
        if (moneyValueCountNum >= 5)
        {
            addCount = 5;
        }

        // The position is computed in the desk container's space, which is why the parent is set
        // before the position is assigned.
        Vector3 endPos = getDeskMoneyPos(_money.mValue) + new Vector3(0, addCount * -20, 0);
        _money.transform.parent = deskMoneyContainGo.transform;
        _money.transform.localPosition = endPos;
        _money.transform.localScale = Vector3.one * 0.8f;
        _money.setType("desk");
        // Matching within 0.01 allows for float rounding in the summed note values.
        if (Mathf.Abs(numValue - answerNum) < 0.01)
        {
            inPass = true;
            boo = true;
        }
        return boo;

    }

    /// <summary>
    /// Sums every note now on the desk and compares the result with `answerNum` within 0.01.
    /// TDelayCheck calls it after a note is removed.
    /// </summary>
    bool checkChooseAnswer()
    {
        bool boo = false;
        float checkValue = 0;

        for (int i = 0; i < deskMoneyContainGo.transform.childCount; i++)
        {
            ShoppingMoney tempMoney = deskMoneyContainGo.transform.GetChild(i).gameObject.GetComponent<ShoppingMoney>();
            checkValue += tempMoney.mValueNum;
        }
        if (Mathf.Abs(checkValue - answerNum) < 0.01)
        {
            boo = true;
        }
        return boo;
    }


    /// <summary>
    /// Column x positions along the desk for each value, all at y -189. An unknown value returns
    /// the origin.
    /// </summary>
    private Vector3 getDeskMoneyPos(string valuestr)
    {
        Vector3 pos = Vector3.zero;
        switch (valuestr)
        {
            case "10":
                pos = new Vector3(-39, -189, 0);
                break;
            case "5":
                pos = new Vector3(144, -189, 0);
                break;
            case "1":
                pos = new Vector3(265, -189, 0);
                break;
            case "05":
                pos = new Vector3(379, -189, 0);
                break;
            case "01":
                pos = new Vector3(552, -189, 0);
                break;
        }
        return pos;
    }

    /// <summary>
    /// Destroys the till, the put-away container, the tip panel and the desk zone when present.
    /// After destruction Unity's `==` treats them as null, so the next TSetPayData rebuilds them.
    /// </summary>
    void closePay()
    {
        if (null != deskGo)
        {
            GameObject.Destroy(deskGo);
        }
        if (null != moneyContainGo)
        {
            GameObject.Destroy(moneyContainGo);
        }

        if (null != moneyTipsGo)
        {
            GameObject.Destroy(moneyTipsGo);
        }
        if (null != deskMoneyContainGo)
        {
            GameObject.Destroy(deskMoneyContainGo);
        }

    }

    /// <summary>
    /// Slot positions inside the till, all shifted down by 353. For example, "1" gives (342,-148).
    /// </summary>
    private Vector3 getBoxMoneyPos(string value)
    {
        Vector3 tempPos = Vector3.zero;
        switch (value)
        {
            case "01":
                tempPos = new Vector3(-331, 208, 0);
                break;
            case "05":
                tempPos = new Vector3(28, 209, 0);
                break;
            case "1":
                tempPos = new Vector3(342, 205, 0);
                break;
            case "5":
                tempPos = new Vector3(193, 370, 0);
                break;
            case "10":
                tempPos = new Vector3(-201, 366, 0);
                break;
        }
        return tempPos + new Vector3(0, -353);
    }

    /// <summary>
    /// Plays the closing sound and puts the box at y 165 with its lid at -260 before TRoleGoOut
    /// slides the scene down.
    /// </summary>
    void finishBox()
    {

        mSound.PlayShort("shopping_sound", "window_close");
        boxGo.transform.localPosition = new Vector3(0, 165, 0);
        boxtop.transform.localPosition = new Vector3(0, -260, 0);
    }
    /// <summary>
    /// Closed layout used when setting up payment: the box sits at the desk's height of -271, and
    /// the sound plays only on request.
    /// </summary>
    void CloseBox(bool isPlayEff = false)
    {
        if (isPlayEff)
        {
            mSound.PlayShort("shopping_sound", "window_close");
        }
        boxGo.transform.localPosition = new Vector3(0, -271, 0);
        boxtop.transform.localPosition = new Vector3(0, -260, 0);
    }



}

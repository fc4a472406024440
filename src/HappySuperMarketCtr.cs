/*
 * Runs a shopping mini-game on a UGUI canvas. Start builds the door, background and desk, and
 * TInit opens level 1. In level 1, TOpenDoor walks an animal to the desk and setTips lays out a
 * price hint, a basket and five priced foods. Update drags foods into the basket and, on submit,
 * checkPayNum needs a total of 10; TSceneMoveUp then slides the scene up so bills can be dropped
 * into matching drawer slots. After that, TMoveDown walks the animal out and NextGame moves on:
 * level 2 hands over to a ShoppingCtr prefab, and past guanka_last the game-over panel shows. The
 * inPass flag blocks input while these coroutines run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/**
 *  开心超市
 */
public class HappySuperMarketCtr : MonoBehaviour
{
    /// <summary>
    /// Static handle to the running instance. It is assigned in TInit after a half-second delay, so
    /// it stays unset during Start and the first frames.
    /// </summary>
    public static HappySuperMarketCtr mtransform { get; set; }
    /// <summary>
    /// Per-level state: the level number, the animal chosen for it, random food values, and a table
    /// of six basket slot positions with an occupied flag each.
    /// </summary>
    public class Guanka
    {
        /// <summary>
        /// Fills the five animal prefab names and the six basket slot positions. The slots form two
        /// rows of three, 75 units apart, with the lower row shifted 46 units left. Every flag
        /// starts false.
        /// </summary>
        public Guanka()
        {
            // NextGame ends the game once guanka goes above this value, so only levels 1 and 2 are
            // ever played.
            this.guanka_last = 2;
            this.anmalNames = new List<string>();
            this.anmalNames.Add("biddy");
            this.anmalNames.Add("cow");
            this.anmalNames.Add("horse");
            this.anmalNames.Add("rabbit");
            this.anmalNames.Add("sheep");
            this.packPosdic = new Dictionary<Vector3, bool>();
            this.packPosdic.Add(new Vector3(-461, -126, 0), false);
            this.packPosdic.Add(new Vector3(-386, -126, 0), false);
            this.packPosdic.Add(new Vector3(-311, -126, 0), false);
            this.packPosdic.Add(new Vector3(-507, -189, 0), false);
            this.packPosdic.Add(new Vector3(-432, -189, 0), false);
            this.packPosdic.Add(new Vector3(-357, -189, 0), false);
        }
        public int guanka { get; set; }
        public int guanka_last { get; set; }
        public int foodId { get; set; }
        public int foodNum { get; set; }
        public Dictionary<Vector3, bool> packPosdic { get; set; }
        public string animalName { get; set; }
        public List<string> anmalNames { get; set; }
        /// <summary>
        /// Copies the keys into a list before writing, because assigning through the dictionary
        /// while enumerating its Keys collection would throw.
        /// </summary>
        private void cleanPosStat()
        {
            List<Vector3> temList = new List<Vector3>();
            foreach (Vector3 key in this.packPosdic.Keys)
            {
                temList.Add(key);
            }
            for (int i = 0; i < temList.Count; i++)
            {
                this.packPosdic[temList[i]] = false;
            }
        }
        /// <summary>
        /// Clears the occupied flag for one slot. The indexer adds a new entry if pos is not one of
        /// the six keys.
        /// </summary>
        public void openPackPos(Vector3 pos)
        {
            this.packPosdic[pos] = false;
        }
        /// <summary>
        /// Prepares a level: stores the number, draws random foodId and foodNum, picks the animal
        /// and resets every basket slot flag.
        /// </summary>
        public void Set(int _guanka)
        {
            this.guanka = _guanka;
            this.foodId = Common.GetRandValue(1, 4);
            this.foodNum = Common.GetRandValue(1, 6);
            // The level number is used directly as the list index. Level 1 takes the second name
            // of the list set in Start, and level 2 takes the third.
            this.animalName = this.anmalNames[guanka];
            this.cleanPosStat();
        }
    }
    public Guanka mGuanka = new Guanka();
    /// <summary>
    /// Drag-hint hand. It is created lazily by ShowDrapTip and reused for later rounds.
    /// </summary>
    GuideHandCtl mDrapBallTip;
    /// <summary>
    /// Rest position of each bill image, keyed by its object name (for example "money_5_1").
    /// TMoneyBackToDefPos reads it to return a bill that was dropped in the wrong place.
    /// </summary>
    Dictionary<string, Vector3> markDefPos = new Dictionary<string, Vector3>();

    private RawImage bg
    {
        get;
        set;
    }
    /// <summary>
    /// The five shelf foods from the current round. showFood reactivates any of them that a drag
    /// had hidden.
    /// </summary>
    List<HappySuperMarketFood> foods = new List<HappySuperMarketFood>();
    /// <summary>
    /// While true, Update ignores all input. Coroutines set it during animations and clear it when
    /// the player may act again.
    /// </summary>
    private bool inPass
    {
        get;
        set;
    }
    public SoundManager mSound { get; set; }
    /// <summary>
    /// Adds the SoundManager in Awake so that mSound exists before Start and before any coroutine
    /// plays audio.
    /// </summary>
    private void Awake()
    {
        mSound = this.gameObject.AddComponent<SoundManager>();
    }
    private GameObject doorGo
    {
        get;
        set;
    }
    private RawImage doorright
    {
        get;
        set;
    }
    private RawImage doorleft
    {
        get;
        set;
    }
    private GameObject roleGo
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
    /// Builds the static scene in a fixed order. The door background, the role holder and the two
    /// door leaves come first. The background and the desk are created after them, so as later
    /// siblings they draw on top. The first level starts after a delay.
    /// </summary>
    void Start()
    {
        // Replaces the animal list with the one Common.BreakRank returns. This has to happen
        // before setGameData, because Set indexes this list.
        this.mGuanka.anmalNames = Common.BreakRank<string>(this.mGuanka.anmalNames);
        doorGo = UguiMaker.newGameObject("doorGo", this.transform);
        RawImage doorbg = UguiMaker.newRawImage("doorbg", doorGo.transform, "happysupermarket_texture", "doorbg");
        doorbg.transform.localPosition = new Vector3(542, 68, 0);
        roleGo = UguiMaker.newGameObject("roleGo", doorGo.transform);
        doorright = UguiMaker.newRawImage("doorright", doorGo.transform, "happysupermarket_texture", "door_right");
        // Door leaf positions are given as offsets from doorbg, which puts their resting (open)
        // places at (732,25) and (346,53).
        doorright.transform.localPosition = doorbg.transform.localPosition + new Vector3(190, -43, 0);
        doorleft = UguiMaker.newRawImage("doorleft", doorGo.transform, "happysupermarket_texture", "door_left");
        doorleft.transform.localPosition = doorbg.transform.localPosition + new Vector3(-196, -15, 0);
        this.bg = UguiMaker.newRawImage("bg", this.transform, "happysupermarket_texture", "bg", false);
        // With the pivot at the top edge and the anchored y at 480, the image hangs down from the
        // top of the canvas. The desk below uses the bottom edge at -480 in the same way.
        this.bg.rectTransform.pivot = new Vector2(0.5f, 1f);
        this.bg.rectTransform.anchoredPosition = new Vector2(0, 480);
        desk = UguiMaker.newRawImage("desk", this.transform, "happysupermarket_texture", "goodsdesk", false);
        desk.rectTransform.pivot = new Vector2(0.5f, 0f);
        desk.rectTransform.anchoredPosition = new Vector2(0, -480);
        StartCoroutine(TInit());
    }
    /// <summary>
    /// Waits half a second, starts the looping background music, publishes the static instance and
    /// starts level 1.
    /// </summary>
    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.5f);
        this.mSound.PlayBgAsync("bgmusic_loop7", "bgmusic_loop7");
        mtransform = this;
        setGameData(1, true);
    }
    private HappySuperMarketSpine role
    {
        get;
        set;
    }
    /// <summary>
    /// Plays the arrival: the glass doors close, a new animal appears behind them, the doors open
    /// again, and the animal walks in two legs to the desk. It ends with setTips.
    /// </summary>
    IEnumerator TOpenDoor()
    {
        // Destroy is deferred until the end of the frame, so childCount and GetChild stay valid
        // while this loop clears the previous animal.
        for (int i = 0; i < roleGo.transform.childCount; i++)
        {
            Destroy(roleGo.transform.GetChild(i).gameObject);
        }
        // roleGo goes back under doorGo, and both door leaves are moved to the end of the sibling
        // list, so the animal draws behind the glass doors.
        roleGo.transform.parent = doorGo.transform;
        doorright.transform.SetAsLastSibling();
        doorleft.transform.SetAsLastSibling();
        Vector3 doorPos = new Vector3(542, 108, 0);
        Vector3 startRPos = doorPos + new Vector3(68, -3, 0);
        Vector3 startLPos = doorPos + new Vector3(-68, 5, 0);
        Vector3 endRPos = doorPos + new Vector3(190, -23, 0);
        Vector3 endLPos = doorPos + new Vector3(-196, 25, 0);
        this.mSound.PlayShort("happysupermarket_sound", "02玻璃门关闭声");
        // Each tween steps i by 0.02, about 50 frames of at least 10 ms. Float accumulation stops
        // the loop just short of 1, so the exact end position is assigned right after it.
        for (float i = 0; i < 1f; i += 0.02f)
        {
            doorright.transform.localPosition = Vector3.Lerp(endRPos, startRPos, i);
            doorleft.transform.localPosition = Vector3.Lerp(endLPos, startLPos, i);
            yield return new WaitForSeconds(0.01f);
        }
        doorright.transform.localPosition = startRPos;
        doorleft.transform.localPosition = startLPos;
        // The animal prefab is chosen by mGuanka.animalName, so Set must have run first.
        role = ResManager.GetPrefab("happysupermarket_prefab", mGuanka.animalName).AddComponent<HappySuperMarketSpine>();
        Image shadow = UguiMaker.newImage("shadow", roleGo.transform, "happysupermarket_sprite", "shadow_spine");
        shadow.transform.localPosition = new Vector3(0, 32, 0);
        GameObject spinego = UguiMaker.InitGameObj(role.gameObject, roleGo.transform, "role", new Vector3(9999, 0, 0), Vector3.one);
        roleGo.transform.localScale = Vector3.one * 0.3f;
        roleGo.transform.localPosition = new Vector3(520, -30, 0);
        role.setpack(mGuanka.animalName);
        role.PlaySpine("Idle");
        yield return new WaitForSeconds(0.2f);
        // The animal was placed at an x offset of 9999 and is moved into view only after setpack
        // and the Idle animation have had 0.2 seconds.
        role.transform.localPosition = Vector3.zero;
        yield return new WaitForSeconds(0.5f);
        this.mSound.PlayShort("happysupermarket_sound", "01玻璃门开启声");
        // A step of 0.01 makes the final walk to the desk last about 100 frames, twice as long as
        // the door tweens.
        float speed = 0.01f;
        for (float i = 0; i < 1f; i += 0.02f)
        {
            doorright.transform.localPosition = Vector3.Lerp(startRPos, endRPos, i);
            doorleft.transform.localPosition = Vector3.Lerp(startLPos, endLPos, i);
            yield return new WaitForSeconds(0.01f);
        }
        this.mSound.PlayShort("happysupermarket_sound", "走路");
        doorright.transform.localPosition = endRPos;
        doorleft.transform.localPosition = endLPos;
        role.PlaySpine("Walk");
        Vector3 pos1 = roleGo.transform.localPosition;
        Vector3 pos2 = new Vector3(520, -30, 0);
        // Moving roleGo to the root and then raising the desk keeps the animal in front of the
        // scene but behind the desk as it comes forward.
        roleGo.transform.parent = transform;
        desk.transform.SetAsLastSibling();
        pos2 = new Vector3(406, -114, 0);
        Vector3 scale1 = Vector3.one * 0.3f;
        Vector3 scale2 = Vector3.one * 0.5f;
        // The first leg runs from the doorway (520,-30) to (406,-114). Scale grows from 0.3 to 0.5
        // in steps of 0.03, about 34 frames.
        for (float i = 0; i < 1f; i += 0.03f)
        {
            roleGo.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            roleGo.transform.localScale = Vector3.Lerp(scale1, scale2, i);
            yield return new WaitForSeconds(0.01f);
        }
        roleGo.transform.localPosition = pos2;
        roleGo.transform.localScale = scale2;
        //走到桌面
        pos1 = pos2;
        pos2 = new Vector3(-46, -341, 0);
        scale1 = scale2;
        scale2 = Vector3.one;
        this.mSound.PlayShort("happysupermarket_sound", "走路");
        for (float i = 0; i < 1f; i += speed)
        {
            roleGo.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            roleGo.transform.localScale = Vector3.Lerp(scale1, scale2, i);
            yield return new WaitForSeconds(0.01f);
        }
        roleGo.transform.localPosition = pos2;
        roleGo.transform.localScale = scale2;
        role.PlaySpine("Idle");
        // Once the animal is at the desk in Idle, the shopping UI for this round is built.
        setTips();
    }
    /// <summary>
    /// Returns the first leng entries of the list that Common.BreakRank returns for the five
    /// denominations. leng must be between 0 and 5, or the indexer throws.
    /// </summary>
    List<float> getRandomMoney(int leng)
    {
        List<float> list = new List<float>();
        List<float> moneys = new List<float>();
        moneys.Add(10);
        moneys.Add(5);
        moneys.Add(1);
        moneys.Add(0.5f);
        moneys.Add(0.1f);
        List<float> opListmoneys = Common.BreakRank(moneys);
        for (int i = 0; i < leng; i++)
        {
            list.Add(opListmoneys[i]);
        }
        return list;
    }
    /// <summary>
    /// Maps a denomination to its sprite label. The 10 test accepts anything within 2 units, and
    /// the others accept anything within 0.1. Because 0.5 is checked before 0.1, an input of 0.45
    /// gives "05", while 0.15 gives "01". Values that match no case fall back to "10".
    /// </summary>
    string getMoneySpriteValue(float num)
    {
        string value = "10";
        if (Mathf.Abs(num - 10f) < 2f)
        {
            value = "10";
        }
        else if (Mathf.Abs(num - 5f) < 0.1f)
        {
            value = "5";
        }
        else if (Mathf.Abs(num - 1f) < 0.1f)
        {
            value = "1";
        }
        else if (Mathf.Abs(num - 0.5f) < 0.1f)
        {
            value = "05";
        }
        else if (Mathf.Abs(num - 0.1f) < 0.1f)
        {
            value = "01";
        }
        return value;
    }
    /// <summary>
    /// Fixed hint positions for each money sprite name. Any other name gives Vector3.zero.
    /// </summary>
    Vector3 getTipsMoneyPos(string spriteName)
    {
        Vector3 pos = Vector3.zero;
        switch (spriteName)
        {
            case "money_10":
                pos = new Vector3(-29, 62, 0);
                break;
            case "money_5":
                pos = new Vector3(92, 62, 0);
                break;
            case "money_1":
                pos = new Vector3(29, 0, 0);
                break;
            case "money_05":
                pos = new Vector3(-66, -19, 0);
                break;
            case "money_01":
                pos = new Vector3(118, -19, 0);
                break;
        }
        return pos;
    }
    private GameObject tipsGo
    {
        get;
        set;
    }
    private GameObject packGo
    {
        get;
        set;
    }
    private GameObject foodsSpace
    {
        get;
        set;
    }
    private GameObject foodContain
    {
        get;
        set;
    }
    private Dictionary<string, int> MMoneyDic
    {
        get;
        set;
    }
    /// <summary>
    /// Builds the round UI. The hint panel and the basket are created only if missing, because
    /// TSceneMoveUp destroys them after each success. The five foods and their price tags are
    /// rebuilt on every call. The spoken prompt is then queued.
    /// </summary>
    void setTips()
    {
        if (null == this.tipsGo)
        {
            tipsGo = UguiMaker.newGameObject("tipsGo", this.transform);
            RawImage tipsbg = UguiMaker.newRawImage("tipsbg", tipsGo.transform, "happysupermarket_texture", "tipsbg");
            // The amount for the round is drawn here, and TSceneMoveUp later reads the same
            // dictionary to decide which bills the player must put away.
            MMoneyDic = getMoneyDic();
            Debug.Log("MMoneyDic.Keys.Count : " + MMoneyDic.Keys.Count);
            int num = 1;
            // The random value is overwritten at once by the loop. getMoneyDic always holds
            // exactly one entry, so num ends as that entry's count: 1 for a ten or 2 for fives.
            num = Common.GetRandValue(1, 10) % 2 +1;
            foreach (string key in MMoneyDic.Keys)
            {
                num = MMoneyDic[key];
            }

            Vector3 tempPos = new Vector3(31, 0, 0);
            float tempScale = 1f;
            string spriteName = "money_10";

            // With num 2, two money_5 sprites are drawn at 0.6 scale, at (-50,0) and (100,0). With
            // num 1, a single money_10 is drawn at (31,0).
            if (num > 1)
            {
                tempPos = new Vector3(-50, 0, 0);
                spriteName = "money_5";
                tempScale = 0.6f;
            }

            for (int i = 0; i < num; i++)
            {
                Vector3 moneyPos = getTipsMoneyPos(spriteName);
                Image money = UguiMaker.newImage(spriteName, tipsGo.transform, "happysupermarket_sprite", spriteName);
                money.transform.localScale = Vector3.one * tempScale;
                money.transform.localPosition = tempPos + new Vector3(i * 150, 0, 0);
            }
            tipsGo.transform.localPosition = new Vector3(323, 206, 0);
        }
        // The collider on packGo is the drop target that Update looks for by the name "packGo".
        // Its 260×200 box is centred at offset (-440,-155), over the basket art.
        if (null == this.packGo)
        {
            packGo = UguiMaker.newGameObject("packGo", this.transform);
            BoxCollider2D collider = packGo.AddComponent<BoxCollider2D>();
            collider.size = new Vector2(260, 200);
            collider.offset = new Vector2(-440, -155);
            Image packbg = UguiMaker.newImage("packbg", packGo.transform, "happysupermarket_sprite", "packbg");
            packbg.transform.localPosition = new Vector3(-441, -135, 0);
            // foodsSpace sits between packbg and packtop, so foods in the basket draw behind the
            // basket's front edge.
            foodsSpace = UguiMaker.newGameObject("foodsSpace", packGo.transform);
            Image packtop = UguiMaker.newImage("packtop", packGo.transform, "happysupermarket_sprite", "packtop");
            packtop.transform.localPosition = new Vector3(-440, -205, 0);
        }
        if (null == this.foodContain)
        {
            foodContain = UguiMaker.newGameObject("foodContain", this.transform);
        }
        // Only the list is cleared here. The old food objects are destroyed along with foodContain
        // in TSceneMoveUp.
        foods.Clear();
        Vector3 startPos = new Vector3(-218, -235, 0);
        // Food i gets id i+1 and sits 150 units to the right of the previous one, starting from
        // (-218,-235). Its price tag is placed 100 units below it.
        for (int i = 0; i < 5; i++)
        {
            string name = "food_" + i;
            int index = i + 1;
            Vector3 pos = startPos + new Vector3(i * 150, 0, 0);
            HappySuperMarketFood _food = UguiMaker.newGameObject(name, foodContain.transform).AddComponent<HappySuperMarketFood>();
            _food.setData(index, pos);
            foods.Add(_food);
            GameObject payGo = UguiMaker.newGameObject("payGo_" + i, foodContain.transform);
            Image paynumbg = UguiMaker.newImage("paynumbg", payGo.transform, "happysupermarket_sprite", "paynumbg");
            paynumbg.rectTransform.sizeDelta = new Vector2(125, 67);
            Image yuan = UguiMaker.newImage("yuan", payGo.transform, "shopping_sprite", "danweifu");
            yuan.transform.localPosition = new Vector3(-25, 3, 0);
            // The tag sprite is num_(index+1), so food_0, whose id is 1, shows num_2.
            Image numImg = UguiMaker.newImage("num", payGo.transform, "happysupermarket_sprite", "num_" + (index + 1));
            numImg.transform.localScale = Vector3.one * 0.45f;
            numImg.transform.localPosition = new Vector3(15, 4, 0);
            payGo.transform.localPosition = pos + new Vector3(0, -100, 0);
        }
        mSound.PlayShort("素材出现通用音效");
        // The Chinese prompt is the animal name followed by the task line. The other branch puts
        // an extra article clip first, so its three lists have three entries each.
        if (ApkInfo.IsChinese())
        {
            mSound.PlayTipList(
                      new List<string> { "aa_animal_name", "happysupermarket_sound" },
                      new List<string> { getAnimalsoundName(mGuanka.animalName) + ApkInfo.GetTipsLastName(), 
                                         "game-tips1-2-11-1"+ApkInfo.GetTipsLastName() },
                      new List<float> { 1, 1 },
                      true);
        }
        else
        {
            mSound.PlayTipList(
                               new List<string> { "happysupermarket_sound","aa_animal_name", "happysupermarket_sound" },
                               new List<string> { "the_en", getAnimalsoundName(mGuanka.animalName) + ApkInfo.GetTipsLastName(), 
                         "game-tips1-2-11-1"+ApkInfo.GetTipsLastName() },
                               new List<float> { 1, 1, 1 },
                               true);
        }
    }
    /// <summary>
    /// Maps each of the five animal prefab names to the clip name used in the aa_animal_name
    /// bundle. Any other name gives an empty string.
    /// </summary>
    string getAnimalsoundName(string prefab)
    {
        string tempName = string.Empty;
        switch (prefab)
        {
            case "biddy":
                tempName = "公鸡";
                break;
            case "cow":
                tempName = "牛";
                break;
            case "horse":
                tempName = "马";
                break;
            case "rabbit":
                tempName = "兔子";
                break;
            case "sheep":
                tempName = "羊";
                break;
        }

        return tempName;
    }
    private int packFoodNum { get; set; }
    /// <summary>
    /// Top-left slot of the basket layout used by resetPackFoodPos.
    /// </summary>
    Vector3 packStarPos = new Vector3(-478, -130, 0);
    /// <summary>
    /// Offset from the pointer to the grabbed bill, set when a bill is picked, so the bill keeps
    /// its grab point while dragged.
    /// </summary>
    Vector3 temp_select_offset = new Vector3(0, 0, 0);
    /// <summary>
    /// Drops a dragged food into the basket. It shrinks the food to half size, reparents it under
    /// foodsSpace, re-lays out every basket item, restores the shelf original and shows the submit
    /// button.
    /// </summary>
    IEnumerator TSetFoodToPack(HappySuperMarketFood food)
    {
        inPass = true;
        food.transform.localScale = Vector3.one * 0.5f;
        food.transform.parent = foodsSpace.transform;
        Vector3 pos1 = food.transform.localPosition;
        mSound.PlayShort("happysupermarket_sound", "04水果落到框里声-01");
        // The layout depends on sibling order, so removing a food from the basket shifts the items
        // after it forward.
        resetPackFoodPos();
        // The shelf item hidden when the drag started is reactivated, so the shelf never runs out.
        showFood();
        chooseGo = null;
        yield return new WaitForSeconds(0.01f);
        inPass = false;
        showSubmit();
    }
    /// <summary>
    /// Places basket child i at column i%3 (90 apart) and row i/3 (105 down), and moves the second
    /// row 50 left. For example, i=4 gives (-478+90-50, -130-105) = (-438,-235).
    /// </summary>
    void resetPackFoodPos()
    {
        packFoodNum = 0;
        for (int i = 0; i < foodsSpace.transform.childCount; i++)
        {
            Transform go = foodsSpace.transform.GetChild(i);
            Vector3 pos = packStarPos + new Vector3((i % 3) * 90, -(i / 3) * 105, 0);
            if (i > 2)
            {
                pos = pos + new Vector3(-50, 0, 0);
            }
            go.localPosition = pos;
        }
    }
    private Image submit
    {
        get;
        set;
    }
    /// <summary>
    /// Creates the OK button on first use. Later calls only re-enable a hidden button, restoring
    /// its up sprite and bringing it to the front.
    /// </summary>
    void showSubmit()
    {
        if (null == submit)
        {
            submit = UguiMaker.newImage("submit", this.transform, "happysupermarket_sprite", "btn_ok_up");
            BoxCollider2D  collider = submit.gameObject.AddComponent<BoxCollider2D>();
            collider.size = new Vector2(100, 100);
            submit.transform.localPosition = new Vector3(548, -281, 0);
        }
        else if (!submit.enabled)
        {
            submit.sprite = ResManager.GetSprite("happysupermarket_sprite", "btn_ok_up");
            submit.transform.SetAsLastSibling();
            submit.enabled = true;
            submit.GetComponent<BoxCollider2D>().enabled = true;
        }
    }
    /// <summary>
    /// Plays the Succeed animation only when asked. TMoveDown passes false because the role is
    /// about to be swapped out.
    /// </summary>
    void playSucc(bool isPlayAnimal = true)
    {
        if (isPlayAnimal)
        {
            role.PlaySpine("Succeed");
        }
        int random = Common.GetRandValue(6, 8);
    }
    /// <summary>
    /// Hides the button and disables its collider, so raycasts stop finding it.
    /// </summary>
    void closeSubmit()
    {
        if (null != submit)
        {
            submit.enabled = false;
            submit.GetComponent<BoxCollider2D>().enabled = false;
        }
    }
    /// <summary>
    /// The bill image being dragged in the cash phase. It is reset to null at each press and by
    /// TSetFoodToPack.
    /// </summary>
    GameObject chooseGo { get; set; }
    /// <summary>
    /// Set when the submit button is pressed. The answer is checked on the following release, so
    /// the button press spans two input phases.
    /// </summary>
    private bool isdown
    {
        get;
        set;
    }
    /// <summary>
    /// Drives all input. On press, it picks the first food, the submit button or a bill under the
    /// pointer. While held, it moves the selection. On release, it decides between accepting the
    /// drop and sending the item back, and it checks the answer if submit was pressed.
    /// </summary>
    void Update()
    {
        // While an animation is running, input is dropped entirely, including releases.
        if (this.inPass)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray1 = Camera.main.ScreenPointToRay(Input.mousePosition);
            // A zero-direction RaycastAll at the pointer's world point returns every 2D collider
            // under it. Only objects with a BoxCollider2D can be picked.
            RaycastHit2D[] hit = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit != null)
            {
                chooseGo = null;
                for (int i = 0; i < hit.Length; i++)
                {
                    GameObject _go = hit[i].collider.gameObject;

                    HappySuperMarketFood food = _go.GetComponent<HappySuperMarketFood>();
                    if (null != food)
                    {
                        // A food already in the basket is moved out to foodContain and dragged
                        // itself, which takes it out of the basket.
                        if (food.transform.parent == foodsSpace.transform)
                        {
                            food.transform.parent = foodContain.transform;
                            HappySuperMarketFood.gSelect = food;
                        }
                        else
                        {
                            // A shelf food is never moved. A copy with the same id is dragged
                            // instead, and the original is hidden until showFood brings it back.
                            HappySuperMarketFood _food = UguiMaker.newGameObject("move_food", foodContain.transform).AddComponent<HappySuperMarketFood>();
                            _food.setData(food.mFoodId, food.transform.localPosition);
                            HappySuperMarketFood.gSelect = _food;
                            food.gameObject.active = false;
                        }
                        mSound.StopTip();
                        mSound.PlayShort("button_move");
                        break;
                    }
                    Image img = _go.GetComponent<Image>();
                    if (null != img)
                    {
                        // The isdown check stops repeated presses from replaying the sound before
                        // the release is handled.
                        if (img.name == "submit" && !this.isdown)
                        {
                            mSound.PlayShort("button_down");
                            this.isdown = true;
                            submit.sprite = ResManager.GetSprite("happysupermarket_sprite", "btn_ok_down");
                            break; ;
                        }
                        else if (img.name.Split('_')[0] == "money")
                        {
                            StopDrapTip();
                            img.transform.SetAsLastSibling();
                            chooseGo = img.gameObject;
                            mSound.PlayShort("button_move");
                            temp_select_offset = img.GetComponent<RectTransform>().anchoredPosition3D - Common.getMouseLocalPos(transform);
                            break;
                        }
                    }
                }
            }
        }
        // Foods and bills follow the pointer in canvas-local space, shifted by temp_select_offset.
        if (Input.GetMouseButton(0))
        {
            if (null != HappySuperMarketFood.gSelect)
            {
                HappySuperMarketFood.gSelect.GetComponent<RectTransform>().anchoredPosition3D = Common.getMouseLocalPos(transform) + temp_select_offset;
            }
            if (null != chooseGo)
            {
                chooseGo.GetComponent<RectTransform>().anchoredPosition3D = Common.getMouseLocalPos(transform) + temp_select_offset; ;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray1 = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D[] hit = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            GameObject moneyBoxTran = null;
            if (hit != null)
            {
                bool boo = false;
                for (int i = 0; i < hit.Length; i++)
                {
                    GameObject _go = hit[i].collider.gameObject;
                    if (null != _go)
                    {
                        // The basket accepts a drop only while it holds fewer than 6 items. A full
                        // basket treats the drop as a miss.
                        if (_go.name == "packGo")
                        {
                            if (foodsSpace.transform.childCount < 6)
                            {
                                boo = true;
                                break;
                            }
                        }
                        else
                        {
                            if (null != chooseGo)
                            {
                                // A bill matches a slot when the second name token agrees. For
                                // example, money_5_0 matches moneygo_5, and it would not match
                                // moneygo_10.
                                if (_go.name.Split('_')[0] == "moneygo")
                                {
                                    if (chooseGo.name.Split('_')[1] == _go.name.Split('_')[1])
                                    {
                                        moneyBoxTran = _go;
                                        boo = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                // boo means a valid target was found. Foods are checked first, so a food drag
                // never reaches the money branch.
                if (boo)
                {
                    if (null != HappySuperMarketFood.gSelect)
                    {
                        StartCoroutine(TSetFoodToPack(HappySuperMarketFood.gSelect));
                    }
                    else if (null != chooseGo && null != moneyBoxTran)
                    {
                        GlobalParam.AddQuesCorrect();
                        this.isdown = false;
                        StartCoroutine(TSetMoneyToBox(chooseGo, moneyBoxTran.transform));
                    }
                }
                else
                {
                    // A miss sends a food back to its shelf spot and destroys it. A misplaced bill
                    // counts as an error and returns to its marked position.
                    if (null != HappySuperMarketFood.gSelect)
                    {
                        StartCoroutine(TBackToDefPos(HappySuperMarketFood.gSelect));
                    }
                    else if (null != chooseGo)
                    {
                        GlobalParam.AddQuesError();
                        StartCoroutine(TMoneyBackToDefPos(chooseGo));
                    }
                }
            }
            // Only the pay check in checkPayNum can succeed. A correct answer locks input, plays
            // the star effect on the button and starts the cash phase. A wrong one counts an
            // error, restores the button and plays Defeated.
            if (this.isdown)
            {
                if (checkPayNum() == true)
                {
                    GlobalParam.AddQuesCorrect();
                    if (null == mOKBtn_Effect)
                    {
                        mOKBtn_Effect = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
                        UguiMaker.InitGameObj(this.mOKBtn_Effect.gameObject, this.submit.transform, "okbtn_effect", Vector3.zero, Vector3.one);
                    }
                    this.mSound.PlayShort("正确按钮喷发星星");
                    this.inPass = true;
                    this.mOKBtn_Effect.Play();
                    StartCoroutine(TSceneMoveUp());
                }
                else
                {
                    GlobalParam.AddQuesError();
                    this.mSound.PlayShort("button_up");
                    this.submit.sprite = ResManager.GetSprite("happysupermarket_sprite", "btn_ok_up");
                    this.role.PlaySpine("Defeated");
                }
                this.isdown = false;
            }
            // The food selection always ends at release. chooseGo stays set until the next press.
            HappySuperMarketFood.gSelect = null;
        }

    }
    GameObject moneyBoxGo
    {
        get;
        set;
    }
    GameObject moneySpace
    {
        get;
        set;
    }
    List<GameObject> moneyList
    {
        get;
        set;
    }
    private GameObject moneyContain
    {
        get;
        set;
    }
    private Image moneyboxl
    {
        get;
        set;
    }
    /// <summary>
    /// Adds up mValue over the foods in the basket and plays a matching voice line. Only an exact
    /// total of 10 returns true, and only in level 1. Any other level always returns false. For
    /// example, totals of 4+6 succeed, 5+6 gives the too-much tip, and 3+4 gives the not-enough
    /// tip.
    /// </summary>
    bool checkPayNum()
    {
        bool boo = false;
        if (mGuanka.guanka == 1)
        {
            int foodNum = 0;
            for (int i = 0; i < foodsSpace.transform.childCount; i++)
            {
                GameObject go = foodsSpace.transform.GetChild(i).gameObject;
                HappySuperMarketFood food = go.GetComponent<HappySuperMarketFood>();
                if (null != food)
                {
                    foodNum += food.mValue;
                }
            }
            if (foodNum == 10)
            {
                boo = true;
                string effectName = "game-tips1-2-11-5";
                if (Common.GetRandValue(1, 20) % 2 == 0)
                {
                    effectName = "game-tips1-2-11-6";
                }
                mSound.PlayTip("happysupermarket_sound", effectName+ApkInfo.GetTipsLastName(), 1f, false);
            }
            else if (foodNum > 10)
            {
                mSound.PlayTip("happysupermarket_sound", "game-tips1-2-11-4"+ApkInfo.GetTipsLastName(), 1f, false);
            }
            else
            {
                mSound.PlayTip("happysupermarket_sound", "game-tips1-2-11-3"+ApkInfo.GetTipsLastName(), 1f, false);
            }
        }
        return boo;
    }
    /// <summary>
    /// Runs after a correct payment. It plays Succeed, waits, tears down the round UI and slides
    /// the whole scene up by 400. It then builds five denomination slots, lowers the drawer, lays
    /// out the bills the customer handed over and shows a drag hint from one bill to its slot.
    /// </summary>
    IEnumerator TSceneMoveUp()
    {
        playSucc(true);
        yield return new WaitForSeconds(4);
        // The drawer is built once. TMoveDown destroys moneyBoxGo at the end of each round, so it
        // is normally rebuilt.
        if (null == moneyBoxGo)
        {
            moneyBoxGo = UguiMaker.newGameObject("moneyBoxGo", transform);
            RawImage moneyfloor = UguiMaker.newRawImage("moneyfloor", moneyBoxGo.transform, "happysupermarket_texture", "moneyfloor");
            moneyfloor.transform.localPosition = new Vector3(0, -760, 0);
            RawImage moneybg = UguiMaker.newRawImage("moneybg", moneyBoxGo.transform, "happysupermarket_texture", "moneybg");
            moneybg.transform.localPosition = new Vector3(0, -651, 0);
            moneyContain = UguiMaker.newGameObject("moneyContain", moneyBoxGo.transform);
            Image moneyboxf = UguiMaker.newImage("moneyboxf", moneyContain.transform, "happysupermarket_sprite", "moneyboxf");
            moneyboxf.transform.localPosition = new Vector3(0, -730, 0);
            moneySpace = UguiMaker.newGameObject("moneySpace", moneyContain.transform);
            moneyboxl = UguiMaker.newImage("moneyboxl", moneyContain.transform, "happysupermarket_sprite", "moneyboxl");
            moneyboxl.transform.localPosition = new Vector3(0, -798, 0);
        }
        desk.transform.SetAsLastSibling();
        moneyContain.transform.localPosition = new Vector3(0, 189, 0);
        closeSubmit();
        //属于动态素材不需要释放
        Destroy(tipsGo);
        tipsGo = null;
        Destroy(packGo);
        packGo = null;
        Destroy(foodContain);
        foodContain = null;

        #region  金钱箱子菜单下滑
        Vector3 pos1 = Vector3.zero;
        Vector3 pos2 = pos1 + new Vector3(0, 400, 0);
        mSound.PlayShort("happysupermarket_sound", "houth_move");
        for (float i = 0; i < 1f; i += 0.02f)
        {
            transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            yield return new WaitForSeconds(0.01f);
        }
        transform.localPosition = pos2;
        #endregion
        // Five slot positions: two on the upper row and three on the lower, each lowered by a
        // further 55 when used.
        List<Vector3> posList = new List<Vector3>();
        posList.Add(new Vector3(-207, -492, 0));
        posList.Add(new Vector3(172, -492, 0));
        posList.Add(new Vector3(-351, -660, 0));
        posList.Add(new Vector3(-14, -660, 0));
        posList.Add(new Vector3(372, -660, 0));
        GameObject handEndGo = null;
        Dictionary<string, int> dic = MMoneyDic;
        string demoValue = string.Empty;
        // MMoneyDic has a single key, so demoValue becomes that key, "10" or "5", and picks the
        // hint's target slot.
        foreach (string key in dic.Keys)
        {
            demoValue = key;
        }
        List<float> stempList = new List<float>();
        stempList.Add(10);
        stempList.Add(5);
        stempList.Add(1);
        stempList.Add(0.5f);
        stempList.Add(0.1f);
        // Slots are named moneygo_<label> for 10, 5, 1, 0.5 and 0.1. These are the names Update
        // compares bill names against.
        for (int i = 1; i < 6; i++)
        {
            int index = i - 1;
            float value = stempList[index];
            string labValue = getMoneySpriteValue(value);
            string spriteName = "money_" + labValue;
            GameObject go = UguiMaker.newGameObject("moneygo_" + labValue, moneySpace.transform);
            Image money = UguiMaker.newImage("money", go.transform, "happysupermarket_sprite", spriteName);
            // The third slot (value 1) gets no clip. TSetMoneyToBox uses the missing jiazi child
            // to choose the coin sound.
            if (i != 3)
            {
                Image num = UguiMaker.newImage("jiazi", go.transform, "happysupermarket_sprite", "jia_" + 2);
                num.transform.localPosition = new Vector3(0, 50, 0);
            }
            go.transform.localPosition = posList[index] + new Vector3(0, -55, 0);
            BoxCollider2D collider = go.gameObject.AddComponent<BoxCollider2D>();
            collider.size = getBoxSize(value);
            if (demoValue == labValue)
            {
                handEndGo = go;
            }
        }
        mSound.PlayShort("happysupermarket_sound", "window_close");
        #region//菜单上滑
        pos1 = new Vector3(0, 229, 0);
        pos2 = Vector3.zero;
        // A step of 0.2 slides the drawer from y 229 down to 0 in five frames. moneyboxl then
        // moves further down to -890.
        for (float i = 0; i < 1f; i += 0.2f)
        {
            moneyContain.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            yield return new WaitForSeconds(0.01f);
        }
        moneyContain.transform.localPosition = pos2;
        moneyboxl.transform.localPosition = new Vector3(0, -890, 0);
        #endregion
        yield return new WaitForSeconds(1);
        #region 初始化金钱
        Vector3 startscale = Vector3.zero;
        Vector3 endscale = Vector3.one;
        markDefPos.Clear();
        // Bills are rebuilt each round. markDefPos and moneyList are cleared first, which also
        // keeps markDefPos.Add from throwing on a name left from the last round.
        if (null == moneyList)
        {
            moneyList = new List<GameObject>();
        }
        else
        {
            moneyList.Clear();
        }
        GameObject handstartGo = null;
        // getRandomPos has layouts only for 1 to 4 keys. With the single key from getMoneyDic, the
        // bills stack at (0,-240).
        List<Vector3> listmoneyPos = getRandomPos(dic.Keys.Count);
        int goIndex = 0;
        foreach (string key in dic.Keys)
        {
            GameObject go = UguiMaker.newGameObject(key + "_go", transform);
            Vector3 pos = listmoneyPos[goIndex];
            int count = dic[key];
            string spritePre = "money_" + key;
            Image money = null;
            // Each bill is offset 5 units lower than the one before and tilted at random. For
            // example, two fives sit at (0,-240) and (0,-245). Its rest position is recorded for
            // returns.
            for (int i = 0; i < count; i++)
            {
                string name = spritePre + "_" + i;
                money = UguiMaker.newImage(name, go.transform, "happysupermarket_sprite", spritePre);
                Vector3 _pos = pos + new Vector3(0, -i * 5, 0); ;
                money.transform.localPosition = _pos;
                BoxCollider2D collider = money.gameObject.AddComponent<BoxCollider2D>();
                collider.size = getBoxSize(float.Parse(key));
                markDefPos.Add(name, _pos);
                moneyList.Add(money.gameObject);
                  money.transform.localEulerAngles = new Vector3(0, 0, Common.GetRandValue(-30, 30));
            }
            // The hint starts from the last bill created for the demo key.
            if (demoValue == key)
            {
                handstartGo = money.gameObject;
            }
            goIndex++;
        }
        #endregion
        ShowDrapTip(handstartGo.transform.position, handEndGo.transform.position);
        // Input was locked when the answer was accepted, and it opens again here, once the bills
        // are ready.
        inPass = false;
        mSound.PlayTip("shopping_sound", "game-tips1-2-9-18" + ApkInfo.GetTipsLastName(), 1f, false);
    }
    /// <summary>
    /// Draws the amount to pay: one ten-unit bill when GetRandValue(1,10) is below 5, otherwise two
    /// fives. The result is always a single entry.
    /// </summary>
    Dictionary<string, int> getMoneyDic()
    {
        Dictionary<string, int> moneyValue = new Dictionary<string, int>();
        if (Common.GetRandValue(1, 10) < 5)
        {
            moneyValue.Add(getMoneySpriteValue(10), 1);
        }
        else
        {
            Common.GetRandValue(1, 10);
            Common.GetRandValue(1, 10);
            moneyValue.Add(getMoneySpriteValue(5), 2);
        }
        return moneyValue;
    }
    /// <summary>
    /// Reverses the cash phase. The drawer rises and the scene slides back down. The animal is then
    /// replaced by a back-view copy and walks back through the door. A mask is placed over it as it
    /// leaves to the right, and then the next level starts.
    /// </summary>
    IEnumerator TMoveDown()
    {
        #region 箱子菜单下滑
        mSound.PlayShort("happysupermarket_sound", "window_close");
        Vector3 pos1 = Vector3.zero;
        Vector3 pos2 = new Vector3(0, 229, 0);
        for (float i = 0; i < 1f; i += 0.2f)
        {
            moneyContain.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            yield return new WaitForSeconds(0.01f);
        }
        moneyContain.transform.localPosition = pos2;
        moneyboxl.transform.localPosition = new Vector3(0, -758, 0);
        yield return new WaitForSeconds(1);
        #endregion
        #region 橱窗往下走
        pos1 = new Vector3(0, 400, 0);
        pos2 = Vector3.zero;
        mSound.PlayShort("happysupermarket_sound", "houth_move");
        for (float i = 0; i < 1f; i += 0.02f)
        {
            transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            yield return new WaitForSeconds(0.01f);
        }
        transform.localPosition = pos2;
        Destroy(moneyBoxGo);
        moneyBoxGo = null;
        #endregion
        #region 开始走到隔壁
        playSucc(false);
        yield return new WaitForSeconds(1);
        // The back-view prefab is named <animal>_bei. It is placed exactly where the front role
        // stood, and the front role is hidden.
        HappySuperMarketSpine backSpine = ResManager.GetPrefab(
            "happysupermarket_prefab", mGuanka.animalName + "_bei").AddComponent<HappySuperMarketSpine>();
        backSpine.transform.parent = this.role.transform.parent;
        backSpine.transform.localPosition = this.role.transform.localPosition;
        backSpine.transform.localScale = Vector3.one;
        backSpine.PlaySpine("animation");
        mSound.PlayShort("happysupermarket_sound", "走路");
        this.role.gameObject.active = false;
        pos1 = roleGo.transform.localPosition;
        pos2 = new Vector3(406, -114, 0);
        Vector3 scale1 = Vector3.one;
        Vector3 scale2 = Vector3.one * 0.5f;
        for (float i = 0; i < 1f; i += 0.02f)
        {
            roleGo.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            roleGo.transform.localScale = Vector3.Lerp(scale1, scale2, i);
            yield return new WaitForSeconds(0.01f);
        }
        roleGo.transform.localPosition = pos2;
        roleGo.transform.localScale = scale2;
        pos1 = pos2;
        pos2 = new Vector3(520, -30, 0);
        scale1 = Vector3.one * 0.5f;
        scale2 = Vector3.one * 0.3f;
        mSound.PlayShort("happysupermarket_sound", "走路");
        for (float i = 0; i < 1f; i += 0.03f)
        {
            roleGo.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            roleGo.transform.localScale = Vector3.Lerp(scale1, scale2, i);
            yield return new WaitForSeconds(0.01f);
        }
        roleGo.transform.localPosition = pos2;
        roleGo.transform.localScale = scale2;
        // The mask is created once and pinned to the right edge of bg. Putting it one sibling
        // above roleGo makes the animal pass behind it during the last leg.
        if (null == transform.Find("bgMask"))
        {
            RawImage bgmask = UguiMaker.newRawImage("bgMask", transform, "happysupermarket_texture", "bg_mask");
            RectTransform bgSizeRect = transform.Find("bg").GetComponent<RectTransform>();
            bgmask.rectTransform.pivot = new Vector2(1f, 1f);
            bgmask.rectTransform.anchoredPosition = new Vector2(bgSizeRect.sizeDelta.x*0.5f, bgSizeRect.anchoredPosition.y);
        }
        transform.Find("bgMask").SetSiblingIndex(roleGo.transform.GetSiblingIndex() + 1);
        pos1 = pos2;
        pos2 = new Vector3(740, -10, 0);
        mSound.PlayShort("happysupermarket_sound", "走路");
        for (float i = 0; i < 1f; i += 0.03f)
        {
            roleGo.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            yield return new WaitForSeconds(0.01f);
        }
        roleGo.transform.localPosition = pos2;
        #endregion

        yield return new WaitForSeconds(1);
        // Hands over to NextGame, which starts level 2 or shows the game-over panel.
        NextGame();
    }
    /// <summary>
    /// Creates the hint hand on first use, then starts a drag demonstration between the two world
    /// positions given.
    /// </summary>
    public void ShowDrapTip(Vector3 _form, Vector3 _to)
    {
        if (null == mDrapBallTip)
        {
            mDrapBallTip = GuideHandCtl.Create(this.transform);
        }
        // The numeric arguments are passed straight to GuideHandCtl.
        mDrapBallTip.GuideTipDrag(_form, _to, -1, 4, "hand1");
        mDrapBallTip.SetDragDate(new Vector3(
           5, -30, 0), 1);
    }
    public void StopDrapTip()
    {
        mDrapBallTip.StopDrag();
    }
    /// <summary>
    /// Puts a correctly dropped bill into its slot. The bill is reparented and straightened, its
    /// collider is disabled so it cannot be picked again, and it slides 15 units left. A slot with
    /// a clip closes the clip for the slide and opens it again after. Once no bill in moneyList has
    /// an enabled collider, TMoveDown starts after two seconds.
    /// </summary>
    IEnumerator TSetMoneyToBox(GameObject go, Transform parent)
    {
        //初始化选择的金钱
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = new Vector3(0, 0, 0);
        // Only slots without a clip get the coin sound.
        Transform jiagoTran = parent.Find("jiazi");
        Image jia = null;
        string effectName = "05纸币入抽屉时候夹子夹住声-02";
        if (null != jiagoTran)
        {
            jia = parent.Find("jiazi").gameObject.GetComponent<Image>();
            jia.sprite = ResManager.GetSprite("happysupermarket_sprite", "jia_" + 1);
            if (null != jia)
            {
                jia.transform.SetAsLastSibling();
            }
        }
        else
        {
            effectName = "06硬币落入抽屉声-01";
        }
        BoxCollider2D box = go.GetComponent<BoxCollider2D>();
        box.enabled = false;
        mSound.PlayShort("happysupermarket_sound", effectName);
        Vector3 pos1 = Vector3.zero;
        Vector3 pos2 = new Vector3(-15, 0, 0);
        for (float i = 0; i < 1f; i += 0.1f)
        {
            go.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            yield return new WaitForSeconds(0.01f);
        }
        go.transform.localPosition = pos2;
        if (null !=jia)
        {
            jia.sprite = ResManager.GetSprite("happysupermarket_sprite", "jia_" + 2);
        }
        // Disabled colliders count as bills that are put away. With two fives, the check passes
        // only after the second one is dropped.
        bool boo = true;
        for (int i = 0; i < moneyList.Count; i++)
        {
            BoxCollider2D collider = moneyList[i].GetComponent<BoxCollider2D>();
            if (collider.enabled)
            {
                boo = false;
                break;
            }
        }
        if (boo == true)
        {
            yield return new WaitForSeconds(2f);
            StartCoroutine(TMoveDown());
        }
    }
    /// <summary>
    /// Collider size for a bill of the given value: 100×100 for exactly 1, and 206×113 for anything
    /// else.
    /// </summary>
    Vector2 getBoxSize( float value)
    {
        Vector2 size = Vector2.zero;
        size = new Vector2(206, 113);
        if (value == 1f)
        {
            size = new Vector2(100, 100);
        }
        return size;
    }
    /// <summary>
    /// Fixed horizontal layouts for 1 to 4 bill groups at y -240. Any other count returns null.
    /// </summary>
    List<Vector3> getRandomPos(int cout)
    {
        List<Vector3> posList = null;
        if (cout == 1)
        {
            posList = new List<Vector3>();
            posList.Add(new Vector3(0, -240, 0));
        }
        else if (cout == 2)
        {
            posList = new List<Vector3>();
            posList.Add(new Vector3(-230, -240, 0));
            posList.Add(new Vector3(230, -240, 0));
        }
        else if (cout == 3)
        {
            posList = new List<Vector3>();
            posList.Add(new Vector3(-372, -240, 0));
            posList.Add(new Vector3(0, -240, 0));
            posList.Add(new Vector3(372, -240, 0));
        }
        else if (cout == 4)
        {
            posList = new List<Vector3>();
            posList.Add(new Vector3(-454, -240, 0));
            posList.Add(new Vector3(-196, -240, 0));
            posList.Add(new Vector3(100, -240, 0));
            posList.Add(new Vector3(411, -240, 0));
        }
        return posList;
    }
    /// <summary>
    /// Tweens a bill back to its markDefPos entry in five steps. The bill name must have been
    /// recorded in TSceneMoveUp, or the lookup throws.
    /// </summary>
    IEnumerator TMoneyBackToDefPos(GameObject money)
    {
        Vector3 pos1 = money.transform.localPosition;
        Vector3 pos2 = markDefPos[money.name];
        for (float i = 0; i < 1f; i += 0.2f)
        {
            money.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            yield return new WaitForSeconds(0.01f);
        }
        money.transform.localPosition = pos2;
    }
    /// <summary>
    /// Returns a rejected food copy to its shelf spot with input locked, then restores the shelf
    /// original and destroys the copy. Dropping a basket item anywhere but the basket removes it
    /// this way.
    /// </summary>
    IEnumerator TBackToDefPos(HappySuperMarketFood food)
    {
        inPass = true;
        Vector3 pos1 = food.transform.localPosition;
        Vector3 pos2 = food.mDefPos;
        string backEffect = "03水果反回桌面声-01";
        mSound.PlayShort("happysupermarket_sound", backEffect);
        for (float i = 0; i < 1f; i += 0.2f)
        {
            food.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            yield return new WaitForSeconds(0.01f);
        }
        food.transform.localPosition = pos2;
        showFood();
        Destroy(food.gameObject);
        HappySuperMarketFood.gSelect = null;
        inPass = false;
    }
    /// <summary>
    /// Reactivates every inactive shelf food through its show method.
    /// </summary>
    void showFood()
    {
        for (int i = 0; i < foods.Count; i++)
        {
            HappySuperMarketFood _food = foods[i];
            if (!_food.gameObject.active)
            {
                _food.show();
            }
        }
    }
    public void GameOver()
    {
        NextGame();
    }
    private ParticleSystem mOKBtn_Effect
    {
        get;
        set;
    }
    private ShoppingCtr shopping
    {
        get;
        set;
    }
    /// <summary>
    /// Moves to the next level. Past guanka_last, it stops the music, adds a star and shows the
    /// game-over panel with reGame as the replay callback. Otherwise it sets up the new level.
    /// </summary>
    private void NextGame()
    {
        this.mGuanka.guanka++;
        if (this.mGuanka.guanka > this.mGuanka.guanka_last)
        {
            mSound.StopBg();
            TopTitleCtl.instance.AddStar();
            GameOverCtl.GetInstance().Show(mGuanka.guanka_last, reGame);
        }
        else
        {
            this.setGameData(this.mGuanka.guanka, true);
        }
    }
    /// <summary>
    /// Replay starts again from level 1 with the music back on.
    /// </summary>
    void reGame()
    {
        this.mSound.PlayBgAsync("bgmusic_loop7", "bgmusic_loop7");
        this.mGuanka.guanka = 1;
        setGameData(1, true);
    }
    /// <summary>
    /// Sets up a level. The Guanka state is refreshed, input is unlocked and any Shopping instance
    /// is destroyed. Level 1 runs the door sequence and resets the title bar. Later levels add a
    /// star and hand control to a new ShoppingCtr, which is started with MStart.
    /// </summary>
    void setGameData(int guanka, bool isNextGuanka = false)
    {
        this.mGuanka.Set(guanka);
        inPass = false;
        packFoodNum = 0;
        if (null != shopping)
        {
            Destroy(shopping.gameObject);
            shopping = null;
        }
        if (guanka == 1)
        {
            StartCoroutine(TOpenDoor());
            TopTitleCtl.instance.Reset();
        }
        else
        {
            TopTitleCtl.instance.AddStar();
            if (null == this.shopping)
            {
                shopping = ResManager.GetPrefab("happysupermarket_prefab", "Shopping").GetComponent<ShoppingCtr>();
                UguiMaker.InitGameObj(shopping.gameObject, this.transform, "shopping", Vector3.zero, Vector3.one);
                shopping.MStart();
            }
        }
    }
}

/*
 * Runs a three-round shop game: an animal walks in through a glass door and asks for a number of
 * one food, the player drags food pieces into a bag and presses submit, and on a correct count the
 * whole scene scrolls up to a money drawer where five money pieces must be dragged onto their
 * matching slots. Start builds the fixed scenery, TInit starts round 1 through setGameData,
 * TOpenDoor walks the animal in and calls setTips, and Update turns pointer presses, drags and
 * releases into the coroutines TSetFoodToPack, TBackToDefPos, TSceneMoveUp and TSetMoneyToPack.
 * When the last money piece is placed, TMoveDown scrolls back, walks the animal out and calls
 * NextGame, which starts the next round or shows the game-over panel. The shared state is inPass,
 * which blocks input while any of these animations runs, chooseGo for the piece being dragged,
 * markDefPos for each draggable piece's home position, and the nested Guanka object for the
 * round's data and bag slots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class NumberOfGoodsCtr : MonoBehaviour {

    public static NumberOfGoodsCtr mtransform { get; set; }

    RawImage bg { get; set; }
    /// <summary>
    /// When true, Update returns at once and no input is read. TSetFoodToPack and TBackToDefPos set
    /// it for their animation, a correct submit sets it until TSceneMoveUp ends, and setGameData
    /// clears it at the start of each round.
    /// </summary>
    bool inPass { get; set; }
    public SoundManager mSound { get; set; }

    /// <summary>
    /// Hand guide for the money stage, created on first use by ShowDrapTip. StopDrapTip uses it
    /// without a null check, so it must not run before ShowDrapTip.
    /// </summary>
    private GuideHandCtl mDrapBallTip;

    ParticleSystem mOKBtn_Effect { get; set; }

	/// <summary>
	/// One guide object shared by GuideClick and GuideDrag; closeHand and closeHandDrag stop it
	/// only if it has been created.
	/// </summary>
	private GuideHandCtl mClickGuide;

    /// <summary>
    /// Home positions keyed by GameObject name, read by TBackToDefPos when a drop misses. setTips
    /// adds food_0 to food_5, and TSceneMoveUp clears it before adding money_1 to money_5.
    /// Dictionary.Add throws on a duplicate key, so that Clear must run before the same names are
    /// added again in a later round.
    /// </summary>
    private Dictionary<string, Vector3> markDefPos = new Dictionary<string, Vector3>();
    private List<GameObject> foods = new List<GameObject>();
    /// <summary>
    /// Pointer-to-piece offset taken at press time so a dragged piece keeps the point where it was
    /// grabbed. Example: piece at (100,0) and pointer at (90,5) give (10,-5); when the pointer
    /// moves to (200,5), the piece goes to (210,0).
    /// </summary>
    private Vector3 temp_select_offset = new Vector3(0, 0, 0);

    private void Awake()
    {
        // Added in Awake so mSound exists before Start's delayed TInit and every later coroutine
        // uses it.
        mSound = gameObject.AddComponent<SoundManager>();
    }

    /// <summary>
    /// Data for one round: round number, last round, a random food sprite id and requested count,
    /// the animal prefab name, and six bag slots with occupied flags.
    /// </summary>
    public class Guanka
    {
        public Guanka()
        {
            // NextGame shows the game-over panel once guanka goes past this value, so a game has
            // rounds 1 to 3.
            guanka_last = 3;

            // Animal prefab names. Start passes the list through Common.BreakRank, and Set picks
            // the entry at index guanka, so rounds 1 to 3 read indexes 1 to 3.
            List<string> names = new List<string>();
            names.Add("biddy");
            names.Add("cow");
            names.Add("horse");
            names.Add("rabbit");
            names.Add("sheep");
            anmalNames = names;

            // Six slot positions in foodsSpace's local space, two rows of three 75 units apart,
            // with the second row 63 lower and shifted 46 left. A true value means a food sits
            // there. Lookups need an exact Vector3 match.
            packPosdic = new Dictionary<Vector3, bool>();
            packPosdic.Add(new Vector3(-461,-126,0), false);
            packPosdic.Add(new Vector3(-386, -126, 0), false);
            packPosdic.Add(new Vector3(-311, -126, 0), false);
            packPosdic.Add(new Vector3(-507, -189, 0), false);
            packPosdic.Add(new Vector3(-432, -189, 0), false);
            packPosdic.Add(new Vector3(-357, -189, 0), false);
        }

        public int guanka { get; set; }
        public int guanka_last { get; set; }

        public int foodId { get; set; }
        public int foodNum { get; set; }
        public Dictionary<Vector3, bool> packPosdic { get; set; }

        public string animalName { get; set; }
        public List<string> anmalNames { get; set; }

        //清除袋子空间状态
        void cleanPosStat()
        {
            List<Vector3> keys = new List<Vector3>();
            foreach (var key in packPosdic.Keys)
            {
                keys.Add(key);
            }

            for (int i = 0; i < keys.Count; i++)
            {
                packPosdic[keys[i]] = false;
            }
        }

        //获取一个袋子空间位置
        public Vector3 getPackPos()
        {
            Vector3 pos = Vector3.zero;
            foreach (var key in packPosdic.Keys)
            {
                //如果袋子空间没有添加物体
                if (packPosdic[key] == false)
                {
                    pos = key;
                    break;
                }
            }

            // Written after the loop has broken out, so the Keys enumeration is not modified while
            // it runs.
            packPosdic[pos] = true;
            return pos;
        }

        //打开一个袋子位置
        public void openPackPos(Vector3 pos)
        {
            packPosdic[pos] = false;
        }

        /// <summary>
        /// Called by setGameData at the start of each round. It draws the food sprite id ("food_" +
        /// foodId) and the requested count ("num_" + foodNum), picks the animal and frees all six
        /// slots. foodNum is later compared with the number of pieces in the bag.
        /// </summary>
        public void Set(int _guanka)
        {
            this.guanka = _guanka;
            this.foodId = Common.GetRandValue(1, 4);
            this.foodNum = Common.GetRandValue(1, 5);
            this.animalName = anmalNames[guanka];
            this.cleanPosStat();
        }
    }

    public Guanka mGuanka = new Guanka();

    GameObject doorGo { get; set; }
    Image doorright { get; set; }
    Image doorleft { get; set; }
    GameObject roleGo { get; set; }
    RawImage desk { get; set; }
    /// <summary>
    /// UGUI draws later siblings on top, so creation order sets the layering: the door group first,
    /// then the background, then the counter desk.
    /// </summary>
    void Start()
    {
        mGuanka.anmalNames = Common.BreakRank(mGuanka.anmalNames);

        doorGo = UguiMaker.newGameObject("doorGo", transform);
        Image doorbg = UguiMaker.newImage("doorbg", doorGo.transform, "numberofgoods_sprite", "doorbg", true);
        doorbg.transform.localPosition = new Vector3(541, 80, 0);
        doorbg.rectTransform.sizeDelta = new Vector2(283, 448);
        // Created between the door frame and the two door leaves, so the animal appears behind the
        // glass until TOpenDoor moves it out of doorGo.
        roleGo = UguiMaker.newGameObject("roleGo", doorGo.transform);
        doorright = UguiMaker.newImage("doorright", doorGo.transform, "numberofgoods_sprite", "door_right", true);
        doorright.transform.localPosition = doorbg.transform.localPosition + new Vector3(190, -43, 0);
        doorleft = UguiMaker.newImage("doorleft", doorGo.transform, "numberofgoods_sprite", "door_left", true);
        doorleft.transform.localPosition = doorbg.transform.localPosition + new Vector3(-196, -15, 0);



        //大背景
        bg = UguiMaker.newRawImage("bg", transform, "numberofgoods_texture", "bg", false);
        // With a top pivot and a y of Common.gHeight * 0.5, the background hangs down from that
        // height, whatever its own height is.
        bg.rectTransform.pivot = new Vector2(0.5f, 1);
        bg.rectTransform.anchoredPosition = new Vector2(0, Common.gHeight * 0.5f);

        //柜台
        desk = UguiMaker.newRawImage("desk", transform, "numberofgoods_texture", "goodsdesk", false);
        desk.transform.localPosition = new Vector3(0, -310, 0);

        // Round setup is delayed through a coroutine rather than run here.
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        // Waits half a second before the background music and round 1 begin.
        yield return new WaitForSeconds(0.5f);
        mSound.PlayBgAsync("bgmusic_loop3", "bgmusic_loop3");

        setGameData(1,true);
    }

    NumberofGoodsSpine role { get; set; }
    //门开启过程
    IEnumerator TOpenDoor()
    {
        //清除角色
        for (int i = 0; i < roleGo.transform.childCount; i++)
        {
                GameObject.Destroy(roleGo.transform.GetChild(i).gameObject);
        }
        // The previous round moved roleGo to this transform. It is reparented under doorGo so the
        // door leaves raised next can cover it again.
        roleGo.transform.parent = doorGo.transform;
        //提升图层
        doorright.transform.SetAsLastSibling();
        doorleft.transform.SetAsLastSibling();

        //关门
        Vector3 doorPos = new Vector3(542, 108, 0);
        Vector3 startRPos = doorPos + new Vector3(68, -3, 0);
        Vector3 startLPos = doorPos + new Vector3(-68, 5, 0);
        Vector3 endRPos = doorPos + new Vector3(190, 17, 0);
        Vector3 endLPos = doorPos + new Vector3(-196, 25, 0);
        mSound.PlayShort("numberofgoods_sound", "02玻璃门关闭声");
        // A 0.02 step gives about 50 lerp steps, each waiting at least 0.01 s. The loop ends just
        // short of 1, so the exact end position is set after it.
        for (float progress = 0; progress < 1; progress += 0.02f)
        {
            doorright.transform.localPosition = Vector3.Lerp(endRPos, startRPos, progress);
            doorleft.transform.localPosition = Vector3.Lerp(endLPos, startLPos, progress);
            yield return new WaitForSeconds(0.01f);
        }
        doorright.transform.localPosition = startRPos;
        doorleft.transform.localPosition = startLPos;
        //动物出现
        role = ResManager.GetPrefab("numberofgoods_prefab", mGuanka.animalName).GetComponent<NumberofGoodsSpine>();

        Image shadow = UguiMaker.newImage("shadow", roleGo.transform, "numberofgoods_sprite", "shadow_spine", true);
        shadow.transform.localPosition = new Vector3(0, 32, 0);
        // Spawned at x 9999 in roleGo's space and moved to zero after 0.2 s, so it stays out of
        // view until the Idle animation has started.
        GameObject spinego = UguiMaker.InitGameObj(role.gameObject, roleGo.transform, "role", new Vector3(9999, 0, 0), Vector3.one);
        roleGo.transform.localScale = Vector3.one * 0.3f;
        roleGo.transform.localPosition = new Vector3(520, -30, 0);
        role.setpack(mGuanka.animalName);
        role.PlaySpine("Idle", true);
        yield return new WaitForSeconds(0.2f);
        role.transform.localPosition = Vector3.zero;

        //打开
        yield return new WaitForSeconds(0.5f);
        mSound.PlayShort("numberofgoods_sound", "01玻璃门开启声");
        // Step for the last walk leg: 0.01 gives about 100 steps, three times longer than the
        // first leg's 0.03.
        float speed = 0.01f;
        for (float progress = 0; progress < 1; progress += 0.02f)
        {
            doorright.transform.localPosition = Vector3.Lerp(startRPos, endRPos, progress);
            doorleft.transform.localPosition = Vector3.Lerp(startLPos, endLPos, progress);
            yield return new WaitForSeconds(0.01f);
        }

        //再次走
        mSound.PlayShort("numberofgoods_sound", "走路");
        doorright.transform.localPosition = endRPos;
        doorleft.transform.localPosition = endLPos;
        role.PlaySpine("Walk", true);
        Vector3 pos1 = roleGo.transform.localPosition;
        Vector3 pos2 = new Vector3(520, -30, 0);

        // The animal leaves the door group and becomes a direct child of this transform. The desk
        // is then raised above it so the counter covers the animal's lower part as it walks to the
        // front.
        roleGo.transform.parent = this.transform;
        //提高图层
        desk.transform.SetAsLastSibling();

        // First leg: from (520,-30) at scale 0.3 to (406,-114) at scale 0.5. The second leg then
        // ends at (-46,-341) at full scale.
        pos2 = new Vector3(406, -114, 0);
        Vector3 scale1 = Vector3.one * 0.3f;
        Vector3 scale2 = Vector3.one * 0.5f;
        for (float progress = 0; progress < 1; progress += 0.03f)
        {
            roleGo.transform.localPosition = Vector3.Lerp(pos1, pos2, progress);
            roleGo.transform.localScale = Vector3.Lerp(scale1, scale2, progress);
            yield return new WaitForSeconds(0.01f);
        }
        roleGo.transform.localPosition = pos2;
        roleGo.transform.localScale = scale2;
        pos1 = pos2;

        pos2 = new Vector3(-46, -341, 0);
        scale1 = scale2;
        scale2 = Vector3.one;
        mSound.PlayShort("numberofgoods_sound", "走路");
        for (float progress = 0; progress < 1; progress += speed)
        {
            roleGo.transform.localPosition = Vector3.Lerp(pos1, pos2, progress);
            roleGo.transform.localScale = Vector3.Lerp(scale1, scale2, progress);
            yield return new WaitForSeconds(0.01f);
        }
        roleGo.transform.localPosition = pos2;
        roleGo.transform.localScale = scale2;
        role.PlaySpine("Idle", true);

        // The food stage is built only after the animal has reached the counter.
        setTips();
    }

    #region 生成游戏对象

    GameObject tipsGo { get; set; }
    GameObject packGo { get; set; }
    GameObject foodsSpace { get; set; }
    GameObject foodContain { get; set; }

    /// <summary>
    /// Builds the request bubble, the bag and the row of six food pieces. The first three groups
    /// are created only when null. TSceneMoveUp destroys and nulls them, so each round rebuilds
    /// them with the new foodId and foodNum.
    /// </summary>
    void setTips()
    {
        //提示区
        if (null == tipsGo)
        {
            tipsGo = UguiMaker.newGameObject("tipsGo", transform);
            Image tipsbg = UguiMaker.newImage("tipsbg", tipsGo.transform, "numberofgoods_sprite", "tipsbg", true);
            Image food = UguiMaker.newImage("food", tipsGo.transform, "numberofgoods_sprite", "food_" + mGuanka.foodId, true);
            food.transform.localScale = Vector3.one * 0.5f;
            food.transform.localPosition = new Vector3(89, 0, 0);
            Image num = UguiMaker.newImage("num", tipsGo.transform, "numberofgoods_sprite", "num_" + mGuanka.foodNum, true);
            num.transform.localPosition = new Vector3(-29, 0, 0);

            tipsGo.transform.localPosition = new Vector3(323, 206, 0);
        }

        // Stays null unless this call created packGo. The round 1 guide below reads it, which
        // works because packGo is always null when a round starts.
        Image packbg = null;
        //packbg
        if (null == packGo)
        {
            packGo = UguiMaker.newGameObject("packGo", transform);
            // Drop target for food. Update treats a release over a collider named "packGo" as a
            // drop into the bag.
            BoxCollider2D box = packGo.AddComponent<BoxCollider2D>();
            box.size = new Vector2(260, 200);
            box.offset = new Vector2(-440, -155);
            packbg = UguiMaker.newImage("packbg", packGo.transform, "numberofgoods_sprite", "packbg", true);
            packbg.transform.localPosition = new Vector3(-441, -135, 0);//打底   
            // Created between the bag base and its front, so pieces in the bag draw over the base
            // and under the front.
            foodsSpace = UguiMaker.newGameObject("foodsSpace", packGo.transform);
            //袋子
            Image packtop = UguiMaker.newImage("packtop", packGo.transform, "numberofgoods_sprite", "packtop", true);
            packtop.transform.localPosition = new Vector3(-440, -205, 0);
        }

        //食物区
        if (null == foodContain)
        {
            foodContain = UguiMaker.newGameObject("foodContain", transform);

        }

        // Six pieces are always offered, whatever foodNum is, at x -218, -108, 2, 112, 222 and
        // 332. Update recognises them by the "food" text before the first underscore of food_0 to
        // food_5.
        Vector3 start = new Vector3(-218, -235, 0);

        // food_5 becomes the start point of the round 1 drag guide.
        NumberOfFood lastTouchScript = null;
        for (int i = 0; i < 6; i++)
        {
            string foodname = "food_" + i;
            Image food1 = UguiMaker.newImage(foodname, foodContain.transform, "numberofgoods_sprite","food_"+ mGuanka.foodId, true);
            NumberOfFood script = food1.gameObject.AddComponent<NumberOfFood>();
            food1.transform.localScale = Vector3.one * 0.5f;
            Vector3 pos = start + new Vector3(i * 110, 0, 0);
            food1.transform.localPosition = pos;
            BoxCollider2D box = food1.gameObject.AddComponent<BoxCollider2D>();
            box.size = new Vector2(200, 200);
            foods.Add(food1.gameObject);
            markDefPos.Add(foodname, pos);
            if (i == 5)
                lastTouchScript = script;
        }
        mSound.PlayShort("素材出现通用音效");
        // Three request clips in a row: one from numberofgoods_sound, the animal's clip from
        // aa_animal_name chosen by getAnimalsoundName, then another from numberofgoods_sound, each
        // with the ApkInfo.GetTipsLastName suffix.
        mSound.PlayTipList(new List<string>() { "numberofgoods_sound", "aa_animal_name", "numberofgoods_sound" },
            new List<string>() { "game-tips2-1-2-4" + ApkInfo.GetTipsLastName(), getAnimalsoundName(mGuanka.animalName) + ApkInfo.GetTipsLastName(), "game-tips2-1-2-5" + ApkInfo.GetTipsLastName() }, new List<float>() { 1, 1, 1 }, true);

        // Only round 1 shows the drag guide, from the last food piece to the bag.
        if(mGuanka.guanka==1)
        {
            this.GuideDrag(lastTouchScript.transform.position, packbg.transform.position);
        }
    }
    //得到动物的声音名称
    string getAnimalsoundName(string prefab)
    {
        string name = string.Empty;
        switch (prefab)
        {
            case "biddy":
                name = "公鸡";
                break;
            case "cow":
                name = "牛";
                break;
            case "horse":
                name = "马";
                break;
            case "rabbit":
                name = "兔子";
                break;
            case "sheep":
                name = "羊";
                break;
        }
        return name;
    }

    #endregion

    #region 食物

    /// <summary>
    /// Counts drops and is reset by setGameData. The submit check counts foodsSpace children
    /// instead.
    /// </summary>
    int packFoodNum { get; set; }

    /// <summary>
    /// Moves a released food piece into the bag: it blocks input, reparents the piece, claims a
    /// slot, animates it there in about 10 steps, restacks the bag, records the slot on the piece,
    /// releases the drag and shows the submit button.
    /// </summary>
    IEnumerator TSetFoodToPack(GameObject food)
    {
        inPass = true;
        Vector3 pos1 = food.transform.localPosition;
        food.transform.parent = foodsSpace.transform;
        // The first value is discarded. Every drop animates from the same point, (-424,-139) in
        // foodsSpace space, just above the bag, rather than from where the pointer let go.
        pos1 = new Vector3(-440, -189, 0) + new Vector3(16, 50, 0);

        food.transform.localScale = Vector3.one * 0.5f;

        //播放声音
        mSound.PlayShort("numberofgoods_sound", "04水果落到框里声-01");

        Vector3 pos2 = mGuanka.getPackPos();
        for (float progress = 0; progress < 1; progress += 0.1f)
        {
            food.transform.localPosition = Vector3.Lerp(pos1, pos2, progress);
            yield return new WaitForSeconds(0.01f);
        }
        food.transform.localPosition = pos2;

        packFoodNum++;

        // For each slot in key order, the child sitting exactly on it is moved to last. The
        // children end up stacked in slot enumeration order, later slots drawn over earlier ones.
        foreach (var key in mGuanka.packPosdic.Keys)
        {
            for (int i = 0; i < foodsSpace.transform.childCount; i++)
            {
                Transform child = foodsSpace.transform.GetChild(i);
                if (child.localPosition == key)
                {
                    child.SetAsLastSibling();
                }
            }
        }

        NumberOfFood foodctr = food.GetComponent<NumberOfFood>();
        // The slot is stored on the piece so TBackToDefPos can free it if the piece is later
        // dragged out and dropped elsewhere.
        foodctr.setPackPos(pos2);
        chooseGo = null;
        inPass = false;

        showSubmit();
    }

    #endregion

    #region 提交按钮
    Image submit { get; set; }

    //显示提交按钮
    void showSubmit()
    {
        if (null == submit)
        {
            submit = UguiMaker.newImage("submit", transform, "numberofgoods_sprite", "btn_ok_up", true);
            BoxCollider2D box = submit.gameObject.AddComponent<BoxCollider2D>();
            box.size = new Vector2(100, 100);
            submit.transform.localPosition = new Vector3(548, -281, 0);
        }
        else if (!submit.enabled)
        {
            submit.sprite = ResManager.GetSprite("numberofgoods_sprite", "btn_ok_up");
            submit.transform.SetAsLastSibling();
            submit.enabled = true;
            submit.GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    /// <summary>
    /// Success feedback. TSceneMoveUp plays it with the animal's Succeed animation, and TMoveDown
    /// plays only the sound, since the animal prefab is then being swapped.
    /// </summary>
    void playSucc(bool isPlayAnimal = true)
    {
        if (isPlayAnimal)
        {
            role.PlaySpine("Succeed", true);
        }
        // Picks one clip from a numbered family of success clips at random.
        int random = Common.GetRandValue(6, 8);
        //音效
        mSound.PlayShort("numberofgoods_sound", "game-tips2-1-2-" + random + ApkInfo.GetTipsLastName());
    }

    //关闭提交按钮
    void closeSubmit()
    {
        // Disables both the image and its collider so raycasts stop finding it. The object is
        // kept, and showSubmit reuses it.
        if (null != submit)
        {
            submit.enabled = false;
            submit.GetComponent<BoxCollider2D>().enabled = false;
        }
    }
    #endregion

    /// <summary>
    /// The piece under the pointer. It is set on press and cleared when TSetFoodToPack or
    /// TBackToDefPos finishes. A successful money drop leaves it set until the next press.
    /// </summary>
    GameObject chooseGo { get; set; }
    bool isdown { get; set; }
    // Update is called once per frame
    void Update()
    {
        if (inPass)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            //射线
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // A zero-direction RaycastAll returns every 2D collider overlapping the pointer's
            // world point, so stacked colliders are all examined in one pass.
            RaycastHit2D[] hitinfo = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

            //如果射线碰撞到物体
            if (hitinfo != null)
            {
                // Each new press starts with nothing chosen, so a press that hits no piece leaves
                // chooseGo null.
                chooseGo = null;

                for (int i = 0; i < hitinfo.Length; i++)
                {
                    GameObject hitcollider = hitinfo[i].collider.gameObject;
                    if (null != hitcollider)
                    {
                        if (hitcollider.name.Split('_')[0] == "food")
                        {
                            // Grabbing any food piece stops the round 1 drag guide.
                            closeHandDrag();
                            hitcollider.transform.SetAsLastSibling();
                            chooseGo = hitcollider;
                            //判断是不是已经在袋子里
                            if (hitcollider.transform.parent.gameObject.name == "foodsSpace")
                            {
                                hitcollider.transform.parent = foodContain.transform;
                                mGuanka.openPackPos(hitcollider.transform.localPosition);
                            }
                            //去掉提示声音
                            mSound.StopTip();
                            // Both positions are in this transform's local space, and the hold
                            // phase adds this offset back every frame.
                            temp_select_offset = hitcollider.GetComponent<RectTransform>().anchoredPosition3D - Common.getMouseLocalPos(transform);
                            //播放声音
                            mSound.PlayShort("numberofgoods_sound", "03水果拖动声");
                            break;
                        }
                        else
                        {
                            Image image = hitcollider.GetComponent<Image>();
                            if (null != image)
                            {
                                // A press only swaps the sprite and sets isdown. The result is
                                // decided on release.
                                if (image.name == "submit")
                                {
                                    // isdown marks a press on submit or on a money piece. When it
                                    // is still set on release with no piece held, the bag is checked.
                                    if (!isdown)
                                    {
                                        mSound.PlayShort("button_down");
                                        isdown = true;
                                        submit.sprite = ResManager.GetSprite("numberofgoods_sprite", "btn_ok_down");
                                        break;
                                    }
                                }
                                else if (image.name.Split('_')[0] == "money")
                                {
                                    if (!isdown)
                                    {
                                        // A money grab stops the money-stage hand guide created in
                                        // TSceneMoveUp.
                                        StopDrapTip();
                                        image.transform.SetAsLastSibling();
                                        chooseGo = image.gameObject;
                                        isdown = true;
                                        //播放声音
                                        mSound.PlayShort("numberofgoods_sound", "07钱币拖动声01");
                                        temp_select_offset = image.GetComponent<RectTransform>().anchoredPosition3D - Common.getMouseLocalPos(transform);
                                        break;
                                    }


                                }
                            }
                        }
                    }
                }
            }
        }
        // While the button is held, the chosen piece follows the pointer plus the grab offset.
        if (Input.GetMouseButton(0))
        {
            if (null != chooseGo)
            {
                chooseGo.GetComponent<RectTransform>().anchoredPosition3D = Common.getMouseLocalPos(transform) + temp_select_offset;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            //射线
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit2D[] hitinfo = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

            GameObject endGo = null;
            //如果射线碰撞到物体
            if (hitinfo != null)
            {
                bool mlast = false;
                for (int i = 0; i < hitinfo.Length; i++)
                {
                    GameObject hitcollider = hitinfo[i].collider.gameObject;
                    if (null != hitcollider)
                    {
                        // The bag collider counts as a drop target for food. Money never meets it,
                        // because packGo is destroyed before the money stage.
                        if (hitcollider.name == "packGo")
                        {
                            mlast = true;
                            break;
                        }
                        else
                        {
                            // A money piece matches only the slot with the same number after the
                            // underscore. Example: money_3 released over moneygo_3 sets endGo,
                            // while money_3 over moneygo_2 does not.
                            if (null != chooseGo && hitcollider.name.Split('_')[0] == "moneygo" && chooseGo.name.Split('_')[1] == hitcollider.name.Split('_')[1])
                            {
                                endGo = hitcollider;
                                mlast = true;
                                break;
                            }
                        }

                    }
                }

                if (mlast)
                {
                    // A food piece released over the bag goes to a slot. A release over the bag
                    // with nothing held does nothing.
                    if (null != chooseGo && chooseGo.name.Split('_')[0] == "food")
                    {
                        StartCoroutine(TSetFoodToPack(chooseGo));

                    }
                    else if (null != chooseGo && null != endGo)
                    {
                        // Every correct money placement is recorded, and isdown is cleared so the
                        // check below does not read this release as a submit press.
                        GlobalParam.AddQuesCorrect();
                        isdown = false;
                        StartCoroutine(TSetMoneyToPack(chooseGo, endGo.transform));

                    }

                }
                else
                {
                    // A miss sends the piece back to its markDefPos home. A money piece over the
                    // wrong slot lands here too.
                    if (null != chooseGo)
                    {
                        StartCoroutine(TBackToDefPos(chooseGo));
                    }
                }
            }
            else
            {
                if (null != chooseGo)
                {

                    StartCoroutine(TBackToDefPos(chooseGo));
                }
            }

            // isdown with nothing held means the press began on submit, since a money grab also
            // sets chooseGo.
            if (isdown && null == chooseGo)
            {
                // Correct only when the bag holds exactly foodNum pieces. Example: foodNum 3 with
                // three pieces succeeds; with four, the second clip test below is true and the -3
                // clip plays; with two, the -2 clip plays.
                if (null != foodsSpace && foodsSpace.transform.childCount == mGuanka.foodNum)
                {
                    GlobalParam.AddQuesCorrect();
                    // The star effect is created once and parented to the submit button, then
                    // replayed on later rounds.
                    if (null == mOKBtn_Effect)
                    {
                        mOKBtn_Effect = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
                        UguiMaker.InitGameObj(mOKBtn_Effect.gameObject, submit.transform, "okbtn_effect");
                    }

                    //音效
                    mSound.PlayShort("numberofgoods_sound", "奖章解冻的特效声");

                    // Input stays blocked through the scroll to the money stage. TSceneMoveUp
                    // clears it at its end.
                    inPass = true;
                    mOKBtn_Effect.Play();
                    StartCoroutine(TSceneMoveUp());
                  

                   
                }
                else
                {
                    GlobalParam.AddQuesError();
                    mSound.PlayShort("button_up");
                    submit.sprite = ResManager.GetSprite("numberofgoods_sprite", "btn_ok_up");
                    // A wrong count restores the up sprite and shows the animal's Defeated
                    // animation before the count-specific tip.
                    role.PlaySpine("Defeated", true);
                    if (null != foodsSpace)
                    {
                        if (foodsSpace.transform.childCount > mGuanka.foodNum)
                        {
                            mSound.PlayTip("numberofgoods_sound", "game-tips2-1-2-3" + ApkInfo.GetTipsLastName());
                        }
                        else
                        {
                            mSound.PlayTip("numberofgoods_sound", "game-tips2-1-2-2" + ApkInfo.GetTipsLastName());
                        }
                    }
                }
            }
            // Cleared on every release, so each submit check needs a new press.
            isdown = false;
        }

    }

    #region 游戏逻辑

    #region 场景切换

    GameObject moneyBoxGo { get; set; }
    GameObject moneySpace { get; set; }
    List<GameObject> moneyList { get; set; }
    GameObject moneyContain { get; set; }
    Image moneyboxl { get; set; }
    /// <summary>
    /// Money stage: plays the success feedback, waits 4 s, builds the money drawer if needed,
    /// removes the food stage, scrolls the whole scene up 400, adds five numbered slots, slides the
    /// drawer in, grows five money pieces at random positions, then gives the tip and guide and
    /// re-enables input.
    /// </summary>
    IEnumerator TSceneMoveUp()
    {
        playSucc();
        yield return new WaitForSeconds(4);
        if (null == moneyBoxGo)
        {
            // Built once per round, because TMoveDown destroys it. moneyContain holds the drawer
            // front, the slot group and moneyboxl, which is created after moneySpace so it draws
            // over the slots.
            moneyBoxGo = UguiMaker.newGameObject("moneyBoxGo", transform);
            Image moneyfloor = UguiMaker.newImage("moneyfloor", moneyBoxGo.transform, "numberofgoods_sprite", "moneyfloor", true);
            moneyfloor.transform.localPosition = new Vector3(0, -760, 0);
            Image moneybg = UguiMaker.newImage("moneybg", moneyBoxGo.transform, "numberofgoods_sprite", "moneybg", true);
            moneybg.transform.localPosition = new Vector3(0, -651, 0);
            moneyContain = UguiMaker.newGameObject("moneyContain", moneyBoxGo.transform);
            Image moneyboxf = UguiMaker.newImage("moneyboxf", moneyContain.transform, "numberofgoods_sprite", "moneyboxf", true);
            moneyboxf.transform.localPosition = new Vector3(0, -730, 0);
            moneySpace = UguiMaker.newGameObject("moneySpace", moneyContain.transform);
            moneyboxl = UguiMaker.newImage("moneyboxl", moneyContain.transform, "numberofgoods_sprite", "moneyboxl", true);
            moneyboxl.transform.localPosition = new Vector3(0, -798, 0);
        }
        desk.transform.SetAsLastSibling();
        moneyContain.transform.localPosition = new Vector3(0, 189, 0);
        //清除提示关闭提交按钮
        closeSubmit();
        // Destroying the groups also removes foodsSpace and every food piece. Nulling the fields
        // lets setTips rebuild them next round.
        Destroy(tipsGo);
        tipsGo = null;
        Destroy(packGo);
        packGo = null;
        Destroy(foodContain);
        foodContain = null;
        Vector3 pos1 = Vector3.zero;
        // The root transform itself moves, so the background, animal and counter all slide up and
        // the drawer built below y -600 comes into view.
        Vector3 pos2 = pos1 + new Vector3(0, 400, 0);
        mSound.PlayShort("numberofgoods_sound", "houth_move");
        for (float progress = 0; progress < 1; progress += 0.02f)
        {
            transform.localPosition = Vector3.Lerp(pos1, pos2, progress);
            yield return new WaitForSeconds(0.01f);
        }
        transform.localPosition = pos2;


        //第二段
        List<Vector3> posList = new List<Vector3>() { 
            new Vector3(-207, -432+ -60, 0),new Vector3(172, -432-60, 0),
            new Vector3(-351, -600-60, 0),new Vector3(-14, -600-60, 0),new Vector3(372, -600-60, 0)
        };

        GameObject handEndGo = null;
        //硬币
        //第一坨
        for (int i = 1; i < 6; i++)
        {
            GameObject go = UguiMaker.newGameObject("moneygo_"+i, moneySpace.transform);

            Image moneyImage = UguiMaker.newImage("money", go.transform, "numberofgoods_sprite", "money_" + i, true);

            //加子
            if (i != 3)
            {
                Image jiaziImage = UguiMaker.newImage("jiazi", go.transform, "numberofgoods_sprite", "jia_" + 2, true);
                jiaziImage.transform.localPosition = new Vector3(0, 50, 0);
            }

            go.transform.localPosition = posList[i - 1] + new Vector3(0, -55, 0);
            BoxCollider2D box = go.gameObject.AddComponent<BoxCollider2D>();
            // Slot and piece colliders share getBoxSize, so slot 3 and money_3 are 100 by 100 and
            // the others 206 by 113.
            box.size = getBoxSize(i);
            if(i==1)
            {
                // Slot 1 becomes the end point of the money drag guide.
                handEndGo = go;
            }
        }

        mSound.PlayShort("numberofgoods_sound", "window_close");

        // The drawer slides from y 229 to 0 in about 5 steps. moneyboxl is then set lower, to y
        // -890.
        pos1 = new Vector3(0, 229, 0);
        pos2 = Vector3.zero;
        for (float progress = 0; progress < 1; progress += 0.2f)
        {
            moneyContain.transform.localPosition = Vector3.Lerp(pos1, pos2, progress);
            yield return new WaitForSeconds(0.01f);
        }
        moneyContain.transform.localPosition = pos2;
        moneyboxl.transform.localPosition = new Vector3(0, -890, 0);

        yield return new WaitForSeconds(1);

        Vector3 startscale = Vector3.zero;
        Vector3 endscale = Vector3.one;
        // One of five fixed layouts. Entry i - 1 is money_i's position.
        List<Vector3> listmoneyPos = getRandomPos();
        
        //柜台底部
        markDefPos.Clear();
        // The list is reused across rounds. TSetMoneyToPack scans it to see whether every piece
        // has been placed.
        if (null == moneyList)
        {
            moneyList = new List<GameObject>();
        }
        else
        {
            moneyList.Clear();
        }
        GameObject handstartGo = null;
        //第二段
        for (int i = 1; i < 6; i++)
        {
            string moneyname = "money_" + i;
            Image money = UguiMaker.newImage(moneyname, transform, "numberofgoods_sprite", moneyname, true);

            Vector3 pos = listmoneyPos[i-1];

            money.transform.localPosition = pos;
            mSound.PlayShort("素材出现通用音效");
            // Each piece grows from zero scale in about 10 steps before the next appears. inPass
            // is still true, so none can be grabbed until all five are shown.
            for (float progress = 0; progress < 1; progress += 0.1f)
            {
                money.transform.localScale = Vector3.Lerp(startscale, endscale, progress);
                yield return new WaitForSeconds(0.01f);
            }

            BoxCollider2D moneyBox = money.gameObject.AddComponent<BoxCollider2D>();

            //添加碰撞信息
            moneyBox.size = getBoxSize(i);

            money.transform.localScale = endscale;

            //加入到map中记录    
            markDefPos.Add(moneyname, pos);
            moneyList.Add(money.gameObject);

            //弄点错误角度
            money.transform.localEulerAngles = new Vector3(0, 0, Common.GetRandValue(-30, 30));

            if(i==1)
            {
                handstartGo = money.gameObject;
            }
        }

        mSound.PlayTip("numberofgoods_sound", "game-tips2-1-2-1" + ApkInfo.GetTipsLastName(), 1f, true);

        // The guide runs from money_1 to slot 1, both in world positions.
        ShowDrapTip(handstartGo.transform.position, handEndGo.transform.position);
        inPass = false;
    }
    #endregion

    IEnumerator TMoveDown()
    {
        mSound.PlayShort("numberofgoods_sound", "window_close");


        Vector3 pos1 = Vector3.zero;
        Vector3 pos2 = new Vector3(0, 229, 0);
        for (float progress = 0; progress < 1; progress += 0.2f)
        {
            moneyContain.transform.localPosition = Vector3.Lerp(pos1, pos2, progress);
            yield return new WaitForSeconds(0.01f);
        }
        moneyContain.transform.localPosition = pos2;
        // moneyboxl goes back to y -758 while the drawer is closed.
        moneyboxl.transform.localPosition = new Vector3(0, -758, 0);


        yield return new WaitForSeconds(1);

        pos1 = new Vector3(0, 400, 0);
        pos2 = Vector3.zero;

        mSound.PlayShort("numberofgoods_sound", "houth_move");
        for (float progress = 0; progress < 1; progress += 0.02f)
        {
            transform.localPosition = Vector3.Lerp(pos1, pos2, progress);
            yield return new WaitForSeconds(0.01f);
        }
        transform.localPosition = pos2;

        // This also destroys the slots and every placed money piece, since TSetMoneyToPack
        // reparented each piece under its slot.
        Destroy(moneyBoxGo);
        moneyBoxGo = null;

        //结果动画
        playSucc(false);
        yield return new WaitForSeconds(1);

        // The "_bei" variant of the same animal replaces the current one at the same place under
        // roleGo. TOpenDoor's child cleanup removes both at the start of the next round.
        NumberofGoodsSpine backSpine = ResManager.GetPrefab("numberofgoods_prefab", mGuanka.animalName + "_bei").GetComponent<NumberofGoodsSpine>();
        backSpine.transform.parent = role.transform.parent;
        backSpine.transform.localPosition = role.transform.localPosition;
        backSpine.transform.localScale = Vector3.one;
        backSpine.PlaySpine("animation", true);

        mSound.PlayShort("numberofgoods_sound", "走路");

        role.gameObject.active = false;

        // Exit legs: to (406,-114) from scale 1 to 0.5, then to (520,-30) at scale 0.3, then
        // sideways to (740,-10).
        pos1 = roleGo.transform.localPosition;
        pos2 = new Vector3(406, -114, 0);
        Vector3 scale1 = Vector3.one;
        Vector3 scale2 = Vector3.one * 0.5f;
        for (float progress = 0; progress < 1; progress += 0.02f)
        {
            roleGo.transform.localPosition = Vector3.Lerp(pos1, pos2, progress);
            roleGo.transform.localScale = Vector3.Lerp(scale1, scale2, progress);
            yield return new WaitForSeconds(0.01f);
        }
        roleGo.transform.localPosition = pos2;
        roleGo.transform.localScale = scale2;
        pos1 = pos2;

        pos2 = new Vector3(520, -30, 0);
        scale1 = Vector3.one * 0.5f;
        scale2 = Vector3.one * 0.3f;
        mSound.PlayShort("numberofgoods_sound", "走路");
        //播放脚步声音
        for (float progress = 0; progress < 1; progress += 0.03f)
        {
            roleGo.transform.localPosition = Vector3.Lerp(pos1, pos2, progress);
            roleGo.transform.localScale = Vector3.Lerp(scale1, scale2, progress);
            yield return new WaitForSeconds(0.01f);
        }
        roleGo.transform.localPosition = pos2;
        roleGo.transform.localScale = scale2;
        pos1 = pos2;

        pos2 = new Vector3(740, -10, 0);

        mSound.PlayShort("numberofgoods_sound", "走路");

        //盖住两侧的门框
        if (null == transform.Find("bgMask"))
        {
            RawImage rawbg = UguiMaker.newRawImage("bgMask", transform, "numberofgoods_texture", "bg_mask", true);
            var temprect = transform.Find("bg").GetComponent<RectTransform>();
            rawbg.rectTransform.pivot = new Vector2(1, 1);
            rawbg.rectTransform.anchoredPosition = new Vector2(temprect.sizeDelta.x * 0.5f, Common.gHeight * 0.5f);
        }

        // The mask is placed just above roleGo so the animal passes behind it on the last leg.
        transform.Find("bgMask").SetSiblingIndex(roleGo.transform.GetSiblingIndex() + 1);

        for (float progress = 0; progress < 1; progress += 0.03f)
        {
            roleGo.transform.localPosition = Vector3.Lerp(pos1, pos2, progress);
            yield return new WaitForSeconds(0.01f);
        }
        roleGo.transform.localPosition = pos2;


        yield return new WaitForSeconds(1);

        //游戏结束
        NextGame();
    }

    #region 拖拽手指移动方法

    /// <summary>
    /// Creates the money-stage hand guide on first use and starts a drag hint between two world
    /// positions.
    /// </summary>
    public void ShowDrapTip(Vector3 _form, Vector3 _to)
    {
        if (null == mDrapBallTip)
        {
            mDrapBallTip = GuideHandCtl.Create(transform);
        }
        mDrapBallTip.GuideTipDrag(_form, _to, -1, 4, "hand1");
        mDrapBallTip.SetDragDate(new Vector3(5f, -30, 0), 1);
    }

    public void StopDrapTip()
    {
        // Called on every money grab. It relies on TSceneMoveUp having called ShowDrapTip first.
        mDrapBallTip.StopDrag();
    }

    #endregion

    //钱币放到钱箱里
    IEnumerator TSetMoneyToPack(GameObject go, Transform parent)
    {
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = new Vector3(0, 0, 0);
        Transform jiagoTran = parent.Find("jiazi");
        Image jia = null;
        string mSoundEffectName = "05纸币入抽屉时候夹子夹住声-02";
        if (null != jiagoTran)
        {
            jia = parent.Find("jiazi").gameObject.GetComponent<Image>();
            jia.sprite = ResManager.GetSprite("numberofgoods_sprite", "jia_" + 1);
            if (null != jia)
            {
                jia.transform.SetAsLastSibling();
            }
        }
        else
        {
            mSoundEffectName = "06硬币落入抽屉声-01";
        }
        //取消碰撞
        BoxCollider2D box = go.GetComponent<BoxCollider2D>();
        // The disabled collider stops the piece from being grabbed again and marks it placed for
        // the check below.
        box.enabled = false;

        //播放声音

        mSound.PlayShort("numberofgoods_sound", mSoundEffectName);

        Vector3 pos1 = Vector3.zero;
        Vector3 pos2 = new Vector3(-15, 0, 0);
        for (float progress = 0; progress < 1; progress += 0.1f)
        {
            go.transform.localPosition = Vector3.Lerp(pos1, pos2, progress);
            yield return new WaitForSeconds(0.01f);
        }
        go.transform.localPosition = pos2;

        if (null != jia)
        {
            jia.sprite = ResManager.GetSprite("numberofgoods_sprite", "jia_" + 2);
        }

        // Only when all five pieces in moneyList have disabled colliders does the round end, 2 s
        // later, through TMoveDown.
        bool boo = true;
        for (int i = 0; i < moneyList.Count; i++)
        {
            BoxCollider2D boxt = moneyList[i].GetComponent<BoxCollider2D>();
            if (boxt.enabled)
            {
                boo = false;
                break;
            }
        }

        if (boo)
        {
            yield return new WaitForSeconds(2);

            StartCoroutine(TMoveDown());
        }
    }

    Vector2 getBoxSize(int id)
    {
        Vector2 size = Vector2.zero;
        switch (id)
        {
            case 1:
                size = new Vector2(206, 113);
                break;
            case 2:
                size = new Vector2(206, 113);
                break;
            case 3:
                size = new Vector2(100, 100);
                break;
            case 4:
                size = new Vector2(206, 113);
                break;
            case 5:
                size = new Vector2(206, 113);
                break;
        }
        return size;
    }
    List<Vector3> getRandomPos()
    {
        List<Vector3> desPos = null;

        switch (Common.GetRandValue(1, 5))
        {
            case 1:
                desPos = new List<Vector3>() { 
                    new Vector3(-33, -251, 0), 
                    new Vector3(-438, -251, 0),new Vector3(-235, -251, 0),
                    new Vector3(473, -251, 0),new Vector3(238, -251, 0) };
                break;
            case 2:
                desPos = new List<Vector3>() { 
                new Vector3(460, -251, 0), 
                new Vector3(-56, -251, 0),new Vector3(-255, -251, 0),
                new Vector3(-454, -251, 0), new Vector3(218, -251, 0) };
                break;
            case 3:
                desPos = new List<Vector3>() { 
                    new Vector3(-466, -251, 0), 
                    new Vector3(-191, -251, 0),new Vector3(20, -251, 0),
                    new Vector3(230, -251, 0),new Vector3(473, -251, 0) };
                break;
            case 4:
                desPos = new List<Vector3>() { 
                    new Vector3(460, -251, 0), 
                    new Vector3(-56, -251, 0),
                    new Vector3(-255, -251, 0),new Vector3(-454, -251, 0),
                    new Vector3(218, -251, 0) };
                break;
            case 5:
                desPos = new List<Vector3>() { 
                    new Vector3(-312, -251, 0), 
                    new Vector3(183, -251, 0),new Vector3(-510, -251, 0),
                    new Vector3(437, -251, 0), 
                    new Vector3(-73, -251, 0) };
                break;
        }
        return desPos;
    }

    //返回原位置
    IEnumerator TBackToDefPos(GameObject go)
    {
        inPass = true;
        Vector3 pos1 = go.transform.localPosition;
        Vector3 pos2 = markDefPos[go.name];

        string mSoundEffectName = "03水果反回桌面声-01";
        if (go.name.Split('_')[0] == "money")
        {
            mSoundEffectName = "06纸币入抽屉放错反弹声-03";
            if (go.name.Split('_')[1] == "3")
                mSoundEffectName = "08硬币反回桌面-02";
        }

        //播放声音
        mSound.PlayShort("numberofgoods_sound", mSoundEffectName);

        for (float progress = 0; progress < 1; progress += 0.2f)
        {
            go.transform.localPosition = Vector3.Lerp(pos1, pos2, progress);
            yield return new WaitForSeconds(0.01f);
        }
        //关闭盘子的空间
        NumberOfFood foodctr = go.GetComponent<NumberOfFood>();
        // Vector3.zero means the piece holds no slot, which works because none of the six slots is
        // at the origin.
        if (null != foodctr && foodctr.packPos != Vector3.zero)
        {
            mGuanka.openPackPos(foodctr.packPos);
            foodctr.packPos = Vector3.zero;
        }
        go.transform.localPosition = pos2;
        chooseGo = null;
        inPass = false;
    }
    #endregion

    #region 游戏流程

    //下一个游戏
    void NextGame()
    {
        mGuanka.guanka++;
        if (mGuanka.guanka > mGuanka.guanka_last)
        {
            TopTitleCtl.instance.AddStar();
            GameOverCtl.GetInstance().Show(mGuanka.guanka_last, reGame);
        }
        else
        {
            setGameData(mGuanka.guanka,true);
        }
    }

    void reGame()
    {
        mGuanka.guanka = 1;
        setGameData(1, true);
    }

    void setGameData(int guanka, bool isNextGuanka = false)
    {
        mGuanka.Set(guanka);

        inPass = false;
        packFoodNum = 0;
        if (guanka == 1)
        {
            TopTitleCtl.instance.Reset();
        }
        else
        {
            TopTitleCtl.instance.AddStar();
        }
        StartCoroutine(TOpenDoor());
    }

    /// <summary>
    /// 点击提示
    /// </summary>
    /// <param name="_worldPos">Transform.position.世界坐标</param>
    /// <param name="_localOffset">Transform.localPosition.Base父坐标系下的偏移</param>
    public void GuideClick(Vector3 _worldPos, Vector3 _localOffset)
    {
        if (mClickGuide == null)
        {
            mClickGuide = GuideHandCtl.Create(this.transform);
        }
        
        mClickGuide.transform.SetAsLastSibling();
        mClickGuide.GuideTipClick(0.8f, 0.7f, true, true, "hand1");
        mClickGuide.SetClickTipPos(_worldPos);
        mClickGuide.SetClickTipOffsetPos(_localOffset, 1);
    }

    void GuideDrag(Vector3 _pos1,Vector3 pos2)
    {
        if (mClickGuide == null)
        {
            mClickGuide = GuideHandCtl.Create(this.transform);
        }
        mClickGuide.transform.SetAsLastSibling();
        mClickGuide.GuideTipDrag(_pos1, pos2, -1, 1f, "hand");
        mClickGuide.SetDragDate(new Vector3(0, -30, 0), 0.4f);
    }

    private void closeHand()
    {
        if (null != mClickGuide)
        {
            mClickGuide.StopClick();
        }
    }

    private void closeHandDrag()
    {
        if (null != mClickGuide)
        {
            mClickGuide.StopDrag();
        }
    }
    #endregion

}

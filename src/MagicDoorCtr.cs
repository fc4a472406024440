/*
 * Runs a pattern round in which three rule items are shown and the player fills the slots of the
 * hidden item by clicking a slot and picking a piece from a popup. The submit button then checks
 * those slots. Update handles all input through 2D raycasts under the cursor and does nothing
 * while inPass is true; round building and the success sequence raise that flag. A correct answer
 * runs TOpenDoor, waits for a gift click, then runs TChooseUp and TNextGame, which either rebuilds
 * the round with TcreateGame1 or moves to the next level through setGameData. The nested Guanka
 * object holds the state these steps share: level, question counter, shuffled piece ids,
 * hidden-item index and gift id.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MagicDoorCtr : MonoBehaviour
{
    /// <summary>
    /// Static handle, assigned only in TInit after its 0.5 s delay, so it is null until then.
    /// </summary>
    public static MagicDoorCtr mTransform { get; set; }


    private Image bg { get; set; }
    /// <summary>
    /// When true, Update ignores all mouse input; set while rounds are built and during the success
    /// animations.
    /// </summary>
    private bool inPass { get; set; }

    private SoundManager mSound { get; set; }

    /// <summary>  
    /// 粒子显现  
    /// </summary>  
    private ParticleSystem mOKBtn_Effect { get; set; }
    private ParticleSystem magic_Effect { get; set; }
    void Awake()
    {
        // Added in Awake so the sound manager exists before Start and every coroutine that plays
        // sounds.
        mSound = gameObject.AddComponent<SoundManager>();
    }
    private GameObject doorContain { get; set; }
    private GameObject giftContain { get; set; }
    void Start()
    {
        // Full-screen black backdrop, 1734 x 960, created first so the later objects draw over it.
        bg = UguiMaker.newImage("bg", transform, "public", "white", false, LoadResourcesEnum.Ab);
        bg.rectTransform.sizeDelta = new Vector2(1734, 960);
        bg.color = Color.black;

        doorContain = UguiMaker.newGameObject("doorContain", transform);
        // The gift and its light live under doorContain, so they share the door skeletons' parent.
        giftContain = UguiMaker.newGameObject("giftContain", doorContain.transform);

        var wall = UguiMaker.newRawImage("wall", transform, "magicdoor_texture", "wall", false);
        // On this first call the door skeletons do not exist yet, so closeDoor creates them and
        // plays no door sound.
        closeDoor();
        StartCoroutine(TInit());
    }
    private IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.5f);
        // Assigned just before the game starts, so outside code sees the controller only once a
        // round is being built.
        mTransform = this;
        begin();
    }

    public Guanka mGuanka = new Guanka();
    private void reGame()
    {
        // Game-over callback: setting giftID back to -1 makes the first gift of the new game
        // random again instead of alternating.
        mGuanka.giftID = -1;
        begin(false);
    }
    /// <summary>  
    /// 游戏开始，isInit：是否初始化  
    /// </summary>  
    private void begin(bool isInit = true)
    {
        mSound.PlayBgAsync("bgmusic_loop7", "bgmusic_loop7", 0.1f);

        // Always restarts at level 1, which resets the title stars in setGameData.
        setGameData(1, isInit);

    }
    /// <summary>
    /// True from a press on submit until the next mouse release, which is when the answer is
    /// judged.
    /// </summary>
    private bool isdown { get; set; }
    /// <summary>
    /// Cleared on every press, so a release only triggers TChooseUp if the gift was pressed in the
    /// same click.
    /// </summary>
    private GameObject chooseGift { get; set; }
    void Update()
    {
        if (inPass) return;
        //按下判断
        if (Input.GetMouseButtonDown(0))
        {
            Ray screenMousePos = Camera.main.ScreenPointToRay(Input.mousePosition);       //已知屏幕坐标点，求射线  
            // A zero-direction RaycastAll works as a point query and returns every 2D collider
            // under the cursor; the loop acts on the first hit of a known kind and then breaks.
            RaycastHit2D[] hit = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);  //发射射线  


            if (hit != null)
            {
                // A click on empty space only dismisses the popup.
                if (hit.Length < 1)
                {
                    closeTips();
                }

                chooseGift = null;
                for (int i = 0; i < hit.Length; i++)
                {
                    GameObject target = hit[i].collider.gameObject;//获取目标对象  

                    if (target.name.Split('_')[0] == "goods")
                    {
                        // The popup is anchored on the slot's grandparent. A slot above its
                        // parent's origin puts the popup 150 above with the pointer at 180
                        // degrees; otherwise it goes 150 below with the pointer at 0.
                        Vector3 pos = target.transform.parent.parent.localPosition;
                        float mirrAngel = 180;
                        if (target.transform.localPosition.y > 0)
                        {
                            pos += new Vector3(0, 150, 0);
                        }
                        else
                        {
                            mirrAngel = 0;
                            pos -= new Vector3(0, 150, 0);
                        }

                        // 0 marks an empty slot. Otherwise the id is the number after '_' in the
                        // placed piece's sprite name, e.g. sprite goods_4 gives 4, which showTips
                        // then leaves out of the choices.
                        int eventID = 0;
                        if (target.transform.childCount > 0)
                        {
                            eventID = int.Parse(target.transform.Find("goods").gameObject.GetComponent<Image>().sprite.name.Split('_')[1]);
                        }

                        string posType = "left";
                        // The x sign of the slot decides which side the popup pointer sits on.
                        if (target.transform.localPosition.x > 0)
                        {
                            posType = "right";
                        }

                        // Stored so the later choice click and checkRule know which slot was
                        // picked.
                        MagicRuleItem.gCurrFood = target;
                        mSound.PlayShort("同步硝化反硝化1");
                        showTips(pos, eventID, mirrAngel, posType);
                        closeHand();
                        break;
                    }

                    if (target.name.Split('_')[0] == "choose")
                    {
                        // Popup options are named choose_N; N is the piece id to place.
                        int foodEventId = int.Parse(target.name.Split('_')[1]);
                        closeTips();


                        // The old piece is removed so the slot keeps a single child named "goods",
                        // the one Find and checkRule read.
                        if (MagicRuleItem.gCurrFood.transform.childCount > 0)
                        {
                            Destroy(MagicRuleItem.gCurrFood.transform.Find("goods").gameObject);
                        }

                        mSound.PlayShort("按钮点击正确");
                        // The sprite name goods_N carries the id that checkRule later parses back
                        // out.
                        var zhu = UguiMaker.newImage("goods", MagicRuleItem.gCurrFood.transform, "magicdoor_sprite", "goods_" + foodEventId);
                        zhu.transform.localScale = (Vector3.one * 0.5f);
                        break;
                    }


                    // No break here, so the loop goes on to the Image check. The press enlarges
                    // the gift, and the release branch below starts TChooseUp.
                    if (target.name == "gift")
                    {
                        mSound.PlayShort("button_down");
                        chooseGift = target;
                        closeHand();
                        // Stopping by name first keeps two scale animations from running at once;
                        // this only works because the coroutine is also started by name.
                        StopCoroutine("TChoose");
                        StartCoroutine("TChoose", target);
                    }
                    Image touchImage = target.GetComponent<Image>();
                    if (null != touchImage)
                    {
                        closeTips();
                        //如果包含Collider2D  而且是按钮button_down  
                        if (touchImage.name == "submit" && !isdown)
                        {
                            mSound.PlayShort("button_down");
                            isdown = true;
                            submit.sprite = ResManager.GetSprite("magicdoor_sprite", "btn_ok_down");
                            break;
                        }
                    }
                }

            }
            else
                Debug.Log("hit == null");
        }

        if (Input.GetMouseButtonUp(0))
        {

            Ray screenMousePos = Camera.main.ScreenPointToRay(Input.mousePosition);       //已知屏幕坐标点，求射线  
            RaycastHit2D[] hit = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);  //发射射线  
            GameObject target = null;

            // The answer is judged on any release once the press began on submit.
            if (isdown)
            {
                if (checkRule())
                {
                    GlobalParam.AddQuesCorrect();
                    // The star effect is built once under the submit button and replayed on later
                    // correct answers.
                    if (null == mOKBtn_Effect)
                    {
                        mOKBtn_Effect = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
                        UguiMaker.InitGameObj(mOKBtn_Effect.gameObject, submit.transform, "okbtn_effect", Vector3.zero, Vector3.one);
                    }
                    mSound.PlayShort("正确按钮喷发星星");
                    // Input stays blocked until TOpenDoor has shown the gift.
                    inPass = true;

                    mOKBtn_Effect.Play();
                    magicSpine.PlaySuc();
                    mSound.PlayShort("aa_animal_effect_sound", "兔子yes");
                    string suctips = "game-tips1-3-2-2";
                    // The parity of a random value picks one of two success tips.
                    if (Common.GetRandValue(1, 20) % 2 == 0)
                    {
                        suctips = "game-tips1-3-2-3";
                    }
                    mSound.PlayTip("magicdoor_sound", suctips + ApkInfo.GetTipsLastName());
                    // The gift alternates between 1 and 2 across rounds; from -1 it draws
                    // Common.GetRandValue(1, 2). For example, -1 becomes a random 2, then 1, then
                    // 2.
                    if (mGuanka.giftID == 1)
                    {
                        mGuanka.giftID = 2;
                    }
                    else if (mGuanka.giftID == 2)
                    {
                        mGuanka.giftID = 1;
                    }
                    else
                    {
                        mGuanka.giftID = Common.GetRandValue(1, 2);
                    }

                    StartCoroutine(TOpenDoor());
                }
                else
                {
                    // On a wrong answer checkRule has already played the matching tip; here the
                    // button returns to its up sprite and the rabbit plays its error animation.
                    GlobalParam.AddQuesError();
                    mSound.PlayShort("button_up");
                    submit.sprite = ResManager.GetSprite("magicdoor_sprite", "btn_ok_up");
                    magicSpine.PlayErr();
                    mSound.PlayShort("aa_animal_effect_sound", "兔子no");
                }
                isdown = false;

            }
            if (null != chooseGift)
            {
                StopCoroutine("TChooseUp");
                StartCoroutine("TChooseUp", chooseGift);
            }

            HappySuperMarketFood.gSelect = null;
        }
    }

    /// <summary>
    /// Grows the pressed gift from 1 to 1.2 in t steps of 0.2, waiting 0.01 s each. The loop stops
    /// before t reaches 1, so the last line snaps to the exact end scale.
    /// </summary>
    private IEnumerator TChoose(GameObject go)
    {
        var startScale = Vector3.one;
        var endScale = Vector3.one * 1.2f;
        for (float t = 0; t < 1; t += 0.2f)
        {
            go.transform.localScale = Vector3.Lerp(startScale, endScale, t);
            yield return new WaitForSeconds(0.01f);
        }

        go.transform.localScale = endScale;

    }
    /// <summary>
    /// Full sequence after the gift is released. The gift shrinks to nothing, and a star effect
    /// flies in three segments while the rabbit reacts. After a tip, the rabbit walks to the door
    /// and the next question starts. inPass is set here and cleared only when TcreateGame1 finishes
    /// the next round.
    /// </summary>
    private IEnumerator TChooseUp(GameObject go)
    {
        inPass = true;
        var startScale = Vector3.one * 1.2f;
        var endScale = Vector3.zero;
        for (float t = 0; t < 1; t += 0.2f)
        {
            go.transform.localScale = Vector3.Lerp(startScale, endScale, t);
            yield return new WaitForSeconds(0.01f);
        }
        // The effect is created once at the gift's position shifted 17 to the left; later rounds
        // reuse it and reset its position and scale below.
        if (null == magic_Effect)
        {
            magic_Effect = ResManager.GetPrefab("magicdoor_prefab", "effect_star0").GetComponent<ParticleSystem>();
            UguiMaker.InitGameObj(magic_Effect.gameObject, transform, "magic_Effect", go.transform.localPosition + new Vector3(-17, 0, 0), Vector3.one * 0.1f);
        }

        mSound.PlayShort("gameover_show");
        // Moving it to the last sibling draws the effect above everything else under this
        // transform.
        magic_Effect.transform.SetAsLastSibling();
        magic_Effect.transform.localPosition = go.transform.localPosition + new Vector3(-17, 0, 0);
        magic_Effect.transform.localScale = Vector3.one * 0.1f;
        magic_Effect.Play();
        go.transform.localScale = endScale;
        var pos1 = magic_Effect.transform.localPosition;
        // First segment: t grows by 0.05 per step, about 20 steps, moving the effect to (-447,
        // -343) while it grows from 0.1 to full scale.
        var pos2 = new Vector3(-447, -343, 0);
        startScale = Vector3.one * 0.1f;
        endScale = Vector3.one;
        for (float t = 0; t < 1; t += 0.05f)
        {
            magic_Effect.transform.localScale = Vector3.Lerp(startScale, endScale, t);
            magic_Effect.transform.localPosition = Vector3.Lerp(pos1, pos2, t);
            yield return new WaitForSeconds(0.01f);
        }
        magic_Effect.transform.localScale = endScale;
        magic_Effect.transform.localPosition = pos2;
        mSound.PlayShort("gameover_show");
        //第二段
        pos1 = pos2;
        pos2 = new Vector3(-447, -244, 0);
        for (float t = 0; t < 1; t += 0.05f)
        {
            magic_Effect.transform.localPosition = Vector3.Lerp(pos1, pos2, t);
            yield return new WaitForSeconds(0.01f);
        }
        magic_Effect.transform.localPosition = pos2;
        // Second segment ends here; the rabbit shows something chosen by giftID, then a third
        // segment lifts the effect to y 610.
        magicSpine.showce(mGuanka.giftID);
        magicSpine.PlaySuc();
        //第三段
        pos1 = pos2;
        pos2 = new Vector3(-447, 610, 0);
        for (float t = 0; t < 1; t += 0.05f)
        {
            magic_Effect.transform.localPosition = Vector3.Lerp(pos1, pos2, t);
            yield return new WaitForSeconds(0.01f);
        }
        magic_Effect.transform.localPosition = pos2;
        string suctips = "game-tips1-3-2-6";
        // Each of the two tips comes with its own wait, 7 s or 4 s, chosen by the same random
        // parity.
        float delayt = 7f;
        if (Common.GetRandValue(1, 20) % 2 != 0)
        {
            delayt = 4f;
            suctips = "game-tips1-3-2-7";
        }
        mSound.PlayTip("magicdoor_sound", suctips + ApkInfo.GetTipsLastName());
        yield return new WaitForSeconds(delayt);

        //第四段
        pos1 = magicSpine.transform.localPosition;
        pos2 = new Vector3(26, -350, 0);
        magicSpine.moToEnd(new List<Vector3> { pos1, pos2 });


        yield return new WaitForSeconds(2.5f);
        magicSpine.showbei(mGuanka.giftID);

        pos1 = magicSpine.transform.localPosition;
        pos2 = new Vector3(40, -127, 0);
        startScale = Vector3.one * 0.6f;
        endScale = Vector3.one * 0.4f;
        PlayWalkSound();
        // A 0.01 t step gives about 100 steps of at least 0.01 s each. The rabbit moves to (40,
        // -127) and shrinks from 0.6 to 0.4 before the door closes and the rabbit is hidden.
        for (float t = 0; t < 1; t += 0.01f)
        {
            magicSpine.transform.localPosition = Vector3.Lerp(pos1, pos2, t);
            magicSpine.transform.localScale = Vector3.Lerp(startScale, endScale, t);
            yield return new WaitForSeconds(0.01f);
        }
        magicSpine.transform.localPosition = pos2;
        magicSpine.transform.localScale = endScale;
        closeDoor();
        magicSpine.gameObject.active = false;

        StartCoroutine(TNextGame(1));
    }
    private IEnumerator TNextGame(float delay)
    {
        // Each level has two questions, because Set resets quesIndex to 0. Level 1: 0 becomes 1
        // and the round is rebuilt; 1 becomes 2, so the level advances. After level 2's second
        // question guanka becomes 3, which exceeds guanka_last 2, and the game ends.
        mGuanka.quesIndex += 1;
        if (mGuanka.quesIndex > 1)
        {
            mGuanka.guanka += 1;
            if (mGuanka.guanka > mGuanka.guanka_last)
            {
                mSound.StopBg();
                TopTitleCtl.instance.AddStar();
                yield return new WaitForSeconds(delay);
                // Game over waits the given delay, then passes reGame as the restart callback.
                GameOverCtl.GetInstance().Show(mGuanka.guanka_last, reGame);
            }
            else
            {
                setGameData(mGuanka.guanka, true);
            }
        }
        else
        {
            StartCoroutine(TcreateGame1());
        }
        yield break;
    }
    private RawImage mGift { get; set; }
    private RawImage mGift1 { get; set; }
    private RawImage light { get; set; }
    private RawImage light1 { get; set; }
    /// <summary>
    /// Runs after a correct answer, with input blocked. It prepares the light and a new gift at
    /// zero scale, closes the rule items one by one, and starts the light spinning. It then opens
    /// the doors, hides submit, and grows the gift before input is allowed again.
    /// </summary>
    private IEnumerator TOpenDoor()
    {
        yield return new WaitForSeconds(2.5f);

        // The light is created once and hidden until the items have closed.
        if (null == light)
        {
            light = UguiMaker.newRawImage("light", giftContain.transform, "magicdoor_texture", "light");
            light.transform.localScale = (Vector3.one * 1.3f);
            light.transform.localPosition = new Vector3(34, 50, 0);
        }

        light.gameObject.active = false;

        // The previous round's gift is replaced. The new one is named "gift" so Update recognizes
        // it, with a 216 x 150 collider for the raycast, and starts at zero scale.
        if (null != mGift)
        {
            Destroy(mGift.gameObject);
        }
        mGift = UguiMaker.newRawImage("gift", giftContain.transform, "magicdoor_texture", "gift_" + mGuanka.giftID);
        mGift.transform.localPosition = new Vector3(47, 68, 0);
        var collider = mGift.gameObject.AddComponent<BoxCollider2D>();
        collider.size = (new Vector2(216, 150));
        mGift.transform.localScale = Vector3.zero;

        yield return new WaitForSeconds(1);
        // Items are closed in list order, 0.2 s apart, with a sound for each.
        for (int i = 0; i < items.Count; i++)
        {
            mSound.PlayShort("select0");
            var item = items[i];
            item.close();
            yield return new WaitForSeconds(0.2f);
        }
        light.gameObject.active = true;
        // Restarting by name keeps only one rotation loop alive across rounds.
        StopCoroutine("PlayLight");
        StartCoroutine("PlayLight");
        yield return new WaitForSeconds(1);
        openDoor();
        // Submit's image and collider are disabled so it can't be hit until showSubmit enables
        // them again.
        closeSubmit();
        yield return new WaitForSeconds(1);
        mSound.PlayShort("select0");
        var startScale = Vector3.zero;
        var endScale = Vector3.one;
        for (float t = 0; t < 1; t += 0.1f)
        {
            mGift.transform.localScale = Vector3.Lerp(startScale, endScale, t);
            yield return new WaitForSeconds(0.01f);
        }
        mGift.transform.localScale = endScale;
        // The hand points at the gift, and clearing inPass lets Update accept the gift click.
        GuideClick(mGift.transform.position, new Vector3(8, -22, 0));
        inPass = false;

    }
    /// <summary>
    /// Loops forever, turning the light 0.53 degrees every 0.1 s (about 5.3 degrees a second). It
    /// ends only through StopCoroutine("PlayLight"), which matches because it is started by name.
    /// </summary>
    private IEnumerator PlayLight()
    {
        var angle = 0f;
        while (true)
        {
            light.transform.localEulerAngles = new Vector3(0, 0, angle);
            angle += mspeed;
            yield return new WaitForSeconds(0.1f);
        }

    }
    private Vector3 temp_select_offset = new Vector3(0, 0, 0);
    private float mspeed = 0.53f;
    /// <summary>
    /// The three rule items in creation order, so items[randomHide] is the hidden item.
    /// </summary>
    private List<MagicRuleItem> items = new List<MagicRuleItem>();
    private GameObject tipsGo { get; set; }
    /// <summary>
    /// Builds the choice popup for one slot. Options come from the first four shuffled ids, leaving
    /// out the slot's current piece. With goodsIds starting 5, 2, 6, 1 and eventID 6, the options
    /// are 5, 2 and 1 at x -113, -38 and 37. An empty slot (eventID 0) gets all four, the last at x
    /// 112.
    /// </summary>
    private void showTips(Vector3 pos, int eventID, float mirrAngel, string posType)
    {
        closeTips();
        tipsGo = UguiMaker.newGameObject("tipsGo", transform);
        tipsGo.transform.localPosition = pos;

        var tipsbg = UguiMaker.newRawImage("tipsbg", tipsGo.transform, "magicdoor_texture", "tipsbg");
        tipsbg.rectTransform.sizeDelta = new Vector2(320, 94);
        var length = 0;
        var startPos = new Vector3(-113, 0, 0);
        for (int i = 0; i < 4; i++)
        {
            var gid = mGuanka.goodsIds[i];
            if (gid != eventID)
            {
                var tipsSprite = UguiMaker.newImage("choose_" + gid, tipsGo.transform, "magicdoor_sprite", "goods_" + gid);
                tipsSprite.transform.localScale = (Vector3.one * 0.5f);
                tipsSprite.transform.localPosition = startPos + new Vector3(length * 75, 0, 0);
                length += 1;
                // The 100 x 100 collider makes the option hittable by the raycast, and its name
                // choose_id is parsed in Update.
                var collider = tipsSprite.gameObject.AddComponent<BoxCollider2D>();
                collider.size = (new Vector2(100, 100));
            }
        }

        var mirr = UguiMaker.newImage("mirr", tipsGo.transform, "magicdoor_sprite", "mirr");
        mirr.transform.localEulerAngles = new Vector3(0, 0, mirrAngel);

        // The pointer sits at y -55 when rotated 180 degrees (popup above the slot) and at y +55
        // when at 0. Its x is -50 or +50 by side. The default equals the left, 180-degree case.
        var mirrPos = new Vector3(-50, -55, 0);
        if (posType == "left" && mirrAngel == 180)
        {
            mirrPos = new Vector3(-50, -55, 0);
        }
        else if (posType == "right" && mirrAngel == 180)
        {
            mirrPos = new Vector3(50, -55, 0);
        }
        else if (posType == "left" && mirrAngel == 0)
        {
            mirrPos = new Vector3(-50, 55, 0);
        }
        else if (posType == "right" && mirrAngel == 0)
        {
            mirrPos = new Vector3(50, 55, 0);
        }

        mirr.transform.localPosition = mirrPos;
    }
    private void closeTips()
    {
        if (null != tipsGo)
        {
            Destroy(tipsGo);
        }
    }

    /// <summary>
    /// Judges only the hidden item. It fails with a tip when no slot was ever selected or when any
    /// slot is empty. Otherwise each slot's own id must match its piece. For the middle item, a
    /// crosswise match also passes.
    /// </summary>
    private bool checkRule()
    {
        bool isTrue = true;
        MagicRuleItem item = null;
        // gCurrFood is still null when no slot has been clicked yet.
        if (null == MagicRuleItem.gCurrFood)
        {
            mSound.PlayTip("magicdoor_sound", "game-tips1-3-2-5" + ApkInfo.GetTipsLastName());
            return false;
        }

        item = items[mGuanka.randomHide];
        var childCount = item.goodsContain.transform.childCount;
        bool test = true;
        // Every slot must hold a piece, i.e. have a child, before ids are compared.
        for (int i = 0; i < childCount; i++)
        {
            var child = item.goodsContain.transform.GetChild(i).gameObject;
            if (child.transform.childCount < 1)
            {
                test = false;
                break;
            }
        }
        if (!test)
        {
            mSound.PlayTip("magicdoor_sound", "game-tips1-3-2-5" + ApkInfo.GetTipsLastName());
            return false;
        }
        bool test1 = true;
        // A slot named goods_3 passes only when its piece's sprite is goods_3.
        for (int i = 0; i < childCount; i++)
        {
            var child = item.goodsContain.transform.GetChild(i).gameObject;
            var eventId = int.Parse(child.name.Split('_')[1]);
            var resIds = int.Parse(child.transform.Find("goods").gameObject.GetComponent<Image>().sprite.name.Split('_')[1]);
            if (eventId != resIds)
            {
                test1 = false;
                break;
            }
        }
        if (!test1)
        {
            isTrue = false;
            // For the middle item, the expected ids of slots 0 and 1 may instead sit in slots 2
            // and 3. For example, slots goods_3 and goods_5 are satisfied by pieces 3 in slot 2
            // and 5 in slot 3. This reads four children.
            if (mGuanka.randomHide == 1)
            {
                var child0 = item.goodsContain.transform.GetChild(0).gameObject;
                var eventId = int.Parse(child0.name.Split('_')[1]);
                var child1 = item.goodsContain.transform.GetChild(2).gameObject;
                var resIds = int.Parse(child1.transform.Find("goods").gameObject.GetComponent<Image>().sprite.name.Split('_')[1]);

                var child2 = item.goodsContain.transform.GetChild(1).gameObject;
                var eventId1 = int.Parse(child2.name.Split('_')[1]);
                var child3 = item.goodsContain.transform.GetChild(3).gameObject;
                var resIds1 = int.Parse(child3.transform.Find("goods").gameObject.GetComponent<Image>().sprite.name.Split('_')[1]);

                if (eventId == resIds && eventId1 == resIds1)
                {
                    isTrue = true;
                }

            }

            if (!isTrue)
            {
                mSound.PlayTip("magicdoor_sound", "game-tips1-3-2-4" + ApkInfo.GetTipsLastName());
            }
        }
        return isTrue;
    }
    private Image submit { get; set; }
    /// <summary>
    /// Creates the button once with a 100 x 100 collider. After closeSubmit it re-enables the image
    /// and collider with the up sprite, and moves it to the last sibling so it draws above the
    /// newly created containers.
    /// </summary>
    private void showSubmit()
    {
        if (null == submit)
        {
            submit = UguiMaker.newImage("submit", transform, "magicdoor_sprite", "btn_ok_up");
            var collider = submit.gameObject.AddComponent<BoxCollider2D>();
            collider.size = (new Vector2(100, 100));
            submit.transform.localPosition = new Vector3(548, -281, 0);
            submit.transform.localScale = Vector3.one * 0.8f;
        }
        else if (!submit.enabled)
        {

            submit.sprite = ResManager.GetSprite("magicdoor_sprite", "btn_ok_up");
            submit.transform.SetAsLastSibling();
            submit.enabled = true;
            submit.GetComponent<BoxCollider2D>().enabled = true;
        }
    }
    private void closeSubmit()
    {
        if (null != submit)
        {
            submit.enabled = false;
            submit.GetComponent<BoxCollider2D>().enabled = false;
        }
    }
    private void openDoor()
    {
        // Shares the lazy creation with closeDoor. The left door reuses the same prefab mirrored
        // by a 180-degree Y rotation, and the door sound plays only when the doors already
        // existed.
        if (null == mDoorSpineR)
        {
            mDoorSpineR = ResManager.GetPrefab("magicdoor_prefab", "door").GetComponent<SkeletonGraphic>();
            UguiMaker.InitGameObj(mDoorSpineR.gameObject, doorContain.transform, "doorspineR", new Vector3(25, -395, 0), Vector3.one);

            mDoorSpineL = ResManager.GetPrefab("magicdoor_prefab", "door").GetComponent<SkeletonGraphic>();
            UguiMaker.InitGameObj(mDoorSpineL.gameObject, doorContain.transform, "doorspineL", new Vector3(27, -395, 0), Vector3.one);
            mDoorSpineL.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        else
        {
            mSound.PlayShort("magicdoor_sound", "door_open");
        }
        // Idle_2 loops on track 1 as the open state; closeDoor uses Idle_1 on the same track.
        mDoorSpineR.AnimationState.SetAnimation(1, "Idle_2", true);
        mDoorSpineL.AnimationState.SetAnimation(1, "Idle_2", true);
    }
    public SkeletonGraphic mDoorSpineR { get; set; }
    public SkeletonGraphic mDoorSpineL { get; set; }
    private void closeDoor()
    {
        if (null == mDoorSpineR)
        {
            mDoorSpineR = ResManager.GetPrefab("magicdoor_prefab", "door").GetComponent<SkeletonGraphic>();
            UguiMaker.InitGameObj(mDoorSpineR.gameObject, doorContain.transform, "doorspineR", new Vector3(25, -395, 0), Vector3.one);

            mDoorSpineL = ResManager.GetPrefab("magicdoor_prefab", "door").GetComponent<SkeletonGraphic>();
            UguiMaker.InitGameObj(mDoorSpineL.gameObject, doorContain.transform, "doorspineL", new Vector3(27, -395, 0), Vector3.one);
            mDoorSpineL.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        else
        {
            mSound.PlayShort("magicdoor_sound", "door_open");
        }

        mDoorSpineR.AnimationState.SetAnimation(1, "Idle_1", true);
        mDoorSpineL.AnimationState.SetAnimation(1, "Idle_1", true);
    }
    private GameObject roleContain { get; set; }
    /// <summary>
    /// Resets the level state and reshuffles the pieces. Level 1 resets the title stars, while any
    /// later level adds a star for the level just finished.
    /// </summary>
    private void setGameData(int guanka, bool isinit = false)
    {
        mGuanka.Set(guanka);
        if (guanka == 1)
        {
            TopTitleCtl.instance.Reset();
        }
        else
        {
            TopTitleCtl.instance.AddStar();
        }
        StartCoroutine(TcreateGame1());
    }
    private MagicDoorSpine magicSpine { get; set; }
    private GameObject fireContain { get; set; }
    private GameObject ruleContain { get; set; }
    /// <summary>
    /// 创建第一关
    /// </summary>
    private IEnumerator TcreateGame1()
    {
        inPass = true;
        // Level 2 draws a new hidden item for each question; level 1 keeps the 2 set in Set.
        if (mGuanka.guanka == 2)
        {
            mGuanka.resetHide();
        }


        // The rabbit's container is recreated every round, so the old rabbit goes with it.
        if (null != roleContain)
            Destroy(roleContain);

        roleContain = UguiMaker.newGameObject("roleContain", transform);

        // The two fires are built once and persist across rounds and restarts.
        if (null == fireContain)
        {
            fireContain = UguiMaker.newGameObject("fireContain", transform);
            mSound.PlayShort("select0");
            var firePos = new List<Vector3> { new Vector3(-520, 178, 0), new Vector3(520, 178, 0) };
            for (int fireIndex = 0; fireIndex < 2; fireIndex++)
            {
                var fire = UguiMaker.newGameObject("fire_" + fireIndex, fireContain.transform).AddComponent<MagicFire>();
                fire.transform.localPosition = firePos[fireIndex];
                fire.satData(fireIndex);
            }
        }

        if (null != magicSpine)
        {
            Destroy(magicSpine.gameObject);
        }

        // Starts half a screen width plus 180 to the left of centre, so the rabbit walks in from
        // off-screen to (-437, -350).
        var pos1 = new Vector3(-Common.gWidth * 0.5f - 180, -363, 0);
        string roleName = "rabbit";
        magicSpine = ResManager.GetPrefab("magicdoor_prefab", roleName).AddComponent<MagicDoorSpine>();
        UguiMaker.InitGameObj(magicSpine.gameObject, roleContain.transform, roleName, pos1, Vector3.one);
        magicSpine.setData(roleName);
        magicSpine.SetSpineName();
        magicSpine.PlayIdle();


        yield return new WaitForSeconds(0.5f);

        magicSpine.moToEnd(new List<Vector3> { pos1, new Vector3(-437, -350, 0) });
        yield return new WaitForSeconds(2);
        // Two seconds after the walk starts, the walk sound is stopped.
        finishMove();

        yield return new WaitForSeconds(1f);

        var startPos = new Vector3(-188, 50, 0);
        var startScale = Vector3.zero;
        var endScale = Vector3.one * 0.9f;

        var isShun = true;
        // Random parity decides isShun, which each rule item uses for its orientation.
        if (Common.GetRandValue(1, 100) % 2 == 0)
        {
            isShun = false;
        }

        // Reshuffled every question, so both popup choices and item contents change.
        mGuanka.goodsIds = Common.BreakRank(mGuanka.goodsIds);

        var startIndex = 0;
        if (null != ruleContain)
        {
            Destroy(ruleContain);
        }
        ruleContain = UguiMaker.newGameObject("ruleContain", transform);

        items.Clear();
        MagicRuleItem rule_demo = null;
        // Three items at x -188, 12 and 212. startIndex cycles 0, 1, 2 into setData, and the item
        // whose index equals randomHide is built hidden. Each scales in from 0 to 0.9 before the
        // next one appears.
        for (int i = 0; i < 3; i++)
        {
            mSound.PlayShort("素材出现通用音效");
            var rule = UguiMaker.newGameObject("rule_" + i, ruleContain.transform).AddComponent<MagicRuleItem>();
            var ishide = false;
            if (mGuanka.randomHide == i)
            {
                ishide = true;
                rule_demo = rule;
            }
            rule.setData(i, mGuanka.goodsIds, startIndex, isShun, ishide);
            rule.transform.localPosition = startPos + new Vector3(i * 200, 0, 0);
            for (float t = 0; t < 1; t += 0.1f)
            {
                rule.transform.localScale = Vector3.Lerp(startScale, endScale, t);
                yield return new WaitForSeconds(0.01f);
            }
            rule.transform.localScale = endScale;
            startIndex = (startIndex + 1) % 3;
            items.Add(rule);
        }

        showSubmit();

        // The hand guide appears only on the first question of level 1, pointing at the hidden
        // item's handItem.
        if (mGuanka.guanka == 1 && mGuanka.quesIndex == 0)
        {
            GuideClick(rule_demo.handItem.transform.position, new Vector3(8, -22, 0));
        }
        inPass = false;
        // Input is released before the instruction tip plays, so the player can act during it.
        mSound.PlayTip("magicdoor_sound", ("game-tips1-3-2-1") + ApkInfo.GetTipsLastName(), 1f, true);
    }


    public void PlayWalkSound()
    {
        mSound.PlayOnly("magicdoor_sound", "走路", 1f, false);
    }
    private void stopWalkSound()
    {
        mSound.StopOnly(false);
    }
    private void finishMove()
    {
        stopWalkSound();
    }

    private GuideHandCtl mClickGuide = null;

    /// <summary>
    /// Creates the guide hand once under this transform. Sibling index 60 keeps it in front of most
    /// siblings, and it is placed at the world position plus the local offset.
    /// </summary>
    public void GuideClick(Vector3 _worldPos, Vector3 _localOffset)
    {
        if (mClickGuide == null)
        {
            mClickGuide = GuideHandCtl.Create(this.transform);
        }
        mClickGuide.transform.SetSiblingIndex(60);
        mClickGuide.GuideTipClick(0.8f, 0.7f, true, true, "hand1");
        mClickGuide.SetClickTipPos(_worldPos);
        mClickGuide.SetClickTipOffsetPos(_localOffset, 1f);
    }

    private void closeHand()
    {
        if (null != mClickGuide)
        {
            mClickGuide.StopClick();
        }
    }

    /// <summary>
    /// Per-game state. guanka is the level, quesIndex counts questions within it, goodsIds holds
    /// the shuffled piece ids, randomHide is the hidden item index, and giftID (-1 for none yet) is
    /// the last gift shown.
    /// </summary>
    public class Guanka
    {
        public int quesIndex = 0;
        public int giftID = -1;
        public Guanka()
        {
            // Two levels in total; TNextGame ends the game when guanka passes this.
            guanka_last = 2;

        }
        public int guanka { get; set; }
        public int guanka_last { get; set; }
        public int roleIindex { get; set; }
        public List<int> goodsIds { get; set; }
        public int randomHide { get; set; }
        public void Set(int _guanka)
        {
            guanka = _guanka;
            roleIindex = 0;

            // Ids 1 to 6 are shuffled per level, and TcreateGame1 shuffles them again each
            // question.
            var list = new List<int> { 1, 2, 3, 4, 5, 6 };
            goodsIds = Common.BreakRank(list);
            quesIndex = 0;

            switch (_guanka)
            {
                // Level 1 always hides item 2 and level 2 picks at random; levels 3 to 5 leave
                // randomHide as it was.
                case 1:
                    randomHide = 2;
                    break;
                case 2:
                    randomHide = Common.GetRandValue(0, 2);
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
            }
        }
        public void resetHide()
        {
            randomHide = Common.GetRandValue(0, 2);
        }
    }

}

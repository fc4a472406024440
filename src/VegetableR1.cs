/*
 * Runs a three-round colour-matching exercise on a Unity UI canvas. Two baskets slide onto a desk
 * and each gets a random number of vegetables. The player paints each basket's circle button red,
 * blue or yellow, and the colours must match exactly when the counts are equal. Init builds the
 * background once and starts TInit, which lays out the round; clicking a circle opens a colour
 * menu, and once both sides have a colour TCheck scores the answer. TCheck then either calls
 * Reset, which clears the round and calls Init again, or, after the third round, reports
 * completion to VegetableRatioCtrl and destroys itself. Many steps locate objects by name with
 * GameObject.Find, so c1, c2, lk1, lk2, desk, bg1 and hand must stay unique in the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using Random = UnityEngine.Random;
using Spine.Unity;
using Spine.Unity.AttachmentTools;

public class VegetableR1 : MonoBehaviour {
    RawImage mBG { get; set; }
    /// <summary>
    /// True when both baskets hold the same number of vegetables; TCheck expects equal colours
    /// exactly in that case.
    /// </summary>
    private bool check;
    private bool success;

    /// <summary>
    /// Each flag is set when that side's colour is picked and cleared only by Reset. TCheck starts
    /// only when both are true.
    /// </summary>
    private bool leftSelected;
    private bool rightSelected;

    /// <summary>
    /// Built once and never refilled; each round takes two names off the front, so its six entries
    /// cover exactly the three rounds.
    /// </summary>
    List<string> animals;  //动物列表
    /// <summary>
    /// Maps an animal name to a Vector2 whose x is the local Y the animal rises to and whose y is
    /// its final scale; for example, Cow rises to -270 at scale 0.8.
    /// </summary>
    Dictionary<string, Vector2> init_animals;  //动物起始位置
    SoundManager soundMgr { get; set; }
    /// <summary>
    /// True only during the first round: it gates desk creation, the spoken intro tip, the hand
    /// hint and the re-enabling of c2 in C1_BackGo.
    /// </summary>
    bool isFirst = true;
    /// <summary>
    /// Round counter starting at 1; TCheck resets while it is 1 or 2 and finishes the game on the
    /// third correct answer.
    /// </summary>
    int passNumber = 1;      //题目数量
    /// <summary>
    /// Entry point for every round, also called by Reset; the background image is created on the
    /// first call and reused afterwards.
    /// </summary>
    public void Init() {
        if (mBG == null) {
            mBG = UguiMaker.newRawImage("bg1", transform, "vegetableratio_texture", "bg1");
        }
         StartCoroutine(TInit());
    }

    /// <summary>
    /// Builds one round (desk, baskets, vegetables, circle buttons and animals), pausing between
    /// steps so each entrance is seen in turn.
    /// </summary>
    IEnumerator TInit() {

        if (isFirst) {
            RawImage desk = UguiMaker.newRawImage("desk", mBG.rectTransform, "vegetableratio_texture", "desk");
            desk.rectTransform.sizeDelta = new Vector2(1423F, 287F);
            UguiMaker.InitGameObj(desk.gameObject, mBG.rectTransform, "desk", new Vector3(0, -254, 0), Vector3.one);
            desk.rectTransform.sizeDelta = new Vector2(1428, 300);
            WaitForSeconds wf = new WaitForSeconds(0.001f);
            // Fades and grows the desk in steps of 0.1. A floating-point sum may stop just short
            // of 1, so full alpha and scale are set explicitly after the loop.
            for (float i = 0f; i <= 1f; i += 0.1f) {
                desk.color = new Color(1f, 1f, 1f, i);
                desk.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, i);
                yield return wf;
            }
            desk.GetComponent<RawImage>().color = new Color32(255, 255, 255, 255);
            desk.transform.localScale = Vector3.one;

        } else {
            // Later rounds reuse the desk and move it to the end of bg1's children, so animals
            // inserted at the front draw behind it and take indices 0 and 1.
            GameObject desk = GameObject.Find("desk");
            desk.transform.SetAsLastSibling();
        }
        yield return new WaitForSeconds(0.1f);
        if (soundMgr == null) {
            soundMgr = gameObject.AddComponent<SoundManager>();
        }
        if (isFirst) {
            soundMgr.PlayTip("vegetableratio_sound", "game-tips3-1-4-7" + ApkInfo.GetTipsLastName(), 1f, true);
        }
        RawImage _desk = GameObject.Find("desk").GetComponent<RawImage>();
        // Each basket is an lkUp image with an lkBody child, parented to the desk; it starts
        // off-screen at x ±900 and slides to ±255 in half a second.
        RawImage lk1 = UguiMaker.newRawImage("lk1", _desk.rectTransform, "vegetableratio_texture", "lkUp");
        UguiMaker.InitGameObj(lk1.gameObject, _desk.rectTransform, "lk1", new Vector3(-900f, 100f, 0f), Vector3.one);
        RawImage lkbody1 = UguiMaker.newRawImage("lkBody", lk1.rectTransform, "vegetableratio_texture", "lkBody");
        lk1.rectTransform.sizeDelta = new Vector2(370, 270);
        lkbody1.rectTransform.sizeDelta = new Vector2(370, 270);
        RawImage lk2 = UguiMaker.newRawImage("lk2", _desk.rectTransform, "vegetableratio_texture", "lkUp");
        UguiMaker.InitGameObj(lk2.gameObject, _desk.rectTransform, "lk2", new Vector3(900f, 100f, 0f), Vector3.one);
        RawImage lkbody2 = UguiMaker.newRawImage("lkBody", lk2.rectTransform, "vegetableratio_texture", "lkBody");
        lk2.rectTransform.sizeDelta = new Vector2(370, 270);
        lkbody2.rectTransform.sizeDelta = new Vector2(370, 270);
        soundMgr.PlayShort("vegetableratio_sound", "enter", 0.5f);
        lk1.transform.DOLocalMove(new Vector3(-255, 100, 0), 0.5f, true);
        lk2.transform.DOLocalMove(new Vector3(255, 100, 0), 0.5f, true);
        yield return new WaitForSeconds(0.01f);



        //菜的数量 lk1 菜的数量 lk2
        int number_vegetable = Random.Range(101, 1000) % 4 + 3;
        int number_lk1 = Random.Range(111, 666) % (number_vegetable - 1) + 1;
        int number_lk2 = number_vegetable - number_lk1;
        check = number_lk1 == number_lk2;

        // Each placement uses whatever sprite name Common.BreakRank leaves first in this list.
        List<string> name_vegetableList = new List<string>() { "bc", "hlb", "tomato", "zs", "lbw" };
        name_vegetableList = Common.BreakRank(name_vegetableList);
        Vector3 init_pos = new Vector3(-80, 0, 0);

        WaitForSeconds wfs = new WaitForSeconds(0.2f);
        // The position for the next item is set after placing the current one. Items 0 to 2 land
        // at x -80, 0 and 100 on y 0, and items 3 and 4 at x -80 and 0 on y 80. A basket holds at
        // most five items, so two rows suffice.
        for (int i = 0; i < number_lk1; i++) {
            soundMgr.PlayShort("vegetableratio_sound", "kenter", 0.5f);
            Image qc = UguiMaker.newImage(name_vegetableList[0], lk1.rectTransform, "vegetableratio_sprite", name_vegetableList[0]);
            GameObject _qc = UguiMaker.InitGameObj(qc.gameObject, lk1.rectTransform, name_vegetableList[0], init_pos, Vector3.zero);
            // Moved to the front of the basket's children so the lkBody child, drawn later, covers
            // the vegetables.
            _qc.transform.SetAsFirstSibling();
            _qc.transform.DOScale(Vector3.one, 0.1f);
            init_pos.x = i >= 2 ? (i - 3) * 100 : i * 100;
            if (i == 2) {
                init_pos.y = 80;
                init_pos.x = -80;
            }
            name_vegetableList = Common.BreakRank(name_vegetableList);
            yield return wfs;
        }

        // Same layout for the right basket, except that its second row starts at x -90.
        init_pos = new Vector3(-80, 0, 0);
        for (int i = 0; i < number_lk2; i++) {
            soundMgr.PlayShort("vegetableratio_sound", "kenter", 0.5f);
            Image qc = UguiMaker.newImage(name_vegetableList[0], lk2.rectTransform, "vegetableratio_sprite", name_vegetableList[0]);
            GameObject _qc = UguiMaker.InitGameObj(qc.gameObject, lk2.rectTransform, name_vegetableList[0], init_pos, Vector3.zero);
            _qc.transform.SetAsFirstSibling();
            _qc.transform.DOScale(Vector3.one, 0.1f);
            init_pos.x = i >= 2 ? (i - 3) * 100 : i * 100;
            if (i == 2) {
                init_pos.y = 80;
                init_pos.x = -90;
            }
            name_vegetableList = Common.BreakRank(name_vegetableList);
            yield return wfs;

        }
        yield return new WaitForSeconds(0.1f); 
        // c1 and c2 live under lk1 and lk2, which Reset destroys, so they are rebuilt each round;
        // creation is skipped only while a pair still exists.
        if (GameObject.Find("c1") == null && GameObject.Find("c2") == null) {
            Button c1 = UguiMaker.newButton("c1", lk1.rectTransform, "vegetableratio_sprite", "grayc");
            GameObject obj_c1 = UguiMaker.InitGameObj(c1.gameObject, lk1.rectTransform, "c1", new Vector3(0, -177, 0), Vector3.one);
            obj_c1.transform.DOScale(Vector3.one, 0.1f);

            Button c2 = UguiMaker.newButton("c2", lk2.rectTransform, "vegetableratio_sprite", "grayc");
            GameObject obj_c2 = UguiMaker.InitGameObj(c2.gameObject, lk2.rectTransform, "c2", new Vector3(0, -177, 0), Vector3.one);
            obj_c2.transform.DOScale(Vector3.one, 0.1f); 

            c1.onClick.AddListener(OnLK1Click);
            c2.onClick.AddListener(OnLK2Click);

            // The pointing-hand hint is shown only in the first round, on the left circle.
            if (isFirst) {
                StartCoroutine(HandEffect(c1.transform));
            }
        }


        if (animals == null) {

            animals = new List<string>() {
                "Biddy","Cow","Horse","Rabbit","Sheep","Rabbit"
            };
            init_animals = new Dictionary<string, Vector2>();       //名字，位置，放大倍数
            init_animals.Add("Biddy", new Vector2(-200, 1));
            init_animals.Add("Cow", new Vector2(-270, 0.8f));
            init_animals.Add("Horse", new Vector2(-270, 0.8f));
            init_animals.Add("Rabbit", new Vector2(-200, 0.8f));
            init_animals.Add("Sheep", new Vector2(-220, 0.8f));
        }

        // Animals are parented to bg1 and inserted as first siblings, so once both are placed they
        // occupy bg1 children 0 and 1, which TCheck and Reset rely on. Each starts at scale zero
        // and tweens to its table height and scale over one second.
        Transform animal1 = ResManager.GetPrefab("vegetableratio_prefab", animals[0]).transform;
        UguiMaker.InitGameObj(animal1.gameObject, mBG.rectTransform, animals[0], new Vector3(-255, -200, 0), Vector3.zero);
        SkeletonGraphic skg_animal1 = animal1.GetComponent<SkeletonGraphic>();
        if (animal1.name == "Horse") {
            animal1.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        skg_animal1.AnimationState.SetAnimation(0, "Idle", true);
        animal1.SetAsFirstSibling();
        animal1.transform.DOLocalMoveY(init_animals[animals[0]].x, 1);

        soundMgr.PlayShort("vegetableratio_sound", "kenter", 0.5f);
        animal1.transform.DOScale(Vector3.one * init_animals[animals[0]].y, 1);
        // Removing the used name shifts the queue, so animals[0] now names the right-hand animal.
        animals.RemoveAt(0);
        yield return new WaitForSeconds(0.01f); 
        Transform animal2 = ResManager.GetPrefab("vegetableratio_prefab", animals[0]).transform;                    
        UguiMaker.InitGameObj(animal2.gameObject, mBG.rectTransform, animals[0], new Vector3(255, -270, 0), Vector3.zero);             
        SkeletonGraphic skg_animal2 = animal2.GetComponent<SkeletonGraphic>();                           
        skg_animal2.AnimationState.SetAnimation(0, "Idle", true);
        animal2.SetAsFirstSibling();
        soundMgr.PlayShort("vegetableratio_sound", "kenter", 0.5f);
        animal2.transform.DOLocalMoveY(init_animals[animals[0]].x, 1);
        animal2.transform.DOScale(Vector3.one * init_animals[animals[0]].y, 1);
        animals.RemoveAt(0);

        StartCoroutine(AnimalEnter(skg_animal1, skg_animal2));
    }
    //手
    IEnumerator HandEffect(Transform _c) {
        GameObject hand = UguiMaker.newGameObject("hand", _c.transform);
        UguiMaker.InitGameObj(hand, _c.transform, "hand", Vector3.zero, Vector3.one);
        Image img_hand = UguiMaker.newImage("hand", hand.transform, "vegetableratio_sprite", "hand", true);
        ParticleSystem effect = Instantiate(Resources.Load<GameObject>("prefab/clickFX/clickFX")).GetComponent<ParticleSystem>();
        UguiMaker.InitGameObj(effect.gameObject, img_hand.rectTransform, "effect", Vector3.zero, Vector3.one);
        effect.loop = false;
        effect.Play();
        WaitForSeconds ws = new WaitForSeconds(0.1f);
        while (true) {
            if (effect == null) {

                break;
            }
            if (effect.isPlaying == false) {
                effect.Play();
            }

            if (hand == null) {
                break;
            }
            hand.transform.DOScale(Vector3.one * 0.6f, 1);
            yield return new WaitForSeconds(1f);
            if (hand == null) {
                break;
            }
            hand.transform.DOScale(Vector3.one, 1);
            yield return new WaitForSeconds(1f);
        }

    }
    //随机动画
    IEnumerator AnimalEnter(SkeletonGraphic sk1, SkeletonGraphic sk2) {

        string[] randomList = new string[2] { "Idle_random1", "Idle_random2" };
        WaitForSeconds wfs = new WaitForSeconds(2.667f); 
        if (sk1.name != "Sheep" && sk1.name != "Cow" && sk1.name != "Horse") {
            sk1.AnimationState.AddAnimation(0, randomList[Random.Range(101, 1000) % (randomList.Length)], true, 0);
        } else {
            sk1.AnimationState.AddAnimation(0, randomList[0], true, 0);
        }
        if (sk2.name != "Sheep" && sk2.name != "Cow" && sk2.name != "Horse") {
            sk2.AnimationState.AddAnimation(0, randomList[Random.Range(101, 1000) % (randomList.Length)], true, 0);
        } else {
            sk2.AnimationState.AddAnimation(0, randomList[0], true, 0);
        }

        yield break;
    }
    /// <summary>
    /// Opens the colour menu under c1. Three buttons start at the centre with scale zero, are
    /// reordered by Common.BreakRank and spread to x -90, 0 and 90. Each handler is wired by
    /// colour, so the order changes only positions. Any hint hand is shrunk and destroyed.
    /// </summary>
    private void OnLK1Click() {
        soundMgr.PlayShort("vegetableratio_sound", "click", 0.5f);
        Button button = GameObject.Find("c1").GetComponent<Button>();

        GameObject hand = GameObject.Find("hand");
        if (hand != null) {
            hand.transform.DOScale(Vector3.zero, 0.1f);
        }

        Button red = UguiMaker.newButton("red", button.transform, "vegetableratio_sprite", "red");
        UguiMaker.InitGameObj(red.gameObject, red.transform, "red", Vector3.zero, Vector3.zero);
        Button blue = UguiMaker.newButton("blue", button.transform, "vegetableratio_sprite", "blue");
        UguiMaker.InitGameObj(blue.gameObject, blue.transform, "blue", Vector3.zero, Vector3.zero);
        Button yellow = UguiMaker.newButton("yellow", button.transform, "vegetableratio_sprite", "yellow");
        UguiMaker.InitGameObj(yellow.gameObject, yellow.transform, "yellow", Vector3.zero, Vector3.zero);
        List<Button> _cs = new List<Button>() { yellow, red, blue };

        _cs = Common.BreakRank(_cs);
        for (int i = 0; i < _cs.Count; ++i) {
            _cs[i].transform.DOScale(Vector3.one, 0.1f);
            _cs[i].transform.DOLocalMoveX((i - 1) * 90, 0.1f);//弹出三个选择菜单 以c1为基准，c1的子物体
        }
        red.onClick.AddListener(C1_ImgRedClick);
        blue.onClick.AddListener(C1_ImgBlueClick);
        yellow.onClick.AddListener(C1_ImgYellowClick);

        if (hand != null) {
            StopCoroutine("HandEffect");
            hand.SetActive(false);
            Destroy(hand);
        }
    }

    /// <summary>
    /// Marks the left side as answered and removes its colour menu, found by child name under c1.
    /// If the right side is already answered, it starts TCheck with id 1, which tells Fail which
    /// side to re-enable after a wrong answer.
    /// </summary>
    private void C1_BackGo() {
        leftSelected = true;
        Transform c1 = GameObject.Find("c1").transform;
        Transform red = c1.Find("red");
        Transform blue = c1.Find("blue");
        Transform yellow = c1.Find("yellow");
        red.GetComponent<Button>().enabled = false;
        blue.GetComponent<Button>().enabled = false;
        yellow.GetComponent<Button>().enabled = false;
        red.DOScale(Vector3.zero, 0.1f);
        blue.DOScale(Vector3.zero, 0.1f);
        yellow.DOScale(Vector3.zero, 0.1f);
        red.DOLocalMove(Vector3.zero, 0.1f);
        blue.DOLocalMove(Vector3.zero, 0.1f);
        yellow.DOLocalMove(Vector3.zero, 0.1f);
        Destroy(red.gameObject);
        Destroy(blue.gameObject);
        Destroy(yellow.gameObject);
        // In the first round, the right circle's Button component is switched on here after the
        // left pick.
        if (isFirst) {
            GameObject lk2 = GameObject.Find("c2");
            lk2.GetComponent<Button>().enabled = true;
        }
        if (leftSelected && rightSelected) {

            int _id = 1;
            StartCoroutine(TCheck(_id));
        }


    }

    /// <summary>
    /// The chosen colour is stored only as c1's sprite, and TCheck compares sprite names, so redc,
    /// bluec and yellowc must stay distinct.
    /// </summary>
    private void C1_ImgRedClick() {
        soundMgr.PlayShort("vegetableratio_sound", "colorSelect", 0.5f);
        Image img = GameObject.Find("c1").GetComponent<Image>();
        img.sprite = ResManager.GetSprite("vegetableratio_sprite", "redc");
        C1_BackGo();
    }
    private void C1_ImgBlueClick() {
        soundMgr.PlayShort("vegetableratio_sound", "colorSelect", 0.5f);
        Image img = GameObject.Find("c1").GetComponent<Image>();
        img.sprite = ResManager.GetSprite("vegetableratio_sprite", "bluec");
        C1_BackGo();
    }
    private void C1_ImgYellowClick() {
        soundMgr.PlayShort("vegetableratio_sound", "colorSelect", 0.5f);
        Image img = GameObject.Find("c1").GetComponent<Image>();
        img.sprite = ResManager.GetSprite("vegetableratio_sprite", "yellowc");
        C1_BackGo();

    }
    #region lk2
    /// <summary>
    /// Mirror of OnLK1Click for the right circle c2.
    /// </summary>
    private void OnLK2Click() {
        soundMgr.PlayShort("vegetableratio_sound", "click", 0.5f);
        Button button = GameObject.Find("c2").GetComponent<Button>();

        GameObject hand = GameObject.Find("hand");
        if (hand != null) {
            hand.transform.DOScale(Vector3.zero, 0.1f);
        }

        Button red = UguiMaker.newButton("red", button.transform, "vegetableratio_sprite", "red");
        UguiMaker.InitGameObj(red.gameObject, red.transform, "red", Vector3.zero, Vector3.zero);
        Button blue = UguiMaker.newButton("blue", button.transform, "vegetableratio_sprite", "blue");
        UguiMaker.InitGameObj(blue.gameObject, blue.transform, "blue", Vector3.zero, Vector3.zero);
        Button yellow = UguiMaker.newButton("yellow", button.transform, "vegetableratio_sprite", "yellow");
        UguiMaker.InitGameObj(yellow.gameObject, yellow.transform, "yellow", Vector3.zero, Vector3.zero);
        List<Button> _cs = new List<Button>() { yellow, red, blue };

        _cs = Common.BreakRank(_cs);
        for (int i = 0; i < _cs.Count; ++i) {
            _cs[i].transform.DOScale(Vector3.one, 0.1f);
            _cs[i].transform.DOLocalMoveX((i - 1) * 90, 0.1f);//弹出三个选择菜单 以c2为基准，c2的子物体
        }
        red.onClick.AddListener(C2_ImgRedClick);
        blue.onClick.AddListener(C2_ImgBlueClick);
        yellow.onClick.AddListener(C2_ImgYellowClick);
        if (hand != null) {
            StopCoroutine("HandEffect");
            hand.SetActive(false);
            Destroy(hand);
        }
    }
    private void C2_ImgRedClick() {
        soundMgr.PlayShort("vegetableratio_sound", "colorSelect", 1f);
        Image img = GameObject.Find("c2").GetComponent<Image>();
        img.sprite = ResManager.GetSprite("vegetableratio_sprite", "redc");
        C2_BackGo();
    }
    private void C2_ImgBlueClick() {
        soundMgr.PlayShort("vegetableratio_sound", "colorSelect", 0.5f);
        Image img = GameObject.Find("c2").GetComponent<Image>();
        img.sprite = ResManager.GetSprite("vegetableratio_sprite", "bluec");
        C2_BackGo();
    }
    private void C2_ImgYellowClick() {
        soundMgr.PlayShort("vegetableratio_sound", "colorSelect", 0.5f);
        Image img = GameObject.Find("c2").GetComponent<Image>();
        img.sprite = ResManager.GetSprite("vegetableratio_sprite", "yellowc");
        C2_BackGo();
    }
    /// <summary>
    /// Mirror of C1_BackGo for the right side; it passes id 2 and has no first-round step.
    /// </summary>
    private void C2_BackGo() {
        rightSelected = true;
        Transform c1 = GameObject.Find("c2").transform;
        Transform red = c1.Find("red");
        Transform blue = c1.Find("blue");
        Transform yellow = c1.Find("yellow");
        red.GetComponent<Button>().enabled = false;
        blue.GetComponent<Button>().enabled = false;
        yellow.GetComponent<Button>().enabled = false;
        red.DOScale(Vector3.zero, 0.1f);
        blue.DOScale(Vector3.zero, 0.1f);
        yellow.DOScale(Vector3.zero, 0.1f);
        red.DOLocalMove(Vector3.zero, 0.1f);
        blue.DOLocalMove(Vector3.zero, 0.1f);
        yellow.DOLocalMove(Vector3.zero, 0.1f);
        Destroy(red.gameObject);
        Destroy(blue.gameObject);
        Destroy(yellow.gameObject);
        if (leftSelected && rightSelected) {
            int _id = 2;
            StartCoroutine(TCheck(_id));
        }
    }
    #endregion

    /// <summary>
    /// Correct means the colour relation matches the count relation: the same colour on equal
    /// counts, or different colours on unequal counts. Example: 3 and 3 with red and red is
    /// correct; 2 and 4 with red and red is wrong.
    /// </summary>
    IEnumerator TCheck(int _id) {
        Image img1 = GameObject.Find("c1").GetComponent<Image>();
        Image img2 = GameObject.Find("c2").GetComponent<Image>();
        if ((img1.sprite.name == img2.sprite.name) == check) {
            // Turning off raycasts on both circles blocks further clicks once the answer is right;
            // any menus still open on either side are then removed.
            img1.raycastTarget = false;
            img2.raycastTarget = false;
            Transform red = img1.transform.Find("red");
            Transform blue = img1.transform.Find("blue");
            Transform yellow = img1.transform.Find("yellow");
            if (red != null && blue != null && yellow != null) {
                red.GetComponent<Button>().enabled = false;
                blue.GetComponent<Button>().enabled = false;
                yellow.GetComponent<Button>().enabled = false;
                red.DOScale(Vector3.zero, 0.1f);
                blue.DOScale(Vector3.zero, 0.1f);
                yellow.DOScale(Vector3.zero, 0.1f);
                red.DOLocalMove(Vector3.zero, 0.1f);
                blue.DOLocalMove(Vector3.zero, 0.1f);
                yellow.DOLocalMove(Vector3.zero, 0.1f);
                Destroy(red.gameObject);
                Destroy(blue.gameObject);
                Destroy(yellow.gameObject);
            }

            red = img2.transform.Find("red");
            blue = img2.transform.Find("blue");
            yellow = img2.transform.Find("yellow");

            if (red != null && blue != null && yellow != null) {
                red.GetComponent<Button>().enabled = false;
                blue.GetComponent<Button>().enabled = false;
                yellow.GetComponent<Button>().enabled = false;
                red.DOScale(Vector3.zero, 0.1f);
                blue.DOScale(Vector3.zero, 0.1f);
                yellow.DOScale(Vector3.zero, 0.1f);
                red.DOLocalMove(Vector3.zero, 0.1f);
                blue.DOLocalMove(Vector3.zero, 0.1f);
                yellow.DOLocalMove(Vector3.zero, 0.1f);
                Destroy(red.gameObject);
                Destroy(blue.gameObject);
                Destroy(yellow.gameObject);
            }
            for (int i = 0; i < img1.transform.childCount; i++) {
                Transform child_go = img1.transform.GetChild(i);
                child_go.gameObject.SetActive(false);
            }


            GlobalParam.AddQuesCorrect();
            string[] sounds = new string[] { "game-tips3-1-4-9", "game-tips3-1-4-10" };
            // Picks one of the two praise tips by the parity of a roll in 101 to 999.
            int _sRand = Random.Range(101, 1000) % (sounds.Length);
            soundMgr.PlayShort("vegetableratio_sound", sounds[_sRand] + ApkInfo.GetTipsLastName(), 1f);
            success = true;
            // bg1 children 0 and 1 are the two animals inserted at the front in TInit; their names
            // select the yes sound clips.
            SkeletonGraphic skg_animal1 = GameObject.Find("bg1").transform.GetChild(0).GetComponent<SkeletonGraphic>();
            soundMgr.PlayShort("vegetableratio_sound", skg_animal1.name + "yes", 0.1f);

            skg_animal1.AnimationState.SetAnimation(0, "Succeed", true);
            SkeletonGraphic skg_animal2 = GameObject.Find("bg1").transform.GetChild(1).GetComponent<SkeletonGraphic>();
            soundMgr.PlayTip("vegetableratio_sound", skg_animal2.name + "yes", 0.1f);
            skg_animal2.AnimationState.SetAnimation(0, "Succeed", true);
            // Once the success animation has played for about 2.67 seconds, the idle loops are
            // queued again.
            yield return new WaitForSeconds(2.67f);
            StartCoroutine(AnimalEnter(skg_animal1, skg_animal2));
            // passNumber is 1 or 2 for the first two rounds, so Reset runs twice and the third
            // correct answer ends the game.
            if (passNumber <= 2) {  //重置流程
                isFirst = false;
                passNumber++;
                StartCoroutine(Reset());

            } else {
                soundMgr.PlayShort("vegetableratio_sound", "out", 0.1f);
                // Shrinks the two animals, then both baskets, then reports completion to
                // VegetableRatioCtrl. It then fades bg1 out in alpha steps of 0.2 and destroys
                // this GameObject.
                for (int i = 0; i < 2; ++ i) {
                    mBG.transform.GetChild(i).DOScale(Vector3.zero, 0.5f);
                }
                yield return new WaitForSeconds(1f);
                GameObject _lk1 = GameObject.Find("lk1");
                GameObject _lk2 = GameObject.Find("lk2");
                soundMgr.PlayShort("vegetableratio_sound", "out", 0.1f);
                _lk1.transform.DOScale(Vector3.zero, 0.5f);
                soundMgr.PlayTip("vegetableratio_sound", "out", 0.1f);
                _lk2.transform.DOScale(Vector3.zero, 0.5f);
                yield return new WaitForSeconds(1f);
                VegetableRatioCtrl.gInstanse.CallBackFinish1();
                WaitForSeconds wf = new WaitForSeconds(0.001f);
                for (float i = 1f; i >= 0f; i -= 0.2f) {
                    mBG.color = new Color(1f, 1f, 1f, i);
                    yield return wf;
                }
                Destroy(gameObject);
            }
        }
        else {
            // Records an error, plays the defeat animations and lets Fail re-enable the side
            // picked last. The selection flags stay true, so the next colour pick on either side
            // rechecks at once.
            success = true;
            SkeletonGraphic skg_animal1 = GameObject.Find("bg1").transform.GetChild(0).GetComponent<SkeletonGraphic>();
            soundMgr.PlayShort("vegetableratio_sound", skg_animal1.name + "no", 0.5f);
            skg_animal1.AnimationState.SetAnimation(0, "Defeated", true);
            SkeletonGraphic skg_animal2 = GameObject.Find("bg1").transform.GetChild(1).GetComponent<SkeletonGraphic>();
            soundMgr.PlayTip("vegetableratio_sound", skg_animal2.name + "no", 0.5f);
            skg_animal2.AnimationState.SetAnimation(0, "Defeated", true);

            StartCoroutine(Fail(_id));
            success = false;
            GlobalParam.AddQuesError();
            yield return new WaitForSeconds(2.667f);
            Debug.Log(skg_animal1 == null);
            StartCoroutine(AnimalEnter(skg_animal1, skg_animal2));
        }
    }
    /// <summary>
    /// Plays the retry tip and, after one second, enables the Button component on c2 when _id is 2,
    /// otherwise on c1.
    /// </summary>
    IEnumerator Fail(int _id) {

        soundMgr.PlayShort("vegetableratio_sound", "game-tips3-1-4-8" + ApkInfo.GetTipsLastName(), 1f);
        yield return new WaitForSeconds(1f);
        GameObject lk2 = GameObject.Find("c2");
        GameObject lk1 = GameObject.Find("c1");
        if (_id == 2) {
            lk2.GetComponent<Button>().enabled = true;
        } else {
            lk1.GetComponent<Button>().enabled = true;
        }

    }

    /// <summary>
    /// Clears the selection flags and slides both baskets off-screen, destroying them (with their
    /// circles and vegetables) after 0.6 s. It then shrinks and destroys the two animals at bg1
    /// indices 0 and 1 and calls Init. The waits total 2.3 s, so the delayed basket destruction is
    /// done before TInit searches for c1 and c2.
    /// </summary>
    IEnumerator Reset() {
        leftSelected = false;
        rightSelected = false;
        GameObject lk1 = GameObject.Find("lk1");
        GameObject lk2 = GameObject.Find("lk2");
        soundMgr.PlayShort("vegetableratio_sound", "out", 0.5f);
        lk1.transform.DOLocalMoveX(-900f, 0.5f);
        soundMgr.PlayShort("vegetableratio_sound", "out", 0.5f);
        lk2.transform.DOLocalMoveX(900f, 0.5f);
        Destroy(lk1, 0.6f);
        Destroy(lk2, 0.6f);
        yield return new WaitForSeconds(0.8f);
        for (int i = 0; i < 2; ++i) {
            mBG.transform.GetChild(i).DOScale(Vector3.zero, 0.5f);
        }
        yield return new WaitForSeconds(0.5f);
        // Destroy takes effect at the end of the frame, so GetChild(1) still names the second
        // animal on the second pass.
        for (int i = 0; i < 2; ++i) {
            Destroy(mBG.transform.GetChild(i).gameObject);
        }
        yield return new WaitForSeconds(1f);
        success = false;
        Init();
    }
}

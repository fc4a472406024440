/*
 * Runs one food-exchange counting question. TInit walks the cat and one shuffled animal onto the
 * stage and reads two exchange rules from the tab rows beside this object. It then builds a left
 * frame with the fish and food on offer, a right frame with the target fruit and a question mark,
 * and a panel of four number buttons. Update turns mouse presses into 3D raycasts against the
 * button colliders and compares the hit object's name with num. A right pick runs Settle and a
 * wrong pick runs FreshNum; Init must be called to start, and input stays locked until the whole
 * layout has arrived.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ExchangeFoodLevel2 : MonoBehaviour
{
    /// <summary>
    /// Shuffled animal names; only element 0 is put on stage, and Settle looks it up again by that
    /// name.
    /// </summary>
    List<string> animalFList;
    /// <summary>
    /// Sprite name of the target fruit. TInit overwrites it with the name of the last EFTab in the
    /// second row of bg's first child, and Settle draws num copies of it.
    /// </summary>
    string fruit = "apple";
    /// <summary>
    /// The correct answer. The matching button is named with this number, so Update and FreshNum
    /// compare names as strings.
    /// </summary>
    int num;
    /// <summary>
    /// Name of the animal object on stage, used with transform.Find in Update and Settle.
    /// </summary>
    string animalStr = string.Empty;
    bool canClick;//入场阶段不可点击
    bool isFirst;//是否第一次，第一次结束后切换为第二次

    Transform cat//小猫
    {
        get;
        set;
    }
    Transform numPar//数字面板
    {
        get;
        set;
    }
    /// <summary>
    /// Button hit on mouse down, held until mouse up; while it is non-null no new raycast is made.
    /// </summary>
    Transform mSelect;

    /// <summary>
    /// The target-fruit flag and the question mark in the right frame, kept so Settle can hide
    /// them.
    /// </summary>
    Image fruitFlag;
    Image qmark;
    /// <summary>
    /// Resets the answer and locks input before the build coroutine starts; Settle calls this again
    /// after destroying every child to build a fresh round.
    /// </summary>
    public void Init()
    {
        num = 0;
        canClick = false;
        StartCoroutine(TInit());
    }
    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        //创建小猫
        Transform bg = (transform.parent).GetChild(0);
        // The last EFTab in that row gives the target fruit name.
        EFTab[] sdas = bg.GetChild(0).GetChild(1).GetComponentsInChildren<EFTab>();
        EFTab asdas = sdas[sdas.Length - 1];
        fruit = asdas.name;
        cat = ResManager.GetPrefab("exchangefood_prefab", "cat").transform;
        UguiMaker.InitGameObj(cat.gameObject, transform, "cat", new Vector3(-840, -370, 0), Vector3.zero);
        // SetRotEnter chooses the facing by the object's name, so the object must already be named
        // "cat" or after the animal.
        SetRotEnter(cat);
        EFSpine catSpine = cat.gameObject.AddComponent<EFSpine>();
        catSpine.Init();
        yield return new WaitForSeconds(0.1f);
        // Move endpoints are set after EFSpine.Init and a 0.1 s wait; CtrlMove walks from initPos
        // to targetPos.
        catSpine.initPos = new Vector3(-860, -370, 0f);
        catSpine.targetPos = new Vector3(-330f, -370f, 0f);
        catSpine.speed = 10;
        catSpine.CtrlMove();
        animalFList = new List<string>() { "cow", "duck", "dog", "horse" };
        // Only animalFList[0] is used, so the shuffle picks one random animal out of four.
        animalFList = Common.BreakRank<string>(animalFList);
        //创建图片动物
        Transform animalF = ResManager.GetPrefab("exchangefood_prefab", animalFList[0]).transform;
        UguiMaker.InitGameObj(animalF.gameObject, transform, animalFList[0], new Vector3(-840, -370, 0), Vector3.zero);
        animalStr = animalFList[0];
        SetRotEnter(animalF);
        EFSpine animalSpine = animalF.gameObject.AddComponent<EFSpine>();
        animalSpine.Init();
        yield return new WaitForSeconds(0.1f);
        animalSpine.initPos = new Vector3(860, -370, 0f);
        animalSpine.targetPos = new Vector3(330f, -370f, 0f);
        animalSpine.speed = 10;
        animalSpine.CtrlMove();
        yield return new WaitForSeconds(1.8f);
        animalSpine.Play_Idle();
        catSpine.Play_Idle();

        //显示题的时候--再做一次数量控制
        int fishnum = Random.Range(101, 1001) % 2 + 1;//鱼的数量为1或2
        int fruitnum = Random.Range(101, 1001) % 2 + 1;//果实的数量为1或2
        Transform tab1 = transform.parent.Find("bg").Find("tabPar").GetChild(0);
        Transform tab2 = tab1.parent.GetChild(1);
        // Rule sizes of the two tab rows, taken as child count minus 4; they feed the answer
        // formula further down.
        float fn1 = (tab1.childCount - 4);
        float fn2 = (tab2.childCount - 4);
        // May overwrite either count, but every assignment it makes is 2 or the other count, so
        // each stays 1 or 2 and fnum is 2, 3 or 4.
        FishFruitNum(ref fishnum, ref fruitnum);
        //左侧
        List<string> fruits = new List<string>();
        int fnum = fishnum + fruitnum;
        for (int i = 0; i < fishnum; i++)
        {
            fruits.Add("fish");
        }
        //给出提示
        EFTab[] efts = bg.GetChild(0).GetChild(0).GetComponentsInChildren<EFTab>();
        EFTab eft_ = efts[efts.Length - 1];
        string showF = eft_.name;
        for (int i = 0; i < fruitnum; i++)
        {
            fruits.Add(showF);
        }
        if (ApkInfo.IsChinese())
        {
            SoundManager _SManager = ExchangeFoodCtrl.gInstanse.mSound;
            List<string> _KeyNameList = new List<string>()
        {
            "小猫想用",fishnum.ToString(),"条鱼和",fruitnum.ToString(),"个",showF,"和",animalStr,"换些东西，按照之前的交换规律，可以换几个呢"
        };
            // One 1-second delay per spoken key, so this list has as many entries as the key list:
            // 9 here, 7 in the English branch.
            List<float> _DelayList = new List<float>() { 1, 1, 1, 1, 1, 1, 1, 1, 1 };
            _SManager.PlayTipListDefaultAb(_KeyNameList, _DelayList, true);
        }
        else
        {
            SoundManager _SManager = ExchangeFoodCtrl.gInstanse.mSound;
            List<string> _KeyNameList = new List<string>()
        {
            "小猫想用_en",fishnum.ToString()+ApkInfo.GetTipsLastName(),"条鱼和_en",animalStr + ApkInfo.GetTipsLastName(),fruitnum.ToString()+ApkInfo.GetTipsLastName(),showF+ApkInfo.GetTipsLastName(),"换些东西，按照之前的交换规律，可以换几个呢_en"
        };
            List<float> _DelayList = new List<float>() { 1, 1, 1, 1, 1, 1, 1 };
            _SManager.PlayTipListDefaultAb(_KeyNameList, _DelayList, true);
        }
        //显示左边界
        Image disL = UguiMaker.newImage("display", transform, "exchangefood_sprite", "displayFrame", false);
        UguiMaker.InitGameObj(disL.gameObject, transform, "displayL", new Vector3(-328, -500, 0), Vector3.one * 0.8f);
        // Positions exist only for 2, 3 or 4 items, which covers every fnum the counts above can
        // give.
        List<Vector3> pos = null;
        if (fnum == 2)
        {
            pos = new List<Vector3>() { new Vector3(-150, 0, 0), new Vector3(150, 0, 0) };
        }
        else if (fnum == 3)
        {
            pos = new List<Vector3>() { new Vector3(-180, 0, 0), Vector3.zero, new Vector3(180, 0, 0) };
        }
        else if (fnum == 4)
        {
            pos = new List<Vector3>() { new Vector3(-210, 0, 0), new Vector3(-70, 0, 0), new Vector3(85, 0, 0), new Vector3(220, 0, 0) };
        }
        Image img = null;
        // Fish are added before the other food, so fish draw at 1.5; once the first non-fish item
        // sets sc to 1 it stays 1 for the rest.
        float sc = 1.5f;
        for (int i = 0; i < fruits.Count; i++)
        {
            img = UguiMaker.newImage(string.Empty, disL.transform, "exchangefood_sprite", fruits[i], false);
            if (fruits[i] != "fish")
                sc = 1f;
            UguiMaker.InitGameObj(img.gameObject, disL.transform, fruits[i], pos[i], Vector3.one * sc);
        }
        // EFTab slides the frame from initPos to tarPos. The frame is placed at x -328, but the
        // slide starts from -318.
        EFTab eft = disL.gameObject.AddComponent<EFTab>();
        eft.initPos = new Vector3(-318, -500, 0);
        eft.tarPos = new Vector3(-318, -325, 0);
        eft.initScale = Vector3.one;
        eft.tarScale = Vector3.one;
        eft.CtrlMove();

        //右侧
        Image disR = UguiMaker.newImage("display", transform, "exchangefood_sprite", "displayFrame", false);
        UguiMaker.InitGameObj(disR.gameObject, transform, "displayR", new Vector3(326, -500, 0), Vector3.one);
        fruitFlag = UguiMaker.newImage("display", disR.transform, "exchangefood_sprite", fruit, false);
        UguiMaker.InitGameObj(fruitFlag.gameObject, disR.transform, fruit, new Vector3(50, 0, 0), Vector3.one);
        qmark = UguiMaker.newImage("display", disR.transform, "exchangefood_sprite", "qmark", false);
        UguiMaker.InitGameObj(qmark.gameObject, disR.transform, "qmark", new Vector3(-50, 0, 0), Vector3.one);
        // The question mark gets its own scale animation while it waits for an answer.
        EFQuestion efq = qmark.gameObject.AddComponent<EFQuestion>();
        efq.CtrlScale();
        eft = disR.gameObject.AddComponent<EFTab>();
        eft.initPos = new Vector3(326, -500, 0);
        eft.tarPos = new Vector3(326, -330, 0);
        eft.initScale = Vector3.one;
        eft.tarScale = Vector3.one;
        eft.CtrlMove();
        yield return new WaitForSeconds(1f);

        //数字面板
        numPar = UguiMaker.newGameObject("numPar", transform).transform;
        UguiMaker.InitGameObj(numPar.gameObject, transform, "numPar", new Vector3(290, 500, 0), Vector3.one);
        // Fish are converted at fn1/2 into the intermediate food, and the total is then converted
        // at fn2/2. For example, fishnum 2, fn1 3, fruitnum 1 and fn2 4 give (2*1.5+1)*2 = 8.
        // Convert.ToInt32 rounds a fractional result to the nearest integer, with halves going to
        // the even one.
        double num_ = (System.Convert.ToDouble(fishnum) * (fn1 / 2f) + System.Convert.ToDouble(fruitnum)) * (fn2 / 2f);
        num = System.Convert.ToInt32(num_);
        Image img_ = null;
        Image img_1 = null;
        List<int> numlist = new List<int>();
        // Offers num-1 through num+2; for num 8 that is 7, 8, 9 and 10, shuffled so the answer's
        // slot is random.
        for (int j = -1; j < 3; j++)
        {
            numlist.Add(num + j);
        }
        numlist = Common.BreakRank<int>(numlist);
        // Buttons sit at x = -210, -85, 40 and 165; each button's name is its number, which the
        // click test relies on.
        for (int i = 0; i < 4; i++)
        {
            img_ = UguiMaker.newImage("i", numPar, "exchangefood_sprite", "roundRect", false);
            UguiMaker.InitGameObj(img_.gameObject, numPar, numlist[i].ToString(), new Vector3(-210 + i * 125, 0, 0), Vector3.one);
            //加载数字
            int temp = 0;
            // Two-digit numbers are split into tens at x -25 and units at x 16; for example, 12
            // draws "1" and "2". Single digits sit at the centre.
            if (numlist[i] >= 10)
            {
                temp = numlist[i] / 10;
                img_1 = UguiMaker.newImage("i", img_.transform, "exchangefood_sprite", temp.ToString(), false);
                UguiMaker.InitGameObj(img_1.gameObject, img_.transform, temp.ToString(), new Vector3(-25f, 0, 0), new Vector3(1.5f, 1.8f, 0));
                temp = numlist[i] % 10;
                img_1 = UguiMaker.newImage("i", img_.transform, "exchangefood_sprite", temp.ToString(), false);
                UguiMaker.InitGameObj(img_1.gameObject, img_.transform, temp.ToString(), new Vector3(16f, 0, 0), new Vector3(1.5f, 1.8f, 0));
            }
            else
            {
                temp = numlist[i] % 10;
                img_1 = UguiMaker.newImage("i", img_.transform, "exchangefood_sprite", temp.ToString(), false);
                UguiMaker.InitGameObj(img_1.gameObject, img_.transform, temp.ToString(), Vector3.zero, new Vector3(1.5f, 1.8f, 0));
            }

            // The collider matches the button's rect so Physics.Raycast in Update can hit it.
            BoxCollider bc = img_.gameObject.AddComponent<BoxCollider>();
            bc.center = Vector3.zero;
            bc.size = img_.rectTransform.sizeDelta;
        }
        eft = numPar.gameObject.AddComponent<EFTab>();
        eft.initPos = new Vector3(290, 500, 0);
        eft.tarPos = new Vector3(290, 130, 0);
        eft.initScale = Vector3.one;
        eft.tarScale = Vector3.one;
        eft.CtrlMove();
        yield return new WaitForSeconds(1f);
        //全部交换完毕
        canClick = true;
    }
    void Update()
    {
        if (canClick == false)
            return;
        // A new press is ignored while a button is still held.
        if (mSelect == null)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    ExchangeFoodCtrl.gInstanse.mSound.PlayShortDefaultAb("button_down");
                    mSelect = hit.transform;
                    // The pressed button grows to 1.2 while held; mouse up restores it.
                    mSelect.localScale = Vector3.one * 1.2f;
                }
            }
        }
        // Every mouse up clears mSelect, whether or not a button was judged.
        if (Input.GetMouseButtonUp(0))
        {
            if (mSelect != null)
            {
                mSelect.localScale = Vector3.one;
                if (mSelect.name == num.ToString())//正确
                {
                    // Input stays locked after a right answer; only a new TInit unlocks it. A
                    // wrong answer leaves input open.
                    canClick = false;
                    // The spoken tip suffix is 16 or 17 for a right answer; the wrong branch uses
                    // 14 or 15.
                    ExchangeFoodCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-3-18-" + (Random.Range(101, 1001) % 2 + 16).ToString() + ApkInfo.GetTipsLastName(), 1f, false);
                    CtrlSettle();
                    GlobalParam.AddQuesCorrect();
                }
                else//不是对的
                {
                    // Both the animal and the cat play their defeated animation, found by name.
                    Transform animal = transform.Find(animalStr);
                    EFSpine efs = animal.GetComponent<EFSpine>();
                    efs.Play_Defeated();
                    animal = transform.Find("cat");
                    efs = animal.GetComponent<EFSpine>();
                    efs.Play_Defeated();

                    ExchangeFoodCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-3-18-" + (Random.Range(101, 1001) % 2 + 14).ToString() + ApkInfo.GetTipsLastName(), 1f, false);
                    GlobalParam.AddQuesError();
                    // Moves all four buttons and relabels the wrong ones so the next try sees a
                    // new layout.
                    FreshNum();
                }
            }
            mSelect = null;
        }
    }
    /// <summary>
    /// The cat, dog and duck turn 180° about Y, while the cow and horse keep identity; other names
    /// are left as they are.
    /// </summary>
    void SetRotEnter(Transform temp)
    {
        switch (temp.name)
        {
            case "cat": temp.localRotation = Quaternion.AngleAxis(180, Vector3.up); break;
            case "cow": temp.localRotation = Quaternion.identity; break;
            case "dog": temp.localRotation = Quaternion.AngleAxis(180, Vector3.up); break;
            case "duck": temp.localRotation = Quaternion.AngleAxis(180, Vector3.up); break;
            case "horse": temp.localRotation = Quaternion.identity; break;
        }
    }
    /// <summary>
    /// Exact reverse of SetRotEnter for each name, so both figures face outward as they walk off.
    /// </summary>
    void SetRotLeave(Transform temp)
    {
        switch (temp.name)
        {
            case "cat": temp.localRotation = Quaternion.identity; break;
            case "cow": temp.localRotation = Quaternion.AngleAxis(180, Vector3.up); break;
            case "dog": temp.localRotation = Quaternion.identity; break;
            case "duck": temp.localRotation = Quaternion.identity; break;
            case "horse": temp.localRotation = Quaternion.AngleAxis(180, Vector3.up); break;
        }
    }
    //正确的结算
    void CtrlSettle()
    {
        StartCoroutine(Settle());
    }
    /// <summary>
    /// Plays success animations, fills the right frame with num fruits, hides the flag and question
    /// mark, then either clears the stage and rebuilds or reports the finish.
    /// </summary>
    IEnumerator Settle()
    {
        yield return new WaitForSeconds(0.1f);
        Transform animal = transform.Find(animalStr);
        EFSpine efs = animal.GetComponent<EFSpine>();
        efs.Play_Succeed();
        animal = transform.Find("cat");
        efs = animal.GetComponent<EFSpine>();
        efs.Play_Succeed();

        //创建
        //位置根据doutween交换的格子和鱼的大小进行排列
        Transform dR = transform.Find("displayR");
        Transform fruitP = UguiMaker.newGameObject("fruitP", dR).transform;
        UguiMaker.InitGameObj(fruitP.gameObject, dR, "fruitP", new Vector3(0, -200, 0), Vector3.one);


        // With div left at 100, i % div is i and i / div is 0, so every branch that keeps it draws
        // a single row.
        float inity = -72, initx = -217, dx = 0, sc = 0.6f;
        int div = 100;//不存在的除数  除0 
        float movey = 37f;
        if (num < 6)
        {
           initx = -217; inity = 0;
            // Integer division spreads the fruits over 540 units; num 4 gives dx 135, and num 5
            // gives 108.
            dx = (540 / num);
            sc = 0.8f;
            movey = 0;
        }
        else if (num == 6)
        {
            initx = -217;
            inity = 0;
            dx = 90;
            sc = 0.8f;
            movey = 0;
        }
        else if(num == 8)
        {
            initx = -200;
            inity = -70;
            dx = 130;
            sc = 0.6f;
             // Two rows of four at dx 130; the second row sits at y -70.
             div = num / 2;
        }
        else if (num == 10)
        {
            initx = -173;
            inity = -72;
            dx = 90;
             div = num / 2;
        }
        else if (num == 12)
        {
            initx = -217;
            inity = -72;
            dx = 90;
            div = num / 2;
        }
        else
        {
            initx = -173;
            inity = -72;
            dx = 90;
            div = num / 2;
        }
        for (int i = 0; i < num; i++)
        {
            Image img = UguiMaker.newImage(string.Empty, fruitP, "exchangefood_sprite", fruit, false);
            UguiMaker.InitGameObj(img.gameObject, fruitP, fruit, new Vector3(initx + (i % div) * dx, (i / div) * inity, 0), Vector3.one * sc);
        }

        EFTab eft = fruitP.gameObject.AddComponent<EFTab>();
        eft.initPos = new Vector3(0, -200, 0);
        // The fruit group rises from y -200 to movey: 37 for multi-row layouts and 0 for single
        // rows.
        eft.tarPos = new Vector3(0, movey, 0);
        eft.initScale = Vector3.one;
        eft.tarScale = Vector3.one;
        eft.CtrlMove();
        //重置关闭qmark
        fruitFlag.gameObject.SetActive(false);
        qmark.gameObject.SetActive(false);
        //重置下方题目
        Transform dL = transform.Find("displayL");

        if (isFirst)
        {
            // Cleared first, so the rebuilt round takes the finishing branch instead.
            isFirst = false;
            yield return new WaitForSeconds(1.5f);
            //缩小数字
            eft = numPar.GetComponent<EFTab>();
            eft.initScale = Vector3.one;
            eft.tarScale = Vector3.zero;
            eft.CtrlScale();
            //下往上开始位移
            eft = dL.GetComponent<EFTab>();
            eft.initPos = new Vector3(-318, -325, 0);
            eft.tarPos = new Vector3(-318, -500, 0);
            eft.initScale = Vector3.one;
            eft.tarScale = Vector3.one;
            eft.CtrlMove();
            eft = dR.GetComponent<EFTab>();
            eft.initPos = new Vector3(326, -330, 0);
            eft.tarPos = new Vector3(326, -500, 0);
            eft.initScale = Vector3.one;
            eft.tarScale = Vector3.one;
            eft.CtrlMove();
            //同时 小猫 和当前动物 移动
            Transform cat = transform.Find("cat");
            EFSpine catSpine = cat.GetComponent<EFSpine>();
            catSpine.initPos = new Vector3(-330, -370, 0f);
            catSpine.targetPos = new Vector3(-860f, -370f, 0f);
            catSpine.speed = 15;
            SetRotLeave(cat);
            catSpine.CtrlMove();
            animal = transform.Find(animalFList[0]);
            EFSpine animalSpine = animal.GetComponent<EFSpine>();
            animalSpine.initPos = new Vector3(330, -370, 0f);
            animalSpine.targetPos = new Vector3(860f, -370f, 0f);
            animalSpine.speed = 15;
            SetRotLeave(animal);
            animalSpine.CtrlMove();
            yield return new WaitForSeconds(1.5f);
            //销毁
            for (int i = 0; i < transform.childCount; i++)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
            // The new TInit waits 0.1 s before building, by which time the destroyed objects are
            // gone and name lookups will not find them.
            Init();
        }
        else
        {
            yield return new WaitForSeconds(2f);
            // Waits for the success voice and animations, then hands control back to
            // ExchangeFoodCtrl.
            ExchangeFoodCtrl.gInstanse.CallBackFinish2();
        }
    }
    /// <summary>
    /// Reads the same tab rows as TInit and adjusts the counts so the answer formula lands on a
    /// whole number for these rule sizes.
    /// </summary>
    void FishFruitNum(ref int _fish, ref int _fruitnum)
    {
        Transform tab1 = transform.parent.Find("bg").Find("tabPar").GetChild(0);
        Transform tab2 = tab1.parent.GetChild(1);
        int tab1temp = tab1.childCount - 4;
        int tab2temp = tab2.childCount - 4;

        // With fn1 at 3, two fish give 2*1.5 = 3, which is whole.
        if (tab1temp == 3)
        {
            _fish = 2;
        }
        else if (tab2temp == 3)
        {
            int temp = Random.Range(101, 1001) % 10;
            if (temp % 2 == 0)
            {
                if (tab1temp == 2)
                {
                    _fish = _fruitnum;
                }
                else if (tab1temp == 4)
                {
                    _fruitnum = 2;
                }
            }
            else
            {
                if (tab1temp == 2)
                {
                    _fish = _fruitnum;
                }
                else if (tab1temp == 4)
                {
                    _fruitnum = 2;
                }
            }
        }
    }

    //fresh num
    void FreshNum()
    {
        List<Vector3> posList = new List<Vector3>();
        for (int i = 0; i < 4; i++)
        {
            posList.Add(new Vector3(-210 + i * 125, 0, 0));
        }
        // Slots are assigned by child index after the shuffle, so the correct button moves too.
        posList = Common.BreakRank<Vector3>(posList);
        // Candidates are indexed by child index i; after num is removed, the list must still hold
        // at least numPar.childCount entries.
        List<int> numlist = Common.GetMutexValue(num - 1, num + 10, 5);
        if (numlist.Contains(num))
        {
            numlist.Remove(num);//去除重复数 其他位置全是随机数
        }
        Transform ar_1 = null;
        //重新设置位置和数据
        for (int i = 0; i < numPar.childCount; i++)
        {
            ar_1 = numPar.GetChild(i);
            // Button names are their numbers, set in TInit or by the rename at the end of this
            // loop.
            int value = int.Parse(ar_1.name);
            ar_1.localPosition = posList[i];
            if (value == num)
            {
                continue;
            }
            else {
                //不是的话重新调配
                Image[] images = ar_1.GetComponentsInChildren<Image>();
                // The old label has two digits.
                if (value >= 10)
                {
                    if (numlist[i] >= 10)
                    {
                        int val_1 = numlist[i] / 10;
                        int val_2 = numlist[i] % 10;
                        Sprite sp_1 = ResManager.GetSprite("exchangefood_sprite", val_1.ToString(),LoadResourcesEnum.Ab);
                        images[1].sprite = sp_1;
                        images[1].SetNativeSize();
                        images[1].enabled = true;
                        images[1].name = val_1.ToString();
                        if (images.Length == 3)
                        {
                            images[1].transform.localPosition = new Vector3(-25f, 0, 0);
                            Sprite sp_2 = ResManager.GetSprite("exchangefood_sprite", val_2.ToString(),LoadResourcesEnum.Ab);
                            images[2].sprite = sp_2;
                            images[2].SetNativeSize();
                            images[2].transform.localPosition = new Vector3(16f, 0, 0);
                            images[2].enabled = true;
                            images[2].name = val_2.ToString();
                        }
                        else
                        {
                            Image img_ = UguiMaker.newImage("i", ar_1, "exchangefood_sprite", val_2.ToString(), false);
                            UguiMaker.InitGameObj(img_.gameObject, ar_1, val_2.ToString(), new Vector3(16f, 0, 0), new Vector3(1.5f, 1.8f, 0));
                        }
                    }
                    else
                    {
                        images[2].enabled = false;
                        int val_2 = numlist[i] % 10;
                        Sprite sp_1 = ResManager.GetSprite("exchangefood_sprite", val_2.ToString(),LoadResourcesEnum.Ab);
                        images[1].sprite = sp_1;
                        images[1].SetNativeSize();
                        images[1].enabled = true;
                        images[1].transform.localPosition = Vector3.zero;
                        images[1].name = val_2.ToString();
                    }
                }
                else
                {
                    int val_1 = numlist[i] / 10;
                    int val_2 = numlist[i] % 10;
                    if (numlist[i] >= 10)
                    {
                        Sprite sp_1 = ResManager.GetSprite("exchangefood_sprite", val_1.ToString(),LoadResourcesEnum.Ab);
                        images[1].sprite = sp_1;
                        images[1].SetNativeSize();
                        images[1].enabled = true;
                        images[1].transform.localPosition = new Vector3(-25f, 0, 0);
                        images[1].name = val_1.ToString();
                        if (images.Length == 3)
                        {
                            images[1].transform.localPosition = new Vector3(-25f, 0, 0);
                            Sprite sp_2 = ResManager.GetSprite("exchangefood_sprite", val_2.ToString(),LoadResourcesEnum.Ab);
                            images[2].sprite = sp_2;
                            images[2].SetNativeSize();
                            images[2].transform.localPosition = new Vector3(16f, 0, 0);
                            images[2].enabled = true;
                            images[2].name = val_2.ToString();
                        }
                        else
                        {
                            Image img_ = UguiMaker.newImage("i", ar_1, "exchangefood_sprite", val_2.ToString(), false);
                            UguiMaker.InitGameObj(img_.gameObject, ar_1, val_2.ToString(), new Vector3(16f, 0, 0), new Vector3(1.5f, 1.8f, 0));
                        }
                    }
                    else
                    {
                        Sprite sp_1 = ResManager.GetSprite("exchangefood_sprite", val_2.ToString(),LoadResourcesEnum.Ab);
                        images[1].sprite = sp_1;
                        images[1].SetNativeSize();
                        images[1].enabled = true;
                        images[1].transform.localPosition = Vector3.zero;
                        images[1].name = val_2.ToString();
                        if (images.Length == 3)
                        {
                            images[2].enabled = false;
                        }
                    }
                }
                // Renaming keeps the button's name equal to its shown number, which Update's
                // comparison and the next FreshNum parse rely on.
                ar_1.name = numlist[i].ToString();
            }
        }
    }
}

/*
 * Runs one time-reading question. setData stores the target time, builds role-specific props and
 * starts TShow. TShow scales the view in, spawns the monkey animation, slides a clock showing the
 * target time into place, and builds tappable hour and minute boxes. Update raycasts mouse clicks
 * onto those boxes and opens a shared EquationInput keypad. The keypad's callbacks write digits
 * into inputH or inputM (-1 meaning empty), with currType recording which box is being edited.
 * FinishInputNum compares both entries with the target, and a full match sets inPass, which stops
 * all further click and answer handling.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class MLTSceneView : MonoBehaviour
{
    /// <summary>
    /// 猴子走路移动轨迹
    /// </summary>
    List<Vector3> roleGoPoss = new List<Vector3> 
    {
        new Vector3(513, -187, 0),
        new Vector3(404, -183, 0),
        new Vector3(282, -183, 0),
        new Vector3(144, -183, 0),
        new Vector3(-8.00f, -183, 0),
        new Vector3(-147, -183, 0),
        new Vector3(-296, -183, 0),
        new Vector3(-404, -183, 0),
        new Vector3(-506, -186, 0)
    };
    /// <summary>
    /// Same points as roleGoPoss in reverse order. endGo walks the monkey back along them.
    /// </summary>
    List<Vector3> roleBackPoss = new List<Vector3>
    {
        new Vector3(-506, -186, 0),
        new Vector3(-404, -183, 0),
        new Vector3(-296, -183, 0),
        new Vector3(-147, -183, 0),
        new Vector3(-8.00f, -183, 0),
        new Vector3(144, -183, 0),
        new Vector3(282, -183, 0),
        new Vector3(404, -183, 0),
        new Vector3(513, -187, 0)
    };
    /// <summary>
    /// 蝴蝶飞行轨迹
    /// </summary>
    List<Vector3> butterGoPoss1 = new List<Vector3> 
    {
        new Vector3(360, -99, 0),
        new Vector3(357, -73, 0),
        new Vector3(317, -60, 0),
        new Vector3(284, -90, 0),
        new Vector3(310, -140, 0)
    };
    /// <summary>
    /// Out-and-back path for the second butterfly. butterBackPoss2 holds the same three points
    /// reversed.
    /// </summary>
    List<Vector3> buttergoPoss2 = new List<Vector3> 
    {
        new Vector3(486, -102, 0),
        new Vector3(199, -33, 0),
        new Vector3(-544, -131, 0)
    };
    List<Vector3> butterBackPoss2 = new List<Vector3>
    {
        new Vector3(-544, -131, 0),
        new Vector3(199, -33, 0),
        new Vector3(486, -102, 0),
    };
    /// <summary>
    /// Passed as the third argument of moToEnd for the second butterfly. The monkey uses 5 there
    /// and the first butterfly uses 3.
    /// </summary>
    float butterfSpeed = 6f;
    RawImage bg { get; set; }
    /// <summary>
    /// 角色ID
    /// </summary>
    public int mRoleID { get; set; }
    /// <summary>
    /// 角色动画
    /// </summary>
    MLTSpine mspine { get; set; }
    /// <summary>
    /// 最外层容器
    /// </summary>
    GameObject containGo { get; set; }
    /// <summary>
    /// 题目是否完成
    /// </summary>
    bool inPass { get; set; }
    // Use this for initialization
    void Start()
    {

    }
    /// <summary>
    /// Created lazily by GuideClick and stopped by closeHand as soon as any input box is tapped.
    /// </summary>
    GuideHandCtl mClickGuide;
    // Update is called once per frame
    void Update()
    {
        // Once the answer is correct, clicks are ignored, so the keypad cannot be reopened.
        if (inPass)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Uses 3D physics, so only the BoxColliders added to the himage and mimage objects in
            // TShow can be hit here.
            RaycastHit[] hit = Physics.RaycastAll(ray);
            if (hit != null && hit.Length > 0)
            {
                for (int i = 0; i < hit.Length; i++)
                {
                    GameObject go = hit[i].collider.gameObject;
                    if (null != go)
                    {
                        bool isId = false;
                        if (go.name == "himage")
                        {
                            isId = true;
                            currType = go.name;
                        }
                        else if (go.name == "mimage")
                        {
                            isId = true;
                            currType = go.name;
                        }
                        if (isId)
                        {
                            closeHand();
                            // The keypad marker sits above the minute box by default and moves
                            // left to x 390 when the hour box was tapped.
                            Vector3 _mirrPos = new Vector3(497, 193, 0);
                            if (currType == "himage")
                            {
                                _mirrPos = new Vector3(390, 193, 0);
                            }
                            showInput(_mirrPos, currType);
                            // Stops at the first matching collider, so one click opens the keypad
                            // at most once.
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Destroys only containGo and everything built under it. The background, keypad, marker image
    /// and guide hand are parented to this transform and survive.
    /// </summary>
    public void cleanData()
    {
        if (null != containGo)
        {
            GameObject.Destroy(containGo);
        }
    }
    public int setInputH { get; set; }
    public int setInputM { get; set; }
    public int inputH { get; set; }
    public int inputM { get; set; }
    public int mID { get; set; }
    /// <summary>
    /// Both answers start empty (-1). time is fractional hours, so 2.25 gives a target of 2 hours
    /// and 15 minutes.
    /// </summary>
    public void setData(int _roleID, float time, int id)
    {
        inputH = -1;
        inputM = -1;
        mID = id;
        setInputH = (int)time;
        setInputM = (int)((time - setInputH) * 60);
        this.mRoleID = _roleID;
        if (null == bg)
        {
            bg = UguiMaker.newRawImage("bg", transform, "monkeylearntime_texture", "tipsbg");
        }
        // Props, clock, monkey and input boxes are all placed under this container so cleanData
        // can remove them together.
        containGo = UguiMaker.newGameObject("containGo", transform);
        // Role 4 gets a tree, role 5 water and role 2 two butterflies. Other roles get no prop.
        if (_roleID == 4)
        {
            createTree();
        }
        else if (_roleID == 5)
        {
            createWater();
        }
        else if (_roleID == 2)
        {
            createButtterfly();
        }
        // The object must be active before StartCoroutine, because Unity does not run coroutines
        // on an inactive GameObject.
        gameObject.active = true;
        StartCoroutine(TShow());
    }
    void createTree()
    {
        RawImage imgClock = UguiMaker.newRawImage("tree", containGo.transform, "monkeylearntime_texture", "tree");
    }
    void createWater()
    {
        RawImage imgClock = UguiMaker.newRawImage("water", containGo.transform, "monkeylearntime_texture", "water");
        imgClock.transform.localPosition = new Vector3(-10, -188, 0);
    }
    MLTSpine butterflySpine { get; set; }
    MLTSpine butterflySpine1 { get; set; }
    /// <summary>
    /// 制造2号道具--蝴蝶时
    /// 因为蝴蝶会移动，所以不能用以前的方法
    /// </summary>
    void createButtterfly()
    {
        // Each butterfly starts at the first point of its path. The second one is mirrored by a
        // 180-degree Y rotation.
        butterflySpine1 = ResManager.GetPrefab("monkeylearntime_prefab", "butterfly_1").AddComponent<MLTSpine>();
        UguiMaker.InitGameObj(butterflySpine1.gameObject, containGo.transform, "butterfly_1", new Vector3(360, -99, 0), Vector3.one);
        butterflySpine1.setData("butterfly_1", false);
        butterflySpine1.SetSpineName();
        butterflySpine1.PlayAnimation();
        butterflySpine = ResManager.GetPrefab("monkeylearntime_prefab", "butterfly_2").AddComponent<MLTSpine>();
        UguiMaker.InitGameObj(butterflySpine.gameObject, containGo.transform, "butterfly_2", new Vector3(486, -102, 0), Vector3.one);
        butterflySpine.transform.localEulerAngles = new Vector3(0, 180, 0);
        butterflySpine.setData("butterfly_2", false);
        butterflySpine.SetSpineName();
        butterflySpine.PlayAnimation();
    }
    /// <summary>
    /// Plays the role's looping effect, then waits EffectTime seconds, until stopped by name in
    /// TShow or stopEffect.
    /// </summary>
    IEnumerator TplayViewEffect()
    {
        while (true)
        {
            playViewEffect();
            yield return new WaitForSeconds(EffectTime());
        }
    }
    /// <summary>
    /// Role ids 1 to 6 each map to one effect name. Any other id passes an empty string.
    /// </summary>
    void playViewEffect()
    {
        string strName = string.Empty;
        if (mRoleID == 1)
        {
            strName = "木马";
        }
        else if (mRoleID == 2)
        {
            strName = "草地脚步";
        }
        else if (mRoleID == 3)
        {
            strName = "荡秋千-02";
        }
        else if (mRoleID == 4)
        {
            strName = "小火车转动--02";
        }
        else if (mRoleID == 5)
        {
            strName = "划水-02";
        }
        else if (mRoleID == 6)
        {
            strName = "弹簧床";
        }
        MonkeyLearnTimeCtr.mTransform.playViewEffect(strName);
    }
    float EffectTime()
    {
        float _time = 0f;
        if (mRoleID == 1)
        {
            _time = 1.33f;
        }
        else if (mRoleID == 2)
        {
            // Evaluates to 2 seconds between repeats.
            _time = 3000f / 1500f;
        }
        else if (mRoleID == 3)
        {
            _time = 1.33f;
        }
        else if (mRoleID == 4)
        {
            _time = 1.1f;
        }
        else if (mRoleID == 5)
        {
            _time = 1.33f;
        }
        else if (mRoleID == 6)
        {
            _time = 0.66f;
        }
        return _time;
    }
    /// <summary>
    /// 猴子来回走
    /// </summary>
    void animalMove()
    {
        mspine.transform.localEulerAngles = new Vector3(0, 0, 0);
        mspine.moToEnd(roleGoPoss, endGo, 5f);
    }
    void endGo()
    {
        mspine.transform.localEulerAngles = new Vector3(0, 180, 0);
        mspine.moToEnd(roleBackPoss, animalMove, 5f);
    }
    /// <summary>
    /// Loops the first butterfly around its small circuit forever, because endButter1 simply
    /// restarts it.
    /// </summary>
    void playButter1()
    {
        butterflySpine1.moToEnd(butterGoPoss1, endButter1, 3f);
    }
    void endButter1()
    {
        playButter1();
    }
    /// <summary>
    /// Flies the second butterfly outward mirrored. endButter2 unmirrors it for the return leg and
    /// then restarts this, forming a continuous loop.
    /// </summary>
    void playButter2go()
    {
        butterflySpine.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        butterflySpine.moToEnd(buttergoPoss2, endButter2, butterfSpeed);
    }
    void endButter2()
    {
        butterflySpine.transform.localEulerAngles = new Vector3(0, 0, 0);
        butterflySpine.moToEnd(butterBackPoss2, playButter2go, butterfSpeed);
    }
    GameObject inputGo { get; set; }
    /// <summary>
    /// Runs the question's intro in order: scale the view in, spawn the monkey and start its effect
    /// loop, drop the clock into place, then build the input boxes and enable answering. The clock
    /// is created first but hidden, so it appears only once the monkey is shown.
    /// </summary>
    IEnumerator TShow()
    {
        MLTClock clock = UguiMaker.newGameObject("clock", containGo.transform).AddComponent<MLTClock>();
        clock.setData(setInputH, setInputM);
        clock.transform.localPosition = new Vector3(-530, 500, 0);
        clock.gameObject.active = false;

        Vector3 startScale = Vector3.zero, endScale = Vector3.one;
        // Twenty steps of 0.05 stop at 0.95, so the next line snaps the scale to exactly one.
        for (float i = 0; i < 1; i += 0.05f)
        {
            transform.localScale = Vector3.Lerp(startScale, endScale, i);
            yield return new WaitForSeconds(0.01f);
        }
        transform.localScale = endScale;
        string strSpine = "monkey_" + mRoleID;
        mspine = ResManager.GetPrefab("monkeylearntime_prefab", strSpine).AddComponent<MLTSpine>();
        UguiMaker.InitGameObj(mspine.gameObject, containGo.transform, strSpine, getRolePos(), Vector3.one);
        // The flag is true for roles 1, 2, 3, 4 and 6, and false for role 5 or any other id.
        bool boo = false;
        if (mRoleID == 1)
        {
            boo = true;
        }
        else if (mRoleID == 2)
        {
            boo = true;
        }
        else if (mRoleID == 3)
        {
            boo = true;
        }
        else if (mRoleID == 4)
        {
            boo = true;
        }
        else if (mRoleID == 6)
        {
            boo = true;
        }
        mspine.setData(strSpine, boo);
        mspine.SetSpineName();
        mspine.PlayIdle();

        // Name-based StopCoroutine only stops coroutines started by name, which is why the string
        // form is used for both calls.
        StopCoroutine("TplayViewEffect");
        StartCoroutine("TplayViewEffect");

        clock.gameObject.active = true;
        Vector3 pos1 = clock.transform.localPosition, pos2 = new Vector3(-530, 231, 0);
        for (float i = 0; i < 1; i += 0.05f)
        {
            clock.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            yield return new WaitForSeconds(0.01f);
        }
        clock.transform.localPosition = pos2;
        //show Input
        inputGo = UguiMaker.newGameObject("inputGo", containGo.transform);
        Image inputbg = UguiMaker.newImage("inputbg", inputGo.transform, "monkeylearntime_sprite", "inputNumbg");
        GameObject hGo = UguiMaker.newGameObject("himage", inputGo.transform);
        Image num1Image = UguiMaker.newImage("num1", hGo.transform, "public", "default" + 0);
        num1Image.transform.localScale = Vector3.one * 0.3f;
        num1Image.transform.localPosition = new Vector3(-18, 0, 0);
        num1Image.enabled = false;
        Image num2Image = UguiMaker.newImage("num2", hGo.transform, "public", "default" + 0);
        num2Image.transform.localScale = Vector3.one * 0.3f;
        num2Image.transform.localPosition = new Vector3(18, 0, 0);
        hGo.transform.localPosition = new Vector3(-50, 0, 0);
        num2Image.enabled = false;
        // The 100 by 100 collider makes the hour box a raycast target for Update.
        BoxCollider hbox = hGo.AddComponent<BoxCollider>();
        hbox.size = new Vector2(100, 100);
        GameObject mGo = UguiMaker.newGameObject("mimage", inputGo.transform);
        Image mnum1Image = UguiMaker.newImage("num1", mGo.transform, "public", "default" + 0);
        mnum1Image.transform.localScale = Vector3.one * 0.3f;
        mnum1Image.transform.localPosition = new Vector3(-18, 0, 0);
        mnum1Image.enabled = false;
        Image mnum2Image = UguiMaker.newImage("num2", mGo.transform, "public", "default" + 0);
        mnum2Image.transform.localScale = Vector3.one * 0.3f;
        mnum2Image.transform.localPosition = new Vector3(18, 0, 0);
        mnum2Image.enabled = false;
        mGo.transform.localPosition = new Vector3(55, 0, 0);
        BoxCollider mbox = mGo.AddComponent<BoxCollider>();
        mbox.size = new Vector2(100, 100);
        inputGo.transform.localPosition = new Vector3(440, 263, 0);
        // Clicks are handled from here on, once the boxes exist.
        inPass = false;
        // The first question (mID 0) plays a spoken hint and points the guide hand at the hour
        // box.
        if (mID == 0)
        {
            MonkeyLearnTimeCtr.mTransform.playGame1Tips();
            GuideClick(hGo.transform.position, new Vector3(7, -31, 0));
        }
        if (mRoleID == 2)
        {
            animalMove();
            playButter2go();
            playButter1();
        }
    }
    Image mirrow { get; set; }
    EquationInput inputobj { get; set; }
    string currType { get; set; }
    /// <summary>
    /// 显示键盘
    /// </summary>
    void showInput(Vector3 mirrPos, string _type)
    {
        // Tapping the box the keypad already edits does nothing. Only the first tap or a switch
        // between boxes goes further.
        if (null != inputobj && inputobj.mType == _type)
        {
            return;
        }
        // The keypad is built once and reused. Its four callbacks route typed digits, clears,
        // finish and hide events back into this view.
        if (null == inputobj)
        {
            InputInfoData _inputData = new InputInfoData();
            _inputData.color_blockNum = new Color(1, 1, 1, 1);
            inputobj = UguiMaker.newGameObject("inputobj", transform).gameObject.AddComponent<EquationInput>();
            inputobj.transform.localPosition = new Vector3(441, 21, 0);
            inputobj.init("monkeylearntime", 4, true, true);
            inputobj.SetInputNumberCallBack(getNumfromInputNumObj);
            inputobj.SetClearNumberCallBack(CleanInputNum);
            inputobj.SetFinishInputCallBack(FinishInputNum);
            inputobj.SetHideCallBack(closeMirr);
        }
        // After the first creation, the marker reappears only after TshowMirr's 0.4-second delay,
        // since closeMirr disables it whenever the keypad hides.
        if (null == mirrow)
        {
            mirrow = UguiMaker.newImage("mirrow", transform, "monkeylearntime_sprite", "mirrow");
            mirrow.color = new Color(68f / 255, 68f / 255, 68f / 255, 1f);
        }
        else
        {
            StopCoroutine("TshowMirr");
            StartCoroutine("TshowMirr");
        }
        // Moves the keypad to the end of the sibling list so it draws above the other children.
        inputobj.transform.SetAsLastSibling();
        MonkeyLearnTimeCtr.mTransform.playPublicShort("button_down");
        mirrow.transform.localPosition = mirrPos;
        inputobj.ShowEffect(_type);
    }
    IEnumerator TshowMirr()
    {
        yield return new WaitForSeconds(0.4f);
        mirrow.enabled = true;
    }
    /// <summary>
    /// Checks hour and minute separately. A wrong, non-empty entry records an error, plays the
    /// error animation and voice, halts the walking for role 2, and starts TErr to shake and clear
    /// that box. If both are wrong, two errors are recorded. An empty entry (-1) mismatches
    /// silently. For example, with a target of 3:15 and entries of 3 and -1, isRight becomes false,
    /// no error is counted and only the button sound plays.
    /// </summary>
    void FinishInputNum()
    {
        if (inPass)
        {
            return;
        }
        // Picks one of two error voice lines by the parity of a random value.
        string strName = "game-tips1-5-3-2";
        if (Common.GetRandValue(1, 100) % 2 == 0)
        {
            strName = "game-tips1-5-3-3";
        }
        bool isRight = true;
        if (setInputH != inputH)
        {
            isRight = false;
            if (inputH != -1)
            {
                mspine.PlayErr();
                GlobalParam.AddQuesError();
                if (mRoleID == 2)
                {
                    mspine.stopMove();
                }
                MonkeyLearnTimeCtr.mTransform.playOnwErrShort(strName);
                StartCoroutine(TErr("himage"));
            }
        }
        if (setInputM != inputM)
        {
            isRight = false;
            if (inputM != -1)
            {
                mspine.PlayErr();
                if (mRoleID == 2)
                {
                    mspine.stopMove();
                }
                GlobalParam.AddQuesError();
                MonkeyLearnTimeCtr.mTransform.playOnwErrShort(strName);
                StartCoroutine(TErr("mimage"));
            }
        }
        if (isRight)
        {
            // A correct result requires both boxes to be filled.
            if (inputH == -1 || inputM == -1)
            {
                return;
            }
            MonkeyLearnTimeCtr.mTransform.playPublicShort("button_up");
            if (setInputH == inputH && setInputM == inputM)
            {
                if (mRoleID == 2)
                {
                    mspine.stopMove();
                }
                GlobalParam.AddQuesCorrect();
                // Setting inPass blocks Update and any later call here, so the question can be
                // scored correct only once.
                inPass = true;
                MonkeyLearnTimeCtr.mTransform.playOnwSucShort("猴子yes");
                mspine.PlaySuc();
                MonkeyLearnTimeCtr.mTransform.markScane();
            }
        }
        else
        {
            if (inputH == -1 || inputM == -1)
            {
                MonkeyLearnTimeCtr.mTransform.playPublicShort("button_up");
            }
        }
    }
    public void stopEffect()
    {
        StopCoroutine("TplayViewEffect");
    }
    /// <summary>
    /// Shakes the box through two full sine oscillations of ±30 degrees over ten steps (i from 0 to
    /// 0.9). It then straightens the box, waits 0.1 seconds, hides its digits and resets the
    /// matching answer to -1.
    /// </summary>
    IEnumerator TErr(string _type)
    {
        GameObject go = inputGo.transform.Find(_type).gameObject;
        for (float i = 0; i < 1; i += 0.1f)
        {
            go.transform.localEulerAngles = new Vector3(0, 0, 30 * Mathf.Sin(4 * Mathf.PI * i));
            yield return new WaitForSeconds(0.01f);
        }
        go.transform.localEulerAngles = Vector3.zero;
        yield return new WaitForSeconds(0.1f);
        Image img0 = go.transform.Find("num1").gameObject.GetComponent<Image>();
        img0.enabled = false;
        Image img1 = go.transform.Find("num2").gameObject.GetComponent<Image>();
        img1.enabled = false;
        if (_type == "himage")
        {
            inputH = -1;
        }
        else if (_type == "mimage")
        {
            inputM = -1;
        }
    }
    /// <summary>
    /// Hide callback for the keypad. The marker exists by then because showInput creates it before
    /// showing the keypad.
    /// </summary>
    public void closeMirr()
    {
        mirrow.enabled = false;
    }
    /// <summary>
    /// Clears only the box currently being edited (currType), both its stored value and its digit
    /// images.
    /// </summary>
    void CleanInputNum()
    {
        if (currType == "himage")
        {
            inputH = -1;
        }
        else if (currType == "mimage")
        {
            inputM = -1;
        }
        MonkeyLearnTimeCtr.mTransform.playPublicShort("move_reset");
        GameObject go = inputGo.transform.Find(currType).gameObject;
        Image img0 = go.transform.Find("num1").gameObject.GetComponent<Image>();
        img0.enabled = false;
        Image img1 = go.transform.Find("num2").gameObject.GetComponent<Image>();
        img1.enabled = false;
    }
    void getNumfromInputNumObj()
    {
        string _num = inputobj.strInputNum;
        setInputData(currType, _num);
    }
    /// <summary>
    /// An empty entry is ignored. An entry longer than two characters keeps only its second
    /// character, so "123" becomes "2". The value is stored as an int, and then digit sprites are
    /// shown: "7" is drawn as 0 and 7, and "15" as 1 and 5.
    /// </summary>
    void setInputData(string type, string setNum)
    {
        if (setNum == string.Empty || null == (inputobj))
        {
            return;
        }
        GameObject go = inputGo.transform.Find(type).gameObject;
        if (null == go)
        {
            return;
        }
        if (setNum.Length > 2)
            setNum = setNum.Substring(1, 1);
        if (type == "himage")
        {
            inputH = int.Parse(setNum);
        }
        else if (type == "mimage")
        {
            inputM = int.Parse(setNum);
        }
        MonkeyLearnTimeCtr.mTransform.playPublicShort("按钮点击正确");
        Image img0 = go.transform.Find("num1").gameObject.GetComponent<Image>();
        img0.enabled = false;
        Image img1 = go.transform.Find("num2").gameObject.GetComponent<Image>();
        img1.enabled = false;
        if (setNum.Length < 2)
        {
            img0.sprite = ResManager.GetSprite("monkeylearntime_sprite", "input0");
            img1.sprite = ResManager.GetSprite("monkeylearntime_sprite", "input" + setNum);
        }
        else
        {
            img0.sprite = ResManager.GetSprite("monkeylearntime_sprite", "input" + setNum.Substring(0, 1));
            img1.sprite = ResManager.GetSprite("monkeylearntime_sprite", "input" + setNum.Substring(1, 1));
        }
        img0.enabled = true;
        img0.SetNativeSize();
        img1.enabled = true;
        img1.SetNativeSize();
    }
    /// <summary>
    /// Role 5 stands slightly higher and role 2 starts at the right, near the first point of
    /// roleGoPoss. All others use the default position.
    /// </summary>
    Vector3 getRolePos()
    {
        Vector3 pos = new Vector3(0, -236, 0);
        if (mRoleID == 5)
        {
            pos = new Vector3(0, -213, 0);
        }
        if (mRoleID == 2)
        {
            pos = new Vector3(500, -196, 0);
        }
        return pos;
    }

    /// <summary>
    /// 显示手型提示
    /// </summary>
    /// <param name="_worldPos"></param>
    /// <param name="_localOffset"></param>
    public void GuideClick(Vector3 _worldPos, Vector3 _localOffset)
    {
        if (mClickGuide == null)
        {
            mClickGuide = GuideHandCtl.Create(this.transform);
        }
        // Pushes the hand toward the end of the sibling list so it draws above earlier children,
        // then plays the click hint at the given world position plus the local offset.
        mClickGuide.transform.SetSiblingIndex(60);
        mClickGuide.GuideTipClick(0.8f, 0.7f, true, true, "hand1");
        mClickGuide.SetClickTipPos(_worldPos);
        mClickGuide.SetClickTipOffsetPos(_localOffset, 1f);
    }
    /// <summary>
    /// Called on any tap of an input box, so the hint stops once the player interacts.
    /// </summary>
    void closeHand()
    {
        if (null != mClickGuide)
        {
            mClickGuide.StopClick();
        }
    }
}

/*
 * Runs one measuring exercise: a block some multiple of 250 wide slides in, and two tools 125 and
 * 250 long are dragged onto it. Each tool is flipped end over end until its steps cover the block,
 * and the child types how many steps each tool took. TBegin builds the scene on the first call or
 * swaps the block on later calls. Update turns mouse input into dragging, dropping and rotating,
 * and TUpdate finishes each flip and adds the tool length to mdata_gage_len, with the mupdate flag
 * blocking input during flips and after a correct answer. TOnClkUp checks the typed counts, while
 * guide coroutines, stopped by name in HideGuide, hint at the next step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class GageHomeGuanka1 : MonoBehaviour
{

    private int[] mLen = { 127, 252 };
    /// <summary>
    /// Block multiple: the block is this many 250-unit widths wide. The correct counts are this
    /// value for the 250-long tool and twice it for the 125-long tool.
    /// </summary>
    private int mdata_beishu = 1;

    private RawImage mBg;
    private Image mMask;
    private GageHomeTool mHuocai;
    private GageHomeTool mQianbi;
    private GageHomeTool mSelect;
    private GageHomeTool mDrag;
    /// <summary>
    /// Length covered so far by the selected tool. It is set to the tool's length when the tool is
    /// dropped on the block and grows by that length after each flip. It equals mdata_beishu × 250
    /// once the block is fully measured.
    /// </summary>
    private int mdata_gage_len = 0;
    /// <summary>
    /// Gate for Update. It is false before the scene is built, during a flip in TUpdate, and after
    /// a correct answer.
    /// </summary>
    private bool mupdate = false;

    #region 数值输入栏
    private bool m_input_side = false;                          // false是左边  true是右边
    private bool m_isplay_huocai_guide = false;                 //指导是否已经播放过 
    private bool m_isplay_qianbi_guide = false;                 
    private int mdata_input_left = 0;
    private int mdata_input_right = 0;
    /// <summary>
    /// Offset from the mouse to the dragged tool at press time, so the tool keeps its grip point
    /// instead of jumping to the cursor.
    /// </summary>
    private Vector3 temp_select = new Vector3();
    private Button mInputLeft;
    private Button mInputRight; 
    private List<Image> mInputLeftNums = new List<Image>();
    private List<Image> mInputRightNums = new List<Image>();
    #endregion

    public Image mOK;
    private ParticleSystem mFxStar;

    //已经测量过哪个了
    private bool already_gage_huocai = false;
    private bool already_gage_qianbi = false;

    /// <summary>
    /// Position and angle for the next dashed marker. TShowJiantou advances x by one tool length
    /// and adds 180 degrees to z each time it shows a marker.
    /// </summary>
    private Vector3 temp_xuxian_pos = new Vector3();
    private Vector3 temp_xuxian_angle = new Vector3();

    private Button mBtnBackGuanka2;

    /// <summary>
    /// Creates the background once and draws a new multiple. Call this before Begin, because
    /// TBegin's first build sizes the mask from mdata_beishu.
    /// </summary>
    public void Init()
    {

        if (null == mBg)
        {
            mBg = UguiMaker.newRawImage("mBg", transform, "gagehome_texture", "bg1");
            mBg.rectTransform.sizeDelta = new Vector2(1734, 960);
        }
        // Random.Range(0,1000) % 4 gives 0..3, so the multiple is 2..5 and the block is 500 to
        // 1250 wide.
        mdata_beishu = Random.Range(0, 1000) % 4 + 2;
    }

    public void Begin()
    {
        StartCoroutine(TBegin("gage_muban", mdata_beishu));
    }

    //生成物品
    IEnumerator TBegin(string thing, int beishu)
    {
        // The first call builds every object. Later calls through GageHome only reuse those
        // objects and reset state.
        if (null == mMask)
        { 
            #region 加载物体
            mMask = UguiMaker.newImage("mMask", this.transform, "public", "white");
            mMask.gameObject.AddComponent<Mask>().showMaskGraphic = false;
            mMask.rectTransform.pivot = new Vector2(0f, 0.5f);
            // Uses the field mdata_beishu, not the beishu parameter; on this first path Begin
            // passes the same value.
            mMask.rectTransform.sizeDelta = new Vector2(mdata_beishu * 250, 205);

            Image muban = UguiMaker.newImage("muban", mMask.transform, "gagehome_sprite", "gage_muban");
            muban.rectTransform.pivot = new Vector2(0f, 0.5f);
            muban.rectTransform.anchorMin = new Vector2(0f, 0.5f);
            muban.rectTransform.anchorMax = new Vector2(0f, 0.5f);
            muban.rectTransform.anchoredPosition = Vector2.zero;
            GageHomeCtl.instance.mSound.PlayShort("素材出现通用音效");
            Vector3 pos0 = new Vector3(mMask.rectTransform.sizeDelta.x * -0.5f, -650f, 0f);
            Vector3 pos1 = new Vector3(pos0.x, 85f, 0f);
            // Sin(π/2·i) eases the motion out: i = 0, 0.05 … 0.95 gives 20 frames of 0.01 s. The
            // loop stops before i reaches 1, so the final position is set exactly afterwards.
            for (float i = 0; i < 1; i += 0.05f)
            {
                mMask.rectTransform.anchoredPosition3D = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * i));
                yield return new WaitForSeconds(0.01f);
            }
            mMask.rectTransform.anchoredPosition3D = pos1;
            #endregion

            #region 加载工具

            GageHomeCtl.instance.mSound.PlayShort("素材出现通用音效");
            Image imgHuocai = UguiMaker.newImage("mHuocai", this.transform, "gagehome_sprite", "gage_tool0");
            imgHuocai.rectTransform.pivot = new Vector2(0f, 0.5f);
            // Lengths 125 and 250 against a block of multiple × 250 mean the shorter tool needs
            // exactly twice as many steps as the longer one.
            mHuocai = imgHuocai.gameObject.AddComponent<GageHomeTool>();
            mHuocai.mLenth = 125;
            mHuocai.mSide = false;
            // The colliders are what Physics.RaycastAll in Update hits. With the pivot at the left
            // end, a center at half the length covers the whole image (125 → 64, 250 → 125).
            BoxCollider boxHuocai = mHuocai.gameObject.AddComponent<BoxCollider>();
            boxHuocai.size = new Vector3(125, 80, 1);
            boxHuocai.center = new Vector3(64, 0, 0);
            Image imgQianbi = UguiMaker.newImage("mQianbi", this.transform, "gagehome_sprite", "gage_tool1");
            imgQianbi.rectTransform.pivot = new Vector2(0f, 0.5f);
            mQianbi = imgQianbi.gameObject.AddComponent<GageHomeTool>();
            mQianbi.mLenth = 250;
            mQianbi.mSide = false;
            BoxCollider boxQianbi = mQianbi.gameObject.AddComponent<BoxCollider>();
            boxQianbi.size = new Vector3(250, 80, 1);
            boxQianbi.center = new Vector3(125, 0, 0);

            //工具的运动
            List<Vector2> poss0 = new List<Vector2>();
            poss0.Add(new Vector2(-380f, -500f));
            poss0.Add(new Vector2(185f, -500f));
            List<Vector2> poss1 = new List<Vector2>();
            poss1.Add(new Vector2(-380f, -126f));
            poss1.Add(new Vector2(185f, -126f));
            for (float i = 0; i < 1; i += 0.07f)
            {
                imgHuocai.rectTransform.anchoredPosition3D = Vector3.Lerp(poss0[0], poss1[0], Mathf.Sin(Mathf.PI * 0.5f * i));
                imgQianbi.rectTransform.anchoredPosition3D = Vector3.Lerp(poss0[1], poss1[1], Mathf.Sin(Mathf.PI * 0.5f * i));
                yield return new WaitForSeconds(0.01f);
            }
            imgHuocai.rectTransform.anchoredPosition3D = poss1[0];
            imgQianbi.rectTransform.anchoredPosition3D = poss1[1];
            // The landing spots become the tools' reset positions, which ResetPos and TPlayGuide0
            // rely on.
            mHuocai.mResetPos = poss1[0];
            mQianbi.mResetPos = poss1[1];

            #endregion

            #region 加载数字输入栏
            mInputLeft = UguiMaker.newButton("mInputLeft", transform, "gagehome_sprite", "number_frame");
            mInputRight = UguiMaker.newButton("mInputRight", transform, "gagehome_sprite", "number_frame");
            mInputLeft.image.type = Image.Type.Sliced;
            mInputRight.image.type = Image.Type.Sliced;
            mInputLeft.image.rectTransform.sizeDelta = new Vector2(150, 74);
            mInputRight.image.rectTransform.sizeDelta = new Vector2(150, 74);
            mInputLeft.transition = Selectable.Transition.None;
            mInputRight.transition = Selectable.Transition.None;
            mInputLeft.onClick.AddListener(OnClkLeft);
            mInputRight.onClick.AddListener(OnClkRight);
            // Each number box sits 100 below the middle of its tool, so the left box belongs to
            // the 125-long tool and the right box to the 250-long one.
            mInputLeft.image.rectTransform.anchoredPosition = mHuocai.mRtran.anchoredPosition + new Vector2(mHuocai.mLenth * 0.5f, -100);
            mInputRight.image.rectTransform.anchoredPosition = mQianbi.mRtran.anchoredPosition + new Vector2(mQianbi.mLenth * 0.5f, -100);

            for (int i = 0; i < 2; ++i)
            {
                mInputLeftNums.Add(UguiMaker.newImage("mInputLeftNum", mInputLeft.transform, "public", "input0"));
                mInputRightNums.Add(UguiMaker.newImage("mInputRightNum", mInputRight.transform, "public", "input0"));
            }
            // Shows 0 on both two-digit displays; SetNumberMax(99) below keeps input within what
            // two digits can show.
            Common.FlushImageNum(mInputLeftNums, 0, new Vector3(-2.5f, 0f, 0f), "public", "input");
            Common.FlushImageNum(mInputRightNums, 0, new Vector3(-2.5f, 0f, 0f), "public", "input");
            for (float i = 0f; i < 1f; i += 0.07f)
            {
                mInputLeft.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, Mathf.Sin(Mathf.PI * 0.5f * i));
                mInputRight.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, Mathf.Sin(Mathf.PI * 0.5f * i));
                yield return new WaitForSeconds(0.01f);
            }
            mInputLeft.transform.localScale = Vector3.one;
            mInputRight.transform.localScale = Vector3.one;
            // The shared number pad reports each value to callbackInput and its closing to
            // callbackHide. m_input_side, set by the box clicks, decides which box receives the
            // value.
            InputToolCtl.Init(0, callbackInput, null, callbackHide);
            InputToolCtl.SetNumberMax(99);
            #endregion

            ShowOKBtn(true);
        }
        else
        {
            ResetJiantou();

            #region 刷新木块
            Image imgMuban = mMask.transform.Find("muban").GetComponent<Image>();
            imgMuban.sprite = ResManager.GetSprite("gagehome_sprite", thing);
            imgMuban.SetNativeSize();
            // Mask width follows the new multiple, and its height follows the new sprite. Each
            // case keeps the left edge at minus half the width so the block stays centred,
            // changing only y per item. A name not in the switch keeps the previous position.
            mMask.rectTransform.sizeDelta = new Vector2(beishu * 250, imgMuban.rectTransform.sizeDelta.y);
            switch (thing)
            {
                case "muban":
                    mMask.rectTransform.anchoredPosition3D = new Vector3(mMask.rectTransform.sizeDelta.x * -0.5f, 85, 0f);
                    break;
                case "gage_thing0":
                    mMask.rectTransform.anchoredPosition3D = new Vector3(mMask.rectTransform.sizeDelta.x * -0.5f, 45, 0f);
                    break;
                case "gage_thing1":
                    mMask.rectTransform.anchoredPosition3D = new Vector3(mMask.rectTransform.sizeDelta.x * -0.5f, 64, 0f);
                    break;
                case "gage_thing2":
                    mMask.rectTransform.anchoredPosition3D = new Vector3(mMask.rectTransform.sizeDelta.x * -0.5f, 85, 0f);
                    break;
                case "gage_thing3":
                    mMask.rectTransform.anchoredPosition3D = new Vector3(mMask.rectTransform.sizeDelta.x * -0.5f, 85, 0f);
                    break;
            }
            #endregion

            //刷新数字输入栏
            Common.FlushImageNum(mInputLeftNums, 0, new Vector3(-2.5f, 0f, 0f), "public", "input");
            Common.FlushImageNum(mInputRightNums, 0, new Vector3(-2.5f, 0f, 0f), "public", "input");

            //刷新工具
            mHuocai.SetAnchor(false);
            mQianbi.SetAnchor(false);
            mHuocai.mRtran.localEulerAngles = Vector3.zero;
            mQianbi.mRtran.localEulerAngles = Vector3.zero;
            mHuocai.mRtran.anchoredPosition3D = new Vector2(-380f, -126f);
            mQianbi.mRtran.anchoredPosition3D = new Vector2(185f, -126f);
            mSelect = null;
            mDrag = null;

            can_click_ok = true;
            already_gage_huocai = false;
            already_gage_qianbi = false; 
            mdata_beishu = beishu;
        }

        // Reached on both paths. From here Update accepts input, and the measured length and both
        // typed answers start at zero.
        mupdate = true;
        #region 数据初始化
        mdata_gage_len = 0;
        mdata_input_left = 0;
        mdata_input_right = 0;
        #endregion
        if (!m_isplay_huocai_guide)
        {
            StartCoroutine("TPlayGuide0");              //添加指导
        }
        if (thing.Equals("gage_muban"))
        {
            GageHomeCtl.instance.mSound.PlayTipDefaultAb("tip快来测一测这个木块" + ApkInfo.GetTipsLastName(), 1f, true);
            // This second tip fires after 8 seconds unless CancelInvoke in TOnClkUp removes it on
            // a correct answer first.
            Invoke("PlayAnimation", 8);
        }
    }

    private void PlayAnimation()
    {
        GageHomeCtl.instance.mSound.PlayTipDefaultAb("tip按照动画指示操作就可以操作" + ApkInfo.GetTipsLastName(), 1f, false);
    }

    void Update()
    {
        if (!mupdate) { return; }
        // A press raycasts through all colliders within 100 units, and with nothing selected the
        // first hit wins. With a tool selected, mDrag ends as the last hit's tool. The exception
        // is hitting the selected tool after a full measurement (multiple × 250 equals
        // mdata_gage_len), which deselects it so it can be dragged away.
        if (Input.GetMouseButtonDown(0))
        {
            mDrag = null;   //先置为空
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] hits = Physics.RaycastAll(ray, 100);
            foreach (RaycastHit hit in hits)
            {
                mDrag = hit.collider.gameObject.GetComponent<GageHomeTool>();
                if (null == mSelect) { break; }
                if (mSelect == mDrag && mdata_beishu * mQianbi.mLenth == mdata_gage_len)
                {
                    mSelect = null;
                    break;
                }
            }
            if (null != mDrag)
            {
                temp_select = mDrag.mRtran.anchoredPosition3D - Common.getMouseLocalPos(transform);
                GageHomeCtl.instance.mSound.PlayShort("select0");  
            }
        }
        else if (null != mDrag && Input.GetMouseButton(0))
        {
            // Dragging the tool already on the block rotates it about its anchored end instead of
            // moving it. Any other tool just follows the mouse with the stored offset.
            if (mSelect == mDrag)
            {
                if (mSelect.mIsRight)       //工具在右边
                {
                    Vector3 norm = Common.getMouseLocalPos(transform) - mSelect.mRtran.anchoredPosition3D;//点击中心点 与 中心点的方向向量
                    // Angle between the cursor direction and the tool's resting direction; the
                    // sign of norm.y picks the turn direction. Past 30 degrees the drag ends and
                    // TUpdate completes the flip in 15-degree steps.
                    float angle = Vector3.Angle(norm, Vector3.left);
                    if (norm.y > 0f)
                    {
                        mSelect.mRtran.localEulerAngles = new Vector3(0f, 0f, -angle);
                    }
                    else
                    {
                        mSelect.mRtran.localEulerAngles = new Vector3(0f, 0f, angle);
                    }
                    if (angle > 30f)
                    {
                        mDrag = null;
                        StartCoroutine(TUpdate(new Vector3(0f, 0f, norm.y > 0f ? -15 : 15)));
                    }
                    HideGuide();
                }
                else
                {
                    Vector3 norm = Common.getMouseLocalPos(transform) - mSelect.mRtran.anchoredPosition3D;//点击中心点 与 中心点的方向向量
                    // On this side the angle is measured from Vector3.right, so the resting pose
                    // sits near 180. Once the cursor swings within 150 degrees, the flip is handed
                    // to TUpdate.
                    float angle = Vector3.Angle(norm, Vector3.right);
                    if (norm.y > 0f)
                    {
                        mSelect.mRtran.localEulerAngles = new Vector3(0f, 0f, angle);
                    }
                    else
                    {
                        mSelect.mRtran.localEulerAngles = new Vector3(0f, 0f, -angle);
                    }
                    if (angle < 150f)
                    {
                        mDrag = null;
                        StartCoroutine(TUpdate(new Vector3(0f, 0f, norm.y > 0f ? -15f : 15f)));
                    }
                    HideGuide();
                }
            }
            else
            {
                mDrag.mRtran.anchoredPosition3D = Common.getMouseLocalPos(transform) + temp_select;
            }
        }
        else if (null != mDrag && Input.GetMouseButtonUp(0))
        {
            if (mSelect == mDrag)
            {
            }
            else
            {
                Vector3 mp = Common.getMouseLocalPos(transform);
                // A drop counts as on the block when x is within ± half the mask width (the mask
                // is centred on x = 0) and y is within 102 of its centre. Example: multiple 3
                // gives a 750-wide mask, so x must lie between -375 and 375.
                if (mp.x > mMask.rectTransform.sizeDelta.x * -0.5f &&
                    mp.x < mMask.rectTransform.sizeDelta.x * 0.5f &&
                    Mathf.Abs(mMask.rectTransform.anchoredPosition.y - mp.y) < 102f)
                {
                    // Only one tool is kept on the block; any previously selected tool returns to
                    // its tray spot.
                    if (null != mSelect)
                    {
                        mSelect.ResetPos();
                    }
                    mSelect = mDrag;
                    // The tool is placed one length right of the block's left edge and anchored.
                    // This placement counts as the first step in mdata_gage_len.
                    mSelect.mRtran.anchoredPosition3D = mMask.rectTransform.anchoredPosition3D + new Vector3(mSelect.mLenth, 0f, 0f);
                    mSelect.SetAnchor(true);
                    mSelect.transform.localEulerAngles = Vector3.zero; 
                    mdata_gage_len = mSelect.mLenth;
                    
                    ResetJiantou();
                    temp_xuxian_angle = Vector3.zero;
                    // The first marker goes at the middle of the first step. With multiple 3 and
                    // the 250 tool that is -375 + 125 = -250, and later flips put markers at 0 and
                    // 250.
                    temp_xuxian_pos = new Vector3(mMask.rectTransform.anchoredPosition3D.x + mSelect.mLenth * 0.5f, mMask.rectTransform.anchoredPosition3D.y, 0);
                    ShowJiantou(temp_xuxian_pos, temp_xuxian_angle);
                    GageHomeCtl.instance.mSound.PlayShort("进去");
                    HideGuide();
                    // TPlayGuide1 exits at once if the selected tool's guide has already been
                    // played.
                    if ((!m_isplay_huocai_guide || !m_isplay_qianbi_guide))
                    {
                        StartCoroutine("TPlayGuide1");
                    }
                }
                else
                {
                    // Dropped anywhere else, the tool goes back to its reset position.
                    mDrag.ResetPos();
                }
            }
            mDrag = null;
        }
    }

    //判断是否一次性移动到左顶点或者右顶点
    IEnumerator TUpdate(Vector3 angle_speed)
    {
        // Input is blocked for the whole flip, so a new press cannot change mSelect while this
        // coroutine reads it.
        mupdate = false;
        GageHomeTool gtool = mSelect;
        float temp = 0f;
        float abs = Mathf.Abs(angle_speed.z);
        // Each 0.01 s adds one 15-degree step. Parse360 gives the angle used to stop once within
        // one step of 0 or 180, and the rotation is then snapped exactly.
        while (true)
        {
            RectTransform rtran = gtool.mRtran;
            rtran.localEulerAngles = rtran.localEulerAngles + angle_speed;
            yield return new WaitForSeconds(0.01f);//等一会，防止越界
            temp = Common.Parse360(mSelect.mRtran.localEulerAngles).z;
            if (Mathf.Abs(temp) < abs)
            {
                mSelect.mRtran.localEulerAngles = Vector3.zero;
                break;
            }
            if (Mathf.Abs(temp - 180) < abs)
            {
                mSelect.mRtran.localEulerAngles = new Vector3(0f, 0f, 180f);
                break;
            }
        }
        // TShowJiantou advances temp_xuxian_pos and temp_xuxian_angle before its first yield, so
        // each marker lands one length further and turned 180 from the last.
        ShowJiantou(temp_xuxian_pos, temp_xuxian_angle);
        // The flip moves the tool forward by its own length, and that length is added to the
        // measured total.
        mSelect.mRtran.anchoredPosition3D = mSelect.mRtran.anchoredPosition3D + new Vector3(mSelect.mLenth, 0f, 0f);
        mDrag = null;
        mdata_gage_len += mSelect.mLenth;
        GageHomeCtl.instance.mSound.PlayShort("进去");
        if (mSelect.mIsRight)
        {
            mSelect.mRtran.localEulerAngles = new Vector3(0f, 0f, 180f);
            mSelect.SetAnchor(false);
        }
        else
        {
            mSelect.mRtran.localEulerAngles = new Vector3(0f, 0f, 0f);
            mSelect.SetAnchor(true);
        }
        // The block is fully covered at multiple × 250. Example, multiple 3: the 250 tool reaches
        // 750 after placement plus 2 flips (3 steps), and the 125 tool after 6 steps. These are
        // the counts TOnClkUp expects.
        if ((mdata_beishu * 250 == mdata_gage_len))
        {
            if ((mSelect == mHuocai)) { already_gage_huocai = true; }
            if (mSelect == mQianbi) { already_gage_qianbi = true; }
            // The number-box hint plays once per tool. After a 1 s pause the tool returns to its
            // tray so the other tool can be tried.
            if ((mHuocai == mSelect) && (!m_isplay_huocai_guide))
            {
                StartCoroutine("TPlayGuide2");
                m_isplay_huocai_guide = true;
            }
            else if ((mQianbi == mSelect) && (!m_isplay_qianbi_guide))
            {
                StartCoroutine("TPlayGuide2");
                m_isplay_qianbi_guide = true;
            }

            yield return new WaitForSeconds(1f);
            mSelect.ResetPos();
        }
        mupdate = true;
    }

    #region 数值输入栏
    public void OnClkLeft()
    {
        // Clicks are ignored while an answer is being checked. The pad opens 70 to the right of
        // the left box, and the right box mirrors this to its left.
        if (!can_click_ok) { return; }
        m_input_side = false;
        InputToolCtl.Show(mInputLeft.image.rectTransform.anchoredPosition3D + new Vector3(70, 0f, 0f), SideEnum.right, 0.8f);
        HideGuide();
    }

    public void OnClkRight()
    {
        if (!can_click_ok) { return; }
        m_input_side = true;
        InputToolCtl.Show(mInputRight.image.rectTransform.anchoredPosition3D + new Vector3(-70, 0f, 0f), SideEnum.left, 0.8f);
        HideGuide();
    }

    public void callbackInput(int num)
    {
        // Stores the pad value for the box chosen by m_input_side and redraws that box's two
        // digits.
        if (m_input_side)
        {
            mdata_input_right = num;
            Common.FlushImageNum(mInputRightNums, num, new Vector3(-2.5f, 0f, 0f), "public", "input");
        }
        else
        {
            mdata_input_left = num;
            Common.FlushImageNum(mInputLeftNums, num, new Vector3(-2.5f, 0f, 0f), "public", "input");
        }
    }

    public void callbackHide()
    {
        HideGuide();
        // Tool y positions show where the tools are. If both are below 0, neither is on the block
        // and the markers are hidden. Otherwise the first tool found above 0 has its guide marked
        // played, so the hints move on to the other tool.
        if (mHuocai.transform.localPosition.y < 0f && mQianbi.transform.localPosition.y < 0f)
        {
            ResetJiantou();
        }
        else if (mHuocai.transform.localPosition.y > 0f)
        {
            m_isplay_huocai_guide = true;
        }
        else if (mQianbi.transform.localPosition.y > 0f)
        {
            m_isplay_qianbi_guide = true;
        }

        // While either guide is pending, the hand restarts: the drag hint when nothing is
        // selected, the flip hint otherwise.
        if ((!m_isplay_huocai_guide || !m_isplay_qianbi_guide))
        {
            if (null == mSelect)
            {
                StartCoroutine("TPlayGuide0");
            }
            else
            {
                StartCoroutine("TPlayGuide1");
            }
        }
        // When exactly one tool has measured the whole block, a tip suggests trying the other
        // tool.
        if (already_gage_huocai && !already_gage_qianbi)
        {
            GageHomeCtl.instance.mSound.PlayTipDefaultAb("tip再试试另外一种测量工具吧" + ApkInfo.GetTipsLastName(), 1f, false);
        }
        if (!already_gage_huocai && already_gage_qianbi)
        {
            GageHomeCtl.instance.mSound.PlayTipDefaultAb("tip再试试另外一种测量工具吧" + ApkInfo.GetTipsLastName(), 1f, false);
        }
    }
    #endregion

    #region 提交按钮
    private bool can_click_ok = true;
    /// <summary>
    /// The button is created once with press and release handlers. Every call resets its sprite and
    /// slides it in or out.
    /// </summary>
    public void ShowOKBtn(bool isShow)
    {
        if (null == mOK)
        {
            mOK = UguiMaker.newImage("mOK", transform, "gagehome_sprite", "btn_ok_up", true);
            EventTriggerListener.Get(mOK.gameObject).onDown = OnClkDown;
            EventTriggerListener.Get(mOK.gameObject).onUp = OnClkUp;
        }
        mOK.sprite = ResManager.GetSprite("gagehome_sprite", "btn_ok_up");
        StartCoroutine(TShowOKBtn(isShow));
    }

    public void OnClkDown(GameObject go)
    {
        if (!can_click_ok) { return; }
        mOK.sprite = ResManager.GetSprite("gagehome_sprite", "btn_ok_down");
        GageHomeCtl.instance.mSound.PlayShort("button_down");
    }

    public void OnClkUp(GameObject go)
    {
        if (!can_click_ok) { return; }
        GageHomeCtl.instance.mSound.PlayShort("button_up");
        mOK.sprite = ResManager.GetSprite("gagehome_sprite", "btn_ok_up");
        StartCoroutine("TOnClkUp");
    }

    IEnumerator TOnClkUp()
    {
        // Locks the OK button and both number boxes during the check. Only the wrong-answer path
        // or a later GageHome call sets it back to true.
        can_click_ok = false;
        int num_huocai = mdata_input_left;
        int num_qianbi = mdata_input_right;
        // The answer is correct when the right box equals the multiple (250 tool) and the left box
        // is twice it (125 tool). Example, multiple 4: right 4, left 8.
        if (mdata_beishu == num_qianbi && mdata_beishu * 2 == num_huocai)
        {
            if (null != mBtnBackGuanka2)
            {
                mBtnBackGuanka2.gameObject.SetActive(false);
            }

            HideGuide();
            mupdate = false;
            m_isplay_huocai_guide = true;
            m_isplay_qianbi_guide = true;
            // Drops pending Invoke calls such as PlayAnimation; with mupdate false and both guides
            // marked played, no further input or hints start.
            CancelInvoke();
            TopTitleCtl.instance.mSoundTipData.Clean();
            GlobalParam.AddQuesCorrect();
            string[] same = { "tip你真厉害", "tip你真棒" };
            GageHomeCtl.instance.mSound.PlayTipDefaultAb(same[Random.Range(0, 1000) % same.Length] + ApkInfo.GetTipsLastName(), 1f, false);
            if (GageHomeCtl.instance.mCurentGuanka.Equals("guanka1")) { TopTitleCtl.instance.AddStar(); }
            if (null == mFxStar)
            {
                // The star effect is created on the first correct answer, parented to the OK
                // button, and replayed afterwards.
                mFxStar = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
                UguiMaker.InitGameObj(mFxStar.gameObject, mOK.transform, "mFxStar", Vector3.zero, Vector3.one);
            }
            mFxStar.Play();
            GageHomeCtl.instance.mSound.PlayShort("正确按钮喷发星星");

            yield return new WaitForSeconds(2.5f);
            if (GageHomeCtl.instance.mCurentGuanka.Equals("guanka1"))
            {
                GageHomeCtl.instance.mSound.PlayTipDefaultAb("tip关卡1总结" + ApkInfo.GetTipsLastName(), 1f, false);
                ResetJiantou();
                mQianbi.ResetPos();
                yield return new WaitForSeconds(1f);
                #region 总结动画
                // The summary draws one dashed image per counted step, laid end to end by sprite
                // width: the 250 tool's row at y 50, then the other row at y -40. Their alpha
                // follows |sin|, so each row blinks. It waits for the spoken summary (longer when
                // ApkInfo.IsChinese) and then destroys the group.
                Transform guide_tran = UguiMaker.newGameObject("guide_tran", this.transform).transform;
                guide_tran.localPosition = mMask.transform.localPosition;
                List<Image> xuxian0 = new List<Image>();
                List<Image> xuxian1 = new List<Image>();
                for (int i = 0; i < num_qianbi; i++)
                {
                    Image img = UguiMaker.newImage("img", guide_tran, "gagehome_sprite", "gage_tool_xuxian1");
                    img.rectTransform.pivot = new Vector2(0f, 0.5f);
                    img.rectTransform.anchoredPosition = new Vector2(i * img.rectTransform.sizeDelta.x, 50f);
                    xuxian0.Add(img);
                }
                // Steps of 0.005 give 200 frames for the first row; the second row's 0.006 gives
                // about 167.
                for (float i = 0f; i < 1f; i += 0.005f)
                {
                    float d = Mathf.Abs(Mathf.Sin(14.137167f * i));
                    Color cor = new Color(1f, 1f, 1f, d);
                    for (int j = 0; j < xuxian0.Count; j++)
                    {
                        xuxian0[j].color = cor;
                    }
                    yield return new WaitForSeconds(0.01f);
                }

                for (int i = 0; i < num_huocai; i++)
                {
                    Image img = UguiMaker.newImage("img", guide_tran, "gagehome_sprite", "gage_tool_xuxian0");
                    img.rectTransform.pivot = new Vector2(0f, 0.5f);
                    img.rectTransform.anchoredPosition = new Vector2(i * img.rectTransform.sizeDelta.x, -40f);
                    xuxian1.Add(img);
                }
                for (float i = 0f; i < 1f; i += 0.006f)
                {
                    float d = Mathf.Abs(Mathf.Sin(14.137167f * i));
                    Color cor = new Color(1f, 1f, 1f, d);
                    for (int j = 0; j < xuxian1.Count; j++)
                    {
                        xuxian1[j].color = cor;
                    }
                    yield return new WaitForSeconds(0.01f);
                }

                if (ApkInfo.IsChinese())
                {
                    yield return new WaitForSeconds(7);
                }
                else
                {
                    yield return new WaitForSeconds(4);
                }
                Destroy(guide_tran.gameObject);
                #endregion
            }
            else
            {//此时的关卡是guanka2,完成了最后一题
                // In guanka2 this was the last item, so the flag is shown before the switch back
                // to that scene.
                GageHomeCtl.instance.mCtlGuanka2.ShowGageFlag();
            }
            GageHomeCtl.instance.GotoScene("guanka2");

        }
        else
        {
            GlobalParam.AddQuesError();
            GageHomeCtl.instance.mSound.PlayShort("按钮点击错误");
            GageHomeCtl.instance.mSound.PlayTipDefaultAb("tip好像不太对在测量一次看看" + ApkInfo.GetTipsLastName(), 1f, false);
            // Only a wrong box shakes, and both shake if both are wrong. After 0.5 s the button
            // works again.
            if (mdata_beishu * 2 != num_huocai)
            {
                StartCoroutine(TError(mInputLeft.transform));
            }
            if (mdata_beishu != num_qianbi)
            {
                StartCoroutine(TError(mInputRight.transform));
            }
            yield return new WaitForSeconds(0.5f);
            can_click_ok = true;
        }
    }

    IEnumerator TShowOKBtn(bool isShow)
    {

        // Both positions sit 100 left of the right screen edge (Common.gWidth / 2). Hiding runs
        // the phase from π/2 towards π, so the eased factor falls from 1 towards 0 and the button
        // slides back down.
        Vector3 pos0 = new Vector3(Common.gWidth * 0.5f - 100, -500, 0f);
        Vector3 pos1 = new Vector3(Common.gWidth * 0.5f - 100, -320, 0f);
        if (isShow)
        {
            GageHomeCtl.instance.mSound.PlayShort("素材出现通用音效");
            can_click_ok = true;
            for (float i = 0; i < 1; i += 0.08f)
            {
                mOK.rectTransform.anchoredPosition3D = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * i));

                yield return new WaitForSeconds(0.01f);
            }
            mOK.rectTransform.anchoredPosition3D = pos1;
        }
        else
        {
            GageHomeCtl.instance.mSound.PlayShort("素材出去通用");
            for (float i = 0; i < 1; i += 0.08f)
            {
                mOK.rectTransform.anchoredPosition3D = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * i + Mathf.PI * 0.5f));

                yield return new WaitForSeconds(0.01f);
            }
            mOK.rectTransform.anchoredPosition3D = pos0;
        }
    }
    #endregion

    IEnumerator TError(Transform tran)
    {
        // Runs 13 frames (i = 0 to 0.96): sin(4πi) × 10 swings the box up to ±10 degrees about two
        // times, then sets it straight.
        for (float i = 0f; i < 1f; i += 0.08f)
        {
            tran.localEulerAngles = new Vector3(0f, 0f, Mathf.Sin(Mathf.PI * 4f * i) * 10f);
            
            yield return new WaitForSeconds(0.01f);
        }
        tran.localEulerAngles = Vector3.zero;
    }

    #region 提示虚线
    List<Image> mListJiantou = new List<Image>();
    /// <summary>
    /// Hides all pooled markers without destroying them, so TShowJiantou can reuse inactive ones.
    /// </summary>
    public void ResetJiantou()
    {
        for (int i = 0; i < mListJiantou.Count; ++i)
        {
            mListJiantou[i].gameObject.SetActive(false);
        }
    }

    public void ShowJiantou(Vector3 pos, Vector3 angle)
    {
        StartCoroutine(TShowJiantou(pos, angle));
    }

    IEnumerator TShowJiantou(Vector3 pos, Vector3 angle)
    {
        // Reuses the first inactive marker, or creates one placed just after mMask in sibling
        // order so it draws above the block.
        Image mask = null;
        for (int i = 0; i < mListJiantou.Count; ++i)
        {
            if (!mListJiantou[i].gameObject.activeSelf)
            {
                mask = mListJiantou[i];
                break;
            }
        }
        if (null == mask)
        {
            mask = UguiMaker.newImage("mask", transform, "gagehome_sprite", "gage_tool_xuxian0");
            mask.rectTransform.sizeDelta = new Vector2(8f, 50f);
            mask.transform.SetSiblingIndex(mMask.transform.GetSiblingIndex() + 1);
            mListJiantou.Add(mask);
        }
        // The marker sprite matches the selected tool's dashed line.
        if (mSelect == mHuocai)
        {
            mask.sprite = ResManager.GetSprite("gagehome_sprite", "gage_tool_xuxian0");
        }
        else
        {
            mask.sprite = ResManager.GetSprite("gagehome_sprite", "gage_tool_xuxian1");
        }
        mask.SetNativeSize();
        mask.gameObject.SetActive(true);
        mask.rectTransform.anchoredPosition3D = pos;
        mask.transform.localEulerAngles = angle;
        // These updates run before the first yield, so the caller sees the advanced values as soon
        // as StartCoroutine returns.
        temp_xuxian_pos.x += mSelect.mLenth;
        temp_xuxian_angle.z += 180;
        // The marker fades in over 25 frames.
        for (float i = 0f; i < 1f; i += 0.04f)
        {
            mask.color = Color32.Lerp(new Color32(255, 255, 255, 0), new Color32(255, 255, 255, 255), i);
            yield return new WaitForSeconds(0.01f);
        }
    }
    #endregion
    /// <summary>
    /// Entry point for later items. It swaps the block sprite and multiple and reuses the objects
    /// built on the first call.
    /// </summary>
    public void GageHome(string thing, int beishu)
    {
        StartCoroutine(TBegin(thing, beishu));
    }

    #region 教学引导手
    private Image mGuideHand;
    IEnumerator TPlayGuide0()
    {
        if (mGuideHand == null)
        {
            mGuideHand = UguiMaker.newImage("mGuideHand", transform, "public", "hand");
            mGuideHand.transform.localScale = new Vector3(0.7f,0.7f,1f);
        }
        // Hints the 125 tool first, then the 250 tool, and ends at once when both guides are
        // played.
        GageHomeTool target = null;
        if (!m_isplay_huocai_guide)
        {
            target = mHuocai;
        }else if(!m_isplay_qianbi_guide){
            target = mQianbi;
        }
        else
        {
            yield break;
        }
        Vector3 pos0 = target.mResetPos + new Vector3(90f,-60f,0f);
        // The hand moves from under the tool's rest spot to the block's right edge, both offset by
        // (90, -60). It repeats every 50 frames plus 1 s until HideGuide stops it.
        Vector3 pos1 = mMask.rectTransform.anchoredPosition3D + new Vector3(mMask.rectTransform.sizeDelta.x * 0.5f, 0f, 0f) + new Vector3(90f, -60f, 0f);
        mGuideHand.rectTransform.anchoredPosition3D = pos0;
        while (true)
        {
            for (float i = 0; i < 1f; i += 0.02f)
            {
                mGuideHand.rectTransform.anchoredPosition3D = Vector3.Lerp(pos0, pos1, Mathf.Sin(i * 0.5f * Mathf.PI));
                yield return new WaitForSeconds(0.01f);
            }
            yield return new WaitForSeconds(1f);
        }
    }

    IEnumerator TPlayGuide1()
    {
        // Runs only if the selected tool's guide is still pending.
        if ((mHuocai == mSelect) && (!m_isplay_huocai_guide)) { }
        else if ((mQianbi == mSelect) && (!m_isplay_qianbi_guide)) { }
        else { yield break; }
        if (mGuideHand == null)
        {
            mGuideHand = UguiMaker.newImage("mGuideHand", transform, "public", "hand");
            mGuideHand.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
        }
        float len = mSelect.mLenth * 0.5f;
        // The arc is centred on the tool's position, shifted two half-lengths right unless
        // mIsRight.
        Vector3 pos = (mSelect.mIsRight ? Vector3.zero : (new Vector3(2f * len, 0f, 0f))) + mSelect.mRtran.anchoredPosition3D;
        while (true)
        {
            for (float i = 0f; i < 1f; i += 0.02f)
            {
                // The phase runs from -π/2 to π/2, so x goes from -len to +len while y rises from
                // -40 to len - 40 and back. This traces a half circle over the tool; for the 250
                // tool, len is 125.
                mGuideHand.rectTransform.anchoredPosition3D = pos + new Vector3(Mathf.Sin(i * Mathf.PI - Mathf.PI * 0.5f) * len, Mathf.Cos(i * Mathf.PI - Mathf.PI * 0.5f) * len - 40, 0f);
                yield return new WaitForSeconds(0.01f);
            }
            mGuideHand.rectTransform.anchoredPosition3D = pos + new Vector3(Mathf.Sin( Mathf.PI * 0.5f) * len, Mathf.Cos( Mathf.PI * 0.5f) * len - 40, 0f);
            yield return new WaitForSeconds(1f);
        }
    }

    IEnumerator TPlayGuide2()
    {
        if (mGuideHand == null)
        {
            mGuideHand = UguiMaker.newImage("mGuideHand", transform, "public", "hand");
            mGuideHand.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
        }
        float len = mSelect.mLenth * 0.5f;
        Vector3 pos0 = Vector3.zero;
        if (mHuocai == mSelect)
        {
            pos0 = mInputLeft.image.rectTransform.anchoredPosition3D + new Vector3(50, -50, 0f);
        }
        if (mQianbi == mSelect)
        {
            pos0 = mInputRight.image.rectTransform.anchoredPosition3D + new Vector3(50, -50, 0f);
        }
        // The hand bounces between a point near the tool's number box and 20 up-right of it,
        // shrinking from 0.7 to 0.5 scale as t grows. It loops until HideGuide.
        Vector3 pos1 = pos0 + new Vector3(20, 20, 0f);
        float p = 0f;
        float t = 0f;
        while (true)
        {
            t = Mathf.Abs(Mathf.Sin(p));
            mGuideHand.rectTransform.anchoredPosition3D = Vector3.Lerp(pos0, pos1, t);
            mGuideHand.transform.localScale = new Vector3(0.7f - t * 0.2f, 0.7f - t * 0.2f, 0);
            p += 0.1f;
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// The guide coroutines are started by string name, which is what lets StopCoroutine by name
    /// end them. The hand is destroyed, so the next guide creates a fresh one.
    /// </summary>
    private void HideGuide()
    {
        if (null != mGuideHand)
        {
            StopCoroutine("TPlayGuide0");
            StopCoroutine("TPlayGuide1");
            StopCoroutine("TPlayGuide2");
            Destroy(mGuideHand.gameObject);
            mGuideHand = null;
        }
    }
    #endregion
    #region 右上角操作按钮
    public void ShowBtnBack(bool is_back)
    {
        // The back button is created once at the bottom-left corner, 80 in from each edge, and
        // shown or hidden per call. TOnClkUp hides it on a correct answer.
        if (null == mBtnBackGuanka2)
        {
            mBtnBackGuanka2 = UguiMaker.newButton("mBtnBackGuanka2", transform, "gagehome_sprite", "button_return");
            mBtnBackGuanka2.onClick.AddListener(OnClkBtnBack);
            mBtnBackGuanka2.image.rectTransform.anchoredPosition = new Vector2(Common.gWidth * -0.5f + 80, Common.gHeight * -0.5f + 80);
        }
        mBtnBackGuanka2.gameObject.SetActive(is_back);
    }

    public void OnClkBtnBack()
    {
        GageHomeCtl.instance.mSound.PlayShort("按钮0");
        GageHomeCtl.instance.GotoScene("guanka2");
    }
    #endregion
}

/*
 * Runs a home scene built around a scrolling course map, with one horizontally scrolling map per
 * course level (0 to 2). Awake loads view state from PlayerPrefs as JSON, and Start calls Init,
 * which goes through ReflushAge to build the first map, unlock stations up to the learner's
 * progress and place the character, station effect and star layer. Start then adds the two edge
 * boards and either a guest return button or, through InitUI, the top-right button row. Each
 * frame, Update decides whether a press steers the character or scrolls the map, and turns drags
 * at either end of the map into level switches. It also pulses locked stations, records the scroll
 * position into data_prefs and saves it on every press. Update indexes dic_scrollrect and
 * dic_station by data_prefs.age, so it relies on ReflushAge having built that entry first.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TwoPackCtl : SceneBase
{
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened instance.
    /// </summary>
    public static TwoPackCtl instance = null;
    private RectTransform mRtranStar;
    /// <summary>
    /// Pool of twinkling star images on the current map; UpdateStar grows it to at most 25 and
    /// reuses faded entries.
    /// </summary>
    private List<StarData> stars = new List<StarData>();
    /// <summary>
    /// 小博士
    /// </summary>
    private TwoPackKbao mKbao;
    /// <summary>
    /// 三个课程级别切换按钮
    /// </summary>
    private Button[] mBtnClass;
    /// <summary>
    /// 游戏类型切换按钮
    /// </summary>
    private Button freeTypeBtn;
    private ScrollRect mScrollRoot;
    /// <summary>
    /// Scroll content for each course level, keyed by age. ReflushAge creates an entry the first
    /// time a level is shown, and this code never removes one.
    /// </summary>
    private Dictionary<int, RectTransform> dic_scrollrect = new Dictionary<int, RectTransform>();
    /// <summary>
    /// Stations of each level's map, sorted left to right by local x when the map is built.
    /// </summary>
    private Dictionary<int, List<TwoPackStation>> dic_station = new Dictionary<int, List<TwoPackStation>>();
    private TwoPackStationFx mFxStation;
    private TwoPackPlayerPrefsData data_prefs;
    /// <summary>
    /// Phase that advances over time; Update turns it into a pulsing alpha for locked stations.
    /// </summary>
    private float m_update_color = 0;
    /// <summary>
    /// 0 means a press scrolls the map; 1 means the press hit the map's ground collider and steers
    /// the character instead.
    /// </summary>
    private int m_control_type = 0;
    /// <summary>
    /// Which edge board a press is pulling: -1 for the left board at the map's start, 1 for the
    /// right board at its end, 0 for neither.
    /// </summary>
    private int m_drag_age_board = 0;
    /// <summary>
    /// The two colors share the same RGB and differ only in alpha (0 and 255), so lerping between
    /// them turns drag distance into board opacity.
    /// </summary>
    private Color32 m_drag_age_color0 = new Color32(62, 100, 212, 0);
    private Color32 m_drag_age_color1 = new Color32(62, 100, 212, 255);
    /// <summary>
    /// Local x of the press that started an edge drag; later mouse x values are measured against
    /// it.
    /// </summary>
    private float m_drag_age_board_posx = 0;
    private Image[] mScreenBoard = new Image[2];
    private Image mImgCoin;
    private RectTransform mRtranCoin;
    private List<Image> mCoinNums = new List<Image>();
    private Button mBtnLanguage;
    public RawImage mShot;           //截屏图
    public Button mButtonShot;       //截屏按钮
    /// <summary>
    /// Writes a default-constructed record when the key is absent, so the read below always has a
    /// string. If parsing fails, a fresh default is used in memory, and the stored string stays as
    /// it is until SavePrefsData next runs.
    /// </summary>
    void Awake()
    {
        instance = this;
        //default
        if (!PlayerPrefs.HasKey("TwoPackPlayerPrefsData"))
        {
            PlayerPrefs.SetString("TwoPackPlayerPrefsData", JsonMapper.ToJson(new TwoPackPlayerPrefsData()));
        }
        try
        {
            data_prefs = JsonMapper.ToObject<TwoPackPlayerPrefsData>(PlayerPrefs.GetString("TwoPackPlayerPrefsData"));
        }
        catch
        {
            data_prefs = new TwoPackPlayerPrefsData();
        }
    }

    /// <summary>
    /// freeTypeBtn is only created by InitUI, so this check is skipped on the first enable and for
    /// guests. On later enables, such as through Show, the button is visible only when Pattern is
    /// 1.
    /// </summary>
    override protected void OnEnable()
    {
        PlayBgMusic();
        if(freeTypeBtn != null)
        {
            if (StudentInfo.Get().Pattern == 1)
            {
                freeTypeBtn.gameObject.SetActive(true);
            }
            else
            {
                freeTypeBtn.gameObject.SetActive(false);
            }
        }
    }
    override protected void OnDisable()
    {
        StopBgMusic();
    }
    /// <summary>
    /// Order matters: Init builds the first map before FlushCoinNums and the boards, and InitUI
    /// runs only for non-guest users.
    /// </summary>
    void Start()
    {
         
        Debug.Log("Two Pack Ctrl   Start");
        Init();
        FlushCoinNums();
        // Two sliced 215x960 boards start fully transparent and are revealed only while a drag is
        // pulled past an end of the map.
        for (int i = 0; i < 2; ++i)
        {
            mScreenBoard[i] = UguiMaker.newImage("mScreenBoard", transform, "twopack_sprite", "scene_broad");
            mScreenBoard[i].type = Image.Type.Sliced;
            mScreenBoard[i].rectTransform.sizeDelta = new Vector2(215, 960);
            mScreenBoard[i].color = m_drag_age_color0;
        }
        // Both pivots sit at the left-middle. Board 0 starts at the left screen edge and extends
        // right. Board 1 starts at the right edge and, after the 180-degree rotation below,
        // extends leftward into the screen.
        mScreenBoard[0].rectTransform.pivot = new Vector2(0, 0.5f);
        mScreenBoard[0].rectTransform.anchoredPosition = new Vector2(Common.gWidth * -0.5f, 0);
        mScreenBoard[1].rectTransform.pivot = new Vector2(0, 0.5f);
        mScreenBoard[1].rectTransform.anchoredPosition = new Vector2(Common.gWidth * 0.5f, 0);
        mScreenBoard[1].transform.localEulerAngles = new Vector3(0, 0, 180);

        // A userid of -1 takes the guest path: only a return-to-login button is added and the
        // level selector is hidden. InitUI is skipped, so freeTypeBtn stays null.
        if(StudentInfo.Get().userid == -1)//游客
        {
            Button btnReturn = UguiMaker.newButton("btnReturn", transform.Find("UI"), "online_sprite", "icon_back_nor");
            btnReturn.image.rectTransform.anchoredPosition = new Vector2(Common.gWidth * -0.5f + 60f, Common.gHeight * 0.5f - 60);
            btnReturn.transition = Selectable.Transition.SpriteSwap;
            var spriteState = new SpriteState();
            spriteState.disabledSprite = ResManager.GetSprite("online_sprite", "icon_back_nor");
            spriteState.highlightedSprite = ResManager.GetSprite("online_sprite", "icon_back_nor");
            spriteState.pressedSprite = ResManager.GetSprite("online_sprite", "icon_back_press");
            btnReturn.spriteState = spriteState;
            btnReturn.onClick.AddListener(() =>
            {
                SoundManager.instance.PlayShort("button_down");
                // The 0.2 s delay gives the click sound time to play before the login scene opens.
                RuntimeInvoke.InvokePlay(0.2f, () =>
                {
                    SceneManager.Get().OpenScene(SceneBaseEnum.Login);
                });
            });
            //年龄等级选择框隐藏
            transform.Find("UI/class_select").gameObject.SetActive(false);
        }
        else//本地以及家长版
        {
            InitUI();
        }
    }
    // Update is called once per frame
    void Update()
    {
        // While any of these popups is open, input is ignored and the character's step sound
        // stops. In these frames the scroll position is neither recorded nor saved.
        if (PopUIManager.IsShow(PopEnum.GameShot) || PopUIManager.IsShow(PopEnum.PayGame) || PopUIManager.IsShow(PopEnum.TrainShot) || PopUIManager.IsShow(PopEnum.About) ||
            PopUIManager.IsShow(PopEnum.ModifyInfo) || PopUIManager.IsShow(PopEnum.UpdateApk))
        {
            mKbao.StopSoundStep();
            return;
        }

        Vector3 vMouseLocalPos = Common.getMouseLocalPos(transform);
        // The character is refreshed against the current level's content every frame before input
        // is handled.
        mKbao.Flush(dic_scrollrect[data_prefs.age]);

        // On press, the ray hits decide the mode. A hit on the character forces 0 and ends the
        // search. A collider whose name contains "ScrollRect" sets 1; that is the map root
        // instantiated from the TwoPack_ScrollRect prefab, which carries the ground BoxCollider.
        // Steering mode disables the ScrollRect so the drag does not also scroll the map.
        if (Input.GetMouseButtonDown(0))
        {
            m_control_type = 0;
            foreach (RaycastHit hit in Common.getMouseRayHits())
            {
                if (null != hit.collider.gameObject.GetComponent<TwoPackKbao>())
                {
                    m_control_type = 0;
                    break;
                }
                else if (hit.collider.gameObject.name.Contains("ScrollRect"))
                {
                    m_control_type = 1;
                }
            }
            switch (m_control_type)
            {
                case 0: mScrollRoot.enabled = true; break;
                case 1: mScrollRoot.enabled = false; break;
            }
        }
        if (m_control_type == 1)
        {
            if (Input.GetMouseButton(0))
            {
                // While held in steering mode, the character's target x is updated only every
                // fifth frame.
                if (Time.frameCount % 5 == 0)
                {
                    mKbao.SetGoPos(vMouseLocalPos.x, dic_scrollrect[data_prefs.age]);
                }
            }
        }
        if (Input.GetMouseButtonDown(0) && m_control_type == 0)
        {
            // This detects whether the map rests at one of its ends. x within 10 of 0 means the
            // left end. For the right end, |x| + gWidth - width must be within 10; for example,
            // width 3000 and gWidth 1280 give the end at x = -1720, and 1720 + 1280 - 3000 = 0.
            if (10 > Mathf.Abs(dic_scrollrect[data_prefs.age].anchoredPosition.x))
            {
                m_drag_age_board = -1;
                m_drag_age_board_posx = vMouseLocalPos.x;
            }
            else if (10 > Mathf.Abs(Mathf.Abs(dic_scrollrect[data_prefs.age].anchoredPosition.x) + Common.gWidth - dic_scrollrect[data_prefs.age].sizeDelta.x))
            {
                m_drag_age_board = 1;
                m_drag_age_board_posx = vMouseLocalPos.x;
            }
            else
            {
                m_drag_age_board = 0;
            }
        }
        switch (m_drag_age_board)
        {
            case -1:
                if (Input.GetMouseButton(0))
                {
                    // Opacity is the rightward drag distance over a third of the screen width.
                    // Color.Lerp clamps t to 0..1, so with gWidth 1280 a drag of about 213 px
                    // gives half opacity, and dragging left keeps it at 0.
                    mScreenBoard[0].color = Color.Lerp(m_drag_age_color0, m_drag_age_color1, (vMouseLocalPos.x - m_drag_age_board_posx) / (Common.gWidth / 3));
                }
                if (Input.GetMouseButtonUp(0))
                {
                    m_drag_age_board = 0;
                    // On release, the previous level is chosen only if one exists (age > 0) and
                    // the board was pulled past half opacity. Otherwise the board fades out in the
                    // default branch.
                    if (0 < data_prefs.age)
                    {
                        float check_alpha = 0.5f;
                        if (check_alpha < mScreenBoard[0].color.a)
                        {
                            ReflushAge(data_prefs.age - 1);
                        }
                    }
                }
                break;
            case 1:
                if (Input.GetMouseButton(0))
                {
                    // This mirrors the left board: distance is measured leftward from the press,
                    // and on release it advances only while age is below 2.
                    mScreenBoard[1].color = Color.Lerp(m_drag_age_color0, m_drag_age_color1, (m_drag_age_board_posx - vMouseLocalPos.x) / (Common.gWidth / 3));
                }
                if (Input.GetMouseButtonUp(0))
                {
                    m_drag_age_board = 0;
                    if (2 > data_prefs.age)
                    {
                        float check_alpha = 0.5f;
                        if (check_alpha < mScreenBoard[1].color.a)
                        {
                            ReflushAge(data_prefs.age + 1);
                        }
                    }
                }
                break;
            default:
                // With no edge drag, every fifth frame both boards lose 10% of their alpha until
                // it drops to 0.01 or below. A fully opaque board needs 44 steps, about 220
                // frames, to get there.
                if (Time.frameCount % 5 == 0)
                {
                    for (int i = 0; i < 2; ++i)
                    {
                        if (mScreenBoard[i].color.a > 0.01f)
                        {
                            mScreenBoard[i].color = new Color(mScreenBoard[i].color.r, mScreenBoard[i].color.g, mScreenBoard[i].color.b, mScreenBoard[i].color.a * 0.9f);
                        }
                    }
                }
                break;
        }

        //锁定按钮
        if (Time.frameCount % 2 == 0)
        {
            // Every other frame the phase advances by 4 times deltaTime. |sin| of it gives an
            // alpha that pulses between 0 and 1 once per π of phase, applied only to stations
            // still locked.
            m_update_color += Time.deltaTime * 4;
            Color color_falloff = new Color(0, 1, 0.91f, Mathf.Abs(Mathf.Sin(m_update_color)));
            for (int i = 0; i < dic_station[data_prefs.age].Count; ++i)
            {
                if (dic_station[data_prefs.age][i].IsLock())
                {
                    dic_station[data_prefs.age][i].SetLockColor(color_falloff);
                }
            }
            // The scroll x of the current level is truncated to int into that level's slot every
            // other frame. It reaches PlayerPrefs only through the save on the next press.
            data_prefs.posx_scrollrect[data_prefs.age] = ((int)dic_scrollrect[data_prefs.age].anchoredPosition.x);
        }
        if (Input.GetMouseButtonDown(0))
        {
            SavePrefsData();
        }

        UpdateStar();
    }
    /// <summary>
    /// Refreshes the status tag of every Body station on one level's map. The dictionary indexer
    /// throws if that level's map has not been built yet.
    /// </summary>
    public void FlushStation(int age)
    {
        Debug.LogError("jjjjjj");
        for (int i = 0; i < dic_station[age].Count; ++i)
        {
            if (dic_station[age][i].mGameType == GameType.Body)
            {
                //title
                dic_station[age][i].FlushStatusTag();
            }
        }
    }

    IEnumerator TOpenMySelf()
    {
        string url = "http://www.describe-host.example/pages/describe.html";
        WWW www = new WWW(url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(www.error);
        }
        else
        {
            GameObject WebView = GameObject.Find("WebView");
            if (WebView == null)
            {
                WebView = new GameObject("WebView");
            }
        }
    }
    /// <summary>
    /// Serializes the whole record under the same key Awake reads, so the chosen level and each
    /// level's scroll position survive restarts.
    /// </summary>
    public void SavePrefsData()
    {
        PlayerPrefs.SetString("TwoPackPlayerPrefsData", JsonMapper.ToJson(data_prefs));
    }
    /// <summary>
    /// Guests with a stored "touries" level start on that level, and StudentInfo is told about it
    /// first. Everyone else starts on the last saved age. Because no map exists yet, ReflushAge
    /// always builds here.
    /// </summary>
    public void Init()
    {

        mScrollRoot = transform.Find("ScrollRoot").GetComponent<ScrollRect>();
       
        if(StudentInfo.Get().userid ==-1 && PlayerPrefs.HasKey("touries")) //游客 2-3S
        {
            int level = PlayerPrefs.GetInt("touries");
            Debug.Log("get游客数据++++++++++++++++++");
            StudentInfo.Get().SetTouristCoure(level);
            ReflushAge(level);
        }
        else
        {
            ReflushAge(data_prefs.age);
        }
    }

    /// <summary> 右侧功能按钮 </summary>
    public void InitUI()
    {
        // add_x is the spacing between the top-right buttons. Counting from gWidth/2 - 100, the
        // "about" button sits at offset 0, medal at 125, settings at 250 and shop at 375. With
        // gWidth 1280 that gives x = 540, 415, 290 and 165. Pivot y = 1 hangs each button from the
        // top edge.
        var add_x = 0;
        if (Common.gIsMinProcess)
        {
            add_x = 125;
        }
        else
        {
            add_x = 125;
        }

        //购物
        Button btnBuy = UguiMaker.newButton("btnBuy", transform.Find("UI"), "online_sprite", "home_icon_cart_nor");
        btnBuy.image.rectTransform.pivot = new Vector2(0.5f, 1);
        btnBuy.image.rectTransform.anchoredPosition = new Vector2(Common.gWidth * 0.5f - 100 - add_x - add_x - add_x, Common.gHeight * 0.5f);
        btnBuy.image.rectTransform.sizeDelta = new Vector2(100, 87);
        var shopFrame = btnBuy.gameObject.AddComponent<SpriteFrame>();
        shopFrame.SetData("online_sprite", "cart_animation_", 0, 24, 3);
        btnBuy.transform.localScale = Vector3.one * 0.8f;
        btnBuy.transform.localScale = Vector3.one * 0.8f;

        //购物文字
        Text txtBuy = UguiMaker.newText("shopTxt", btnBuy.transform);
        txtBuy.transform.localScale = Vector3.one;
        txtBuy.text = "购买";
        txtBuy.font = Global.instance.mFontUI_Big;
        txtBuy.alignment = TextAnchor.MiddleCenter;
        txtBuy.fontSize = 26;
        txtBuy.fontStyle = FontStyle.Normal;
        txtBuy.color = Color.white;
        txtBuy.rectTransform.sizeDelta = new Vector2(80, 80);
        txtBuy.rectTransform.anchoredPosition = new Vector2(0, -63);
        txtBuy.raycastTarget = false;

        // The click does nothing without a network. After the sound's 0.2 s delay, a parent lock
        // first requires a name: a user without one gets the info editor. A user with a name gets
        // the lock popup, whose callback opens the shop and destroys this scene. Without a lock,
        // both happen at once.
        btnBuy.onClick.AddListener(() =>
        {
            if (TipServer.NetAvailable())
            {
                Debug.LogError("购物");
                SoundManager.instance.PlayShort("button_down");
                RuntimeInvoke.InvokePlay(0.2f, () =>
                {
                    if (Global.instance.mParentLock)
                    {
                        if (string.IsNullOrEmpty(StudentInfo.Get().name))
                        {
                            Debug.Log("判断名字是否设置过");
                            PopUIManager.Open(PopEnum.ModifyInfo);
                        }
                        else
                        {
                            LockChildCtl lockChild = PopUIManager.Open(PopEnum.LockChild) as LockChildCtl;
                            lockChild.mCallback = new Action(() =>
                            {
                                SceneManager.Get().OpenScene(SceneBaseEnum.Shop);

                                SceneManager.Get().DestroyScene(SceneBaseEnum.Twopack);
                            });
                        }

                    }
                    else
                    {
                        SceneManager.Get().OpenScene(SceneBaseEnum.Shop);                 
                        SceneManager.Get().DestroyScene(SceneBaseEnum.Twopack);
                    }

                });
            }

        });

        //设置
        Button btnSetting = UguiMaker.newButton("btnSetting", transform.Find("UI"), "online_sprite", "home_icon_set_nor");
        btnSetting.transition = Selectable.Transition.SpriteSwap;
        btnSetting.image.rectTransform.pivot = new Vector2(0.5f, 1);
        btnSetting.image.rectTransform.anchoredPosition = new Vector2(Common.gWidth * 0.5f - 100 - add_x - add_x, Common.gHeight * 0.5f);
        var homeState = new SpriteState();
        homeState.pressedSprite = ResManager.GetSprite("online_sprite", "home_icon_set_press");
        homeState.highlightedSprite = ResManager.GetSprite("online_sprite", "home_icon_set_nor");
        homeState.disabledSprite = ResManager.GetSprite("online_sprite", "home_icon_set_nor");
        btnSetting.spriteState = homeState;
        btnSetting.transform.localScale = Vector3.one * 0.8f;
        //设置文字
        Text txtHome = UguiMaker.newText("homeTxt", btnSetting.transform);
        txtHome.transform.localScale = Vector3.one;
        txtHome.text = "家长";
        txtHome.font = Global.instance.mFontUI_Big;
        txtHome.alignment = TextAnchor.MiddleCenter;
        txtHome.fontSize = 26;
        txtHome.fontStyle = FontStyle.Normal;
        txtHome.color = Color.white;
        txtHome.rectTransform.sizeDelta = new Vector2(80, 80);
        txtHome.rectTransform.anchoredPosition = new Vector2(0, -55);
        txtHome.raycastTarget = false;

        // Same network check and delay as the shop button, but it opens the study-info scene and
        // leaves this scene in place. When the parent lock is on, this happens only through the
        // lock popup's callback.
        btnSetting.onClick.AddListener(() =>
        {
            if (TipServer.NetAvailable())
            {
                Debug.LogError("个人信息");
                SoundManager.instance.PlayShort("button_down");
                RuntimeInvoke.InvokePlay(0.2f, () =>
                {
                    if (Global.Get().mParentLock)
                    {
                        LockChildCtl lockChild = PopUIManager.Open(PopEnum.LockChild) as LockChildCtl;
                        lockChild.mCallback = new Action(() =>
                        {
                            SceneManager.Get().OpenScene(SceneBaseEnum.StudyInfo);
                        });
                    }
                    else
                    {
                        SceneManager.Get().OpenScene(SceneBaseEnum.StudyInfo);
                    }

                });
            }
        });

        //勋章
        Button btnMedal = UguiMaker.newButton("btnMedal", transform, "online_sprite", "11_30_home_icon_medal_nor");
        btnMedal.transition = Selectable.Transition.SpriteSwap;
        btnMedal.image.rectTransform.pivot = new Vector2(0.5f, 1);
        btnMedal.image.rectTransform.anchoredPosition = new Vector2(Common.gWidth * 0.5f - 100 - add_x, Common.gHeight * 0.5f);
        var medalState = new SpriteState();
        medalState.pressedSprite = ResManager.GetSprite("online_sprite", "11_30_home_icon_medal_press");
        medalState.highlightedSprite = ResManager.GetSprite("online_sprite", "11_30_home_icon_medal_nor");
        medalState.disabledSprite = ResManager.GetSprite("online_sprite", "11_30_home_icon_medal_nor");
        btnMedal.spriteState = medalState;
        btnMedal.transform.localScale = Vector3.one * 0.8f;

        //勋章文字
        Text txtMedal = UguiMaker.newText("MedalTxt", btnMedal.transform);
        txtMedal.transform.localScale = Vector3.one;
        txtMedal.text = "勋章";
        txtMedal.font = Global.instance.mFontUI_Big;
        txtMedal.alignment = TextAnchor.MiddleCenter;
        txtMedal.fontSize = 26;
        txtMedal.fontStyle = FontStyle.Normal;
        txtMedal.color = Color.white;
        txtMedal.rectTransform.sizeDelta = new Vector2(120, 80);
        txtMedal.rectTransform.anchoredPosition = new Vector2(0, -55);
        txtMedal.raycastTarget = false;

        // Opens the medal wall after the click-sound delay, only when the network is available; no
        // parent lock applies.
        btnMedal.onClick.AddListener(() =>
        {
            if (TipServer.NetAvailable())
            {
                SoundManager.instance.PlayShort("button_down");
                RuntimeInvoke.InvokePlay(0.2f, () =>
                {
                    SceneManager.Get().OpenScene(SceneBaseEnum.Medalwall);
                });
            }
        });

        //我的
        Button btnMySelf = UguiMaker.newButton("btnMySelf", transform, "online_sprite", "home_icon_myself_nor");
        btnMySelf.transition = Selectable.Transition.SpriteSwap;
        btnMySelf.image.rectTransform.pivot = new Vector2(0.5f, 1);
        btnMySelf.image.rectTransform.anchoredPosition = new Vector2(Common.gWidth * 0.5f - 100, Common.gHeight * 0.5f);
        var MySelfState = new SpriteState();
        MySelfState.pressedSprite = ResManager.GetSprite("online_sprite", "home_icon_myself_press");
        MySelfState.highlightedSprite = ResManager.GetSprite("online_sprite", "home_icon_myself_nor");
        MySelfState.disabledSprite = ResManager.GetSprite("online_sprite", "home_icon_myself_nor");
        btnMySelf.spriteState = MySelfState;
        btnMySelf.transform.localScale = Vector3.one * 0.8f;
        //我的文字
        Text txtMySelf = UguiMaker.newText("aboutmeTxt", btnMySelf.transform);
        txtMySelf.transform.localScale = Vector3.one;
        txtMySelf.text = "关于我们";
        txtMySelf.font = Global.instance.mFontUI_Big;
        txtMySelf.alignment = TextAnchor.MiddleCenter;
        txtMySelf.fontSize = 26;
        txtMySelf.fontStyle = FontStyle.Normal;
        txtMySelf.color = Color.white;
        txtMySelf.rectTransform.sizeDelta = new Vector2(120, 80);
        txtMySelf.rectTransform.anchoredPosition = new Vector2(0, -55);
        txtMySelf.raycastTarget = false;

        // Opens the about popup after the click-sound delay when the network is available; the
        // returned controller is not used further.
        btnMySelf.onClick.AddListener(() =>
        {
            if (TipServer.NetAvailable())
            {
                Debug.LogError("我的");
                SoundManager.instance.PlayShort("button_down");
                RuntimeInvoke.InvokePlay(0.2f, () =>
               {
                   PopAboutCtl about = PopUIManager.Open(PopEnum.About) as PopAboutCtl;
               });
            }
        });

        //游戏模式切换--右下角
        Button btnFreeClass = UguiMaker.newButton("game_type", this.transform, "public", "new_home_icon_freemodel_nor");
        btnFreeClass.transition = Selectable.Transition.SpriteSwap;
        btnFreeClass.image.SetNativeSize();
        var freeModeSprite = btnFreeClass.spriteState;
        freeModeSprite.pressedSprite = ResManager.GetSprite("public", "new_home_icon_freemodel_press");
        btnFreeClass.spriteState = freeModeSprite;
        btnFreeClass.transform.GetComponent<RectTransform>().SetAnchor(AnchorPresets.BottomRight, -80, 80);
        btnFreeClass.onClick.AddListener(() =>
        {
            Debug.LogError("课程切换");
            SoundManager.instance.PlayShort("button_down");
            ClkGameType();
        });
        freeTypeBtn = btnFreeClass;
        //判断模式whether free or pay
        if (StudentInfo.Get().Pattern == 0)
        {
            btnFreeClass.gameObject.SetActive(false);
        }
        else
        {
            btnFreeClass.gameObject.SetActive(true);
        }
    }
    /// <summary> 按钮：课程模式切换 </summary>
    public void ClkGameType()
    {
        // Finds the button by the name InitUI gave it and plays its click animation. It then
        // stores Train as the game type and opens the scene that matches the stored type.
        Transform btnz = transform.Find("game_type").transform;
        Global.instance.PlayBtnClickAnimation(btnz);
        SoundManager.instance.PlayShort("inputnumclick");
        PrefsPort.SetGameType(GameType.Train);
        switch (PrefsPort.GetGameType())
        {
            case GameType.Train:
                SceneManager.Get().OpenScene(SceneBaseEnum.Threepack);
                break;
            case GameType.Game:
                SceneManager.Get().OpenScene(SceneBaseEnum.Twopack);
                break;
        }
    }
    /// <summary> 显示 </summary>
    public void Show()
    {
        // Tears down what the previous game left behind: helper controllers, cached sprites, asset
        // bundles, all sound channels and the current-game reference. It then reactivates the
        // scene and forces ReflushAge, so locks and the highlighted station are re-evaluated even
        // when the level is unchanged.
        KbadyCtl.Destroy();
        ResManager.CleanSprite();
        AbManager.RemoveAllAb();
        FlushCoinNums();
        SoundManager.instance.StopBg();
        SoundManager.instance.StopBg2();
        SoundManager.instance.StopOnly();
        SoundManager.instance.StopTip();
        InputToolCtl.Destroy();
        TopTitleCtl.instance.mSoundTipData.Clean();
        Global.instance.SetFrameRateHighHigh();
        Global.instance.mCurrentGame = null;

        gameObject.SetActive(true);
        ReflushAge(data_prefs.age, true);
    }
    /// <summary> 所有游戏下载完成后，调用这个接口刷新 </summary>
    public void ReflushDownLoad(SceneEnum sceneEnum)
    {
        // GetComponentsInChildren skips inactive objects by default, so only stations on the
        // currently active map are scanned. Stations of type SingleItem are skipped; matching
        // stations have their download overlay hidden.
        TwoPackStation[] station = gameObject.GetComponentsInChildren<TwoPackStation>();
        for (int i = 0; i < station.Length; ++i)
        {
            if (station[i].mGameType == GameType.SingleItem) continue;
            if (station[i].mGameEnum == sceneEnum)
            {
                GameObject uiDownLoad = station[i].transform.Find("ui_download").gameObject;
                uiDownLoad.SetActive(false);
            }
        }
    }

    /// <summary> 课程等级切换 </summary>
     public void OnClkClass(int age)
    {
        SoundManager.instance.PlayShort("button_down");
        ReflushAge(age);
    }
    public void OnClkClassMsg()
    {
        SoundManager.instance.PlayShort("进去");
        // Opens the level description popup for the level currently shown.
        TwoPackPopClass.Open(data_prefs.age, base.transform);
    }
    /// <summary> 按钮对应的课程 0启蒙.1中辨.2大班 </summary>
    public void ReflushAge(int age, bool duress = false)
    {
        // The global current class and the selector label are updated even when the early return
        // below skips the rebuild.
        GlobalParam.current_class = age;
        //隐藏课程选择框
        transform.Find("UI/class_parent").gameObject.SetActive(false);
        transform.Find("UI/class_select/bg/Text").GetComponent<Text>().gameObject.SetActive(true);

        string currClassName = string.Empty;
        switch (age)
        {
            case 0:
                currClassName = "启蒙课程";
                break;
            case 1:
                currClassName = "基础课程";
                break;
            case 2:
                currClassName = "进阶课程";
                break;
            default:
                break;
        }
        // The label is "L" plus the number plus the level name; for example, age 1 gives "L1"
        // followed by the second name. Ages outside 0..2 get only "L" and the number.
        transform.Find("UI/class_select/bg/Text").GetComponent<Text>().text = "L" + age.ToString() + currClassName;

        //更改界面选择图片
        transform.Find("UI/class_select/bg/hand").transform.localRotation = new Quaternion(0, 0, 0, 0);

        Debug.Log("duress:" + duress + "  data_prefs.age:" + data_prefs.age + "  age" + age);
        // Without duress, reselecting the shown level returns here, provided its map already
        // exists. Show passes true so progress changes are still applied.
        if (false == duress)
        {
            if (data_prefs.age == age && dic_scrollrect.ContainsKey(age))
            {
                return;
            }
        }
        Debug.Log("zzzzzzzzzzzzzzzzzzzzzzzz");
        data_prefs.age = age;
        // A level's map is built only once per instance. Its prefab is chosen by age, and
        // SetAsFirstSibling places it first under the scroll root.
        if (false == dic_scrollrect.ContainsKey(age))//选中其他ScrollRect
        {
            Debug.Log("======================");
            Transform scroll_root = UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("ScenePrefab/TwoPack_ScrollRect" + age.ToString())).transform;
            scroll_root.SetParent(mScrollRoot.transform);
            scroll_root.SetAsFirstSibling();
            scroll_root.localScale = Vector3.one;
            RectTransform rtran = scroll_root.GetComponent<RectTransform>();
            rtran.anchoredPosition3D = Vector3.zero;
            // The saved scroll x is restored only for the first map built in this instance, and
            // only if it lies in (-width, 0]. For a 3000-wide map, -1500 is applied, while -3200
            // is ignored and the map stays at 0.
            if (0 == dic_scrollrect.Count)
            {
                if (-rtran.sizeDelta.x < data_prefs.posx_scrollrect[age] && data_prefs.posx_scrollrect[age] <= 0)
                {
                    rtran.anchoredPosition3D = new Vector3(data_prefs.posx_scrollrect[age], 0, 0);
                }
            }
            //碰撞体，防止小博士掉出去。
            BoxCollider box = scroll_root.gameObject.AddComponent<BoxCollider>();
            box.size = new Vector3(rtran.sizeDelta.x, 200);
            box.center = new Vector3(rtran.sizeDelta.x * 0.5f, -380, 0);
            dic_scrollrect.Add(age, rtran);
            TwoPackStation[] station = scroll_root.gameObject.GetComponentsInChildren<TwoPackStation>();
            List<TwoPackStation> arry_station = new List<TwoPackStation>();
            for (int i = 0; i < station.Length; ++i)
            {
                arry_station.Add(station[i]);
            }
            //坐标排序.最左最后
            arry_station.Sort((TwoPackStation x, TwoPackStation y) =>
           {
               if (x.transform.localPosition.x < y.transform.localPosition.x) return -1;
               if (x.transform.localPosition.x > y.transform.localPosition.x) return 1;
               return 0;
           });
            //记数做标题
            if (!GlobalParam.mDataPathEnum_Two.ContainsKey(age))
            {
                GlobalParam.mDataPathEnum_Two.Add(age, new List<SceneEnum>());
            }
            dic_station.Add(age, arry_station);
            // cnt is passed by ref, so each station's Init can advance one running number shared
            // across the level in left-to-right order. Every station except SingleItem ones is
            // also added to that level's global scene list.
            int cnt = 1;
            for (int i = 0; i < arry_station.Count; ++i)
            {
                arry_station[i].Init(ref cnt);
                if (arry_station[i].mGameType != GameType.SingleItem)
                {
                    GlobalParam.mDataPathEnum_Two[age].Add(arry_station[i].mGameEnum);
                }
            }
            //描述框
            scroll_root.Find("lesson/classbg").GetComponent<Button>().onClick.AddListener(OnClkClassMsg);
        }
        // Only the selected level's map stays active. The loop covers ages 0 to 2, which are all
        // ReflushAge names.
        for (int i = 0; i < 3; ++i)
        {
            if (false == dic_scrollrect.ContainsKey(i)) continue;
            dic_scrollrect[i].gameObject.SetActive(age == i);
        }

        mScrollRoot.content = dic_scrollrect[age];
        //变幻台标
        int index = 0;
        int subCount = 0;
        switch (age)
        {
            case 0:
                for (int i = 0; i < dic_station[age].Count; ++i)
                {
                    if (dic_station[age][i].mGameType == GameType.SingleItem) subCount++;
                    if (i <= StudentInfo.Get().mDataPath.mPlayIndex_Xiaoban + subCount)
                    {
                        dic_station[age][i].HideLock();
                        index = i;
                    }
                    else if (Global.instance.mLockCourse)
                    {
                        dic_station[age][i].ShowLock();
                    }
                }
                break;
            case 1:
                for (int i = 0; i < dic_station[age].Count; ++i)
                {
                    if (dic_station[age][i].mGameType == GameType.SingleItem) subCount++;
                    if (i <= StudentInfo.Get().mDataPath.mPlayIndex_Zhongban + subCount)
                    {
                        dic_station[age][i].HideLock();
                        index = i;
                    }
                    else if (Global.instance.mLockCourse)
                    {
                        dic_station[age][i].ShowLock();
                    }
                }
                break;
            case 2:
                for (int i = 0; i < dic_station[age].Count; ++i)
                {
                    if (dic_station[age][i].mGameType == GameType.SingleItem) subCount++;
                    if (i <= StudentInfo.Get().mDataPath.mPlayIndex_Daban + subCount)
                    {
                        dic_station[age][i].HideLock();
                        index = i;
                    }
                    else if (Global.instance.mLockCourse)
                    {
                        dic_station[age][i].ShowLock();
                    }
                }
                break;
        }
        // The station effect is created once and moved into the current map, just before its
        // "lesson" child.
        if (null == mFxStation)
        {
            mFxStation = (UguiMaker.newGameObject("mFxStation", transform)).AddComponent<TwoPackStationFx>();
        }
        if (mFxStation.transform.parent != dic_scrollrect[data_prefs.age].transform)
        {
            RectTransform rect_fx_station = mFxStation.GetComponent<RectTransform>();
            rect_fx_station.SetParent(dic_scrollrect[data_prefs.age].transform);
            rect_fx_station.SetSiblingIndex(dic_scrollrect[data_prefs.age].transform.Find("lesson").GetSiblingIndex());
            rect_fx_station.anchorMin = new Vector2(0, 0.5f);
            rect_fx_station.anchorMax = new Vector2(0, 0.5f);
            rect_fx_station.anchoredPosition = Vector2.zero;
        }
        // The star container is created once, then reparented under the current content's "bg" at
        // sibling 1. Stars already made move with it.
        if (null == mRtranStar)
        {
            mRtranStar = (UguiMaker.newGameObject("mRtranStar", transform)).GetComponent<RectTransform>();
            mRtranStar.anchorMin = new Vector2(0, 1);
            mRtranStar.anchorMax = new Vector2(0, 1);
        }
        mRtranStar.SetParent(mScrollRoot.content.Find("bg"));
        mRtranStar.SetSiblingIndex(1);
        mRtranStar.anchoredPosition = Vector2.zero;
        // The effect targets the last unlocked station, and plays there, only when that station is
        // a Body; otherwise it gets no target.
        if (dic_station[age][index].mGameType == GameType.Body)
        {
            mFxStation.SetTargetTran(dic_station[age][index].transform);
            dic_station[age][index].PlayFx();
        }
        else
        {
            mFxStation.SetTargetTran(null);
        }

        //小博士
        if (null == mKbao)
        {
            mKbao = (UguiMaker.newGameObject("kbao", mScrollRoot.transform)).AddComponent<TwoPackKbao>();

            var kPosSet = mKbao.GetComponent<RectTransform>();
            kPosSet.anchorMin = new Vector2(0F, 0.5F);
            kPosSet.anchorMax = new Vector2(0F, 0.5F);
        }
        mKbao.transform.SetParent(dic_scrollrect[age].transform);
        mKbao.transform.SetSiblingIndex(dic_scrollrect[age].transform.Find("bgfront").GetSiblingIndex());
        mKbao.transform.localScale = Vector3.one * 0.8f;
        mKbao.transform.localPosition = new Vector3(-dic_scrollrect[age].anchoredPosition.x + 200, -338, 0);
        mScrollRoot.velocity = Vector2.zero;
    }
    /// <summary>
    /// The old coin display is hidden on every call, while the new box and its digit images are
    /// built only on the first call. Each call then redraws the digits from GlobalParam.ComMoney.
    /// </summary>
    public void FlushCoinNums()
    {
        //关闭老的金币显示
        transform.Find("UI/coin").gameObject.SetActive(false);
        //添加新的金币显示
        Vector2 v = Vector2.zero;
        float off = 0;
        if (null == mImgCoin)
        {
            //bg
            mImgCoin = UguiMaker.newImage("mImgCoin", transform.Find("UI"), "math_particular_sprite", "bg_point_number");
            mImgCoin.rectTransform.pivot = new Vector2(1, 1);
            //size
            v = mImgCoin.rectTransform.sizeDelta;
            v.x = 280;
            v.y = 110;
            mImgCoin.rectTransform.sizeDelta = v;
            // With pivot (1, 1) and size 280x110, off = 1 * 140 + 1 * 55 = 195. Both coordinates
            // of the box's anchored position are shifted by this amount.
            off = ((mImgCoin.rectTransform.pivot.x - 0.5f) * 2) * (v.x * 0.5f) + ((mImgCoin.rectTransform.pivot.y - 0.5f) * 2) * (v.y * 0.5f);

            UguiMaker.newImage("symbol", mImgCoin.transform, "shop_sprite", "account");
            //pos
            RectTransform mRtran = mImgCoin.GetComponent<RectTransform>();
            v = new Vector2(Common.gWidth * 0.5f, Common.gHeight * 0.5f);
            v.x = v.x + off;
            v.y = -v.y + off;
            mRtran.anchoredPosition = v;
            mRtranCoin = mImgCoin.GetComponent<RectTransform>();
            //数字位置组合

            //个位数，十位数，百位数，千位数
            int bitCount = 5;
            for (int i = 0; i < bitCount; ++i)
            {
                RectTransform rect = UguiMaker.newImage("mImg" + i, mRtranCoin, "math_particular_sprite", i.ToString()).GetComponent<RectTransform>();
                rect.pivot = new Vector2(0, 0.5f);
                rect.anchoredPosition = new Vector2(100 + i * 30, 0);
                mCoinNums.Add(rect.GetComponent<Image>());
            }
        }

        // Images are filled from the right, ones digit last, and missing places on the left show
        // "0"; a sixth digit and beyond is not shown.
        var dicBit = Common.GetDigitfromIntDesc((int)GlobalParam.ComMoney);//也可以每次实时获取#
        // For example, 1234 draws 0,1,2,3,4, and 123456 draws 2,3,4,5,6.
        int bit = 5;
        int rest = (int)GlobalParam.ComMoney;
        for (int i = bit - 1; i >= 0; --i)
        {
            mCoinNums[i].sprite = ResManager.GetSprite("math_particular_sprite", (rest % 10).ToString());
            rest /= 10;
        }

    }
    /// <summary>
    /// Stops this scene's music, plays a sound and asks the Android bridge to open an activity in
    /// another app.
    /// </summary>
    public void ClkCoin()
    {
        Debug.LogError("ClkCoin()");
        StopBgMusic();
        SoundManager.instance.PlayShort("进去");

        AndroidDataCtl.DoAndroidFunc("OpenApp", "com.hp.parentmanager", "com.hp.kimilauncher.CoinMainActivity");
    }
    /// <summary>
    /// Flips the global English flag, swaps the button sprite to match, and stores 1 or 0 so the
    /// choice persists.
    /// </summary>
    private void OnClkLanguage()
    {
        SoundManager.instance.PlayShort("按钮2");

        if (ApkInfo.g_is_language_en)
        {
            ApkInfo.g_is_language_en = false;
            mBtnLanguage.image.sprite = ResManager.GetSprite("public", "cn_china");
            PlayerPrefs.SetInt("g_is_language_en", 0);
        }
        else
        {
            ApkInfo.g_is_language_en = true;
            mBtnLanguage.image.sprite = ResManager.GetSprite("public", "en_usa");
            PlayerPrefs.SetInt("g_is_language_en", 1);
        }
    }
    /// <summary>
    /// Toggles the level dropdown and flips the arrow. When opening, the child button whose index
    /// equals current_class is drawn opaque with white text, and the others are transparent with
    /// blue text. This relies on the child buttons being ordered by level number. A CrossFadeAlpha
    /// duration of 0 applies the alpha at once.
    /// </summary>
    public void ClkCourseSelect()
    {
        var btn_class = transform.Find("UI/class_parent");
        Transform hand = transform.Find("UI/class_select/bg/hand").transform;
        if (btn_class.gameObject.activeInHierarchy)
        {
            hand.localRotation = new Quaternion(0, 0, 0, 0);
            btn_class.gameObject.SetActive(false);
        }
        else
        {
            hand.localRotation = new Quaternion(0, 0, 180, 0);
            btn_class.gameObject.SetActive(true);

            Debug.Log("GlobalParam.current_classzzzzzzzzzzzzz:" + GlobalParam.current_class);
            Button[] menu_level = btn_class.transform.GetComponentsInChildren<Button>();
            for (int i = 0; i < menu_level.Length; i++)
            {
                if (GlobalParam.current_class != i)//不是当前课程
                {
                    menu_level[i].GetComponent<Image>().CrossFadeAlpha(0f, 0, false);
                    menu_level[i].GetComponentInChildren<Text>().color = new Color(36f / 255f, 108f / 255f, 159f / 255f, 1);
                }
                else
                {
                    menu_level[i].GetComponent<Image>().CrossFadeAlpha(1f, 0, false);
                    menu_level[i].GetComponentInChildren<Text>().color = new Color(1, 1, 1, 1);
                }
            }
        }
    }
    /// <summary> 关闭截屏按钮 </summary>
    public bool CloseShot()
    {
        // Returns whether the panel was showing before it was hidden. StopCoroutine with a string
        // stops only coroutines started by that same name.
        bool result = mShot.transform.parent.gameObject.activeSelf;
        mShot.transform.parent.gameObject.SetActive(false);
        StopCoroutine("TScaleBtnShot");
        return result;
    }
    /// <summary> 打开截屏按钮 </summary>
    public void OpenShot(SceneEnum scene)
    {
        // Statuses 0, 2 and 3 open the preview popup: a signed-in user gets it only while under
        // the play time or count limit, and a guest always gets it. Any other status shows a tip
        // instead when course locking is on; otherwise it follows the same rules.
        switch (StudentInfo.Get().mDataGame[scene].status)
        {
            case 0://满星
            case 2://可进入
            case 3:
                if (StudentInfo.Get().userid != -1)
                {
                    if (!StudentInfo.Get().IsOverGameTimeOrCount(false))
                    {
                        (PopUIManager.Open(PopEnum.GameShot) as PopGameShotCtl).Flush(scene);
                    }
                }
                else
                {
                    (PopUIManager.Open(PopEnum.GameShot) as PopGameShotCtl).Flush(scene);
                }
                break;
            default:
                if (Global.instance.mLockCourse)
                {
                    TipServer.Create().SetMsg("未购买");
                }                   
                else if (StudentInfo.Get().userid != -1)
                {
                    if (!StudentInfo.Get().IsOverGameTimeOrCount(false))
                    {
                        (PopUIManager.Open(PopEnum.GameShot) as PopGameShotCtl).Flush(scene);
                    }
                }
                else
                {
                    (PopUIManager.Open(PopEnum.GameShot) as PopGameShotCtl).Flush(scene);
                }

                break;
        }

    }

    /// <summary> 进游戏 </summary>
    public void OpenScene()
    {
        // Stops this scene's coroutines, closes the preview and hides the scene. It then
        // instantiates the prefab named after g_begin_scene under the canvas's "scene" node. Two
        // scenes share one controller and are told apart by isMarket.
        StopAllCoroutines();
        SoundManager.instance.PlayShort("音效0");
        CloseShot();
        gameObject.SetActive(false);
        Global.instance.mCurrentGame = UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("ScenePrefab/" + ApkInfo.g_begin_scene.ToString()));
        UguiMaker.InitGameObj(Global.instance.mCurrentGame,
                              Global.instance.mCanvasScene.Find("scene"),
                              ApkInfo.g_begin_scene.ToString(),
                              Vector3.zero,
                              Vector3.one);
        Global.instance.mCurrentGame.SetActive(true);
        Global.instance.SetFrameRateHigh();

        switch (ApkInfo.g_begin_scene)
        {
            case SceneEnum.Shopping: ShoppingCtr.isMarket = false; break;
            case SceneEnum.HappySuperMarket: ShoppingCtr.isMarket = true; break;
        }
    }
    /// <summary>
    /// The scale is 1.5 + (sin - 1) * 0.05, which swings between 1.4 and 1.5. The phase grows 0.2
    /// per step, so a full cycle takes about 31 steps of at least 0.01 s each.
    /// </summary>
    IEnumerator TScaleBtnShot()
    {
        float frame = 0;
        float scale = 0;
        while (true)
        {
            scale = 1.5f + (Mathf.Sin(frame) - 1) * 0.5f * 0.1f;
            mButtonShot.transform.localScale = new Vector3(scale, scale, 1);
            frame += 0.2f;
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Subtracting this each frame lowers a star's alpha by 0.005 and leaves its RGB unchanged.
    /// Fading from 0.7 to the 0.05 reuse threshold takes 130 frames.
    /// </summary>
    Color color_falloff = new Color(0, 0, 0, 0.005f);
    private void UpdateStar()
    {
        // Stars past their timeEnd fade a little each frame. The first star at or below 0.05 alpha
        // is picked for reuse; if there is none, a new one is added while there are fewer than 25.
        // So at most one star is respawned per frame.
        StarData fall = null;
        for (int i = 0; i < stars.Count; ++i)
        {
            if (null == fall)
            {
                if (stars[i].img.color.a <= 0.05f)
                {
                    fall = stars[i];
                }
            }
            if (stars[i].img.color.a > 0.05f && stars[i].timeEnd < Time.timeSinceLevelLoad)
            {
                stars[i].img.color -= color_falloff;
            }
        }
        if (null == fall && 25 > stars.Count)
        {
            fall = new StarData();
            fall.img = UguiMaker.newImage("start", mRtranStar, "twopack_sprite", "star_png");
            stars.Add(fall);
        }
        if (null != fall)
        {
            // A respawned star holds for 2 to 5 s and starts at 0.1 to 0.7 alpha. It is placed at
            // a random x across the content's width, with a random y from Random.Range(0, -300),
            // and grows from zero scale over 0.5 s at a random angle.
            fall.timeEnd = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2.0f, 5.0f);
            fall.img.color = new Color(1, 1, 1, UnityEngine.Random.Range(0.1f, 0.7f));
            fall.img.rectTransform.anchoredPosition = new Vector2(UnityEngine.Random.Range(0, mScrollRoot.content.sizeDelta.x), UnityEngine.Random.Range(0, -300));
            fall.img.transform.localScale = Vector3.zero;
            fall.img.transform.DOScale(UnityEngine.Random.Range(0.4f, 1f) * Vector3.one, 0.5f);
            fall.img.transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 360));
        }
    }
}

/*
 * Runs a tap-the-animal scene in which each round asks the player to tap the animal tagged forward
 * and then the one tagged back. ADbg slides two side images in from off screen and later slides
 * them out. AnimalDanceCtrl builds the background and sound, then runs level objects in turn.
 * AnimalDanceLevel1 plays three rounds selected by id. Each round spawns two animals, each with a
 * shadow, a music marker and a text label that share the animal's name, so later steps find them
 * with Find by that name. Levels reach the controller through the static gInstanse to play sounds
 * and to report the end of the level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Lives on the background image and owns its two side images. Init must run first because it fills
/// the four positions that TInit and both slide coroutines read.
/// </summary>
public class ADbg : MonoBehaviour {
    /// <summary>
    /// Left side image, with pivot at its top-left. It stays null until TInit has built it about
    /// 0.1 s after Init, so CtrlOut must not run before then.
    /// </summary>
    private RectTransform lzl
    {
        get;
        set;
    }
    /// <summary>
    /// Right side image, with pivot at its top-right, so its position marks its top-right corner.
    /// </summary>
    private RectTransform lzr
    {
        get;
        set;
    }
    
    /// <summary>
    /// The in positions sit on the parent's left and right edges at half its height. The out
    /// positions sit 364 units further outward.
    /// </summary>
    private Vector2 outRight, outLeft, inRight, inLeft;
    
    public void Init()
    {
        // Example: with gWidth 1280 and gHeight 720, outRight is (1004, 360) and inRight is (640,
        // 360).
        outRight = new Vector2(Common.gWidth * 0.5f + 364, Common.gHeight * 0.5f);
        outLeft = new Vector2(Common.gWidth * -0.5f - 364, Common.gHeight * 0.5f);
        inRight = new Vector2(Common.gWidth * 0.5f, Common.gHeight * 0.5f);
        inLeft = new Vector2(Common.gWidth * -0.5f, Common.gHeight * 0.5f);
        StartCoroutine(TInit());
    }
    
    private IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        // Entries line up by index: 0 is the left image starting at outLeft, and 1 is the right
        // image starting at outRight.
        string[] lz = new string[] { "lzl", "lzr" };
        Vector2[] pos = new Vector2[] { outLeft, outRight };
        for (int i = 0; i < 2; i++)
        {
            RectTransform _temp = null;
            _temp = UguiMaker.newRawImage("lzl", transform, "animaldance_texture", lz[i]).GetComponent<RectTransform>();
            UguiMaker.InitGameObj(_temp.gameObject, transform, lz[i], pos[i], Vector3.one);
            // The top-outer-corner pivots make an in position put each image's outer top corner on
            // the parent's edge.
            if (i == 1)
            {
                lzr = _temp;
                _temp.pivot = new Vector2(1, 1);
            }
            else
            {
                lzl = _temp;
                _temp.pivot = new Vector2(0, 1);
            }
            // Images appear one every 0.1 s.
            yield return wfs;
        }
        // The slide-in starts only after both images exist, because Enter writes to both.
        CtrlEnter();
    }
    
    public void CtrlEnter()
    {
        StartCoroutine(Enter());
    }
    
    private IEnumerator Enter()
    {
        yield return new WaitForSeconds(0.1f);
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // i runs 0, 0.02, and so on, about 51 steps, each lasting at least 0.01 s and one frame. p
        // = sin(πi/2) eases out: at i = 0.5, p ≈ 0.71, so half the steps cover about 71% of the
        // path.
        for (float i = 0; i <= 1; i += 0.02f)
        {
            p = Mathf.Sin(0.5f * Mathf.PI * i);
            lzl.anchoredPosition = Vector2.Lerp(outLeft, inLeft, p);
            lzr.anchoredPosition = Vector2.Lerp(outRight, inRight, p);
            yield return wf;
        }
        // Adding 0.02 repeatedly in float may end the loop just short of 1, so the images are
        // snapped to their final positions.
        lzl.localPosition = inLeft;
        lzr.localPosition = inRight;
    }
    
    /// <summary>
    /// Reverses Enter and is called by AnimalDanceLevel1 after its third round.
    /// </summary>
    public void CtrlOut()
    {
        StartCoroutine(LeaveOut());
    }
    
    private IEnumerator LeaveOut()
    {
        yield return new WaitForSeconds(0.1f);
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // A step of 0.04 gives about 26 steps, half as many as Enter, so the exit takes roughly
        // half as long.
        for (float i = 0; i <= 1; i += 0.04f)
        {
            p = Mathf.Sin(0.5f * Mathf.PI * i);
            lzl.localPosition = Vector3.Lerp(inLeft, outLeft, p);
            lzr.localPosition = Vector3.Lerp(inRight, outRight, p);
            yield return wf;
        }
        // Snaps to the off-screen positions in case the loop stopped short of p = 1.
        lzl.localPosition = outLeft;
        lzr.localPosition = outRight;
    }
}

/// <summary>
/// 动物跳舞
/// 简单逻辑
/// 交互
/// 点点点。
/// 只前后
/// </summary>
public class AnimalDanceCtrl : BaseScene
{
    /// <summary>
    /// Set in Awake, so it exists before any Start runs. Level components use it for mSound and the
    /// finish callbacks. If there are two instances, the last Awake wins.
    /// </summary>
    public static AnimalDanceCtrl gInstanse;
    
    /// <summary>
    /// Created by SetLevel(1) and destroyed by CallBackFinish1.
    /// </summary>
    [HideInInspector]
    public AnimalDanceLevel1 AD1;
    
    /// <summary>
    /// Created by SetLevel(2) and destroyed by Reset.
    /// </summary>
    [HideInInspector]
    public AnimalDanceLevel2 AD2;
    
    /// <summary>
    /// Added in TInit the first time. Levels play every sound through it.
    /// </summary>
    [HideInInspector]
    public SoundManager mSound;

    private RawImage bg
    {
        get;
        set;
    }
    
    /// <summary>
    /// Holds the level number last passed to SetLevel.
    /// </summary>
    private int mGuakaData;

    void Awake()
    {
        gInstanse = this;
    }

    /// <summary>
    /// The scene type and load event are set synchronously. Building the scene is deferred to
    /// TInit.
    /// </summary>
    void Start()
    {
        mSceneType = SceneEnum.AnimalDance;
        CallLoadFinishEvent();
        StartCoroutine(TInit());
    }
    private IEnumerator TInit()
    {
        // The null check keeps a repeated TInit from stacking a second background.
        if (bg == null)
        {
            bg = UguiMaker.newRawImage("bg", this.transform, "animaldance_texture", "bg");
            UguiMaker.InitGameObj(bg.gameObject, transform, "bg", Vector3.zero, Vector3.one);
            bg.SetNativeSize();
            // ADbg sits on the object named bg, which lets AnimalDanceLevel1 find it later with
            // transform.parent.Find("bg").
            ADbg a = bg.gameObject.AddComponent<ADbg>();
            a.Init();
        }
        yield return new WaitForSeconds(1);
        mGuakaData = 1;
        // The level's first coroutine starts with a 0.1 s wait. mSound is therefore assigned below
        // before the level first plays a sound through it.
        SetLevel(mGuakaData);
        if (mSound == null)
        {
            mSound = gameObject.AddComponent<SoundManager>();
            mSound.SetAbName("animaldance_sound");
        }
        mSound.PlayBg("bgmusic_loop6", "bgmusic_loop6", 0.1f);
        yield return new WaitForSeconds(1);
        TopTitleCtl.instance.Reset();
        TopTitleCtl.instance.SetFontSizeEn(30);
    }
    
    /// <summary>
    /// Each level object is created only when missing, and Init runs on every call. Numbers other
    /// than 1 and 2 are only recorded.
    /// </summary>
    public void SetLevel(int _guankaData)
    {
        mGuakaData = _guankaData;
        switch (_guankaData)
        {
            case 1:
                if (AD1 == null)
                {
                    AD1 = UguiMaker.newGameObject("guanka1", transform).AddComponent<AnimalDanceLevel1>();
                }
                AD1.Init();
                break;
            case 2:
                if (AD2 == null)
                {
                    AD2 = UguiMaker.newGameObject("guanka2", transform).AddComponent<AnimalDanceLevel2>();
                }
                AD2.Init();
                break;
            default:
                
                break;
        }
    }
    
    /// <summary>
    /// Called when level 1's third round ends. It removes level 1, awards a star and starts level
    /// 2.
    /// </summary>
    public void CallBackFinish1()
    {
        Destroy(AD1.gameObject);
        TopTitleCtl.instance.AddStar();
        SetLevel(2);
    }
    
    /// <summary>
    /// Ends the game: awards a star, stops the music and shows the game-over panel with Reset as
    /// its callback.
    /// </summary>
    public void CallBackFinish2()
    {
        TopTitleCtl.instance.AddStar();
        mSound.StopBg();
        GameOverCtl.GetInstance().Show(2, Reset);
    }
    /// <summary>
    /// AD1 was destroyed by CallBackFinish1, so SetLevel(1) builds a fresh AnimalDanceLevel1 whose
    /// id starts at 0 again and replays all three rounds.
    /// </summary>
    private void Reset()
    {
        Destroy(AD2.gameObject);
        TopTitleCtl.instance.Reset();
        mGuakaData = 1;
        SetLevel(mGuakaData);
        mSound.PlayBg("bgmusic_loop6", "bgmusic_loop6", 0.1f);
    }
}
/// <summary>
/// Level 1 with three rounds (id 0, 1, 2). Update judges taps. Scale handles a correct tap.
/// ScaleZero clears the round and either calls Init for the next round or ends the level.
/// </summary>
public class AnimalDanceLevel1 : MonoBehaviour
{
    /// <summary>
    /// 是否可以点击
    /// </summary>
    private bool canClick;
    /// <summary>
    /// 内部方法顺序
    /// </summary>
    private int id;
    /// <summary>
    /// 该关卡内有多少动物
    /// </summary>
    private List<string> animal;
    /// <summary>
    /// Parent of the animals. It is created only in TInit1_1 (round 0) and reused by rounds 1 and
    /// 2.
    /// </summary>
    private Transform animaPar
    {
        get;
        set;
    }
    /// <summary>
    /// Parent of the shadows. Init creates it on its first call, and it lasts for all rounds, as do
    /// musicPar and fontPar.
    /// </summary>
    private Transform shadowPar
    {
        get;
        set;
    }
    private Transform musicPar
    {
        get;
        set;
    }
    private Transform fontPar
    {
        get;
        set;
    }
    
    /// <summary>
    /// 是否是第一次交互
    /// </summary>
    private bool isFirst = true;
    
    /// <summary>
    /// The object hit on mouse press. It is cleared on release.
    /// </summary>
    private Transform mSelect
    {
        get;
        set;
    }
    
    /// <summary>
    /// The pointing hand. It is created only in round 0 and hidden at the first successful press.
    /// </summary>
    private Transform hand
    {
        get;
        set;
    }
    
    /// <summary>
    /// Collider of the last pressed object. It is disabled while held and re-enabled on release.
    /// </summary>
    private BoxCollider bc
    {
        get;
        set;
    }

    #region 外部接口
    /// <summary>
    /// The round coroutine begins with a 0.1 s wait, so the parent objects created below exist
    /// before it uses them. isFirst is reset so every round asks for forward first.
    /// </summary>
    public void Init()
    {
        isFirst = true;
        if (id == 0)
        {
            StartCoroutine(TInit1_1());
        }
        else if (id == 1)
        {
            StartCoroutine(TInit1_2());
        }
        else
        {
            StartCoroutine(TInit1_3());
        }
        if (shadowPar == null)
        {
            shadowPar = UguiMaker.newGameObject("shadowPar", transform).transform;
            UguiMaker.InitGameObj(shadowPar.gameObject, transform, "shadowPar", Vector3.zero, Vector3.one);
        }
        if (musicPar == null)
        {
            musicPar = UguiMaker.newGameObject("musicPar", transform).transform;
            UguiMaker.InitGameObj(musicPar.gameObject, transform, "musicPar", Vector3.zero, Vector3.one);
        }
        if (fontPar == null)
        {
            fontPar = UguiMaker.newGameObject("fontPar", transform).transform;
            UguiMaker.InitGameObj(fontPar.gameObject, transform, "fontPar", Vector3.zero, Vector3.one);
        }
    }

    #endregion

    private IEnumerator TInit1_1()
    {
        yield return new WaitForSeconds(0.1f);
        // Three names go in, but the loop below places only the first two in the order
        // Common.BreakRank returns, so one animal is left out.
        animal = new List<string>() { "Tortoise", "Fox", "Cat" };
        animal = Common.BreakRank(animal);
        
        animaPar = UguiMaker.newGameObject("animalPar", transform).transform;
        UguiMaker.InitGameObj(animaPar.gameObject, transform, "animalPar", Vector3.zero, Vector3.one);
        AnimalDanceCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
        
        string[] _fb = new string[] { "forward", "back" };
        
        // This is the int overload of Random.Range, with an exclusive max: y ranges from -300 to
        // -251 and x from -250 to 199.
        float y = Random.Range(-300, -250);
        
        Vector3 pos = new Vector3(Random.Range(-250, 200), y, 0);
        for (int i = 0; i < 2; i++)
        {
            if (i == 1)
            {
                // The draw is 101..1000. A last digit of 6 to 9 gives -1, anything else 1. The
                // second animal moves 100 to 149 units left or right and 200 to 249 units up from
                // the first.
                int r = Random.Range((int)101, (int)1001) % 10 > 5 ? -1 : 1;
                pos.x += r * Random.Range(100, 150);
                pos.y += Random.Range(200, 250);
            }
            GameObject _animal = ResManager.GetPrefab("animaldance_prefab", animal[i]);
            UguiMaker.InitGameObj(_animal, animaPar, animal[i], pos, Vector3.zero);
            Image _shadow = UguiMaker.newImage("shadow", shadowPar, "animaldance_sprite", "shadow");
            UguiMaker.InitGameObj(_shadow.gameObject, shadowPar, animal[i], pos, Vector3.zero);
            ADShadow ads = _shadow.gameObject.AddComponent<ADShadow>();
            ads.Init();
            _shadow.transform.SetAsFirstSibling();
            ADAnimation ad = _animal.AddComponent<ADAnimation>();
            ad.Init();
            // The tag decides correctness in Update and which tip Scale plays. In this round the
            // first animal is forward.
            _animal.tag = _fb[i];
            int ran = Random.Range((int)101, (int)1001) % 3 + 1;
            GameObject music = UguiMaker.newGameObject("music", musicPar);
            UguiMaker.InitGameObj(music, musicPar, animal[i], pos, Vector3.zero);
            ads = music.AddComponent<ADShadow>();
            ads.InitMusic();
            Text _font = UguiMaker.newText(string.Empty, fontPar);
            UguiMaker.InitGameObj(_font.gameObject, fontPar, animal[i], pos, Vector3.zero);
            _font.alignment = TextAnchor.MiddleCenter;
            _font.resizeTextForBestFit = true;
            _font.resizeTextMaxSize = 10;
            _font.resizeTextMaxSize = 60;
            if (ApkInfo.IsChinese())
            {
                _font.font = Global.instance.mFontKimi;
                if (_fb[i] == "forward")
                {
                    _font.text = "前";
                }
                else
                {
                    _font.text = "后";
                }
            }
            else
            {
                _font.font = Global.instance.mFontKimi;
                if (_fb[i] == "forward")
                {
                    _font.text = "front";
                }
                else
                {
                    _font.text = "back";
                }
            }
            ads = _font.gameObject.AddComponent<ADShadow>();
            ads.InitFont();
            // Each animal is moved to the front of animaPar's children, so after both are placed
            // the order is [second, first].
            _animal.transform.SetAsFirstSibling();
            yield return new WaitForSeconds(1);
        }
        AnimalDanceCtrl.gInstanse.mSound.PlayTipListDefaultAb(
            new List<string>() { "game-tips3-6-2-1" + ApkInfo.GetTipsLastName(), 
                "game-tips3-6-2-2" + ApkInfo.GetTipsLastName() }, 
                new List<float>() { 1, 1 }, true);
        
        yield return new WaitForSeconds(1);
        
        // Later siblings draw on top in UGUI, so the music markers and labels appear over the
        // animals and shadows.
        musicPar.SetAsLastSibling();
        fontPar.SetAsLastSibling();
        
        hand = UguiMaker.newGameObject("hand", transform).transform;
        UguiMaker.InitGameObj(hand.gameObject, transform, "hand", Vector3.zero, Vector3.one);
        Image img_hand = UguiMaker.newImage("handImg", hand, "public", "hand_up0");
        UguiMaker.InitGameObj(img_hand.gameObject, hand, "hand", Vector3.zero, Vector3.one);
        Sprite down = ResManager.GetSprite("public", "hand_down0");
        Sprite up = ResManager.GetSprite("public", "hand_up0");
        CTSHand sph = hand.gameObject.AddComponent<CTSHand>();
        
        // Because of the sibling order set above, child 1 is the first-placed animal, tagged
        // forward, so the hand points at the correct first answer.
        Vector3 initpos = animaPar.GetChild(1).position;
        Vector3 initPos = transform.InverseTransformPoint(initpos);
        initPos.z = 0;
        // The hand is moved into this object's local space, flattened to z = 0, and offset 20
        // right and 100 up from the animal.
        initPos += new Vector3(20, 100, 0);
        hand.localPosition = initPos;
        
        sph.CtrlPlay(img_hand, down, up);
        
        // Taps are accepted only once the whole round is built.
        canClick = true;
    }
    
    /// <summary>
    /// Round 1 reuses animaPar from round 0. The animals sit at (-250, -200) and (250, -200), and
    /// the first placed is tagged back.
    /// </summary>
    private IEnumerator TInit1_2()
    {
        yield return new WaitForSeconds(0.1f);
        animal = new List<string>() { "Monkey", "Rabbit" };
        animal = Common.BreakRank(animal);
        AnimalDanceCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
        
        string[] _fb = new string[] { "back", "forward" };
        
        float x = -250;
        float y = -200;
        for (int i = 0; i < 2; i++)
        {
            if (i == 1)
            {
                x = -x;
            }
            Vector3 pos = new Vector3(x, y, 0);
            GameObject _animal = ResManager.GetPrefab("animaldance_prefab", animal[i]);
            UguiMaker.InitGameObj(_animal, animaPar, animal[i], pos, Vector3.zero);
            Image _shadow = UguiMaker.newImage("shadow", shadowPar, "animaldance_sprite", "shadow");
            UguiMaker.InitGameObj(_shadow.gameObject, shadowPar, animal[i], pos, Vector3.zero);
            ADShadow ads = _shadow.gameObject.AddComponent<ADShadow>();
            ads.Init();
            ADAnimation ad = _animal.AddComponent<ADAnimation>();
            ad.Init();
            _animal.tag = _fb[i];
            if (animal[i] == "Monkey")
            {
                // The monkey is mirrored by a 180° turn about Y.
                _animal.transform.localEulerAngles = new Vector3(0, 180, 0);
            }
            int ran = Random.Range((int)101, (int)1001) % 3 + 1;
            GameObject music = UguiMaker.newGameObject("music", musicPar);
            UguiMaker.InitGameObj(music, musicPar, animal[i], pos, Vector3.zero);
            ads = music.AddComponent<ADShadow>();
            ads.InitMusic();
            Text _font = UguiMaker.newText(string.Empty, fontPar);
            UguiMaker.InitGameObj(_font.gameObject, fontPar, animal[i], pos, Vector3.zero);
            _font.alignment = TextAnchor.MiddleCenter;
            _font.resizeTextForBestFit = true;
            _font.resizeTextMaxSize = 10;
            _font.resizeTextMaxSize = 60;
            if (ApkInfo.IsChinese())
            {
                _font.font = Global.instance.mFontKimi;
                if (_fb[i] == "forward")
                {
                    _font.text = "前";
                }
                else
                {
                    _font.text = "后";
                }
            }
            else
            {
                _font.font = Global.instance.mFontKimi;
                if (_fb[i] == "forward")
                {
                    _font.text = "front";
                }
                else
                {
                    _font.text = "back";
                }
            }
            ads = _font.gameObject.AddComponent<ADShadow>();
            ads.InitFont();
            yield return new WaitForSeconds(0.5f);
        }
        AnimalDanceCtrl.gInstanse.mSound.PlayTipListDefaultAb(
            new List<string>() { "game-tips3-6-2-1" + ApkInfo.GetTipsLastName(), 
                "game-tips3-6-2-2" + ApkInfo.GetTipsLastName() }, 
                new List<float>() { 1, 1 }, true);
        
        yield return new WaitForSeconds(1);
        
        musicPar.SetAsLastSibling();
        fontPar.SetAsLastSibling();
        
        canClick = true;
    }
    
    /// <summary>
    /// Round 2: y is -300 for i = 0, then -300 + 1 × 300 = 0 for i = 1. x is drawn from -100 to 99.
    /// </summary>
    private IEnumerator TInit1_3()
    {
        yield return new WaitForSeconds(0.1f);
        animal = new List<string>() { "Duck", "Dog" };
        animal = Common.BreakRank(animal);
        AnimalDanceCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
        
        string[] _fb = new string[] { "back", "forward" };
        
        float y = -300;
        for (int i = 0; i < 2; i++)
        {
            y += i * 300;
            Vector3 pos = new Vector3(Random.Range(-100, 100), y, 0);
            GameObject _animal = ResManager.GetPrefab("animaldance_prefab", animal[i]);
            UguiMaker.InitGameObj(_animal, animaPar, animal[i], pos, Vector3.zero);
            Image _shadow = UguiMaker.newImage("shadow", shadowPar, "animaldance_sprite", "shadow");
            UguiMaker.InitGameObj(_shadow.gameObject, shadowPar, animal[i], pos, Vector3.zero);
            ADShadow ads = _shadow.gameObject.AddComponent<ADShadow>();
            ads.Init();
            _shadow.transform.SetAsFirstSibling();
            ADAnimation ad = _animal.AddComponent<ADAnimation>();
            ad.Init();
            _animal.tag = _fb[i];
            int ran = Random.Range((int)101, (int)1001) % 3 + 1;
            GameObject music = UguiMaker.newGameObject("music", musicPar);
            UguiMaker.InitGameObj(music, musicPar, animal[i], pos, Vector3.zero);
            ads = music.AddComponent<ADShadow>();
            ads.InitMusic();
            Text _font = UguiMaker.newText(string.Empty, fontPar);
            UguiMaker.InitGameObj(_font.gameObject, fontPar, animal[i], pos, Vector3.zero);
            _font.alignment = TextAnchor.MiddleCenter;
            _font.resizeTextForBestFit = true;
            _font.resizeTextMaxSize = 10;
            _font.resizeTextMaxSize = 60;
            if (ApkInfo.IsChinese())
            {
                _font.font = Global.instance.mFontKimi;
                if (_fb[i] == "forward")
                {
                    _font.text = "前";
                }
                else
                {
                    _font.text = "后";
                }
            }
            else
            {
                _font.font = Global.instance.mFontKimi;
                if (_fb[i] == "forward")
                {
                    _font.text = "front";
                }
                else
                {
                    _font.text = "back";
                }
            }
            ads = _font.gameObject.AddComponent<ADShadow>();
            ads.InitFont();
            yield return new WaitForSeconds(0.5f);
        }
        AnimalDanceCtrl.gInstanse.mSound.PlayTipListDefaultAb(
            new List<string>() { "game-tips3-6-2-1" + ApkInfo.GetTipsLastName(), 
                "game-tips3-6-2-2" + ApkInfo.GetTipsLastName() }, 
                new List<float>() { 1, 1 }, true);
        
        yield return new WaitForSeconds(1);
        
        musicPar.SetAsLastSibling();
        fontPar.SetAsLastSibling();
        
        canClick = true;
    }

    /// <summary>
    /// Press and release are handled separately. A press records the hit. A release judges it, and
    /// both can happen in the same frame.
    /// </summary>
    private void Update()
    {
        if (!canClick)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // The mask 1 << 10 limits hits to layer 10, within 1000 units of the camera.
            if (Physics.Raycast(ray, out hit, 1000, 1 << 10))
            {
                Transform target = hit.transform;
                mSelect = target;
                bc = mSelect.GetComponent<BoxCollider>();
                bc.enabled = false;
                //让手消失点不再出现
                if (hand != null && hand.gameObject.activeSelf)
                {
                    hand.gameObject.SetActive(false);
                }
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (mSelect != null)
            {
                // The tag of the pressed object decides the result.
                string fb = mSelect.tag;
                
                ADAnimation[] adas = animaPar.GetComponentsInChildren<ADAnimation>();
                
                // The first correct tap must be forward, and after it only back counts. Tapping
                // back first, or forward a second time, goes to the error branch. Each round's
                // animals come from different list entries, so at most one name matches.
                if (isFirst && fb == "forward")
                {
                    // Taps stay blocked until Scale re-enables them after the forward pulse.
                    canClick = false;
                    isFirst = false;
                    for (int i = 0; i < adas.Length; i++)
                    {
                        if (mSelect.name == adas[i].name)
                        {
                            adas[i].Play_Succeed();
                        }
                    }
                    CtrlAnimalScale(mSelect);
                    GlobalParam.AddQuesCorrect();
                }
                else if (!isFirst && fb == "back")
                {
                    // A correct back tap ends the round, and taps stay off until the next round is
                    // built.
                    canClick = false;
                    for (int i = 0; i < adas.Length; i++)
                    {
                        if (mSelect.name == adas[i].name)
                        {
                            adas[i].Play_Succeed();
                        }
                    }
                    CtrlAnimalScale(mSelect);
                    GlobalParam.AddQuesCorrect();
                }
                else
                {
                    for (int i = 0; i < adas.Length; i++)
                    {
                        if (mSelect.name == adas[i].name)
                        {
                            adas[i].Play_Defeated();
                        }
                    }
                    GlobalParam.AddQuesError();
                }
            }
            // bc keeps the last collider, so a release after a press that hit nothing re-enables a
            // collider that is already enabled.
            if (bc != null)
            {
                bc.enabled = true;
            }
            mSelect = null;
        }
    }
    //如果是正确动物，则播放音效，放大动物、影子。
    private void CtrlAnimalScale(Transform _temp)
    {
        // Runs the correct-tap feedback as a coroutine so Update returns at once.
        StartCoroutine(Scale(_temp));
    }
    
    private IEnumerator Scale(Transform _temp)
    {
        yield return new WaitForSeconds(1);
        if (_temp.tag == "forward")
        {
            AnimalDanceCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-6-2-4" + ApkInfo.GetTipsLastName(), 1, false);
        }
        else
        {
            AnimalDanceCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-6-2-5" + ApkInfo.GetTipsLastName(), 1, false);
        }
        string _name = _temp.name;
        // Companions carry the animal's name, which is how the label and shadow are found here.
        ADShadow ads = fontPar.Find(_name).GetComponent<ADShadow>();
        ads.FontFly();
        float p = 0;
        float A = 0.3f;
        Vector3 _init = _temp.localScale;
        Transform _shadow = shadowPar.Find(_name);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // i steps by 0.04 while below 1, about 25 steps. |sin(2πi)| peaks at i = 0.25 and 0.75 and
        // drops to 0 at 0.5, so the animal and shadow pulse twice, up to 1.3 times their size.
        for (float i = 0; i < 1; i += 0.04f)
        {
            p = Mathf.Abs(Mathf.Sin(2 * Mathf.PI * i));
            _shadow.localScale = Vector3.one * (1f + A * p);
            _temp.localScale = _init * (1f + A * p);
            yield return wf;
        }
        // The animal's scale is restored, since the last step may leave p above zero.
        _temp.localScale = _init;
        // After forward, taps reopen so the player can pick the back animal. After back, the round
        // is cleared.
        if (_temp.tag == "forward")
        {
            yield return new WaitForSeconds(1);
            AnimalDanceCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-6-2-3" + ApkInfo.GetTipsLastName(), 1, true);
            canClick = true;
        }
        else
        {
            canClick = false;
            CtrlScale();
        }
    }
    
    private void CtrlScale()
    {
        StartCoroutine(ScaleZero());
    }
    
    private IEnumerator ScaleZero()
    {
        // The 2 s wait lets the pulse and tip play before the round is cleared.
        yield return new WaitForSeconds(2);
        
        
        ADAnimation[] adas = animaPar.GetComponentsInChildren<ADAnimation>();
        
        // Arrays of size 2 match the two animals every round spawns.
        Transform[] _shadows = new Transform[2];
        
        Transform[] _musics = new Transform[2];
        
        // Shadows and music markers are matched to animals by name, index for index.
        for (int i = 0; i < adas.Length; i++)
        {
            _shadows[i] = shadowPar.Find(adas[i].name);
            _musics[i] = musicPar.Find(adas[i].name);
        }
        
        WaitForSeconds wfs = new WaitForSeconds(0.01f);
        
        float p = 0;
        AnimalDanceCtrl.gInstanse.mSound.PlayShortDefaultAb("out");
        
        for (float i = 0; i <= 1; i += 0.04f)
        {
            p = Mathf.Sin(0.5f * Mathf.PI * i);
            for (int j = 0; j < adas.Length; j++)
            {
                // The animal lerps from its current scale each step, so it shrinks faster than the
                // shadow and marker, which lerp from one.
                adas[j].transform.localScale = Vector3.Lerp(adas[j].transform.localScale, Vector3.zero, p);
                _shadows[j].localScale = Vector3.Lerp(Vector3.one, Vector3.zero, p);
                _musics[j].localScale = Vector3.Lerp(Vector3.one, Vector3.zero, p);
            }
            yield return wfs;
        }
        for (int i = 0; i < adas.Length; i++)
        {
            Destroy(adas[i].gameObject);
            Destroy(_shadows[i].gameObject);
            Destroy(_musics[i].gameObject);
        }
        // When id reaches 1 or 2, Init builds the next round. When it reaches 3, the level ends.
        id++;
        if (id != 3)
        {
            Init();
        }
        else
        {
            // The background is found by the name AnimalDanceCtrl gave it. CallBackFinish1 then
            // destroys this level object.
            ADbg ab = transform.parent.Find("bg").GetComponent<ADbg>();
            ab.CtrlOut();
            AnimalDanceCtrl.gInstanse.CallBackFinish1();
        }
    }
}

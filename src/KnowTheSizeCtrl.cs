/*
 * Runs the size-comparison scene. A guide comes first, then level 1, then level 2, and a game-over
 * panel follows the last level. All three stages are built once in ieCreateSceneRes. Stages are
 * hidden by moving them out of view or deactivating them, and InitLevelData shows the one that
 * nLevel selects. Finishing a level goes through LevelCheckNext and IETOver, which award a star,
 * slide the old background and level away and raise nLevel. RePlayGame reverses the slide and
 * restarts at the guide. Items are built through CreateTheObj, and the sound controller is exposed
 * for them to use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class KnowTheSizeCtrl : BaseScene
{
    /// <summary>
    /// Number of levels; IETOver shows the game-over panel once nLevel goes past this.
    /// </summary>
    public const int nLevels = 2;
    public int nLevel = 1;
    public bool bLvPass = false;
    /// <summary>
    /// Set while the level-end sequence is running so that PlayTipSound stays silent; ResetInfos
    /// clears it.
    /// </summary>
    public bool bPlayOtherTip = false;
    PlaySoundController mSoundCtrl = null;
    public PlaySoundController SoundCtrl { get { return mSoundCtrl; } }
    /// <summary>
    /// 英文时语音文件名的后缀（"_en"），中文为空
    /// </summary>
    public string strEN { get { return ApkInfo.GetTipsLastName(); } }
    RawImage mbg0 = null;
    RawImage mbg1 = null;
    KnowSizeGuide mFirstGuide = null;
    KnowSizeLevel1 mLevel1 = null;
    KnowSizeLevel2 mLevel2 = null;
    #region system methods
    void Awake()
    {
        // Sets the scene type here in Awake, before Start builds any resources.
        this.mSceneType = SceneEnum.KnowTheSize;
        CallLoadFinishEvent();
    }
    void Start()
    {
        // bg1 is created first and hidden, so bg0, created later, is drawn above it when both are
        // active.
        mbg1 = UguiMaker.newRawImage("bg1", transform, "knowthesize_texture", "knowsizebg1", false);
        mbg1.gameObject.SetActive(false);
        mbg0 = UguiMaker.newRawImage("bg0", transform, "knowthesize_texture", "knowsizebg0", false);
        StartCoroutine(ieCreateSceneRes());
        TopTitleCtl.instance.SetFontSizeEn(30);
    }
    IEnumerator ieCreateSceneRes()
    {
        mFirstGuide = UguiMaker.newGameObject("mFirstGuide", transform).AddComponent<KnowSizeGuide>();
        mLevel1 = UguiMaker.newGameObject("mLevel1", transform).AddComponent<KnowSizeLevel1>();
        mLevel2 = UguiMaker.newGameObject("mLevel2", transform).AddComponent<KnowSizeLevel2>();
        mSoundCtrl = gameObject.AddComponent<PlaySoundController>();
        mSoundCtrl.PlayBGSound("bgmusic_loop2", "bgmusic_loop2", 0.1f);
        TopTitleCtl.instance.Reset();
        TopTitleCtl.instance.mSoundTipData.SetData(PlayTipSound);
        // Level 1 starts 1000 units below the view. The guide's OK callback later brings it to the
        // origin through InitLevelData.
        mLevel1.transform.localPosition = new Vector3(0, -1000, 0);

        mFirstGuide.InitAwake();
        mLevel1.InitAwake();
        mLevel2.InitAwake();

        mLevel1.transform.localPosition = new Vector3(0, -1000, 0);
        nLevel = 1;
        mFirstGuide.SetGuideOKCall(InitLevelData);
        mFirstGuide.SetData();
        yield break;
    }
    public void ResetInfos()
    {
        bLvPass = false;
        bPlayOtherTip = false;
        mFirstGuide.ResetInfos();
        mLevel1.ResetInfos();

        this.mFirstGuide.gameObject.SetActive(false);
        // Hides level 1 by moving it out of view; level 2 is deactivated instead.
        this.mLevel1.transform.localPosition = new Vector3(0,-1000,0);
        this.mLevel2.gameObject.SetActive(false);
    }
    public void InitLevelData()
    {
        ResetInfos();
        // Moves the guide 1000 units up; RePlayGame moves it back to the origin.
        mFirstGuide.transform.localPosition = new Vector3(0, 1000, 0);
        if (nLevel == 1)
        {
            mLevel1.transform.localPosition = Vector3.zero;
            mLevel1.nCount = 0;
            mLevel1.gameObject.SetActive(true);
            mLevel1.SetData();
        }
        else
        {
            // Level 2 switches the active backgrounds and resets its counters before SetData
            // builds the round.
            mbg1.gameObject.SetActive(true);
            mbg0.gameObject.SetActive(false);
            mLevel2.gameObject.SetActive(true);
            mLevel2.mTypeList = Common.BreakRank<int>(mLevel2.mTypeList);
            mLevel2.nCount = 0;
            mLevel2.bUper = false;
            mLevel2.SetData();
        }
    }
    public void SceneMove(bool _in)
    {
    }
    public void LevelCheckNext()
    {
        Debug.Log("level pass");
        bLvPass = true;
        StartCoroutine(IETOver());
    }
    /// <summary>
    /// For example, after level 1 nLevel becomes 2, which is not above nLevels, so the slide runs.
    /// After level 2 it becomes 3, and the game-over panel opens with RePlayGame as its callback.
    /// </summary>
    IEnumerator IETOver()
    {
        mSoundCtrl.StopTipSound();
        bPlayOtherTip = true;
        TopTitleCtl.instance.AddStar();
        yield return new WaitForSeconds(0.5f);
        nLevel++;
        if(nLevel > nLevels)
        {
            GameOverCtl.GetInstance().Show(2, RePlayGame);
        }
        else
        {
            if (nLevel <= 2)
            {
                // bg1 is put at sibling index 0, behind everything, and is revealed as bg0 and
                // level 1 slide toward (1500, -800) over 0.5 s.
                mbg1.transform.localPosition = Vector3.zero;
                mbg1.gameObject.SetActive(true);
                mbg1.transform.SetSiblingIndex(0);
                mbg0.transform.DOLocalMove(new Vector3(1500,-800,0),0.5f);
                mLevel1.transform.DOLocalMove(new Vector3(1500, -800, 0), 0.5f);

                mLevel2.transform.localPosition = Vector3.zero; 
            }
            // Waits 1.5 s so the slide can finish before bg0 is turned off and level 2 is set up.
            yield return new WaitForSeconds(1.5f);
            mbg0.gameObject.SetActive(false);
            InitLevelData();
        }
    }
    void RePlayGame()
    {
        nLevel = 1;
        TopTitleCtl.instance.Reset();
        TopTitleCtl.instance.mSoundTipData.SetData(PlayTipSound);
        StartCoroutine(ieRePlayGame());
    }
    IEnumerator ieRePlayGame()
    {
        // Mirrors the forward slide: bg0 returns behind everything while bg1 and level 2 slide
        // out. After 0.6 s the guide is reset to the origin and waits to call InitLevelData again.
        mbg0.transform.SetSiblingIndex(0);
        mbg0.transform.localPosition = Vector3.zero;
        mbg0.gameObject.SetActive(true);
        mbg1.transform.DOLocalMove(new Vector3(1500, -800, 0), 0.5f);
        mLevel2.transform.DOLocalMove(new Vector3(1500, -800, 0), 0.5f);
        yield return new WaitForSeconds(0.6f);
        mFirstGuide.transform.localPosition = Vector3.zero;
        mFirstGuide.SetGuideOKCall(InitLevelData);
        mFirstGuide.SetData();
    }
    #endregion
    public void PlayTipSound()
    {
        if (bLvPass)
        {
            return;
        }
        if (bPlayOtherTip)
        {
            return;
        }
        if (nLevel == 1)
        {
            // Passes the coroutine of the current level's tip to the sound controller.
            SoundCtrl.PlayTipSound(mLevel1.iePlaySoundTip());
        }
        else
        {
            SoundCtrl.PlayTipSound(mLevel2.iePlaySoundTip());
        }
    }
    public string GetTypeObjName(int _type)
    {
        // Types 1 to 5 name Spine prefabs and 6 to 8 name sprites, matching the branch in
        // KnowSizeObj.InitAwake. Any other type yields an empty string.
        string name = string.Empty;
        switch (_type)
        {
            case 1:
                name = "banana";
                break;
            case 2:
                name = "bread";
                break;
            case 3:
                name = "carambola";
                break;
            case 4:
                name = "football";
                break;
            case 5:
                name = "robot";
                break;
            case 6:
                name = "obj6";
                break;
            case 7:
                name = "obj7";
                break;
            case 8:
                name = "obj8";
                break;
            default:
                break;
        }
        return name;
    }
    public KnowSizeObj CreateTheObj(int _type,Vector2 _size,Transform _trans)
    {
        // The object is named after its type, for example "mobj3" for type 3, and is made a child
        // of _trans.
        KnowSizeObj mobj = UguiMaker.newGameObject("mobj" + _type, _trans).AddComponent<KnowSizeObj>();
        mobj.InitAwake(_type, _size);
        return mobj;
    }
    public string GetNameByType(int _type)
    {
        // Returns the display name for a type, or an empty string for an unknown type.
        switch (_type)
        {
            case 1:
                return "香蕉";
            case 2:
                return "面包";
            case 3:
                return "杨桃";
            case 4:
                return "足球";
            case 5:
                return "机器人";
            case 6:
                return "俄罗斯套娃";
            case 7:
                return "毛绒玩具";
            case 8:
                return "车子";
            default:
                return string.Empty;
        }
    }
}

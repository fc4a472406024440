/*
 * Runs the training scene. An age-selection screen with three buttons picks one of three fixed
 * question lists. Each list entry then becomes a prefab that slides in from the right, and any
 * previous question controller is told to finish. Entries have the form category-type-prefab: the
 * type decides which controller field holds the prefab, and the category matches a bucket in
 * mScore. A question controller such as TrainingManySelectCtl reaches this object through the
 * static instance to record its result with CollectScore and to advance with Next. Reset removes
 * the current question objects and returns to age selection, or quits if there are none.
 */
using System;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class TrainingCtl : BaseScene
{
    /// <summary>
    /// Set in Awake so question controllers can reach this scene's sound, font size, scoring and
    /// Next; a second TrainingCtl would overwrite it.
    /// </summary>
    public static TrainingCtl instance = null;
    public SoundManager mSound;
    public TrainingOnlyChooseCtl mOnlyChoose = null;
    public TrainingYesNoCtl mYesNo = null;
    public TrainingSelectQuestionCtl mSelectQuestion = null;
    public TrainingManySelectCtl mSelectMany = null;
    public TrainingOverCtl mOver = null;
    RawImage mBgOld = null;
    RawImage mBg = null;
    // 数据
    public Dictionary<string, int> mScore = new Dictionary<string, int>();
    /// <summary>
    /// Age buttons built once by SelectOldStart; the array index is the age value passed to
    /// OnClkBtnOld.
    /// </summary>
    Button[] mBtnOld = new Button[3];
    /// <summary>
    /// Question list for the chosen age, filled by InvokeOnClkBtnOld; each entry is
    /// category-type-prefab.
    /// </summary>
    List<string> mdata_prefab_name = new List<string>();
    /// <summary>
    /// Index of the entry currently shown. It starts at 0 and only Reset sets it back, so a new run
    /// relies on it being 0 when the first TNext starts.
    /// </summary>
    int mdata_index = 0;
    /// <summary>
    /// Font size that TrainingManySelectCtl applies to its option texts in Start.
    /// </summary>
    public int mdata_title_font_size = 31;
    /// <summary>
    /// Carries the clicked age from OnClkBtnOld to InvokeOnClkBtnOld, because Invoke calls a method
    /// by name without arguments.
    /// </summary>
    public int mdata_temp_click_old = 0;
    void Awake()
    {
        instance = this;
        // Adds a SoundManager to this object and passes it training_sound; short sounds here and
        // in the question controllers go through mSound.
        mSound = gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("training_sound");
    }
	// Use this for initialization
	void Start ()
    {
        mSceneType = SceneEnum.Training;
        CallLoadFinishEvent();
        // The six score buckets CollectScore accepts. Add throws on a repeated key, and Start runs
        // only once per component.
        mScore.Add("set", 0);
        mScore.Add("number", 0);
        mScore.Add("quantity", 0);
        mScore.Add("shape", 0);
        mScore.Add("time", 0);
        mScore.Add("space", 0);
        // Title bar setup and background music wait one second, but the age buttons below appear
        // right away.
        Invoke("Init", 1f);
        SelectOldStart();
	}
    public void Init()
    {
        TopTitleCtl.instance.Reset();
        TopTitleCtl.instance.HideTipBtn();
        TopTitleCtl.instance.SetFontSizeZh(25);
        TopTitleCtl.instance.SetFontSizeEn(25);
        // 入口音效
        SoundManager.instance.PlayBgAsync("bgmusic_loop2", "bgmusic_loop2");   
    }
    /// <summary>
    /// Destroys every question object and returns to age selection. If no question object exists at
    /// all, it quits the application instead of resetting.
    /// </summary>
    public void Reset()
    {
        // 删除一切
        bool isQuit = true;
        if (null != mOnlyChoose)
        {
            Destroy(mOnlyChoose.gameObject);
            mOnlyChoose = null;
            isQuit = false;
        }
        if (null != mYesNo)
        {
            Destroy(mYesNo.gameObject);
            mYesNo = null;
            isQuit = false;
        }
        if (null != mSelectQuestion)
        {
            Destroy(mSelectQuestion.gameObject);
            mSelectQuestion = null;
            isQuit = false;
        }
        if (null != mSelectMany)
        {
            Destroy(mSelectMany.gameObject);
            mSelectMany = null;
            isQuit = false;
        }
        if (null != mOver)
        {
            Destroy(mOver.gameObject);
            mOver = null;
            isQuit = false;
        }
        if (isQuit)
        {
            // Application.Quit has no effect inside the Unity editor, so there only this log
            // shows.
            Debug.LogError("退出游戏");
            Application.Quit();
            return;
        }
        // 准备数据内容
        mdata_prefab_name = Common.BreakRank(mdata_prefab_name);
        mdata_index = 0;
        // 分数
        mScore["set"] = 0;
        mScore["number"] = 0;
        mScore["quantity"] = 0;
        mScore["shape"] = 0;
        mScore["time"] = 0;
        mScore["space"] = 0;
        //--选择年龄
        TopTitleCtl.instance.Reset();
        // Reaching this line needs an existing question object, which only TNext creates after
        // InvokeOnClkBtnOld has built mBg, so both backgrounds exist here.
        mBg.gameObject.SetActive(false);
        mBgOld.gameObject.SetActive(true);
    }


    /// <summary>
    /// Builds the age screen on the first call and only re-shows it later, so listeners are added
    /// once and no duplicate buttons appear.
    /// </summary>
    public void SelectOldStart()
    {
        if (null == mBgOld)
        {
            mBgOld = UguiMaker.newRawImage("mBgOld", transform, "training_texture", "bg0");
            mBgOld.rectTransform.sizeDelta = new Vector2(1423f, 800f);
            // Positions from Common.PosSortByWidth, used by index, one for each of the three
            // buttons.
            List<Vector3> list_pos = Common.PosSortByWidth(800f, 3, -40f);
            // 3个按钮
            for (int i = 0; i < 3; i++)
            {
                mBtnOld[i] = UguiMaker.newButton("mBtnOld" + i, mBgOld.transform,
                    "training_sprite", "old" + i, LoadResourcesEnum.Ab);
                mBtnOld[i].transition = Selectable.Transition.None;
                mBtnOld[i].transform.localPosition = list_pos[i];
            }
            mBtnOld[0].onClick.AddListener(OnClkBtnOld0);
            mBtnOld[1].onClick.AddListener(OnClkBtnOld1);
            mBtnOld[2].onClick.AddListener(OnClkBtnOld2);
        }
        else
        {
            mBgOld.gameObject.SetActive(true);
        }
    }
    public void Over()
    {

    }
    /// <summary>
    /// Called by a question controller after it has scored. Advances to the next entry, or calls
    /// Over once the index passes the end. With the 15-entry age 0 list, calling Next while index
    /// 14 is shown moves the index to 15, so Over runs instead of TNext.
    /// </summary>
    public void Next()
    {
        mdata_index++;
        if (mdata_index < mdata_prefab_name.Count)
        {
            StartCoroutine(TNext());
        }
        else
        {
            Over();
        }
    }
    /// <summary>
    /// Shows the entry at mdata_index; the part after the first '-' picks the branch. Each branch
    /// asks every existing question controller to finish, loads the prefab from training_prefab,
    /// places it one screen width to the right and slides it to the centre. An entry without '-'
    /// makes strs_prefab_name[1] throw, and an unknown type shows nothing.
    /// </summary>
    IEnumerator TNext()
    {
        string prefab_name = mdata_prefab_name[mdata_index];
        string[] strs_prefab_name = prefab_name.Split('-');
        switch (strs_prefab_name[1])
        {
            case "onlychoose":
                // 传送上一个问题
                if (null != mOnlyChoose)
                {
                    mOnlyChoose.Over();
                }
                if (null != mYesNo)
                {
                    mYesNo.Over();
                }
                if (null != mSelectQuestion)
                {
                    mSelectQuestion.Over();
                }
                if (null != mSelectMany)
                {
                    mSelectMany.Over();
                }
                // The field now points at the new controller; the old one was only asked to finish
                // above and is not destroyed here.
                mOnlyChoose = ResManager.GetPrefab("training_prefab",
                   prefab_name).GetComponent<TrainingOnlyChooseCtl>();
                mOnlyChoose.gameObject.SetActive(true);
                UguiMaker.InitGameObj(mOnlyChoose.gameObject, transform, prefab_name,
                    new Vector3(Common.gWidth, 0, 0), Vector3.one);
                yield return new WaitForSeconds(0.2f);
                // After a 0.2 s pause, f steps by 0.05 per short wait and sin(pi/2*f) eases the
                // motion: at f=0.5, sin(pi/4)=0.707, so 71% of the distance is covered halfway
                // through.
                for (float f = 0; f < 1f; f += 0.05f)
                {
                    mOnlyChoose.transform.localPosition = Vector3.Lerp(new Vector3(Common.gWidth, 0, 0), 
                        Vector3.zero, Mathf.Sin(Mathf.PI * 0.5f * f));
                    yield return new WaitForSeconds(0.01f);
                }
                break;
            case "yesno":
                // 传送上一个问题
                if (null != mOnlyChoose)
                {
                    mOnlyChoose.Over();
                }
                if (null != mYesNo)
                {
                    mYesNo.Over();
                }
                if (null != mSelectQuestion)
                {
                    mSelectQuestion.Over();
                }
                if (null != mSelectMany)
                {
                    mSelectMany.Over();
                }
                mYesNo = ResManager.GetPrefab("training_prefab", prefab_name).GetComponent<TrainingYesNoCtl>();
                mYesNo.gameObject.SetActive(true);
                UguiMaker.InitGameObj(mYesNo.gameObject, transform, prefab_name,
                    new Vector3(Common.gWidth, 0, 0), Vector3.one);
                yield return new WaitForSeconds(0.2f);
                for (float f = 0; f < 1f; f += 0.05f)
                {
                    mYesNo.transform.localPosition = Vector3.Lerp(new Vector3(Common.gWidth, 0, 0),
                        Vector3.zero, Mathf.Sin(Mathf.PI * 0.5f * f));
                    yield return new WaitForSeconds(0.01f);
                }
                break;
            case "selectquestion":
                // 传送上一个问题
                if (null != mOnlyChoose)
                {
                    mOnlyChoose.Over();
                }
                if (null != mYesNo)
                {
                    mYesNo.Over();
                }
                if (null != mSelectQuestion)
                {
                    mSelectQuestion.Over();
                }
                if (null != mSelectMany)
                {
                    mSelectMany.Over();
                }
                mSelectQuestion = ResManager.GetPrefab("training_prefab", prefab_name).GetComponent<TrainingSelectQuestionCtl>();
                mSelectQuestion.gameObject.SetActive(true);
                UguiMaker.InitGameObj(mSelectQuestion.gameObject, transform, prefab_name,
                    new Vector3(Common.gWidth, 0, 0), Vector3.one);
                yield return new WaitForSeconds(0.2f);
                for (float f = 0; f < 1f; f += 0.05f)
                {
                    mSelectQuestion.transform.localPosition = Vector3.Lerp(new Vector3(Common.gWidth, 0, 0),
                        Vector3.zero, Mathf.Sin(Mathf.PI * 0.5f * f));
                    yield return new WaitForSeconds(0.01f);
                }
                break;
            case "manyselect":
                // 传送上一个问题
                if (null != mOnlyChoose)
                {
                    mOnlyChoose.Over();
                }
                if (null != mYesNo)
                {
                    mYesNo.Over();
                }
                if (null != mSelectQuestion)
                {
                    mSelectQuestion.Over();
                }
                if (null != mSelectMany)
                {
                    mSelectMany.Over();
                }
                mSelectMany = ResManager.GetPrefab("training_prefab",
                    prefab_name).GetComponent<TrainingManySelectCtl>();
                mSelectMany.gameObject.SetActive(true);
                UguiMaker.InitGameObj(mSelectMany.gameObject, transform, prefab_name,
                    new Vector3(Common.gWidth, 0, 0), Vector3.one);
                yield return new WaitForSeconds(0.2f);
                for (float f = 0; f < 1f; f += 0.05f)
                {
                    mSelectMany.transform.localPosition = Vector3.Lerp(new Vector3(Common.gWidth, 0, 0),
                        Vector3.zero, Mathf.Sin(Mathf.PI * 0.5f * f));
                    yield return new WaitForSeconds(0.01f);
                }
                break;
            // The end-over entry lands here because its second part is over; TrainingOverCtl
            // slides in the same way as the questions.
            case "over":
                // 传送上一个问题
                if (null != mOnlyChoose)
                {
                    mOnlyChoose.Over();
                }
                if (null != mYesNo)
                {
                    mYesNo.Over();
                }
                if (null != mSelectQuestion)
                {
                    mSelectQuestion.Over();
                }
                if (null != mSelectMany)
                {
                    mSelectMany.Over();
                }
                mOver = ResManager.GetPrefab("training_prefab", prefab_name).GetComponent<TrainingOverCtl>();
                mOver.gameObject.SetActive(true);
                UguiMaker.InitGameObj(mOver.gameObject, transform, prefab_name,
                    new Vector3(Common.gWidth, 0, 0), Vector3.one);
                yield return new WaitForSeconds(0.2f);
                for (float f = 0; f < 1f; f += 0.05f)
                {
                    mOver.transform.localPosition = Vector3.Lerp(new Vector3(Common.gWidth, 0, 0),
                        Vector3.zero, Mathf.Sin(Mathf.PI * 0.5f * f));
                    yield return new WaitForSeconds(0.01f);
                }
                break;
        }
    }
    /// <summary>
    /// Blocks further age clicks from a click until the delayed InvokeOnClkBtnOld sets it back to
    /// true.
    /// </summary>
    bool can_click_btn = true;
    /// <summary>
    /// Runs 0.8 s after an age click. It loads that age's fixed list, shows the question
    /// background, hides age selection and starts TNext on the current index without calling Next.
    /// An age outside 0..2 keeps the previous list.
    /// </summary>
    public void InvokeOnClkBtnOld()
    {
        switch (mdata_temp_click_old)
        {
            case 0:
                // The first part of each entry matches an mScore key, and the final end-over entry
                // shows the closing screen.
                mdata_prefab_name = new List<string>()
                {
                    "set-yesno-EqualAndUnEqual",
                    "set-onlychoose-CollectMedal",

                    "number-onlychoose-Learn345",
                    "number-onlychoose-StudyOneTwo",

                    "quantity-selectquestion-WeightLifting",
                    "quantity-selectquestion-PickPeach",
                    "shape-onlychoose-KnowShape",

                    "shape-manyselect-KnowCircular",
                    "space-selectquestion-LearnFirstLast",
                    "space-selectquestion-KnowInOutSide",
                    "time-selectquestion-DayAndNight2",
                    "time-selectquestion-DayAndNight1",

                    "end-over",
                };
                break;
            case 1:
                mdata_prefab_name = new List<string>()
                {
                    "set-selectquestion-CountAndClassify",
                    "set-selectquestion-FindSameThing",

                    "number-onlychoose-LittleAnimalFriends",
                    "number-onlychoose-FruitParty",
                    "quantity-onlychoose-ColorCater",
                    "quantity-onlychoose-DuangBall",
                    "shape-manyselect-Oval",

                    "shape-onlychoose-TrapezoidFeature",
                    "space-selectquestion-LearnLeftMiddleRight",
                    "space-selectquestion-LearnMiddle",
                    "time-selectquestion-ShootFilm2",

                    "time-selectquestion-ShootFilm1",

                    "end-over",
                };
                break;
            case 2:
                mdata_prefab_name = new List<string>()
                {
                    "set-selectquestion-AnimalStatistics",
                    "set-selectquestion-AnimalClassification",

                    "number-onlychoose-Within20Addition",
                    "number-onlychoose-NumberCompare",
                    "quantity-manyselect-AnimalNumberLogic",
                    "quantity-onlychoose-AnimalCanFly",
                    "shape-onlychoose-FormRelationShip",

                    "shape-onlychoose-KnowCube",
                    "space-onlychoose-AnimalRotate",
                    "space-onlychoose-LookVase",
                    "time-onlychoose-KnowCalendar",
                    "time-onlychoose-LearnTime",

                    "end-over",
                };
                break;
        }
        // The question background is created on the first selection and reused afterwards.
        if (null == mBg)
        {
            mBg = UguiMaker.newRawImage("mBg", transform, "training_texture", "bg1");
            mBg.rectTransform.sizeDelta = new Vector2(1423f, 800f);
        }
        else
        {
            mBg.gameObject.SetActive(true);
        }
        mBgOld.gameObject.SetActive(false);
        StartCoroutine(TNext());
        can_click_btn = true;
    }

    /// <summary>
    /// The click animation and sound play on every click, even while blocked. Only the first click
    /// in the 0.8 s window records its age and schedules InvokeOnClkBtnOld.
    /// </summary>
    public void OnClkBtnOld(int old)
    {
        Global.instance.PlayBtnClickAnimation(mBtnOld[old].transform);
        mSound.PlayShort("按钮0");
        if (false == can_click_btn)
            return;
        can_click_btn = false;
        mdata_temp_click_old = old;
        Debug.Log("点击年龄" + old);

        Invoke("InvokeOnClkBtnOld", 0.8f);
    }
    /// <summary>
    /// Parameterless wrappers so each button's onClick can be bound to a fixed age.
    /// </summary>
    public void OnClkBtnOld0()
    {
        OnClkBtnOld(0);
    }
    public void OnClkBtnOld1()
    {
        OnClkBtnOld(1);
    }
    public void OnClkBtnOld2()
    {
        OnClkBtnOld(2);
    }
    /// <summary>
    /// Adds the score to a bucket and logs all six totals. A key other than the six added in Start
    /// throws KeyNotFoundException, because += first reads the entry.
    /// </summary>
    public void CollectScore(string key, int score)
    {
        mScore[key] += score;
        Debug.LogError("set=" + mScore["set"] + ",number=" + mScore["number"] + ",quantity=" + 
            mScore["quantity"] + ",shape=" + mScore["shape"] + ",time=" + mScore["time"] + 
            ",space=" + mScore["space"]);
    }
}

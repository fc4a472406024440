/*
 * Runs one assessment session. Init looks up the question id list for a class and level, and
 * PlayGame instantiates each question prefab in turn. Each question reports back through
 * PlayNextGame, which turns its statistics into a record, destroys the prefab and opens the next
 * question. After the last question, Finish weights the records into a 0–100 score, builds the
 * result panel and uploads everything. The upload callback then requests the ranking, whose
 * callback fills in the rank text and the distribution bars; question scripts reach the running
 * scene through the static instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 测评系统场景（SceneManager.OpenScene(TestSystem, 年龄班, 级别) 创建）：
/// 按 ConfigForm.gClassTable[年龄班][级别] 的顺序逐个打开题目预制体 prefab/题号（带自己的 Game题号 脚本），
/// 每题结束时题目调用 PlayNextGame 交来统计，记一条记录；最后一题之后上传成绩（SubmitEvaluate），
/// 读回排名和分数分布（GetEvaluateSortByUserId）显示出来，点返回回到主界面。
/// 界面按 2732x1536 设计（SceneManager 把根节点缩放到屏幕大小）
/// </summary>
public class ChildSceneCtl : SceneBase
{
    /// <summary>
    /// Set in Awake, so Get returns null when no scene is alive.
    /// </summary>
    static ChildSceneCtl instance = null;
    public static ChildSceneCtl Get()
    {
        return instance;
    }

    int m_class;
    int m_level;
    List<string> m_questions = new List<string>();
    /// <summary>
    /// Stays -1 until the first question opens; after Finish it equals the question count, which is
    /// what makes PlayNextGame ignore late calls.
    /// </summary>
    int m_index = -1;
    GameObject m_curGame = null;
    /// <summary>
    /// 已经记过的统计（同一题重复调用 PlayNextGame 时不再记）
    /// </summary>
    List<GameStatistics> m_doneStatistics = new List<GameStatistics>();
    /// <summary>
    /// One record per finished question, in play order; Finish rewrites their totals before upload.
    /// </summary>
    List<tos_records> m_records = new List<tos_records>();
    tos_report m_report = null;

    Transform mResult;
    Text mTextScore;
    Text mTextRank;
    /// <summary>
    /// Ten distribution bars, where bar i covers scores i*10 up to i*10+10; OnRank resizes them by
    /// index.
    /// </summary>
    List<Image> mBars = new List<Image>();

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        // Clears the static only if it still points here, so a newer scene that already ran Awake
        // keeps its reference.
        if (this == instance)
            instance = null;
        StopBgMusic();
    }

    public void Init(int _class, int _level)
    {
        m_class = _class;
        m_level = _level;
        // Class data must be loaded before gClassTable is indexed; a class or level missing from
        // the table throws here.
        ConfigForm.InitClassData();
        m_questions = ConfigForm.gClassTable[_class][_level];

        GetComponent<RectTransform>().sizeDelta = new Vector2(CommonTrain.gWidth, CommonTrain.gHeight);
        Image bg = UguiMaker.newImage("bg", transform, "public_mathf_test_system", "white", false, LoadResourcesEnum.Ab);
        bg.rectTransform.sizeDelta = new Vector2(CommonTrain.gWidth, CommonTrain.gHeight);
        bg.color = new Color32(0xfd, 0xf6, 0xe3, 0xff);

        PlayBgMusic();
        PlayGame(0);
    }

    /// <summary>
    /// 打开第index题；没有了就结束
    /// </summary>
    void PlayGame(int index)
    {
        // Stored before the bounds check, so finishing leaves m_index equal to the question count.
        m_index = index;
        if (m_index >= m_questions.Count)
        {
            Finish();
            return;
        }
        string id = m_questions[m_index];
        Debug.Log("测评 " + m_class + "-" + m_level + " 第" + (m_index + 1) + "/" + m_questions.Count + "题：" + id);
        // The prefab and its object name are both the question id, so ids in the class table must
        // match prefab names.
        m_curGame = ResManager.GetPrefab(id, id);
        UguiMaker.InitGameObj(m_curGame, transform, id, Vector3.zero, Vector3.one);
        m_curGame.SetActive(true);
    }

    /// <summary>
    /// 题目做完：记下这一题，打开下一题
    /// </summary>
    public void PlayNextGame(GameStatistics statistics)
    {
        // Rejects calls made before the first question or after the last, and any statistics
        // already in m_doneStatistics as List.Contains judges it, so a question that reports twice
        // adds only one record.
        if (m_index < 0 || m_index >= m_questions.Count || m_doneStatistics.Contains(statistics))
            return;
        m_doneStatistics.Add(statistics);
        SoundManager.instance.StopTip();

        string id = m_questions[m_index];
        // When the id has no config entry, the record keeps the tos_records defaults for type,
        // type_score and ability.
        config_mathftest_data data = null;
        ConfigForm.gLessonData.TryGetValue(id, out data);

        tos_records record = new tos_records();
        record.mUserId = StudentInfo.Get().userid;
        record.m_class = m_class;
        record.m_level = m_level;
        record.question_id = id;
        record.order_id = m_index + 1;
        record.use_time = statistics.use_time;
        record.correct_count = statistics.correct_count;
        record.error_count = statistics.error_count;
        // 这一题得到的分 = 分值 * 得分比例；m_score 在 Finish 里换成整个测试的得分
        record.m_score = statistics.m_score;
        if (null != data)
        {
            record.type = data.m_type_id;
            // A non-numeric m_type_score leaves type_score at 0, because TryParse writes 0 on
            // failure.
            int.TryParse(data.m_type_score, out record.type_score);
            record.ability = GetAbility(data);
        }
        DateTime now = DateTime.Now;
        // Milliseconds since the Unix epoch in UTC; uptime below is the same instant in whole
        // seconds, while date uses local time.
        record.timestamp = (long)(now.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalMilliseconds;
        record.uptime = (int)(record.timestamp / 1000);
        record.date = now.ToString("yyyy-MM-dd");
        m_records.Add(record);

        if (null != m_curGame)
            Destroy(m_curGame);
        m_curGame = null;
        PlayGame(m_index + 1);
    }

    /// <summary>
    /// Joins the ability flags set on the question with "&amp;" in a fixed order, so attention and
    /// compare give "attention&amp;compare", and no flags give an empty string.
    /// </summary>
    static string GetAbility(config_mathftest_data data)
    {
        List<string> list = new List<string>();
        if (data.m_attention) list.Add("attention");
        if (data.m_thing) list.Add("thing");
        if (data.m_space_direction) list.Add("space_direction");
        if (data.m_space_feel) list.Add("space_feel");
        if (data.m_reason) list.Add("reason");
        if (data.m_generalize) list.Add("generalize");
        if (data.m_judgment) list.Add("judgment");
        if (data.m_analytical) list.Add("analytical");
        if (data.m_compare) list.Add("compare");
        if (data.m_observe) list.Add("observe");
        return string.Join("&", list.ToArray());
    }

    /// <summary>
    /// 全部做完：算总分，显示结果页，上传
    /// </summary>
    void Finish()
    {
        int total = 0;
        double get = 0;
        // Each record's m_score is treated as a percentage of its type_score. Example: weights 10
        // and 20 with scores 80 and 50 give get = 8 + 10 = 18 out of total 30, so the report shows
        // round(100 * 18 / 30) = 60.
        for (int i = 0; i < m_records.Count; i++)
        {
            total += m_records[i].type_score;
            get += m_records[i].type_score * m_records[i].m_score / 100.0;
        }
        m_report = new tos_report();
        m_report.mUserId = StudentInfo.Get().userid;
        m_report.m_class = m_class;
        m_report.m_level = m_level;
        // A zero total, from no records or no weights, yields 0 instead of dividing by zero.
        m_report.m_score = 0 == total ? 0 : Mathf.RoundToInt((float)(100.0 * get / total));
        for (int i = 0; i < m_records.Count; i++)
        {
            m_records[i].total_scores = total;
            // Every record ends up carrying the same session-wide total and earned points.
            m_records[i].m_score = get;
        }
        Debug.Log("测评结束 " + m_class + "-" + m_level + " 得分" + m_report.m_score);

        // Must run before the upload so that mTextRank exists when OnUpload writes to it.
        ShowResult();

        tos_testsystem_upload_gamedata upload = new tos_testsystem_upload_gamedata();
        upload.Records = m_records.ToArray();
        upload.Report = m_report;
        ServerManager.Instance.PostObjectAsync(ServerUrl.FullUrl_PostUploadTestSystemData, upload, OnUpload);
    }

    void ShowResult()
    {
        mResult = UguiMaker.newGameObject("result", transform).transform;
        Image bg = UguiMaker.newImage("bg", mResult, "public_mathf_test_system", "bg_frame", false, LoadResourcesEnum.Ab);
        bg.type = Image.Type.Sliced;
        bg.rectTransform.sizeDelta = new Vector2(1800, 1200);

        mTextScore = NewText("score", mResult, new Vector3(0, 460, 0), 120);
        mTextScore.text = m_report.m_score + "分";
        mTextRank = NewText("rank", mResult, new Vector3(0, 320, 0), 60);
        mTextRank.text = "正在提交成绩...";

        // 分数分布：10段（0~10分 ... 90~100分），柱高=人数百分比
        Transform tr_bars = UguiMaker.newGameObject("distribution", mResult).transform;
        tr_bars.localPosition = new Vector3(0, -300, 0);
        // A width of 1500 over 10 bars gives 150 per slot, with centres from -675 to 675.
        List<Vector3> poss = CommonTrain.PosSortByWidth(1500, 10, 0);
        for (int i = 0; i < 10; i++)
        {
            Image bar = UguiMaker.newImage("bar" + i, tr_bars, "public_mathf_test_system", "white", false, LoadResourcesEnum.Ab);
            // The bottom pivot makes bars grow upward from one baseline; height stays 0 until
            // OnRank fills it.
            bar.rectTransform.pivot = new Vector2(0.5f, 0);
            bar.rectTransform.sizeDelta = new Vector2(100, 0);
            bar.transform.localPosition = poss[i];
            // Highlights the bar that holds the player's score, and bar 9 also takes 100. Example:
            // 85 lights bar 8, and 100 lights bar 9.
            bar.color = (m_report.m_score >= i * 10 && (m_report.m_score < i * 10 + 10 || 9 == i)) ? new Color32(255, 117, 70, 255) : new Color32(69, 158, 255, 255);
            mBars.Add(bar);
            Text label = NewText("label", bar.transform, new Vector3(0, -40, 0), 36);
            // Each bar is labelled with its upper bound, 10 through 100.
            label.text = ((i + 1) * 10).ToString();
        }

        Image btn_return = UguiMaker.newImage("return", mResult, "public_mathf_test_system", "btn_green_up", true, LoadResourcesEnum.Ab);
        btn_return.transform.localPosition = new Vector3(0, -520, 0);
        Text text_return = NewText("Text", btn_return.transform, Vector3.zero, 50);
        text_return.text = "返回";
        EventTriggerListener.Get(btn_return.gameObject).onClick = OnClkReturn;
        SoundManager.instance.PlayShort("素材出现通用音效");
    }

    Text NewText(string name, Transform parent, Vector3 pos, int size)
    {
        Text text = UguiMaker.newText(name, parent);
        // Height is the font size plus 40 so glyphs are not clipped, and the width of 1600 fits
        // inside the 1800-wide frame.
        text.rectTransform.sizeDelta = new Vector2(1600, size + 40);
        text.alignment = TextAnchor.MiddleCenter;
        text.fontSize = size;
        text.color = new Color32(58, 58, 58, 255);
        text.raycastTarget = false;
        text.transform.localPosition = pos;
        return text;
    }

    void OnUpload(string json)
    {
        toc_default_testsystem toc = JsonManager.Json2Object<toc_default_testsystem>(json);
        // Code 1 means success; otherwise this shows the server message, or a generic failure text
        // if the reply did not parse. The ranking is requested only after a successful upload.
        if (null == toc || 1 != toc.Code)
        {
            mTextRank.text = null == toc ? "成绩提交失败" : toc.Msg;
            return;
        }
        mTextRank.text = "成绩已提交";
        ServerManager.Instance.GetAsync(ServerUrl.FullUrl_GetTestSystemRank, tos_default.New().AddIntUserId(), OnRank);
    }

    void OnRank(string json)
    {
        toc_default_testsystem toc = JsonManager.Json2Object<toc_default_testsystem>(json);
        // Any failure here leaves the "submitted" text and zero-height bars as they are.
        if (null == toc || 1 != toc.Code || string.IsNullOrEmpty(toc.JsonValue))
            return;
        toc_data_testsystem_rank rank = JsonManager.Json2Object<toc_data_testsystem_rank>(toc.JsonValue);
        if (null == rank)
            return;
        if (null != rank.usersorts)
        {
            foreach (toc_data_testsystem_sorts sort in rank.usersorts)
            {
                // If several entries match this class and level, the last one wins.
                if (sort.m_class == m_class && sort.m_level == m_level)
                    mTextRank.text = "排名第" + sort.Sort + "名";
            }
        }
        if (null != rank.normalDistributions)
        {
            foreach (toc_data_testsystem_rankdata d in rank.normalDistributions)
            {
                if (d.m_class != m_class || d.m_level != m_level)
                    continue;
                // Heights scale at 4 units per percentage point, so 25 gives 100 units and 100
                // gives 400.
                double[] sections = new double[] { d.Section_10, d.Section_20, d.Section_30, d.Section_40, d.Section_50, d.Section_60, d.Section_70, d.Section_80, d.Section_90, d.Section_100 };
                for (int i = 0; i < 10; i++)
                    mBars[i].rectTransform.sizeDelta = new Vector2(100, (float)sections[i] * 4f);
            }
        }
    }

    void OnClkReturn(GameObject go)
    {
        SoundManager.instance.PlayShort("按钮0");
        SceneManager.Get().OpenScene(SceneBaseEnum.Twopack);
    }
}

/// <summary>
/// Declares plain data containers with no methods. Each upload payload is an array of records plus
/// one report. The upload and download variants differ only in record type: tos_records stores
/// timestamp as long, while tos_records_down stores it as double. All other record fields match,
/// and date starts as the literal "YYYY-MM-DD" text. tos_report keeps an integer m_score, while
/// records keep m_score as double. tos_usersetting is a separate flat set of integer user settings
/// keyed by userId.
/// </summary>
public class tos_testsystem_upload_gamedata
{
    public tos_records[] Records;
    public tos_report Report;
}
public class tos_testsystem_upload_gamedata_down
{
    public tos_records_down[] Records;
    public tos_report Report;
}

public class tos_records_down
{
    public int Id;
    public int mUserId;
    public int m_class;
    public int m_level;
    public int total_scores;   //当前小测试的总分
    public string question_id;
    public int order_id;
    public int type;           //类型，1：判断题，2：单选题
    public int type_score;     //每道题的分值
    public double m_score;       //当前小测试中存在的，最后的得分，而不是每道题的得分
    public double use_time;
    public string ability;     //能力/能力1&能力2 , multi
    public int correct_count;  //初始值为0
    public int error_count;    //初始值为0
    public double timestamp;
    public int uptime;
    public string date = "YYYY-MM-DD"; //存储当天日期
}
public class tos_records
{
    public int Id;
    public int mUserId;
    public int m_class;
    public int m_level;
    public int total_scores;   //当前小测试的总分
    public string question_id;
    public int order_id;
    public int type;           //类型，1：判断题，2：单选题
    public int type_score;     //每道题的分值
    public double m_score;       //当前小测试中存在的，最后的得分，而不是每道题的得分
    public double use_time;
    public string ability;     //能力/能力1&能力2 , multi
    public int correct_count;  //初始值为0
    public int error_count;    //初始值为0
    public long timestamp;
    public int uptime;
    public string date = "YYYY-MM-DD"; //存储当天日期
}
public class tos_report
{
    public int Id;
    public int mUserId;
    public int m_class;
    public int m_level;
    public int m_score;
}
public class tos_usersetting
{
    public int userId;
    public int loginMethod;
    public int modeSetting;
    public int learningRate;
    public int screenTime;
    public int guidePage;
    public int backgroundMusic;
    public int Pattern;
}

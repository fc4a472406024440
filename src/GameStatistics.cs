/*
 * Collects the result of one assessment question. It records the time between BeginRecordTime and
 * StopRecordTime and counts correct and wrong answers. The score is computed only when a SaveScore
 * method is called, so that call must come after the counts are final.
 */
using UnityEngine;

/// <summary>
/// 一道测评题的统计：用时、答对/答错次数、得分（0~100）。题目结束时交给 ChildSceneCtl.PlayNextGame 记录
/// </summary>
public class GameStatistics
{
    /// <summary>
    /// 应答对的个数（SaveScore_IgnoreError 按它算分；0 表示不用）
    /// </summary>
    public int total_count = 0;
    public int correct_count = 0;
    public int error_count = 0;
    /// <summary>
    /// 用时（秒）
    /// </summary>
    public float use_time = 0;
    public double m_score = 0;

    float m_begin_time = 0;

    public GameStatistics()
    {
    }
    public GameStatistics(int total)
    {
        total_count = total;
    }

    public void BeginRecordTime()
    {
        m_begin_time = Time.time;
    }
    public void StopRecordTime()
    {
        use_time = Time.time - m_begin_time;
    }

    public void Add(bool correct)
    {
        if (correct)
            AddCorrect();
        else
            AddError();
    }
    public void AddCorrect()
    {
        correct_count++;
    }
    public void AddError()
    {
        error_count++;
    }

    /// <summary>
    /// 得分 = 答对 / (答对 + 答错) * 100，四舍五入；一个都没答为0
    /// </summary>
    public void SaveScore()
    {
        int all = correct_count + error_count;
        // For 3 correct and 1 wrong the score is 100*3/4 = 75. With no answers the score is 0,
        // which avoids dividing by zero.
        m_score = 0 == all ? 0 : Mathf.Clamp(Mathf.RoundToInt(100f * correct_count / all), 0, 100);
    }
    /// <summary>
    /// 不计答错：得分 = 答对 / 应答对的个数 * 100
    /// </summary>
    public void SaveScore_IgnoreError()
    {
        // For a total of 5 and 4 correct the score is 80. More correct answers than the total are
        // clamped to 100, and a total of zero or less scores 0.
        m_score = 0 >= total_count ? 0 : Mathf.Clamp(Mathf.RoundToInt(100f * correct_count / total_count), 0, 100);
    }
}

/// <summary>
/// Per-user totals; LearningTime and LearningDays are whole numbers.
/// </summary>
public class toc_data_totaltime {
    /// <summary>
    /// UserId
    /// </summary>
    public int UserId;
    /// <summary>
    /// LearningTime
    /// </summary>
    public int LearningTime;
    /// <summary>
    /// LearningDays
    /// </summary>
    public int LearningDays;
}

/// <summary>
/// Detail view of one course package; CourseDtos lists each game in it.
/// </summary>
public class toc_data_shopgoods {
    /// <summary>
    /// Id.
    /// </summary>
    public int Id;
    /// <summary>
    /// Title.
    /// </summary>
    public string Title;
    /// <summary>
    /// Price.
    /// </summary>
    public double Price;
    /// <summary>
    /// Details.
    /// </summary>
    public string details;
    /// <summary>
    /// A double like Price, so the two can be compared directly.
    /// </summary>
    public double originalprice;
    /// <summary>
    /// IconUrl.
    /// </summary>
    public string IconUrl;
    /// <summary>
    /// 能力提升.
    /// </summary>
    public string AbilityImprovement;
    /// <summary>
    /// GamificationCourse.
    /// </summary>
    public string GamificationCourse;
    /// <summary>
    /// 课程内容.
    /// </summary>
    public toc_data_coursedtos[] CourseDtos;
    /// <summary>
    /// 针对卡住的课程.
    /// </summary>
    public string TestLiftingProblem;
    /// <summary>
    /// Animation.
    /// </summary>
    public string Animation;
    /// <summary>
    /// 课程介绍.
    /// </summary>
    public string Description;
}
/// <summary>
/// One game in a package, named by GameEnum as in toc_data_game_buy_state.
/// </summary>
public class toc_data_coursedtos {
    /// <summary>
    /// 课程
    /// </summary>
    public string GameEnum;
    /// <summary>
    /// 课程内容
    /// </summary>
    public string GameContent;
    /// <summary>
    /// 课程目标
    /// </summary>
    public string GameTarget;
}

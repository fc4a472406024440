/// <summary>
/// 日期读音的声音名（声音包 "date"）：month2chinese[1..12]、day2chinese[1..31]、week2chinese[(int)DayOfWeek]
/// </summary>
public static class GlobalDefine
{
    /// <summary>
    /// Index 0 is an empty placeholder so month numbers 1 to 12 index directly; for example,
    /// month2chinese[3] is 三月.
    /// </summary>
    public static string[] month2chinese = new string[] { "", "一月", "二月", "三月", "四月", "五月", "六月", "七月", "八月", "九月", "十月", "十一月", "十二月" };
    /// <summary>
    /// The empty entry at index 0 likewise lets day numbers 1 to 31 be used directly as indices.
    /// </summary>
    public static string[] day2chinese = new string[] { "",
        "一日", "二日", "三日", "四日", "五日", "六日", "七日", "八日", "九日", "十日",
        "十一日", "十二日", "十三日", "十四日", "十五日", "十六日", "十七日", "十八日", "十九日", "二十日",
        "二十一日", "二十二日", "二十三日", "二十四日", "二十五日", "二十六日", "二十七日", "二十八日", "二十九日", "三十日",
        "三十一日" };
    /// <summary>
    /// The array starts with Sunday to match DayOfWeek, where Sunday is 0.
    /// </summary>
    public static string[] week2chinese = new string[] { "星期日", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六" };
}

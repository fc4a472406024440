/// <summary>
/// Free holds 1 or 2, so an unset field reads as 0 and matches neither.
/// </summary>
public class toc_data_game_buy_state
{
    /// <summary>
    ///Unity_Enum
    /// </summary>
    public string GameEnum;

    /// <summary>
    ///Free
    /// </summary>
    //免费课程 1.是2.不是
    public int Free;
}

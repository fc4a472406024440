/// <summary>
/// 勋章
/// </summary>
public class Medal
{
    /// <summary>
    /// Medal number.
    /// </summary>
    public int MedalNo;
}

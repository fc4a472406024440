/// <summary>
/// 游戏模式（PrefsPort 存的是 int）：Game = 课程地图（TwoPack），Train = 自由选课（ThreePack）；
/// 站点类型：Body = 课程，SingleItem = 测评。
/// </summary>
public static class GameType
{
    public const int Body = 0;
    public const int Game = 1;
    public const int Train = 2;
    public const int SingleItem = 2;
}

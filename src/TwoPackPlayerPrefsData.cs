/// <summary>
/// TwoPack 的本地记录（PlayerPrefs "TwoPackPlayerPrefsData"，LitJson）：当前年龄段和三条路线的滚动位置
/// </summary>
public class TwoPackPlayerPrefsData
{
    public int age = 0;
    public int[] posx_scrollrect = new int[3];
}

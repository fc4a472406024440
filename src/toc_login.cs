using UnityEngine;

/// <summary>
/// Login reply. Int code fields read as 0 when absent: ModeSetting 0 means off, while Pattern 0
/// matches neither listed value. NewUser and Exchange default to false.
/// </summary>
public class toc_login
{
    public int Id;
    /// <summary>
    ///状态 0退出    1登入   2注册
    /// </summary>
    public int Stuate;
    /// <summary>
    ///Phone
    /// </summary>
    public string Phone;
    /// <summary>
    ///Birthday
    /// </summary>
    public string Birthday;
    /// <summary>
    ///CreateTime
    /// </summary>
    public string CreateTime;
    /// <summary>
    ///Name
    /// </summary>
    public string Name;
    /// <summary>
    ///Gender
    /// </summary>
    public int Gender;
    /// <summary>
    ///HeadPortrait
    /// </summary>
    public int HeadPortrait;
    /// <summary>
    ///LoginMethod
    /// </summary>
    public int LoginMethod;
    /// <summary>
    ///ModeSetting 番茄工作室模式 0关闭 1教师 2学生
    /// </summary>
    public int ModeSetting;
    /// <summary>
    ///LearningRate 学习率
    /// </summary>
    public int LearningRate;
    /// <summary>
    ///ScreenTime
    /// </summary>
    public int ScreenTime;
    /// <summary>
    ///GuidePage
    /// </summary>
    public int GuidePage;
    /// <summary>
    ///BackgroundMusic 游戏中的播放状态内容（判断上一次是播放状态还是暂停状态）
    /// </summary>
    public int BackgroundMusic;
    /// <summary>
    ///Pattern 1手写 2语音
    /// </summary>
    public int Pattern;
	/// <summary>
	///NewUser false 正常user true新用户
	/// </summary>
	public bool NewUser;
	/// <summary>
	///Exchange
	/// </summary>
	public bool Exchange;
}

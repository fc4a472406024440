/// <summary>
/// 弹窗枚举（PopUIManager 用）。
/// </summary>
public enum PopEnum
{
    /// <summary>
    /// Members are numbered from 0 in the order written, so inserting or reordering one shifts the
    /// numbers of those after it.
    /// </summary>
    About,
    ActivityConvert,
    CancelAccount,
    Contract,
    CourseSelect,
    GameShot,
    JoinActivity,
    LockChild,
    ModifyInfo,
    PayGame,
    PayMent,
    PopTip,
    TrainShot,
    UpdateApk,
    UserAccount,
    UserAccountProtect,
    YesNo,
}

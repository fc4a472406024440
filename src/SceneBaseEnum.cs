/// <summary>
/// 主界面场景枚举（SceneManager.OpenScene 用）。
/// </summary>
public enum SceneBaseEnum
{
    Login,
    Twopack,
    Threepack,
    StudyInfo,
    FeedBack,
    Shop,
    TestSystem,
    Medalwall,
}

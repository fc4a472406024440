/// <summary>
/// 当前小游戏场景的登记处（BaseScene.CallLoadFinishEvent 登记）。
/// </summary>
public class SceneMgr
{
    private static SceneMgr _instance;
    /// <summary>
    /// Created on first access, so the registry exists without any setup.
    /// </summary>
    public static SceneMgr Instance
    {
        get
        {
            if (null == _instance)
                _instance = new SceneMgr();
            return _instance;
        }
    }

    /// <summary>
    /// Null until the first SetNowScene; GetNowScene returns whatever was registered last.
    /// </summary>
    private BaseScene mNowScene;

    public void SetNowScene(BaseScene scene)
    {
        mNowScene = scene;
    }

    public BaseScene GetNowScene()
    {
        return mNowScene;
    }
}

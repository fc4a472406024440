using UnityEngine;

/// <summary>
/// 小游戏控制器基类：子类在 Awake/Start 里设置 mSceneType 后调用 CallLoadFinishEvent 报告加载完成。
/// </summary>
public abstract class BaseScene : MonoBehaviour
{
    protected SceneEnum mSceneType = SceneEnum.None;

    public SceneEnum SceneType
    {
        get { return mSceneType; }
    }

    /// <summary>
    /// 加载完成：登记为当前游戏场景
    /// </summary>
    protected void CallLoadFinishEvent()
    {
        SceneMgr.Instance.SetNowScene(this);
    }
}

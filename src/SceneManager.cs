/*
 * Keeps a list of opened UI scenes under Canvas/scene and switches between them by kind. OpenScene
 * either reactivates a listed scene or builds a new one from a prefab, then appends it to m_scenes
 * and makes it Curent. GetScene, which OpenScene calls, also hides every other scene and destroys
 * those flagged IsDestroy. Opening Login destroys every listed scene first, while OpenGame
 * instantiates the game prefab named by ApkInfo.g_begin_scene outside the list and resets Curent
 * to the last listed scene. The static instance is set in Awake, so Get returns null before that.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class SceneManager : MonoBehaviour
{
    static SceneManager instance = null;


    /// <summary>
    /// Scenes in opening order; entries read as null once their GameObject is destroyed, and
    /// FlushCurent takes the last entry as current.
    /// </summary>
    public List<SceneBase> m_scenes = new List<SceneBase>();

    public SceneManager()
    {

    }

    public SceneBase Curent                 //当前场景
    {
        get;
        set;
    }
    //操作类实例
    public static SceneManager Get()
    {
        return instance;
    }
    //初始化
    void Awake()
    {
        instance = this;
    }
    //用枚举来获得从场景列表中获得相应枚举类型的场景
    public SceneBase GetScene(SceneBaseEnum scene_enum)
    {
        SceneBase ret = null;
        // This is not a pure lookup: every non-matching scene is hidden, or destroyed and removed
        // when IsDestroy is set, and null entries are pruned; i-- keeps the index on the element
        // that shifted into place. Example: for [TwoPack(IsDestroy false), Shop(true), null] and a
        // request for StudyInfo, TwoPack is hidden, Shop is destroyed and removed, the null is
        // removed, and null is returned.
        for (int i = 0; i < m_scenes.Count; i++)
        {
            if (null == m_scenes[i])
            {
                m_scenes.RemoveAt(i);
                i--;
            }
            else if (scene_enum == m_scenes[i].Scene)
            {
                // There is no break, so the scan goes on and the remaining scenes are still hidden
                // or destroyed; with repeated entries the last match is returned.
                ret = m_scenes[i];
            }
            else
            {
                //释放资源——设为false
                if (m_scenes[i].IsDestroy)
                {
                    UnityEngine.Object.Destroy(m_scenes[i].gameObject);
                    m_scenes.RemoveAt(i);
                    i--;
                }
                else
                {
                    m_scenes[i].gameObject.SetActive(false);
                }
            }
        }
        return ret;
    }
    //显示某个枚举类型的scene
    //在场景列表中获得相应枚举类型的场景,若存在则显示而不重新创建,创建相应场景
    public void OpenScene(SceneBaseEnum scene_enum, params object[] param)
    {
        // GameObject.Find returns null when Canvas/scene is absent, so reading transform then
        // throws.
        Transform root = GameObject.Find("Canvas/scene").transform;
        SceneBase scene = null;

        //清空场景
        if (scene_enum == SceneBaseEnum.Login)
        {
            // Login restarts the stack: every listed scene is destroyed and the list is cleared
            // before the login scene is built.
            for (int i = m_scenes.Count - 1; i >= 0; i--)
            {
                if (null != m_scenes[i])
                {
                    UnityEngine.Object.Destroy(m_scenes[i].gameObject);
                }
            }
            m_scenes.Clear();

            //开启
            scene = UguiMaker.newGameObject("LoginCtl", root).AddComponent<LoginCtl>();
            scene.Scene = SceneBaseEnum.Login;
            scene.IsDestroy = true;
        }
        else
        {
            // Besides looking the scene up, this hides or destroys every other listed scene before
            // the requested one is shown or created.
            scene = GetScene(scene_enum);

            //没有此场景
            if (null == scene)
            {
                // A kind with no case here leaves scene null, and that null is still added to
                // m_scenes and made Curent; GetScene or DestroyScene prune it later.
                switch (scene_enum)
                {

                    //主场景
                    case SceneBaseEnum.Twopack:
                        //关闭副场景三个包
                        DestroyScene(SceneBaseEnum.Threepack);

                        //开启主场景两个包
                        GameObject gameObj = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("ScenePrefab/TwoPack"));

                        //设置父节点
                        gameObj.name = "TwoPack";
                        gameObj.transform.SetParent(root);
                        // The first sibling is drawn beneath the other scenes under the same root,
                        // so scenes opened later cover it.
                        gameObj.transform.SetAsFirstSibling();      //设主场景层级为最低
                        //坐标系
                        gameObj.transform.localScale = Vector3.one;
                        gameObj.transform.localPosition = Vector3.zero;
                        gameObj.layer = LayerMask.NameToLayer("UI");

                        //场景大小
                        gameObj.GetComponent<RectTransform>().sizeDelta = new Vector2(Common.gWidth, Common.gHeight);

                        scene = gameObj.GetComponent<TwoPackCtl>();
                        scene.Scene = SceneBaseEnum.Twopack;
                        scene.IsDestroy = false;                        //主场景两个包不用释放
                        break;
                    //副场景
                    case SceneBaseEnum.Threepack:
                        //关闭主场景两个包
                        DestroyScene(SceneBaseEnum.Twopack);

                        //开启副场景三个包
                        scene = ResManager.GetPrefabInResources("online_prefab", "ThreePack").GetComponent<ThreePackCtl>();
                        scene.Scene = SceneBaseEnum.Threepack;
                        scene.transform.SetParent(root);
                        scene.transform.localScale = Vector3.one;
                        scene.transform.localPosition = Vector3.zero;
                        scene.gameObject.layer = LayerMask.NameToLayer("UI");

                        scene.gameObject.name = "ThreePack";
                        scene.IsDestroy = false;                        //三个包不用释放
                        break;
                    //学习信息
                    case SceneBaseEnum.StudyInfo:
                        scene = ResManager.GetPrefabInResources("online_prefab", "study_info").GetComponent<StudyInfoCtl>();
                        scene.Scene = SceneBaseEnum.StudyInfo;
                        scene.transform.SetParent(root);
                        scene.transform.localScale = Vector3.one;
                        scene.transform.localPosition = Vector3.zero;
                        scene.gameObject.layer = LayerMask.NameToLayer("UI");

                        scene.gameObject.name = "study_info";
                        scene.IsDestroy = true;
                        break;

                    //建议
                    case SceneBaseEnum.FeedBack:
                        scene = ResManager.GetPrefabInResources("online_prefab", "feedback").GetComponent<FeedBackCtl>();
                        scene.Scene = SceneBaseEnum.FeedBack;
                        scene.transform.SetParent(root);
                        scene.transform.localScale = Vector3.one;
                        scene.transform.localPosition = Vector3.zero;
                        scene.gameObject.layer = LayerMask.NameToLayer("UI");

                        scene.gameObject.name = "feedback";
                        scene.IsDestroy = true;
                        break;

                    //商店
                    case SceneBaseEnum.Shop:
                        scene = ResManager.GetPrefabInResources("online_prefab", "shop").GetComponent<ShopCtl>();
                        scene.Scene = SceneBaseEnum.Shop;
                        scene.transform.SetParent(root);
                        scene.transform.localScale = Vector3.one;
                        scene.transform.localPosition = Vector3.zero;
                        scene.gameObject.layer = LayerMask.NameToLayer("UI");

                        scene.gameObject.name = "shop";
                        scene.IsDestroy = true;
                        break;
                    //子系统
                    case SceneBaseEnum.TestSystem:
                        //开启
                        ChildSceneCtl childCtl = UguiMaker.newGameObject<ChildSceneCtl>("ChildSceneCtl", Global.Get().mCanvasScene.Find("scene"));
                        // OpenScene must receive at least two boxed int arguments for this kind; a
                        // missing one or a value of another type throws here.
                        childCtl.Init((int)param[0], (int)param[1]);
                        scene = childCtl;
                        scene.Scene = SceneBaseEnum.TestSystem;
                        scene.IsDestroy = true;
                        Global.instance.SetFrameRateHigh();

                        Global.instance.mCurrentGame = childCtl.gameObject;


                        // Below 0.5 the canvas scaler leans toward matching width, and the game is
                        // scaled by 0.625; otherwise it is scaled by 0.52086.
                        if(0.5f > GameObject.Find("Canvas").GetComponent<CanvasScaler>().matchWidthOrHeight)
                        {
                            Global.instance.mCurrentGame.transform.localScale = 0.625f * Vector3.one;
                        }
                        else
                        {
                            Global.instance.mCurrentGame.transform.localScale = 0.52086f * Vector3.one;
                        }
                        break;

                    //奖章墙
                    case SceneBaseEnum.Medalwall:
                        scene = ResManager.GetPrefabInResources("online_prefab", "madelwall").GetComponent<MadelwallCtrl>();
                        scene.Scene = SceneBaseEnum.Medalwall;
                        scene.transform.SetParent(root);
                        scene.transform.localScale = Vector3.one;
                        scene.transform.localPosition = Vector3.zero;
                        scene.gameObject.layer = LayerMask.NameToLayer("UI");

                        scene.gameObject.name = "madelwall";
                        scene.IsDestroy = true;
                        break;
                }
            }
            //有此场景
            else
            {
                // A found scene is reactivated and appended to m_scenes again, so the list can
                // hold it more than once. Only the two pack scenes get extra work: both
                // SoundManager background tracks are stopped and their content is refreshed
                // through their static instance.
                scene.gameObject.SetActive(true);

                //播放背景音乐
                switch (scene_enum)
                {
                    case SceneBaseEnum.Twopack:
                        //主场景
                        SoundManager.instance.StopBg();
                        SoundManager.instance.StopBg2();
                        TwoPackCtl.instance.Show();
                        break;
                    case SceneBaseEnum.Threepack:
                        //副场景
                        SoundManager.instance.StopBg();
                        SoundManager.instance.StopBg2();
                        ThreePackCtl.instance.FlushItem(ThreePackCtl.instance.curAge);
                        break;
                }
            }
        }
        //加入场景列表
        m_scenes.Add(scene);
        //更改当前场景
        Curent = scene;
    }
    //销毁某个枚举类型scene
    public void DestroyScene(SceneBaseEnum scene_enum)
    {
        // Walks backwards so that RemoveAt does not shift entries not yet visited. Removes every
        // entry of this kind along with any null entries, and leaves Curent untouched.
        for (int i = m_scenes.Count - 1; i >= 0; i--)
        {
            //场景为空
            if (null == m_scenes[i])
            {
                m_scenes.RemoveAt(i);
            }
            //找到此标记的场景
            else if (scene_enum == m_scenes[i].Scene)
            {
                if (null != m_scenes[i])
                {
                    UnityEngine.Object.Destroy(m_scenes[i].gameObject);
                }
                m_scenes.RemoveAt(i);
            }
        }
    }
    /// <summary>
    /// Resets the question count, makes sure a gameParent node exists under scene, and instantiates
    /// ScenePrefab/ followed by the g_begin_scene name there at unit scale. The game is held in
    /// Global.instance.mCurrentGame rather than in m_scenes.
    /// </summary>
    public void OpenGame()
    {
        GlobalParam.ResetQuesCount();
        Transform root = Global.instance.mCanvasScene.Find("scene/gameParent");
        // Find returns null until gameParent exists, so it is created on the first game and reused
        // afterwards.
        if (null == root)
        {
            root = UguiMaker.newGameObject("gameParent", Global.instance.mCanvasScene.Find("scene")).transform;
        }

        Global.instance.mCurrentGame = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("ScenePrefab/" + ApkInfo.g_begin_scene.ToString()));

        float scaleFrame = 1.0f;
        UguiMaker.InitGameObj(Global.instance.mCurrentGame, root, ApkInfo.g_begin_scene.ToString(), Vector3.zero, Vector3.one * scaleFrame);
        Global.instance.mCurrentGame.SetActive(true);

        //重设帧率最高
        Global.instance.SetFrameRateHigh();

        //购物乐园
        switch (ApkInfo.g_begin_scene)
        {
            // Shopping and HappySuperMarket share ShoppingCtr, and isMarket tells it which of the
            // two was started; other games leave the flag as it was.
            case SceneEnum.Shopping:
                ShoppingCtr.isMarket = false;
                break;
            case SceneEnum.HappySuperMarket:
                ShoppingCtr.isMarket = true;
                break;
        }

        //设置两个包不可用
        if (null != TwoPackCtl.instance)
        {
            TwoPackCtl.instance.gameObject.SetActive(false);
        }
        //设置三个包不可用
        if (null != ThreePackCtl.instance)
        {
            ThreePackCtl.instance.gameObject.SetActive(false);
        }
        //隐藏学习信息场景中
        if (null != GetScene(SceneBaseEnum.StudyInfo))
        {
            // Each GetScene call also hides every other listed scene and destroys those flagged
            // IsDestroy, in addition to the pack scenes hidden just above.
            GetScene(SceneBaseEnum.StudyInfo).gameObject.SetActive(false);
        }

        //场景列表更新
        FlushCurent();
    }
    /// <summary>
    /// 场景列表更新
    /// </summary>
    public void FlushCurent()
    {
        // An empty list leaves Curent as it was; otherwise the most recently added entry becomes
        // current.
        if (0 < m_scenes.Count)
        {
            //更改当前场景
            Curent = m_scenes[m_scenes.Count - 1]; 
        }
    }
}

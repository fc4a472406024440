/*
 * Level two holder that plays three random rounds: each Init adds one farm, tree or pond scene
 * child, and each CallBackFinish counts a finished round, replacing the scene until the third,
 * which is reported to EqualAndUnequalCtrl.CallBackFinish2.
 */
using UnityEngine;

public class EAUSecond : MonoBehaviour
{
    /// <summary>
    /// Counts finished rounds; never reset here, but the controller destroys this object on
    /// restart, so a new instance starts at 0.
    /// </summary>
    private int playTimes;

    public static EAUSecond instanse
    {
        get;
        set;
    }

    private void Start()
    {
        // Set only when Start runs, which comes after the first Init call made by
        // EqualAndUnequalCtrl.SetLevel.
        instanse = this;
    }

    public void Init()
    {
        SetRandomScene();
    }

    private void SetRandomScene()
    {
        switch (Random.Range(101, 1001) % 3)
        {
            case 0:
                {
                    FarmSceneSecond farmScene = UguiMaker.newGameObject("farm", base.transform).AddComponent<FarmSceneSecond>();
                    farmScene.Init();
                    break;
                }
            case 1:
                {
                    TreeSceneSecond treeScene = UguiMaker.newGameObject("tree", base.transform).AddComponent<TreeSceneSecond>();
                    treeScene.Init();
                    break;
                }
            case 2:
                {
                    PondSceneSecond pondScene = UguiMaker.newGameObject("pond", base.transform).AddComponent<PondSceneSecond>();
                    pondScene.Init();
                    break;
                }
        }
    }

    public void CallBackFinish()
    {
        playTimes++;
        if (playTimes == 3)
        {
            EqualAndUnequalCtrl.gInstanse.CallBackFinish2();
        }
        else
        {
            Reset();
        }
    }

    private void Reset()
    {
        // The current scene is child 0; Destroy is deferred to frame end, so the new scene built
        // by Init sits beside it until then.
        Transform child = base.transform.GetChild(0);
        Object.Destroy(child.gameObject);
        Init();
    }
}

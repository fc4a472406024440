/*
 * Level one holder: Init creates one child object named farm, tree or pond and attaches and
 * initializes the matching scene component.
 */
using UnityEngine;

public class EAUFirst : MonoBehaviour
{
    public void Init()
    {
        SetRandomScene();
    }

    private void SetRandomScene()
    {
        // Range(101, 1001) yields 101..1000; those 900 values split 300 per remainder, so each
        // scene has equal odds.
        switch (Random.Range(101, 1001) % 3)
        {
            case 0:
                {
                    FarmScene farmScene = UguiMaker.newGameObject("farm", base.transform).AddComponent<FarmScene>();
                    farmScene.Init();
                    break;
                }
            case 1:
                {
                    TreeScene treeScene = UguiMaker.newGameObject("tree", base.transform).AddComponent<TreeScene>();
                    treeScene.Init();
                    break;
                }
            case 2:
                {
                    PondScene pondScene = UguiMaker.newGameObject("pond", base.transform).AddComponent<PondScene>();
                    pondScene.Init();
                    break;
                }
        }
    }
}

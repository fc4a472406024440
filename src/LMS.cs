/*
 * Runs the second click-the-middle-animal screen, built like LMF but with a different background,
 * cloud set and positions. Animal parents start at zero scale, and the SInit and SAnimalScaleCtrl
 * variants are used. Clicking opens once WalkFinish finds every animal stopped. A wrong click
 * records an error and replays the defeated animation without ending the round. A correct click
 * always shrinks all animals and calls CallBackFinish. On the first pass Finish swaps the animal
 * group for a slide driven by LSlide; afterwards it reports to LearnMiddleCtrl.CallBackFinish2.
 */
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

public class LMS : MonoBehaviour
{
    private RawImage bg { get; set; }
    private Transform animalAll { get; set; }

    /// <summary>
    /// Gates Update. TInit clears it, WalkFinish sets it when every animal has stopped, and a
    /// correct click clears it again.
    /// </summary>
    private bool canclick = false;

    /// <summary>
    /// 动物名称列表
    /// </summary>
    private List<string> animalList = new List<string>();
    /// <summary>
    /// 动物数量列表：3、5、7
    /// </summary>
    private List<int> animalNumList = new List<int>();

    /// <summary>
    /// 动物第一次选择
    /// </summary>
    [HideInInspector]
    public bool isFirst = true;
    public void Init()
    {
        // bg acts as a built-once flag: the background and the 3/5/7 count list are only set up
        // while it is null.
        if (bg == null)
        {
            bg = UguiMaker.newRawImage("bg", transform, "learnmiddle_texture", "bg2", false);
            bg.SetNativeSize();
            // 被选中动物数量
            animalNumList = new List<int>();
            animalNumList.Add(3);
            animalNumList.Add(5);
            animalNumList.Add(7);
        }
        // 动物名称
        animalList = new List<string>();
        animalList.Add("chook");
        animalList.Add("dog");
        animalList.Add("duck");
        animalList.Add("horse");
        animalList.Add("pig");
        animalList.Add("rabbit");
        animalList.Add("sheep");
        // Reshuffled on every call; TInit uses the first number names, at most seven, so no name
        // repeats in a round.
        animalList = Common.BreakRank(animalList);
        StartCoroutine(TInit());
    }

    private IEnumerator TInit()
    {
        canclick = false;
        #region 云彩
        Transform cloudP = UguiMaker.newGameObject("cloudP", transform).transform;
        RawImage cloud = UguiMaker.newRawImage("cloud1", cloudP, "learnmiddle_texture", "cloud3", false);
        UguiMaker.InitGameObj(cloud.gameObject, cloudP, "cloud3", new Vector3(565, 300, 0), Vector3.one);
        cloud = UguiMaker.newRawImage("cloud1", cloudP, "learnmiddle_texture", "cloud2", false);
        UguiMaker.InitGameObj(cloud.gameObject, cloudP, "cloud1", new Vector3(-338, 265, 0), Vector3.one);
        #endregion

        yield return new WaitForSeconds(0.1f);
        #region 动物
        // 获取显示动物数量
        int number = (Random.Range(101, 1000 + 1)) % animalNumList.Count;
        number = animalNumList[number];
        animalNumList.Remove(number);
        // 数量父物体
        animalAll = UguiMaker.newGameObject("animalAll", transform).transform;
        UguiMaker.InitGameObj(animalAll.gameObject, transform, "animalAll", Vector3.zero, Vector3.one);
        // 动物显示位置
        List<Vector3> posList = new List<Vector3>()
        {
            new Vector3(-447, -323, 0),
            new Vector3(-297, -278, 0),
            new Vector3(-141, -218, 0),
            new Vector3(3, -175, 0),
            new Vector3(153, -135, 0),
            new Vector3(303, -113, 0),
            new Vector3(470, -75, 0)
        };
        // 位置规定，相机中心的位置始终放在中间
        Vector3 posV = new Vector3(3, -175, 0);
        if (number == 3)
        {
            posList = new List<Vector3>()
            {
                new Vector3(-141, -218, 0),
                new Vector3(3, -175, 0),
                new Vector3(153, -135, 0)
            };
        }
        else if (number == 5)
        {
            posList = new List<Vector3>()
            {
                new Vector3(-297, -278, 0),
                new Vector3(-141, -218, 0),
                new Vector3(3, -175, 0),
                new Vector3(153, -135, 0),
                new Vector3(303, -113, 0)
            };
        }
        WaitForSeconds wfs = new WaitForSeconds(0.2f);
        // 依次创建动物
        for (int i = 0; i < number; i++)
        {
            bool ismid = false;
            Transform animalP = UguiMaker.newGameObject("animalP" + i, animalAll).transform;
            // Parents start at zero scale, so the shadow and prefab stay invisible until the
            // parent's scale is changed.
            UguiMaker.InitGameObj(animalP.gameObject, animalAll, "animalP" + i, Vector3.zero, Vector3.zero);
            Image shadow = UguiMaker.newImage("shadow", animalP, "learnmiddle_sprite", "shadow", false);
            UguiMaker.InitGameObj(shadow.gameObject, animalP, "shadow", Vector3.zero, Vector3.one);
            GameObject go = ResManager.GetPrefab("learnmiddle_prefab", animalList[i]);
            UguiMaker.InitGameObj(go, animalP, animalList[i], Vector3.zero, Vector3.one);
            if (posList[i] == posV)
            {
                ismid = true;
            }
            LAnimal la = go.AddComponent<LAnimal>();
            // The middle flag comes from exact equality with posV, and this screen uses SInit
            // rather than Init.
            la.SInit(posList[i], ismid);
            yield return wfs;
        }
        #endregion

        #region 等待动物走路
        //将子物体列表进行随机排序
        List<int> animalIndex = new List<int>();
        for (int i = 0; i < animalAll.childCount; i++)
        {
            animalIndex.Add(i);
        }
        // The shuffled indexes start SAnimalScaleCtrl on each animal in random order, 0.2 seconds
        // apart, before the tip plays.
        animalIndex = Common.BreakRank(animalIndex);
        // 倒序
        for (int i = animalIndex.Count - 1; i >= 0; i--)
        {
            LAnimal animal = animalAll.GetChild(animalIndex[i]).GetComponentInChildren<LAnimal>();
            animal.SAnimalScaleCtrl();
            yield return wfs;
        }
        #endregion
        LearnMiddleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-6-1-1" + ApkInfo.GetTipsLastName(), 1f, true);
    }

    public void Update()
    {
        if (!canclick) return;
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // No distance or layer mask is given here, unlike LMF, so any collider on the default
            // raycast layers can register a hit.
            if (UnityEngine.Physics.Raycast(ray, out hit))
            {
                Transform splay = hit.transform;
                LAnimal[] las = animalAll.GetComponentsInChildren<LAnimal>();
                // 因为物体都在中间，如果说点击到的物体的父物体是middle，则当前物体为鼠标点击目标
                if (splay.parent.name == "middle")
                {
                    canclick = false;
                    // 添加题目
                    GlobalParam.AddQuesCorrect();
                    LAnimal la = splay.GetComponent<LAnimal>();
                    // 遍历所有动物运动状态
                    la.CtrlMiddleScale();
                    for (int i = 0; i < las.Length; i++)
                    {
                        // Every animal plays the success animation, not only the clicked one.
                        las[i].Play_Succeed();
                    }
                    LearnMiddleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-6-1-7" + ApkInfo.GetTipsLastName(), 1f, false);
                    // Unlike LMF, both passes take the same shrink path; isFirst is only consulted
                    // later in Finish.
                    CtrlAllAnimal();
                }
                else
                {
                    // 否则为答题错误，播放指定动画
                    GlobalParam.AddQuesError();
                    // canclick stays true after an error, so the round continues.
                    for (int i = 0; i < las.Length; i++)
                    {
                        las[i].Play_Defeated();
                    }
                }
            }
        }
    }

    /// <summary>
    /// 控制所有动物缩放
    /// </summary>
    public void CtrlAllAnimal()
    {
        StartCoroutine(AllAnimalScale());
    }

    IEnumerator AllAnimalScale()
    {
        // A 1.5 second pause, then all parents shrink together with p = sin(πf/2) in 0.08 steps.
        // That ends near scale 0.002, about 0.13 seconds of frames, before CallBackFinish.
        yield return new WaitForSeconds(1.5f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float p = 0f;
        LAnimal[] las = animalAll.GetComponentsInChildren<LAnimal>();
        // 让动物在屏幕中消失（变小）
        for (float f = 0; f <= 1f; f += 0.08f)
        {
            for (int i = 0; i < las.Length; i++)
            {
                p = Mathf.Sin(Mathf.PI * 0.5f * f);
                las[i].transform.parent.localScale = Vector3.one * (1 - p);
            }
            yield return wf;
        }
        // 进行下一个lesson
        CallBackFinish();
    }

    /// <summary>
    /// 动物走路都走到指定位置时，才能进行点击
    /// </summary>
    public void WalkFinish()
    {
        // Uses the first direct child named animalAll; an empty group enables clicks immediately.
        Transform trf = transform.Find("animalAll");
        LAnimal[] las = trf.GetComponentsInChildren<LAnimal>();
        for (int i = 0; i < las.Length; i++)
        {
            // Returns while any animal is still moving, so only the last report opens input.
            if (!las[i].isStop) return;
        }
        canclick = true;
    }

    public void CallBackFinish()
    {
        StartCoroutine(Finish());
    }
    IEnumerator Finish()
    {
        // Both branches wait 4 seconds first.
        yield return new WaitForSeconds(4f);
        if (isFirst)
        {
            isFirst = false;
            // Unity defers Destroy to the end of the frame, so the old group still exists while
            // the new "animalAll" object is created. The field only points at the new group after
            // that.
            Destroy(animalAll.gameObject);
            Transform go = UguiMaker.newGameObject("animalAll", transform).transform;
            UguiMaker.InitGameObj(animalAll.gameObject, transform, "animalAll", Vector3.zero, Vector3.one);
            animalAll = go;
            // 创建滑梯
            RawImage rawImage = UguiMaker.newRawImage("slide", go, "learnmiddle_texture", "slide", false);
            // The slide is placed at x -980 at 1.2 scale inside the new group. Destroying
            // animalAll later would remove it too.
            UguiMaker.InitGameObj(rawImage.gameObject, go, "slide", new Vector3(-980, 0, 0), Vector3.one * 1.2f);
            LSlide ls = rawImage.gameObject.AddComponent<LSlide>();
            // No TInit is started in this branch, so the first pass ends with the slide rather
            // than a second animal round.
            ls.Init();
        }
        else
        {
            // Reached once isFirst is already false.
            LearnMiddleCtrl.gInstanse.CallBackFinish2();
        }
    }
}

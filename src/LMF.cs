/*
 * Runs a click-the-middle-animal round. A random count of 3, 5 or 7 animals is spawned on a
 * background, and the player must click the animal whose parent is named "middle". Init builds the
 * background once, reshuffles the animal names and starts TInit. TInit spawns clouds and animals,
 * starts each animal's scaling in random order and then plays a tip. Clicks are ignored until
 * WalkFinish finds every LAnimal stopped. On the first pass a correct click runs a
 * bounce-and-shrink sequence and Finish rebuilds a second round through Init. On the second pass
 * it waits and reports to LearnMiddleCtrl through CallBackFinish1.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class LMF : MonoBehaviour
{
    /// <summary>
    /// Gates Update. TInit clears it, WalkFinish sets it once every animal has stopped, and a
    /// correct click clears it again so each round accepts one answer.
    /// </summary>
    [HideInInspector]
    public bool canclick = false;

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
    private bool isFirst = true;

    private RawImage bg { get; set; }
    /// <summary>
    /// Parent of every animal group in the current round. Finish destroys it between rounds and
    /// TInit creates a new one.
    /// </summary>
    private Transform animalAll { get; set; }

    public void Init()
    {
        // bg doubles as a built-once flag. The background and the count list are only set up while
        // it is null, so the second round reuses both.
        if (bg == null)
        {
            bg = UguiMaker.newRawImage("bg", transform, "learnmiddle_texture", "bg1", false);
            bg.SetNativeSize();
            // 被选中动物数量
            animalNumList = new List<int>();
            // Filled only on the first Init. Each TInit removes the count it used, so the two
            // rounds never show the same number of animals.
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
        // The seven names are reshuffled every round and TInit takes the first number of them. The
        // largest count is seven, so every index stays in range and no name repeats within a
        // round.
        animalList = Common.BreakRank(animalList);
        StartCoroutine(TInit());
    }

    private IEnumerator TInit()
    {
        canclick = false;
        #region 云彩
        Transform cloudP = UguiMaker.newGameObject("cloudP", transform).transform;
        RawImage cloud = UguiMaker.newRawImage("cloud1", cloudP, "learnmiddle_texture", "cloud1", false);
        UguiMaker.InitGameObj(cloud.gameObject, cloudP, "cloud1", new Vector3(-410, 265, 0), Vector3.one);
        cloud = UguiMaker.newRawImage("cloud1", cloudP, "learnmiddle_texture", "cloud2", false);
        UguiMaker.InitGameObj(cloud.gameObject, cloudP, "cloud1", new Vector3(254, 265, 0), Vector3.one);
        #endregion

        yield return new WaitForSeconds(0.1f);
        #region 动物
        // 获取显示动物数量
        int number = Random.Range(101, 1001) % animalNumList.Count;
        number = animalNumList[number];
        // Removes by value; the three counts are distinct, so exactly the used entry goes.
        animalNumList.Remove(number);
        // 数量父物体
        animalAll = UguiMaker.newGameObject("animalAll", transform).transform;
        UguiMaker.InitGameObj(animalAll.gameObject, transform, "animalAll", Vector3.zero, Vector3.one);
        // 动物显示位置
        List<Vector3> posList = new List<Vector3>()
        {
            new Vector3(-523, -125, 0),
            new Vector3(-364, -162, 0),
            new Vector3(-197, -194, 0),
            new Vector3(-26, -230, 0),
            new Vector3(157, -253, 0),
            new Vector3(342, -266, 0),
            new Vector3(522, -291, 0)
        };
        // 中间位置
        Vector3 posV = new Vector3(-26, -230, 0);
        // The 3- and 5-animal layouts are centred slices of the seven-slot row, so posV sits at
        // their middle index (1 or 2). With 7 animals the full list keeps it at index 3.
        if (number == 3)
        {
            posList = new List<Vector3>()
            {
                new Vector3(-197, -194, 0),
                new Vector3(-26, -230, 0),
                new Vector3(157, -253, 0)
            };
        }
        else if (number == 5)
        {
            posList = new List<Vector3>()
            {
                new Vector3(-364, -162, 0),
                new Vector3(-197, -194, 0),
                new Vector3(-26, -230, 0),
                new Vector3(157, -253, 0),
                new Vector3(342, -266, 0)
            };
        }
        WaitForSeconds wfs = new WaitForSeconds(0.2f);
        // 依次创建动物
        for (int i = 0; i < number; i++)
        {
            bool ismid = false;
            // Each animal gets its own parent holding a shadow and the prefab. The later bounce
            // and shrink code scales this parent, not the animal.
            Transform animalP = UguiMaker.newGameObject("animalP" + i, animalAll).transform;
            UguiMaker.InitGameObj(animalP.gameObject, animalAll, "animalP" + i, Vector3.zero, Vector3.one);
            Image shadow = UguiMaker.newImage("shadow", animalP, "learnmiddle_sprite", "shadow", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(shadow.gameObject, animalP, "shadow", Vector3.zero, Vector3.one);
            GameObject go = ResManager.GetPrefab("learnmiddle_prefab", animalList[i]);
            UguiMaker.InitGameObj(go, animalP, animalList[i], Vector3.zero, Vector3.one);
            // The middle flag comes from exact vector equality with posV. Editing a centre
            // coordinate in one list but not the other would leave no animal flagged.
            if (posList[i] == posV)
            {
                ismid = true;
            }
            LAnimal la = go.AddComponent<LAnimal>();
            la.Init(posList[i], ismid);
            yield return wfs;
        }
        #endregion

        #region 等待动物走路
        //将子物体列表进行随机排序
        List<int> animalIndex = new List<int>();
        // Child indexes are shuffled so AnimalScaleCtrl is started on the animals in random order,
        // one every 0.2 seconds. Walking a shuffled list backwards is still random.
        for (int i = 0; i < animalAll.childCount; i++)
        {
            animalIndex.Add(i);
        }
        animalIndex = Common.BreakRank(animalIndex);
        // 倒序
        for (int i = animalIndex.Count - 1; i >= 0; i--)
        {
            LAnimal animal = animalAll.GetChild(animalIndex[i]).GetComponentInChildren<LAnimal>();
            animal.AnimalScaleCtrl();
            yield return wfs;
        }
        #endregion
        // Played only after every animal has been started.
        LearnMiddleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-6-1-1" + ApkInfo.GetTipsLastName(), 1f, true);
    }

    public void Update()
    {
        if (!canclick) return;
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // The ray is limited to 1000 units and to the layers in the 2048 layer mask. A click
            // that hits nothing is neither scored nor counted as an error.
            if (UnityEngine.Physics.Raycast(ray, out hit, 1000f, 2048))
            {
                Transform splay = hit.transform;
                LAnimal[] las = animalAll.GetComponentsInChildren<LAnimal>();
                // 点击到的物体的父物体是middle，则当前物体为正确目标
                if (splay.parent.name == "middle")
                {
                    canclick = false;
                    GlobalParam.AddQuesCorrect();
                    LAnimal la = splay.GetComponent<LAnimal>();
                    la.CtrlMiddleScale();
                    for (int i = 0; i < las.Length; i++)
                    {
                        // Every animal, including the correct one, plays the success animation.
                        las[i].Play_Succeed();
                    }
                    LearnMiddleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-6-1-4" + ApkInfo.GetTipsLastName(), 1f, true);
                    // The first correct answer runs the long celebration, which calls
                    // CallBackFinish itself when done. The second goes straight to CallBackFinish,
                    // where isFirst is already false.
                    if (isFirst)
                    {
                        CtrlAllAnimal();
                    }
                    else
                    {
                        CallBackFinish();
                    }
                }
                else
                {
                    // 否则为答题错误，播放指定动画
                    GlobalParam.AddQuesError();
                    // canclick stays true, so after the defeated animation the player can try
                    // again in the same round.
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
        yield return new WaitForSeconds(5f);
        LAnimal[] las = animalAll.GetComponentsInChildren<LAnimal>();
        // lnum is half the count rounded down, and the right-hand loop starts at lnum + 1, so
        // index lnum is skipped by both bounce loops. With 7 animals, indexes 0–2 and 4–6 bounce
        // and 3 does not; with 3 animals, only 0 and 2 bounce.
        int lnum = las.Length / 2;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float p = 0f;
        // 左侧动物依次跳动
        for (float j = 0; j <= 1f; j += 0.04f)
        {
            for (int i = 0; i < lnum; i++)
            {
                // p = |sin(2πj)| peaks at j = 0.25 and 0.75 and drops to 0 at 0.5, so each parent
                // scales 1 → 1.5 → 1 → 1.5 → about 1, two bounces. The yield is inside the inner
                // loop, so the animals are updated one after another, 0.01 s apart.
                p = Mathf.Abs(Mathf.Sin(Mathf.PI * 2f * j));
                las[i].transform.parent.localScale = Vector3.one * (1 + p * 0.5f);
                yield return wf;
            }
        }
        yield return new WaitForSeconds(2f);
        // 右侧动物依次跳动
        for (float j = 0; j <= 1f; j += 0.04f)
        {
            for (int i = lnum + 1; i < las.Length; i++)
            {
                p = Mathf.Abs(Mathf.Sin(Mathf.PI * 2f * j));
                las[i].transform.parent.localScale = Vector3.one * (1 + p * 0.5f);
                yield return wf;
            }
        }
        yield return new WaitForSeconds(2f);
        // 让动物在屏幕中消失（变小）
        for (float j = 0; j <= 1f; j += 0.08f)
        {
            for (int i = 0; i < las.Length; i++)
            {
                // p = sin(πj/2) climbs from 0 toward 1. With j stepping by 0.08 the last pass is
                // near j = 0.96, leaving a scale of about 0.002 rather than exactly zero. All
                // animals shrink together because the yield is outside the inner loop.
                p = Mathf.Sin(Mathf.PI * 0.5f * j);
                las[i].transform.parent.localScale = Vector3.one * (1 - p);
            }
            yield return wf;
        }
        CallBackFinish();
    }

    /// <summary>
    /// 动物走路都走到指定位置时，才能进行点击
    /// </summary>
    public void WalkFinish()
    {
        // Finds the first direct child named animalAll instead of reading the field. With no
        // LAnimal under it, the loop is empty and clicks are enabled at once.
        Transform trf = transform.Find("animalAll");
        LAnimal[] las = trf.GetComponentsInChildren<LAnimal>();
        for (int i = 0; i < las.Length; i++)
        {
            // Returns while any animal is still moving, so only the call that finds all of them
            // stopped opens input.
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
        // The first pass never yields: it clears isFirst, destroys the current animals and calls
        // Init, which keeps the background and the two remaining counts. Later passes wait 13
        // seconds, then hand over through Next.
        if (isFirst)
        {
            isFirst = false;
            Destroy(animalAll.gameObject);
            Init();
        }
        else
        {
            yield return new WaitForSeconds(13f);
            Next();
        }
    }

    public void Next()
    {
        LearnMiddleCtrl.gInstanse.CallBackFinish1();
    }
}

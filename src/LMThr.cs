/*
 * Runs a feed-the-hippo round. The player drags one of a row of identical food sprites onto a
 * hippo in a layered background. Init builds the background and hippo once, then picks and removes
 * a random food so the two passes use different foods. TInit lays the food out through InitFood
 * and plays a tip. Update handles press, drag and release. FoodInitFinish opens dragging once
 * every LFood reports initOver, and Finish either rebuilds for a second pass or reports to
 * CallBackFinish3.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class LMThr : MonoBehaviour
{
    private Transform bg { get; set; }
    private Transform foodP { get; set; }
    /// <summary>
    /// The food currently held under the pointer; it is null when nothing is held and is cleared on
    /// every release.
    /// </summary>
    private Transform mSlelect { get; set; }
    /// <summary>
    /// Gates Update. TInit clears it, FoodInitFinish sets it once every food has finished
    /// initialising, and a correct drop clears it.
    /// </summary>
    private bool canSelect;

    /// <summary>
    /// 食物名称列表
    /// </summary>
    private List<string> foodNameList = new List<string>();
    /// <summary>
    /// The food chosen for this pass; it drives both the sprite name and the layout picked in
    /// InitFood.
    /// </summary>
    private string food = string.Empty;


    /// <summary>
    /// 第一次选择
    /// </summary>
    private bool isFirst = true;
    public void Init()
    {
        // bg is the built-once flag: the background layers, hippo and food list are only created
        // while it is null.
        if (bg == null)
        {
            bg = UguiMaker.newGameObject("bg", transform).transform;
            UguiMaker.InitGameObj(bg.gameObject, transform, "bg", Vector3.zero, Vector3.one);
            RawImage rawImage = UguiMaker.newRawImage("bg_back", bg, "learnmiddle_texture", "bg3_2", false);
            UguiMaker.InitGameObj(rawImage.gameObject, bg, "bg_back", new Vector3(0, 110, 0), Vector3.one);
            rawImage.SetNativeSize();
            Vector2 v2 = rawImage.rectTransform.sizeDelta;
            rawImage.rectTransform.sizeDelta = v2;
            // 食物名称
            foodNameList = new List<string>();
            foodNameList.Add("bread");
            foodNameList.Add("cheese");
            foodNameList.Add("Hamburger");
            foodNameList.Add("pizza");
            // Creation order fixes sibling order under bg: back image, then the hippo, then the
            // forward image.
            GameObject go = ResManager.GetPrefab("learnmiddle_prefab", "hippo");
            UguiMaker.InitGameObj(go.gameObject, bg, "hippo", new Vector3(0, -300, 0), Vector3.one);
            LHippo lh = go.AddComponent<LHippo>();

            rawImage = UguiMaker.newRawImage("bg_forward", bg, "learnmiddle_texture", "bg3_1", false);
            UguiMaker.InitGameObj(rawImage.gameObject, bg, "bg_forward", new Vector3(0, -270, 0), Vector3.one);
            rawImage.SetNativeSize();
            v2 = rawImage.rectTransform.sizeDelta;
            rawImage.rectTransform.sizeDelta = v2;
        }
        // For example, a roll of 102 gives 102 % 4 = 2, picking "Hamburger". RemoveAt drops it, so
        // the second pass draws from the remaining three, such as 102 % 3 = 0.
        int index = (Random.Range(101, 1000 + 1)) % foodNameList.Count;
        food = foodNameList[index];
        foodNameList.RemoveAt(index);
        StartCoroutine(TInit());
    }

    private IEnumerator TInit()
    {
        canSelect = false;
        yield return new WaitForSeconds(0.1f);
        #region 食物
        // 食物父物体
        foodP = UguiMaker.newGameObject("foodP", transform).transform;
        UguiMaker.InitGameObj(foodP.gameObject, transform, "foodP", Vector3.zero, Vector3.one);
        // 食物显示位置
        List<Vector3> foodPos = new List<Vector3>();
        foodPos = InitFood(foodPos);
        // Pizza has the widest row, nine items, so the whole food parent is scaled to 0.8.
        if (food == "pizza")
        {
            foodP.localScale = Vector3.one * 0.8f;
        }
        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        // Every layout has an odd count, so Count / 2 is the exact centre: 3 → 1, 5 → 2, 7 → 3, 9
        // → 4.
        int middle = foodPos.Count / 2;
        // 依次创建食物
        for (int i = 0; i < foodPos.Count; i++)
        {
            // All items share the food's name and start at zero scale; only the centre item is
            // given ismid = true.
            Image img = UguiMaker.newImage(food, foodP, "learnmiddle_sprite", food, false);
            UguiMaker.InitGameObj(img.gameObject, foodP, food, foodPos[i], Vector3.zero);
            LFood lf = img.gameObject.AddComponent<LFood>();
            bool ismid = false;
            if (i == middle)
            {
                ismid = true;
            }
            lf.Init(ismid);
            yield return wfs;
        }
        LearnMiddleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-6-1-8" + ApkInfo.GetTipsLastName(), 1f, true);
        #endregion
    }

    private void Update()
    {
        if (!canSelect) return;
        // GetMouseButton reports true on each frame the button is held, but false on the release
        // frame, so the last move happens one frame before the drop.
        if (Input.GetMouseButton(0))
        {
            // 如果手指鼠标按下的物体为空则判定
            if (mSlelect == null)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // A press only grabs something within 1000 units on the layers in the 2048 mask;
                // otherwise mSlelect stays null and the next held frame tries again.
                if (UnityEngine.Physics.Raycast(ray, out hit, 1000f, 2048))
                {
                    Transform splay = hit.transform;
                    mSlelect = splay;
                    Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    pos.z = 0f;
                    // The pointer is converted into foodP's local space with z zeroed before and
                    // after. Setting localPosition this way puts the item under the pointer only
                    // if it is a direct child of foodP.
                    Vector3 v3 = foodP.InverseTransformPoint(pos);
                    v3.z = 0f;
                    mSlelect.localPosition = v3;
                    // Moved to last sibling so it is drawn over the other foods while dragged.
                    mSlelect.SetAsLastSibling();

                }
            }
            else
            {
                Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                pos.z = 0f;
                Vector3 v3 = foodP.InverseTransformPoint(pos);
                v3.z = 0f;
                mSlelect.localPosition = v3;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (mSlelect != null)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // The drop is tested against the 1024 mask. The hit's LHippo is used unchecked, so
                // whatever that mask hits must carry LHippo and an "eat" child.
                if (UnityEngine.Physics.Raycast(ray, out hit, 1000f, 1024))
                {
                    string name = mSlelect.name;
                    Transform splay = hit.transform;
                    LHippo lh = splay.GetComponent<LHippo>();
                    // Foods are created with the food's name, so this branch only runs for an
                    // object whose name is "middle".
                    if (name == "middle")
                    {
                        // Clearing canSelect stops further drags once the correct food is eaten.
                        canSelect = false;
                        LFood lf = mSlelect.GetComponent<LFood>();
                        Transform eatTrf = lh.transform.Find("eat");
                        lf.FoodEaten(eatTrf);
                        lh.Play_OpenMouth();
                        GlobalParam.AddQuesCorrect();
                    }
                    else
                    {
                        // 先吃
                        LFood lf = mSlelect.GetComponent<LFood>();
                        // A wrong food is eaten, then sent back with BackPosCtrl(eatTrf, true) and
                        // counted as an error. canSelect stays true.
                        Transform eatTrf = lh.transform.Find("eat");
                        lf.FoodEaten(eatTrf);
                        lh.Play_OpenMouthDef();
                        // 吐出
                        lf = mSlelect.GetComponent<LFood>();
                        lf.BackPosCtrl(eatTrf, true);
                        GlobalParam.AddQuesError();
                    }
                }
                else
                {
                    LFood lf = mSlelect.GetComponent<LFood>();
                    // Dropped away from the hippo: the food is only sent back, with no score
                    // change.
                    lf.BackPosCtrl(null, false);
                }
            }
            // Cleared whether or not anything was held, so each press starts a fresh grab.
            mSlelect = null;
        }
    }

    /// <summary>
    /// The incoming list is discarded, and an unlisted food name returns an empty list. xEnd is the
    /// step between items: "Hamburger" gives x = -225, -5, 215 at y -240, and "bread" gives -420,
    /// -200, 20, 240, 460 at y -260. "cheese" and "pizza" use fixed seven- and nine-point layouts.
    /// </summary>
    private List<Vector3> InitFood(List<Vector3> posList)
    {
        Vector3 v3 = Vector3.zero;
        int nums = 0;
        float h = 0f;
        float xStart = 0f;
        float xEnd = 0f;
        posList = new List<Vector3>();
        switch (food)
        {
            case "Hamburger":
                nums = 3;
                h = -240;
                xStart = -455 + 230;
                xEnd = 220;
                v3 = Vector3.zero;
                v3.y = h;
                for (int i = 0; i < nums; i++)
                {
                    v3.x = xStart + i * xEnd;
                    posList.Add(v3);
                }
                break;
            case "bread":
                nums = 5;
                h = -260;
                xStart = -840 + 420;
                xEnd = 220;
                v3 = Vector3.zero;
                v3.y = h;
                for (int i = 0; i < nums; i++)
                {
                    v3.x = xStart + i * xEnd;
                    posList.Add(v3);
                }
                break;
            case "cheese":
                posList = new List<Vector3>()
                {
                    new Vector3(-535,-310,0),
                    new Vector3(-370,-225,0),
                    new Vector3(-175,-182,0),
                    new Vector3(0,-235,0),
                    new Vector3(180,-321,0),
                    new Vector3(382,-263,0),
                    new Vector3(538,-188,0)
                };
                break;
            case "pizza":
                posList = new List<Vector3>()
                {
                    new Vector3(-701, -431, 0),
                    new Vector3(-531,-316,0),
                    new Vector3(-318, -240, 0),
                    new Vector3(-152, -323, 0),
                    new Vector3(12, -430, 0),
                    new Vector3(168, -319, 0),
                    new Vector3(358, -234, 0),
                    new Vector3(534,-319,0),
                    new Vector3(686, -427, 0)
                };
                break;
        }
        return posList;
    }

    public void FoodInitFinish()
    {
        LFood[] lfs = foodP.GetComponentsInChildren<LFood>();
        for (int i = 0; i < lfs.Length; i++)
        {
            // Returns while any food is still initialising, so only the last completed one enables
            // dragging.
            if (!lfs[i].initOver) return;
        }
        canSelect = true;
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
            // The food row is destroyed and Init reuses the background and hippo, picking a new
            // food from those left.
            Destroy(foodP.gameObject);
            Init();
        }
        else
        {
            LearnMiddleCtrl.gInstanse.CallBackFinish3();
        }
    }
}

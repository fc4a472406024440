/*
 * Builds and animates an animal-counting scene under this transform. createbg must run first: it
 * stores the background name and fills the animal name, scale and id tables. setData then resets
 * the role container and picks one of three coroutine layouts by that name, spawning mLearnNum
 * animals in two waves with prompts from Learn345Ctr.mTransform before number buttons appear.
 * setGame2 scrolls a wave texture and slides in three boats numbered 3, 4 and 5 in shuffled order,
 * and setGame3 spawns twelve animals of three kinds. Every counted animal is kept in spines, which
 * playSuc, playErr, playAnimalIndex and the pulse coroutines walk in insertion order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class Learn345Scene : MonoBehaviour
{
    /// <summary>
    /// Horizontal UV offset of the wave texture, advanced by TMovehouse and wrapped back to 0 at 1.
    /// </summary>
    private float speed;
    /// <summary>
    /// Width and height stay 1, so the whole texture is shown and only x is shifted.
    /// </summary>
    Rect rect = new Rect(0, 0, 1, 1);

    private RawImage bg { get; set; }
    private string scene { get; set; }
    private List<string> prefabs { get; set; }
    private Dictionary<string, float> prefabScales { get; set; }
    private Dictionary<string, int> prefabIds { get; set; }
    /// <summary>
    /// Target count for the scene layouts: mLearnNum - 1 animals appear in the first wave and one
    /// more in the second.
    /// </summary>
    public int mLearnNum { get; set; }
    public int effectPrefabID { get; set; }

    /// <summary>
    /// 根据地形提示设置背景
    /// </summary>
    /// <param name="bgTexture">地面提示</param>
    public void createbg(string bgTexture)
    {
        // Kept so setData can choose a layout; only "bg_1_1", "bg_1_2" and "bg_1_3" start one.
        scene = bgTexture;
        bg = UguiMaker.newRawImage("bg", this.transform, "learn345_texture", bgTexture, false);
        // The scene coroutines replace this list with a shuffled copy and use its first mLearnNum
        // entries, so mLearnNum must be at most 5.
        prefabs = new List<string>() { "bruin", "dog", "duck", "rabbit", "tiger", };
        // Covers all nine names, including the four used only by setGame3.
        prefabScales = new Dictionary<string, float>() { { "bruin", 1 }, { "dog", 0.4f }, { "duck", 0.4f }, { "rabbit", 1.3f }, { "tiger", 1 }
            , { "bee",0.3f}, { "owl", 1f }, { "pigeon", 1f }, { "swallow", 1f }
        };

        // Ids are handed to each spawned spine and to the boats; effectPrefabID is read from here.
        prefabIds = new Dictionary<string, int>() { { "bruin", 1 }, { "dog", 19 }, { "duck", 4 }, { "rabbit", 11 }, { "tiger", 14 }
            , { "bee",20}, { "owl", 8 }, { "pigeon", 10 }, { "swallow", 13 }
        };
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Started by name, so the StopCoroutine("TMovehouse") calls can stop it. Each 0.01 s step adds
    /// 0.001, so one full 0-to-1 scroll takes about 1000 steps, at least ten seconds.
    /// </summary>
    IEnumerator TMovehouse()
    {
        while (true)
        {
            // The loop keeps running while mVave is null and starts scrolling once setGame2 has
            // created it.
            if (null != mVave)
            {
                speed += 0.001f;
                if (speed >= 1)
                {
                    speed = 0;
                }
                rect.x = speed;
                mVave.uvRect = rect;
            }

            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// 角色父物体
    /// </summary>
    private GameObject roleGo { get; set; }

    /// <summary>
    /// 开始生成角色
    /// </summary>
    /// <param name="_learnNum">Learn number.</param>
    public void setData(int _learnNum)
    {
        // Stored before the layout coroutine starts, because the coroutine reads it for its loop
        // bounds.
        mLearnNum = _learnNum;
        // Removes the previous round's animals and empties spines, so counts start from zero.
        initData();
        if (scene == "bg_1_1")
        {
            // Only this layout stops the wave scroll.
            StopCoroutine("TMovehouse");
            StartCoroutine(setScene1_1());
        }
        else if (scene == "bg_1_2")
        {
            StartCoroutine(setScene1_2());
        }
        else if (scene == "bg_1_3")
        {
            StartCoroutine(setScene1_3());
        }
    }

    private RawImage mVave { get; set; }
    private RawImage mHouse { get; set; }
    /// <summary>
    /// 设置游戏2
    /// </summary>
    public void setGame2()
    {
        // Moving wave strip whose uvRect is shifted by TMovehouse.
        mVave = UguiMaker.newRawImage("vave", this.transform, "learn345_texture", "move_vave", true);
        mVave.rectTransform.localPosition = new Vector3(0, 15, 0);
        // Stopping by name first keeps a repeated call from running two scroll loops at once.
        StopCoroutine("TMovehouse");
        StartCoroutine("TMovehouse");
        StartCoroutine(TShowBoat());
    }

    /// <summary>
    /// Destroys the old role container with its children and makes a new one; spines is created
    /// once and then only cleared. setData and setGame3 call this before spawning; setGame2 does
    /// not.
    /// </summary>
    private void initData()
    {
        if (null != roleGo)
        {
            Destroy(roleGo);
        }
        roleGo = UguiMaker.newGameObject("roleGo", transform);
        if (null == spines)
        {
            spines = new List<Learn345Spine>();
        }
        spines.Clear();
    }

    /// <summary>
    /// 获取开始拖拽物体
    /// </summary>
    /// <returns></returns>
    public GameObject getStartDrag()
    {
        // boatdemo is set in TShowBoat only after the boat carrying 3 has slid in, so calling this
        // earlier reads a null boat.
        return boatdemo.qi.gameObject;
    }

    private Learn345Boat boatdemo { get; set; }

    IEnumerator TShowBoat()
    {
        // Shuffles 3, 4, 5, so each of the three boats gets a different number.
        List<int> nums = Common.BreakRank(new List<int>() { 3, 4, 5 });

        float dis = 1500f;
        for (int i = 0; i < 3; i++)
        {
            int index = i + 1;
            Learn345Boat boat = UguiMaker.newGameObject("boat_" + index, this.transform).AddComponent<Learn345Boat>();
            boat.setData(index, nums[i], prefabs, prefabIds, prefabScales);
            // Each boat starts 1500 units left of its final spot.
            Vector3 pos0 = boat.getBoatPos(index) + new Vector3(-dis, 0, 0);
            for (float j = 0; j < Mathf.PI; j += 0.05f)
            {
                // posX = (1 - cos j) * 750 goes from 0 to 1500 as j runs from 0 to π, slow at both
                // ends; at j = π/2 it is 750. The 0.05 step gives about 63 frames.
                float posX = (Mathf.Cos(j) * -1 + 1) * dis * 0.5f;
                boat.transform.localPosition = pos0 + new Vector3(posX, 0, 0);
                yield return new WaitForSeconds(0.01f);
            }
            // Snaps to the exact spot, since the loop stops just short of j = π.
            boat.transform.localPosition = boat.getBoatPos(index);
            if (nums[i] == 3)
            {
                boatdemo = boat;
            }
            yield return new WaitForSeconds(1f);
        }
        // The game 2 button is shown only after all three boats have arrived.
        Learn345Ctr.mTransform.ShowGame2Button();
    }
    private Dictionary<string, int> prefabNumDic { get; set; }

    /// <summary>
    /// Clears the role container and stops the wave before spawning game 3 animals.
    /// </summary>
    public void setGame3()
    {
        StopCoroutine("TMovehouse");
        initData();
        List<int> nums = Common.BreakRank(new List<int>() { 3, 4, 5 });
        //开始添加不同动物
        List<string> keys = Common.BreakRank(new List<string>() { "bee", "owl", "pigeon", "swallow" });
        prefabNumDic = new Dictionary<string, int>();
        for (int i = 0; i < 3; i++)
        {
            // Each chosen kind gets a different count from the shuffled 3, 4, 5, giving 12 animals
            // in all.
            prefabNumDic.Add(keys[i], nums[i]);
        }
        StartCoroutine(TshowGame3Prefab());
    }

    IEnumerator TshowGame3Prefab()
    {
        // Exactly twelve shuffled spots, one for each of the 3 + 4 + 5 animals, so index ends at
        // 11.
        List<Vector3> poss = Common.BreakRank(new List<Vector3>() {
            new Vector3(-518,86,0),new Vector3(-371,25,0),new Vector3(-311,162,0),new Vector3(-173,-25,0)
            ,new Vector3(-102,152,0),new Vector3(102,137,0),new Vector3(158,-20,0),new Vector3(300,132,0)
            ,new Vector3(493,148,0),new Vector3(341,-26,0),new Vector3(513,-41,0),new Vector3(0,0,0)
        });
        Vector3 startScale = Vector3.zero;
        Vector3 endScale = Vector3.one;
        //第一层
        int index = 0;
        foreach (string prefab in prefabNumDic.Keys)
        {
            int len = prefabNumDic[prefab];
            for (int i = 0; i < len; i++)
            {
                // Each animal grows from zero to its own scale from prefabScales.
                endScale = Vector3.one * prefabScales[prefab];
                Learn345Ctr.mTransform.playSomethingShow();
                Learn345Spine spine = ResManager.GetPrefab("learn345_prefab", prefab).AddComponent<Learn345Spine>();
                GameObject spineGO = UguiMaker.InitGameObj(spine.gameObject, roleGo.transform, "spine_" + prefab, poss[index], endScale);
                spine.setData(prefab, prefabIds[prefab]);
                spine.SetSpineName(false);
                spine.PlayIdle();
                spines.Add(spine);
                // j runs 0, 0.1, … up to about 0.9, so the grow takes about ten frames and never
                // reaches full scale; the next line sets it exactly.
                for (float j = 0; j < 1; j += 0.1f)
                {

                    spine.transform.localScale = Vector3.Lerp(startScale, endScale, j);
                    yield return new WaitForSeconds(0.01f);
                }
                spine.transform.localScale = endScale;
                index++;
            }
        }
        // Passes the kind-to-count table so the controller can build the answer buttons.
        Learn345Ctr.mTransform.ShowGame3Button(prefabNumDic);
    }

    /// <summary>
    /// 展示成功
    /// </summary>
    public void playSuc(string prefab = null)
    {
        // With a name, only animals of that kind celebrate; with null, all of them do.
        if (prefab != null)
        {
            for (int i = 0; i < spines.Count; i++)
            {
                Learn345Spine spine = spines[i];
                if (spine.prefab == prefab)
                {
                    spine.PlaySuc();
                }
            }
        }
        else {
            for (int i = 0; i < spines.Count; i++)
            {
                Learn345Spine spine = spines[i];
                spine.PlaySuc();
            }
        }
        // The pulse sequence runs only when the controller's guanka is 1.
        if (Learn345Ctr.mTransform.mGuanka.guanka == 1)
        {
            StartCoroutine(TScaleCtr());
        }
    }

    /// <summary>
    /// After a pause (2.6 s for a count of 4, otherwise 2 s), pulses all animals but the last
    /// together, then the last alone, then after 1.7 s all of them again. It reads spines[len], so
    /// spines must not be empty.
    /// </summary>
    IEnumerator TScaleCtr()
    {
        if (mLearnNum == 3)
        {
            yield return new WaitForSeconds(2);
        }
        else if (mLearnNum == 4)
        {
            yield return new WaitForSeconds(2.6f);
        }
        else
        {
            yield return new WaitForSeconds(2f);
        }
        int all = spines.Count;
        // len is the index of the last animal, which gets its own delayed pulse.
        int len = all - 1;
        for (int i = 0; i < len; i++)
        {
            Learn345Spine spine = spines[i];
            StartCoroutine(TPlayAnScale(spine));
        }

        if (mLearnNum == 5)
        {
            // The gap before the last animal's pulse is 0.5 s for a count of 5 and 0.3 s
            // otherwise.
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            yield return new WaitForSeconds(0.3f);
        }
        StartCoroutine(TPlayAnScale(spines[len]));
        yield return new WaitForSeconds(1.7f);
    
        //全部动了一下
        for (int i = 0; i < all; i++)
        {
            Learn345Spine spine = spines[i];
            StartCoroutine(TPlayAnScale(spine));
        }
    }
    /// <summary>
    /// Grows the spine by 0.2 on every axis and back over about 20 frames; a spine at 0.4 goes to
    /// 0.6 and returns to 0.4.
    /// </summary>
    IEnumerator TPlayAnScale(Learn345Spine spine)
    {
        Vector3 scale1 = spine.transform.localScale;
        Vector3 scale2 = scale1 + Vector3.one * 0.2f;
        for (float j = 0; j < 1; j += 0.1f)
        {
            spine.transform.localScale = Vector3.Lerp(scale1, scale2, j);
            yield return new WaitForSeconds(0.01f);
        }
        for (float j = 0; j < 1; j += 0.1f)
        {
            spine.transform.localScale = Vector3.Lerp(scale2, scale1, j);
            yield return new WaitForSeconds(0.01f);
        }
        // Restores the exact starting scale, because both loops stop just short of j = 1.
        spine.transform.localScale = scale1;
    }
    /// <summary>
    /// 展示失败
    /// </summary>
    public void playErr(string prefab = null)
    {
        // Same selection rule as playSuc: a name limits the error animation to that kind, null
        // plays it on all.
        if (prefab != null)
        {
            for (int i = 0; i < spines.Count; i++)
            {
                Learn345Spine spine = spines[i];
                if (spine.prefab == prefab)
                {
                    spine.PlayErr();
                }
            }
        }
        else
        {
            for (int i = 0; i < spines.Count; i++)
            {
                Learn345Spine spine = spines[i];
                spine.PlayErr();
            }
        }
    }

    /// <summary>
    /// 角色集合列表
    /// </summary>
    private List<Learn345Spine> spines { get; set; }
    /// <summary>
    /// 展示桌子的物体父级
    /// </summary>
    private GameObject deskGo { get; set; }

    /// <summary>
    /// Layout for "bg_1_1": five desks pop in, then animals jump onto shuffled desks in two waves,
    /// each followed by a spoken prompt, and finally the number buttons appear.
    /// </summary>
    IEnumerator setScene1_1()
    {
        // A replay replaces the desks rather than stacking a second set.
        if (null != deskGo)
        {
            Destroy(deskGo);
        }
        deskGo = UguiMaker.newGameObject("deskGo", this.transform);
        // Five desk spots, one for each possible animal.
        List<Vector3> deskPoss = new List<Vector3>() {
            new Vector3(-204, -44, 0),
            new Vector3(228, -180, 0),
            new Vector3(60, -12, 0),

            new Vector3(-372, -232, 0),
            new Vector3(432, -32, 0),
        };
        Vector3 startScale = Vector3.zero;
        Vector3 endScale = Vector3.one;
        //第一层
        for (int i = 0; i < 5; i++)
        {
            // Every desk starts at scale zero when the loop below begins, then grows to full size.
            Image tree = UguiMaker.newImage("tree_" + i, deskGo.transform, "learn345_sprite", "desk", true, LoadResourcesEnum.Ab);
            tree.transform.localPosition = deskPoss[i];
            Learn345Ctr.mTransform.playSomethingShow();
            for (float j = 0; j < 1; j += 0.1f)
            {

                tree.transform.localScale = Vector3.Lerp(startScale, endScale, j);
                yield return new WaitForSeconds(0.01f);
            }
            tree.transform.localScale = endScale;
        }

        // Shuffled after the desks appear, so desk i gets a random animal; the shuffled prefabs
        // list is kept for later calls.
        deskPoss = Common.BreakRank(deskPoss);
        prefabs = Common.BreakRank(prefabs);
        //==========================第二层――添加桌子上的新物体

        Learn345Ctr.mTransform.playQuesTips(scene, mLearnNum, 1);
        // Animals are created off to the left and moved onto their desk 0.1 s later.
        Vector3 outPos = new Vector3(-800, 0, 0);
        for (int i = 0; i < mLearnNum - 1; i++)
        {
            if (i == 0)
            {
                // Records the id of the first animal of this shuffle for use elsewhere.
                effectPrefabID = prefabIds[prefabs[i]];
            }
            Learn345Ctr.mTransform.playSomethingShow();
            Learn345Spine spine = ResManager.GetPrefab("learn345_prefab", prefabs[i]).AddComponent<Learn345Spine>();
            Vector3 endPos = deskPoss[i];
            GameObject spineGO = UguiMaker.InitGameObj(spine.gameObject, roleGo.transform, "spine_" + prefabs[i], outPos, Vector3.one * prefabScales[prefabs[i]]);
            spine.setData(prefabs[i], prefabIds[prefabs[i]]);
            spine.SetSpineName(true);
            spine.PlayIdle();
            spines.Add(spine);
            yield return new WaitForSeconds(0.1f);
            spineGO.transform.localPosition = endPos;
        }
        //=====展示提示音第三层――-添加桌子上的新物体
        yield return new WaitForSeconds(4);
        Learn345Ctr.mTransform.playQuesTips(scene, mLearnNum, 2);
        // Runs exactly once, for i = mLearnNum - 1; with mLearnNum 4, three animals come first and
        // this adds the fourth.
        for (int i = mLearnNum - 1; i < mLearnNum; i++)
        {
            Learn345Ctr.mTransform.playSomethingShow();
            Learn345Spine spine = ResManager.GetPrefab("learn345_prefab", prefabs[i]).AddComponent<Learn345Spine>();
            Vector3 endPos = deskPoss[i];
            GameObject spineGO = UguiMaker.InitGameObj(spine.gameObject, roleGo.transform, "spine_" + prefabs[i], outPos, Vector3.one * prefabScales[prefabs[i]]);
            spine.setData(prefabs[i], prefabIds[prefabs[i]]);
            spine.SetSpineName(true);
            spine.PlayIdle();
            spines.Add(spine);
            yield return new WaitForSeconds(0.1f);
            spineGO.transform.localPosition = endPos;
        }
        //=====展示提示音
        yield return new WaitForSeconds(4);

        Learn345Ctr.mTransform.playQuesTips(scene, mLearnNum, 3);

        yield return new WaitForSeconds(2);
        // The answer buttons appear after the third prompt and a 2 s pause.
        Learn345Ctr.mTransform.showNumbutton();

    }

    /// <summary>
    /// 清点数量叫动物编号
    /// </summary>
    public void playAnimalIndex()
    {
        // Restarted by name, so a second call ends a count in progress instead of overlapping it.
        StopCoroutine("TPlayAnimalIndex");
        StartCoroutine("TPlayAnimalIndex");
    }

    /// <summary>
    /// For each animal in spines order, announces its number (1, 2, …) and pulses it up by 0.2 and
    /// back; the 0.05 step makes each half about 20 frames.
    /// </summary>
    IEnumerator TPlayAnimalIndex()
    {
        for (int i = 0; i < spines.Count; i++)
        {
            Learn345Ctr.mTransform.playIndex(i + 1);
            Learn345Spine spine = spines[i];
            Vector3 scale1 = spine.transform.localScale;
            Vector3 scale2 = scale1 + Vector3.one * 0.2f;
            for (float j = 0; j < 1; j += 0.05f)
            {
                spine.transform.localScale = Vector3.Lerp(scale1, scale2, j);
                yield return new WaitForSeconds(0.01f);
            }
            for (float j = 0; j < 1; j += 0.05f)
            {
                spine.transform.localScale = Vector3.Lerp(scale2, scale1, j);
                yield return new WaitForSeconds(0.01f);
            }
            spine.transform.localScale = scale1;
        }
    }

    /// <summary>
    /// Layout for "bg_1_2": no desks are built; animals grow in place with shadows at shuffled
    /// spots in two waves, with the same prompts and buttons as the first layout.
    /// </summary>
    IEnumerator setScene1_2()
    {
        // Six spots for at most five animals, so one spot stays empty.
        List<Vector3> deskPoss = new List<Vector3>() {
            new Vector3(-455, -83, 0),
            new Vector3(-222, 24, 0),
            new Vector3(-41, -53, 0),
            new Vector3(118, -136, 0),
            new Vector3(290, -222, 0),
            new Vector3(532, -35, 0),
        };
        Vector3 startScale = Vector3.zero;
        Vector3 endScale = Vector3.one;

        deskPoss = Common.BreakRank(deskPoss);
        prefabs = Common.BreakRank(prefabs);
        //==========================第二层――添加桌子上的新物体
        Learn345Ctr.mTransform.playQuesTips(scene, mLearnNum, 1);
        for (int i = 0; i < mLearnNum - 1; i++)
        {
            if (i == 0)
            {
                effectPrefabID = prefabIds[prefabs[i]];
            }
            endScale = Vector3.one * prefabScales[prefabs[i]];
            Learn345Ctr.mTransform.playSomethingShow();
            Learn345Spine spine = ResManager.GetPrefab("learn345_prefab", prefabs[i]).AddComponent<Learn345Spine>();
            GameObject spineGO = UguiMaker.InitGameObj(spine.gameObject, roleGo.transform, "spine_" + prefabs[i], deskPoss[i], endScale);
            spine.setData(prefabs[i], prefabIds[prefabs[i]]);
            spine.SetSpineName(true);
            spine.PlayIdle();
            spines.Add(spine);
            spine.showShadow();
            // The first wave grows in 0.05 steps, about twice as many frames as the second wave's
            // 0.1 steps.
            for (float j = 0; j < 1; j += 0.05f)
            {

                spine.transform.localScale = Vector3.Lerp(startScale, endScale, j);
                yield return new WaitForSeconds(0.01f);
            }
            spine.transform.localScale = endScale;
        }


        //=====展示提示音第三层――-添加桌子上的新物体
        yield return new WaitForSeconds(4);
        Learn345Ctr.mTransform.playQuesTips(scene, mLearnNum, 2);
        for (int i = mLearnNum - 1; i < mLearnNum; i++)
        {
            Learn345Ctr.mTransform.playSomethingShow();
            endScale = Vector3.one * prefabScales[prefabs[i]];
            Learn345Spine spine = ResManager.GetPrefab("learn345_prefab", prefabs[i]).AddComponent<Learn345Spine>();
            // Created at full scale, but the loop below sets the scale to zero on its first frame
            // and grows it again.
            GameObject spineGO = UguiMaker.InitGameObj(spine.gameObject, roleGo.transform, "spine_" + prefabs[i], deskPoss[i], (Vector3.one * prefabScales[prefabs[i]]));
            spine.setData(prefabs[i], prefabIds[prefabs[i]]);
            spine.SetSpineName(true);
            spine.PlayIdle();
            spines.Add(spine);
            spine.showShadow();
            for (float j = 0; j < 1; j += 0.1f)
            {

                spine.transform.localScale = Vector3.Lerp(startScale, endScale, j);
                yield return new WaitForSeconds(0.01f);
            }
            spine.transform.localScale = endScale;
        }

        //=====展示提示音
        yield return new WaitForSeconds(4);

        Learn345Ctr.mTransform.playQuesTips(scene, mLearnNum, 3);

        yield return new WaitForSeconds(2);
        Learn345Ctr.mTransform.showNumbutton();
    }

    /// <summary>
    /// Scale table used only by setScene1_3; it gives duck 0.35 where prefabScales gives 0.4, and
    /// any other name gets 1.
    /// </summary>
    private float getEndScale(string prefabName)
    {
        float scale = 1;
        switch (prefabName)
        {
            case "bruin":
                scale = 1;
                break;
            case "dog":
                scale = 0.4f;
                break;
            case "duck":
                scale = 0.35f;
                break;
            case "rabbit":
                scale = 1;
                break;
            case "tiger":
                scale = 1;
                break;
        }
        return scale;
    }

    /// <summary>
    /// Fixed resting spot per animal for setScene1_3; any other name gets the origin.
    /// </summary>
    private Vector3 getEndPos(string prefabName)
    {
        Vector3 scale = Vector3.zero;
        switch (prefabName)
        {
            case "bruin":
                scale = new Vector3(-222, -73, 0);
                break;
            case "dog":
                scale = new Vector3(40, -81, 0);
                break;
            case "duck":
                scale = new Vector3(-66, -84, 0);
                break;
            case "rabbit":
                scale = new Vector3(-145, -76, 0);
                break;
            case "tiger":
                scale = new Vector3(129, -70, 0);
                break;
        }
        return scale;
    }

    /// <summary>
    /// Layout for "bg_1_3": a skipping character plays in the middle while the first wave appears
    /// at fixed spots and jumps; the last animal grows at an entry point and walks to its spot,
    /// then all jump and the prompts and buttons follow.
    /// </summary>
    IEnumerator setScene1_3()
    {
        Dictionary<string, Vector3> endPoss = new Dictionary<string, Vector3>() {
            {"dog",(new Vector3(241, -249, 0)) }
        };

        List<Vector3> deskPoss = new List<Vector3>() {
            new Vector3(-481, -277, 0),
            new Vector3(-324, -277, 0),
            new Vector3(-140, -277, 0),
            new Vector3(70, -277, 0),
        };

        prefabs = Common.BreakRank(prefabs);
        Vector3 startScale = Vector3.zero;
        Vector3 endScale = Vector3.one;
        //==========================第二层――添加桌子上的新物体

        //先添加小猪,并流动
        skip = ResManager.GetPrefab("learn345_prefab", "skipping").AddComponent<Learn345Spine>();
        GameObject skipGO = UguiMaker.InitGameObj(skip.gameObject, roleGo.transform, "skipGO", new Vector3(-34, -89, 0), Vector3.one*1.3f);
        // Given id 0 because it has no entry in prefabIds.
        skip.setData("skipping", 0);
        skip.SetSpineName(true);
        skip.showShadow();
        skip.PlaySkip();

        Vector3 pos0 = new Vector3(123, 146, 0);
        Vector3 pos1 = new Vector3(-50, -29, 0);
        Vector3 pos2 = new Vector3(-361, -265, 0);
        int index = 0;
        for (int i = 0; i < mLearnNum - 1; i++)
        {
            // Uses getEndScale, not prefabScales, so sizes here differ from the other layouts.
            endScale = Vector3.one * getEndScale(prefabs[i]);
            Learn345Ctr.mTransform.playSomethingShow();
            if (prefabs[i] == "dog")
            {
                pos0 = new Vector3(-293, 106, 0);
            }
            else { pos0 = new Vector3(123, 146, 0); }
            Learn345Spine spine = ResManager.GetPrefab("learn345_prefab", prefabs[i]).AddComponent<Learn345Spine>();
            // First-wave animals are created directly at their resting spot from getEndPos.
            GameObject spineGO = UguiMaker.InitGameObj(spine.gameObject, roleGo.transform, "spine_" + prefabs[i], getEndPos(prefabs[i]), endScale);
            spine.setData(prefabs[i], prefabIds[prefabs[i]]);
            spine.SetSpineName(true);
            spine.PlayIdle();
            spines.Add(spine);
            spine.showShadow();
            spine.PlayJump();
        }

        skip.PlaySkip();
        //////==========================第二层――添加桌子上的新物体
        StartCoroutine("TChangePop");
        Learn345Ctr.mTransform.playQuesTips(scene, mLearnNum, 1);
        yield return new WaitForSeconds(4);
        Learn345Ctr.mTransform.playQuesTips(scene, mLearnNum, 2);
        for (int i = mLearnNum - 1; i < mLearnNum; i++)
        {
            // This local speed hides the field; a 0.01 step makes the walk about 100 frames.
            float speed = 0.01f;
            if (prefabs[i] == "dog")
            {
                speed = 0.01f;
                pos0 = new Vector3(-293, 106, 0);
            }
            else { pos0 = new Vector3(123, 146, 0); }
            Learn345Ctr.mTransform.playSomethingShow();
            endScale = Vector3.one * getEndScale(prefabs[i]);
            Learn345Spine spine = ResManager.GetPrefab("learn345_prefab", prefabs[i]).AddComponent<Learn345Spine>();
            // The dog enters from the upper left, every other animal from the upper right.
            GameObject spineGO = UguiMaker.InitGameObj(spine.gameObject, roleGo.transform, "spine_" + prefabs[i], pos0, (endScale));
            spine.setData(prefabs[i], prefabIds[prefabs[i]]);
            spine.SetSpineName(true);
            spine.PlayIdle();
            spine.showShadow();

            for (float j = 0; j < 1; j += 0.1f)
            {
                spine.transform.localScale = Vector3.Lerp(startScale, endScale, j);
                yield return new WaitForSeconds(0.01f);
            }
            spine.transform.localScale = endScale;
            // Puts the walker at child index 2 of the role container.
            spine.transform.SetSiblingIndex(2); //设置层级 先走一部分
            //走过去
            spine.PlayWalk();
            pos1 = getEndPos(prefabs[i]);
            for (float j = 0; j < 1; j += speed)
            {
                spine.transform.localPosition = Vector3.Lerp(pos0, pos1, j);
                yield return new WaitForSeconds(0.01f);
            }
            spine.transform.localPosition = pos1;
            // Added to spines only after arriving, so the layer swaps in PoPRole leave it alone
            // while it walks.
            spines.Add(spine);
        }

        //集体小跳动一下
        for (int i = 0; i < spines.Count; i++)
        {
            Learn345Spine spine = spines[i];
            spine.PlayJump();
        }

        skip.PlaySkip();
        // Restarted by name so only one draw-order loop runs.
        StopCoroutine("TChangePop");
        StartCoroutine("TChangePop");
        //////=====展示提示音
        yield return new WaitForSeconds(2);

        Learn345Ctr.mTransform.playQuesTips(scene, mLearnNum, 3);

        yield return new WaitForSeconds(2);
        Learn345Ctr.mTransform.showNumbutton();

    }

    /// <summary>
    /// Needs setScene1_3 to have created skip. Once it is destroyed, PoPLine sees null and stops
    /// TChangePop.
    /// </summary>
    public void closeSkip()
    {
        Destroy(skip.gameObject);
    }

    /// <summary>
    /// Every 0.5 s bumps index and hands it to getIndexJump, so animals and the skipping character
    /// take turns being drawn on top.
    /// </summary>
    IEnumerator TChangePop()
    {
        int index = 0;
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            index++;
            getIndexJump(index);
        }
    }

    void getIndexJump(int index)
    {
        // Even ticks raise the skipping character, odd ticks raise the animals.
        if (index % 2 == 0)
        {
            PoPLine();
        }
        else
        {
            PoPRole();
        }
    }

    public void PoPRole()
    {
        // Moves each animal to last sibling in list order, so the last animal in spines ends up on
        // top.
        for (int i = 0; i < spines.Count; i++)
        {
            Learn345Spine spine = spines[i];
            spine.transform.SetAsLastSibling();
        }
    }

    public void PoPLine()
    {
        // Unity's null check is also true after Destroy, so after closeSkip this branch stops the
        // loop.
        if (null != skip)
        {
            skip.transform.SetAsLastSibling();
        }
        else
        {
            StopCoroutine("TChangePop");
        }
    }

    private Learn345Spine skip { get; set; }
}

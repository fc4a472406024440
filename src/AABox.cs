/*
 * Spawns a group of fish under a box, slides the box into place, and later slides it out or shakes
 * it. Init and SInit record the current local position as the start and build an end position,
 * then start a coroutine that waits 0.1 s, creates a "fishPar" child, fills it with fish prefabs
 * at positions from a per-type table, and finally runs Enter. Init uses the InitFormLeft tables
 * and the given prefab name. SInit uses the SInitFormLeft tables and later lets SChangeQueue move
 * the same fish to the next layout. Enter and Exit both read the shared init and target fields, so
 * Exit only reverses correctly after one of the init methods has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AABox : MonoBehaviour
{
    /// <summary>
    /// End position of the slide; Init replaces only y, SInit replaces only x.
    /// </summary>
    Vector3 target = Vector3.zero;
    /// <summary>
    /// Local position captured when Init or SInit is called; Exit returns the box here.
    /// </summary>
    Vector3 init = Vector3.zero;
    /// <summary>
    /// Number of fish to spawn, which is also the number of layout slots read by index, so it must
    /// not exceed the entry count of the chosen type's table.
    /// </summary>
    int fishNum;
    /// <summary>
    /// Selects the layout table in InitFormLeft and SInitFormLeft; SChangeQueue cycles it through 0
    /// to 5.
    /// </summary>
    int type;

    /// <summary>
    /// Holder of the spawned fish, set only in STInit, so SChangeQueue needs the SInit path to have
    /// reached that point.
    /// </summary>
    Transform par { get; set; }

    string fishName = string.Empty;

    /// <summary>
    /// _y becomes the target height while x keeps its current value, so Enter moves the box
    /// vertically only.
    /// </summary>
    public void Init(string fish, float _y = 0, int _num = 0, int _typ = 0)
    {
        init = transform.localPosition;
        target = init;
        target.y = _y;
        type = _typ;
        fishNum = _num;
        fishName = fish;
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        // This local holder is what the fish are parented to on this path; the par property is
        // left as it was.
        Transform par = UguiMaker.newGameObject("fishPar", transform).transform;
        UguiMaker.InitGameObj(par.gameObject, transform, "fishPar", Vector3.zero, Vector3.one);
        // Sibling index 1 places the fish holder second among the box's children, which sets its
        // draw order in the UI.
        par.SetSiblingIndex(1);
        Vector3 init = new Vector3(-60, -10, 0);
        float _sc = 0.12f;
        // "fish_dai" is spawned at 0.1 instead of 0.12 before the random factor.
        if (fishName == "fish_dai")
        {
            _sc = 0.1f;
        }
        // One position per fish, consumed by index i, so the table for the current type must hold
        // at least fishNum entries (five for types 0 to 4, seven for type 5).
        List<Vector3> posList = InitFormLeft(fishNum);
        for (int i = 0; i < fishNum; i++)
        {
            GameObject fish = ResManager.GetPrefab("amazingaquarium_prefab", fishName);
            // Final scale is the base scale times a random factor in [0.6, 1), e.g. 0.12 × 0.8 =
            // 0.096.
            UguiMaker.InitGameObj(fish, par, fishName, posList[i], Vector3.one * _sc * Random.Range(0.6f, 1f));
            AAFish aaf = fish.AddComponent<AAFish>();
            aaf.SInit();
            // Yields one frame between fish, spreading the spawning over several frames.
            yield return 1;
        }
        // The slide starts only after every fish has been created.
        StartCoroutine(Enter());
    }

    /// <summary>
    /// The _num argument is not read; the list length comes only from type. A type outside 0 to 5
    /// leaves the list empty.
    /// </summary>
    List<Vector3> InitFormLeft(int _num)
    {
        List<Vector3> posList = new List<Vector3>();
        Vector3 vec = Vector3.zero;
        switch (type)
        {
            case 0:
                posList = new List<Vector3>()
                {
                    new Vector3(87, -92, 0),
                    new Vector3(70, -35, 0),
                    new Vector3(9, -63, 0),
                    new Vector3(-57, -93, 0),
                    new Vector3(-74, -30, 0),
                };
                break;
            case 1:
                posList = new List<Vector3>()
                {
                    new Vector3(28, -4, 0),
                    new Vector3(65, -43, 0),
                    new Vector3(-20, -40, 0),
                    new Vector3(110, -85, 0),
                    new Vector3(-60, -90, 0),
                };
                break;
            case 2:
                posList = new List<Vector3>()
                 {
                     new Vector3(63, 24, 0),
                     new Vector3(31, 0, 0),
                     new Vector3(0, -30, 0),
                     new Vector3(-30, -55, 0),
                     new Vector3(-50, -77, 0),
                 };
                break;
            case 3:
                posList = new List<Vector3>()
                {
                    new Vector3(83, -60, 0),
                    new Vector3(23, -19, 0),
                    new Vector3(-58, -52, 0),
                    new Vector3(11, -85, 0),
                    new Vector3(-90, -360, 0),
                };
                break;
            case 4:
                posList = new List<Vector3>()
                {
                    new Vector3(0, 0, 0),
                    new Vector3(-40, -36, 0),
                    new Vector3(46, -40, 0),
                    new Vector3(0, -80, 0),
                    new Vector3(-73, -100, 0),

                };
                break;
            case 5:
                posList = new List<Vector3>()
                {
                    new Vector3(-51, 8, 0),
                    new Vector3(0, -36, 0),
                    new Vector3(66, -80, 0),
                    new Vector3(64, 4, 0),
                    new Vector3(-60, -80, 0),
                    new Vector3(5.5f, 4, 0),
                    new Vector3(117, 8, 0),
                };
                break;

            default:
                break;
        }
        // The returned list is whatever Common.BreakRank produces from the table for this type.
        posList = Common.BreakRank(posList);
        return posList;
    }

    #region 小鱼车使用

    /// <summary>
    /// Sends the box to the nearer horizontal side: a start x of -100 gives target x -320, and a
    /// start x of 0 or more gives 320, with y unchanged.
    /// </summary>
    public void SInit(int _num = 0, int _typ = 0)
    {
        init = transform.localPosition;
        type = _typ;
        target = init;
        fishNum = _num;
        if (target.x < 0) target.x = -320f;
        else target.x = 320f;
        StartCoroutine(STInit());
    }

    IEnumerator STInit()
    {
        yield return new WaitForSeconds(0.1f);
        par = UguiMaker.newGameObject("fishPar", transform).transform;
        UguiMaker.InitGameObj(par.gameObject, transform, "fishPar", Vector3.zero, Vector3.one);
        // Index 2 here, against index 1 in TInit, gives this holder a different place among the
        // box's children.
        par.SetSiblingIndex(2);
        List<string> fishList = new List<string>()
        {
            "fish_diao",
            "fish_ht",
            "fish_fei",
            "fish_hudie",
            "fish_jin",
            "fish_kongque",
            "fish_ankang",
            "fish_jianyu",
            "fish_yingwu",
        };
        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        List<Vector3> pos = SInitFormLeft(fishNum);
        float _sc = 0.15f;
        WaitForSeconds wfd = new WaitForSeconds(0.1f);
        for (int i = 0; i < fishNum; i++)
        {
            Vector3 _init = pos[i];
            // The prefab is picked by type, so every fish spawned in one call uses the same
            // prefab.
            GameObject fish = ResManager.GetPrefab("amazingaquarium_prefab", fishList[type]);
            // Scale is 0.15 times a random factor in [0.7, 1).
            UguiMaker.InitGameObj(fish, par, fishList[i], _init, Vector3.one * _sc * Random.Range(0.7f, 1f));
            AAFish aaf = fish.AddComponent<AAFish>();
            aaf.SSInit();//初始化将动画播放
            // The fish collider, when present, is disabled so these fish take no clicks.
            BoxCollider bc = fish.GetComponent<BoxCollider>();
            if (bc != null)
            {
                bc.enabled = false;
            }
            yield return wfs;
        }

        StartCoroutine(Enter());
    }

    /// <summary>
    /// Tables hold seven slots for types 0 to 3, eight for type 4 and nine for type 5; other types
    /// give an empty list.
    /// </summary>
    List<Vector3> SInitFormLeft(int _num)
    {
        List<Vector3> posList = new List<Vector3>();
        Vector3 vec = Vector3.zero;
        switch (type)
        {
            case 0:
                posList = new List<Vector3>()
                {
                    new Vector3(-160, 7, 0),
                    new Vector3(-145, -68, 0),
                    new Vector3(-100, -140, 0),
                    new Vector3(-18, -100, 0),
                    new Vector3(54, -68, 0),
                    new Vector3(105, -26, 0),
                    new Vector3(170, 30, 0),
                };
                break;
            case 1:
                posList = new List<Vector3>()
                {
                    new Vector3(-25, 45, 0),
                    new Vector3(-145, -68, 0),
                    new Vector3(-100, -140, 0),
                    new Vector3(-18,-100, 0),
                    new Vector3(54,-68, 0),
                    new Vector3(105, -26, 0),
                    new Vector3(170, -107, 0),
                };
                break;
            case 2:
                posList = new List<Vector3>()
                 {
                     new Vector3(-160, 0 , 0),
                     new Vector3(-145, -60 , 0),
                     new Vector3(-148, -140, 0),
                     new Vector3(-16, -20, 0),
                     new Vector3(0, -100, 0),
                     new Vector3(160,10, 0),
                     new Vector3(150, -80, 0)
                 };
                break;
            case 3:
                posList = new List<Vector3>()
                {
                    new Vector3(-8,42, 0),
                    new Vector3(-16, -20 , 0),
                    new Vector3(0, -100, 0),
                    new Vector3(100, -140, 0),
                    new Vector3(-140, -140, 0),
                    new Vector3(-140, -68, 0),
                    new Vector3(140, -60, 0),
                };
                break;
            case 4:
                posList = new List<Vector3>()
                {
                    new Vector3(190, -50, 0),
                    new Vector3(-190, -50, 0),
                    new Vector3(20, 45, 0),
                    new Vector3(20, -150, 0),
                    new Vector3(110, -23, 0),
                    new Vector3(110, -95, 0),
                    new Vector3(-110, 0, 0),
                    new Vector3(-110, -105, 0),

                };
                break;
            case 5:
                posList = new List<Vector3>()
                {
                    new Vector3(20, 44, 0),
                    new Vector3(-8, -162, 0),
                    new Vector3(110, -23, 0),
                    new Vector3(-110, -23, 0),
                    new Vector3(110, -95, 0),
                    new Vector3(-110, -95, 0),
                    new Vector3(-5, -56, 0),
                    new Vector3(170, 40, 0),
                    new Vector3(-160, 40, 0),
                };
                break;

            default:
                break;
        }
        posList = Common.BreakRank(posList);
        return posList;
    }

    /// <summary>
    /// Steps to the next layout, wrapping after 5: type 5 becomes 0. Each fish then swims to its
    /// new slot with AAFish.SCtrlChangeQueue.
    /// </summary>
    public void SChangeQueue()
    {
        type++;
        type %= 6;
        AAFish[] aafArr = par.GetComponentsInChildren<AAFish>();
        List<Vector3> posList = SInitFormLeft(fishNum);
        for (int i = 0; i < aafArr.Length; i++)
        {
            // The modulo reuses slots when there are more fish than entries; with eight fish and a
            // seven-slot table, fish 7 gets slot 0.
            aafArr[i].SCtrlChangeQueue(posList[i % posList.Count]);
        }
    }
    #endregion

    #region 进入与退出 震动

    IEnumerator Enter()
    {
        yield return new WaitForSeconds(0.1F);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float p = 0;
        // The step of 0.04 gives about 25 frames of 0.01 s each. p = sin(π/2·i) eases out: at i =
        // 0.5, p ≈ 0.707, so the box is already about 71% of the way there.
        for (float i = 0; i <= 1f; i += 0.04f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.localPosition = Vector3.Lerp(init, target, p);
            yield return wf;
        }
        // Float steps of 0.04 may stop short of exactly 1, so the position is set to the target at
        // the end.
        transform.localPosition = target;
    }

    public void CtrlExit()
    {
        StartCoroutine(Exit());
    }

    IEnumerator Exit()
    {
        yield return new WaitForSeconds(0.1F);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float p = 0;
        // Uses the same easing as Enter, with start and end swapped.
        for (float i = 0; i <= 1f; i += 0.04f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.localPosition = Vector3.Lerp(target, init, p);
            yield return wf;
        }
        transform.localPosition = init;
    }

    public void CtrlShake()
    {
        AmazingAquariumCtrl.gInstanse.mSound.PlayShortDefaultAb("shapeShake", 1f);
        // Stops every coroutine on this box, including a running spawn, Enter or Exit, which
        // leaves the box wherever it was.
        StopAllCoroutines();
        StartCoroutine(Shake());
    }
    IEnumerator Shake()
    {
        transform.localEulerAngles = Vector3.zero;
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 initEular = transform.localEulerAngles;
        float A = 10f;
        // sin(4π·i) over i from 0 to 1 makes two full swings of ±10 degrees around z in about 13
        // steps.
        for (float i = 0f; i <= 1; i = i + 0.08f)
        {
            p = Mathf.Sin(Mathf.PI * 4f * i);
            initEular.z = A * p;
            transform.localEulerAngles = initEular;
            yield return wf;
        }
        // The rotation is reset to zero because the loop's last sample is not exactly zero.
        transform.localEulerAngles = Vector3.zero;
        yield return new WaitForSeconds(0.1f);
    }
    #endregion
}

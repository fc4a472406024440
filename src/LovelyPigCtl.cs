/*
 * Runs a feature-sorting game with pigs. Start builds the background, the pig container and the
 * plaque UI, then starts level 1. Each round, TRound clears the old pigs, takes the round's
 * feature from gFlags, creates five pigs of which exactly two carry it, and flies them in before
 * allowing drags. Update handles dragging: pressing picks a pig still in mStations, moving follows
 * the mouse, and releasing over the plaque area sends a matching pig to its plaque, while any
 * other drop sends the pig back. callback_Success counts found pigs; the second one triggers
 * TRoundOver, which moves to the next round, the next level or game over. mCanDrag gates input
 * while pigs spawn and plaques light.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 可爱的小猪（集合）：每轮 5 只小猪飞进草地，孩子把带有题目特征的小猪（戴帽子、戴花、大个子、站着、
/// 朝前看）拖到左下角的牌子上。第一只点亮一块新牌子，同特征的都拖完进入下一轮；拖错的小猪跑回原位。
/// 第一关问帽子和花，第二关问大小、站坐和朝向，5 个特征正好点亮 5 块牌子。
/// </summary>
public class LovelyPigCtl : BaseScene
{
    public static LovelyPigCtl instance;
    public SoundManager mSound;
    /// <summary> 草地上的小猪都在这里（拖动时暂时挂到本物体下，两者原点相同） </summary>
    public Transform mPigs;
    public LovelyPigUI mUI;
    /// <summary> 背景相对本物体的偏移，牌子位置减去它就是背景里的位置 </summary>
    public Vector2 offset_bg = Vector2.zero;

    /// <summary>
    /// Indexed as gFlags[level - 1][round]: level 1 has two rounds (hat, flower) and level 2 has
    /// three (size, stand, forward).
    /// </summary>
    static string[][] gFlags = { new string[] { "hat", "flower" }, new string[] { "size", "stand", "forward" } };

    RectTransform mBg;
    /// <summary>
    /// mNeed is how many pigs with the feature a round has, and mFound is how many have reached the
    /// plaque so far.
    /// </summary>
    int mGuanka, mRound, mNeed, mFound;
    string mFlag;
    List<LovelyPigStation> mStations = new List<LovelyPigStation>();
    bool mCanDrag = false;
    /// <summary>
    /// The offset between the grab point and the pig's position, so the pig does not jump to centre
    /// on the mouse.
    /// </summary>
    Vector3 temp_offset;

    void Awake()
    {
        instance = this;
        mSound = gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("lovelypig_sound");
    }

    void Start()
    {
        mSceneType = SceneEnum.LovelyPig;
        CallLoadFinishEvent();

        mBg = UguiMaker.newImage("bg", transform, "lovelypig_sprite", "bg", false, LoadResourcesEnum.Ab).rectTransform;
        mBg.sizeDelta = new Vector2(Common.gWidth, Common.gHeight);
        mBg.GetComponent<Image>().raycastTarget = false;
        // The background's position is recorded so plaque positions can be converted into
        // background space.
        offset_bg = mBg.anchoredPosition;
        mPigs = UguiMaker.newGameObject("mPigs", transform).transform;
        mUI = UguiMaker.newGameObject("mUI", transform).AddComponent<LovelyPigUI>();
        mUI.Init();

        // Title reset and music wait one second, while the first round starts right away.
        Invoke("Init", 1);
        StartGuanka(1);
    }

    public void Init()
    {
        TopTitleCtl.instance.Reset();
        mSound.PlayBgAsync("bgmusic_loop2", "bgmusic_loop2", 0.2f);
    }

    public void Reset()
    {
        TopTitleCtl.instance.Reset();
        mUI.Init();
        StartGuanka(1);
    }

    void StartGuanka(int guanka)
    {
        mGuanka = guanka;
        mRound = 0;
        StartCoroutine(TRound());
    }

    /// <summary> 新的一轮：清掉上轮的小猪，5 只新小猪依次飞进来，其中 2 只带有本轮特征 </summary>
    IEnumerator TRound()
    {
        mCanDrag = false;
        // The pigs of the last round, parked ones included, are cleared.
        foreach (Transform t in mPigs)
            Destroy(t.gameObject);
        mStations.Clear();
        // mFlag must be set before CreatePig runs, because CreatePig reads it to decide which
        // attribute to force.
        mFlag = gFlags[mGuanka - 1][mRound];
        mNeed = 2;
        mFound = 0;

        // have holds the indices of the pigs that get the feature; Contains(i) marks those pigs in
        // the loop below.
        List<int> have = Common.GetMutexValue(0, 4, mNeed);
        for (int i = 0; i < 5; i++)
        {
            mStations.Add(CreatePig(have.Contains(i)));
        }
        // One frame lets each pig's Start find its Spine and make its shadow before it flies.
        yield return null;

        // Only the x spread is kept. Each y is replaced with a random whole number from -180 to
        // 59, so pigs stand at mixed heights.
        List<Vector3> pos = Common.PosSortByWidth(1000, 5, new Vector3(80, 0, 0));
        for (int i = 0; i < mStations.Count; i++)
        {
            pos[i] = new Vector3(pos[i].x, Random.Range(-180, 60), 0);
            mStations[i].ShootOut(pos[i]);
            mSound.PlayShortDefaultAb("shoot_out", 1);
            yield return new WaitForSeconds(0.3f);
        }
        yield return new WaitForSeconds(1.5f);
        // Draw order is fixed only after the pigs have landed at their final heights.
        SortFont();
        mUI.PlayThread("TMoveIn");
        mSound.PlayTipDefaultAb("tip_" + mFlag, 1, true);
        mCanDrag = true;
    }

    LovelyPigStation CreatePig(bool has_flag)
    {
        // Integer Random.Range(0, 2) gives 0 or 1 for each attribute before the round's feature
        // overrides one of them.
        int size = Random.Range(0, 2), stand = Random.Range(0, 2), forward = Random.Range(0, 2);
        // Head item: 0 none, 1 hat, 2 flower.
        int head = Random.Range(0, 3);
        switch (mFlag)
        {
            // In a hat round, pigs without the feature get 0 or 2 (nothing or a flower), never a
            // hat. In a flower round they get 0 or 1, never a flower. So exactly the two flagged
            // pigs match.
            case "hat": head = has_flag ? 1 : Random.Range(0, 2) * 2; break;
            case "flower": head = has_flag ? 2 : Random.Range(0, 2); break;
            // For the three yes/no features, non-flagged pigs are forced to 0, so only flagged
            // pigs hold a 1.
            case "size": size = has_flag ? 1 : 0; break;
            case "stand": stand = has_flag ? 1 : 0; break;
            case "forward": forward = has_flag ? 1 : 0; break;
        }
        // The prefab is chosen by the stand and forward digits, e.g. stand 1 and forward 0 load
        // "pig10". Size is not part of the name and is only stored as data.
        GameObject go = ResManager.GetPrefab("lovelypig_prefab", "pig" + stand + forward);
        // Pigs start at (2000, 2000) and stay there until ShootOut moves them onto the grass.
        UguiMaker.InitGameObj(go, mPigs, "pig", new Vector3(2000, 2000, 0), Vector3.one);
        LovelyPigStation station = go.AddComponent<LovelyPigStation>();
        station.mdata_size = size;
        station.mdata_stand = stand;
        station.mdata_forward = forward;
        // The single head value is split into two flags; a pig can never have both a hat and a
        // flower.
        station.mdata_hat = head == 1 ? 1 : 0;
        station.mdata_flower = head == 2 ? 1 : 0;
        if (0 != head)
        {
            station.mHeadThing = UguiMaker.newImage(head == 1 ? "hat" : "flower", go.transform, "lovelypig_sprite", head == 1 ? "hat" : "flower", true, LoadResourcesEnum.Ab);
            station.mHeadThing.raycastTarget = false;
        }
        station.BoxEnable(true);
        return station;
    }

    bool HasFlag(LovelyPigStation pig)
    {
        switch (mFlag)
        {
            case "hat": return 1 == pig.mdata_hat;
            case "flower": return 1 == pig.mdata_flower;
            case "size": return 1 == pig.mdata_size;
            case "stand": return 1 == pig.mdata_stand;
            case "forward": return 1 == pig.mdata_forward;
        }
        // Any flag not listed counts as not matching.
        return false;
    }

    /// <summary> 草地上的小猪按高低排前后：越靠下越在前 </summary>
    public void SortFont()
    {
        List<RectTransform> list = new List<RectTransform>();
        foreach (Transform t in mPigs)
            list.Add(t as RectTransform);
        // Sorting puts the highest pig at sibling index 0. A pig at y = -180 ends up last and is
        // drawn over one at y = 50.
        list.Sort((a, b) => b.anchoredPosition.y.CompareTo(a.anchoredPosition.y));
        for (int i = 0; i < list.Count; i++)
            list[i].SetSiblingIndex(i);
    }

    void Update()
    {
        if (!mCanDrag)
            return;
        if (Input.GetMouseButtonDown(0))
        {
            // The first hit that is a pig still listed in mStations is taken. Pigs already sent to
            // a plaque were removed from the list and can no longer be picked.
            RaycastHit[] hits = Common.getMouseRayHits();
            foreach (RaycastHit hit in hits)
            {
                LovelyPigStation pig = hit.collider.gameObject.GetComponent<LovelyPigStation>();
                if (null != pig && mStations.Contains(pig))
                {
                    LovelyPigStation.gSelect = pig;
                    // The pig is moved from mPigs to this transform, which has the same origin, so
                    // its position does not change but it draws above the other pigs.
                    pig.transform.SetParent(transform);
                    pig.transform.SetAsLastSibling();
                    temp_offset = pig.transform.localPosition - Common.getMouseLocalPos(transform);
                    pig.ShowShadow(false);
                    pig.PlayClick();
                    mSound.PlayShortDefaultAb("pick_up", 1);
                    break;
                }
            }
        }
        else if (Input.GetMouseButton(0))
        {
            if (null != LovelyPigStation.gSelect)
                LovelyPigStation.gSelect.transform.localPosition = Common.getMouseLocalPos(transform) + temp_offset;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (null != LovelyPigStation.gSelect)
            {
                LovelyPigStation pig = LovelyPigStation.gSelect;
                // The selection is cleared before the drop is judged, so a later move does nothing
                // until a new press.
                LovelyPigStation.gSelect = null;
                pig.PlayIdle();
                Vector3 mouse = Common.getMouseLocalPos(transform);
                Vector2 ui = mUI.GetComponent<RectTransform>().anchoredPosition;
                // The drop counts as on the plaque within 280 units horizontally and 100
                // vertically of mUI. With mUI at (-400, -250), a drop at (-200, -200) gives 200
                // and 50, which is inside.
                bool on_ui = Mathf.Abs(mouse.x - ui.x) < 280 && Mathf.Abs(mouse.y - ui.y) < 100;
                if (on_ui && HasFlag(pig))
                {
                    GlobalParam.AddQuesCorrect();
                    // No other pig is taken until this plaque has lit, so a second pig with the
                    // same feature finds the lit plaque and does not take a new one.
                    mCanDrag = false;
                    mStations.Remove(pig);
                    pig.BoxEnable(false);
                    pig.FlyToPaizi(ui);
                    mUI.LightUp(mFlag);
                }
                else
                {
                    // Only a wrong pig dropped on the plaque counts as an error; a drop anywhere
                    // else just sends the pig back.
                    if (on_ui)
                    {
                        GlobalParam.AddQuesError();
                        mSound.PlayShortDefaultAb("wrong", 1);
                    }
                    pig.PlayThread("TReset");
                }
            }
        }
    }

    /// <summary> 牌子点亮后回调：pos 是牌子在背景里的位置 </summary>
    public void callback_Success(Vector2 pos)
    {
        GameObject effect = ResManager.GetPrefab("lovelypig_prefab", "success_effect");
        // The effect is placed in background space and removed after two seconds.
        UguiMaker.InitGameObj(effect, mBg, "success_effect", pos, Vector3.one);
        Destroy(effect, 2);
        mFound++;
        // Dragging stays locked until the plaque has lit; it reopens only if pigs with the feature
        // are still missing.
        if (mFound == mNeed)
        {
            StartCoroutine(TRoundOver());
        }
        else
        {
            mCanDrag = true;
        }
    }

    IEnumerator TRoundOver()
    {
        mCanDrag = false;
        mSound.PlayTipDefaultAb("tip_good", 1, true);
        yield return new WaitForSeconds(1f);
        mRound++;
        // The number of rounds per level comes from the length of its row in gFlags.
        if (mRound < gFlags[mGuanka - 1].Length)
        {
            StartCoroutine(TRound());
        }
        else
        {
            TopTitleCtl.instance.AddStar();
            // Finishing level 1 moves on to level 2; finishing level 2 shows the game-over panel
            // with Reset as the replay action.
            if (1 == mGuanka)
            {
                StartGuanka(2);
            }
            else
            {
                GameOverCtl.GetInstance().Show(2, Reset);
            }
        }
    }
}

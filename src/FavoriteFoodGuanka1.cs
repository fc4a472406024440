using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Runs the feeding round: five animal prefabs and three food plates are built once in Start and
/// reused, TNext brings each animal in and deals its plates, Update handles dragging a food onto
/// the animal, and TEat plays the success sequence before moving on to the next animal or the
/// game-over screen.
/// </summary>
public class FavoriteFoodGuanka1:MonoBehaviour
{
    /// <summary>
    /// Parent of the animals; it is created before the front image and mTran1, so under UGUI
    /// sibling order the animals are drawn behind both.
    /// </summary>
    private Transform mTran0;
    /// <summary>
    /// Parent of the food plates; it is created last, so plates draw above the front image and the
    /// animals.
    /// </summary>
    private Transform mTran1;
    private  List<FavoriteFoodFood> mFoods = new List<FavoriteFoodFood>();
    private  List<FavoriteFoodAnimal> mAnimals = new List<FavoriteFoodAnimal>();
    private FavoriteFoodFood mSelectFood;

    void Start()
    {
        mTran0 = UguiMaker.newGameObject("mTran0",transform).transform;
		RawImage front = UguiMaker.newRawImage("mFront", this.transform, "favoritefood_texture", "front",false);
		// Places the front image's centre half its height above -480; for a 200-high image that
		// gives y = -380.
		front.rectTransform.anchoredPosition = new Vector2(0,-480+front.rectTransform.sizeDelta.y*0.5f);
        mTran1 = UguiMaker.newGameObject("mTran1", transform).transform;
        // Only the first five entries of the order BreakRank returns are used below, so four of
        // the nine names get no animal in a run.
        var rank = Common.BreakRank<string>(new List<string>() { "spine_cat", "spine_cow", "spine_dog", "spine_horse", "spine_monkey", "spine_sheep", "spine_tiger", "spine_chook", "spine_rabbit" });
        //随机生成5种动物
        for (int i = 0; i < 5; i++)
        {
            // The name is used both as the prefab name and as the animal's id, which TNext later
            // switches on to pick its food.
            var ani = UguiMaker.InitGameObj(ResManager.GetPrefab("favoritefood_prefab", rank[i]), mTran0, rank[i], Vector3.zero, Vector3.one).AddComponent<FavoriteFoodAnimal>().Init(rank[i]);
            ani.gameObject.SetActive(false);
            mAnimals.Add(ani);
        }

        //生成3种动物喜欢的食物和相似的
        for (int i = 0; i < 3; i++)
        {
            // Three plates are built once and re-filled each round by Flush; they wait hidden at
            // -gHeight, below the visible area.
            var food = UguiMaker.newGameObject(i.ToString(), mTran1).AddComponent<FavoriteFoodFood>().Init();
            food.gameObject.SetActive(false);
            food.transform.localPosition = new Vector3(0, -Common.gHeight, 0);
            mFoods.Add(food);
        }
        StartCoroutine(TNext());
    }

    /// <summary>
    /// Index into the seven-food table noted in TNext; the default case of the switch leaves the
    /// previous round's value in place.
    /// </summary>
    private int m_correct_food_id;
    /// <summary>
    /// Index of the current animal in mAnimals; TEat raises it after each correct feed, and
    /// mCurAnimal is valid only while it is below mAnimals.Count.
    /// </summary>
    private int m_playcount;
    //FavoriteFoodAnimal生成的动物
    private FavoriteFoodAnimal mCurAnimal { get { return mAnimals[m_playcount]; } }
    private IEnumerator TNext()
    {
        mCurAnimal.gameObject.SetActive(true);
        // Starts just past the left edge: with gWidth 1280, a box 200 wide and scale 0.5, x = -640
        // - 100 = -740.
        mCurAnimal.transform.localPosition = new Vector3(Common.gWidth*-0.5f-Mathf.Abs(mCurAnimal.mBox.size.x* mCurAnimal.mBox.gameObject.transform.localScale.x), mCurAnimal.m_standpos.y,0);
        mCurAnimal.PlayGoNo();
        FavoriteFoodCtl.Get().mAudioRunLow.Play();
        // Walks right at m_speed_fail units per second, one step per frame, until x reaches the
        // stand position; the last step can pass it by under one frame's move.
        while (mCurAnimal.transform.localPosition.x < mCurAnimal.m_standpos.x)
        {
            mCurAnimal.transform.localPosition += new Vector3(Time.deltaTime * mCurAnimal.m_speed_fail,0,0);
            yield return new WaitForEndOfFrame();
        }
        FavoriteFoodCtl.Get().mSound.PlayTipDefaultAb("我好饿啊，你能给我喂点食物吗？", 1f, true);
        FavoriteFoodCtl.Get().mAudioRunLow.Stop();
        mCurAnimal.PlayIdle();
        // 青菜 干草 骨头 米粒 肉 香蕉 鱼
        //          0   1   2     3   4   5    6
        List<int> error_ids;
        // Each case sets the correct food, a list of wrong foods that never includes it, and the
        // run-sound volume.
        switch (mCurAnimal.m_id)
        {
            case "spine_cat":
                m_correct_food_id = 6;
                error_ids = new List<int>() { 0, 1, 2, 3, 4, 5 };
                FavoriteFoodCtl.Get().mAudioRunFast.volume = 1;
                FavoriteFoodCtl.Get().mAudioRunLow.volume = 1;
                break;
            case "spine_cow":
                m_correct_food_id = 1;
                error_ids = new List<int>() { 2, 3, 4, 5, 6 };
                FavoriteFoodCtl.Get().mAudioRunFast.volume = 1;
                FavoriteFoodCtl.Get().mAudioRunLow.volume = 1;
                break;
            case "spine_dog":
                m_correct_food_id = 2;
                error_ids = new List<int>() { 0, 1, 3, 5 };
                FavoriteFoodCtl.Get().mAudioRunFast.volume = 1;
                FavoriteFoodCtl.Get().mAudioRunLow.volume = 1;
                break;
            case "spine_horse":
                m_correct_food_id = 1;
                error_ids = new List<int>() { 2, 3, 4, 5, 6 };
                FavoriteFoodCtl.Get().mAudioRunFast.volume = 1;
                FavoriteFoodCtl.Get().mAudioRunLow.volume = 1;
                break;
            case "spine_monkey":
                m_correct_food_id = 5;
                error_ids = new List<int>() { 0, 1, 2, 3, 4, 6 };
                FavoriteFoodCtl.Get().mAudioRunFast.volume = 1;
                FavoriteFoodCtl.Get().mAudioRunLow.volume = 1;
                break;
            case "spine_sheep":
                m_correct_food_id = 1;
                error_ids = new List<int>() { 2, 3, 4, 5, 6 };
                FavoriteFoodCtl.Get().mAudioRunFast.volume = 1;
                FavoriteFoodCtl.Get().mAudioRunLow.volume = 1;
                break;
            case "spine_tiger":
                m_correct_food_id = 4;
                error_ids = new List<int>() { 0, 1, 2, 3, 5 };
                FavoriteFoodCtl.Get().mAudioRunFast.volume = 1;
                FavoriteFoodCtl.Get().mAudioRunLow.volume = 1;
                break;
            case "spine_chook":
                m_correct_food_id = 3;
                error_ids = new List<int>() { 0, 1, 2, 4, 5, 6 };
                FavoriteFoodCtl.Get().mAudioRunFast.volume = 1;
                FavoriteFoodCtl.Get().mAudioRunLow.volume = 1;
                break;
            case "spine_rabbit":
                m_correct_food_id = 0;
                error_ids = new List<int>() {  2, 3, 4, 5 };
                // The rabbit mutes both run sounds; every other case sets them back to 1, since
                // the volume stays on the shared controller's sources from round to round.
                FavoriteFoodCtl.Get().mAudioRunFast.volume = 0;
                FavoriteFoodCtl.Get().mAudioRunLow.volume = 0;
                break;
            default:
                error_ids = new List<int>() {  0, 1, 2, 3, 4, 5, 6 };
                break;
        }
        // Every case leaves at least four wrong ids, so indexes 0 and 1 below always exist.
        error_ids = Common.BreakRank(error_ids);
        // The correct food plus two wrong ones; outside the default case the three ids are always
        // distinct.
        var panzi_ids = new List<int>() { m_correct_food_id, error_ids[0], error_ids[1] };
        panzi_ids = Common.BreakRank(panzi_ids);
        FavoriteFoodCtl.Get().mSound.PlayShort("素材出现通用音效");
        // With gHeight 960 this is -480 + 150 = -330; with gHeight 800 it is -400 + (300 - 80) / 2
        // = -290.
        var posy = -Common.gHeight * 0.5f + (300 - (960 - Common.gHeight) * 0.5f) * 0.5f;
        var poss = Common.PosSortByWidth(1100,mFoods.Count,posy);
        for (int i = 0; i < mFoods.Count; i++)
        {
            mFoods[i].gameObject.SetActive(true);
            mFoods[i].Flush(panzi_ids[i]);
            // Plates return below the screen before the tween, so each round they rise from the
            // bottom again.
            mFoods[i].transform.localPosition = new Vector3(0,-Common.gHeight, 0);
            mFoods[i].transform.DOLocalMove(poss[i], 1f);
            // Colliders stay off during the one-second move-in so a plate can't be grabbed
            // mid-flight; the loop after the wait turns them back on.
            mFoods[i].SetBoxEnable(false);
        }
        yield return new WaitForSeconds(1f);
        m_update = true;
        for (int i = 0; i < panzi_ids.Count; i++)
        {
            mFoods[i].SetBoxEnable(true);
        }
        yield break;
    }
    /// <summary>
    /// Gates all input in Update; TNext sets it once the plates have arrived, and TEat clears it
    /// when a correct food is dropped.
    /// </summary>
    private bool m_update = false;

    private void Update()
    {
        if (!m_update)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            mSelectFood = null;
            // Picks the first ray hit that carries a FavoriteFoodFood; if none does, mSelectFood
            // stays null and the drag branches below do nothing.
            foreach (var item in Common.getMouseRayHits())
            {
                mSelectFood = item.collider.gameObject.GetComponent<FavoriteFoodFood>();
                if (null != mSelectFood)
                {
                    break;
                }
            }
            if (null != mSelectFood)
            {
                FavoriteFoodCtl.Get().mSound.PlayShortDefaultAb("碟子");
                // Moves the plate to the end of the sibling list so it draws above the other
                // plates while it is dragged.
                mSelectFood.transform.SetAsLastSibling();
                // Names in this array follow the same 0 to 6 order as the food table, indexed by
                // the plate's m_id.
                FavoriteFoodCtl.Get().mSound.PlayOnlyDefaultAb(new string[] { "青菜", "草", "骨头", "米粒", "肉", "香蕉", "鱼" }[mSelectFood.m_id]);
            }
        }
        else if (Input.GetMouseButton(0) && null != mSelectFood)
        {
            // Only the food image follows the pointer, in the plate's local space; the plate
            // itself stays where it is, so ResetFoodPos can return the image to it.
            mSelectFood.GetFoodImg().rectTransform.anchoredPosition3D = Common.getMouseLocalPos(mSelectFood.transform);
        }
        else if (Input.GetMouseButtonUp(0)&& null != mSelectFood)
        {
            bool isCollide = false;
            foreach (var item in Common.getMouseRayHits())
            {
                // The animal is found through the hit collider's parent, so its collider must sit
                // on a direct child of the FavoriteFoodAnimal object.
                if (null!=item.collider.gameObject.transform.parent.GetComponent<FavoriteFoodAnimal>())
                {
                    isCollide = true;
                }
            }
            if (isCollide)
            {
                if (m_correct_food_id == mSelectFood.m_id)
                {
                    StartCoroutine(TEat());
                    FavoriteFoodCtl.Get().mSound.PlayTipDefaultAb("谢谢你，这就是我爱吃的");
                    FavoriteFoodCtl.Get().mSound.PlayShort("按钮点击正确");

                }
                else
                {
                    // A wrong food is counted as an error and the image is sent back to its plate;
                    // the animal then reacts with its fail animation and sound.
                    GlobalParam.AddQuesError();
                    mSelectFood.ResetFoodPos();
                    mCurAnimal.PlayEatFail();
                    mCurAnimal.PlaySoundFail();
                    FavoriteFoodCtl.Get().mSound.PlayTipDefaultAb("这不是我爱吃的");
                    FavoriteFoodCtl.Get().mSound.PlayShort("move_reset");
                    FavoriteFoodCtl.Get().mSound.PlayShort("按钮点击错误");
                }
            }
            else
            {
                // A drop that misses the animal sends the food back and ends the drag.
                FavoriteFoodCtl.Get().mSound.PlayShort("move_reset");
                mSelectFood.ResetFoodPos();
                mSelectFood = null;
            }
        }
    }
    private IEnumerator TEat()
    {
        // Input is turned off first, so no other plate can be dragged during the success sequence.
        m_update = false;
        TopTitleCtl.instance.AddStar();
        GlobalParam.AddQuesCorrect();
        mCurAnimal.PlayEatSucceed();
        // Shrinks wide food to 65 units across: a 130-wide image gets 0.5, while anything narrower
        // than 65 keeps scale 1.
        var scale = mSelectFood.GetFoodImg().rectTransform.sizeDelta.x < 65 ? 1f : 65/ mSelectFood.GetFoodImg().rectTransform.sizeDelta.x;
        mSelectFood.GetFoodImg().transform.DOScale(scale * Vector3.one,0.1f);
        // The animal's eat point is converted into the plate's local space, because DOLocalMove
        // takes local coordinates.
        mSelectFood.GetFoodImg().transform.DOLocalMove(mSelectFood.transform.InverseTransformPoint(mCurAnimal.GetEatImgWorldPos()), 0.1f);
        yield return new WaitForSeconds(0.3f);
        mSelectFood.SetFoodEnable(false);
        yield return new WaitForSeconds(1f);
        FavoriteFoodCtl.Get().mSound.PlayShort("素材出去通用");
        for (int i = 0; i < mFoods.Count; i++)
        {
            mFoods[i].transform.DOLocalMove(new Vector3(0, -Common.gHeight, 0),0.5f);
        }
        // The wait ends only when StartEndDelegate runs from the Spine animation callback; until
        // then the animal does not leave.
        m_goout = false;
        while (!m_goout)
        {
            yield return new WaitForEndOfFrame();
        }
        FavoriteFoodCtl.Get().mAudioRunFast.Play();
        // The exit point mirrors the entry point, one scaled box width past the right edge.
        var endpos = Common.gWidth * 0.5f + Mathf.Abs(mCurAnimal.mBox.size.x * mCurAnimal.mBox.gameObject.transform.localScale.x);
        while (mCurAnimal.transform.localPosition.x< endpos)
        {
            mCurAnimal.transform.localPosition += new Vector3(Time.deltaTime * mCurAnimal.m_speed_succeed, 0, 0);
            yield return new WaitForEndOfFrame();
        }
        mSelectFood = null;
        mCurAnimal.gameObject.SetActive(false);
        FavoriteFoodCtl.Get().mAudioRunFast.Stop();
        // After the last animal the game-over screen is shown instead of another round.
        m_playcount++;
        if (m_playcount < mAnimals.Count)
        {
            StartCoroutine(TNext());
        }
        else
        {
            GameOverCtl.GetInstance().Show(5, FavoriteFoodCtl.Get().Reset);
        }
    }

    private bool m_goout;
    /// <summary>
    /// Matches the Spine AnimationState event signature and only raises the flag that TEat is
    /// waiting on.
    /// </summary>
    public void StartEndDelegate(Spine.AnimationState state, int trackIndex)
    {
        Debug.LogError("StartEndDelegate");
        m_goout = true;
    }
}

/*
 * Drives one animal through both kinds of round in the apple game. In the first kind, Shoot stores
 * and draws a line to the pile given by SetEatApple. Taps light the dots, CheckGuanka1 compares
 * the lit count with the pile size, and FlyApples carries the pile back along the same stored line
 * before calling callback_over1. In the second kind, InitGuanka2 hides the dots and shows the
 * basket, AddTheAppleIntoLanzi lays out apples under the animal, and CheckGuanka2 compares their
 * count with the target. FlushAnimal creates mSpine, so it must run before any animation call.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 吃苹果的小动物。
/// 第一、二关：Shoot 画出从小动物到一堆苹果的折线，小朋友顺着线找到苹果，在小动物头上的点里点出苹果的个数
/// （点第i个点就亮到第i个，再点最后亮的那个就灭掉它），CheckGuanka1 看亮的点数是否等于苹果个数；
/// 答对后 FlyApples 把苹果顺着线飞回来吃掉，完成后回调 callback_over1。
/// 第三、四关：InitGuanka2 显示写着数字的篮子 mLanzi，把树上的苹果拖进篮子，CheckGuanka2 看篮子里的个数是否等于数字。
/// </summary>
public class AnimalEatAppleAnimal : MonoBehaviour
{
    public RectTransform mRtran;
    public int mdata_id { get; set; }
    public AnimalEatAppleApple mEatApple { get; set; }
    /// <summary>
    /// Six dots over the head, so a first-round answer can range from 0 to 6.
    /// </summary>
    public Image[] mPoints = new Image[6];
    public Image mLanzi { get; set; }
    /// <summary>
    /// Basket apples in the order they were added; the index decides each apple's slot in
    /// FlushTheApplePos.
    /// </summary>
    public List<AnimalEatAppleTheApple> mLanziApples = new List<AnimalEatAppleTheApple>();

    private SkeletonGraphic mSpine;
    private RectTransform mPointParent;
    private RectTransform mLineParent;
    /// <summary>
    /// Points are in the animal's local space, from the animal to the pile; they are kept after
    /// drawing so TMoveAlongLine can walk the same path.
    /// </summary>
    private List<Vector3> mdata_line_poss = new List<Vector3>();
    private int mdata_click_num = 0;
    private int mdata_need_num = 0;
    /// <summary>
    /// While true, OnClkPoint ignores taps, but a direct ClickPoint call still changes the dots.
    /// </summary>
    private bool mdata_lock = false;

    void Init()
    {
        // mRtran doubles as the built flag, so Init builds the children once and FlushAnimal and
        // InitGuanka2 can both call it.
        if (null != mRtran)
            return;
        mRtran = gameObject.GetComponent<RectTransform>();
        mLineParent = UguiMaker.newGameObject("line", transform).GetComponent<RectTransform>();
        mPointParent = UguiMaker.newGameObject("points", transform).GetComponent<RectTransform>();
        mPointParent.anchoredPosition = new Vector2(0, 110);
        for (int i = 0; i < mPoints.Length; i++)
        {
            // Copies the loop variable so each listener captures its own index rather than the
            // shared loop counter.
            int index = i;
            Button btn = UguiMaker.newButton("point" + i, mPointParent, "animaleatapple_sprite", "point0");
            btn.image.rectTransform.sizeDelta = new Vector2(34, 34);
            // Centres the six dots 40 apart: i = 0 sits at -100 and i = 5 at +100.
            btn.image.rectTransform.anchoredPosition = new Vector2((i - 2.5f) * 40, 0);
            btn.transition = Selectable.Transition.None;
            btn.onClick.AddListener(() => OnClkPoint(index));
            mPoints[i] = btn.image;
        }
        mLanzi = UguiMaker.newImage("mLanzi", transform, "animaleatapple_sprite", "2lanzi", true);
        mLanzi.rectTransform.sizeDelta = new Vector2(150, 100);
        mLanzi.rectTransform.anchoredPosition = new Vector2(80, -30);
        BoxCollider box = mLanzi.gameObject.AddComponent<BoxCollider>();
        box.size = new Vector3(150, 100, 1);
        // InitGuanka2 finds this target-number image by the name num, so the two names must match.
        mLanzi.newImage("num", "public", "input0", false);
        mLanzi.gameObject.SetActive(false);
    }

    /// <summary>
    /// 换成编号id的小动物，回到第一关的样子（点都灭掉、去掉线和篮子）
    /// </summary>
    public void FlushAnimal(int id)
    {
        Init();
        mdata_id = id;
        // The old head is destroyed before the new one loads, so switching ids never stacks heads.
        if (null != mSpine)
            Destroy(mSpine.gameObject);
        mSpine = ResManager.GetPrefab("animalhead_prefab", MDefine.GetAnimalHeadResNameByID(id)).GetComponent<SkeletonGraphic>();
        UguiMaker.InitGameObj(mSpine.gameObject, transform, "spine", Vector3.zero, new Vector3(0.4f, 0.4f, 1));
        // Children are line holder, dots and basket in that order, so index 1 draws the head over
        // the line and under the dots and basket.
        mSpine.transform.SetSiblingIndex(1);
        ClearLine();
        ClearLanzi();
        mLanzi.gameObject.SetActive(false);
        mPointParent.gameObject.SetActive(true);
        mdata_click_num = 0;
        FlushPoints();
        // Re-enables dot raycasts in case an earlier round turned them off with
        // SetPointEnable(false).
        SetPointEnable(true);
    }

    public void PlayIdle()
    {
        mSpine.AnimationState.SetAnimation(0, "Idle", true);
    }

    public void PlayCorror()
    {
        mSpine.AnimationState.SetAnimation(0, "Succeed", false);
        // The queued Idle with zero delay loops once the one-shot animation ends.
        mSpine.AnimationState.AddAnimation(0, "Idle", true, 0);
        AnimalEatAppleCtl.instance.mSound.PlayShort("aa_animal_effect_sound", MDefine.GetAnimalEffectSoundNameByID_CH(mdata_id, "yes"), 1);
    }

    public void PlayError()
    {
        mSpine.AnimationState.SetAnimation(0, "Defeated", false);
        mSpine.AnimationState.AddAnimation(0, "Idle", true, 0);
        StartCoroutine(TShake());
    }

    IEnumerator TShake()
    {
        // Runs about 13 steps; the sine swings ±10 degrees twice, and the rotation is then reset
        // so the head always ends upright.
        for (float f = 0; f < 1; f += 0.08f)
        {
            mSpine.transform.localEulerAngles = new Vector3(0, 0, Mathf.Sin(Mathf.PI * 4 * f) * 10);
            yield return new WaitForSeconds(0.01f);
        }
        mSpine.transform.localEulerAngles = Vector3.zero;
    }

    public void LockBtn()
    {
        mdata_lock = true;
    }

    public void UnLockBtn()
    {
        mdata_lock = false;
    }

    public void SetPointEnable(bool _enable)
    {
        for (int i = 0; i < mPoints.Length; i++)
            mPoints[i].raycastTarget = _enable;
    }

    public void SetEatApple(AnimalEatAppleApple apple)
    {
        mEatApple = apple;
    }

    private void OnClkPoint(int index)
    {
        if (mdata_lock)
            return;
        ClickPoint(index);
        AnimalEatAppleCtl.instance.mSound.PlayShort("select0", 1);
    }

    /// <summary>
    /// 点第index个点：亮到第index个；点的正好是最后亮的那个就把它灭掉
    /// </summary>
    public void ClickPoint(int index)
    {
        // Toggle rule: with 3 lit, tapping index 2 leaves 2 lit and tapping index 4 lights 5; with
        // 1 lit, tapping index 0 gives 0.
        mdata_click_num = (mdata_click_num == index + 1) ? index : index + 1;
        FlushPoints();
    }

    void FlushPoints()
    {
        for (int i = 0; i < mPoints.Length; i++)
        {
            mPoints[i].sprite = ResManager.GetSprite("animaleatapple_sprite", i < mdata_click_num ? "point1" : "point0");
            mPoints[i].color = i < mdata_click_num ? new Color32(255, 80, 80, 255) : Color.white;
        }
    }

    public bool CheckGuanka1()
    {
        // False while no pile is set, so the check cannot pass before SetEatApple.
        return null != mEatApple && mdata_click_num == mEatApple.mdata_num;
    }

    void ClearLine()
    {
        // Destroy takes effect at frame end, so the point list is empty at once while the segment
        // objects disappear a little later.
        for (int i = mLineParent.childCount - 1; i >= 0; i--)
            Destroy(mLineParent.GetChild(i).gameObject);
        mdata_line_poss.Clear();
    }

    /// <summary>
    /// 画折线，点是相对小动物的位置，从小动物开始，到苹果结束
    /// </summary>
    public void Shoot(List<Vector3> poss)
    {
        ClearLine();
        // Stores a copy, so later changes to the caller's list do not alter the path that
        // FlyApples walks.
        mdata_line_poss = new List<Vector3>(poss);
        StartCoroutine(TShoot());
    }

    IEnumerator TShoot()
    {
        // Draws one segment per pair of neighbouring points; fewer than two points draws nothing.
        for (int i = 0; i < mdata_line_poss.Count - 1; i++)
        {
            Vector3 p0 = mdata_line_poss[i], p1 = mdata_line_poss[i + 1];
            Image seg = UguiMaker.newImage("seg" + i, mLineParent, "public", "white", false);
            seg.color = new Color32(120, 70, 20, 255);
            // A left-edge pivot plus rotation by the atan2 angle makes the bar grow from p0 toward
            // p1; p0 (0,0) and p1 (100,100) give 45 degrees and a length of about 141.
            seg.rectTransform.pivot = new Vector2(0, 0.5f);
            seg.rectTransform.anchoredPosition3D = p0;
            seg.rectTransform.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(p1.y - p0.y, p1.x - p0.x) * Mathf.Rad2Deg);
            float len = Vector3.Distance(p0, p1);
            // The width grows in about five steps of 0.01 s, then snaps to the full length.
            for (float f = 0; f < 1; f += 0.2f)
            {
                seg.rectTransform.sizeDelta = new Vector2(len * f, 6);
                yield return new WaitForSeconds(0.01f);
            }
            seg.rectTransform.sizeDelta = new Vector2(len, 6);
        }
    }

    /// <summary>
    /// 一个亮点顺着线从小动物跑到苹果
    /// </summary>
    public void ShowLineEffect()
    {
        StartCoroutine(TMoveAlongLine(false, null));
    }

    /// <summary>
    /// 沿着线移动：back为false从小动物到苹果（亮点），为true把苹果从苹果堆飞回小动物
    /// </summary>
    IEnumerator TMoveAlongLine(bool back, Transform mover)
    {
        Image light = null;
        // With no mover, a temporary light is made and destroyed at the end; a mover that is
        // passed in is only moved, never destroyed.
        if (null == mover)
        {
            light = UguiMaker.newImage("light", mLineParent, "public", "white", false);
            light.color = new Color32(255, 255, 120, 255);
            light.rectTransform.sizeDelta = new Vector2(24, 24);
            mover = light.transform;
        }
        // Reverses a copy for the return trip, so the stored line keeps its direction.
        List<Vector3> path = new List<Vector3>(mdata_line_poss);
        if (back)
            path.Reverse();
        for (int i = 0; i < path.Count - 1; i++)
        {
            // Converting the local points to world space lets a mover parented elsewhere, such as
            // the apple pile, follow the line.
            Vector3 p0 = transform.localToWorldMatrix.MultiplyPoint(path[i]);
            Vector3 p1 = transform.localToWorldMatrix.MultiplyPoint(path[i + 1]);
            for (float f = 0; f < 1; f += 0.1f)
            {
                mover.position = Vector3.Lerp(p0, p1, f);
                yield return new WaitForSeconds(0.01f);
            }
        }
        if (null != light)
            Destroy(light.gameObject);
    }

    /// <summary>
    /// 苹果顺着线飞回来被吃掉，完成后回调 callback_over1
    /// </summary>
    public void FlyApples()
    {
        StartCoroutine(TFlyApples());
    }

    IEnumerator TFlyApples()
    {
        yield return new WaitForSeconds(1f);
        if (null != mEatApple)
        {
            // Saves the pile's world position before the trip, so it is put back in place after
            // hiding; Show later resets its scale to one.
            Vector3 pos = mEatApple.mRtran.position;
            yield return StartCoroutine(TMoveAlongLine(true, mEatApple.transform));
            AnimalEatAppleCtl.instance.mSound.PlayShortDefaultAb("吃", 1);
            for (float f = 0; f < 1; f += 0.1f)
            {
                // After ten steps the scale is a tenth of full size when the pile is hidden.
                mEatApple.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, f);
                yield return new WaitForSeconds(0.01f);
            }
            mEatApple.gameObject.SetActive(false);
            mEatApple.mRtran.position = pos;
        }
        // Runs with or without a pile, so callback_over1 is always reached after the line is
        // cleared.
        ClearLine();
        yield return new WaitForSeconds(0.5f);
        AnimalEatAppleCtl.instance.callback_over1();
    }

    void ClearLanzi()
    {
        // Basket apples were reparented under the animal, so they must be destroyed here or they
        // would stay on screen.
        for (int i = 0; i < mLanziApples.Count; i++)
        {
            if (null != mLanziApples[i])
                Destroy(mLanziApples[i].gameObject);
        }
        mLanziApples.Clear();
    }

    /// <summary>
    /// 第三、四关：收起点和线，显示写着need的篮子
    /// </summary>
    public void InitGuanka2(int need)
    {
        Init();
        mdata_need_num = need;
        ClearLine();
        ClearLanzi();
        mPointParent.gameObject.SetActive(false);
        mLanzi.gameObject.SetActive(true);
        // The sprite name is input plus the count, so need 4 loads input4 from the public atlas.
        mLanzi.transform.Find("num").GetComponent<Image>().sprite = ResManager.GetSprite("public", "input" + need);
        PlayIdle();
    }

    /// <summary>
    /// 把苹果放进篮子，篮子满了（6个）放不进
    /// </summary>
    public bool AddTheAppleIntoLanzi(AnimalEatAppleTheApple apple)
    {
        // Six apples fill the two rows of three; a seventh is refused and the caller gets false.
        if (mLanziApples.Count >= 6)
            return false;
        AnimalEatAppleCtl.instance.mSound.PlayShort("select1", 1);
        // Reparenting under the animal makes the basket offsets in FlushTheApplePos local to it.
        apple.mRtran.SetParent(transform);
        apple.SetSmall();
        mLanziApples.Add(apple);
        FlushTheApplePos();
        return true;
    }

    /// <summary>
    /// 篮子里的苹果重新排位置
    /// </summary>
    public void FlushTheApplePos()
    {
        Vector3 lanzi = mLanzi.rectTransform.anchoredPosition3D;
        for (int i = 0; i < mLanziApples.Count; i++)
        {
            // Column i % 3 gives x -40, 0 or 40, and row i / 3 gives y 20 or 55; the fifth apple
            // (i = 4) goes to basket + (0, 55).
            mLanziApples[i].mRtran.anchoredPosition3D = lanzi + new Vector3((i % 3 - 1) * 40, 20 + (i / 3) * 35, 0);
        }
    }

    public bool CheckGuanka2()
    {
        // Needs an exact match, so too many apples fail just as too few do.
        return mLanziApples.Count == mdata_need_num;
    }
}

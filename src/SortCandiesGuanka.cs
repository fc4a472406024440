/*
 * Runs one candy-sorting round: six candies on the middle animal's plate must be dragged onto two
 * stations so that each side shares a shape or a color, then checked with a button. Awake builds
 * the background, three layer holders, the desk and the middle animal; Start deals the candies,
 * walks the side animals in and raises the stations, tags and button. LateUpdate handles dragging
 * only while m_update is set, and the button release runs TClkUp, which grades the split. A
 * correct split walks the animals off and either re-runs Start for the other sorting rule or
 * finishes the level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class SortCandiesGuanka : MonoBehaviour
{
    /// <summary>
    /// Holds the six candies. It is filled only on the first pass of Start and reused on later
    /// passes, so its being non-empty is what tells Start that this is a repeat round.
    /// </summary>
    List<SortCandiesSuger> mAllSuger = new List<SortCandiesSuger>();
    SortCandiesAnimal mAnimalMid;
    SortCandiesAnimal mAnimalLeft;
    SortCandiesAnimal mAnimalRight;
    /// <summary>
    /// The candy being dragged; null when nothing is held. It is set on mouse press and read on
    /// drag and release.
    /// </summary>
    SortCandiesSuger mSelect = null;
    SortCandiesStation mStationLeft;
    SortCandiesStation mStationRight;
    Transform mTranLayout0;
    Transform mTranLayout1;
    Transform mTranLayout2;

    RawImage mBg;
    RawImage mDesk;
    Image mTag0;
    Image mTag1;

    Image mBtn;
    /// <summary>
    /// Input gate for LateUpdate. It is raised at the end of Start, dropped while TClkUp grades and
    /// animates, and raised again on a wrong answer.
    /// </summary>
    bool m_update;

    void Awake()
    {
        mBg = UguiMaker.newRawImage("mBg", transform, "sortcandies_texture", "bg", false);
        // The three holders are created in order under mBg, and uGUI draws later siblings on top,
        // so layout0 sits behind the desk in layout1 and layout2 sits in front of it. Side animals
        // switch between layout2 and layout0 to appear in front of or behind the desk.
        mTranLayout0 = UguiMaker.newGameObject("mTranLayout0", mBg.transform).transform;
        mTranLayout1 = UguiMaker.newGameObject("mTranLayout1", mBg.transform).transform;
        mTranLayout2 = UguiMaker.newGameObject("mTranLayout2", mBg.transform).transform;

        mDesk = UguiMaker.newRawImage("Desk", mTranLayout1, "sortcandies_texture", "bg1", true);
        mDesk.rectTransform.anchoredPosition = new Vector2(0, -184);

        mAnimalMid = UguiMaker.newGameObject("mAnimalMid", mTranLayout0, new Vector3(0, -100, 0), Vector3.one).AddComponent<SortCandiesAnimal>().Init("spine_caprine");
        mAnimalMid.transform.localPosition = new Vector3(0, -116, 0);
    }

    IEnumerator Start()
    {
        // Tags and the button are created only when isFirst stays true, so a repeat round reuses
        // the existing ones.
        bool isFirst = true;

        if (mAllSuger.Count == 0)
        {
            List<string> animals = SortCandiesCtl.Get().GetAnimalIds();
            // Side animals start just off-screen, 250 units past each edge, at the desk's height;
            // the right one is mirrored with an x scale of -1.
            mAnimalLeft = UguiMaker.newGameObject("mAnimalLeft", mTranLayout2, new Vector3(Common.gWidth * -0.5f - 250, mDesk.rectTransform.anchoredPosition.y, 0), Vector3.one).AddComponent<SortCandiesAnimal>().Init(animals[0]);
            mAnimalRight = UguiMaker.newGameObject("mAnimalRight", mTranLayout2, new Vector3(Common.gWidth * 0.5f + 250, mDesk.rectTransform.anchoredPosition.y, 0), new Vector3(-1, 1, 1)).AddComponent<SortCandiesAnimal>().Init(animals[1]);
            mAnimalMid.PlaySpineBase("Idle");
            mAnimalLeft.PlaySpineBase("Go");
            mAnimalRight.PlaySpineBase("Go");

            // The match string is split on '|' into two '-' lists: the first supplies the second
            // number of each card name and the second supplies the first. Each combination becomes
            // a card named "suger<first>-<second>", which TClkUp later reads back as color then
            // shape.
            string[] matches = SortCandiesCtl.Get().GetMatch().Split('|');
            string[] c00 = matches[0].Split('-');
            string[] c01 = matches[1].Split('-');

            List<string> cards = new List<string>();
            for (int i = 0; i < c01.Length; i++)
            {
                for (int j = 0; j < c00.Length; j++)
                {
                    cards.Add("suger" + c01[i] + "-" + c00[j]);
                }
            }
            // Repeats random existing cards until there are exactly six. For example, two entries
            // in each list give four cards, so two random duplicates are added; Common.BreakRank
            // then reorders the list.
            while (cards.Count != 6)
            {
                cards.Add(cards[Random.Range(0, 1000) % cards.Count]);
            }
            cards = Common.BreakRank<string>(cards);
            for (int i = 0; i < cards.Count; i++)
            {
                // Each candy is named after its card, scaled to 0.4 and placed on the middle plate
                // without animation.
                SortCandiesSuger d = UguiMaker.newGameObject(cards[i], transform, Vector3.zero, 0.4f * Vector3.one).AddComponent<SortCandiesSuger>().Init(cards[i]);
                mAnimalMid.PushIn(d, false);
                mAllSuger.Add(d);
            }
        }
        else
        {
            isFirst = false;
            // This branch is the repeat round: it waits for the walk-off to settle, puts the side
            // animals back in front of the desk with their entry facing, and refills the plate
            // with the same candies, each growing from zero to 0.4 scale over one second.
            yield return new WaitForSeconds(2f);

            mAnimalLeft.transform.SetParent(mTranLayout2);
            mAnimalRight.transform.SetParent(mTranLayout2);
            mAnimalLeft.transform.localScale = Vector3.one;
            mAnimalRight.transform.localScale = new Vector3(-1, 1, 1);

            for (int i = 0; i < mAllSuger.Count; i++)
            {
                mAnimalMid.PushIn(mAllSuger[i], false);
                mAllSuger[i].transform.localScale = Vector3.zero;
                mAllSuger[i].transform.DOScale(0.4f * Vector3.one, 1);
            }
        }

        // The walk runs from the current off-screen spots to x = ±422 at the same height. Because
        // i grows by half the frame time, the lerp takes about two seconds.
        Vector3[] poss0 = new Vector3[2];
        poss0[0] = mAnimalLeft.transform.localPosition;
        poss0[1] = mAnimalRight.transform.localPosition;
        Vector3[] poss1 = new Vector3[2];
        poss1[0] = new Vector3(-422, mAnimalLeft.transform.localPosition.y, 0);
        poss1[1] = new Vector3(422, mAnimalRight.transform.localPosition.y, 0);
        yield return new WaitForSeconds(1f);
        for (float i = 0; i < 1; i += Time.deltaTime * 0.5f)
        {
            mAnimalLeft.transform.localPosition = Vector3.Lerp(poss0[0], poss1[0], i);
            mAnimalRight.transform.localPosition = Vector3.Lerp(poss0[1], poss1[1], i);
            yield return new WaitForEndOfFrame();
        }
        mAnimalLeft.PlaySpineBase("Idle");
        mAnimalRight.PlaySpineBase("Idle");

        // Stations are created once. On later rounds they are restored, because the success path
        // disables their images.
        if (null == mStationLeft)
        {
            mStationLeft = UguiMaker.newGameObject("mStationLeft", mTranLayout2, Vector3.zero, Vector3.one).AddComponent<SortCandiesStation>().Init();
            mStationRight = UguiMaker.newGameObject("mStationRight", mTranLayout2, Vector3.zero, Vector3.one).AddComponent<SortCandiesStation>().Init();
        }
        else
        {
            mStationLeft.mImg.color = Color.white;
            mStationRight.mImg.color = Color.white;
            mStationLeft.mImg.enabled = true;
            mStationRight.mImg.enabled = true;
        }
        Vector3 posLeft = Vector3.zero;
        Vector3 posRight = Vector3.zero;

        // Each station sits 230 units toward the center and 90 units up from its animal for the
        // three listed animal ids. Any other id leaves the position at zero.
        switch (mAnimalLeft.m_animal_id)
        {
            case "spine_cat_ce":
                posLeft = mAnimalLeft.transform.localPosition + new Vector3(230, 90, 0);
                break;
            case "spine_dog_ce":
                posLeft = mAnimalLeft.transform.localPosition + new Vector3(230, 90, 0);
                break;
            case "spine_rabbit_ce":
                posLeft = mAnimalLeft.transform.localPosition + new Vector3(230, 90, 0);
                break;
        }
        switch (mAnimalRight.m_animal_id)
        {
            case "spine_cat_ce":
                posRight = mAnimalRight.transform.localPosition + new Vector3(-230, 90, 0);
                break;
            case "spine_dog_ce":
                posRight = mAnimalRight.transform.localPosition + new Vector3(-230, 90, 0);
                break;
            case "spine_rabbit_ce":
                posRight = mAnimalRight.transform.localPosition + new Vector3(-230, 90, 0);
                break;
        }

        // Each station starts 20 units outward and 10 units up from its target and slides into
        // place over half a second.
        mStationLeft.transform.localPosition = posLeft + new Vector3(-20, 10, 0);
        mStationLeft.transform.DOLocalMove(posLeft, 0.5f);
        mStationRight.transform.localPosition = posRight + new Vector3(20, 10, 0);
        mStationRight.transform.DOLocalMove(posRight, 0.5f);

        SortCandiesCtl.Get().mSound.PlayTipDefaultAb("山羊老师要分糖果给小朋友了，这个盘子里的糖要分成两份。你来帮山羊老师分一分吧。", 1, true);
        yield return new WaitForSeconds(1f);
        // Doubling the background's scale zooms in on the desk scene. The success path scales it
        // back to one before the animals leave.
        mBg.transform.DOScale(2 * Vector3.one, 1);
        SortCandiesCtl.Get().mSound.PlayShort("素材出现通用音效");

        if (isFirst)
        {
            mTag0 = UguiMaker.newImage("mTag0", transform, "sortcandies_sprite", "tag_black0", false, LoadResourcesEnum.Ab);
            mTag1 = UguiMaker.newImage("mTag1", transform, "sortcandies_sprite", "tag_black1", false, LoadResourcesEnum.Ab);
            // Tags start 40 units above the top edge and slide down to 130 units below it. mTag1
            // sits 112 units left of mTag0. The sprites marked black stand for categories not yet
            // found; mTag0 tracks shape and mTag1 tracks color.
            mTag0.transform.localPosition = new Vector3(Common.gWidth * 0.5f - 60, Common.gHeight * 0.5f + 40, 0);
            mTag1.transform.localPosition = new Vector3(mTag0.transform.localPosition.x - 112, Common.gHeight * 0.5f + 40, 0);
            mTag0.transform.DOLocalMoveY(Common.gHeight * 0.5f - 90 - 40, 0.5f);
            mTag1.transform.DOLocalMoveY(Common.gHeight * 0.5f - 90 - 40, 0.5f);

            mBtn = UguiMaker.newImage("mBtn", transform, "public", "btn_up", true, LoadResourcesEnum.Ab);
            // With a bottom pivot, anchoredPosition.y is the button's bottom edge. It starts 200
            // units below the screen bottom, hidden, until ShowBtn raises it.
            mBtn.rectTransform.pivot = new Vector2(0.5f, 0);
            mBtn.rectTransform.anchoredPosition = new Vector2(0, Common.gHeight * -0.5f - 200);
            EventTriggerListener ltn = EventTriggerListener.Get(mBtn.gameObject);
            ltn.onDown = ClkDown;
            ltn.onUp = ClkUp;
        }

        yield return new WaitForSeconds(1f);
        m_update = true;
    }

    void LateUpdate()
    {
        if (!m_update)
            return;

        // On press, the first ray hit that carries a candy becomes the selection. Picking any
        // candy hides the check button, because the plate is no longer known to be empty.
        if (Input.GetMouseButtonDown(0))
        {
            mSelect = null;
            foreach (RaycastHit rayHit in Common.getMouseRayHits())
            {
                mSelect = rayHit.collider.gameObject.GetComponent<SortCandiesSuger>();
                if (mSelect != null)
                    break;
            }
            if (null != mSelect)
            {
                HideBtn();
                // Reparenting to mBg lets the drag step write mouse coordinates in mBg's local
                // space directly into localPosition.
                mSelect.transform.SetParent(mBg.transform);
                SortCandiesCtl.Get().mSound.PlayShort("select0");
            }
        }
        else if (Input.GetMouseButton(0) && null != mSelect)
        {
            mSelect.transform.localPosition = Common.getMouseLocalPos(mBg.transform);
        }
        else if (Input.GetMouseButtonUp(0) && null != mSelect)
        {
            // On release, the first hit station takes the candy. If the middle plate is then
            // empty, the button is shown so the split can be checked. Without a station hit, the
            // candy returns to the middle plate with animation.
            SortCandiesStation station = null;
            foreach (RaycastHit rayHit in Common.getMouseRayHits())
            {
                station = rayHit.collider.gameObject.GetComponent<SortCandiesStation>();
                if (station != null)
                    break;
            }
            if (null != station)
            {
                SortCandiesCtl.Get().mSound.PlayShort("进去");
                station.PushIn(mSelect);
                if (0 == mAnimalMid.PanziSugerCount())
                {
                    ShowBtn();
                }
            }
            else
            {
                mAnimalMid.PushIn(mSelect, true);
                SortCandiesCtl.Get().mSound.PlayShort("move_reset");
            }
        }
    }

    public void ShowBtn()
    {
        // Raycasts are turned back on here because TClkUp switches them off while grading.
        mBtn.raycastTarget = true;
        StartCoroutine(TBtnShow(true));
    }
    public void HideBtn()
    {
        StartCoroutine(TBtnShow(false));
    }
    public void ClkDown(GameObject obj)
    {
        // The pressed sprite is swapped in and native size is reapplied, since the two sprites may
        // differ in size.
        mBtn.sprite = ResManager.GetSprite("public", "btn_down", LoadResourcesEnum.Ab);
        mBtn.SetNativeSize();
        SortCandiesCtl.Get().mSound.PlayShort("button_down");
    }
    public void ClkUp(GameObject obg)
    {
        mBtn.sprite = ResManager.GetSprite("public", "btn_up", LoadResourcesEnum.Ab);
        mBtn.SetNativeSize();
        SortCandiesCtl.Get().mSound.PlayShort("button_up");
        // Grading starts on release, not on press.
        StartCoroutine(TClkUp());
    }

    /// <summary>
    /// The button moves at 500 units per second up until its bottom passes 10 units above the
    /// screen bottom, or at 800 units per second down until it is 170 units below. It stops on the
    /// first frame past the limit, so it may overshoot slightly.
    /// </summary>
    IEnumerator TBtnShow(bool show)
    {
        Vector2 pos0 = new Vector2(0, Common.gHeight * -0.5f - 170);
        Vector2 pos1 = new Vector2(0, Common.gHeight * -0.5f + 10);
        if (show)
        {
            while (mBtn.rectTransform.anchoredPosition.y < pos1.y)
            {
                mBtn.rectTransform.anchoredPosition += new Vector2(0, Time.deltaTime * 500);
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            while (mBtn.rectTransform.anchoredPosition.y > pos0.y)
            {
                mBtn.rectTransform.anchoredPosition -= new Vector2(0, Time.deltaTime * 800);
                yield return new WaitForEndOfFrame();
            }
        }
    }

    IEnumerator TClkUp()
    {
        // Input and the button are disabled for the whole grading sequence so the candies cannot
        // change while it runs.
        m_update = false;
        mBtn.raycastTarget = false;

        List<SortCandiesSuger> left = mStationLeft.GetSuger();
        List<SortCandiesSuger> right = mStationRight.GetSuger();
        // For each side, -1 means no candy was seen, -2 means the candies differ, and any other
        // value is the index that all candies on that side share.
        int same_type_l = -1;
        int same_color_l = -1;
        for (int i = 0; i < left.Count; i++)
        {
            // Substring(5) drops the "suger" prefix and expects the rest in the form
            // "<color>-<shape>" built in Start. For example, "suger2-0" gives color 2 and shape 0.
            string[] ss = left[i].m_type.Substring(5).Split('-');
            int color_idx = int.Parse(ss[0]);
            int type_idx = int.Parse(ss[1]);

            if (same_color_l == -1)
                same_color_l = color_idx;
            else if (same_color_l != color_idx)
                same_color_l = -2;

            if (same_type_l == -1)
                same_type_l = type_idx;
            else if (same_type_l != type_idx)
                same_type_l = -2;
        }
        int same_type_r = -1;
        int same_color_r = -1;
        for (int i = 0; i < right.Count; i++)
        {
            string[] ss = right[i].m_type.Substring(5).Split('-');
            int color_idx = int.Parse(ss[0]);
            int type_idx = int.Parse(ss[1]);

            if (same_color_r == -1)
                same_color_r = color_idx;
            else if (same_color_r != color_idx)
                same_color_r = -2;

            if (same_type_r == -1)
                same_type_r = type_idx;
            else if (same_type_r != type_idx)
                same_type_r = -2;
        }

        bool correct_type = true;
        bool correct_color = true;

        // A rule counts as met only when both sides are non-empty and uniform in it. An empty
        // station leaves -1 and fails both rules.
        if (same_type_l == -1 || same_type_l == -2 || same_type_r == -1 || same_type_r == -2)
        {
            correct_type = false;
        }
        if (same_color_l == -1 || same_color_l == -2 || same_color_r == -1 || same_color_r == -2)
        {
            correct_color = false;
        }

        bool succeed = true;
        // When neither rule is met, the round is lost with a hint to compare colors and shapes.
        if (!correct_color && !correct_type)
        {
            succeed = false;
            SortCandiesCtl.Get().mSound.PlayTipDefaultAb("不是这样分的，你可以看看他们颜色和形状的区别", 1, false);
        }
        else
        {
            // Name clips and their play lengths in seconds are indexed by the shared color or
            // shape index, so indices 0 to 2 are the only ones the tables cover.
            string[] colorTip = new string[] { "白色", "橙色", "粉色", };
            float[] timeColor = new float[] { 1.9f, 1.95f, 1.85f, };

            string[] typeTip = new string[] { "圆形", "正方形", "三角形", };
            float[] timeType = new float[] { 1.3f, 1.35f, 1.3f,};


            // Shape is checked before color, so a split that is uniform in both is scored as
            // shape. A category whose tag is already lit scores as a wrong answer with the hint
            // that another way remains.
            if (correct_type)
            {
                if (mTag0.sprite.name.Contains("black"))
                {
                    mTag0.sprite = ResManager.GetSprite("sortcandies_sprite", "tag0", LoadResourcesEnum.Ab);
                    mTag0.SetNativeSize();
                    SortCandiesCtl.Get().mSound.PlayShort("按钮点击正确");
                    SortCandiesCtl.Get().mSound.PlayTipDefaultAb("对了，按形状分类，可以分成", 1, false);
                    // The waits match the narration lengths. Each station's candies jump as its
                    // category name is spoken, with a short pause for the connecting word between
                    // the two names.
                    yield return new WaitForSeconds(5);
                    mStationLeft.JumpSuger(0);
                    SortCandiesCtl.Get().mSound.PlayTipDefaultAb(typeTip[same_type_l], 1, false);
                    yield return new WaitForSeconds(timeType[same_type_l]);
                    SortCandiesCtl.Get().mSound.PlayTipDefaultAb("和", 1, false);
                    yield return new WaitForSeconds(0.5f);
                    mStationRight.JumpSuger(0);
                    SortCandiesCtl.Get().mSound.PlayTipDefaultAb(typeTip[same_type_r], 1, false);
                    yield return new WaitForSeconds(timeType[same_type_r]);
                }
                else
                {
                    SortCandiesCtl.Get().mSound.PlayShort("按钮点击错误");
                    SortCandiesCtl.Get().mSound.PlayTipDefaultAb("还有一种分法哦", 1, false);
                    succeed = false;
                }
            }
            else
            {
                if (mTag1.sprite.name.Contains("black"))
                {
                    mTag1.sprite = ResManager.GetSprite("sortcandies_sprite", "tag1", LoadResourcesEnum.Ab);
                    mTag1.SetNativeSize();
                    SortCandiesCtl.Get().mSound.PlayShort("按钮点击正确");
                    SortCandiesCtl.Get().mSound.PlayTipDefaultAb("哇哦，是这样分的呢。按颜色进行分类，可以分成", 1, false);
                    yield return new WaitForSeconds(6.1f);
                    mStationLeft.JumpSuger(0);
                    SortCandiesCtl.Get().mSound.PlayTipDefaultAb(colorTip[same_color_l], 1, false);
                    yield return new WaitForSeconds(timeColor[same_color_l]);
                    SortCandiesCtl.Get().mSound.PlayTipDefaultAb("和", 1, false);
                    yield return new WaitForSeconds(0.5f);
                    mStationRight.JumpSuger(0);
                    SortCandiesCtl.Get().mSound.PlayTipDefaultAb(colorTip[same_color_r], 1, false);
                    yield return new WaitForSeconds(timeColor[same_color_r]);
                }
                else
                {
                    SortCandiesCtl.Get().mSound.PlayShort("按钮点击错误");
                    SortCandiesCtl.Get().mSound.PlayTipDefaultAb("还有一种分法哦", 1, false);
                    succeed = false;
                }
            }

        }
        // A failure restores input and the button and records an error. The candies stay on the
        // stations, so the player can rearrange them and check again.
        if (!succeed)
        {
            mBtn.raycastTarget = true;
            m_update = true;
            GlobalParam.AddQuesError();
        }
        else
        {
            mAnimalLeft.PlaySound(true);
            mAnimalRight.PlaySound(true);
            mAnimalMid.PlaySound(true);
            GlobalParam.AddQuesCorrect();
            // The middle animal plays its success animation and then returns to idle.
            mAnimalMid.PlaySpineBase("Succeed", "Idle");
            yield return new WaitForSeconds(2);
            HideBtn();
            SortCandiesCtl.Get().mSound.PlayShort("素材出现通用音效");
            mBg.transform.DOScale(Vector3.one, 1);
            yield return new WaitForSeconds(1f);
            mAnimalLeft.PlaySpineBase("Go");
            mAnimalRight.PlaySpineBase("Go");
            // Flipping both animals' scales reverses their facing for the walk off, and moving
            // them into layout0 puts them behind the desk.
            mAnimalLeft.transform.localScale = new Vector3(-1, 1, 1);
            mAnimalRight.transform.localScale = new Vector3(1, 1, 1);
            mAnimalLeft.transform.SetParent(mTranLayout0);
            mAnimalRight.transform.SetParent(mTranLayout0);
            mStationLeft.mImg.enabled = false;
            mStationRight.mImg.enabled = false;

            List<GameObject> kelongs = new List<GameObject>();
            for (int i = 0; i < left.Count; i++)
            {
                // A candy's new plate position is derived from its station slot. For example, a
                // slot at (100, 40) gives (0.6*100+60, 0.15*40+25) = (120, 31) on the animal's
                // plate.
                Vector3 pos = new Vector3(left[i].transform.parent.localPosition.x * 0.6f + 60, left[i].transform.parent.localPosition.y * 0.15f + 25, 0);
                left[i].transform.SetParent(mAnimalLeft.mTranPanzi);
                left[i].transform.localScale = left[0].transform.localScale * 0.7f;
                left[i].transform.localPosition = pos;
                left[i].transform.eulerAngles = Vector3.zero;
                kelongs.Add(left[i].gameObject);
            }
            for (int i = 0; i < right.Count; i++)
            {
                Vector3 pos = new Vector3(right[i].transform.parent.localPosition.x * 0.6f + 60, right[i].transform.parent.localPosition.y * 0.15f + 25, 0);
                right[i].transform.SetParent(mAnimalRight.mTranPanzi);
                right[i].transform.localScale = left[0].transform.localScale * 0.7f;
                right[i].transform.localPosition = pos;
                right[i].transform.eulerAngles = Vector3.zero;
                kelongs.Add(right[i].gameObject);
            }
            // Each frame clears any rotation the candies inherit from the moving animal so they
            // stay level. The animals walk outward at 200 units per second until both are more
            // than 300 units past their screen edge.
            while (true)
            {
                for (int i = 0; i < kelongs.Count; i++)
                {
                    kelongs[i].transform.eulerAngles = Vector3.zero;
                }
                mAnimalLeft.transform.localPosition -= new Vector3(Time.deltaTime * 200, 0, 0);
                mAnimalRight.transform.localPosition += new Vector3(Time.deltaTime * 200, 0, 0);
                if (mAnimalLeft.transform.localPosition.x < Common.gWidth * -0.5f - 300)
                {
                    if (mAnimalRight.transform.localPosition.x > Common.gWidth * 0.5f + 300)
                    {
                        break;
                    }
                }
                yield return new WaitForEndOfFrame();
            }
            // While either tag is still black, Start runs again as a repeat round with the same
            // candies, asking for the other rule.
            if (mTag0.sprite.name.Contains("black") || mTag1.sprite.name.Contains("black"))
            {
                StartCoroutine(Start());
            }
            else
            {
                // With both rules found, a star is awarded and the tags slide off the top. The
                // game-over panel is shown when guanka is 2, with Reset as its callback; otherwise
                // the curtain closes and guanka 2 starts after 2.5 seconds.
                TopTitleCtl.instance.AddStar();
                yield return new WaitForSeconds(0.5f);
                SortCandiesCtl.Get().mSound.PlayShort("素材出去通用");
                mTag0.transform.DOLocalMoveY(Common.gHeight * 0.5f + 100, 0.5f);
                mTag1.transform.DOLocalMoveY(Common.gHeight * 0.5f + 100, 0.5f);
                if (2 == SortCandiesCtl.Get().guanka)
                {
                    GameOverCtl.GetInstance().Show(2, SortCandiesCtl.Get().Reset);
                }
                else
                {
                    SortCandiesCtl.Get().CloseChuanglian();
                    yield return new WaitForSeconds(2.5f);
                    SortCandiesCtl.Get().StartGuanka(2);
                }
            }
        }
    }
}

/*
 * Plays a scripted tutorial for the candy-sorting game: a pointer hand moves six candies from the
 * middle animal onto two side stations, first by colour and then by shape, and presses a confirm
 * button after each pass. Awake builds the background, the three layout containers, the desk, the
 * middle animal and the title. Start runs as a coroutine and drives the whole script in order,
 * using fixed waits and per-frame loops to pace movement against spoken tips. World2Local and
 * Dis2Time turn world positions into this object's local space and into travel times for the hand.
 * Clicking the next button stops the script and resets the game two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;

public class SortCandiesGuide : MonoBehaviour {
    SortCandiesAnimal mAnimalMid;
    SortCandiesAnimal mAnimalLeft;
    SortCandiesAnimal mAnimalRight;
    SortCandiesStation mStationLeft;
    SortCandiesStation mStationRight;
    /// <summary>
    /// Holds the six candies in creation order. The index also picks the slot in mAnimalMid.mSpace
    /// that a candy returns to between the two passes.
    /// </summary>
    List<SortCandiesSuger> mAllSuger = new List<SortCandiesSuger>();
    /// <summary>
    /// The three layout containers are children of mBg, so scaling the background also scales
    /// everything placed in them: the desk, the animals and the stations.
    /// </summary>
    Transform mTranLayout0;
    Transform mTranLayout1;
    Transform mTranLayout2;
    RawImage mBg;
    RawImage mDesk;
    Image mTag0;
    Image mTag1;
    Image mBtn;
    /// <summary>
    /// Created only near the end of Start. ClickNext reads it, so the click path exists only after
    /// that point.
    /// </summary>
    Button mNext;

    /// <summary>
    /// Tip phrases and their wait times in seconds are paired by index. Only indices 0 and 2 are
    /// read, once for the left station and once for the right.
    /// </summary>
    string[] colorTip = new string[] { "白色", "橙色", "粉色" };
    float[] timeColor = new float[] { 1.9f, 1.95f, 1.85f };
    string[] typeTip = new string[] { "圆形", "正方形", "三角形" };
    float[] timeType = new float[] { 1.3f, 1.35f, 1.3f };

    void Awake() {
        mBg = UguiMaker.newRawImage("mBg", transform, "sortcandies_texture", "bg", false);
        mTranLayout0 = UguiMaker.newGameObject("mTranLayout0", mBg.transform).transform;
        mTranLayout1 = UguiMaker.newGameObject("mTranLayout1", mBg.transform).transform;
        mTranLayout2 = UguiMaker.newGameObject("mTranLayout2", mBg.transform).transform;

        mDesk = UguiMaker.newRawImage("Desk", mTranLayout1, "sortcandies_texture", "bg1", true);
        mDesk.rectTransform.anchoredPosition = new Vector2(0, -184);

        // Created at y -100 and then moved straight to y -116 on the next line.
        mAnimalMid = UguiMaker.newGameObject("mAnimalMid", mTranLayout0, new Vector3(0, -100, 0), Vector3.one).AddComponent<SortCandiesAnimal>().Init("spine_caprine");
        mAnimalMid.transform.localPosition = new Vector3(0, -116, 0);

        Image mTitle = UguiMaker.newImage("guide_title", transform, "public", "guide_title", false, LoadResourcesEnum.Ab);
        // Target spot for the title: its left edge sits 10 units from the screen's left edge and
        // its centre is 60 units plus half its height below the top. It starts just above the top
        // edge and slides down to this spot over 0.5 s.
        Vector3 fromTitle = new Vector3(Common.gWidth * -0.5f + mTitle.rectTransform.sizeDelta.x*0.5f + 10, Common.gHeight * 0.5f - mTitle.rectTransform.sizeDelta.y * 0.5f - 60, 0);
        mTitle.transform.localPosition = new Vector3(fromTitle.x, Common.gHeight * 0.5f + mTitle.rectTransform.sizeDelta.y * 0.5f+10);
        mTitle.transform.DOLocalMove(fromTitle, 0.5f);
    }

    IEnumerator Start() {
        List<string> allAnimalId = new List<string>();
        allAnimalId.Add("spine_cat_ce");
        allAnimalId.Add("spine_dog_ce");
        allAnimalId.Add("spine_rabbit_ce");
        // The side animals start 250 units past each screen edge at the desk's height (-184). The
        // right one uses an x scale of -1 so it faces the other way.
        mAnimalLeft = UguiMaker.newGameObject("mAnimalLeft", mTranLayout2, new Vector3(Common.gWidth*-0.5f - 250, mDesk.rectTransform.anchoredPosition.y, 0), Vector3.one).
            AddComponent<SortCandiesAnimal>().Init(allAnimalId[0]);
        mAnimalRight = UguiMaker.newGameObject("mAnimalRight", mTranLayout2, new Vector3(Common.gWidth * 0.5f + 250, mDesk.rectTransform.anchoredPosition.y, 0), new Vector3(-1, 1, 1)).
            AddComponent<SortCandiesAnimal>().Init(allAnimalId[1]);

        mAnimalMid.PlaySpineBase("Idle");
        mAnimalLeft.PlaySpineBase("Go");
        mAnimalRight.PlaySpineBase("Go");

        string[] allTypeSuger = "0-2|0-2".Split('|');
        string[] allTypeSugerLeft = allTypeSuger[0].Split('-');
        string[] allTypeSugerRight = allTypeSuger[1].Split('-');

        // Type strings are later matched by substring. "0-" matches indices 3,4,5 and "2-" matches
        // 0,1,2 in the colour pass. "-0" matches 0,3,5 and "-2" matches 1,2,4 in the shape pass.
        // Each candy therefore lands on exactly one station in each pass.
        List<string> allType = new List<string>() { "suger2-0", "suger2-2", "suger2-2", "suger0-0", "suger0-2", "suger0-0" };
        for (int i = 0;i< allType.Count;i++) {
            // Candies are created at 0.4 scale under this transform. PushIn with false then hands
            // each one to the middle animal.
            SortCandiesSuger item = UguiMaker.newGameObject(allType[i], transform, Vector3.zero, 0.4f * Vector3.one).AddComponent<SortCandiesSuger>().Init(allType[i]);
            mAnimalMid.PushIn(item, false);
            mAllSuger.Add(item);
        }

        Vector3[] fromVec = new Vector3[] { mAnimalLeft.transform.localPosition, mAnimalRight.transform.localPosition };
        Vector3[] toVec = new Vector3[] { new Vector3(-422, mAnimalLeft.transform.localPosition.y, 0), new Vector3(422, mAnimalRight.transform.localPosition.y, 0) };

        yield return new WaitForSeconds(1);

        float time = 0;
        // time grows by half of deltaTime each frame, so the walk in from off-screen to x ±422
        // takes about two seconds.
        while (time < 1) {
            mAnimalLeft.transform.localPosition = Vector3.Lerp(fromVec[0], toVec[0], time);
            mAnimalRight.transform.localPosition = Vector3.Lerp(fromVec[1], toVec[1], time);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime * 0.5f;
        }

        mAnimalLeft.PlaySpineBase("Idle");
        mAnimalRight.PlaySpineBase("Idle");

        mStationLeft = UguiMaker.newGameObject("mStationLeft", mTranLayout2, Vector3.zero, Vector3.one).AddComponent<SortCandiesStation>().Init();
        mStationRight = UguiMaker.newGameObject("mStationRight", mTranLayout2, Vector3.zero, Vector3.one).AddComponent<SortCandiesStation>().Init();

        Vector3 posL = Vector3.zero;
        Vector3 posR = Vector3.zero;
        // Each branch places the station 230 units inward and 90 units above its animal. With the
        // left animal at x -422, the left station lands at x -192.
        switch (mAnimalLeft.m_animal_id) {
            case "spine_cat_ce":
                posL = mAnimalLeft.transform.localPosition + new Vector3(230, 90, 0);
                break;
            case "spine_dog_ce":
                posL = mAnimalLeft.transform.localPosition + new Vector3(230, 90, 0);
                break;
            case "spine_rabbit_ce":
                posL = mAnimalLeft.transform.localPosition + new Vector3(230, 90, 0);
                break;
        }
        switch (mAnimalRight.m_animal_id) {
            case "spine_cat_ce":
                posR = mAnimalRight.transform.localPosition + new Vector3(-230, 90, 0);
                break;
            case "spine_dog_ce":
                posR = mAnimalRight.transform.localPosition + new Vector3(-230, 90, 0);
                break;
            case "spine_rabbit_ce":
                posR = mAnimalRight.transform.localPosition + new Vector3(-230, 90, 0);
                break;
        }

        // Each station starts 20 units further out and 10 units higher, then tweens into place
        // over 0.5 s.
        mStationLeft.transform.localPosition = posL + new Vector3(-20, 10, 0);
        mStationLeft.transform.DOLocalMove(posL, 0.5f);
        mStationRight.transform.localPosition = posR + new Vector3(20, 10, 0);
        mStationRight.transform.DOLocalMove(posR, 0.5f);

        SortCandiesCtl.Get().mSound.PlayTipDefaultAb("山羊老师要分糖果给小朋友了，这个盘子里的糖要分成两份。你来帮山羊老师分一分吧。", 1, true);
        yield return new WaitForSeconds(1);

        SortCandiesCtl.Get().mSound.PlayShort("素材出现通用音效");
        // Doubling the background zooms the desk, animals and stations. The tags, button and hand
        // are children of this transform, so they keep their size.
        mBg.transform.DOScale(2 * Vector3.one, 1);
        mTag0 = UguiMaker.newImage("mTag0", transform, "sortcandies_sprite", "tag_black0", false, LoadResourcesEnum.Ab);
        mTag1 = UguiMaker.newImage("mTag1", transform, "sortcandies_sprite", "tag_black1", false, LoadResourcesEnum.Ab);
        // The tags start 40 units above the top edge and drop to 130 units below it. mTag1 sits
        // 112 units left of mTag0.
        mTag0.transform.localPosition = new Vector3(Common.gWidth * 0.5f - 60, Common.gHeight * 0.5f + 40, 0);
        mTag1.transform.localPosition = new Vector3(mTag0.transform.localPosition.x - 112, Common.gHeight * 0.5f + 40, 0);
        mTag0.transform.DOLocalMoveY(Common.gHeight * 0.5f - 90 - 40, 0.5f);
        mTag1.transform.DOLocalMoveY(Common.gHeight * 0.5f - 90 - 40, 0.5f);
        mBtn = UguiMaker.newImage("mBtn", transform, "public", "btn_up", true, LoadResourcesEnum.Ab);
        // With the pivot at the bottom, anchoredPosition.y is the button's lower edge. That edge
        // starts 200 units below the screen bottom, so the button is hidden.
        mBtn.rectTransform.pivot = new Vector2(0.5f, 0);
        mBtn.rectTransform.anchoredPosition = new Vector2(0, Common.gHeight * -0.5f - 200);
        // The waits here are fixed times and are not tied to when the audio actually ends.
        yield return new WaitForSeconds(8.5f);

        HandCtl mHand = HandCtl.Create(transform);
        mHand.transform.localPosition = new Vector3(0,Common.gHeight*-0.5f - 100, 0);
        mHand.Up();

        Vector3 toWorld = Vector3.zero;
        Vector2 fromBtn = new Vector2(0, Common.gHeight * -0.5f - 170);
        Vector2 toBtn = new Vector2(0, Common.gHeight * -0.5f + 10);
        float time0 = 0;
        // Colour pass, left station. For each matching candy the hand moves to 30 units above it,
        // presses and picks it up. It then carries the candy to the station, releases it and
        // pushes it in.
        for (int i = 0; i < mAllSuger.Count; i++) {
            if (!mAllSuger[i].m_type.Contains("0-")) continue;
            toWorld = World2Local(mAllSuger[i].transform.position) + new Vector3(0, 30, 0);
            time0 = Dis2Time(mHand.transform.position, mAllSuger[i].transform.position);
            // time0 comes from Dis2Time, so the wait equals the tween length. The next step starts
            // only after the hand arrives.
            mHand.transform.DOLocalMove(toWorld, time0);
            yield return new WaitForSeconds(time0);
            mHand.Down();
            SortCandiesCtl.Get().mSound.PlayShort("select0");
            yield return new WaitForSeconds(0.2f);
            // The candy becomes a child of the hand at offset (0,-20) and follows its tween.
            // SetAsFirstSibling makes UGUI draw it before the hand's other children, so it sits
            // beneath them.
            mAllSuger[i].transform.SetParent(mHand.transform);
            mAllSuger[i].transform.localPosition = new Vector3(0, -20, 0);
            mAllSuger[i].transform.SetAsFirstSibling();
            toWorld = World2Local(mStationLeft.transform.position);
            time0 = Dis2Time(mHand.transform.position, mStationLeft.transform.position);
            mHand.transform.DOLocalMove(toWorld, time0);
            // The extra 0.2 s lets the move tween finish before the hand opens and PushIn takes
            // the candy.
            yield return new WaitForSeconds(time0 + 0.2f);
            mHand.Up();
            SortCandiesCtl.Get().mSound.PlayShort("进去");
            mStationLeft.PushIn(mAllSuger[i]);
            yield return new WaitForSeconds(0.2f);
        }

        // Colour pass, right station. This is the same sequence as the left loop, for the types
        // matching "2-".
        for (int i = 0; i < mAllSuger.Count; i++) {
            if (!mAllSuger[i].m_type.Contains("2-")) continue;
            toWorld = World2Local(mAllSuger[i].transform.position) + new Vector3(0, 30, 0);
            time0 = Dis2Time(mHand.transform.position, mAllSuger[i].transform.position);
            mHand.transform.DOLocalMove(toWorld, time0);
            yield return new WaitForSeconds(time0);
            mHand.Down();
            SortCandiesCtl.Get().mSound.PlayShort("select0");
            yield return new WaitForSeconds(0.2f);
            mAllSuger[i].transform.SetParent(mHand.transform);
            mAllSuger[i].transform.localPosition = new Vector3(0, -20, 0);
            mAllSuger[i].transform.SetAsFirstSibling();
            toWorld = World2Local(mStationRight.transform.position);
            time0 = Dis2Time(mHand.transform.position, mStationRight.transform.position);
            mHand.transform.DOLocalMove(toWorld, time0);
            yield return new WaitForSeconds(time0+0.2f);
            mHand.Up();
            SortCandiesCtl.Get().mSound.PlayShort("进去");
            mStationRight.PushIn(mAllSuger[i]);
            yield return new WaitForSeconds(0.2f);
        }

        // The button rises at 500 units per second until its bottom edge passes 10 units above the
        // screen bottom. From -200 below the bottom that is 210 units, or about 0.42 s.
        while (mBtn.rectTransform.anchoredPosition.y < toBtn.y) {
            mBtn.rectTransform.anchoredPosition += new Vector2(0, Time.deltaTime * 500);
            yield return new WaitForEndOfFrame();
        }
        // The hand targets 80 units above the button's pivot. Because the pivot is at the bottom,
        // this points the hand into the button body.
        toWorld = World2Local(mBtn.transform.position) + new Vector3(0, 80, 0);
        time0 = Dis2Time(mHand.transform.position, mBtn.transform.position);
        mHand.transform.DOLocalMove(toWorld, time0);
        yield return new WaitForSeconds(time0);
        mHand.Down();
        // Press and release are shown by swapping between the down and up sprites. SetNativeSize
        // resizes the image to each sprite's own dimensions.
        mBtn.sprite = ResManager.GetSprite("public", "btn_down", LoadResourcesEnum.Ab);
        mBtn.SetNativeSize();
        SortCandiesCtl.Get().mSound.PlayShort("button_down");
        yield return new WaitForSeconds(0.2f);
        mHand.Up();
        mBtn.sprite = ResManager.GetSprite("public", "btn_up", LoadResourcesEnum.Ab);
        mBtn.SetNativeSize();
        SortCandiesCtl.Get().mSound.PlayShort("button_up");

        yield return new WaitForSeconds(0.5f);

        mHand.transform.DOLocalMoveY(Common.gHeight * -0.5f - 100, 0.5f);
        // Replaces mTag1's starting tag_black1 sprite with tag1.
        mTag1.sprite = ResManager.GetSprite("sortcandies_sprite", "tag1", LoadResourcesEnum.Ab);
        mTag1.SetNativeSize();
        SortCandiesCtl.Get().mSound.PlayShort("按钮点击正确");
        SortCandiesCtl.Get().mSound.PlayTipDefaultAb("哇哦，是这样分的呢。按颜色进行分类，可以分成", 1, false);
        yield return new WaitForSeconds(6.1f);
        // JumpSuger is called on the left station as the first category word is spoken, and on the
        // right station for the second. Each wait is that word's entry in the matching time array.
        mStationLeft.JumpSuger(0);
        SortCandiesCtl.Get().mSound.PlayTipDefaultAb(colorTip[0], 1, false);
        yield return new WaitForSeconds(timeColor[0]);
        SortCandiesCtl.Get().mSound.PlayTipDefaultAb("和", 1, false);
        yield return new WaitForSeconds(0.5f);
        mStationRight.JumpSuger(0);
        SortCandiesCtl.Get().mSound.PlayTipDefaultAb( colorTip[2], 1, false);
        yield return new WaitForSeconds(timeColor[2]);

        // The button drops at 800 units per second until its bottom edge is below 170 units under
        // the screen bottom.
        while (mBtn.rectTransform.anchoredPosition.y > fromBtn.y) {
            mBtn.rectTransform.anchoredPosition -= new Vector2(0, Time.deltaTime * 800);
            yield return new WaitForEndOfFrame();
        }
        SortCandiesCtl.Get().mSound.PlayTipDefaultAb("还有一种分法哦", 1, false);
        SortCandiesCtl.Get().mSound.PlayShort("move_reset");
        // Each candy i is reparented to this transform and tweened over 0.8 s to the world
        // position of mAnimalMid.mSpace[i]. This requires mSpace to have at least as many entries
        // as mAllSuger.
        for (int i = 0;i< mAllSuger.Count;i++) {
            if (i >= mAllSuger.Count) break;
            Vector3 TagPosition = World2Local(mAnimalMid.mSpace[i].transform.position);
            mAllSuger[i].transform.SetParent(transform);
            mAllSuger[i].transform.DOLocalMove(TagPosition, 0.8f);
        }
        yield return new WaitForSeconds(0.9f);
        // After the 0.9 s wait the tweens have finished. PushIn then hands all six candies back to
        // the middle animal, ready for the shape pass.
        for (int i = 0; i < mAllSuger.Count; i++) {
            mAnimalMid.PushIn(mAllSuger[i], false);
        }
        yield return new WaitForSeconds(1);

        // Shape pass, left station, for types containing "-0". The hand sequence is the same as in
        // the colour pass.
        for (int i = 0; i < mAllSuger.Count; i++) {
            if (!mAllSuger[i].m_type.Contains("-0")) continue;
            toWorld = World2Local(mAllSuger[i].transform.position) + new Vector3(0, 30, 0);
            time0 = Dis2Time(mHand.transform.position, mAllSuger[i].transform.position);
            mHand.transform.DOLocalMove(toWorld, time0);
            yield return new WaitForSeconds(time0);
            mHand.Down();
            SortCandiesCtl.Get().mSound.PlayShort("select0");
            yield return new WaitForSeconds(0.2f);
            mAllSuger[i].transform.SetParent(mHand.transform);
            mAllSuger[i].transform.localPosition = new Vector3(0, -20, 0);
            mAllSuger[i].transform.SetAsFirstSibling();
            toWorld = World2Local(mStationLeft.transform.position);
            time0 = Dis2Time(mHand.transform.position, mStationLeft.transform.position);
            mHand.transform.DOLocalMove(toWorld, time0);
            yield return new WaitForSeconds(time0 + 0.2f);
            mHand.Up();
            SortCandiesCtl.Get().mSound.PlayShort("进去");
            mStationLeft.PushIn(mAllSuger[i]);
            yield return new WaitForSeconds(0.2f);
        }

        // Shape pass, right station, for types containing "-2".
        for (int i = 0; i < mAllSuger.Count; i++) {
            if (!mAllSuger[i].m_type.Contains("-2")) continue;
            toWorld = World2Local(mAllSuger[i].transform.position) + new Vector3(0, 30, 0);
            time0 = Dis2Time(mHand.transform.position, mAllSuger[i].transform.position);
            mHand.transform.DOLocalMove(toWorld, time0);
            yield return new WaitForSeconds(time0);
            mHand.Down();
            SortCandiesCtl.Get().mSound.PlayShort("select0");
            yield return new WaitForSeconds(0.2f);
            mAllSuger[i].transform.SetParent(mHand.transform);
            mAllSuger[i].transform.localPosition = new Vector3(0, -20, 0);
            mAllSuger[i].transform.SetAsFirstSibling();
            toWorld = World2Local(mStationRight.transform.position);
            time0 = Dis2Time(mHand.transform.position, mStationRight.transform.position);
            mHand.transform.DOLocalMove(toWorld, time0);
            yield return new WaitForSeconds(time0 + 0.2f);
            mHand.Up();
            SortCandiesCtl.Get().mSound.PlayShort("进去");
            mStationRight.PushIn(mAllSuger[i]);
            yield return new WaitForSeconds(0.2f);
        }
        // This is the same button rise, press and release as after the colour pass.
        while (mBtn.rectTransform.anchoredPosition.y < toBtn.y) {
            mBtn.rectTransform.anchoredPosition += new Vector2(0, Time.deltaTime * 500);
            yield return new WaitForEndOfFrame();
        }
        toWorld = World2Local(mBtn.transform.position) + new Vector3(0, 80, 0);
        time0 = Dis2Time(mHand.transform.position, mBtn.transform.position);
        mHand.transform.DOLocalMove(toWorld, time0);
        yield return new WaitForSeconds(time0);
        mHand.Down();
        mBtn.sprite = ResManager.GetSprite("public", "btn_down", LoadResourcesEnum.Ab);
        mBtn.SetNativeSize();
        SortCandiesCtl.Get().mSound.PlayShort("button_down");
        yield return new WaitForSeconds(0.2f);
        mHand.Up();
        mBtn.sprite = ResManager.GetSprite("public", "btn_up", LoadResourcesEnum.Ab);
        mBtn.SetNativeSize();
        SortCandiesCtl.Get().mSound.PlayShort("button_up");

        yield return new WaitForSeconds(0.5f);

        mHand.transform.DOLocalMoveY(Common.gHeight * -0.5f - 100, 0.5f);
        mTag1.sprite = ResManager.GetSprite("sortcandies_sprite", "tag1", LoadResourcesEnum.Ab);
        mTag1.SetNativeSize();
        SortCandiesCtl.Get().mSound.PlayShort("按钮点击正确");
        SortCandiesCtl.Get().mSound.PlayTipDefaultAb("对了，按形状分类，可以分成", 1, false);
        // The shape wording ends the same way as the colour wording: the left category word, then
        // "和", then the right category word. Each is timed from timeType.
        yield return new WaitForSeconds(5);
        mStationLeft.JumpSuger(0);
        SortCandiesCtl.Get().mSound.PlayTipDefaultAb(typeTip[0], 1, false);
        yield return new WaitForSeconds(timeType[0]);
        SortCandiesCtl.Get().mSound.PlayTipDefaultAb("和", 1, false);
        yield return new WaitForSeconds(0.5f);
        mStationRight.JumpSuger(0);
        SortCandiesCtl.Get().mSound.PlayTipDefaultAb(typeTip[2], 1, false);
        yield return new WaitForSeconds(timeType[2]);
        yield return new WaitForSeconds(8.9f);

        // The station lists are read before the candies are moved onto the plates below. Both
        // loops then walk these snapshots rather than the stations.
        List<SortCandiesSuger> allSugerLeft = mStationLeft.GetSuger();
        List<SortCandiesSuger> allSugerRight = mStationRight.GetSuger();
        mAnimalLeft.PlaySound(true);
        mAnimalRight.PlaySound(true);
        mAnimalMid.PlaySound(true);
        GlobalParam.AddQuesCorrect();
        mAnimalMid.PlaySpineBase("Succeed", "Idle");

        yield return new WaitForSeconds(2);

        while (mBtn.rectTransform.anchoredPosition.y > fromBtn.y) {
            mBtn.rectTransform.anchoredPosition -= new Vector2(0, Time.deltaTime * 800);
            yield return new WaitForEndOfFrame();
        }

        SortCandiesCtl.Get().mSound.PlayShort("素材出现通用音效");
        // Returns the background to scale 1 over one second. The wait that follows lets the
        // zoom-out finish before the next button appears.
        mBg.transform.DOScale(Vector3.one, 1);

        yield return new WaitForSeconds(1);

        mNext = UguiMaker.newButton("mNext", transform, "public", "button_next", LoadResourcesEnum.Ab);
        mNext.onClick.AddListener(ClickNext);
        mNext.transition = Selectable.Transition.None;
        // Places the next button 70 units in from the right edge and 60 units up from the bottom.
        mNext.transform.localPosition = new Vector3(Common.gWidth * 0.5f - 70, Common.gHeight * -0.5f + 60);

        mAnimalLeft.PlaySpineBase("Go");
        mAnimalRight.PlaySpineBase("Go");
        // Scales swap so each animal faces outward before walking off. They are reparented to
        // mTranLayout0, which sits under mBg beside the other layouts.
        mAnimalLeft.transform.localScale = new Vector3(-1, 1, 1);
        mAnimalRight.transform.localScale = new Vector3(1, 1, 1);
        mAnimalLeft.transform.SetParent(mTranLayout0);
        mAnimalRight.transform.SetParent(mTranLayout0);
        // The station images are hidden because the candies now ride away on the animals' plates.
        mStationLeft.mImg.enabled = false;
        mStationRight.mImg.enabled = false;
        List<GameObject> allObj = new List<GameObject>();
        for (int i = 0; i < allSugerLeft.Count; i++) {
            // Each candy's plate position is derived from its station slot's local position. x is
            // compressed to 0.6 and shifted by 60; y is compressed to 0.15 and shifted by 25. A
            // slot at (100,40) gives (120,31).
            Vector3 pos = new Vector3(allSugerLeft[i].transform.parent.localPosition.x*0.6f+60, allSugerLeft[i].transform.parent.localPosition.y * 0.15f + 25, 0);
            allSugerLeft[i].transform.SetParent(mAnimalLeft.mTranPanzi);
            // Every candy is scaled to 0.7 of the first left candy's scale. That first candy is
            // reparented, and so rescaled, in the first iteration before later ones read it.
            allSugerLeft[i].transform.localScale = allSugerLeft[0].transform.localScale * 0.7f;
            allSugerLeft[i].transform.localPosition = pos;
            allSugerLeft[i].transform.eulerAngles = Vector3.zero;
            allObj.Add(allSugerLeft[i].gameObject);
        }
        for (int i2 = 0; i2 < allSugerRight.Count; i2++) {
            Vector3 pos2 = new Vector3(allSugerRight[i2].transform.parent.localPosition.x * 0.6f + 60, allSugerRight[i2].transform.parent.localPosition.y * 0.15f + 25, 0);
            allSugerRight[i2].transform.SetParent(mAnimalRight.mTranPanzi);
            allSugerRight[i2].transform.localScale = allSugerLeft[0].transform.localScale * 0.7f;
            allSugerRight[i2].transform.localPosition = pos2;
            allSugerRight[i2].transform.eulerAngles = Vector3.zero;
            allObj.Add(allSugerRight[i2].gameObject);
        }
        // Both animals walk outward at 200 units per second. Each candy's world rotation is reset
        // to zero every frame, which cancels any rotation inherited from its moving parent.
        while (true) {
            for (int i = 0; i < allObj.Count; i++) {
                allObj[i].transform.eulerAngles = Vector3.zero;
            }
            mAnimalLeft.transform.localPosition -= new Vector3(Time.deltaTime * 200, 0, 0);
            mAnimalRight.transform.localPosition += new Vector3(Time.deltaTime * 200, 0, 0);

            // The loop ends only when both animals are more than 300 units past their screen
            // edges. If gWidth were 1200, the left animal would need to pass x -900, which is 478
            // units from -422 or about 2.4 s.
            if (mAnimalLeft.transform.localPosition.x < Common.gWidth*-0.5f-300 && mAnimalRight.transform.localPosition.x > Common.gWidth*0.5f+300) break;
            yield return new WaitForEndOfFrame();
        }
        // Turning off raycasts blocks a late click from calling ClickNext and scheduling a second
        // Reset.
        mNext.image.raycastTarget = false;
        yield return new WaitForSeconds(0.5f);
        SortCandiesCtl.Get().Reset();
    }

    /// <summary>
    /// Multiplies a world point by this transform's world-to-local matrix, giving coordinates in
    /// this object's space. The hand tweens take their targets in this form.
    /// </summary>
    Vector3 World2Local(Vector3 pos) {
        return transform.worldToLocalMatrix.MultiplyPoint(pos);
    }

    /// <summary>
    /// Measures the distance in this object's local space and divides it by 400. The hand therefore
    /// moves at 400 local units per second whatever the canvas scale: 600 units takes 1.5 s.
    /// </summary>
    float Dis2Time(Vector3 worldPos0, Vector3 worldPos1) {
        Vector3 pos0 = World2Local(worldPos0);
        Vector3 pos1 = World2Local(worldPos1);
        float dis = Vector3.Distance(pos0, pos1);
        return dis / 400;
    }

    void ClickNext() {
        SortCandiesCtl.Get().mSound.PlayShort("按钮0");
        // Blocks further clicks before anything else runs, so the reset is scheduled only once.
        mNext.image.raycastTarget = false;
        Global.instance.PlayBtnClickAnimation(mNext.transform);
        SortCandiesCtl.Get().mSound.StopTip();
        // StopAllCoroutines ends the Start coroutine wherever it is waiting. Invoke is not a
        // coroutine, so NextGuanka still runs two seconds later.
        StopAllCoroutines();
        Invoke("NextGuanka", 2);
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it requires changing the string in ClickNext.
    /// </summary>
    void NextGuanka() {
        SortCandiesCtl.Get().Reset();
    }
}

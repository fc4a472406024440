/*
 * Builds and runs the daytime panel: a layered background, a sun that rises, sleeping animals, and
 * a pull cord that moves the game on to night. Init builds the layout once, and Begin resets the
 * cord state and animals before starting TBegin, which raises the sun, creates the cord on its
 * first run, and may add a guide hand. Each frame Update drives the cord: a press on its collider
 * starts a drag that stretches and rotates it, and release starts TOnOffReset. That coroutine
 * springs the cord back and calls GotoScene("night") if it was pulled far enough. The flags
 * temp_onoff and temp_isplay_onoff_reset keep dragging, springing back and idle swaying from
 * running at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DayAndNightDayCtl : MonoBehaviour
{
    public RectTransform mRtran;
    public RawImage mBg0;
    public RawImage mBg1;
    public Image mTree0;
    public Image mTree1;
    public Image mSun;
    public Image mOnOff;
    public DayAndNightAnimal mAnimalDog;
    public DayAndNightAnimal mAnimalCock;
    public DayAndNightAnimal mAnimalBird;
    public DayAndNightAnimal mAnimalOwl;
    public GameObject mHandGuide;
    /// <summary>
    /// True from a press on the cord's collider until the mouse is released; it enables the drag
    /// branch of UpdateOnOff.
    /// </summary>
    private bool temp_onoff = false;
    /// <summary>
    /// Phase of the idle sway, advanced by 0.08 each frame.
    /// </summary>
    private float temp_onoff_p = 0f;
    /// <summary>
    /// True while TOnOffReset runs, which pauses the idle sway.
    /// </summary>
    private bool temp_isplay_onoff_reset = false;
    /// <summary>
    /// Static, so it outlives this instance; it is set once the cord first leads to night, after
    /// which the guide hand is not shown again.
    /// </summary>
    private static bool is_show_hand = false;
    public void Init() {
        StopAllCoroutines();
        mRtran = this.GetComponent<RectTransform>();
        // mSun is created between the two backgrounds, and UGUI draws later siblings on top, so
        // the sun is drawn above mBg0 but under mBg1.
        mBg0 = UguiMaker.newRawImage("mBg0", this.transform, "dayandnight_texture", "sun_bg0");
        mSun = UguiMaker.newImage("mSun", this.transform, "dayandnight_sprite", "sun", true, LoadResourcesEnum.Ab);
        mBg1 = UguiMaker.newRawImage("mBg1", this.transform, "dayandnight_texture", "sun_bg1");

        mBg0.rectTransform.sizeDelta = new Vector2(1734f, 572f);
        mBg1.rectTransform.sizeDelta = new Vector2(1734f, 684f);
        // mBg0 hangs from the top edge and mBg1 stands on the bottom edge, because each pivot sits
        // at the edge it is anchored to.
        mBg0.rectTransform.pivot = new Vector2(0.5f, 1f);
        mBg1.rectTransform.pivot = new Vector2(0.5f, 0f);
        mBg0.rectTransform.anchoredPosition = new Vector2(0f, Common.gHeight * 0.5f);
        mBg1.rectTransform.anchoredPosition = new Vector2(0f, Common.gHeight * -0.5f);

        var btn_seack_story = mSun.gameObject.AddComponent<Button>();
        btn_seack_story.onClick.AddListener(OnClkSun);
        // Transition None gives no tint on press; the feedback comes from OnClkSun's animation
        // instead.
        btn_seack_story.transition = Selectable.Transition.None;
        
        mTree0 = UguiMaker.newImage("mTree0", this.transform, "dayandnight_sprite", "sun_tree0");
        mTree1 = UguiMaker.newImage("mTree1", this.transform, "dayandnight_sprite", "sun_tree1");
        // These pivots pin mTree0's right edge to the right screen edge and mTree1's top-left
        // corner to the top-left of the screen.
        mTree0.rectTransform.pivot = new Vector2(1f, 0.5f);
        mTree1.rectTransform.pivot = new Vector2(0f, 1f);
        mTree0.rectTransform.anchoredPosition = new Vector2(Common.gWidth * 0.5f, 0f);
        mTree1.rectTransform.anchoredPosition = new Vector2(Common.gWidth * -0.5f, Common.gHeight * 0.5f);

        var p_pug = ResManager.GetPrefab("dayandnight_prefab", "effect_pugongying");
        UguiMaker.InitGameObj(p_pug, this.transform, "pugongying", new Vector3(-908f, -464f, 0f), Vector3.one);

        var d0 = UguiMaker.newImage("day_deng0", this.transform, "dayandnight_sprite", "day_deng0");
        d0.rectTransform.anchoredPosition = new Vector2(48f, 89f);

        mAnimalDog = UguiMaker.newGameObject("mAnimalDog", this.transform).AddComponent<DayAndNightAnimal>();

        var d1 = UguiMaker.newImage("day_deng1", this.transform, "dayandnight_sprite", "day_deng1");
        d1.rectTransform.anchoredPosition = new Vector2(-15.9f, 53.7f);

        var d2 = UguiMaker.newImage("day_cock0", this.transform, "dayandnight_sprite", "day_cock0");
        d2.rectTransform.anchoredPosition = new Vector2(120f, -303f);
        mAnimalCock = UguiMaker.newGameObject("mAnimalCock", this.transform).AddComponent<DayAndNightAnimal>();

        var d3 = UguiMaker.newImage("day_bird0", this.transform, "dayandnight_sprite", "day_bird0");
        d3.rectTransform.anchoredPosition = new Vector2(-435.5f, 112.3f);
        mAnimalBird = UguiMaker.newGameObject("mAnimalBird", this.transform).AddComponent<DayAndNightAnimal>();

        var d4 = UguiMaker.newImage("day_bird1", this.transform, "dayandnight_sprite", "day_bird1");
        d4.rectTransform.anchoredPosition = new Vector2(-437.9f, 89.9f);
        mAnimalOwl = UguiMaker.newGameObject("mAnimalOwl", this.transform).AddComponent<DayAndNightAnimal>();


        // The negative x scale on the cock mirrors it horizontally, and the owl's x is measured
        // from the right screen edge.
        mAnimalDog.Init("dog", new Vector3(57f, 47f, 0f), new Vector3(0.25f, 0.25f, 1f), "day");
        mAnimalCock.Init("cock", new Vector3(122.89f, -331f, 0f), new Vector3(-0.35f, 0.35f, 1f), "day");
        mAnimalBird.Init("bird", new Vector3(-425f, 61f, 0f), new Vector3(0.5f, 0.5f, 1f), "day");
        mAnimalOwl.Init("owl", new Vector3(Common.gWidth * 0.5f - 387f, -104f, 0f), new Vector3(0.6f, 0.6f, 1f), "day");

        mAnimalDog.PlaySleep();
        mAnimalCock.PlaySleep();
        mAnimalBird.PlaySleep();
        mAnimalOwl.PlaySleep();
    }
    public void Begin() {
        // Clears any leftover drag state from an earlier visit, because GotoScene calls Begin
        // again each time the panel is shown.
        temp_onoff = false;
        temp_isplay_onoff_reset = false;
        temp_onoff_p = 0f;

        // Repeats Init's placement so animals woken on an earlier visit start asleep again.
        mAnimalDog.Init("dog", new Vector3(57f, 47f, 0f), new Vector3(0.25f, 0.25f, 1f), "day");
        mAnimalCock.Init("cock", new Vector3(122.89f, -331f, 0f), new Vector3(-0.35f, 0.35f, 1f), "day");
        mAnimalBird.Init("bird", new Vector3(-425f, 61f, 0f), new Vector3(0.5f, 0.5f, 1f), "day");
        mAnimalOwl.Init("owl", new Vector3(Common.gWidth * 0.5f - 387f, -104f, 0f), new Vector3(0.6f, 0.6f, 1f), "day");

        mAnimalDog.PlaySleep();
        mAnimalCock.PlaySleep();
        mAnimalBird.PlaySleep();
        mAnimalOwl.PlaySleep();

        mAnimalDog.ShowZZZ();
        mAnimalCock.ShowZZZ();
        mAnimalBird.ShowZZZ();
        mAnimalOwl.ShowZZZ();

        DayAndNightCtl.instance.mSound.PlayTipDefaultAb("白天太阳出来了" + ApkInfo.GetTipsLastName(), 1f, true);
        // Started by name, which lets StopAllCoroutines in Init, or other name-based calls, target
        // it.
        StartCoroutine("TBegin");
    }
    IEnumerator TBegin() {
        // The cord is built on the first run only; its sliced sprite with a top pivot stretches
        // downward as sizeDelta.y grows.
        if (null == mOnOff) {
            mOnOff = UguiMaker.newImage("mOnOff", this.transform, "dayandnight_sprite", "on_off");
            mOnOff.type = Image.Type.Sliced;
            mOnOff.rectTransform.pivot = new Vector2(0.5f, 1f);
            mOnOff.rectTransform.sizeDelta = new Vector2(80f, 250f);
            mOnOff.rectTransform.pivot = new Vector2(0.5f, 1f);
            mOnOff.rectTransform.anchoredPosition = new Vector2(Common.gWidth * 0.5f - 55f, 500f);
            // This collider sits at the cord's bottom centre, 75 up, so its 150-unit height covers
            // the lower end and follows that end as the cord stretches; UpdateOnOff finds it by
            // the name "box_on_off".
            var tbox = UguiMaker.newGameObject("box_on_off", mOnOff.transform).AddComponent<BoxCollider>();
            tbox.size = new Vector3(100f, 150f);
            RectTransform rtbox = tbox.GetComponent<RectTransform>();
            rtbox.anchorMin = new Vector2(0.5f, 0f);
            rtbox.anchorMax = new Vector2(0.5f, 0f);
            rtbox.anchoredPosition = new Vector2(0f, 75f);
        }
        mOnOff.rectTransform.sizeDelta = new Vector2(80f, 300f);
        mOnOff.rectTransform.localEulerAngles = Vector3.zero;
        Vector2 pos0 = new Vector2(-178f, -20f);
        Vector2 pos1 = new Vector2(-178f, 278f);
        // About 100 steps of 0.01 s each; the easing sin(π/2·i) rises fast and then slows, so at i
        // = 0.5 the sun is already about 71% of the way up.
        for (float i = 0f; i < 1f; i+=0.01f ) {
            float a = Mathf.Sin(Mathf.PI * 0.5f * i);
            mSun.rectTransform.anchoredPosition = Vector2.Lerp(pos0, pos1, a);
            yield return new WaitForSeconds(0.01f);
        }
        // Snaps to the end point, because the summed float steps can end the loop just short of 1.
        mSun.rectTransform.anchoredPosition = pos1;

        // 显示手引导，点击按钮
        if (!is_show_hand) {
            // The hand appears 3 s after the sun stops, placed under the cord with x mirrored.
            yield return new WaitForSeconds(3f);
            mHandGuide = ResManager.GetPrefab("effect_guide_hand", "effect_guide_hand2");
            UguiMaker.InitGameObj(mHandGuide, this.transform, "mHandguide", new Vector3(mOnOff.rectTransform.anchoredPosition.x, Common.gHeight * 0.5f - 280f, 0f), new Vector3(-1f, 1f, 1f));
        }
    }

    void Update() {
        UpdateOnOff();
    }
    void UpdateOnOff() {
        // Only the press frame starts a drag, and only if a ray within 100 units hits the cord's
        // collider; the hold branch then needs mOnOff, which exists because its collider was hit.
        if (Input.GetMouseButtonDown(0)) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 100) && hit.collider.gameObject.name.Equals("box_on_off")) {
                temp_onoff = true;
                // Cancels any spring-back still running, so the cord follows the mouse at once.
                StopCoroutine("TOnOffReset");
                DayAndNightCtl.instance.mSound.PlayShortDefaultAb("拉线", 1f);
                // 销毁提示手
                if (null != mHandGuide) {
                    Destroy(mHandGuide.gameObject);
                }
            }
        } else if (temp_onoff && Input.GetMouseButton(0)) {
            // Turns the mouse into this panel's local space, flattened to z = 0, to compare it
            // with the cord's anchored position.
            Vector3 tpos = this.transform.worldToLocalMatrix.MultiplyPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
            tpos.z = 0f;
            float dis = Vector3.Distance(mOnOff.rectTransform.anchoredPosition3D, tpos);
            // The cord never gets shorter than 300, its resting length.
            if (dis < 300f) {
                dis = 300f;
            }
            // Vector3.Angle gives an unsigned 0–180°; pulling straight down gives 90 − 90 = 0, so
            // the cord hangs straight.
            float an = Vector3.Angle(Vector3.right, tpos - mOnOff.rectTransform.anchoredPosition3D)-90f;
            mOnOff.rectTransform.sizeDelta = new Vector2(80f, dis);
            mOnOff.rectTransform.localEulerAngles = new Vector3(0f, 0f, -an);
        } else if (Input.GetMouseButtonUp(0)) {
            if (temp_onoff) {
                // Started by name so StopCoroutine("TOnOffReset") in the press branch can stop it.
                StartCoroutine("TOnOffReset");
                temp_onoff = false;
            }
        } else {
            // Idle sway runs only when no button event is happening and no reset is running; sin ×
            // 5 keeps it within ±5°.
            if (null != mOnOff && !temp_isplay_onoff_reset) {
                temp_onoff_p += 0.08f;
                mOnOff.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Sin(temp_onoff_p) * 5f);
            }
        }
    }

    public void OnClkSun() {
        Global.instance.PlayBtnClickAnimation(mSun.transform);
        DayAndNightCtl.instance.mSound.PlayTipDefaultAb("太阳", 1f, false);
    }

    IEnumerator TOnOffReset() {
        temp_isplay_onoff_reset = true;
        // Decided before shrinking: a release longer than 320 (20 past rest) counts as a pull to
        // the next scene.
        bool next_scene = mOnOff.rectTransform.sizeDelta.y > 320f;
        while (mOnOff.rectTransform.sizeDelta.y > 301f || (1f < mOnOff.transform.localEulerAngles.z && 359f > mOnOff.transform.localEulerAngles.z)) {
            if (mOnOff.rectTransform.sizeDelta.y > 301f) {
                // Shrinks 50 per step and snaps to 300 once below 301; for example 420 → 370 → 320
                // → 300.
                float end_height = mOnOff.rectTransform.sizeDelta.y - 50f;
                if (end_height < 301f) {
                    end_height = 300f;
                }
                mOnOff.rectTransform.sizeDelta = new Vector2(80f, end_height);
            }
            if (1f < mOnOff.transform.localEulerAngles.z || 359f > mOnOff.transform.localEulerAngles.z) {
                float ttz = mOnOff.transform.localEulerAngles.z;
                // Angles below 180 turn back down and the rest turn up toward 360; for example 10
                // → 7 → 4 → 1, and the loop stops at 1 because it only runs while the angle is
                // strictly between 1 and 359.
                if (mOnOff.transform.localEulerAngles.z < 180f) {
                    ttz -= 3f;
                } else {
                    ttz += 3f;
                }
                if (ttz > 359f) {
                    ttz = 360f;
                }
                if (ttz < 1f) {
                    ttz = 0f;
                }
                mOnOff.transform.localEulerAngles = new Vector3(0f, 0f, ttz);
            }
            yield return new WaitForSeconds(0.01f);
        }
        Debug.Log(next_scene + "  " + mOnOff.rectTransform.sizeDelta);
        if (next_scene) {
            // Stops the guide hand on every later visit.
            is_show_hand = true;
            Debug.Log("下一个场景！");
            DayAndNightCtl.instance.GotoScene("night");
            // Moves the sun far off screen after the switch; TBegin puts it back at its start
            // point on the next Begin.
            mSun.rectTransform.anchoredPosition = new Vector2(0f, -9999f);
        }
        // Lets the idle sway resume whether or not the scene changed.
        temp_isplay_onoff_reset = false;
    }
}

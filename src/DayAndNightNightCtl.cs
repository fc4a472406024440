/*
 * Builds and runs a night-scene panel. Init creates the backgrounds, the moon, the trees, the
 * decorations, four animals, a next button and a draggable pull cord, then parks the panel at y
 * 9999. Begin returns the panel to the origin, resets the animals to their night poses and plays
 * the moon-rise. Update polls the mouse each frame so the cord can be dragged: it stretches and
 * tilts toward the pointer. On release, TOnOffReset springs the cord back and, if it was pulled
 * past 320 units, switches to the "day" scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class DayAndNightNightCtl : MonoBehaviour {

    public RectTransform mRtran;

    public RawImage mBg0;
    public RawImage mBg1;
    public Image mTree0;
    public Image mTree1;
    public Image mNight;
    public Image mOnOff;
    public Image mSee0;
    public Image mSee1;
    public Image mSee2;
    public Button mBtnNext;

    public DayAndNightAnimal mAnimalDog;
    public DayAndNightAnimal mAnimalCock;
    public DayAndNightAnimal mAnimalBird;
    public DayAndNightAnimal mAnimalOwl;

    /// <summary>
    /// True only while a drag that began on the cord's "box_on_off" collider is in progress.
    /// </summary>
    bool temp_onoff = false;
    /// <summary>
    /// Phase of the idle sway; it grows by 0.08 each idle frame and feeds Mathf.Sin, and Begin
    /// resets it to 0.
    /// </summary>
    float temp_onoff_p = 0;
    /// <summary>
    /// True while TOnOffReset runs, so the idle sway in UpdateOnOff does not overwrite the rotation
    /// being eased back.
    /// </summary>
    bool temp_isplay_onoff_reset = false;

    public void Init() {
		// Stops a moon-rise or cord reset still running from an earlier call before the objects it
		// animates are destroyed.
		StopAllCoroutines ();

        // Objects from an earlier Init are removed; the cord is kept and reused below.
        foreach (Transform child in transform)
        {
            if (null == mOnOff || child != mOnOff.transform) Destroy(child.gameObject);
        }

        mRtran = GetComponent<RectTransform>();

        mBg0 = UguiMaker.newRawImage("mBg0", transform, "dayandnight_texture", "night_bg0", false);
        mNight = UguiMaker.newImage("mNight", transform, "dayandnight_sprite", "night", true);
        mBg1 = UguiMaker.newRawImage("mBg1", transform, "dayandnight_texture", "night_bg1", false);

        mBg0.rectTransform.sizeDelta = new Vector2(1734, 492);
        mBg1.rectTransform.sizeDelta = new Vector2(1734, 684);
        // mBg0 hangs from its top edge at half of Common.gHeight and mBg1 stands on its bottom
        // edge at minus half, so the two strips sit against opposite edges.
        mBg0.rectTransform.pivot = new Vector2(0.5f, 1);
        mBg1.rectTransform.pivot = new Vector2(0.5f, 0);
        mBg0.rectTransform.anchoredPosition = new Vector2(0, Common.gHeight * 0.5f);
        mBg1.rectTransform.anchoredPosition = new Vector2(0, Common.gHeight * (-0.5f));
        
        // The moon gets a button with no visual transition; OnClkNight supplies the click feedback
        // instead.
        Button btn = mNight.gameObject.AddComponent<Button>();
        btn.onClick.AddListener(OnClkNight);
        btn.transition = UnityEngine.UI.Selectable.Transition.None;

        mTree0 = UguiMaker.newImage("mTree0", transform, "dayandnight_sprite", "sun_tree0", false);
        mTree1 = UguiMaker.newImage("mTree1", transform, "dayandnight_sprite", "sun_tree1", false);
        // mTree0 is pinned by its right edge at x = gWidth/2, and mTree1 by its top-left corner at
        // (-gWidth/2, gHeight/2).
        mTree0.rectTransform.pivot = new Vector2(1, 0.5f);
        mTree1.rectTransform.pivot = new Vector2(0, 1);
        // The 191 grey tint darkens these sprites, as it does the lamp, cock and bird images
        // below.
        mTree0.color = new Color32(191, 191, 191, 255);
        mTree1.color = new Color32(191, 191, 191, 255);
        mTree0.rectTransform.anchoredPosition = new Vector2(Common.gWidth * 0.5f, 0);
        mTree1.rectTransform.anchoredPosition = new Vector2(Common.gWidth * (-0.5f), Common.gHeight * 0.5f);

        mSee0 = UguiMaker.newImage("mSee0", transform, "dayandnight_sprite", "night_see0", false);
        mSee1 = UguiMaker.newImage("mSee1", transform, "dayandnight_sprite", "night_see1", false);
        mSee2 = UguiMaker.newImage("mSee2", transform, "dayandnight_sprite", "night_see2", true);
        mSee0.rectTransform.anchoredPosition = new Vector2(-270, -253);
        mSee1.rectTransform.anchoredPosition = new Vector2(-318.6f, -251);
        mSee2.rectTransform.anchoredPosition = new Vector2(-286, -165);
        mSee0.transform.localScale = new Vector3(-1, -1, 1);
        // Of the three mSee images, only mSee2 is clickable, and it leads to the "star" scene.
        Button temp_SBtn = mSee2.gameObject.AddComponent<Button>();
        temp_SBtn.transition = UnityEngine.UI.Selectable.Transition.None;
        temp_SBtn.onClick.AddListener(OnClkSee);

        Image temp_d0 = UguiMaker.newImage("day_deng0", transform, "dayandnight_sprite", "day_deng0", false);
        temp_d0.rectTransform.anchoredPosition = new Vector2(48, 89);
        temp_d0.color = new Color32(191, 191, 191, 255);

        // Creation order sets sibling order, so each animal draws above the images created before
        // it and below those created after it.
        mAnimalDog = UguiMaker.newGameObject("mAnimalDog", transform).AddComponent<DayAndNightAnimal>();

        Image temp_d1 = UguiMaker.newImage("day_deng1", transform, "dayandnight_sprite", "day_deng1", false);
        temp_d1.rectTransform.anchoredPosition = new Vector2(-15.9f, 53.7f);
        temp_d1.color = new Color32(191, 191, 191, 255);
        Image temp_c0 = UguiMaker.newImage("day_cock0", transform, "dayandnight_sprite", "day_cock0", false);
        temp_c0.rectTransform.anchoredPosition = new Vector2(120, -303);
        temp_c0.color = new Color32(191, 191, 191, 255);
        mAnimalCock = UguiMaker.newGameObject("mAnimalCock", transform).AddComponent<DayAndNightAnimal>();

        Image temp_b0 = UguiMaker.newImage("day_bird0", transform, "dayandnight_sprite", "day_bird0", false);
        temp_b0.rectTransform.anchoredPosition = new Vector2(-435.5f, 112.3f);
        temp_b0.color = new Color32(191, 191, 191, 255);
        mAnimalBird = UguiMaker.newGameObject("mAnimalBird", transform).AddComponent<DayAndNightAnimal>();

        Image temp_b1 = UguiMaker.newImage("day_bird1", transform, "dayandnight_sprite", "day_bird1", false);
        temp_b1.rectTransform.anchoredPosition = new Vector2(-437.9f, 89.9f);
        temp_b1.color = new Color32(191, 191, 191, 255);
        mAnimalOwl = UguiMaker.newGameObject("mAnimalOwl", transform).AddComponent<DayAndNightAnimal>();


        mAnimalDog.Init("dog", new Vector3(57, 47, 0), new Vector3(0.25f, 0.25f, 1), "night");
        // The negative x scale mirrors the cock horizontally.
        mAnimalCock.Init("cock", new Vector3(122.89f, -331, 0), new Vector3(-0.35f, 0.35f, 1), "night");
        mAnimalBird.Init("bird", new Vector3(-425, 61, 0), new Vector3(0.5f, 0.5f, 1), "night");
        mAnimalOwl.Init("owl", new Vector3(Common.gWidth * 0.5f - 387, -104, 0), new Vector3(0.6f, 0.6f, 1), "night");

        mAnimalDog.PlaySleep();
        mAnimalCock.PlaySleep();
        mAnimalBird.PlaySleep();
        // The owl is the only animal awake at the start.
        mAnimalOwl.PlayWake();
        
        mBtnNext = UguiMaker.newButton("mBtnReturn", transform, "dayandnight_sprite", "button_next");
        mBtnNext.image.rectTransform.anchoredPosition = new Vector2(Common.gWidth * 0.5f - 80, -330);
        mBtnNext.onClick.AddListener(OnClkNext);

		// The cord is created only once and survives the destroy loop above. UpdateOnOff's raycast
		// identifies it by the name of its collider child, "box_on_off".
		if (null == mOnOff) 
		{
			mOnOff = UguiMaker.newImage ("mOnOff", transform, "dayandnight_sprite", "on_off", false);
			mOnOff.type = Image.Type.Sliced;
			mOnOff.rectTransform.pivot = new Vector2 (0.5f, 1);
			mOnOff.rectTransform.sizeDelta = new Vector2 (80, 250);
			mOnOff.rectTransform.pivot = new Vector2 (0.5f, 1);
			mOnOff.rectTransform.anchoredPosition = new Vector2 (Common.gWidth * 0.5f - 55, 500);
			mOnOff.color = new Color32 (200, 200, 200, 255);

			// The collider is anchored at the cord's bottom centre and raised 75 with a height of
			// 150, so it covers the bottom 150 units and the grab zone follows the cord's end as
			// its length changes.
			BoxCollider col = UguiMaker.newGameObject ("box_on_off", mOnOff.transform).AddComponent<BoxCollider> ();
			col.size = new Vector3 (100, 150);
			RectTransform rt = col.GetComponent<RectTransform> ();
			rt.anchorMin = new Vector2 (0.5f, 0);
			rt.anchorMax = new Vector2 (0.5f, 0);
			rt.anchoredPosition = new Vector2 (0, 75);
		}
        // Keeps the cord drawn above everything re-created in this call.
        mOnOff.transform.SetAsLastSibling();
        // 300 is the resting length: the drag minimum and the length TOnOffReset returns to.
        mOnOff.rectTransform.sizeDelta = new Vector2(80, 300);

        mOnOff.rectTransform.localEulerAngles = Vector3.zero;

        mRtran.anchoredPosition = new Vector2(0, 9999);
    }

    public void Begin() {

        // Undoes the y 9999 parking applied by Init.
        mRtran.anchoredPosition = Vector2.zero;
        // 初始化
        temp_isplay_onoff_reset = false;
        temp_onoff_p = 0;

        // The animals are re-initialised here so that every replay of the scene starts from the
        // same poses and states.
        mAnimalDog.Init("dog", new Vector3(57, 47, 0), new Vector3(0.25f, 0.25f, 1), "night");
        mAnimalCock.Init("cock", new Vector3(122.89f, -331, 0), new Vector3(-0.35f, 0.35f, 1), "night");
        mAnimalBird.Init("bird", new Vector3(-425, 61, 0), new Vector3(0.5f, 0.5f, 1), "night");
        mAnimalOwl.Init("owl", new Vector3(Common.gWidth * 0.5f - 387, -104, 0), new Vector3(0.6f, 0.6f, 1), "night");

        mAnimalDog.PlaySleep();
        mAnimalCock.PlaySleep();
        mAnimalBird.PlaySleep();
        mAnimalOwl.PlayWake();

        mAnimalDog.ShowZZZ();
        mAnimalCock.ShowZZZ();
        mAnimalBird.ShowZZZ();
        mAnimalOwl.HideZZZ();

        // Started by name, which lets StopAllCoroutines in Init cancel it.
        StartCoroutine("TBegin");

        DayAndNightCtl.instance.mSound.PlayTipDefaultAb("月亮出来了" + ApkInfo.GetTipsLastName(), 1f, true);

    }

    IEnumerator TBegin()
    {
        // Clears any stretch or tilt left over from a previous run.
        mOnOff.rectTransform.sizeDelta = new Vector2(80, 300);
        mOnOff.rectTransform.localEulerAngles = Vector3.zero;

        Vector2 pos0 = new Vector2(-178, -20);
        Vector2 pos1 = new Vector2(-178, 278);

        // Runs about 100 steps, each waiting at least 0.01 s, eased by a sine. For example, at i =
        // 0.5, sin(π/4) ≈ 0.707 puts y at about -20 + 0.707 × 298 ≈ 191.
        for (float i = 0; i < 1; i += 0.01f)
        {
            mNight.rectTransform.anchoredPosition = Vector2.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * i));

            yield return new WaitForSeconds(0.01f);
        }
        // The loop stops just short of i = 1, so the final position is set exactly.
        mNight.rectTransform.anchoredPosition = pos1;
    }

    void Update() {
        UpdateOnOff();
    }
    // 拉线
    void UpdateOnOff()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // This is a 3D physics raycast with range 100, so it only hits objects that carry a
            // BoxCollider.
            if (Physics.Raycast(ray, out hit, 100))
            {
                if (hit.collider.gameObject.name.Equals("box_on_off"))
                {
                    temp_onoff = true;
                    // Halts an in-progress spring-back so it does not fight the new drag.
                    StopCoroutine("TOnOffReset");
                    DayAndNightCtl.instance.mSound.PlayShortDefaultAb("拉线", 1f);
                }
            }
        }
        else if (temp_onoff && Input.GetMouseButton(0))
        {
            // Converts the pointer into this panel's local space; z is zeroed so the distance and
            // angle are measured in the UI plane.
            Vector3 pWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3 pLocal = transform.worldToLocalMatrix.MultiplyPoint(pWorld);
            pLocal.z = 0;

            // The distance from the cord's top pivot to the pointer becomes the cord's length,
            // clamped to at least 300.
            float tempDis = Vector3.Distance(mOnOff.rectTransform.anchoredPosition3D, pLocal);
            if (tempDis < 300) tempDis = 300;

            // Vector3.Angle returns 0 to 180. With the pointer straight below, this gives 90 - 90
            // = 0 and no tilt. With the pointer 45° down-right, it gives -45, so z = 45 and the
            // hanging end swings to the right.
            float tempRota = Vector3.Angle(Vector3.right, pLocal - mOnOff.rectTransform.anchoredPosition3D) - 90;

            mOnOff.rectTransform.sizeDelta = new Vector2(80, tempDis);
            mOnOff.rectTransform.localEulerAngles = new Vector3(0, 0, -tempRota);
        }
        else if (Input.GetMouseButtonUp(0)) {
            if (temp_onoff)
            {
                // Started by name so that StopCoroutine("TOnOffReset") on the next press can stop
                // it.
                StartCoroutine("TOnOffReset");
                temp_onoff = false;
                
            }
        }
        else if (null != mOnOff && !temp_isplay_onoff_reset) // 微微颤动
        {
            // At 0.08 radians per frame, one ±5° sway cycle takes about 79 frames (2π / 0.08).
            temp_onoff_p += 0.08f;
            mOnOff.transform.localEulerAngles = new Vector3(0, 0, Mathf.Sin(temp_onoff_p) * 5);
        }
    }

    public void OnClkNight() {
        Global.instance.PlayBtnClickAnimation(mNight.transform);
        DayAndNightCtl.instance.mSound.PlayTipDefaultAb("月亮" + ApkInfo.GetTipsLastName(), 1f);
    }

    public void OnClkSee() {
        DayAndNightCtl.instance.mSound.PlayShort("开关切换驾驶舱1", 1f);

        DayAndNightCtl.instance.GotoScene("star");
    }

    public void OnClkNext() {
        DayAndNightCtl.instance.mSound.PlayShort("按钮0", 1f);
        Global.instance.PlayBtnClickAnimation(mBtnNext.transform);

        // The scene switch happens 0.5 s later through Invoke, after the click sound and animation
        // have started.
        Invoke("InvokeOnClkNext", 0.5f);

    }
    public void InvokeOnClkNext() {
        DayAndNightCtl.instance.GotoScene("test");
    }

    IEnumerator TOnOffReset()
    {
        temp_isplay_onoff_reset = true;
        // Whether to change scene is decided from the length at release: anything over 320 counts
        // as a full pull.
        bool next_scene = mOnOff.rectTransform.sizeDelta.y > 320;

        // localEulerAngles reports z in 0 to 360, so a leftward tilt appears near 360. The loop
        // ends once the length is 301 or less and the angle is within 1° of 0 or 360.
        while (mOnOff.rectTransform.sizeDelta.y > 301 || (mOnOff.transform.localEulerAngles.z > 1 && mOnOff.transform.localEulerAngles.z < 359))
        {
            if (mOnOff.rectTransform.sizeDelta.y > 301)
            {
                // The cord shortens 50 per step, and anything under 301 snaps to 300. For example,
                // 420 becomes 370, then 320, then 300.
                float t = mOnOff.rectTransform.sizeDelta.y - 50;
                if (t < 301) t = 300;
                mOnOff.rectTransform.sizeDelta = new Vector2(80, t);
            }

            if (mOnOff.transform.localEulerAngles.z > 1 || mOnOff.transform.localEulerAngles.z < 359)
            {
                float t = mOnOff.transform.localEulerAngles.z;
                // Angles below 180 step down toward 0 and the rest step up toward 360, 3° at a
                // time, snapping at the ends. For example, 8 becomes 5, then 2, then 0.
                if (mOnOff.transform.localEulerAngles.z < 180) t -= 3;
                else t += 3;

                if (t > 359) t = 360;
                if (t < 1) t = 0;

                mOnOff.transform.localEulerAngles = new Vector3(0, 0, t);
            }

            yield return new WaitForSeconds(0.01f);
        }

        if (next_scene)
        {
            // After switching to "day", the moon is moved to y -9999, out of view.
            DayAndNightCtl.instance.GotoScene("day");

			mNight.rectTransform.anchoredPosition = new Vector2 (0, -9999);
        }

        // Lets the idle sway resume.
        temp_isplay_onoff_reset = false;
    }
    

}

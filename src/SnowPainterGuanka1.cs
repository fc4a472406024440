/*
 * Plays a scripted scene in which four animals from SnowPainterCtl walk across a snowy backdrop
 * one after another, leaving footprints, and then hands control to the next stage. Show starts the
 * TShow coroutine, which builds the backdrop layers the first time it runs. TShow then takes each
 * animal through a walk-up, a walk-down, a sideways walk and an exit, calling CreateFoot whenever
 * a tick counter reaches a threshold. After each walk-down it starts TShowFoot without waiting for
 * it, so a dimmed close-up of that footprint plays while the animal keeps moving. CreateFoot
 * shares the footprint pool and the side flag across all four animals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SnowPainterGuanka1 : MonoBehaviour
{
    /// <summary>
    /// Also serves as the build flag: TShow creates the backdrop images and layer containers only
    /// while this is null.
    /// </summary>
    public Image	mBg0;
    public Image	mBg1;
    /// <summary>
    /// Footprint close-up image; while it is null, TShowFoot builds both the overlay and this
    /// image.
    /// </summary>
    public Image	mFoot;
    public Image	mBack;
    /// <summary>
    /// Container drawn between mBg0 and mBg1, so an animal parented here appears behind the front
    /// backdrop while it walks up from the distance.
    /// </summary>
    public RectTransform	mRtranBack;
    /// <summary>
    /// Container drawn after mBg1. mRtranFoot is its first child, so footprints sit under an
    /// animal, because SetParent adds the animal as a later sibling.
    /// </summary>
    public RectTransform	mRtranFront;
    public RectTransform	mRtranFoot;
    /// <summary>
    /// Side flag for the next footprint. CreateFoot flips it after every call, so consecutive
    /// prints alternate even across different animals.
    /// </summary>
    public bool mdata_foot_side =true;
    /// <summary>
    /// Pool of footprints under mRtranFoot; inactive entries are reused before new ones are
    /// created.
    /// </summary>
    private List<SnowPainterFoot>	mFoots=new List<SnowPainterFoot>();

    void Start()
    {
        
    }

    void Update()
    {

    }

    /// <summary>
    /// Places one footprint. It reuses the first inactive pooled foot, or creates a new one under
    /// mRtranFoot when every pooled foot is active or the pool is empty. It then passes the current
    /// side flag to Init together with the angle, position, size and step distance. It is only
    /// called from TShow, after that container is built.
    /// </summary>
    public void CreateFoot(int animal_id, float angle, Vector3 pos, float size, float step_dis)
    {
        SnowPainterFoot foot=null;
        for(int i=0;i<mFoots.Count;i++)
        {
            if(!mFoots[i].gameObject.activeSelf)
            {
                foot = mFoots[i];
                // The reused foot is reactivated before Init rather than after.
                foot.gameObject.SetActive(true);
                break;
            }
        }
        if(null==foot)
        {
            foot = UguiMaker.newGameObject("foot", mRtranFoot).AddComponent<SnowPainterFoot>();
            mFoots.Add(foot);
        }
        foot.Init(animal_id, angle, pos, mdata_foot_side, size, step_dis);
        mdata_foot_side = !mdata_foot_side;
    }
    public void Show()
    {
        StartCoroutine("TShow");
    }
    public void Hide()
    {
    }
    IEnumerator TShow()
    {
        // Built only on the first run. The order of creation sets the draw order: mBg0,
        // mRtranBack, mBg1, mRtranFront.
        if(null==mBg0)
        {
            mBg0 = UguiMaker.newImage("mBg0", transform, "snowpainter_sprite", "guanka1_bg0", false);
            mRtranBack=UguiMaker.newGameObject("mRtranBack", transform).GetComponent<RectTransform>();
            mBg1 = UguiMaker.newImage("mBg1", transform, "snowpainter_sprite", "guanka1_bg1", false);
            mRtranFront = UguiMaker.newGameObject("mRtranFront", transform).GetComponent<RectTransform>();
            mRtranFoot = UguiMaker.newGameObject("mRtranFoot", mRtranFront).GetComponent<RectTransform>();

            // mBg0 hangs from its top edge at the top of the screen, half of Common.gHeight above
            // centre. mBg1 stands on its bottom edge at y -480.
            mBg0.rectTransform.pivot = new Vector2(0.5f, 1);
            mBg0.rectTransform.sizeDelta = new Vector2(1734, 476);
            mBg0.rectTransform.anchoredPosition = new Vector2(0, Common.gHeight * 0.5f);
            mBg1.rectTransform.pivot = new Vector2(0.5f, 0);
            mBg1.rectTransform.sizeDelta = new Vector2(1734, 610);
            mBg1.rectTransform.anchoredPosition = new Vector2(0, -480.0f);
        }

        // Yielding a plain value waits one frame before the title bar is reset.
        yield return 1;
        TopTitleCtl.instance.Reset();

        // Counts animation ticks. It is not reset between the phases of one animal, so footprint
        // spacing carries over from one phase to the next. A footprint is made each time the
        // counter reaches that phase's threshold.
        int foot_time = 0;
        Vector3 pos0 = Vector3.zero;
        Vector3 pos1 = Vector3.zero;
        SnowPainterAnimal animal = SnowPainterCtl.instance.GetAnimal(0);
        animal.transform.SetParent(mRtranBack);
        animal.PlaySpine("face", "Walk");
        animal.mRtran.anchoredPosition=new Vector2(-496, -101);
        // Walk-up from y -101 in steps of 1.8: 116 / 1.8 rounds up to 65 steps, stopping at y 16,
        // while UpdateSize_Down2Up grows the animal.
        while (animal.mRtran.anchoredPosition.y < 15)
        {
            animal.mRtran.anchoredPosition += new Vector2(0, 1.8f);
            animal.UpdateSize_Down2Up(0.15f, 0.2f, 22.0f);
            // WaitForSeconds resumes on the first frame after the time has passed, so each step
            // lasts at least one frame and the real speed depends on the frame rate.
            yield return new WaitForSeconds(0.01f);
        }
        // Moving the animal to the front container makes it draw over mBg1 from here on.
        animal.transform.SetParent(mRtranFront);
        pos0 = animal.mRtran.anchoredPosition3D;
        pos1 = pos0;
        pos1.y = -342;
        // About 250 steps. The factor sin(π/2·i − π/2) + 1 equals 1 − cos(π/2·i), an ease-in: 0 at
        // i 0, about 0.29 at i 0.5, and near 1 at the end, at y -342.
        for (float i = 0; i < 1; i += 0.004f)
        {
            animal.mRtran.anchoredPosition = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * i - Mathf.PI * 0.5f) + 1);
            animal.UpdateSize_Up2Down(0.2f, 0.7f, 22.0f);

            foot_time++;
            // A threshold of 35 gives about 7 prints over 250 steps. Each print is placed 15 above
            // the animal's anchor and sized by its current x scale.
            if (foot_time == 35)
            {
                CreateFoot(animal.mdata_id, 180, animal.mRtran.anchoredPosition3D + new Vector3(0, 15, 0), animal.mRtran.localScale.x, 30);
                foot_time = 0;
            }
            yield return new WaitForSeconds(0.01f);
        }

        // Started without yielding, so the close-up and the spoken tips overlap the sideways walk.
        StartCoroutine(TShowFoot(0));
        SoundManager mSound =SnowPainterCtl.instance.mSound ;
        // Four tip keys, each built from fixed text plus ApkInfo.GetTipsLastName(), paired with
        // four 1.0 values.
        mSound.PlayTipListDefaultAb(new List<string>() { "我是"+ApkInfo.GetTipsLastName(), "小鸡"+ApkInfo.GetTipsLastName(), "我的脚印像"+ApkInfo.GetTipsLastName(), "竹叶"+ApkInfo.GetTipsLastName() }, new List<float>() { 1.0f, 1.0f, 1.0f, 1.0f });

        animal.PlaySpine("ce", "Walk");
        // The sideways walk starts 20 below where the walk-down ended and runs linearly to x
        // 206.98 in about 167 steps.
        pos0 = animal.mRtran.anchoredPosition3D + new Vector3(0, -20, 0);
        pos1 = pos0;
        pos1.x =206.98f;
        for (float i = 0; i < 1; i += 0.006f)
        {
            animal.mRtran.anchoredPosition = Vector3.Lerp(pos0, pos1, i);
            animal.UpdateSize_Up2Down(0.2f, 0.7f, 22.0f);

            foot_time++;
            if (foot_time == 15)
            {
                CreateFoot(animal.mdata_id, -90, animal.mRtran.anchoredPosition3D + new Vector3(0, 40, 0), animal.mRtran.localScale.x, 20);
                foot_time = 0;
     
            }
            yield return new WaitForSeconds(0.01f);

        }

        // The exit uses sin(π/2·i), an ease-out: fast at first, then slowing as the animal nears
        // (936, -64), over about 333 steps.
        animal.PlaySpine("back", "animation");
        pos0 = animal.mRtran.anchoredPosition3D;
        pos1 = new Vector3(936, -64, 0);
        for (float i = 0; i < 1; i += 0.003f)
        {
            animal.mRtran.anchoredPosition = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * i));
            animal.UpdateSize_Up2Down(0.2f, 0.7f, 22.0f);

            foot_time++;
            if (foot_time == 15)
            {
                CreateFoot(animal.mdata_id, -60, animal.mRtran.anchoredPosition3D + new Vector3(0, 45, 0), animal.mRtran.localScale.x, 20);
                foot_time = 0;
            }
            yield return new WaitForSeconds(0.01f);

        }

        // A negative start delays the next animal's first print. With a threshold of 15 it needs
        // 45 ticks, all in the walk-down, because the walk-up loop does not count ticks.
        foot_time = -30;
        // The second animal repeats the same phases with its own thresholds and offsets, and its
        // prints are scaled by 0.7.
        animal = SnowPainterCtl.instance.GetAnimal(1);
        animal.transform.SetParent(mRtranBack);
        animal.PlaySpine("face", "Walk");
        animal.mRtran.anchoredPosition = new Vector2(-496, -101);
        // Stops at 8 instead of 15: from -101 this takes 61 steps and ends at y 8.8.
        while (animal.mRtran.anchoredPosition.y < 8)
        {
            animal.mRtran.anchoredPosition += new Vector2(0, 1.8f);
            animal.UpdateSize_Down2Up(0.15f, 0.2f, 22.0f);
            yield return new WaitForSeconds(0.01f);
        }
        animal.transform.SetParent(mRtranFront);
        pos0 = animal.mRtran.anchoredPosition3D;
        pos1 = pos0;
        pos1.y = -342;
        for (float i = 0; i < 1; i += 0.005f)
        {
            animal.mRtran.anchoredPosition = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * i - Mathf.PI * 0.5f) + 1);
            animal.UpdateSize_Up2Down(0.2f, 0.7f, 22.0f);

            foot_time++;
            if (foot_time == 15)
            {
                CreateFoot(animal.mdata_id, 180, animal.mRtran.anchoredPosition3D + new Vector3(0,30, 0), animal.mRtran.localScale.x*0.7f, 40);
                foot_time = 0;
            }
            yield return new WaitForSeconds(0.01f);
        }

        StartCoroutine(TShowFoot(1));
        mSound = SnowPainterCtl.instance.mSound;
        mSound.PlayTipListDefaultAb(new List<string>() { "我是"+ApkInfo.GetTipsLastName(), "小马"+ApkInfo.GetTipsLastName(), "我的脚印像"+ApkInfo.GetTipsLastName(), "月牙"+ApkInfo.GetTipsLastName()}, new List<float>() { 1.0f, 1.0f, 1.0f, 1.0f });

        animal.PlaySpine("ce", "Walk");
        pos0 = animal.mRtran.anchoredPosition3D + new Vector3(0, 0, 0);
        pos1 = pos0;
        pos1.x = 206.98f;
        for (float i = 0; i < 1; i += 0.006f)
        {
            animal.mRtran.anchoredPosition = Vector3.Lerp(pos0, pos1, i);
            animal.UpdateSize_Up2Down(0.2f, 0.7f, 22.0f);

            foot_time++;
            if (foot_time == 14)
            {
                CreateFoot(animal.mdata_id, -90, animal.mRtran.anchoredPosition3D + new Vector3(0, 50, 0), animal.mRtran.localScale.x*0.7f, 25);
                foot_time = 0;
            }
            yield return new WaitForSeconds(0.01f);

        }

        animal.PlaySpine("back", "animation");
        pos0 = animal.mRtran.anchoredPosition3D + new Vector3(0, 10, 0);
        pos1 = new Vector3(936, -64, 0);
        for (float i = 0; i < 1; i += 0.003f)
        {
            animal.mRtran.anchoredPosition = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * i));
            animal.UpdateSize_Up2Down(0.2f, 0.7f, 22.0f);

            foot_time++;
            if (foot_time == 15)
            {
                CreateFoot(animal.mdata_id, -60, animal.mRtran.anchoredPosition3D + new Vector3(0, 15, 0), animal.mRtran.localScale.x * 0.7f, 25);
                foot_time = 0;
            }
            yield return new WaitForSeconds(0.01f);

        }

        // With a threshold of 35, a start of -50 leaves 85 ticks before the first print.
        foot_time = -50;
        animal = SnowPainterCtl.instance.GetAnimal(2);
        animal.transform.SetParent(mRtranBack);
        animal.PlaySpine("face", "Walk");
        animal.mRtran.anchoredPosition = new Vector2(-496, -101);
        while (animal.mRtran.anchoredPosition.y < 15)
        {
            animal.mRtran.anchoredPosition += new Vector2(0, 1.8f);
            animal.UpdateSize_Down2Up(0.15f, 0.2f, 22.0f);
            yield return new WaitForSeconds(0.01f);
        }
        animal.transform.SetParent(mRtranFront);
        pos0 = animal.mRtran.anchoredPosition3D;
        pos1 = pos0;
        pos1.y = -342;
        // A step of 0.003 gives about 333 steps, so this walk-down is slower than the first.
        for (float i = 0; i < 1; i += 0.003f)
        {
            animal.mRtran.anchoredPosition = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * i - Mathf.PI * 0.5f) + 1);
            animal.UpdateSize_Up2Down(0.2f, 0.7f, 22.0f);

            foot_time++;
            if (foot_time == 35)
            {
                CreateFoot(animal.mdata_id, 180, animal.mRtran.anchoredPosition3D + new Vector3(0,30, 0), animal.mRtran.localScale.x, 30);
                foot_time = 0;
            }
            yield return new WaitForSeconds(0.01f);
        }

        StartCoroutine(TShowFoot(2));
        mSound = SnowPainterCtl.instance.mSound;
        mSound.PlayTipListDefaultAb(new List<string>() { "我是"+ApkInfo.GetTipsLastName(), "小鸭"+ApkInfo.GetTipsLastName(), "我的脚印像"+ApkInfo.GetTipsLastName(), "枫叶"+ApkInfo.GetTipsLastName()}, new List<float>() { 1.0f, 1.0f, 1.0f, 1.0f });

        animal.PlaySpine("ce", "Walk");
        pos0 = animal.mRtran.anchoredPosition3D + new Vector3(0, 0, 0);
        pos1 = pos0;
        pos1.x = 206.98f;
        for (float i = 0; i < 1; i += 0.006f)
        {
            animal.mRtran.anchoredPosition = Vector3.Lerp(pos0, pos1, i);
            animal.UpdateSize_Up2Down(0.2f, 0.7f, 22.0f);

            foot_time++;
            if (foot_time == 15)
            {
                CreateFoot(animal.mdata_id, -90, animal.mRtran.anchoredPosition3D + new Vector3(0, 30, 0), animal.mRtran.localScale.x, 20);
                foot_time = 0;
            }
            yield return new WaitForSeconds(0.01f);

        }

        animal.PlaySpine("back", "animation");
        pos0 = animal.mRtran.anchoredPosition3D + new Vector3(0, 10, 0);
        pos1 = new Vector3(936, -64, 0);
        for (float i = 0; i < 1; i += 0.003f)
        {
            animal.mRtran.anchoredPosition = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * i));
            animal.UpdateSize_Up2Down(0.2f, 0.7f, 22.0f);

            foot_time++;
            if (foot_time == 15)
            {
                CreateFoot(animal.mdata_id, -60, animal.mRtran.anchoredPosition3D + new Vector3(0,25, 0), animal.mRtran.localScale.x, 20);
                foot_time = 0;
            }
            yield return new WaitForSeconds(0.01f);

        }

        // With a threshold of 15, a start of -50 leaves 65 ticks before the first print.
        foot_time = -50;
        animal = SnowPainterCtl.instance.GetAnimal(3);
        animal.transform.SetParent(mRtranBack);
        animal.PlaySpine("face", "Walk");
        animal.mRtran.anchoredPosition = new Vector2(-496, -101);
        while (animal.mRtran.anchoredPosition.y < 15)
        {
            animal.mRtran.anchoredPosition += new Vector2(0, 1.8f);
            animal.UpdateSize_Down2Up(0.15f, 0.2f, 22.0f);
            yield return new WaitForSeconds(0.01f);
        }
        animal.transform.SetParent(mRtranFront);
        pos0 = animal.mRtran.anchoredPosition3D;
        pos1 = pos0;
        pos1.y = -342;
        for (float i = 0; i < 1; i += 0.004f)
        {
            animal.mRtran.anchoredPosition = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * i - Mathf.PI * 0.5f) + 1);
            animal.UpdateSize_Up2Down(0.2f, 0.7f, 22.0f);

            foot_time++;
            if (foot_time == 15)
            {
                // These prints are also shifted 5 to the left of the anchor.
                CreateFoot(animal.mdata_id, 180, animal.mRtran.anchoredPosition3D + new Vector3(-5,25, 0), animal.mRtran.localScale.x, 40);
                foot_time = 0;
            }
            yield return new WaitForSeconds(0.01f);
        }

        StartCoroutine(TShowFoot(3));
        mSound = SnowPainterCtl.instance.mSound;
        mSound.PlayTipListDefaultAb(new List<string>() { "我是"+ApkInfo.GetTipsLastName(), "小狗"+ApkInfo.GetTipsLastName(), "我的脚印像"+ApkInfo.GetTipsLastName(), "梅花"+ApkInfo.GetTipsLastName()}, new List<float>() { 1.0f, 1.0f, 1.0f, 1.0f });

        animal.PlaySpine("ce", "Walk");
        pos0 = animal.mRtran.anchoredPosition3D + new Vector3(0, 0, 0);
        pos1 = pos0;
        pos1.x = 206.98f;
        for (float i = 0; i < 1; i += 0.006f)
        {
            animal.mRtran.anchoredPosition = Vector3.Lerp(pos0, pos1, i);
            animal.UpdateSize_Up2Down(0.2f, 0.7f, 22.0f);

            foot_time++;
            if (foot_time == 15)
            {
                CreateFoot(animal.mdata_id, -90, animal.mRtran.anchoredPosition3D + new Vector3(0, 30, 0), animal.mRtran.localScale.x, 20);
                foot_time = 0;
            }
            yield return new WaitForSeconds(0.01f);

        }

        animal.PlaySpine("back", "animation");
        pos0 = animal.mRtran.anchoredPosition3D + new Vector3(0, 10, 0);
        pos1 = new Vector3(936, -64, 0);
        for (float i = 0; i < 1; i += 0.003f)
        {
            animal.mRtran.anchoredPosition = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * i));
            animal.UpdateSize_Up2Down(0.2f, 0.7f, 22.0f);

            foot_time++;
            if (foot_time == 15)
            {
                CreateFoot(animal.mdata_id, -60, animal.mRtran.anchoredPosition3D + new Vector3(0, 25, 0), animal.mRtran.localScale.x, 20);
                foot_time = 0;
            }
            yield return new WaitForSeconds(0.01f);
        }

        // After the fourth exit, the screen is shown and the second level starts one second later.
        SnowPainterCtl.instance.ShowScreen();
        yield return new WaitForSeconds(1.0f);
        SnowPainterCtl.instance.ShowGuanka2();
    }
    /// <summary>
    /// Shows a dimmed overlay with a large footprint image for animal_id, whose sprite name is
    /// "foot_show" plus the id. It fades in, holds, pulses and fades out. Because each step waits
    /// at least 0.01 s, this lasts at least about 5.5 s: 0.2 fade-in, 4.3 hold, about 0.34 pulse,
    /// 0.5 pause and 0.2 fade-out.
    /// </summary>
    IEnumerator TShowFoot(int animal_id)
    {
        // Created once. mBack is sized 1734×960 to cover the backdrop.
        if (null == mFoot)
        {
            mBack = UguiMaker.newImage("mBack", transform, "public", "white", false);
            mFoot = UguiMaker.newImage("mFoot", transform, "snowpainter1_sprite", "foot_show0", false);
            mFoot.rectTransform.anchoredPosition = new Vector2(0, 0);
            mBack.rectTransform.sizeDelta = new Vector2(1734, 960);
        }

        // Moved to last sibling on every call, so both draw above the backdrop and the animals.
        // mBack goes first so that mFoot sits on top of it.
        mBack.transform.SetAsLastSibling();
        mFoot.transform.SetAsLastSibling();

        mFoot.sprite = ResManager.GetSprite("snowpainter1_sprite", "foot_show" + animal_id);
        // The image size follows each animal's sprite.
        mFoot.SetNativeSize();
        mFoot.color = new Color(1, 1, 1, 1);
        // 20 steps. i stops at about 0.95, so the loop never reaches full values, which is why the
        // colour is set explicitly afterwards.
        for (float i = 0; i < 1; i += 0.05f)
        {
            // A white sprite tinted black up to alpha 0.6 dims everything beneath it.
            mBack.color = Color.Lerp(new Color(0, 0, 0, 0), new Color(0, 0, 0, 0.6f), i);
            mFoot.color=Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), i);
            yield return new WaitForSeconds(0.01f);
        }
        mFoot.color = new Color(1, 1, 1, 1);

        yield return new WaitForSeconds(4.3f);

        // Pulses around the current scale: |sin(2πi)|·0.3 gives two bumps to base + 0.3, at i 0.25
        // and i 0.75, over about 34 steps.
        float scale = mFoot.transform.localScale.x;
        for (float i = 0; i < 1; i += 0.03f)
        {
            float s = Mathf.Abs(Mathf.Sin(Mathf.PI * 2 * i)) * 0.3f + scale;
            mFoot.transform.localScale = new Vector3(s, s, 1);
            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(0.5f);

        // Reverse fade using 1 − i. The last step leaves the foot alpha at about 0.05 and the back
        // at 0.03, so both are cleared explicitly afterwards.
        for (float i = 0; i < 1; i += 0.05f)
        {
            mBack.color = Color.Lerp(new Color(0, 0, 0, 0), new Color(0, 0, 0, 0.6f), 1 - i);
            mFoot.color = Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), 1 - i);

            yield return new WaitForSeconds(0.01f);
        }

        mFoot.color = new Color(1, 1, 1, 0);
        mBack.color = new Color(0, 0, 0, 0);
    }
}

/*
 * Controls the scene. It builds two level objects, shows the current level, and opens or closes a
 * pair of curtain images that slide in from the top and bottom. Start runs TStart, which creates
 * things lazily, shows the level, waits a second, opens the curtain and starts music the first
 * time only. Reset closes the curtain first and rebuilds one second later, so the swap happens out
 * of sight. It also keeps one SnowPainterAnimal per id, created on first request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using Spine;

public class SnowPainterCtl : BaseScene
{
    /// <summary>
    /// Static handle set in Awake, so other scene objects can reach this controller.
    /// </summary>
    public static SnowPainterCtl instance = null;

    public SoundManager mSound;
    public SnowPainterGuanka1 mGuanka1;
    public SnowPainterGuanka2 mGuanka2;

    private Image mScreen0;
    private Image mScreen1;

    public Dictionary<int, SnowPainterAnimal> mDicAnimals = new Dictionary<int, SnowPainterAnimal>();
    /// <summary>
    /// Current level number. TStart handles only 1 and 2, while ShowGuanka3 sets 3 and calls
    /// Show(3) directly.
    /// </summary>
    public int mdata_guanka = 1;

    public bool is_first_time = true;

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        mSceneType = SceneEnum.SnowPainter;
        CallLoadFinishEvent();
        StartCoroutine(TStart(true));
        // The snow effect prefab is placed 420 units above the centre.
        UguiMaker.InitGameObj(ResManager.GetPrefab("effect_xuehua", "effect_xuehua").gameObject, transform, "effect_xuehua", new Vector3(0,420,0), Vector3.one);
    }
    IEnumerator TStart(bool is_reset)
    {
        // A missing sound manager marks the first run. Later calls, such as from InvokeReset,
        // reuse the same level objects.
        if (null == mSound)
        {
            mSound = gameObject.AddComponent<SoundManager>();
            mSound.SetAbName("snowpainter_sound");
            mGuanka1 = UguiMaker.newGameObject("mGuanka1", transform).AddComponent<SnowPainterGuanka1>();
            mGuanka2 = UguiMaker.newGameObject("mGuanka2", transform).AddComponent<SnowPainterGuanka2>();

            RectTransform rect1 = mGuanka1.gameObject.GetComponent<RectTransform>();
            RectTransform rect2 = mGuanka2.gameObject.GetComponent<RectTransform>();
            // Anchors 0 to 1 with zero offsets stretch each level object to fill the parent rect.
            rect1.anchorMax = new Vector2(1, 1);
            rect1.anchorMin = new Vector2(0, 0);
            rect2.anchorMax = new Vector2(1, 1);
            rect2.anchorMin = new Vector2(0, 0);
            rect1.offsetMin = new Vector2(0, 0);
            rect1.offsetMax = new Vector2(0, 0);
            rect2.offsetMin = new Vector2(0, 0);
            rect2.offsetMax = new Vector2(0, 0);


        }
        switch (mdata_guanka)
        {
            case 1:
                mGuanka1.Show();
                break;
            case 2:
                mGuanka2.Show(2);
                break;
        }
        // The one-second wait lets the level build behind the closed curtain before HideScreen
        // opens it.
        yield return new WaitForSeconds(1f);
        HideScreen();
        if (is_first_time)
        {
            is_first_time = false;
            // is_first_time makes sure resets do not restart the background music.
            SoundManager.instance.PlayBgAsync("bgmusic_loop7", "bgmusic_loop7", 0.2f);
        }
    }
    #region 重置
    public void Reset()
    {
        ShowScreen();
        // The one-second delay roughly matches the curtain-close animation of about 20 steps at
        // 0.01 s or more each.
        Invoke("InvokeReset", 1);
    }
    public void InvokeReset()
    {
        mGuanka2.gameObject.SetActive(false);
        mdata_guanka = 1;
        StartCoroutine(TStart(true));
        TopTitleCtl.instance.Reset();
    }
    #endregion
    #region 跳关
    public void ShowGuanka2()
    {
        mGuanka2.gameObject.SetActive(true);
        mdata_guanka = 2;
        mGuanka2.Show(2);
    }
    public void ShowGuanka3()
    {
        mGuanka2.gameObject.SetActive(true);
        mdata_guanka = 3;
        mGuanka2.Show(3);
    }
    #endregion


    #region 小动物
    /// <summary>
    /// 获取小动物 id 0.biddy 1.horse 2.duck 3.dog
    /// </summary>
    public SnowPainterAnimal GetAnimal(int id)
    {
        SnowPainterAnimal snow_animal = null;
        // Animals are cached per id, so Init runs once per id and later calls just reactivate the
        // same object.
        if (mDicAnimals.ContainsKey(id))
        {
            snow_animal = mDicAnimals[id];
        }
        else
        {
            snow_animal = UguiMaker.newGameObject("animal"+id, transform, Vector3.zero, Vector3.one).AddComponent<SnowPainterAnimal>();
            snow_animal.Init(id);
            mDicAnimals.Add(id, snow_animal);
        }
        snow_animal.gameObject.SetActive(true);
        return snow_animal;
    }
    #endregion

    #region 屏幕上下关闭动画
    public void ShowScreen()
    {
        StartCoroutine("TScreenShow");
    }
    public void HideScreen()
    {
        // Skips when the curtain was never built or is already open, since the open height of 333
        // is below the 400 limit.
        if (null == mScreen0 || mScreen0.rectTransform.sizeDelta.y < 400)
            return;
        StartCoroutine("TScreenHide");
    }

    IEnumerator TScreenShow()
    {
        if (null == mScreen0)
        {
            mScreen0 = UguiMaker.newImage("mScreen0", transform, "snowpainter1_sprite", "screen0");
            mScreen1 = UguiMaker.newImage("mScreen1", transform, "snowpainter1_sprite", "screen1");
            mScreen0.type = Image.Type.Sliced;
            mScreen1.type = Image.Type.Sliced;
            mScreen0.rectTransform.pivot = new Vector2(0.5f, 0);
            mScreen1.rectTransform.pivot = new Vector2(0.5f, 1);
            // The bottom image pivots on its lower edge and the top one on its upper edge, so
            // growing sizeDelta.y closes them toward the centre.
            mScreen0.rectTransform.anchoredPosition = new Vector2(0, Common.gHeight * -0.5f-364f);
            mScreen1.rectTransform.anchoredPosition = new Vector2(0, Common.gHeight * 0.5f+409f);
            mScreen0.rectTransform.sizeDelta = new Vector2(1734, 364);
            mScreen1.rectTransform.sizeDelta = new Vector2(1734, 409);
        }
        float i = 0;
        while (i < 1)
        {
            // Sine easing over i from 0 to 1 in 0.05 steps. At i = 0.5, t ≈ 0.707 and the bottom
            // height ≈ 333 + 0.707 × 857 ≈ 939.
            float t = Mathf.Sin(1.5708f * i);
            mScreen0.rectTransform.sizeDelta = Vector2.Lerp(new Vector2(1423, 333), new Vector2(1423, 1190), t);
            mScreen1.rectTransform.sizeDelta = Vector2.Lerp(new Vector2(1423, 365), new Vector2(1423, 1250), t);
            yield return new WaitForSeconds(0.01f);
            i += 0.05f;
        }
        // Snaps to the exact closed sizes, since stepping i by float may stop short of 1.
        mScreen0.rectTransform.sizeDelta = new Vector2(1423, 1190);
        mScreen1.rectTransform.sizeDelta = new Vector2(1423, 1250);
    }
    IEnumerator TScreenHide()
    {
        float i = 0;
        while (i < 1)
        {
            // Adding π/2 turns the sine into a cosine, so t falls from 1 to 0 and the heights
            // shrink back to the open sizes.
            float t = Mathf.Sin(1.5708f * i + 1.5708f);
            mScreen0.rectTransform.sizeDelta = Vector2.Lerp(new Vector2(1423, 333), new Vector2(1423, 1190), t);
            mScreen1.rectTransform.sizeDelta = Vector2.Lerp(new Vector2(1423, 365), new Vector2(1423, 1250), t);
            yield return new WaitForSeconds(0.01f);
            i += 0.05f;
        }
        mScreen0.rectTransform.sizeDelta = new Vector2(1423, 333);
        mScreen1.rectTransform.sizeDelta = new Vector2(1423, 365);
    }
    #endregion
}

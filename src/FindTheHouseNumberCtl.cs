/*
 * Controls the scene and exposes itself through the static instance so that animals and other
 * objects can use its SoundManager. Start sets the scene type, signals that loading finished,
 * schedules Init one second later, and opens guanka1. GotoScene runs a coroutine that creates the
 * requested guanka object only if it is missing, calls Begin on it, and then destroys the other
 * one, so guanka1 and guanka2 do not persist together. Show/HideSmoothEffect slide a curtain image
 * down and back up with sine easing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class FindTheHouseNumberCtl : BaseScene {

    public static FindTheHouseNumberCtl instance;

    public SoundManager mSound;
    public FindTheHouseNumberGuanka1 mCtlGuanka1;
    public FindTheHouseNumberGuanka2 mCtlGuanka2;
    public FindTheHouseNumberGuanka3 mCtlGuanka3;
    Image mBu;

    void Awake()
    {
        // This is set in Awake so it exists before any Start, and the animal Say methods depend on
        // it.
        instance = this;
        mSound = gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("findthehousenumber_sound");
    }
    
	void Start () {
        mSceneType = SceneEnum.FindTheHouseNumber;
        this.CallLoadFinishEvent();
        // Init runs one second later by name, while guanka1 starts loading right away.
        Invoke("Init", 1);
        this.GotoScene("guanka1");
    }

    /// <summary>
    /// Going back to guanka1 also destroys guanka2 if it exists.
    /// </summary>
    public void Reset()
    {
        TopTitleCtl.instance.Reset();
        this.GotoScene("guanka1");
    }

    public void GotoScene(string scene)
    {
        StartCoroutine(TGotoScene(scene));
    }

    /// <summary>
    /// Only "guanka1" and "guanka2" are handled; any other string does nothing.
    /// </summary>
    IEnumerator TGotoScene(string scene)
    {
        switch (scene)
        {
            case "guanka1":
                if (null == mCtlGuanka1)
                {
                    mCtlGuanka1 = UguiMaker.newGameObject("mCtlGuanka1", transform).AddComponent<FindTheHouseNumberGuanka1>();
                    mCtlGuanka1.Init();
                    mCtlGuanka1.transform.SetAsFirstSibling();
                    // The 0.2 s wait happens only when the object was just created; an existing
                    // one begins at once.
                    yield return new WaitForSeconds(0.2f);
                }
                mCtlGuanka1.Begin();
                // The other guanka is destroyed only after the new one has begun, so both exist
                // briefly.
                if (null != mCtlGuanka2)
                {
                    Destroy(mCtlGuanka2.gameObject);
                    mCtlGuanka2 = null;
                }
                break;

            case "guanka2":
                if (null == mCtlGuanka2)
                {
                    mCtlGuanka2 = UguiMaker.newGameObject("mCtlGuanka2", transform).AddComponent<FindTheHouseNumberGuanka2>();
                    mCtlGuanka2.Init();
                    mCtlGuanka2.transform.SetAsFirstSibling();
                    yield return new WaitForSeconds(0.2f);
                }
                mCtlGuanka2.Begin();
                if (null != mCtlGuanka1)
                {
                    Destroy(mCtlGuanka1.gameObject);
                    mCtlGuanka1 = null;
                }
                break;


        }
    }

    public void Init()
    {
        TopTitleCtl.instance.Reset();
        // Background music goes through the static SoundManager.instance, not this scene's mSound.
        SoundManager.instance.PlayBgAsync("bgmusic_loop2", "bgmusic_loop2", 0.5f);
    }

    public void Update()
    {

    }

    public void ShowSmoothEffect()
    {
        mSound.PlayShortDefaultAb("拉幕布", 1f);
        StartCoroutine("TShowSmoothEffect");
    }

    public void HideSmoothEffect()
    {
        mSound.PlayShortDefaultAb("关幕布", 1f);
        StartCoroutine("THideSmoothEffect");
    }

    IEnumerator TShowSmoothEffect()
    {
        // The curtain and its trim are built on first use and kept for later shows and hides.
        if (null == mBu)
        {
            mBu = UguiMaker.newImage("mBu", transform, "findthehousenumber_sprite", "2bu0", false, LoadResourcesEnum.Ab);
            mBu.rectTransform.sizeDelta = new Vector2(1734, 960);
            mBu.type = Image.Type.Tiled;
            mBu.rectTransform.pivot = new Vector2(0.5f, 1f);
            mBu.rectTransform.anchoredPosition = new Vector2(0, 560);

            for (int i = 0; i < 4; i++)
            {
                Image png0 = UguiMaker.newImage("image", mBu.transform, "findthehousenumber_sprite", "2bu1", false, LoadResourcesEnum.Ab);
                png0.rectTransform.pivot = new Vector2(0.5f, 1f);
                png0.rectTransform.sizeDelta = new Vector2(388, 128);
                // png0 x is 388i + 194, giving 194, 582, 970, 1358; png1 x is 194 − 388i, giving
                // 194, −194, −582, −970.
                png0.rectTransform.anchoredPosition = new Vector2(i * 388 + 194f, mBu.rectTransform.sizeDelta.y * 0.5f);
                Image png1 = UguiMaker.newImage("image", mBu.transform, "findthehousenumber_sprite", "2bu1", false, LoadResourcesEnum.Ab);
                png1.rectTransform.pivot = new Vector2(0.5f, 1f);
                png1.rectTransform.sizeDelta = new Vector2(388, 128);
                png1.rectTransform.anchoredPosition = new Vector2(i * -388 - -194f, mBu.rectTransform.sizeDelta.y * 0.5f);
            }
        }
        Vector2 pos0 = new Vector3(0, Common.gHeight * 0.5f);
        // pos0 puts the top edge at half the screen height, and pos1 is one curtain height (960)
        // higher.
        Vector2 pos1 = new Vector3(0, Common.gHeight * 0.5f + mBu.rectTransform.sizeDelta.y);
        for(float i = 0; i < 1; i += 0.02f)
        {
            // Sine easing moves fast at first and slows near the end: at i = 0.5 it is about 71%
            // of the way. The 0.02 steps take about 50 waits.
            mBu.rectTransform.anchoredPosition = Vector2.Lerp(pos1, pos0, Mathf.Sin(Mathf.PI * 0.5f * i));
            yield return new WaitForSeconds(0.01f);
        }
        mBu.rectTransform.anchoredPosition = pos0;
    }

    IEnumerator THideSmoothEffect()
    {
        // mBu must already exist from an earlier ShowSmoothEffect, because this coroutine never
        // creates it.
        Vector2 pos0 = new Vector3(0, Common.gHeight * 0.5f);
        Vector2 pos1 = new Vector3(0, Common.gHeight * 0.5f + mBu.rectTransform.sizeDelta.y);
        for (float i = 0; i < 1; i += 0.02f)
        {
            mBu.rectTransform.anchoredPosition = Vector2.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * i));
            yield return new WaitForSeconds(0.01f);
        }
        // This snaps to fully raised, since the loop stops just short of i = 1.
        mBu.rectTransform.anchoredPosition = pos1;
    }

}

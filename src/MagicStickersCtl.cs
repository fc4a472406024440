/*
 * Runs one scene as a singleton reached through Get. Awake registers it and adds a sound manager.
 * Start creates the guide and, after short delays, resets the title and starts the background
 * music. StartGuanka switches levels by creating the requested level object first and removing the
 * others 0.2 s later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;
using System;
using System.Security.Cryptography;
using Spine.Unity;
using UnityEngine.SceneManagement;

public class MagicStickersCtl : MonoBehaviour
{
    [HideInInspector]
    public SoundManager mSound;
    [HideInInspector]
    public MagicStickersGuanka1 mGuanka1;
    [HideInInspector]
    public MagicStickersGuanka2 mGuanka2;
    [HideInInspector]
    public MagicStickersGuide mGuide;
    static MagicStickersCtl instance = null;

    void Awake()
    {
        instance = this;
        mSound = gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("MagicStickers_sound".ToLower());

    }


    IEnumerator TStart()
    {
        mGuide = UguiMaker.newGameObject("mGuide1", transform).AddComponent<MagicStickersGuide>();
        yield return new WaitForSeconds(0.2f);
        TopTitleCtl.instance.Reset();
        yield return new WaitForSeconds(1);
        mSound.PlayBg("bgmusic_loop1", "bgmusic_loop1", 0.2f);

    }


    public void Reset()
    {
        TopTitleCtl.instance.Reset();
        StartGuanka(1);
    }
    void Start()
    {
        StartCoroutine(TStart());
    }
    public int guanka = 1;
    public static MagicStickersCtl Get()
    {
        return instance;
    }


    public void StartGuanka(int _guanka)
    {
        StartCoroutine(TKillGuanka(_guanka));
    }
    
    /// <summary>
    /// guanka is set before the delay, so the destroy checks compare against the latest request.
    /// Example: StartGuanka(2) while level 1 is live creates guanka2, and after 0.2 s mGuanka1 is
    /// destroyed because guanka is not 1. The guide is destroyed on every switch, and levels other
    /// than 1 and 2 create nothing.
    /// </summary>
    IEnumerator TKillGuanka(int _guanka)
    {
        guanka = _guanka;
        MagicStickersGuanka1 oldGuanka1 = mGuanka1;
        switch (guanka)
        {
            case 1:
                mGuanka1 = UguiMaker.newGameObject("guanka1", transform).AddComponent<MagicStickersGuanka1>();
                break;
            case 2:
                mGuanka2 = UguiMaker.newGameObject("guanka2", transform).AddComponent<MagicStickersGuanka2>();
                break;

        }
        yield return new WaitForSeconds(0.2f);
        if (oldGuanka1 != null && oldGuanka1 != mGuanka1)
        {
            Destroy(oldGuanka1.gameObject);
        }
        if (mGuanka1 != null && guanka != 1)
        {
            Destroy(mGuanka1.gameObject);
        }
        if (mGuanka2 != null && guanka != 2)
        {
            Destroy(mGuanka2.gameObject);
        }
        if (null != mGuide)
        {
            Destroy(mGuide.gameObject);
        }

    }
}

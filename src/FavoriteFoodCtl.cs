/*
 * Scene controller for the favorite-food game. Awake registers the single instance returned by Get
 * and sets up a SoundManager plus two looping footstep AudioSources. Start draws the background
 * and runs TStart. StartGuanka destroys the current level object and builds a FavoriteFoodGuanka1
 * for level 1, and Reset restarts at level 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 喜欢吃的食物
/// </summary>
public class FavoriteFoodCtl : MonoBehaviour
{
    private static FavoriteFoodCtl instance = null;

    [HideInInspector] public SoundManager mSound;
    [HideInInspector] public FavoriteFoodGuanka1 mGuanka1;

    public AudioSource mAudioRunFast;
    public AudioSource mAudioRunLow;

    public int guanka = 1;

    //单例
    private void Awake()
    {
        // Get returns null until this Awake runs, and a second controller would overwrite the
        // first.
        instance = this;

        mSound = this.gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("FavoriteFood_sound".ToLower());

        mAudioRunFast = this.gameObject.AddComponent<AudioSource>();
        mAudioRunLow = this.gameObject.AddComponent<AudioSource>();
        mAudioRunFast.clip = ResManager.GetClip("favoritefood_sound", "草地走路快");
        mAudioRunLow.clip = ResManager.GetClip("favoritefood_sound", "草地走路慢");
        mAudioRunFast.loop = true;
        mAudioRunLow.loop = true;
        // Both sources are only prepared here; nothing in this class starts them.
        mAudioRunFast.playOnAwake = false;
        mAudioRunLow.playOnAwake = false;
    }

    public static FavoriteFoodCtl Get()
    {
        return instance;
    }

    private void Start()
    {
        UguiMaker.newRawImage("bg", this.transform, "favoritefood_texture", "bg", false);
        StartCoroutine(TStart());
    }

    /// <summary>
    /// Timeline: level 1 is created at once, the title resets at 0.2 s, and background music starts
    /// at 1.2 s.
    /// </summary>
    IEnumerator TStart()
    {
        StartGuanka(1);
        yield return new WaitForSeconds(0.2f);
        TopTitleCtl.instance.Reset();//播放语音

        yield return new WaitForSeconds(1);
        mSound.PlayBg("bgmusic_loop10", "bgmusic_loop10", 1);
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        TopTitleCtl.instance.Reset();
        StartGuanka(1);//重开第一版游戏
    }


    /// <summary>
    /// 开启关卡
    /// </summary>
    public void StartGuanka(int _guanka)
    {
        StartCoroutine(TKillGuanka(_guanka));
    }

    /// <summary>
    /// No yield comes before the body, so it all runs inside the StartCoroutine call. Destroy takes
    /// effect at the end of the frame, so the old level still exists while the new one is built.
    /// Only 1 builds a level.
    /// </summary>
    IEnumerator TKillGuanka(int _guanka)
    {
        guanka = _guanka;
        if (null != mGuanka1) GameObject.Destroy(mGuanka1.gameObject);

        //创建关卡
        switch (guanka)
        {
            case 1:
                mGuanka1 = UguiMaker.newGameObject("guanka1", this.transform).AddComponent<FavoriteFoodGuanka1>();
                break;
        }
        yield break;
    }

}

/*
 * Plays audio on five AudioSources added to the same object. One source is for short effects,
 * where clips may overlap. One is a tip source that holds one clip at a time. One is an exclusive
 * source where each new clip replaces the old. Two are looping background sources. Clips come from
 * ResManager by sound-bundle and clip name: the *DefaultAb methods use the bundle set by
 * SetAbName, and the single-name overloads of PlayShort and PlayOnly use the common bundle. Tip
 * lists and async background loads run as coroutines whose handles are kept, so a newer request
 * can stop them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 声音管理。场景里的全局物体上有一个（instance / Get() 总是返回它），
/// 各个游戏再给自己加一个并 SetAbName 设置本游戏的声音包。
/// 几个声道：短音效（可叠加）、语音提示（同一时间一句，可按列表顺序播放）、
/// 独占声道（拖动、走路等，可循环）、背景音乐两个
/// </summary>
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// 全局的声音管理（第一个创建的，即场景里的全局物体）
    /// </summary>
    public static SoundManager instance = null;
    /// <summary>
    /// Returns the first manager that woke, or null before any wakes or after that one is
    /// destroyed.
    /// </summary>
    public static SoundManager Get()
    {
        return instance;
    }

    /// <summary>
    /// 公共音效包（按钮、进入、出现等通用音效）
    /// </summary>
    const string m_common_ab = "a_default_sound";
    /// <summary>
    /// 本游戏的声音包，*DefaultAb 方法用它
    /// </summary>
    string m_ab_name = m_common_ab;

    /// <summary>
    /// 语音提示声道
    /// </summary>
    public AudioSource mComSoundTip;
    /// <summary>
    /// Shared by all PlayShort calls; PlayOneShot lets clips overlap, and StopOnly(true) cuts them
    /// all at once.
    /// </summary>
    AudioSource mComSoundShort;
    AudioSource mComSoundOnly;
    AudioSource mComSoundBg;
    AudioSource mComSoundBg2;

    //正在顺序播放的提示列表
    Coroutine m_tip_list = null;
    //正在异步加载的背景音乐
    Coroutine m_bg_async = null;

    //上一次的背景音乐，PlayBg() 用来继续播放
    string m_bg_ab = string.Empty;
    /// <summary>
    /// Set by SetBg even when the clip was not found; PlayBg() skips only while this is empty.
    /// </summary>
    string m_bg_clip = string.Empty;
    float m_bg_volume = 1;

    /// <summary>
    /// 是否正在播放语音提示（包括提示列表还没播完）
    /// </summary>
    public bool is_playing_tip
    {
        get
        {
            // A running list counts as playing even in the gap between its clips, when the tip
            // source itself is idle.
            if (null != m_tip_list)
                return true;
            return null != mComSoundTip && mComSoundTip.isPlaying;
        }
    }

    void Awake()
    {
        // Only the first manager becomes global; per-game managers added later leave it pointing
        // at the first.
        if (null == instance)
            instance = this;
        InitSource();
    }

    void OnDestroy()
    {
        // Only the global manager clears the static field, so destroying a per-game manager leaves
        // it intact.
        if (this == instance)
            instance = null;
    }

    void InitSource()
    {
        // The tip source doubles as the flag that all five sources exist, so repeated calls do
        // nothing.
        if (null != mComSoundTip)
            return;
        mComSoundTip = NewSource();
        mComSoundShort = NewSource();
        mComSoundOnly = NewSource();
        mComSoundBg = NewSource();
        mComSoundBg.loop = true;
        mComSoundBg2 = NewSource();
        mComSoundBg2.loop = true;
    }
    AudioSource NewSource()
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.playOnAwake = false;
        return source;
    }

    /// <summary>
    /// 设置本游戏的声音包
    /// </summary>
    public void SetAbName(string ab_name)
    {
        m_ab_name = ab_name;
    }

    #region 短音效
    /// <summary>
    /// 公共音效包里的短音效
    /// </summary>
    public void PlayShort(string clip_name, float volume = 1)
    {
        PlayShort(m_common_ab, clip_name, volume);
    }
    public void PlayShort(string ab_name, string clip_name, float volume = 1)
    {
        InitSource();
        AudioClip clip = ResManager.GetClip(ab_name, clip_name);
        if (null == clip)
            return;
        // PlayOneShot layers the clip over ones still playing on this source and leaves
        // source.clip unchanged.
        mComSoundShort.PlayOneShot(clip, volume);
    }
    public void PlayShortDefaultAb(string clip_name, float volume = 1)
    {
        PlayShort(m_ab_name, clip_name, volume);
    }
    #endregion

    #region 语音提示
    /// <summary>
    /// 播放一句提示，立即替换正在播的那句（mComSoundTip.clip 马上就是这一句）。
    /// isremove 为 true 时同时取消还没播完的提示列表，否则列表在这句播完后接着播
    /// </summary>
    public void PlayTip(string ab_name, string clip_name, float volume = 1, bool isremove = false)
    {
        InitSource();
        // Without isremove, the list coroutine keeps waiting while this clip plays, then goes on
        // with its next item.
        if (isremove)
            StopTipList();
        AudioClip clip = ResManager.GetClip(ab_name, clip_name);
        // The source is stopped and its clip replaced even when the lookup returned null, so a
        // missing clip still silences the previous tip.
        mComSoundTip.Stop();
        mComSoundTip.loop = false;
        mComSoundTip.clip = clip;
        mComSoundTip.volume = volume;
        if (null != clip)
            mComSoundTip.Play();
    }
    public void PlayTipDefaultAb(string clip_name, float volume = 1, bool isremove = false)
    {
        PlayTip(m_ab_name, clip_name, volume, isremove);
    }
    /// <summary>
    /// 随机播放其中一句
    /// </summary>
    public void PlayTipRandomDefaultAb(List<string> clip_names, float volume = 1, bool isremove = false)
    {
        if (null == clip_names || 0 == clip_names.Count)
            return;
        // Random.Range with int bounds excludes the max, so the index runs from 0 to Count-1.
        PlayTipDefaultAb(clip_names[UnityEngine.Random.Range(0, clip_names.Count)], volume, isremove);
    }

    /// <summary>
    /// 按顺序播放一串提示，ab_names 与 clip_names 一一对应（volumes 为空时音量都是1）。
    /// 替换之前的提示列表；isremove 为 true 时马上打断正在播的那句，否则等它播完再开始
    /// </summary>
    public void PlayTipList(List<string> ab_names, List<string> clip_names, bool isremove = false)
    {
        PlayTipList(ab_names, clip_names, null, isremove);
    }
    public void PlayTipList(List<string> ab_names, List<string> clip_names, List<float> volumes, bool isremove = false)
    {
        InitSource();
        // Only one list runs at a time; the old coroutine is stopped before the new one starts.
        StopTipList();
        // Without isremove the current tip is left to finish, since the coroutine waits on
        // isPlaying before its first clip.
        if (isremove)
            mComSoundTip.Stop();
        m_tip_list = StartCoroutine(TPlayTipList(ab_names, clip_names, volumes, null));
    }
    public void PlayTipListDefaultAb(List<string> clip_names, List<float> volumes, bool isremove = false)
    {
        List<string> ab_names = new List<string>();
        // One bundle entry per clip, since TPlayTipList indexes both lists with the same i.
        for (int i = 0; i < clip_names.Count; i++)
            ab_names.Add(m_ab_name);
        PlayTipList(ab_names, clip_names, volumes, isremove);
    }
    /// <summary>
    /// 同一个声音包里的一串声音按顺序播放（在提示声道上），播完后回调
    /// </summary>
    public void PlaySoundList(string ab_name, List<string> clip_names, Action callback = null)
    {
        InitSource();
        StopTipList();
        List<string> ab_names = new List<string>();
        for (int i = 0; i < clip_names.Count; i++)
            ab_names.Add(ab_name);
        m_tip_list = StartCoroutine(TPlayTipList(ab_names, clip_names, null, callback));
    }
    /// <summary>
    /// Waits for the tip source to go idle before each item, so a tip started by PlayTip in between
    /// plays first and the list resumes after it. Missing clips are skipped without a pause, and
    /// items past the end of volumes play at 1. For example, with volumes {0.5} and three clips,
    /// the first plays at 0.5 and the other two at 1.
    /// </summary>
    IEnumerator TPlayTipList(List<string> ab_names, List<string> clip_names, List<float> volumes, Action callback)
    {
        for (int i = 0; i < clip_names.Count; i++)
        {
            //等上一句（或被插进来的提示）播完
            while (mComSoundTip.isPlaying)
                yield return null;

            AudioClip clip = ResManager.GetClip(ab_names[i], clip_names[i]);
            if (null == clip)
                continue;
            mComSoundTip.loop = false;
            mComSoundTip.clip = clip;
            mComSoundTip.volume = null != volumes && i < volumes.Count ? volumes[i] : 1;
            mComSoundTip.Play();
            yield return null;
        }
        // Waits for the last clip too, so the handle reset and the callback happen only once the
        // list has fully ended.
        while (mComSoundTip.isPlaying)
            yield return null;

        // Cleared before invoking the callback, so a list started from inside the callback keeps
        // its own handle.
        m_tip_list = null;
        if (null != callback)
            callback();
    }
    void StopTipList()
    {
        if (null != m_tip_list)
        {
            StopCoroutine(m_tip_list);
            m_tip_list = null;
        }
    }
    /// <summary>
    /// 停止语音提示（包括提示列表）
    /// </summary>
    public void StopTip()
    {
        StopTipList();
        if (null != mComSoundTip)
            mComSoundTip.Stop();
    }
    #endregion

    #region 独占声道
    /// <summary>
    /// 独占声道：同一时间只有一个声音，新的替换旧的
    /// </summary>
    public void PlayOnly(string clip_name, float volume = 1)
    {
        PlayOnly(m_common_ab, clip_name, volume);
    }
    public void PlayOnly(string ab_name, string clip_name, float volume = 1, bool loop = false)
    {
        InitSource();
        AudioClip clip = ResManager.GetClip(ab_name, clip_name);
        // As with tips, the old sound stops even when the new clip is missing.
        mComSoundOnly.Stop();
        mComSoundOnly.clip = clip;
        mComSoundOnly.volume = volume;
        mComSoundOnly.loop = loop;
        if (null != clip)
            mComSoundOnly.Play();
    }
    public void PlayOnlyDefaultAb(string clip_name, float volume = 1, bool loop = false)
    {
        PlayOnly(m_ab_name, clip_name, volume, loop);
    }
    public bool IsPlayingOnly()
    {
        return null != mComSoundOnly && mComSoundOnly.isPlaying;
    }
    /// <summary>
    /// 停止独占声道；stop_short 为 true 时短音效也一起停
    /// </summary>
    public void StopOnly(bool stop_short = false)
    {
        if (null != mComSoundOnly)
            mComSoundOnly.Stop();
        if (stop_short && null != mComSoundShort)
            mComSoundShort.Stop();
    }
    #endregion

    #region 背景音乐
    /// <summary>
    /// 继续播放上一次的背景音乐
    /// </summary>
    public void PlayBg()
    {
        // Nothing to resume until some background request has been made.
        if (string.IsNullOrEmpty(m_bg_clip))
            return;
        PlayBg(m_bg_ab, m_bg_clip, m_bg_volume);
    }
    /// <summary>
    /// 背景音乐，每首在与它同名的声音包里
    /// </summary>
    public void PlayBg(string clip_name)
    {
        PlayBg(clip_name, clip_name);
    }
    public void PlayBg(string ab_name, string clip_name, float volume = 1)
    {
        InitSource();
        // Cancels a pending async load so it cannot replace this clip when it finishes later.
        StopBgAsync();
        AudioClip clip = ResManager.GetClip(ab_name, clip_name);
        SetBg(ab_name, clip_name, volume, clip);
    }
    /// <summary>
    /// 异步加载背景音乐，加载完再播
    /// </summary>
    public void PlayBgAsync(string ab_name, string clip_name, float volume = 1)
    {
        InitSource();
        StopBgAsync();
        m_bg_async = StartCoroutine(TPlayBgAsync(ab_name, clip_name, volume));
    }
    /// <summary>
    /// Loads either from Resources under ResCopy/sound/&lt;bundle&gt;/&lt;clip&gt; or from the
    /// sound/&lt;bundle&gt; asset bundle, depending on the load mode. If the bundle is absent the
    /// clip stays null, and SetBg then stops the music but still records the request.
    /// </summary>
    IEnumerator TPlayBgAsync(string ab_name, string clip_name, float volume)
    {
        AudioClip clip = null;
        if (LoadResourcesEnum.ResCopy == ApkInfo.g_load_res_type)
        {
            ResourceRequest req = Resources.LoadAsync<AudioClip>("ResCopy/sound/" + ab_name + "/" + clip_name);
            yield return req;
            clip = req.asset as AudioClip;
        }
        else
        {
            AssetBundle ab = ABData.GetAb("sound/" + ab_name);
            if (null != ab)
            {
                AssetBundleRequest req = ab.LoadAssetAsync<AudioClip>(clip_name);
                yield return req;
                clip = req.asset as AudioClip;
            }
        }
        // The load has finished, so the handle no longer needs stopping.
        m_bg_async = null;
        SetBg(ab_name, clip_name, volume, clip);
    }
    void SetBg(string ab_name, string clip_name, float volume, AudioClip clip)
    {
        m_bg_ab = ab_name;
        m_bg_clip = clip_name;
        m_bg_volume = volume;

        // Asking for the clip that is already playing only updates the volume, so the loop does
        // not restart from its beginning.
        if (mComSoundBg.clip == clip && mComSoundBg.isPlaying)
        {
            mComSoundBg.volume = volume;
            return;
        }
        mComSoundBg.Stop();
        mComSoundBg.clip = clip;
        mComSoundBg.volume = volume;
        mComSoundBg.loop = true;
        if (null != clip)
            mComSoundBg.Play();
    }
    void StopBgAsync()
    {
        if (null != m_bg_async)
        {
            StopCoroutine(m_bg_async);
            m_bg_async = null;
        }
    }
    public void StopBg()
    {
        StopBgAsync();
        if (null != mComSoundBg)
            mComSoundBg.Stop();
    }
    /// <summary>
    /// 第二个背景音乐声道
    /// </summary>
    public void StopBg2()
    {
        if (null != mComSoundBg2)
            mComSoundBg2.Stop();
    }
    #endregion
}

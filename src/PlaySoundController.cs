/*
 * Plays audio through up to three AudioSources, each added to this object on first use. The
 * background source loops and the speech source stops the current clip before starting a new one.
 * The short-effect source uses PlayOneShot, so its effects overlap. A tip coroutine is tracked so
 * a new tip, or StopTipSound, ends the running one together with its speech.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 游戏自己的声音控制（KnowTheSize、LineUpBall 加在场景控制上）：
/// 背景音乐、语音（同一时间一句）、短音效（可叠加），以及一段可打断的语音提示协程
/// </summary>
public class PlaySoundController : MonoBehaviour
{
    AudioSource mBgSource;
    AudioSource mSoundSource;
    AudioSource mSortSource;
    //正在播放的语音提示协程
    Coroutine mTipRoutine = null;

    AudioSource NewSource()
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        // Turning off playOnAwake keeps a freshly added source from starting by itself.
        source.playOnAwake = false;
        return source;
    }

    /// <summary>
    /// 循环播放背景音乐
    /// </summary>
    public void PlayBGSound(string ab_name, string clip_name, float volume)
    {
        if (null == mBgSource)
            mBgSource = NewSource();
        // The same source is reused, so a new background replaces the old one and restarts from
        // the beginning.
        mBgSource.clip = ResManager.GetClip(ab_name, clip_name);
        mBgSource.volume = volume;
        mBgSource.loop = true;
        mBgSource.Play();
    }

    /// <summary>
    /// 语音：新的一句打断上一句
    /// </summary>
    public void PlaySound(AudioClip clip, float volume = 1f)
    {
        if (null == mSoundSource)
            mSoundSource = NewSource();
        mSoundSource.Stop();
        mSoundSource.clip = clip;
        mSoundSource.volume = volume;
        mSoundSource.Play();
    }

    /// <summary>
    /// 短音效，可以叠加
    /// </summary>
    public void PlaySortSound(AudioClip clip, float volume = 1f)
    {
        if (null == mSortSource)
            mSortSource = NewSource();
        mSortSource.PlayOneShot(clip, volume);
    }
    public void PlaySortSound(string ab_name, string clip_name, float volume = 1f)
    {
        PlaySortSound(ResManager.GetClip(ab_name, clip_name), volume);
    }

    /// <summary>
    /// 播放语音提示（一段协程，比如关卡的 iePlaySoundTip），先停掉上一段
    /// </summary>
    public void PlayTipSound(IEnumerator tip)
    {
        StopTipSound();
        mTipRoutine = StartCoroutine(tip);
    }

    public void StopTipSound()
    {
        if (null != mTipRoutine)
        {
            StopCoroutine(mTipRoutine);
            mTipRoutine = null;
        }
        // Stopping the coroutine alone would leave a clip that has already started still playing,
        // so speech is stopped as well.
        StopSound();
    }

    public void StopSound()
    {
        if (null != mSoundSource)
            mSoundSource.Stop();
    }
}

/*
 * Base component for UI scenes: it holds the scene kind and disposal flag that SceneManager tracks
 * it by, and owns a looping background track that plays only when the student's background-music
 * setting is 1.
 */
using LitJson;
using UnityEngine;
using System;

//Scene基类
public class SceneBase : MonoBehaviour
{
    public SceneBaseEnum Scene;
    /// <summary>
    /// When true, SceneManager destroys this scene instead of hiding it once another scene is
    /// requested.
    /// </summary>
    public bool IsDestroy;
    public Action CallbackReturn;
    AudioSource mBgMusic;


    protected virtual void OnEnable() {
    }
    protected virtual void OnDisable() {
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    public void PlayBgMusic(){
        if (1 == StudentInfo.Get().backgroundMusic)
        {
            Debug.Log("播放——背景音乐+");
            //背景音乐
           if (null == mBgMusic) {
                mBgMusic = gameObject.AddComponent<AudioSource>();
                mBgMusic.clip = ResManager.GetClipInResources("train_back");
                mBgMusic.volume = 0.5f;
                mBgMusic.loop = true;
            }
            mBgMusic.Play();
        }
        else {
            Debug.Log("请到设置中心打开背景音乐");
            StopBgMusic();
        }
    }

    /// <summary>
    /// 停止背景音乐
    /// </summary>
    public void StopBgMusic() {
        Debug.Log("暂停——背景音乐");
        // If PlayBgMusic never created a source, this returns before SoundManager.StopBg is
        // reached.
        if (null == mBgMusic)
        {
            return;
        }
        mBgMusic.Stop();
        SoundManager.instance.StopBg();
    }
}

/*
 * Plays a clip from a bundle when the object is clicked. The AudioSource is added on the first
 * click and reused after that; StopSound stops it.
 */
using UnityEngine;

/// <summary>
/// 给文字/图片加上读音：点一下播放 mAbName 包里的 mClipName（预制体里设置），StopSound 停止
/// </summary>
public class AddAudioButton : MonoBehaviour
{
    public string mAbName = "training_sound";
    public string mClipName = string.Empty;
    AudioSource mSource;

    void Start()
    {
        EventTriggerListener.Get(gameObject).onClick = OnClk;
    }

    void OnClk(GameObject go)
    {
        if (string.IsNullOrEmpty(mClipName))
            return;
        if (null == mSource)
            mSource = gameObject.AddComponent<AudioSource>();
        mSource.clip = ResManager.GetClip(mAbName, mClipName);
        mSource.Play();
    }

    public void StopSound()
    {
        // Calling StopSound before any click does nothing, because no AudioSource has been added
        // yet.
        if (null != mSource)
            mSource.Stop();
    }
}

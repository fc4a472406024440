/*
 * Plays the sound named in a clicked icon's data; objects without TujianIcon or without data are
 * ignored.
 */
using UnityEngine;

/// <summary>
/// 图鉴：点击图鉴图标时播放该条目的读音。
/// </summary>
public class TujianCtrl : MonoBehaviour
{
    public void IconClick(GameObject go)
    {
        TujianIcon icon = go.GetComponent<TujianIcon>();
        if (null == icon || null == icon.mData)
            return;
        SoundManager.instance.PlayTip("tujian_sound", icon.mData.m_strSound1);
    }
}

/*
 * Gives static access to assets in AssetBundles by bundle name and asset name. Sprite, texture,
 * clip and prefab lookups go to ResManager, and one font is cached here.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
/// <summary>
///负责通过AssetBundle加载的资源
/// </summary>
public class ResAb {

    /// <summary>
    /// 字体 - kimi
    /// </summary>
    private static Font g_fontkimi;
    /// <summary>
    /// The font is loaded from the prefab_font bundle on first read and then cached; if the load
    /// returns null, the next read tries again.
    /// </summary>
    public static Font gFontKimi
    {
        get
        {
            if (null == g_fontkimi)
            {
                AssetBundle ab = ABData.GetAb("prefab_font");
                g_fontkimi = ab.LoadAsset<Font>("front_kimi");
            }
            return g_fontkimi;
        }
    }
    /// <summary>
    /// spriteAtlas 获得图集
    /// </summary>
    public static Sprite LoadSprite(string abName, string spriteName)
    {
        return ResManager.GetSprite(abName, spriteName, LoadResourcesEnum.Ab);
    }
    /// <summary>
    /// tex 获得图片
    /// </summary>
    public static Texture LoadTexture(string abName, string texName)
    {
        return ResManager.GetTexture(abName, texName, LoadResourcesEnum.Ab);
    }
    /// <summary>
    /// 获得音频
    /// </summary>
    public static AudioClip LoadClip(string abName, string clipName)
    {
        return ResManager.GetClip(abName, clipName);
    }
    /// <summary>
    /// 获得预制体prefab
    /// </summary>
    public static GameObject LoadPrefab(string abName, string prefabName)
    {
        return ResManager.GetPrefab(abName, prefabName);
    }
    /// <summary>
    /// Loads the prefab, then passes it with its parent, name, position and a scale of one to
    /// UguiMaker.InitGameObj before returning it.
    /// </summary>
    public static GameObject LoadPrefab(string abName, string prefabName, Transform _parent,Vector3 pos)
    {
        GameObject temp = LoadPrefab(abName, prefabName);
        UguiMaker.InitGameObj(temp, _parent, prefabName, pos, Vector3.one);
        return temp;
    }
}

/*
 * Loads sprites, textures, prefabs and sounds either from Resources/ResCopy or from asset bundles
 * fetched through ABData, taking the source from the caller or from ApkInfo.g_load_res_type. Only
 * sprites are cached, keyed by source, bundle and name, until CleanSprite. Textures and clips are
 * loaded again on each call, and the prefab getters return fresh instances.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 资源加载：AB包按类型放在持久化目录的 sprite/ texture/ sound/ prefab/ screenshort/ 下，
/// ResCopy方式从 Resources/ResCopy/类型/包名/资源名 读取
/// </summary>
public class ResManager
{
    //已经取出的图片，离开游戏时CleanSprite清掉
    static Dictionary<string, Sprite> m_sprites = new Dictionary<string, Sprite>();

    /// <summary>
    /// 按读取方式取资源
    /// </summary>
    static T Load<T>(string folder, string ab_name, string res_name, LoadResourcesEnum from) where T : Object
    {
        // Any value other than ResCopy reads from a bundle named folder/ab_name. For example,
        // GetSprite("public", "white") asks ABData for "sprite/public", and a bundle that is not
        // found gives null.
        switch (from)
        {
            case LoadResourcesEnum.ResCopy:
                return Resources.Load<T>("ResCopy/" + folder + "/" + ab_name + "/" + res_name);
            default:
                {
                    AssetBundle ab = ABData.GetAb(folder + "/" + ab_name);
                    if (null == ab)
                        return null;
                    return ab.LoadAsset<T>(res_name);
                }
        }
    }

    //sprite
    public static Sprite GetSprite(string ab_name, string sprite_name)
    {
        return GetSprite(ab_name, sprite_name, ApkInfo.g_load_res_type);
    }
    public static Sprite GetSprite(string ab_name, string sprite_name, LoadResourcesEnum from)
    {
        // The source is part of the key, so the same name read from Resources and from a bundle
        // stays as two entries, e.g. "Ab:public/white".
        string key = from.ToString() + ":" + ab_name + "/" + sprite_name;
        Sprite result = null;
        // A cached entry that Unity now reports as destroyed is loaded again and overwritten.
        if (m_sprites.TryGetValue(key, out result) && null != result)
            return result;

        result = Load<Sprite>("sprite", ab_name, sprite_name, from);
        // Misses are not cached, so a later call tries the load again.
        if (null != result)
            m_sprites[key] = result;
        return result;
    }
    /// <summary>
    /// 清掉图片缓存
    /// </summary>
    public static void CleanSprite()
    {
        m_sprites.Clear();
    }

    //texture
    public static Texture GetTexture(string ab_name, string texture_name)
    {
        return GetTexture(ab_name, texture_name, ApkInfo.g_load_res_type);
    }
    public static Texture GetTexture(string ab_name, string texture_name, LoadResourcesEnum from)
    {
        return Load<Texture>("texture", ab_name, texture_name, from);
    }
    /// <summary>
    /// 返回可读写的贴图副本（修改像素不影响包里的原图）
    /// </summary>
    public static Texture2D GetTexture2D(string ab_name, string texture_name)
    {
        Texture2D src = Load<Texture2D>("texture", ab_name, texture_name, ApkInfo.g_load_res_type);
        if (null == src)
            return null;
        // The copy is RGBA32 without mipmaps; GetPixels needs the source texture to be readable.
        Texture2D result = new Texture2D(src.width, src.height, TextureFormat.RGBA32, false);
        result.name = src.name;
        result.SetPixels(src.GetPixels());
        // Apply uploads the copied pixels to the GPU; later SetPixel changes also need their own
        // Apply.
        result.Apply();
        return result;
    }
    /// <summary>
    /// 游戏截图，放在 screenshort/ 下
    /// </summary>
    public static Texture GetScreenShort(string ab_name, string texture_name, LoadResourcesEnum from)
    {
        return Load<Texture>("screenshort", ab_name, texture_name, from);
    }

    //prefab
    /// <summary>
    /// 返回新的实例
    /// </summary>
    public static GameObject GetPrefab(string ab_name, string prefab_name)
    {
        GameObject obj = Load<GameObject>("prefab", ab_name, prefab_name, ApkInfo.g_load_res_type);
        if (null == obj)
            return null;
        return Object.Instantiate(obj) as GameObject;
    }
    /// <summary>
    /// 返回新的实例，放到_parent下，位置归零、缩放为1
    /// </summary>
    public static GameObject GetPrefab(string ab_name, string prefab_name, Transform _parent)
    {
        GameObject obj = GetPrefab(ab_name, prefab_name);
        if (null != obj)
        {
            // SetParent keeps the world position here, so local position and scale are reset
            // afterwards; rotation is left as instantiated.
            obj.transform.SetParent(_parent);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
        }
        return obj;
    }
    /// <summary>
    /// 从Resources/folder/下实例化
    /// </summary>
    public static GameObject GetPrefabInResources(string folder, string prefab_name)
    {
        Object obj = Resources.Load(folder + "/" + prefab_name);
        if (null == obj)
            return null;
        // Anything that is not a GameObject comes back as null from the as-cast.
        return Object.Instantiate(obj) as GameObject;
    }

    //sound
    public static AudioClip GetClip(string ab_name, string sound_name)
    {
        return Load<AudioClip>("sound", ab_name, sound_name, ApkInfo.g_load_res_type);
    }
    public static AudioClip GetClipInResources(string sound_name)
    {
        return Resources.Load<AudioClip>("sound/" + sound_name);
    }
}

/*
 * Loads AssetBundles by relative path and keeps each loaded bundle in a static cache keyed by the
 * exact path string, so later calls with the same string reuse it. GetAb turns the path into a
 * file through FindFile, which looks in the persistent data folder before StreamingAssets.
 * UnloadAll unloads every cached bundle and empties the cache, so the next GetAb loads from disk
 * again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// AB包的加载与缓存。同一个AB包只加载一次（Unity不允许重复加载同一个包）
/// </summary>
public class ABData
{
    static Dictionary<string, AssetBundle> m_abs = new Dictionary<string, AssetBundle>();

    //AB包按类型放在这几个目录下（与UpdateDefaultAssetbundle建的目录一致）
    static string[] m_folders = new string[] { "prefab", "sprite", "texture", "sound", "screenshort" };

    /// <summary>
    /// 获得AB包
    /// </summary>
    /// <param name="ab_path">相对路径，如 "sprite/public"；没有目录时按名字在各个目录下找，如 "prefab_font"</param>
    public static AssetBundle GetAb(string ab_path)
    {
        AssetBundle ab = null;
        // A cached entry that compares equal to null counts as missing, and the bundle is loaded
        // again.
        if (m_abs.TryGetValue(ab_path, out ab) && null != ab)
        {
            return ab;
        }

        ab = AssetBundle.LoadFromFile(FindFile(ab_path));
        if (null != ab)
        {
            // Only successful loads are cached, so a failed load is tried again on the next call.
            m_abs[ab_path] = ab;
        }
        return ab;
    }

    /// <summary>
    /// 卸载全部缓存的AB包
    /// </summary>
    public static void UnloadAll()
    {
        foreach (AssetBundle ab in m_abs.Values)
        {
            if (null != ab)
                ab.Unload(false);
        }
        m_abs.Clear();
    }

    /// <summary>
    /// 先找持久化目录，再找包内StreamingAssets；都没有时用持久化目录下的路径
    /// </summary>
    static string FindFile(string ab_path)
    {
        string persistent = Application.persistentDataPath + "/";
        string streaming = Application.streamingAssetsPath + "/";

        List<string> rel = new List<string>();
        if (ab_path.Contains("/"))
        {
            rel.Add(ab_path);
        }
        else
        {
            // A bare name such as "prefab_font" produces the candidates prefab/prefab_font,
            // sprite/prefab_font and so on through screenshort/prefab_font, and finally
            // prefab_font at the root.
            for (int i = 0; i < m_folders.Length; i++)
                rel.Add(m_folders[i] + "/" + ab_path);
            rel.Add(ab_path);
        }

        for (int i = 0; i < rel.Count; i++)
        {
            if (File.Exists(persistent + rel[i]))
                return persistent + rel[i];
        }
        for (int i = 0; i < rel.Count; i++)
        {
            if (File.Exists(streaming + rel[i]))
                return streaming + rel[i];
        }
        // If no candidate exists in either folder, the first candidate under the persistent folder
        // is returned anyway, so LoadFromFile is given a path that does not exist.
        return persistent + rel[0];
    }
}

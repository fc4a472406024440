/*
 * Builds base folder strings that end in "/" from Unity's Application paths, recomputed on every
 * read.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 路径工具：两个路径都以分隔符结尾，直接拼接相对路径使用（如 "prefab/gameover"）
/// </summary>
public class PathTool
{
    /// <summary>
    /// 持久化目录：下载、拷贝来的AB包都放在这里，可用File读写
    /// </summary>
    public static string gPersistentDataPath
    {
        get
        {
            return Application.persistentDataPath + "/";
        }
    }

    /// <summary>
    /// 包内StreamingAssets目录，给WWW读取用的地址（安卓本身就是jar:file://，其它平台要加file://）
    /// </summary>
    public static string gStreamingAssets
    {
        get
        {
            if (Application.platform == RuntimePlatform.Android)
                return Application.streamingAssetsPath + "/";
            return "file://" + Application.streamingAssetsPath + "/";
        }
    }
}

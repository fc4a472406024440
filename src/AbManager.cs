using UnityEngine;
using System.Collections;

/// <summary>
/// AB包管理
/// </summary>
public class AbManager
{
    /// <summary>
    /// 卸载所有已加载的AB包（回到地图时调用），已经取出来的资源保留，下次用到时重新加载AB包
    /// </summary>
    public static void RemoveAllAb()
    {
        ABData.UnloadAll();
    }
}

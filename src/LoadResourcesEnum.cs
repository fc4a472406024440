using UnityEngine;
using System.Collections;

/// <summary>
/// 资源的读取方式
/// </summary>
public enum LoadResourcesEnum
{
    Ab,//下载(或从StreamingAssets拷贝)到持久化目录的AssetBundle里读取
    ResCopy,//拷贝到Resources/ResCopy下的资源，用Resources.Load读取
}

using UnityEngine;
using System.Collections;

/// <summary>
/// 找门牌号第三关(未启用)
/// </summary>
public class FindTheHouseNumberGuanka3 : MonoBehaviour
{
}

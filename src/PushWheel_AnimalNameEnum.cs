using UnityEngine;
using System.Collections;

/// <summary>
/// 推轮子:推车动物名(0..3,也是 pushwheel_prefab 里的预制体名)
/// </summary>
public enum PushWheel_AnimalNameEnum
{
    Bear,
    Elephant,
    Monkey,
    Rabbit,
}

/*
 * Works like level one, except that the item starts at a random tick from 1 upward and finishing
 * opens level three.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 第二关:物品的左边不在零刻度上,从物品左边对齐的刻度开始数,选出物品的长度
/// </summary>
public class EasyLenthMensGuanka2 : EasyLenthMensGuanka1
{
    protected override string TipSound { get { return "物品没有对齐零刻度，数一数有多长？"; } }

    /// <summary>
    /// 物品左边缘对齐1以上的刻度,右边缘不超出尺子(共18格)
    /// </summary>
    protected override int GetBegin(int length)
    {
        // For a 6-long item the bounds passed are 1 and 12.
        return Common.GetRandValue(1, 18 - length);
    }

    protected override void NextGuanka()
    {
        EasyLenthMensCtl.Get().StartGuanka(3);
    }
}

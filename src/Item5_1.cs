/*
 * Holds seven integer feature values set on the prefab, with no behaviour of its own.
 */
using UnityEngine;

/// <summary>
/// Game5_1 的物品特征（预制体里设置）：同一特征值相同的归一类
/// </summary>
public class Item5_1 : MonoBehaviour
{
    public int xing_xing;
    public int ling_zi;
    public int xiu_zi;
    public int mao_zi;
    public int yan_se;
    public int da_xiao;
    public int tiao_wen;
}

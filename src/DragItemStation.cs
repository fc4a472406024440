/*
 * Holds the items dropped on a target and lays them out: SortPosxByWidth spreads them across a
 * width at one height, and SortSiblingIndexByY reorders how the children are drawn by their
 * height.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 拖放的目标（带碰撞体，getMouseHitObj 找到它）。mItems 是放进来的物体，由题目自己加减
/// </summary>
public class DragItemStation : MonoBehaviour
{
    public List<DragItem> mItems = new List<DragItem>();

    /// <summary>
    /// mItems 在宽度width内横向均分排开，y为pos_y（站点本地坐标）
    /// </summary>
    public void SortPosxByWidth(float width, float pos_y)
    {
        List<Vector3> poss = CommonTrain.PosSortByWidth(width, mItems.Count, pos_y);
        for (int i = 0; i < mItems.Count; i++)
        {
            // Expects every entry in mItems to be non-null and the position list to hold one entry
            // per item.
            mItems[i].transform.localPosition = poss[i];
        }
    }

    /// <summary>
    /// 按y从高到低排子节点顺序：下面的后画，盖在上面的前面
    /// </summary>
    public void SortSiblingIndexByY()
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
            children.Add(transform.GetChild(i));
        // Sorts highest y first: children at y 50, -20 and 10 get indices 0, 2 and 1, so the lower
        // ones are drawn later, on top.
        children.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        for (int i = 0; i < children.Count; i++)
            children[i].SetSiblingIndex(i);
    }
}

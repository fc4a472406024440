using UnityEngine;

/// <summary>
/// 统计图的一根柱子（Game5_3）：整列带碰撞体可拖，m_num 是柱子的格数，柱子 mBar（底部为轴心）高 = 格数 * 每格高
/// </summary>
public class FormItem : MonoBehaviour
{
    public int m_num = 0;
    /// <summary>
    /// 柱子图，预制体里设置；没设置时用子节点 "bar"
    /// </summary>
    public RectTransform mBar;

    public void SetFormItemHeight(int num, float unit_height)
    {
        m_num = num;
        if (null == mBar)
            mBar = transform.Find("bar").GetComponent<RectTransform>();
        mBar.sizeDelta = new Vector2(mBar.sizeDelta.x, num * unit_height);
    }
}

/*
 * Centres the active children of this transform in a row. One pass totals their widths plus mSpace
 * between each pair; a second pass places each child from the left edge, adjusted for its pivot.
 */
using UnityEngine;

/// <summary>
/// 把激活的子节点从左到右依次排开（按各自宽度，整体居中）。
/// </summary>
public class RtranLayout : MonoBehaviour
{
    public float mSpace = 0;

    public void SortRtran_Horizontal()
    {
        float width = 0;
        int count = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf)
                continue;
            width += Width(child);
            count++;
        }
        width += mSpace * Mathf.Max(0, count - 1);
        // For example, widths 100, 50 and 100 with mSpace 10 total 270, so the centres land at
        // -85, 0 and 85.
        float x = -width * 0.5f;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf)
                continue;
            float w = Width(child);
            RectTransform rtran = child as RectTransform;
            float pivot = null == rtran ? 0.5f : rtran.pivot.x;
            child.localPosition = new Vector3(x + w * pivot, child.localPosition.y, child.localPosition.z);
            x += w + mSpace;
        }
    }

    static float Width(Transform child)
    {
        RectTransform rtran = child as RectTransform;
        if (null == rtran)
            return 0;
        UnityEngine.UI.Text text;
        // A Text child is measured by its preferred width, so the row follows the string length; a
        // plain Transform counts as zero width.
        return child.TryGetComponent(out text) ? text.preferredWidth : rtran.rect.width;
    }
}

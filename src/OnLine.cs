/*
 * Draws a straight line between two points with one stretched image whose pivot is at its
 * left-middle. The position is its start, the width its length and the z rotation its direction.
 * SetPosBegin pins the start to a point and resets the length to zero. While dragging,
 * UpdateLenthAngle aims the end at the pointer. SetPosEnd snaps the end to a point, so after it
 * mPoints holds exactly the start and the end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 两个 OnLinePoint 之间的连线：从起点画出，拖动时跟着手指，松手落在终点上就连上。
/// mPoints 里是已连上的端点（隐藏时清空）
/// </summary>
public class OnLine : MonoBehaviour
{
    public List<OnLinePoint> mPoints = new List<OnLinePoint>();
    RectTransform mRtran;

    public static OnLine Create(Transform parent, string atlas, string sprite)
    {
        Image img = UguiMaker.newImage("line", parent, atlas, sprite, false);
        img.raycastTarget = false;
        OnLine line = img.gameObject.AddComponent<OnLine>();
        line.mRtran = img.rectTransform;
        line.mRtran.pivot = new Vector2(0, 0.5f);
        line.mRtran.sizeDelta = new Vector2(0, 8);
        return line;
    }

    public void SetPosBegin(OnLinePoint point)
    {
        mPoints.Clear();
        mPoints.Add(point);
        // Converting the point's world position into the parent's space puts the line in the same
        // space as its own localPosition.
        transform.localPosition = transform.parent.InverseTransformPoint(point.transform.position);
        mRtran.sizeDelta = new Vector2(0, mRtran.sizeDelta.y);
        transform.SetAsLastSibling();
    }

    public void SetPosEnd(OnLinePoint point)
    {
        if (mPoints.Count > 1)
        {
            // Everything after the start point is dropped so repeated snapping does not pile up
            // end points.
            mPoints.RemoveRange(1, mPoints.Count - 1);
        }
        mPoints.Add(point);
        SetEnd(transform.parent.InverseTransformPoint(point.transform.position));
    }

    //拖动中：线的终点跟着手指
    public void UpdateLenthAngle()
    {
        SetEnd(Common.getMouseLocalPos(transform.parent));
    }

    void SetEnd(Vector3 end)
    {
        Vector3 dir = end - transform.localPosition;
        dir.z = 0;
        // With start (0,0) and end (30,40), the width becomes 50 and the angle atan2(40,30), about
        // 53.13 degrees. The left pivot makes the image grow from the start toward the end.
        mRtran.sizeDelta = new Vector2(dir.magnitude, mRtran.sizeDelta.y);
        transform.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
    }

    public void Hide()
    {
        mPoints.Clear();
        gameObject.SetActive(false);
    }
}

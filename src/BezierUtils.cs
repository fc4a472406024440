/*
 * Samples a quadratic Bezier curve, defined by start, control and end points, into an array of
 * points.
 */
using UnityEngine;

public class BezierUtils
{
    public BezierUtils()
    { }

    // 计算二次Bezier曲线上的点
    private static Vector3 CalculateCubicBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        float slider = 1 - t;
        float pow2 = t * t;
        float powsliderRes = slider * slider;
        // Builds (1−t)²·p0 + 2(1−t)t·p1 + t²·p2.
        Vector3 temp = powsliderRes * p0;

        temp += 2 * slider * t * p1;
        temp += pow2 * p2;
        return temp;
    }

    /// <summary>
    /// 获取绘制二次贝塞尔曲线的坐标列表
    /// </summary>
    /// <param name="startPoint">起始点</param>
    /// <param name="controlPoint">控制点</param>
    /// <param name="endPoint">结束点</param>
    /// <param name="segmentNum">采样数</param>
    public static Vector3[] GetBeizerList(Vector3 startPoint, Vector3 controlPoint, Vector3 endPoint, int segmentNum)
    {
        Vector3[] path = new Vector3[segmentNum];
        for (int i = 1; i <= segmentNum; i++)
        {
            // t runs from 1/segmentNum up to 1, so the start point is left out and the last entry
            // is endPoint; segmentNum 4 gives t = 0.25, 0.5, 0.75, 1.
            float t = i / (float)segmentNum;
            Vector3 posTmp = CalculateCubicBezierPoint(t, startPoint, controlPoint, endPoint);
            path[i - 1] = posTmp;
        }
        return path;
    }
}

/*
 * Shortens a UI line by moving its end point toward its start point in fixed steps and reducing
 * the width by the same amount each step. When the end point is placed on the start point, it
 * stops its coroutines and calls AA2.ResetLine. That call also runs whenever Unity disables the
 * object.
 */
using UnityEngine;
using System.Collections;

public class AALine : MonoBehaviour
{
    RectTransform ep { get; set; }
    RectTransform line { get; set; }
    RectTransform st { get; set; }
    Vector3 dir = Vector3.zero;

    void OnEnable()
    {
        line = GetComponent<RectTransform>();
    }

    public void CtrlShrink(Vector3 _dir, RectTransform _epoint, RectTransform _stPoint)
    {
        dir = _dir;
        ep = _epoint;
        st = _stPoint;
        StartCoroutine(Shrink());
    }

    IEnumerator Shrink()
    {
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float p = 0;
        // Each step is 50 units along dir, so dir must point from the end point toward the start
        // point.
        Vector3 step = dir.normalized * 50f;
        Vector3 endPoint = ep.anchoredPosition3D;
        Vector3 size = line.sizeDelta;
        float _st = Vector3.Magnitude(step);
        while (true)
        {
            // With a gap of 180, the point moves three times (180, 130, 80) and the width drops by
            // 150. At 30 it is placed on the start point.
            if (Vector3.Distance(ep.anchoredPosition3D, st.anchoredPosition3D) < Vector3.Magnitude(step))
            {
                ep.anchoredPosition3D = st.anchoredPosition3D;
                break;
            }
            ep.anchoredPosition3D += step;
            size.x -= _st;
            line.sizeDelta = size;
            yield return wf;
        }
        // OnDisable is called directly here, so ResetLine runs after a finished shrink as well as
        // when the object is disabled.
        OnDisable();
    }
    private void OnDisable()
    {
        StopAllCoroutines();
        AmazingAquariumCtrl.gInstanse.AA2.ResetLine();
    }
}

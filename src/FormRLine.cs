/*
 * Shortens a UI line by moving its end point toward its start point 50 units per frame, cutting
 * the line's width by the same 50 each time. It then snaps the end point onto the start and calls
 * FRL2.ResetLine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class FormRLine : MonoBehaviour {

    RectTransform line { get; set; }

    void OnEnable()
    {
        line = gameObject.GetComponent<RectTransform>();
    }

    /// <summary>
    /// 2-3线缩小动画
    /// </summary>
    Vector3 dir = Vector3.zero;
    RectTransform ep { get; set; }
    RectTransform st { get; set; }
    /// <summary>
    /// _dir must point from _epoint toward _stPoint. The loop only ends once the two points lie
    /// within 50 units of each other.
    /// </summary>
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
        Vector3 step = dir.normalized*50f;
        Vector3 endPoint = ep.anchoredPosition3D;
        Vector3 size = line.sizeDelta;
        float _st = Vector3.Magnitude(step);
        while(true)
        {
            if(Vector3.Distance(ep.anchoredPosition3D,st.anchoredPosition3D)<Vector3.Magnitude(step))
            {
                ep.anchoredPosition3D = st.anchoredPosition3D;
                break;
            }
            else
            {
                ep.anchoredPosition3D += step;
                size.x -= _st;
                line.sizeDelta = size;
            }
            yield return wf;
        }
        // OnDisable stops this coroutine and resets the line. Unity also runs it whenever the
        // object is disabled, so disabling mid-shrink ends the shrink and still calls ResetLine.
        OnDisable();
    }
    void OnDisable()
    {
        StopAllCoroutines();

        FormRelationshipCtrl.gInstanse.FRL2.ResetLine();
    }
}

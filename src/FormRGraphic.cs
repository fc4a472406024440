using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Animates a shape with coroutines: eased slides to y = 200 for solids, to y = -250 for plane
/// shapes, or to a position the caller gives. It can also shrink to zero, merge by shrinking while
/// moving to (0, -100, 0), or shake on click. Each slide waits 0.1 s, then moves from the current
/// local position along sin(πi/2) in steps of 0.04, about 25 frames, and snaps to the target at the
/// end. The collider is fetched on each enable and is only turned off during a shake.
/// </summary>
public class FormRGraphic : MonoBehaviour 
{
    BoxCollider bc { get; set; }

    void OnEnable()
    {
        bc = gameObject.GetComponent<BoxCollider>();
    }
    /// <summary>
    /// 立体图形落入动画
    /// </summary>
    public void CtrlSolidEnter()
    {
        StartCoroutine(SOlidEnter());
    }
    IEnumerator SOlidEnter()
    {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float p = 0;
        Vector3 init = transform.localPosition;
        Vector3 target = init;
        target.y = 200;
        for (float i = 0.0f; i <= 1.0f; i += 0.04f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.localPosition = Vector3.Lerp(init, target, p);
            yield return wf;
        }
        transform.localPosition = target;
    }
    /// <summary>
    /// 平面图形落入动画
    /// </summary>
    public void CtrlPlaneEnter()
    {
        StartCoroutine(PlaneEnter());
    }
    IEnumerator PlaneEnter()
    {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float p = 0;
        Vector3 init = transform.localPosition;
        Vector3 target = init;
        target.y = -250;
        for (float i = 0.0f; i <= 1.0f; i += 0.04f)
        {
            p = Mathf.Sin(Mathf.PI*0.5f*i);
            transform.localPosition = Vector3.Lerp(init, target, p);
            yield return wf;
        }
        transform.localPosition = target;
    }

    /// <summary>
    /// 单选进入
    /// </summary>
    public void CtrlSingleSolidEnter(Vector3 _target)
    {
        StartCoroutine(SingleSolidEnter(_target));
    }
    /// <summary>
    /// The single and multiple entry coroutines do the same thing; both take the target straight
    /// from the caller.
    /// </summary>
    IEnumerator SingleSolidEnter(Vector3 _target)
    {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float p = 0;
        Vector3 init = transform.localPosition;
        Vector3 target = _target;
        for(float i=0.0f;i<=1.0f;i+=0.04f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.localPosition = Vector3.Lerp(init, target, p);
            yield return wf;
        }
        transform.localPosition = target;
    }
    /// <summary>
    /// 多项选择进入动画
    /// </summary>
    public void CtrlMutifyPlaneEnter(Vector3 _target)
    {
        StartCoroutine(MutifyPlaneEnter(_target));
    }
    IEnumerator MutifyPlaneEnter(Vector3 _target)
    {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float p = 0;
        Vector3 init = transform.localPosition;
        Vector3 target = _target;
        for (float i = 0.0f; i <= 1.0f; i += 0.04f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.localPosition = Vector3.Lerp(init, target, p);
            yield return wf;
        }
        transform.localPosition = target;
    }

    /// <summary>
    /// 点击晃动
    /// </summary>
    public void CtrlShake()
    {
        FormRelationshipCtrl.gInstanse.mSound.PlayShortDefaultAb("shapeShake");
        // StopAllCoroutines ends any slide, shrink or earlier shake on this object, so a click
        // during an entry leaves the shape where it stopped. The shake then starts again from zero
        // rotation.
        StopAllCoroutines();
        StartCoroutine(Shake());
    }
    protected IEnumerator Shake()
    {
        if (bc != null) bc.enabled = false;
        transform.localEulerAngles = Vector3.zero;
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 initEular = transform.localEulerAngles;
        float A = 10.0f;
        // Rotation z follows 10·sin(4πi) for i up to about 0.96, close to two full swings of 10
        // degrees either way.
        for (float i = 0.0f; i <= 1.0f; i += 0.08f)
        {
            p = Mathf.Sin(4 * Mathf.PI * i);
            initEular.z = A * p;
            transform.localEulerAngles = initEular;
            yield return wf;
        }
        transform.localEulerAngles = Vector3.zero;
        if (bc != null) bc.enabled = true;
        yield return new WaitForSeconds(0.1f);
    }
    /// <summary>
    /// 缩小消失
    /// </summary>
    public void CtrlScaleToSmall()
    {
        StartCoroutine(ScaleToSmall());
    }
    IEnumerator ScaleToSmall()
    {
        yield return new WaitForSeconds(0.1f);
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // The bound here is < 1 rather than <= 1; the line after the loop sets the scale to
        // exactly zero either way.
        for (float i = 0.0f; i < 1.0f; i += 0.08f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, p);
            yield return wf;
        }
        transform.localScale = Vector3.zero;
    }
    /// <summary>
    /// 两球体合并消失
    /// </summary>
    public void CtrlMove()
    {
        StartCoroutine(MoveToTarget());
    }
    IEnumerator MoveToTarget()
    {
        yield return new WaitForSeconds(0.1f);
        float p = 0;
        Vector3 init = transform.localPosition;
        Vector3 target = new Vector3(0,-100,0);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // Scale and position share one eased p, so the shape reaches about zero size as it nears
        // (0, -100, 0). Nothing is snapped after this loop.
        for (float i = 0.0f; i <= 1.0f; i += 0.08f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, p);
            transform.localPosition = Vector3.Lerp(init, target, p);
            yield return wf;
        }
    }
}

/*
 * Slides a house from its current local position to a target set by Init, after a 0.1 s pause,
 * with a sine ease-out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 房子
/// </summary>
public class RHouse : MonoBehaviour
{
    private Vector3 target = Vector3.zero;


    /// <summary>
    /// 设置房子的目标位置
    /// </summary>
    /// <param name="_tar">目标位置</param>
    public void Init(Vector3 _tar)
    {
        target = _tar;
        StartCoroutine(TInit());
    }

    private IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        float p = 0;
        Vector3 init = this.transform.localPosition;
        Vector3 _target = target;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // i takes values from 0 up to about 0.96 in 0.08 steps, so p never reaches 1; the final
        // assignment closes that gap.
        for (float i = 0; i < 1; i += 0.08f)
        {
            p = Mathf.Sin(1.57f * i);
            this.transform.localPosition = Vector3.Lerp(init, target, p);
            yield return wf;
        }
        this.transform.localPosition = target;
    }
}

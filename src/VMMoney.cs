/*
 * Eases its object's localPosition from init to tar after a 0.1 s delay. Callers set the fields
 * before CtrlBack or CtrlMoveUp, and disabling cancels any motion in progress.
 */
using UnityEngine;
using System.Collections;
using DG;

public class VMMoney : MonoBehaviour {
    [HideInInspector]
    public Vector3 init = Vector3.zero;
    [HideInInspector]
    public Vector3 tar = Vector3.zero;

    public void CtrlBack()
    {
        StartCoroutine(Back());
    }
    IEnumerator Back()
    {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // These copies keep later field changes out of this run, unlike MoveUp, which rereads init
        // and tar every step.
        Vector3 _init = init;
        Vector3 _tar = tar;
        float p = 0;
        for (float i = 0; i < 1; i += 0.08f)
        {
            // sin(πi/2) rises fast then flattens; step 0.08 gives 13 steps before the snap.
            p = Mathf.Sin(0.5f * Mathf.PI * i);
            transform.localPosition = Vector3.Lerp(_init, _tar, p);
            yield return wf;
        }
        transform.localPosition = _tar;
    }

    public void CtrlMoveUp()
    {
        StartCoroutine(MoveUp());
    }
    IEnumerator MoveUp()
    {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float p = 0;
        for (float i = 0; i <= 1; i += 0.08f)
        {
            p = Mathf.Sin(0.5f * Mathf.PI * i);
            transform.localPosition = Vector3.Lerp(init, tar, p);
            yield return wf;
        }
        transform.localPosition = tar;
    }
    void OnDisable()
    {
        StopAllCoroutines();
    }
}   

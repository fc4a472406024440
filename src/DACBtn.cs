/*
 * Runs short eased animations on a UI object with coroutines. Callers set initPos and tarPos (and
 * initScale and tarScale) before calling CtrlMove or CtrlScaMove. CtrlScale grows the object from
 * its current scale to tarScale, and CtrlShake plays a sound and rocks the object. isShake stops
 * shakes from overlapping, and CtrlScale and OnDisable stop every running animation and clear that
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DACBtn : MonoBehaviour
{
    private bool isShake = false;
    [HideInInspector]
    public Vector3 initPos = Vector3.zero;
    [HideInInspector]
    public Vector3 tarPos = Vector3.zero;
    [HideInInspector]
    public Vector3 initScale = Vector3.zero;
    [HideInInspector]
    public Vector3 tarScale = Vector3.zero;
    [HideInInspector]
    public Vector3 dir = Vector3.forward;
    [HideInInspector]
    public Vector3 dir1 = Vector3.forward;
    [HideInInspector]
    public Vector3 handPos = Vector3.zero;
    [HideInInspector]
    public RectTransform knife { get; set; }

    public void CtrlMove(float _step = 0.08f)
    {
        StartCoroutine(Move(_step));
    }
    private IEnumerator Move(float _step = 0.08f)
    {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // Vector3 is a value type, so the path is fixed after the 0.1 s delay; later changes to
        // the fields don't affect this run.
        Vector3 _init = initPos;
        Vector3 _tar = tarPos;
        float p = 0;

        for (float i = 0; i < 1f; i += _step)
        {
            // Ease-out: with step 0.08, i runs 0, 0.08 … 0.96, which is 13 steps. At i = 0.5, p ≈
            // 0.71, so most of the distance is covered early. The snap after the loop lands
            // exactly on the target.
            p = Mathf.Sin(Mathf.PI / 2 * i);
            transform.localPosition = Vector3.Lerp(_init, _tar, p);
            yield return wf;
        }
        transform.localPosition = _tar;
    }

    public void CtrlScaMove(float _step = 0.08f)
    {
        StartCoroutine(ScaMove(_step));
    }
    private IEnumerator ScaMove(float _step = 0.08f)
    {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 _init = initPos;
        Vector3 _tar = tarPos;
        float p = 0;

        for (float i = 0; i < 1f; i += _step)
        {
            p = Mathf.Sin(Mathf.PI / 2 * i);
            transform.localPosition = Vector3.Lerp(_init, _tar, p);
            transform.localScale = Vector3.Lerp(initScale, tarScale, p);
            yield return wf;
        }
        transform.localPosition = _tar;
        transform.localScale = tarScale;
    }

    public void CtrlShake()
    {
        if (!isShake)
        {
            DividingACakeCtrl.gInstanse.mSound.PlayShortDefaultAb("shapeShake");
            StartCoroutine(Shake());
        }
    }

    private IEnumerator Shake()
    {
        isShake = true;
        yield return new WaitForSeconds(0.1f);
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 initEular = transform.localEulerAngles;
        float A = 10;
        for (float i = 0; i <= 1; i += 0.08f)
        {
            // sin(4π·i) with amplitude 10 gives about two full swings of ±10 degrees; only z
            // changes during the loop.
            p = Mathf.Sin((Mathf.PI * 4) * i);
            initEular.z = A * p;
            transform.localEulerAngles = initEular;
            yield return wf;
        }
        transform.rotation = Quaternion.identity;
        isShake = false;
    }

    public void CtrlScale()
    {
        // Stops every running animation on this object, including a shake, so isShake is
        // cleared.
        StopAllCoroutines();
        isShake = false;
        // Starting from the current scale lets an interrupted animation carry on toward tarScale
        // without a jump.
        initScale = transform.localScale;
        StartCoroutine(Scale());
    }

    private IEnumerator Scale()
    {
        yield return new WaitForSeconds(0.1f);
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float j = 0; j <= 1; j += 0.08f)
        {
            p = Mathf.Sin((Mathf.PI / 2) * j);
            transform.localScale = Vector3.Lerp(initScale, tarScale, p);
            yield return wf;
        }
    }

    void OnDisable()
    {
        // Disabling only the component would leave coroutines running. A shake cut off midway
        // would also leave isShake true, and CtrlShake would then do nothing, so both are cleared
        // here.
        StopAllCoroutines();
        isShake = false;
    }
}

/*
 * Animates one numbered answer button: it slides to a target, shakes on a wrong pick, pulses on a
 * right one, shrinks to nothing or drops away. Each animation is a coroutine that steps a
 * sine-shaped value and waits 0.01 s between steps, most of them after a 0.1 s delay. The
 * BoxCollider is switched off while the moving animations run, so the level's layer-10 raycast
 * cannot hit a button in motion. Init must run first, because it fetches the collider that the
 * other animations use.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AANumber : MonoBehaviour {
    private Vector3 init = Vector3.zero;
    private Vector3 target = Vector3.zero;
    private BoxCollider bc { get; set; }
    /// <summary>
    /// Takes the current local position as the start, so the caller must place the object before
    /// calling. Later calls reuse the cached collider and replay the entry.
    /// </summary>
    public void Init(Vector3 _tar)
    { 
        init = this.transform.localPosition;
        target = _tar;
        if(bc == null)
        {
            bc = GetComponent<BoxCollider>();
        }
        CtrlEnter();
    }
    public void CtrlEnter()
    {
        StartCoroutine(Enter());
    }
    private IEnumerator Enter()
    {
        bc.enabled = false;
        yield return new WaitForSeconds(0.1f);
        float p = 0f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // There are about 25 steps of 0.04. p = sin(πi/2) eases out, so at i = 0.5 the button has
        // covered about 71% of the distance.
        for (float i = 0f; i <= 1f; i += 0.04f)
        {
            p = Mathf.Sin(Mathf.PI / 2 * i);
            transform.localPosition = Vector3.Lerp(init, target, p);
            yield return wf;
        }
        // Restores full size, which undoes an earlier ScaleZero when the button is reused for
        // another question.
        transform.localScale = Vector3.one;
        bc.enabled = true; 
    }
    public void CtrlShake()
    {
        AmazingAquariumCtrl.gInstanse.mSound.PlayShortDefaultAb("shapeShake");
        // Stopping a running Enter or Scale keeps two coroutines from writing the same transform.
        // Shake switches the collider back on itself when it ends.
        StopAllCoroutines();
        StartCoroutine(Shake());
    }
    private IEnumerator Shake()
    {
        bc.enabled = false;
        yield return new WaitForSeconds(0.1f);
        transform.localEulerAngles = Vector3.zero;
        float p = 0f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 initEular = transform.localEulerAngles;
        float A = 10f;
        for (float i = 0f; i <= 1f; i += 0.08f)
        {
            // There are two full sine periods over i from 0 to 1, so the z angle swings ±10
            // degrees twice in about 13 steps.
            p = Mathf.Sin(4 * Mathf.PI * i);
            initEular.z = A * p;
            transform.localEulerAngles = initEular;
            yield return wf;
        } 
        transform.localEulerAngles = Vector3.zero;
        bc.enabled = true;
    }
    public void CtrlScale()
    {
        StartCoroutine(Scale());
    }
    private IEnumerator Scale()
    {
        yield return new WaitForSeconds(0.1f);
        float p = 0f;
        float A = 0.2f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float k = 0f; k <= 1f; k += 0.04f)
        {
            // Scale rises to 1.2 at k = 0.5 and falls back toward 1. The collider is not touched
            // here.
            p = Mathf.Abs(Mathf.Sin(Mathf.PI * k));
            transform.localScale = Vector3.one * (1 + A * p);
            yield return wf;
        }
    }
    public void CtrlScaleZero()
    {
        StartCoroutine(ScaleZero());
    }
    private IEnumerator ScaleZero()
    {
        yield return new WaitForSeconds(0.1f);
        Vector3 init = transform.localScale;
        float p = 0f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float k = 0f; k <= 1f; k += 0.08f)
        {
            p = Mathf.Abs(Mathf.Sin(Mathf.PI / 2 * k));
            // Lerps from the current scale toward zero. The assignment after the loop makes the
            // scale exactly zero whatever the last step reached.
            transform.localScale = Vector3.Lerp(init, Vector3.zero, p);
            yield return wf;
        }
        transform.localScale = Vector3.zero;
    }
    public void CtrlLeave()
    {
        StartCoroutine(Leave());
    }
    private IEnumerator Leave()
    {
        bc.enabled = false;
        float p = 0f;
        Vector3 _init = this.transform.localPosition;
        Vector3 _tar = _init;
        // Keeps x and z and moves only y, to -580.
        _tar.y = -580f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0f; i <= 1f; i += 0.08f)
        {
            p = Mathf.Sin(Mathf.PI / 2 * i);
            transform.localPosition = Vector3.Lerp(_init, _tar, p);
            yield return wf;
        }
        bc.enabled = true;
    }
}

/*
 * Pops the object from zero to 80% size with an ease-out, then wobbles it about z in a loop that
 * restarts itself. CtrlScale stops everything running before restarting the pop, and OnDisable
 * also stops it.
 */
using UnityEngine;
using System.Collections;

public class EFQuestion : MonoBehaviour {

    public void CtrlScale()
    {
        StopAllCoroutines();
        StartCoroutine(Scale());
    }

    private IEnumerator Scale()
    {
        yield return new WaitForSeconds(0.1f);
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float j = 0; j <= 1; j += 0.08f)
        {
            p = Mathf.Sin(Mathf.PI / 2 * j);
            transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one*0.8f, p);
            yield return wf;
        }
        transform.localScale = Vector3.one * 0.8f;
        CtrlRot();
    }

    public void CtrlRot()
    {
        StartCoroutine(Rot());
    }

    private IEnumerator Rot()
    {
        
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float p = 0;
        float k = 10f;
        Vector3 eular = Vector3.zero;
        for (float j = 0; j <= 1; j += 0.02f)
        {
            // sin(4πj) completes two full oscillations as j runs from 0 to 1, so each cycle swings
            // the angle between +10 and -10 degrees twice.
            p = Mathf.Sin(Mathf.PI*4 * j);
            eular.z = k * p;
            transform.localEulerAngles = eular;
            yield return wf;
        }
        CtrlRot();
    }
    private void OnDisable()
    {
        StopAllCoroutines();
    }
}

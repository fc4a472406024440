/*
 * Grows a button from its parent's centre to its assigned spot, reaching 0.8 scale, each time it
 * is enabled. Init records the spot. A spot of exactly zero counts as unset, so no entry plays.
 */
using System.Collections;
using UnityEngine;

public class WButton : MonoBehaviour
{
    private Vector3 targetPos = Vector3.zero;

    void OnEnable() 
    {
        if (targetPos != Vector3.zero) 
        {
            StartCoroutine(Enter());
        }
        // These lines run before Enter's first step, which waits 0.1 s, so the button starts
        // hidden at the centre.
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.zero;
    }

    public void Init(Vector3 _targetPos) 
    {
        transform.localPosition = _targetPos;
        targetPos = _targetPos;
    }


    IEnumerator Enter() 
    {
        yield return new WaitForSeconds(0.1f);
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // t takes 17 values, from 0 to 0.96; the lines after the loop snap exactly to the target.
        for (float t = 0; t <= 1; t += 0.06f) 
        {
            p = Mathf.Sin((Mathf.PI / 2) * t);
            transform.localPosition = Vector3.Lerp(Vector3.zero, targetPos, p);
            transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one * 0.8f, p);
            if (Vector3.Distance(transform.localPosition, targetPos) < 0.1f) 
            {
                break;
            }
            yield return wf;
        }
        transform.localPosition = targetPos;
        transform.localScale = Vector3.one * 0.8f;
    }
}

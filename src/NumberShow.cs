/*
 * Pops its object's scale up and back down with easing, in coroutines a caller must start.
 * ShowNumber staggers the pop by object name. ShowNumberMiddle pops later, settles at 1.2 and
 * removes the object.
 */
using UnityEngine;
using System.Collections;

public class NumberShow : MonoBehaviour {

	public NumberShow(){}
    public IEnumerator ShowNumber(){
        // numberBGL waits 0.8 s and numberBGR waits 2 s; any other name pops at once.
        if (gameObject.name == "numberBGL") {
            yield return new WaitForSeconds (0.8f);
        }
        if (gameObject.name == "numberBGR") {
            yield return new WaitForSeconds (2f);
        }
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds (0.01f);
        // About 50 steps of 0.01 s. Each step lerps from the current scale, so at i = 0.5 (p ≈
        // 0.71) the scale covers 71% of the gap that remains.
        for (float i = 0; i <= 1; i += 0.02f) {
            p = Mathf.Sin (Mathf.PI / 2 * i);
            transform.localScale = Vector3.Lerp (transform.localScale, Vector3.one * 1.5f, p);
            yield return wf;
        }
        for (float i = 0; i <= 1; i += 0.02f) {
            p = Mathf.Sin (Mathf.PI / 2 * i);
            transform.localScale = Vector3.Lerp (transform.localScale, Vector3.one, p);
            yield return wf;
        }
        // Snaps to exactly 1, since the float loop can stop just short of i = 1.
        transform.localScale = Vector3.one;
    }

    public IEnumerator ShowNumberMiddle(){
        // Waits 4 s, then pops to 2 and settles at 1.2.
        yield return new WaitForSeconds (4f);
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds (0.01f);
        for (float i = 0; i <= 1; i += 0.02f) {
            p = Mathf.Sin (Mathf.PI / 2 * i);
            transform.localScale = Vector3.Lerp (transform.localScale, Vector3.one * 2, p);
            yield return wf;
        }
        for (float i = 0; i <= 1; i += 0.02f) {
            p = Mathf.Sin (Mathf.PI / 2 * i);
            transform.localScale = Vector3.Lerp (transform.localScale, Vector3.one * 1.2f, p);
            yield return wf;
        }
        transform.localScale = Vector3.one * 1.2f;
        // The object is removed 3 s after the pop ends.
        Destroy (gameObject, 3f);
    }

}

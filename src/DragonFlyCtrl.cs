/*
 * Spins its object about the local Y axis from Start, and on request flies it straight up, then
 * puts it back and deactivates it. FlyRotate and FlyOff are separate coroutines on the same
 * transform. The height that FlyOff reaches is what lets FlyRotate's loop end.
 */
using UnityEngine;
using System.Collections;

public class DragonFlyCtrl : MonoBehaviour {

    void Start () {
        StartCoroutine (FlyRotate ());
    }

    IEnumerator FlyRotate(){
        // Under a parent named Bee the object is hidden by zero scale while it still spins.
        if (transform.parent.name == "Bee") {
            transform.localScale = Vector3.zero;
        }
        Transform rt = transform;
        rt.localEulerAngles = Vector3.zero;
        Vector3 targetAngle = new Vector3 (0, 360, 0);
        float p = 0;
        int index = 1;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        while (true) {
            // Each turn takes about 13 steps of 0.01 s. Every step lerps from the current angles,
            // so the remaining gap closes faster as p = sin(pi/2 * i) rises.
            for (float i = 0; i < 1; i += 0.08f) {
                p = Mathf.Sin (Mathf.PI/2*i);
                rt.localEulerAngles = Vector3.Lerp (transform.localEulerAngles, targetAngle, p);
                yield return wf;
            }
            index++;
            targetAngle = new Vector3 (0, 360 * index, 0);
            yield return wf;
            // Spinning stops once FlyOff has lifted the object past y = 5000.
            if (rt.localPosition.y > 5000) {
                break;
            }
        }
    }

    IEnumerator FlyOff(Vector3 dragonFlyInit){
        Transform tr = transform;
        tr.localPosition = dragonFlyInit;
        Vector3 targetPos = new Vector3(tr.localPosition.x, 10000, 0);
        WaitForSeconds wf = new WaitForSeconds(0.1f);
        float p = 0;
        // About 100 steps of 0.1 s, roughly 10 s. Each step lerps from the current position toward
        // y = 10000, keeping x and setting z to 0.
        for (float i = 0; i <= 1; i += 0.01f) {
            p = Mathf.Sin (Mathf.PI/2*i);
            tr.localPosition = Vector3.Lerp (tr.localPosition, targetPos, p);
            yield return wf;
        }
        // Puts the object back at its start point, then deactivates it, which also stops any
        // coroutine still running on it, FlyRotate included.
        transform.localPosition = dragonFlyInit;
        gameObject.SetActive (false);
    }

    public void DragonFlyOff(Vector3 dragonFlyInit){
        StartCoroutine (FlyOff(dragonFlyInit));
    }
}

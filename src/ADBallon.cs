/*
 * Slides a balloon down to y = 0 and can return it there after it has moved. Init stores the start
 * for SetBackPos, and Enter keeps the collider off while moving and stores the point it reached as
 * mBackPos.
 */
using UnityEngine;
using System.Collections;

public class ADBallon : MonoBehaviour {
    Vector3 mBackPos = Vector3.zero;
    Vector3 initPos = Vector3.zero;
    BoxCollider bc{ get; set; }
    void OnEnable() { 
        bc = GetComponent<BoxCollider>();
    }

    public void Init() { 
        initPos = transform.localPosition;
        CtrlEnter();
    }

    private void CtrlEnter() { 
        StartCoroutine(Enter());
    }
    private IEnumerator Enter() {
        bc.enabled = false;
        yield return new WaitForSeconds(0.1f);

        Vector3 target = transform.localPosition;
        target.y = 0;
        Vector3 init = transform.localPosition;
        float p = 0;

        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // Twenty-five steps stop at i = 0.96, about 99.5% of the way, and that reached point
        // becomes mBackPos.
        for (float i = 0; i <= 1f; i += 0.04f) {
            p = Mathf.Sin(Mathf.PI / 2 * i);
            transform.localPosition = Vector3.Lerp(init, target, p);
            yield return wf;
        }
        bc.enabled = true;
        mBackPos = transform.localPosition;
    }

    public void CtrlBackPos() { 
        StartCoroutine(BackPos());
    }
    private IEnumerator BackPos() {
        bc.enabled = false;
        yield return new WaitForSeconds(0.1f);

        Vector3 dir = mBackPos - transform.localPosition;
        dir = dir.normalized;
        Vector3 initPos = transform.localPosition;
        Vector3 targetPos = mBackPos;
        float speed = 20;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        while (true) { 
            // Moves 20 units per step toward mBackPos and snaps once within 20, so 50 away goes
            // 30, 10, then snaps; at zero distance dir is zero and it snaps at once.
            if (Vector3.Distance(initPos, targetPos) <= dir.magnitude * speed) {
                transform.localPosition = targetPos;
                break;
            }
            initPos = initPos + (dir * speed);
            transform.localPosition = initPos;
            yield return wf;
        }
        bc.enabled = true;
    }

    public void CtrlChangePos() { 
        StartCoroutine(ChangePos());
    }
    private IEnumerator ChangePos() {
        yield return new WaitForSeconds(0.1f);
    }

    public void SetBackPos() {
        transform.localPosition = initPos;
        CtrlEnter();
    }
}

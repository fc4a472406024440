/*
 * Animates a shape pit: flying in to its slot, shaking, and gliding back. Init stores the target
 * position and the current parent, which BackPos uses later to reparent and return home.
 * IE_FlyEnter adds a BoxCollider sized from the RectTransform only after landing, so physics
 * raycasts cannot hit the pit before then. Shake and BackPos disable that collider while moving,
 * and BackPos turns it back on. Shake starts BackPos itself when it ends.
 */
using System.Collections;
using UnityEngine;

public class PBShape : MonoBehaviour
{
    Vector3 backpos = Vector3.zero;
    void Start()
    {
    }

    Transform backTr{
        get;
        set;
    }
    public void Init(Vector3 _tarPos , Vector3 _initpos, float _sc = 0.6f)
    {
        backpos = _tarPos;
        backTr = transform.parent;
        StartCoroutine(IE_FlyEnter(_tarPos , _initpos, _sc));
    }

    IEnumerator IE_FlyEnter(Vector3 _tarPos , Vector3 _initpos, float _sc = 0.6f)
    {
        PaveBridgeCtrl.gInstanse.mSound.PlayShortDefaultAb("enter", 0.5f);
        transform.localPosition = _initpos;
		Vector3 initScale = Vector3.one * _sc;
		float p = 0;
        float p1 = 0;
		WaitForSeconds wf = new WaitForSeconds (0.01f);
        Vector3 temp = Vector3.zero;
		for (float i = 0; i <= 1f; i+= 0.001f) {
            // p = sin(900° * i) reaches 1 near i = 0.1, after about 100 steps. The Slerp then
            // gives the target itself, and the scale has gone from 0.8 to _sc.
            p = Mathf.Sin(90f * Mathf.Deg2Rad * i * 10);
            p1 = Mathf.Sin(90f * Mathf.Deg2Rad * i * 10);
            temp = Vector3.Slerp (transform.localPosition, _tarPos, p);
            transform.localScale = Vector3.Lerp(Vector3.one * 0.8f, initScale, p1);
            // This inner loop runs about 1000 times within one frame. As p rises toward 1, the
            // last Lerps leave the position at temp, which is what triggers the distance break.
            for (float j = 0; j <= 1f; j+=0.001f) {
                p = Mathf.Sin(90f * Mathf.Deg2Rad * j);
                transform.localPosition = Vector3.Lerp(transform.localPosition, temp, p);
            }

			if (Vector3.Distance (transform.localPosition, _tarPos) < 0.1f) {
				break;
			}
			yield return wf;
		}

		// Snapping removes any leftover error from the stepped motion.
		transform.localPosition = _tarPos;
		transform.localScale = initScale;
		BoxCollider bc = transform.gameObject.AddComponent<BoxCollider> ();
		bc.center = Vector3.zero;
		// The collider size comes from the UI size; sizeDelta has no z, so the depth is zero.
		bc.size = (Vector3)GetComponent<RectTransform> ().sizeDelta;

    }

    public IEnumerator Shake()
    {
        yield return new WaitForSeconds(0.1f);
        PaveBridgeCtrl.gInstanse.mSound.PlayShortDefaultAb("shapeShake", 1f);
        Transform shape = this.transform.parent;

        BoxCollider bc = this.transform.GetComponent<BoxCollider>();
        bc.enabled = false;
        yield return new WaitForSeconds(0.1f);

        Vector3 targetPos = Vector3.zero;
        float p = 0;
        float k = 20;

        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 temp = Vector3.zero;
        // i takes the values 0, 0.08, …, 0.96, which is 13 frames. sin(720° * i) makes two swings
        // of up to 20 units on x.
        for (float i = 0; i <= 1f; i += 0.08f)
        {
            p = Mathf.Sin(720f * Mathf.Deg2Rad * i);
            temp.x = k * p;
            transform.localPosition = temp;
            yield return wf;

        }
        transform.localPosition = Vector3.zero;
        string[] errorTip = new string[]{
            "game-tips3-4-3-8",
            "game-tips3-4-3-9"
        };
        // Range(0, 1000) gives 0 to 999; taking it mod 2 picks one of the two tips.
        int ran = UnityEngine.Random.Range(0, 1000) % 2;
        PaveBridgeCtrl.gInstanse.mSound.PlayTipDefaultAb(errorTip[ran] + ApkInfo.GetTipsLastName(), 1f, false);
        StartCoroutine(BackPos());
    }

    public IEnumerator BackPos()
    {
        yield return new WaitForSeconds(0.1f);

        BoxCollider bc = this.transform.GetComponent<BoxCollider>();
        bc.enabled = false;
        // The parent is restored before the direction is computed, because localPosition is
        // relative to the parent.
        transform.SetParent(backTr);

        Vector3 dir = backpos - transform.localPosition;
        dir = Vector3.Normalize(dir);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        while(true)
        {

            // Each step moves 20 units. Stopping within 20 and snapping afterward avoids
            // overshooting back and forth.
            transform.localPosition += dir * 20;

            if(Vector3.Distance(backpos , transform.localPosition) <= 20)
            {
                break;
            }

            yield return wf;
        }

        transform.localPosition = backpos;
        bc.enabled = true;
    }

    void OnDisable()
    {
        this.StopAllCoroutines();
    }
}

/*
 * Loops one music note without end: it resets to the start and rises to a random point while
 * growing and fading to alpha 150, then fades out, pauses and repeats. Init stores the start
 * position and scale; disabling stops and resets the note, and re-enabling after Init restarts it.
 */
using UnityEngine;
using System.Collections;

public class ADMusic : MonoBehaviour {
    SkeletonGraphic skg { get; set; }

    Vector3 initPos = Vector3.zero;
    Vector3 initScale = Vector3.zero;

    bool isFirst = true;


    void OnEnable() {
        // FlyCtrl may start before skg is cached, because MusicFly uses skg only after its first
        // yield.
        if (!isFirst)
            FlyCtrl();
        skg = GetComponent<SkeletonGraphic>();
    }
    public void Init() {
        initPos = transform.localPosition;
        initScale = transform.localScale;

        isFirst = false;

        FlyCtrl();
    }

    public void FlyCtrl() {
        StartCoroutine(MusicFly());
    }
    IEnumerator MusicFly() {
        transform.localScale = Vector3.zero;
        transform.localPosition = initPos;
        yield return new WaitForSeconds(0.1f);

        Vector3 sub_angle = new Vector3(0, 0, Random.Range(-4, 4));
        Vector3 pos0 = transform.localPosition;
        Vector3 pos1 = pos0 + new Vector3(Random.Range(-200, 250), Random.Range(400, 600), 0);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float p = 0;
        Color32 c = new Color32( 255, 255, 255, 255);
        skg.color = c;
        transform.localEulerAngles = sub_angle;
        for (float i = 0; i < 1f; i += 0.01f) {
            p = Mathf.Sin(Mathf.PI / 2 * i);
            transform.localPosition = Vector3.Lerp(pos0, pos1, p);
            transform.localScale = Vector3.Lerp(Vector3.zero, initScale, p);
            c.a = (byte)Mathf.Lerp(255, 150, p);
            skg.color = c;
            yield return wf;
        }
        for (float i = 0; i < 1f; i += 0.08f) {
            c.a = (byte)Mathf.Lerp(150, 0, i);
            skg.color = c;
            yield return wf;
        }

        // A random float from 101 to 1001, modulo 3.1, gives a pause of 0 to under 3.1 seconds.
        float wt = Random.Range(101f, 1001f) % 3.1f;
        yield return new WaitForSeconds(wt);
        FlyCtrl();

    }
    void OnDisable() { 
        transform.localScale = Vector3.zero;
        transform.localPosition = initPos;
        StopAllCoroutines();
    }
}

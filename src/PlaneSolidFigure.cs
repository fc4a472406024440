/*
 * Animates one shape image: it slides in to a target and pulses, shakes on demand, and slides out
 * downward. It reports each entry and leave finish to FRL1 on FormRelationshipCtrl.gInstanse. Init
 * stores the target and caches the Image. After a short wait it adds a BoxCollider sized to the
 * image on layer 10, then plays the entry. isStop is false from the start of a leave until the
 * figure has faded out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlaneSolidFigure : MonoBehaviour {
    [HideInInspector]
    public bool isStop = false;
    private Vector3 targetPos = Vector3.zero;

    private Image img { get; set; }

    private string shape { get; set; }

    private BoxCollider bc { get; set; }

    public void Init(Vector3 _pos) {
        targetPos = _pos;
        if(img == null) {
            img = GetComponent<Image>();
        }
        StartCoroutine(TInit());
    }

    private IEnumerator TInit() {
        yield return new WaitForSeconds(0.1f);
        bc = gameObject.AddComponent<BoxCollider>();
        bc.center = Vector3.zero;
        bc.size = img.rectTransform.sizeDelta;
        gameObject.layer = 10;

        CtrlEnter();
    }

    public void CtrlEnter() {
        StartCoroutine(Enter());
    }

    private IEnumerator Enter() {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);

        float p = 0f;
        Vector3 init = this.transform.localPosition;
        Vector3 target = targetPos;
        Color32 c = new Color32(255, 255, 255, 0);
        // Steps of 0.04 with p = sin(90·i) ease out, so movement starts fast and slows. Alpha
        // rises only to 100, then snaps to 255 after the loop.
        for(float i = 0; i <= 1f; i += 0.04f) {
            p = Mathf.Sin(90 * i * Mathf.Deg2Rad);
            transform.localPosition = Vector3.Lerp(init, target, p);
            c.a = (byte)Mathf.Lerp(0, 100, p);
            img.color = c;
            yield return wf;
        }
        transform.localPosition = target;
        c.a = 255;
        img.color = c;

        float A = 0.2f;
        for(float i = 0; i <= 1; i += 0.04f) {
            // |sin(360·i)| peaks twice, so the scale swells to 1.2 and back two times.
            p = Mathf.Abs(Mathf.Sin(360 * i * Mathf.Deg2Rad));
            transform.localScale = Vector3.one * (1 + p * A);
            yield return wf;
        }

        transform.localScale = Vector3.one;

        FormRelationshipCtrl.gInstanse.FRL1.EnterFinish();
    }

    public void CtrlShake() {
        FormRelationshipCtrl.gInstanse.mSound.PlayShortDefaultAb("shapeShake", 1f);
        // Cancels any entry or leave in progress, so the shake does not fight another animation.
        StopAllCoroutines();
        StartCoroutine(Shake());
    }

    private IEnumerator Shake() {
        yield return new WaitForSeconds(0.1f);
        transform.localEulerAngles = Vector3.zero;
        float p = 0f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 initEular = this.transform.localEulerAngles;
        float A = 10f;
        for(float i = 0; i <= 1f; i += 0.08f) {
            // 720 degrees across the loop gives two full swings of up to 10 degrees about z.
            p = Mathf.Sin(720 * i * Mathf.Deg2Rad);
            initEular.z = A * p;
            transform.localEulerAngles = initEular;
            yield return wf;
        }
        transform.localEulerAngles = Vector3.zero;
        bc.enabled = true;
    }

    public void CtrlLeave() {
        StartCoroutine(Leave());
    }

    private IEnumerator Leave() {
        isStop = false;
        yield return new WaitForSeconds(0.1f);
        FormRelationshipCtrl.gInstanse.mSound.PlayShortDefaultAb("out", 1f);

        WaitForSeconds wf = new WaitForSeconds(0.01f);

        float p = 0f;
        Vector3 init = this.transform.localPosition;
        // This overwrites the stored target, so a later CtrlEnter without a new Init heads to y
        // -550.
        targetPos.y = -550;
        Vector3 target = targetPos;
        Color32 c = new Color32(255, 255, 255, 255);
        for(float i = 0; i <= 1f; i += 0.04f) {
            p = Mathf.Sin(90 * i * Mathf.Deg2Rad);
            transform.localPosition = Vector3.Lerp(init, target, p);
            c.a = (byte)Mathf.Lerp(255, 0, p);
            img.color = c;
            yield return wf;
        }
        transform.localPosition = target;
        c.a = 0;
        img.color = c;
        isStop = true;
        FormRelationshipCtrl.gInstanse.FRL1.LeaveFinish();
    }
}

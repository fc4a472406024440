/*
 * Makes a UI element clickable through a physics BoxCollider sized from its RectTransform. Init
 * slides it down, and PlayEffect spawns a star particle, shrinks the element and then reports to
 * OvalCtrl's level 2 through OVS.Finish.
 */
using UnityEngine;
using System.Collections;

public class OvalBtn : MonoBehaviour
{
    private BoxCollider bc
    {
        get;
        set;
    }

    void OnEnable()
    {
        bc = gameObject.AddComponent<BoxCollider>();
        RectTransform rtf = GetComponent<RectTransform>();
        bc.size = rtf.sizeDelta;
        // Moving the centre up by half the height makes the box run from the pivot to the top; a
        // 100-high rect gets a centre at y 50.
        float offset = bc.size.y / 2;
        bc.center = new Vector3(0, offset, 0);
    }

    public void Init()
    {
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        // The collider stays off through the 1 s wait and the slide, so the element cannot be
        // clicked while it moves.
        bc.enabled = false;
        yield return new WaitForSeconds(1f);
        float p = 0;
        Vector3 target = this.transform.localPosition;
        target.y = Common.gHeight * -0.5f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0; i <= 1; i += 0.08f)
        {
            p = Mathf.Sin(Mathf.PI / 2 * i);
            // Lerps from the current position on each step, so it closes in faster than p alone
            // would suggest.
            this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, target, p);
            yield return wf;
        }
        bc.enabled = true;
    }

    public void PlayEffect()
    {
        GameObject star = ResManager.GetPrefab("oval_prefab", "effect_star");
        UguiMaker.InitGameObj(star, this.transform, "effect", Vector3.zero, Vector3.one);
        ParticleSystem ps = star.GetComponent<ParticleSystem>();
        if (!ps.isPlaying)
        {
            OvalCtrl.gInstanse.mSound.PlayShortDefaultAb("starEffect", 1f);
            ps.Play();
        }
        StartCoroutine(Scale());

    }

    IEnumerator Scale()
    {
        yield return new WaitForSeconds(1f);
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0; i <= 1; i += 0.08f)
        {
            p = Mathf.Sin(Mathf.PI / 2 * i);
            this.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, p);
            yield return wf;
        }
        this.transform.localScale = Vector3.zero;
        // After the shrink, waits 3 s before telling level 2 it has finished.
        yield return new WaitForSeconds(3f);
        OvalCtrl.gInstanse.OVS.Finish();
    }
}

/*
 * Animates a button-like UI object: it slides into place, plays a star particle effect and shrinks
 * away. It then reports to CylinderAndSphereCtrl.gInstanse: CAS2.Finish after PlayEffect,
 * CAS3.Finish after SPlayEffect. A BoxCollider is ensured on enable and kept off while the
 * slide-in runs.
 */
using DG.Tweening;
using UnityEngine;

public class CASBtn:MonoBehaviour
{
    private BoxCollider bc{get;set;}
    /// <summary>
    /// If no BoxCollider exists, one is added with the RectTransform's size and its centre raised
    /// by half the height. For example, sizeDelta (200, 100) gives size (200, 100, 0) and centre
    /// (0, 50, 0).
    /// </summary>
    private void OnEnable()
    {
        this.bc = this.GetComponent<BoxCollider>();
        if(this.bc == null)
        {
            this.bc = this.gameObject.AddComponent<BoxCollider>();
            RectTransform rect = this.GetComponent<RectTransform>();
            this.bc.size = rect.sizeDelta;
            float y =  this.bc.size.y/2;
            this.bc.center = new Vector3(0,y,0);
        }
    }

    public void Init()
    {
        StartCoroutine(TInit());        
    }

    /// <summary>
    /// Each step lerps from the current position, not the start, so the remaining gap to y = -400
    /// is multiplied by (1 - p). p reaches about 0.998 at i = 0.96, and no final snap follows.
    /// </summary>
    private System.Collections.IEnumerator TInit()
    {
        this.bc.enabled = false;
        yield return new WaitForSeconds(1);
        float p = 0;
        Vector3 target = this.transform.localPosition;
        target.y = -400;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for(float i=0;i<=1;i+=0.08f)
        {
            p =  Mathf.Sin(Mathf.PI*i*0.5f);
            this.transform.localPosition = Vector3.Lerp(this.transform.localPosition,target,p);
            yield return wf;
        }
        this.bc.enabled = true;
        yield break;
    }

    /// <summary>
    /// Creates a new effect instance on every call; the sound and Play only run if that particle
    /// system is not already playing.
    /// </summary>
    public void PlayEffect()
    {
        GameObject obj = ResManager.GetPrefab("cylinderandsphere_prefab","effect_star");
        UguiMaker.InitGameObj(obj,this.transform,"effect",Vector3.zero,Vector3.one);
        var par = obj.GetComponent<ParticleSystem>();
        if(!par.isPlaying)
        {
            CylinderAndSphereCtrl.gInstanse.mSound.PlayShortDefaultAb("starEffect");
            par.Play(); 
        }
        StartCoroutine(Scale());
    }

    public void SPlayEffect()
    {
        GameObject obj = ResManager.GetPrefab("cylinderandsphere_prefab","effect_star");
        UguiMaker.InitGameObj(obj,this.transform,"effect",Vector3.zero,Vector3.one);
        var par = obj.GetComponent<ParticleSystem>();
        if(!par.isPlaying)
        {
            CylinderAndSphereCtrl.gInstanse.mSound.PlayShortDefaultAb("starEffect");
            par.Play(); 
        }
        StartCoroutine(SFinish());
    }

    private System.Collections.IEnumerator SFinish()
    {
        yield return new WaitForSeconds(1);
        float p = 0;        
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for(float i=0;i<=1;i+=0.08f)
        {
            p =  Mathf.Sin(Mathf.PI*i*0.5f);
            this.transform.localScale = Vector3.Lerp(Vector3.one,Vector3.zero,p);
            yield return wf;
        }
        this.transform.localScale = Vector3.zero;
        yield return new WaitForSeconds(3);
        CylinderAndSphereCtrl.gInstanse.CAS3.Finish();
    }

    /// <summary>
    /// After 1 s, shrinks from one to zero on an ease-out curve and holds at zero. After 3 s more
    /// it reports CAS2 finished; SFinish does the same but reports CAS3.
    /// </summary>
    private System.Collections.IEnumerator Scale()
    {
        yield return new WaitForSeconds(1);
        float p = 0;        
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for(float i=0;i<=1;i+=0.08f)
        {
            p =  Mathf.Sin(Mathf.PI*i*0.5f);
            this.transform.localScale = Vector3.Lerp(Vector3.one,Vector3.zero,p);
            yield return wf;
        }
        this.transform.localScale = Vector3.zero;
        yield return new WaitForSeconds(3);
        CylinderAndSphereCtrl.gInstanse.CAS2.Finish();
        yield break;
    }

    public void CtrlToNext()
    {
        StartCoroutine(ToNext());
    }

    /// <summary>
    /// Eases to (500,-320,0) and ends with a snap, because sin(π·0.96/2) stops just short of 1.
    /// </summary>
    private System.Collections.IEnumerator ToNext()
    {
        yield return new WaitForSeconds(0.1f);
        float p = 0;
        Vector3 init = this.transform.localPosition;
        Vector3 target = new Vector3(500,-320,0);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for(float i=0;i<=1;i+=0.08f)
        {
            p =  Mathf.Sin(Mathf.PI*i*0.5f);
            this.transform.localPosition = Vector3.Lerp(init,target,p);
            yield return wf;
        }
        this.transform.localPosition = target;
    }
}

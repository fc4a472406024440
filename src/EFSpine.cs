/*
 * Drives a Spine character through two SkeletonGraphic views: the one under child "z" for idle,
 * defeat and success, and the one under "c" for walking, with the "z" view standing in when "c" is
 * missing. Each Play_ method clears both views' tracks, enables just one view and starts a
 * one-shot clip whose Complete handler queues the next, so idle and walk keep repeating until
 * another Play_ call replaces them. Init adds a name-based shadow and scale, and CtrlMove walks
 * the object from initPos to targetPos.
 */
using UnityEngine;
using Spine.Unity;
using System;
using UnityEngine.UI;
using System.Collections;

public class EFSpine : MonoBehaviour
{
    [HideInInspector]
    public SkeletonGraphic skg_z
    { get; set; }
    [HideInInspector]
    public SkeletonGraphic skg_c
    { get; set; }

    private Image shadow
    { get; set; }

    [HideInInspector]
    public Vector3 initPos = Vector3.zero;
    [HideInInspector]
    public Vector3 targetPos = Vector3.zero;
    [HideInInspector]
    public float speed = 12.0f;

    public void OnEnable()
    {
        // Lookup runs only while either reference is unset, so references assigned earlier or
        // found on a previous enable are kept.
        if (skg_z == null || skg_c == null)
        {
            Transform car_walk = transform.Find("c");
            Transform car_back = transform.Find("z");
            skg_z = car_back.GetComponentInChildren<SkeletonGraphic>();
            if (car_walk == null)
            {
                skg_c = skg_z;
            }
            else
            {
                skg_c = car_walk.GetComponentInChildren<SkeletonGraphic>();
            }
        }
    }

    public void Init()
    {
        InitShadow();
        // Both views are activated here; which one renders is then set by the enabled flags in
        // Play_Idle.
        skg_c.gameObject.SetActive(true);
        skg_z.gameObject.SetActive(true);
        Play_Idle();
    }

    public void InitShadow()
    {
        Vector3 sPos = Vector3.zero;
        Vector3 sizeDelta = Vector3.one;
        float cal = 1f;
        // Offsets and sizes are keyed by the GameObject name; a name not listed keeps a zero
        // offset, a shadow scale of 1 and an object scale of 1.
        switch (name)
        {
            case "bee":
                sPos = new Vector3(0, -60, 0);
                cal = 1f;
                sizeDelta = Vector3.one * 0.5f;
                break;
            case "cat":
                sPos = new Vector3(40, 55, 0);
                cal = 3f;
                sizeDelta = Vector3.one * 0.2f;
                break;
            case "cow":
                sPos = new Vector3(0, 10, 0);
                cal = 1f;
                sizeDelta = Vector3.one * 0.9f;
                break;
            case "dog":
                sPos = new Vector3(0, 50, 0);
                cal = 1f;
                sizeDelta = Vector3.one * 0.8f;
                break;
            case "duck":
                sPos = new Vector3(0, 40, 0);
                cal = 1f;
                sizeDelta = Vector3.one * 0.6f;
                break;
            case "horse":
                sPos = new Vector3(0, 0, 0);
                cal = 1f;
                sizeDelta = Vector3.one * 0.7f;
                break;
        }
        shadow = UguiMaker.newImage("shadow", transform, "exchangefood_sprite", "shadow", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(shadow.gameObject, transform, "shadow", sPos, Vector3.one * cal);
        // As the first sibling, the shadow draws beneath the character views.
        shadow.rectTransform.SetAsFirstSibling();
        transform.localScale = sizeDelta;
    }

    public void CtrlMove()
    {
        StartCoroutine(Move());
    }

    private IEnumerator Move()
    {
        Play_Walk();
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 _init = initPos;
        Vector3 _tar = targetPos;
        // When initPos equals targetPos the direction is zero, the distance test passes at once
        // and the object snaps to the target.
        Vector3 dir = Vector3.Normalize(targetPos - initPos);
        while (true)
        {
            // Example with speed 12 from x 0 to x 30: positions go 12, then 24, and the remaining
            // 6 is under 12, so the loop snaps to 30.
            if (Vector3.Distance(_init, _tar) < speed)
            {
                transform.localPosition = _tar;
                break;
            }
            _init = _init + dir * speed;
            transform.localPosition = _init;
            yield return wf;
        }
        transform.localPosition = targetPos;
    }

    public void Play_Idle()
    {
        skg_c.AnimationState.ClearTracks();
        skg_z.AnimationState.ClearTracks();
        skg_c.enabled = false;
        skg_z.enabled = true;
        string idle_name = "Idle";
        // Played without looping; the Complete handler re-queues Idle through the overload, and
        // that chain is what keeps idle repeating.
        Spine.TrackEntry te = skg_z.AnimationState.SetAnimation(0,idle_name, false);
        te.Complete += Play_Idle;
    }

    public void Play_Idle(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg_c.AnimationState.ClearTracks();
        skg_z.AnimationState.ClearTracks();
        skg_c.enabled = false;
        skg_z.enabled = true;
        string idle_name = "Idle";
        Spine.TrackEntry te = skg_z.AnimationState.AddAnimation(0, idle_name, false, 0);
        te.Complete += Play_Idle;
    }

    public void Play_Defeated()
    {
        skg_c.AnimationState.ClearTracks();
        skg_z.AnimationState.ClearTracks();
        // The clip name is the GameObject name plus "no", so "dog" plays "dogno".
        ExchangeFoodCtrl.gInstanse.mSound.PlayShortDefaultAb(this.name + "no",1.0f);
        skg_c.enabled = false;
        skg_z.enabled = true;
        string def = "Defeated";
        Spine.TrackEntry te = skg_z.AnimationState.SetAnimation(0, def, false);
        te.Complete += Play_Idle;

    }
    public void Play_Succeed()
    {
        skg_c.AnimationState.ClearTracks();
        skg_z.AnimationState.ClearTracks();
        ExchangeFoodCtrl.gInstanse.mSound.PlayShortDefaultAb(this.name + "yes",1.0f);
        skg_c.enabled = false;
        skg_z.enabled = true;
        string wan = "Succeed";
        Spine.TrackEntry te = skg_z.AnimationState.SetAnimation(1, wan, false);
        te.Complete += Play_Idle;
    }

 

    public void Play_Walk()
    {
        skg_z.AnimationState.ClearTracks();
        skg_c.AnimationState.ClearTracks();
        skg_z.enabled=false;
        skg_c.enabled=true;
        Spine.TrackEntry te = null;
        string walk = string.Empty;
        WalkAni(out walk);
        te = skg_c.AnimationState.SetAnimation(0, walk, false);
        // Each completion re-adds the walk clip through the overload, so walking loops until
        // another Play_ call clears skg_c's tracks.
        te.Complete += Play_Walk;
    }
    public void Play_Walk(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        string walk = string.Empty;
        WalkAni(out walk);
        Spine.TrackEntry te = skg_c.AnimationState.AddAnimation(0, walk, false, 0);
        te.Complete += Play_Walk;
    }

    private void WalkAni(out string _walk)
    {
        // Bee and cat reuse Idle on the walking view; names not listed yield an empty animation
        // name.
        switch (name)
        {
            case "bee":
                _walk = "Idle";
                break;
            case "cat":
                _walk = "Idle";
                break;
            case "cow":
                _walk = "Go";
                break;
            case "dog":
                _walk = "Walk";
                break;
            case "duck":
                _walk = "Walk";
                break;
            case "horse":
                _walk = "Go";
                break;
            default:
                _walk = string.Empty;
                break;
        }
    }
}

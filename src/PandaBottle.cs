/*
 * Moves and scales a Spine bottle from initPos and initScale to tarPos and tarScale along an eased
 * path. Play_Pour plays its Click animation once while the bottle stays transparent for the first
 * 0.2 s. skg is cached in OnEnable, so Play_Pour needs the object enabled first.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using Spine;
using System.Collections.Generic;

public class PandaBottle : MonoBehaviour
{
    [HideInInspector]
    public Vector3 initPos = Vector3.zero;
    [HideInInspector]
    public Vector3 tarPos = Vector3.zero;
    [HideInInspector]
    public Vector3 initScale = Vector3.zero;
    [HideInInspector]
    public Vector3 tarScale = Vector3.one;

    private SkeletonGraphic skg { get; set; }

    private void OnEnable()
    {
        if (skg == null)
        {
            skg = GetComponent<SkeletonGraphic>();
        }
    }
    public void Play_Pour()
    {
        skg.AnimationState.ClearTracks();
        TrackEntry entry = null;
        string ani = "Click";
        skg.color = new Color32(255, 255, 255, 0);
        Invoke("SetBottle", 0.2f);
        entry = skg.AnimationState.SetAnimation(0, ani, false);
    }

    public void CtrlMove()
    {
        StartCoroutine(Move());
    }

    IEnumerator Move()

    {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 _init = initPos;
        Vector3 _tar = tarPos;
        float p = 0f;
        for (float i = 0f; i < 1f; i += 0.04f)
        {
            p = Mathf.Sin(Mathf.PI / 2 * i);
            // Slerp treats the positions as vectors from the parent origin, so the bottle arcs
            // instead of moving straight; after about 25 steps it snaps to the target.
            transform.localPosition = Vector3.Slerp(_init, _tar, p);
            transform.localScale = Vector3.Lerp(initScale, tarScale, p);
            yield return wf;
        }

        transform.localPosition = _tar;
        transform.localScale = tarScale;
    }

    void SetBottle()
    {
        skg.color = new Color32(255, 255, 255, 255);
    }
}

/*
 * Slides the box row it is attached to from its starting place to y=-150 with a sound, lerping
 * from the current position by a growing sine factor over about 200 steps, then snapping to the
 * target.
 */
using UnityEngine;
using System.Collections;

public class RectBoxParent : MonoBehaviour
{
    private SoundManager soundMgr { get; set; }

    void Start()
    {
        StartCoroutine(RectBoxEnter());
        // Added after the coroutine starts, which works because the coroutine waits 0.1 s before
        // using it.
        if (soundMgr == null)
        {
            soundMgr = gameObject.AddComponent<SoundManager>();
        }
    }
    IEnumerator RectBoxEnter()
    {
        yield return new WaitForSeconds(0.1f);
        soundMgr.PlayShort("pushwheel_sound", "buttonEnter",0.2f);
        
        float p = 0;
        Vector3 targetPos = new Vector3(0, -150, 0);
        WaitForSeconds wfs = new WaitForSeconds(0.01f);
        for (float i = 0; i <= 1; i += 0.005f)
        {
            p = Mathf.Sin((Mathf.PI/2) * i);
            transform.localPosition = Vector3.Lerp(transform.localPosition,targetPos, p);
            yield return wfs;
        }
        transform.localPosition = targetPos;
    }


}

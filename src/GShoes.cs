/*
 * Gives a shoe UI item a pop-in scale animation and a slide back to its start position, played
 * with an error sound. The collider and start position are taken in Start, and the collider stays
 * off while the shoe returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GShoes : MonoBehaviour
{
    Vector3 initPos = Vector3.zero;

    BoxCollider bc { get; set; }
    void Start()
    {
        initPos = transform.localPosition;
        if (bc == null)
        {
            
            // The BoxCollider must already exist on the object, since BackPos disables and
            // re-enables it.
            bc = GetComponent<BoxCollider>();
        }
    }


    public void Init()
    {
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        Vector3 show = Vector3.one;
        Vector3 hide = Vector3.zero;
   
        yield return new WaitForSeconds(0.1f);
        float p = 0f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0; i <= 1; i += 0.08f)
        {   
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.localScale = Vector3.Lerp(hide, show, p);
            yield return wf;
        };

        transform.localScale = Vector3.one;
        yield break;
    }

    public void BackCtrl()
    {
        GroomAnimalCtrl.gInstanse.mSound.PlayShortDefaultAb("ErrorBack", 0.8f);
        StartCoroutine(BackPos());
    }

    IEnumerator BackPos()
    {
        bc.enabled = false;
        yield return new WaitForSeconds(0.1f);
        // The slide covers 20 units per 0.01 second step. For example, a shoe 45 units away stops
        // at 5 units after two steps and then snaps home.
        Vector3 dir = Vector3.Normalize(initPos - transform.localPosition);
        float speed = 20;
        WaitForSeconds wf = new WaitForSeconds(0.01f);

        while (true)
        {
            transform.localPosition += dir * speed;
            if (Vector3.Distance(transform.localPosition, initPos) < speed)
            {
                break;
            }    
            yield return wf;
        }

        // Snapping corrects the final overshoot or shortfall, and re-enabling the collider lets
        // the shoe get hits again.
        transform.localPosition = initPos;
        bc.enabled = true;
        yield break;
    }
}

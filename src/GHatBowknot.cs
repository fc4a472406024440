/*
 * Gives a UI item a BoxCollider sized to its rect, a pop-in scale animation, and a timed slide
 * back to where it stood in Start. BackCtrl turns the collider off during the slide, so the item
 * gets no hits until it is back in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GHatBowknot : MonoBehaviour
{
    BoxCollider bc { get; set; }

    Vector3 initPos = Vector3.zero;
    void Start()
    {
        initPos = transform.localPosition;
        if (bc == null)
        {
            // The collider is created here rather than fetched, so BackPos depends on Start having
            // run first.
            bc = gameObject.AddComponent<BoxCollider>();
            RectTransform rt = gameObject.GetComponent<RectTransform>();
            bc.size = rt.sizeDelta;
            bc.center = Vector3.zero;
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

        WaitForSeconds wf = new WaitForSeconds(0.01f);
        yield return new WaitForSeconds(0.1f);
        float p = 0f;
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
        StartCoroutine(BackPos());
    }

    IEnumerator BackPos()
    {
        
        bc.enabled = false;
        yield return new WaitForSeconds(0.1f);
        // If the item is already at initPos, Normalize returns zero; the distance is then under
        // speed, so the loop exits after one step.
        Vector3 dir = Vector3.Normalize(initPos - transform.localPosition);
        float speed = 20;
        WaitForSeconds wf = new WaitForSeconds(0.01f);

        while (true)
        {            
            transform.localPosition += dir * speed;
            // It moves 20 units per step and stops once within 20 units. From 100 units away the
            // item passes 80, 60, 40 and 20, then reaches 0 and breaks; the snap below covers any
            // remainder.
            if (Vector3.Distance(transform.localPosition, initPos) < speed)
            {
                break;
            }
            yield return wf;           
        }
        transform.localPosition = initPos;
        bc.enabled = true;

        yield break;
    }
}

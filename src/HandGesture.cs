/*
 * Loops a pointing hand from the first child of animalParent toward the first child of
 * bg/dashParent. Init converts both world positions into this object's local space and starts
 * playHandGesture. That coroutine shows the hand fully opaque and moves it in 0.1 s steps, ending
 * a pass early once it is within 1 unit of the target.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HandGesture : MonoBehaviour 
{
    private Vector3 targetPos { get; set; }
    private Vector3 initPos { get; set; }

    public void Init(Image hand)
    {
        Transform target = transform.parent.Find("bg").Find("dashParent");
        Transform t = target.GetChild(0).transform;
        targetPos = transform.InverseTransformPoint(t.position);
        Transform ini = transform.parent.Find("animalParent").GetChild(0);
        initPos = transform.InverseTransformPoint(ini.position);
        StartCoroutine(playHandGesture(hand));
    }

    IEnumerator playHandGesture(Image hand)
    {
        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        yield return wfs;
        hand.transform.localPosition = initPos;
        Vector3 tempPos = Vector3.zero;
        float p = 0;
        hand.color = new Color32(255, 255, 255, 255);
        for (float i = 0;i <= 1f;i+=0.04f)
        {
            p = Mathf.Sin((Mathf.PI * 0.5f) * i);
            tempPos = Vector3.Lerp(initPos, targetPos, p);
            for(float j = 0;j <= 1f; j += 0.04f)
            {
                p = Mathf.Sin((Mathf.PI*0.5f) * i);
                hand.transform.localPosition = Vector3.Lerp(hand.transform.localPosition, tempPos, p);
            }
            if(Vector3.Distance(hand.transform.localPosition, targetPos) < 1f)
            {
                break;
            }
            yield return wfs;
        }
        // The coroutine restarts itself, so the gesture repeats until StopAllCoroutines in
        // OnDisable ends the chain.
        StartCoroutine(playHandGesture(hand));

    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

}

/*
 * Glides an image from its start position to the target after 0.5 s, easing out with sin(i·π/2) in
 * steps of 0.08. It then snaps to the target, sets isStop and reports to TrapS.AllEnter.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class TrapSchool : MonoBehaviour
{
    [HideInInspector]
    public bool isStop = false;

    private Vector3 target = Vector3.zero;

    public void Init(Vector3 _tar)
    {
        target = _tar;
        StartCoroutine(TInit());
    }

    private IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.5f);
        // Moves the image to the front of the sibling order, so the images that arrive later draw
        // behind the earlier ones.
        transform.SetAsFirstSibling();
        float percent = 0;

        Vector3 init = transform.localPosition;
        Vector3 _target = target;

        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0; i < 1; i += 0.08f)
        {
            percent = Mathf.Sin((Mathf.PI / 2) * i);
            transform.localPosition = Vector3.Lerp(init, target, percent);

            yield return wf;
        }
        transform.localPosition = target;

        isStop = true;

        TrapezoidFeatureCtrl.gInstanse.TS.AllEnter();
    }

}

/*
 * Slides a button from initPos to tarPos in about 25 eased steps of 0.01 s after a 0.1 s delay,
 * then snaps it exactly onto tarPos.
 */
using UnityEngine;
using System.Collections;

public class PandaBtn : MonoBehaviour
{
    [HideInInspector]
    public Vector3 initPos = Vector3.zero;
    [HideInInspector]
    public Vector3 tarPos = Vector3.zero;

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
            transform.localPosition = Vector3.Lerp(_init, _tar, p);
            yield return wf;
        }

        transform.localPosition = _tar;
    }
}

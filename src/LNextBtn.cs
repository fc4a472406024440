/*
 * Slides a button from its starting spot to a resting position and then turns clicking back on for
 * the level-one controller held by LearnMiddleCtrl.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class LNextBtn : MonoBehaviour {

    private RectTransform rt { get; set; }
    private Vector3 targetPos = Vector3.zero;

    private void OnEnable()
    {
        // The start position is applied only on the first enable, so enabling the object again
        // keeps it wherever it last stopped.
        if (rt == null)
        {
            rt = gameObject.GetComponent<RectTransform>();
            rt.anchoredPosition3D = new Vector3(820f, -340f, 0f);
        }
        targetPos = new Vector3(520, -363, 0);
    }

    public void CtrlDownToUp()
    {
        StartCoroutine(DownToUp());
    }
    IEnumerator DownToUp()
    {
        yield return new WaitForSeconds(0.1f);
        LearnMiddleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-6-1-5" + ApkInfo.GetTipsLastName(), 1f,true);
        transform.localScale = Vector3.one * 0.7f;
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for(float i=0;i<=1;i+=0.01f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            // Each step lerps from the current position rather than a fixed start, so it closes
            // fraction p of the remaining gap. Near the end p is about 1, which lands it on
            // targetPos.
            rt.anchoredPosition3D = Vector3.Lerp(rt.anchoredPosition3D,targetPos,p);
            yield return wf;
        }

        // Clicking is allowed again only after the move has finished.
        LearnMiddleCtrl.gInstanse.LMFCtrl.canclick = true;
    }

}

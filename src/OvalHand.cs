/*
 * Drives a hint hand that slides repeatedly from (350,20) toward (20,20). Init sets both points
 * and starts playHandGesture, which eases along a quarter sine curve in 0.04 steps every 0.1 s and
 * then starts itself again. OnDisable clears the image's alpha and stops the loop.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class OvalHand : MonoBehaviour
{
    private Image img { get; set; }
    private RectTransform rt { get; set; }
	private Vector3 targetPos = Vector3.zero;
	private Vector3 initPos = Vector3.zero;
    void OnEnable()
    {
        if (null == img)
        {
            img = GetComponent<Image>();
        }
        // The RectTransform is fetched on every enable, while img is fetched only once.
        rt = GetComponent<RectTransform>();
    }

    public void Init()
    {
        targetPos = new Vector3(20, 20, 0);
        initPos = new Vector3(350, 20, 0);
        StartCoroutine(playHandGesture());
    }

    private IEnumerator playHandGesture()
    {
        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        yield return wfs;
		transform.localPosition = initPos;

        Vector3 tempPos = Vector3.zero;
        float p = 0;
        img.color = new Color32(255, 255, 255, 255);
        for (float i = 0.0f; i <= 1; i += 0.04f)
        {
            p = Mathf.Sin(((float)Mathf.PI * 0.5f) * i);
            tempPos = Vector3.Lerp(initPos, targetPos, p);
            for (float j = 0.0f; j <= 1; j += 0.04f)
            {
                p = Mathf.Sin(((float)Mathf.PI * 0.5f) * i);
				rt.anchoredPosition3D = Vector3.Lerp(rt.anchoredPosition3D,tempPos, p);
            }
			// An iteration ends early once the hand is within 1 unit of the target.
			if ((Vector3.Distance (rt.anchoredPosition3D, targetPos) < 1f)) {
				break;
			}
            yield return wfs;
        }

        // Starting a new copy makes the gesture repeat until OnDisable stops all coroutines.
        StartCoroutine(playHandGesture());
        yield break;
    }

    void OnDisable()
    {
        img.color = new Color32(255, 255, 255, 0);
        StopAllCoroutines();
    }
}

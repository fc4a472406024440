/*
 * Plays a looping hint gesture: a hand image glides from one object's position towards another's.
 * The gesture restarts each time it arrives, until this object is disabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CAHand : MonoBehaviour
{
	Vector3 targetPos = Vector3.zero;
	Vector3 initPos = Vector3.zero;
	Image img{get;set;}
	void OnEnable()
    {
		if(img == null)
        {
			img = GetComponent<Image>();
			img.color = (Color32)new Color(0,0,0,0);
		}
    }

	public void Init(Image hand,Transform win,Transform _init)
	{
		// Both world positions are converted into this transform's local space before being
		// applied to the hand.
		targetPos = transform.InverseTransformPoint(win.position);
		initPos = transform.InverseTransformPoint(_init.position);
		StartCoroutine(playHandGesture(hand));
	}

	IEnumerator playHandGesture(Image hand)
	{
		WaitForSeconds wfs = new WaitForSeconds(0.1f);
		yield return wfs;
		hand.transform.localPosition = initPos;
		Vector3 tempPos = Vector3.zero;
		float p = 0;
		RectTransform rt = hand.rectTransform;
		hand.color = new Color32(255,255,255,255);
		for (float i = 0; i <= 1; i += 0.02f)
		{
			p = Mathf.Sin(Mathf.PI/2*i);
			tempPos = Vector3.Lerp(initPos,targetPos,p);
			// The inner loop repeats the same lerp about fifty times in one frame, so at each 0.1
			// s step the hand ends almost on tempPos.
			for (float j = 0; j <= 1; j += 0.02f) 
			{
				p = Mathf.Sin(Mathf.PI/2*i);
				rt.anchoredPosition3D = Vector3.Lerp(rt.anchoredPosition3D, tempPos, p);
			}
			if(Vector3.Distance(hand.transform.localPosition,targetPos)<1)
			{
				break;
			}
			yield return wfs;
		}
		StartCoroutine(playHandGesture(hand));
	}

	void OnDisable()
	{
		img.color = new Color32(255,255,255,0);
		StopAllCoroutines();
	}

}

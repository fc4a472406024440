/*
 * Plays a number's voice tip with a pulse-scale animation, moves the number once under a sibling
 * named "boat", then every 15 seconds replays the pulse while the second level's isWait flag is
 * set, and otherwise stops its coroutines.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class TNumber : MonoBehaviour {

	private int number;
	Vector3 scale=Vector3.zero;
	Transform par {
		get;
		set;
	}

	void OnEnable () {
		scale = Vector3.one;
	}

	public void CtrlNumberZoom(int _number = 0)
	{
		// Only the first nonzero value is kept, so the parameterless replay from NumberExpand
		// reuses the stored number.
		if (number == 0) {
			number = _number;
		}
		StartCoroutine (NumberZoom ());
	}

	IEnumerator NumberZoom(){
		RectTransform rt = transform.GetComponent <RectTransform> ();

		rt.anchoredPosition3D = new Vector3 (0, -95);
		yield return new WaitForSeconds (0.1f);
		TakeBoatCtrl.gInstanse.mSound.PlayTipDefaultAb(number + ApkInfo.GetTipsLastName());
		float p = 0;
		WaitForSeconds wf = new WaitForSeconds (0.01f);
		for (float i = 0; i <= 1; i += 0.04f) {
			// p rises from 1 at i=0 to 2 at i=0.5 and falls back, so the scale swells from 2x to
			// 3x and back to about 2x before snapping to scale.
			p = Mathf.Sin (Mathf.PI * i) + 1;
			transform.localScale = scale*(1+p);
			yield return wf;
		}
		transform.localScale = scale;
		if (par == null) {
			par = transform.parent.Find ("boat");
			transform.SetParent (par);
			transform.localScale = Vector3.one;
		}
		rt.anchoredPosition3D = new Vector3 (0, -95);

		NumberScale ();
	}

	public void NumberScale(){
		StartCoroutine (NumberExpand());
	}

	IEnumerator NumberExpand(){
		yield return new WaitForSeconds (15f);
		if (TakeBoatCtrl.gInstanse.TBS.isWait) {
			CtrlNumberZoom();
		} else {
			StopAllCoroutines ();
		}
	}

}

/*
 * Drives a UI element's entrance and feedback animations with coroutines. Init or BotInit first
 * adds child images, then runs Move; the other Ctrl methods each start one animation. Callers set
 * the init and target fields beforehand, and most coroutines read them after a 0.1 s delay.
 * CtrlScale stops every running coroutine, while CtrlBlinkScale tracks its own pulse in blinkCo so
 * a repeat call can restart it cleanly.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EFTab : MonoBehaviour {
	[HideInInspector]
	public Vector3 initPos = Vector3.zero;
	[HideInInspector]
	public Vector3 tarPos = Vector3.zero;
	[HideInInspector]
	public Vector3 initScale= Vector3.zero;
	[HideInInspector]
	public Vector3 tarScale = Vector3.one;
	[HideInInspector]
	public Color32 initColor = new Color32 (255, 255, 255, 255);
	[HideInInspector]
	public Color32 tarcolor = new Color32 (255, 255, 255, 0);
	public void Init(){
		StartCoroutine (TInit ());
	}
	IEnumerator TInit(){
		yield return new WaitForSeconds (0.1f);
		// Adds a "tab" child at the origin and an "equal" child 30 units to its left, then runs
		// the entrance move.
		string[] spname = { "tab", "equal" };
		Vector3[] posV = { Vector3.zero, new Vector3(-30,0,0) };
		for (int i = 0; i < spname.Length; i++) {
			Image img = UguiMaker.newImage (string.Empty, transform, "exchangefood_sprite", spname [i], false, LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj (img.gameObject, transform, spname [i], posV [i], Vector3.one);
		}
		CtrlMove ();
	}
	public void BotInit(){
		StartCoroutine (TBotInit ());
	}
	IEnumerator TBotInit(){
		yield return new WaitForSeconds (0.1f);
		string[] spname = { "frame", "equal", "cub1", "cub1"};
		Vector3[] posV = { Vector3.zero, new Vector3(-72,0,0), new Vector3 (8, 0, 0), new Vector3 (130, 0, 0) };
		for (int i = 0; i < spname.Length; i++) {
			Image img = UguiMaker.newImage (string.Empty, transform, "pandawaiter_sprite", spname [i], false, LoadResourcesEnum.Ab);
			// Objects are named by index, cub0 to cub3, so the frame and equal children also get
			// cub names; only the last two get PandaCub.
			UguiMaker.InitGameObj (img.gameObject, transform, "cub" + i, posV [i], Vector3.one);
			if (i >= 2) {
				img.gameObject.AddComponent<PandaCub> ();
			}
		}
		CtrlMove ();
	}
	public void CtrlMove(){
		StartCoroutine (Move());
	}
	IEnumerator Move(){
		yield return new WaitForSeconds (0.1f);
		WaitForSeconds wf = new WaitForSeconds (0.01f);
		// The endpoints are copied after the delay, so values set within that 0.1 s still apply.
		Vector3 _init = initPos;
		Vector3 _tar = tarPos;
		float p = 0;
		// Steps of 0.08 give 13 frames (i = 0 to 0.96); sin eases out, so motion slows near the
		// target. The snap below then lands exactly on it.
		for (float i = 0; i < 1; i = i + 0.08f) {
 			p = Mathf.Sin (Mathf.PI / 2 * i);
			transform.localPosition = Vector3.Lerp (_init, _tar, p);
			transform.localScale = Vector3.Lerp (initScale, tarScale, p);
			yield return wf;
		}
		transform.localPosition = _tar;
		transform.localScale = tarScale;
	}
	public void CtrlSMove(){
		StartCoroutine (SMove());
	}
	IEnumerator SMove(){
		yield return new WaitForSeconds (0.1f);
		WaitForSeconds wf = new WaitForSeconds (0.01f);
		Vector3 _init = initPos;
		Vector3 _tar = tarPos;
		float p = 0;
		// Half the step of Move, so about 25 frames; position uses Slerp, which arcs around the
		// origin rather than moving in a straight line.
		for (float i = 0; i < 1; i = i + 0.04f) {
			p = Mathf.Sin (Mathf.PI / 2 * i);
			transform.localPosition = Vector3.Slerp (_init, _tar, p);
			transform.localScale = Vector3.Lerp (initScale, tarScale, p);
			yield return wf;
		}
		transform.localPosition = _tar;
		transform.localScale = tarScale;
	}

	public void CtrlScale(){
		// Stopping everything also ends a running blink, so blinkCo is cleared to keep
		// CtrlBlinkScale from stopping a finished coroutine.
		StopAllCoroutines ();
		blinkCo = null;
		initScale = transform.localScale;
		StartCoroutine (Scale());
	}
	IEnumerator Scale(){
		yield return new WaitForSeconds (0.1f);
		float p = 0;
		WaitForSeconds wf = new WaitForSeconds (0.01f);
		for (float i = 0; i <= 1; i = i + 0.08f) {
			p = Mathf.Sin (Mathf.PI / 2 * i);
			transform.localScale = Vector3.Lerp (initScale, tarScale, p);
			yield return wf;
		}
	}
	private Vector3 blinkBase;
	private Coroutine blinkCo;
	public void CtrlBlinkScale(){
		if (blinkCo != null) {
			// Restoring the base first stops a mid-pulse scale from becoming the new base and
			// growing with each call.
			StopCoroutine (blinkCo);
			transform.localScale = blinkBase;
		}
		initScale = transform.localScale;
		blinkBase = initScale;
		blinkCo = StartCoroutine (BlinkScale());
	}
	IEnumerator BlinkScale(){
		float p = 0;
		float k = 0.3f;
		WaitForSeconds wf = new WaitForSeconds (0.01f);
		for (float i = 0; i <= 1; i = i + 0.08f) {
			// Abs of sin(pi*i) goes 0 to 1 and back, so with k = 0.3 the scale peaks near 1.3x; it is
			// set back to its start after the loop.
			p = Mathf.Abs(Mathf.Sin (Mathf.PI  * i));
			transform.localScale =  blinkBase * (1+p*k);
			yield return wf;
		}
		transform.localScale = blinkBase;
		blinkCo = null;
	}
	public void CtrlChangePos(){
		StartCoroutine (ChangePos());
	}
	IEnumerator ChangePos(){
		yield return new WaitForSeconds (0.1f);
		WaitForSeconds wf = new WaitForSeconds (0.01f);
		Vector3 _init = initPos;
		Vector3 _tar = tarPos;
		float speed = 50f;
		Vector3 dir = Vector3.Normalize (tarPos - initPos);
		while (true) {
			// Moves 50 units per frame until less than 50 remain. For example, 0 to 120 on x goes
			// 0, 50, 100, then snaps to 120. If the endpoints are equal, it snaps at once.
			if (Vector3.Distance (_init, _tar) < speed) {
				transform.localPosition = _tar;
				break;
			}
			_init += dir * speed;
			transform.localPosition = _init;
			yield return wf;
		}
		transform.localPosition = tarPos;
		speed = 10f;
	}
	public void CtrlAlpha(){
		StartCoroutine (Alpha());
	}
	IEnumerator Alpha(){
		yield return new WaitForSeconds (0.1f);
		// Waits 0.1 s per step, so the fade from opaque to clear white takes about 1.3 s. It needs
		// an Image on this same object.
		WaitForSeconds wf = new WaitForSeconds (0.1f);
		Image img = GetComponent<Image> ();
		float p = 0;
		for (float i = 0; i <= 1; i = i + 0.08f) {
			p = Mathf.Sin (Mathf.PI / 2 * i);
			img.color = Color.Lerp (initColor, tarcolor, p);
			yield return wf;
		}
	}
	void OnDisable(){
		StopAllCoroutines ();
		blinkCo = null;
	}
}

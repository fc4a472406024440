/*
 * Spins the child machine1 by angle degrees every 0.01 s and eases the whole object's scale to
 * zero or one. Each Ctrl method stops running coroutines first, so a new spin or scale replaces
 * the old one. ScaleOne restarts the spin when it finishes, while ScaleZero leaves it stopped.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class NNMachine : MonoBehaviour {
	[HideInInspector]
	public float angle = 30;
	public void Init() {
		StartCoroutine(MachineFly());
	}

	public void CtrlMachineFly() {
		StopAllCoroutines();
		StartCoroutine(MachineFly());
	}

	private IEnumerator MachineFly() {
		Vector3 eular = new Vector3(0, 0, angle);
		WaitForSeconds wf = new WaitForSeconds(0.01f);
		Transform rt = transform.Find("machine1");
		while (true) {
			rt.localEulerAngles += eular;
			yield return wf;
		}
	}

	public void CtrlScaleZero() {
		StopAllCoroutines();
		StartCoroutine(ScaleZero());
	}

	private IEnumerator ScaleZero() {
		yield return new WaitForSeconds(0.1f);
		float p = 0;
		WaitForSeconds wf = new WaitForSeconds(0.01f);
		for (float i = 0; i <= 1.0f; i += 0.08f) {
			p = Mathf.Sin(Mathf.PI * 0.5f * i);
			// Lerps from the current scale, so each step covers fraction p of what remains; p
			// starts at 0, and the assignment after the loop finishes the shrink.
			transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, p);
			yield return wf;
		}
		transform.localScale = Vector3.zero;
	}

	public void CtrlScaleOne() {
		StopAllCoroutines();
		StartCoroutine(ScaleOne());
	}

	private IEnumerator ScaleOne() {
		float p = 0;
		WaitForSeconds wf = new WaitForSeconds(0.01f);
		for (float i = 0; i <= 1.0f; i += 0.08f) {
			p = Mathf.Sin(Mathf.PI * 0.5f * i);
			transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, p);
			yield return wf;
		}
		transform.localScale = Vector3.one;
		StartCoroutine(MachineFly());
	}

	private void OnDisable() {
		StopAllCoroutines();
	}

}

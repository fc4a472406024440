/*
 * Animates a wheel either by spinning one image or by flipping through four frame images. Init
 * picks the mode from the first index it ever receives, builds images only when the object has no
 * children, and then starts the matching coroutine. Disabling the object stops the animation, and
 * a later Init restarts it.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WheelObjectRun : MonoBehaviour {
	private int wheelindex = -1;

	public void Init(int _whIndex = 0) {
		this.transform.localPosition = new Vector3(0, 60, 0);
		this.transform.localRotation = Quaternion.identity;

		if (wheel_list == null) {
			wheel_list = new List<GameObject>();
		}

		// Only the first call latches the mode. Later calls keep it, though sprite names still use
		// the new _whIndex.
		if (wheelindex == -1) {
			wheelindex = _whIndex;
		}

		if (wheelindex == 1) {
			if (this.transform.childCount == 0) {
				Image wheelImg = null;
				wheelImg = UguiMaker.newImage("wheel", this.transform, "pushwheel_sprite", _whIndex.ToString() + "_" + 1.ToString(), false, LoadResourcesEnum.Ab);
				wheelImg.SetNativeSize();
			}
			StartCoroutine(SingleWheelRoll(_whIndex));
		} else {
			if (this.transform.childCount == 0) {
				Image wheelImg = null;
				for (int i = 1; i <= 4; i++) {
					wheelImg = UguiMaker.newImage("wheel", this.transform, "pushwheel_sprite", _whIndex.ToString() + "_" + i.ToString(), false, LoadResourcesEnum.Ab);
					wheelImg.SetNativeSize();
					wheelImg.gameObject.SetActive(false);
					wheel_list.Add(wheelImg.gameObject);
				}
			}
			StartCoroutine(WheelRoll(_whIndex));
		}
	}

	private List<GameObject> wheel_list { get; set; }

	public IEnumerator WheelRoll(int _whIndex = 0) {
		yield return new WaitForSeconds(0.1f);
		int index = 0;
		// Starts at 3, so the first pass hides frame 4 and shows frame 1. The next pass hides 1
		// and shows 2, and so on. This needs exactly four entries in wheel_list.
		int lastIndex = (index - 1 + 4) % 4;
		WaitForSeconds wfs = new WaitForSeconds(0.02f);
		while (true) {
			wheel_list[lastIndex].gameObject.SetActive(false);
			yield return wfs;
			wheel_list[index].gameObject.SetActive(true);
			yield return wfs;
			lastIndex = index;
			index = (index + 1) % 4;
		}
	}

	public IEnumerator SingleWheelRoll(int _whIndex = 0) {
		yield return new WaitForSeconds(0.1f);
		WaitForSeconds wfs = new WaitForSeconds(0.02f);
		while (true) {
			// Turns the wheel clockwise by 10 degrees every 0.02 s.
			this.transform.Rotate(Vector3.forward, -10);
			yield return wfs;
		}
	}

	private void OnDisable() {
		this.StopAllCoroutines();
	}
}

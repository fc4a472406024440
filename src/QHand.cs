/*
 * Swaps a hand image between a pressed and a raised sprite to hint at a tap. Init must run before
 * CtrlPlay, since it creates the image and loads both sprites the looping coroutine uses.
 * Disabling the object ends the loop, and a later CtrlPlay starts it afresh.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class QHand : MonoBehaviour {
	private Sprite down { get; set; }

	private Sprite up { get; set; }

	private Image img_hand { get; set; }

	public void CtrlPlay() {
		if (down != null && up != null) {
			StartCoroutine(PlayHandEffect());
		}
	}

	public void Init() {
		img_hand = UguiMaker.newImage("handImg", this.transform, "quadrangle_sprite", "handup", true, LoadResourcesEnum.Ab);
		UguiMaker.InitGameObj(img_hand.gameObject, this.transform, "hand", Vector3.zero, Vector3.one);
		img_hand.raycastTarget = false;

		down = ResManager.GetSprite("quadrangle_sprite", "handdown", LoadResourcesEnum.Ab);
		up = ResManager.GetSprite("quadrangle_sprite", "handup", LoadResourcesEnum.Ab);
	}

	/// <summary>
	/// Each pass shows the down sprite for 0.5 s, then the up sprite for 0.5 s, so one full tap
	/// takes 1 s. SetNativeSize refits the image to each sprite.
	/// </summary>
	private IEnumerator PlayHandEffect() {
		float p = 0;
		WaitForSeconds ws = new WaitForSeconds(0.5f);
		while (true) {
			img_hand.sprite = down;
			img_hand.SetNativeSize();
			yield return ws;
			img_hand.sprite = up;
			img_hand.SetNativeSize();
			yield return ws;
		}
	}

	private void OnDisable() {
		this.StopAllCoroutines();
	}
}

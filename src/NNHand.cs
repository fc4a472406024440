/*
 * Shows a hand image and, after CtrlPlay, swaps it between its down and up sprites every 0.5 s
 * until disabled. Init must run first, because CtrlPlay does nothing while the sprites are
 * unloaded.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class NNHand : MonoBehaviour {
	Sprite down { get; set; }
	Sprite up { get; set; }
	UnityEngine.UI.Image img_hand { get; set; }

	public void CtrlPlay() {
		if (null != down && null != up) {
			StartCoroutine(PlayHandEffect());
		}
	}

	public void Init() {
		img_hand = UguiMaker.newImage("handImg", transform, "neighbornumber_sprite", "handup", true, LoadResourcesEnum.Ab);
		UguiMaker.InitGameObj(img_hand.gameObject, transform, "hand", Vector3.zero, Vector3.one);
		img_hand.raycastTarget = false;
		down = ResManager.GetSprite("neighbornumber_sprite", "handdown", LoadResourcesEnum.Ab);
		up = ResManager.GetSprite("neighbornumber_sprite", "handup", LoadResourcesEnum.Ab);
	}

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

	/// <summary>
	/// Ends the loop; after re-enabling, CtrlPlay must be called again to restart it.
	/// </summary>
	private void OnDisable() {
		StopAllCoroutines();
	}
}

/*
 * Animates a tapping-hand hint. Init builds the hand image, loads its pressed and raised sprites
 * and stores a target transform. CtrlPlay then starts an endless loop that swaps the two sprites
 * every half second and turns the target by 60 degrees on each press. Disabling the object stops
 * the loop.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TPHand : MonoBehaviour {

	/// <summary>
	/// Press counter kept between runs. It cycles 1, 2 … 5, 0, so the target's z angle steps
	/// through 60, 120 … 300, 0 degrees.
	/// </summary>
	private int index = 0;

    private Sprite down { get; set; }
    private Sprite up { get; set; }
    private Image img_hand { get; set; }
    private Transform clickTr { get; set; }

    public void CtrlPlay() {
        // Nothing starts until Init has set both sprites and the target.
        if(down!=null&& up!=null&&clickTr!=null) {
            StartCoroutine(PlayHandEffect());
        }
    }
    // init
    public void Init(Transform _ctr) {
        img_hand = UguiMaker.newImage("handImg", transform, "trianglespuzzle_sprite", "handup", true, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(img_hand.gameObject,transform, "hand", UnityEngine.Vector3.zero, UnityEngine.Vector3.one);
        img_hand.raycastTarget = false;
        down = ResManager.GetSprite("trianglespuzzle_sprite", "handdown", LoadResourcesEnum.Ab);
        up = ResManager.GetSprite("trianglespuzzle_sprite", "handup", LoadResourcesEnum.Ab);
        clickTr = _ctr;
    }
    IEnumerator PlayHandEffect() {
        float p = 0;
        WaitForSeconds ws = new WaitForSeconds(0.5f);
        while (true) {

            img_hand.sprite = down;
            img_hand.SetNativeSize();
			index++;
			index %= 6;
			clickTr.localEulerAngles = new Vector3(0, 0, index * 60);
            yield return ws;

            img_hand.sprite = up;
            img_hand.SetNativeSize();
            yield return ws;
        }
    }
    private void OnDisable() {
        StopAllCoroutines();
    }
}

/*
 * Shows a hint hand image and swaps it between the "handdown" and "handup" sprites every 0.5 s
 * until the object is disabled. Init must run first, because CtrlPlay does nothing until both
 * sprites are loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 熊猫提示手
/// </summary>
public class PandaHand : MonoBehaviour {

	private Sprite down{get;set;}
	private Sprite up{get;set;}
	private Image img_hand{get;set;}

	/// <summary>
	/// 启动提示手动画
	/// </summary>
	public void CtrlPlay(){
		if(down!=null && up!=null){
			StartCoroutine(PlayHandEffect());
		}
	}

	/// <summary>
	/// 初始化
	/// </summary>
	public void Init(){
		img_hand = UguiMaker.newImage("handImg",transform,"pandawaiter_sprite","handup",true);
		UguiMaker.InitGameObj(img_hand.gameObject,transform,"hand",Vector3.zero,Vector3.one);
		// Lets clicks pass through the hand to the UI underneath.
		img_hand.raycastTarget = false;
		down = ResManager.GetSprite("pandawaiter_sprite","handdown");
		up = ResManager.GetSprite("pandawaiter_sprite","handup");
	}

	/// <summary>
	/// 提示手动画
	/// </summary>
	private IEnumerator PlayHandEffect() {
		float p = 0;
		WaitForSeconds ws = new WaitForSeconds(0.5f);
		while(true){
			img_hand.sprite = down;
			// Resizes the image to each sprite, since the two sprites may differ in size.
			img_hand.SetNativeSize();
			yield return ws;
			img_hand.sprite = up;
			img_hand.SetNativeSize();
			yield return ws;
		}		
	}
	//被关闭时协程才会停
	void OnDisable(){
		StopAllCoroutines();
	}
}

/*
 * Builds a teaching piece out of UI images and animates this object's local position and scale
 * with coroutines. Init and BotInit each wait 0.1 s, create child images from the
 * "pandawaiter_sprite" atlas at fixed offsets, then call CtrlMove. Every animation reads the
 * shared initPos, tarPos, initScale and tarScale fields after its own 0.1 s delay, so callers can
 * still set them just after starting one. Disabling the object stops all running coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 熊猫教学棋子
/// </summary>
public class PandaCub : MonoBehaviour {

	/// <summary>
	/// Start point for Move, SMove and ChangePos; it is copied after the coroutine's 0.1 s wait.
	/// </summary>
	[HideInInspector]
	public Vector3 initPos= Vector3.zero;
	[HideInInspector]
	public Vector3 tarPos = Vector3.zero;
	[HideInInspector]
	public Vector3 initScale = Vector3.zero;
	[HideInInspector]
	public Vector3 tarScale = Vector3.one;

	/// <summary>
	/// 教学棋子原始化
	/// </summary>
	public void Init(){
		StartCoroutine(TInit());
	}
	private IEnumerator TInit(){
		yield return new WaitForSeconds(0.1f);
		string[] spname = new string[]{"frame","cub1","equal"};
		Vector3[] posV = new Vector3[]{Vector3.zero,new Vector3(-150,0,0),new Vector3(-70,0,0)}; 

		for(int a = 0; a < spname.Length; a++){
			Image im = UguiMaker.newImage(string.Empty,transform,"pandawaiter_sprite",spname[a]);
			UguiMaker.InitGameObj(im.gameObject,transform,spname[a],posV[a],Vector3.one);
		}
		CtrlMove();
	}

	/// <summary>
	/// 底部教学棋子初始化，只有吃能力教学才有
	/// </summary>
	public void BotInit(){
		StartCoroutine(TBotInit());
	}
	/// <summary>
	/// Children get index names "cub0" to "cub3", unlike TInit, which names them by sprite.
	/// </summary>
	private IEnumerator TBotInit(){
		yield return new WaitForSeconds(0.1f);
		string[] spname = new string[]{"frame","equal","cub1","cub1"};
		Vector3[] posV = new Vector3[]{Vector3.zero,new Vector3(-72,0,0),new Vector3(8,0,0),new Vector3(130,0,0)}; 

		for(int a = 0; a < spname.Length; a++){
			Image im = UguiMaker.newImage(string.Empty,transform,"pandawaiter_sprite",spname[a]);
			UguiMaker.InitGameObj(im.gameObject,transform,"cub"+ a.ToString(),posV[a],Vector3.one);
			// The children at index 2 and 3 get their own PandaCub with default fields, but no
			// animation is started on them here.
			if(a>=2){
				im.gameObject.AddComponent<PandaCub>();
			}
		}
		CtrlMove();
	}

	/// <summary>
	/// 启动移动
	/// </summary>
	public void CtrlMove(){
		StartCoroutine(Move());
	}
	private IEnumerator Move(){
		yield return new WaitForSeconds(0.1f);
		WaitForSeconds wf = new WaitForSeconds(0.01f);
		Vector3 _init = initPos;
		Vector3 _tar = tarPos;
		float p = 0;
		// p = sin(π/2·i) eases out: at i = 0.5, p ≈ 0.707. Slerp moves along an arc around the
		// origin, where SMove uses a straight Lerp.
		for(float i = 0;i<1;i += 0.04f){
			p = Mathf.Sin(Mathf.PI/2 *i);
			transform.localPosition = Vector3.Slerp(_init,_tar,p);
			transform.localScale = Vector3.Lerp(initScale, tarScale, p);
			yield return wf;
		}
		// The loop stops with p just below 1, so this snaps to the exact target.
		transform.localPosition = _tar;
		transform.localScale = tarScale;
	}
	/// <summary>
	/// 启动缓慢移动
	/// </summary>
	public void CtrlSMove(){
		StartCoroutine(SMove());
	}
	private IEnumerator SMove(){
		yield return new WaitForSeconds(0.1f);
		WaitForSeconds wf = new WaitForSeconds(0.01f);
		Vector3 _init = initPos;
		Vector3 _tar = tarPos;
		float p = 0;
		for(float i=0;i<1;i += 0.04f){
			p = Mathf.Sin(Mathf.PI/2 *i);
			transform.localPosition = Vector3.Lerp(_init,_tar,p);
			transform.localScale = Vector3.Lerp(initScale, tarScale, p);
			yield return wf;
		}
		transform.localPosition = _tar;
		transform.localScale = tarScale;
	}

	/// <summary>
	/// 启动棋子缩放
	/// </summary>
	public void CtrlScale(){
		// Cancels any move or blink still running, so two coroutines do not fight over scale. The
		// current scale then becomes the start value.
		StopAllCoroutines();
		initScale = transform.localScale;
		StartCoroutine(Scale());
	}
	private IEnumerator Scale(){
		yield return new WaitForSeconds(0.1f);
		float p = 0;
		WaitForSeconds wf = new WaitForSeconds(0.01f);
		for(float j = 0;j <=1; j+=0.08f){
			p = Mathf.Sin(Mathf.PI/2 *j);
			transform.localScale = Vector3.Lerp(initScale, tarScale,p);
			yield return wf;
		}
	}
	/// <summary>
	/// 启动缩放闪动
	/// </summary>
	public void CtrlBlinkScale(){
		initScale = transform.localScale;
		StartCoroutine(BlinkScale());
	}
	private IEnumerator BlinkScale(){
		yield return new WaitForSeconds(0.1f);
		float p = 0;
		float k = 0.4f;
		WaitForSeconds wf = new WaitForSeconds(0.01f);
		for(float j = 0;j <=1; j+=0.04f){
			// |sin(2πj)| makes two pulses over j from 0 to 1. Scale peaks at 1.4 × initScale near
			// j = 0.25 and j = 0.75.
			p = Mathf.Abs(Mathf.Sin(Mathf.PI*2 *j));
			transform.localScale = initScale*(1+ p *k);
			yield return wf;
		}
		transform.localScale = initScale;
	}

	/// <summary>
	/// 启动位置转换
	/// </summary>
	public void CtrlChangePos(){
		StartCoroutine(ChangePos());
	}
	private IEnumerator ChangePos(){
		yield return new WaitForSeconds(0.1f);
		WaitForSeconds wf = new WaitForSeconds(0.01f);
		Vector3 _init = initPos;
		Vector3 _tar = tarPos;
		float speed = 50;
		// The piece moves 50 units every 10 ms. At 120 apart it steps to 50 and then 100, and the
		// remaining 20 is under 50, so it snaps. If the two points are equal, it snaps at once.
		Vector3 dir = Vector3.Normalize(tarPos - initPos);
		while(true){
			if(Vector3.Distance(_init,_tar) < speed){
				transform.localPosition = _tar;
				break;
			}
			_init += dir * speed;
			transform.localPosition = _init;
			yield return wf;
		}
		transform.localPosition = tarPos;
		speed = 10;
	}
		
	//被关闭时协程才会停
	void OnDisable(){
		StopAllCoroutines();
	}
}

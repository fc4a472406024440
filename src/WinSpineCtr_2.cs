using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine.UI;
/// <summary>
/// 凑十法（二）的小狗（WinSpineCtr 的第二版）：走路和 Idle 循环，其它动作播一次后回到 Idle
/// </summary>
public class WinSpineCtr_2 : MonoBehaviour {

	public SkeletonGraphic mSpine{ get; set; }
	public RectTransform mrtran{ get; set; }
	void Start () {
		
	}

	void Update () {

	}

	/// <summary>
	/// Walks through the points in list order and ends in Idle.
	/// </summary>
	public void goHome(List<Vector3> endPoss) 
	{
		StartCoroutine(TMoveToPositions(endPoss));
	}


	IEnumerator TMoveToPositions(List<Vector3> endPoss){
		// Stopping by name only reaches coroutines started by name, as PlaySpine does.
		StopCoroutine ("TPlayRandom");
		StopCoroutine ("TDlay");
		PlaySpine ("Walk");
		for (int i = 0; i < endPoss.Count;i++) {
			Within20AdditionCtr_2.mtransform.playClickWalkSound();
			// Each target sits 20 units below the given point.
			Vector3 endPos = endPoss [i]-new Vector3(0,20,0);
			if (endPos.x > this.transform.localPosition.x) {
				transform.localEulerAngles = new Vector3 (0, 0, 0);
			} else {
				transform.localEulerAngles = new Vector3 (0, 180, 0);
			}
			if (i == endPoss.Count - 1) {
				transform.localScale = Vector3.one * 0.5f;
			}
			// MoveTowards lands exactly on endPos, so this loop ends.
			while(transform.localPosition != endPos){
				transform.localPosition = Vector3.MoveTowards(transform.localPosition, endPos, 200 * Time.deltaTime);
				yield return 0;
			}
			yield return new WaitForSeconds (0.01f);
		}
		PlaySpine ("Idle");
		yield return new WaitForSeconds (0.5f);
	}

	
	/// <summary>
	/// 播放动作
	/// </summary>
	/// <param name="name">动作名称</param>
	public void PlaySpine(string name){
		bool isloop = name == "Idle" || name == "Walk";
		if(null == mSpine){
			mrtran = GetComponent<RectTransform>();
			mSpine = gameObject.transform.Find("spine").gameObject.GetComponent<SkeletonGraphic>();
		}
		mSpine.AnimationState.ClearTracks();
		mSpine.AnimationState.SetAnimation(1, name, isloop);
		// Idle plays a random idle after 6 s. Other one-shot actions return to Idle after 2.667 s.
		// Walk loops until it is replaced.
		if(name == "Idle"){
			StopCoroutine("TPlayRandom");
			StartCoroutine("TPlayRandom");
		}else if(name != "Walk"){
			StopCoroutine("TDlay");
			StartCoroutine("TDlay");
		}
	}

	IEnumerator TDlay(){
		yield return new WaitForSeconds(2.667f);
		PlaySpine("Idle");
	}
	
	IEnumerator TPlayRandom(){
		yield return new WaitForSeconds (6);
		int index = Common.GetRandValue(1,2);
		string action = "Idle_random"+index;
		PlaySpine (action);
	}
}

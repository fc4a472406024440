/*
 * Drives a Spine character in the UI. Init finds the SkeletonGraphic once and starts a random idle
 * loop, offsets the "spine" child 125 units down, then eases the object from initPos to targetPos.
 * SetRot turns the object in 60-degree steps. Each Play_ method clears track 0 and re-arms itself
 * through a Complete callback, so its clip keeps repeating until another Play_ call replaces it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Spine;
using Spine.Unity;
/// <summary> 对象Spine类 </summary>
public class TrPSpine : MonoBehaviour
{
	//如下坐标以中心点作为(0,0)实际偏移量
	//Spine控件
	[HideInInspector]
	public SkeletonGraphic skg {  get; set; }
	//碰撞盒
	private PolygonCollider2D bc { get;  set; }
	//图形开始位置
	[HideInInspector]
	public Vector3 initPos = Vector3.zero;
	[HideInInspector]
	public Vector3 targetPos = Vector3.zero;  //移动目标坐标
	private RectTransform cur { get; set; }
	/// <summary>
	/// Counts 60° turns; the sixth call wraps it back to 0.
	/// </summary>
	private int rotIndex = 0; //当前是6个角的哪一个

	public void Init()
	{
		if (skg == null)
		{
			skg = transform.GetComponentInChildren<SkeletonGraphic>();
			Play_Idle();
		}
		Transform root1 = transform.Find("spine");
		root1.localPosition = new Vector3(0.0f, -125, 0.0f); //Spine偏移
		cur = this.GetComponent<RectTransform>();
		// Uses a larger step than the default: with 0.17 the loop runs for i = 0, 0.17, …, 0.85,
		// which is six frames, before snapping to targetPos.
		CtrlMove(0.17f);
	}

	public void SetRot()
	{
		rotIndex++;
		rotIndex %= 6;
		transform.localEulerAngles = new Vector3(0, 0, rotIndex * 60);
	}


	/// <summary> 移动 </summary>
	public void CtrlMove(float _stp=0.08f)
	{
		StartCoroutine(Move(_stp));
	}

	/// <summary> 移动 </summary>
	IEnumerator Move(float _step = 0.08f)
	{
		yield return new WaitForSeconds(0.1f);
		var wf = new WaitForSeconds(0.01f);
		var step = _step;
		var _init = initPos;
		var _tar = targetPos;
		float p = 0;
		for (float i = 0; i <= 1; i += step)
		{
			p = Mathf.Sin(Mathf.PI * 0.5f * i);
			transform.localPosition = Vector3.Lerp(_init, _tar, p);
			yield return wf;
		}
		transform.localPosition = _tar;
		yield break;
	}

	#region  Animator 动画    SKeleton 的执行方式  1.每次执行都进行clear 2.clear执行一个一个的执行， 3.进行if语句优先执行某一个
	public void Play_Idle()
	{
		skg.AnimationState.ClearTracks();
		// Range(101, 1001) yields 101–1000, and % 7 + 1 maps that to 1–7, which picks one of
		// "Idle_1" to "Idle_7".
		var str_En1 = "Idle_" + (UnityEngine.Random.Range(101, 1001) % 7 + 1).ToString();
		TrackEntry te1 = skg.AnimationState.SetAnimation(0, str_En1, false);
		te1.Complete += Play_Idle;
	}
	public void Play_Idle(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		skg.AnimationState.ClearTracks();
		var str_En1 = "Idle_" + (UnityEngine.Random.Range(101, 1001) % 7 + 1).ToString();
		// Queues the newly picked idle four times in a row and subscribes only the fourth entry,
		// so each random clip plays four times before the next one is chosen.
		for (int i = 0; i < 4; i++)
		{
			TrackEntry te1 = skg.AnimationState.AddAnimation(0, str_En1, false, 0);
			if (i >= 3) te1.Complete += Play_Idle;
		}
	}

	public void Play_Click()
	{
		skg.AnimationState.ClearTracks();
		TrackEntry te1 = null;
		var str_En1 = "Click";
		te1 = skg.AnimationState.SetAnimation(0, str_En1, false);
		te1.Complete += Play_Click;
	}
	/// <summary>
	/// Clears the track and queues "Click" again each time it completes, which keeps it looping;
	/// Play_Hecheng works the same way.
	/// </summary>
	public void Play_Click(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		skg.AnimationState.ClearTracks();
		var str_En1 = "Click";
		var te2 = skg.AnimationState.AddAnimation(0, str_En1, false, 0);
		te2.Complete += Play_Click;
	}


	public void Play_Hecheng()
	{
		skg.AnimationState.ClearTracks();
		TrackEntry te1 = null;
		var str_En1 = "Hecheng";
		te1 = skg.AnimationState.SetAnimation(0, str_En1, false);
		te1.Complete += Play_Hecheng;
	}
	public void Play_Hecheng(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		skg.AnimationState.ClearTracks();
		var str_En1 = "Hecheng";
		var te2 = skg.AnimationState.AddAnimation(0, str_En1, false, 0);
		te2.Complete += Play_Hecheng;
	}

	#endregion

	void OnDisable()
	{
		StopAllCoroutines();
	}
}

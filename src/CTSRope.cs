/*
 * Plays a rope's Spine animation and eases the rope's local rotation to the public target to,
 * replaying the clip each time CtrlRot runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using Spine.Unity.AnimationTools;

/// <summary>
/// 绳子.
/// </summary>
public class CTSRope : MonoBehaviour
{
	#region 		===== 变量 =====
	
	Quaternion from = new Quaternion();
	/// <summary> 目标旋转. </summary>
	[HideInInspector] public Quaternion to = new Quaternion();
	SkeletonGraphic skg { get; set; }
	#endregion
	#region 		===== 控制 =====
	
	public void
	OnEnable ()
	{
		// The SkeletonGraphic is looked up once, and raycasts are turned off so the rope does not
		// catch UI clicks.
		if (skg == null)
		{
			skg = GetComponent<SkeletonGraphic>();
			skg.raycastTarget = false;
		}
	}

	/// <summary>
	/// 播放.
	/// </summary>
	public void 
	Play_Rope()
	{
		skg.AnimationState.ClearTracks();
		string _name = "animation";
		TrackEntry trackEntry = skg.AnimationState.SetAnimation(0, _name,false);
	}

	/// <summary>
	/// 播放.
	/// </summary>
	public void 
	Play_Rope(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		string _name = "animation";
		// Matches Spine's Complete callback signature; once subscribed, it queues the clip again
		// and subscribes itself, so the clip loops.
		TrackEntry trackEntry = skg.AnimationState.AddAnimation(0, _name,false, 0);
		trackEntry.Complete += Play_Rope;
	}
	/// <summary>
	/// 旋转.
	/// </summary>
	public void
	CtrlRot()
	{
		// Stops an earlier rotation and starts the new one from the current rotation.
		StopAllCoroutines();
		from = transform.localRotation;
		StartCoroutine(Rot());
	}

	IEnumerator 
	Rot()
	{
		Play_Rope();
		skg.color = new Color32(255, 255, 255, 255);
		yield return new WaitForSeconds(0.1f);
		var wf = new WaitForSeconds(0.01f);
		float p = 0f;
		for(float i = 0f; i <= 1f; i+= 0.08f)
		{
			p = Mathf.Sin(Mathf.PI * 0.5f * i);
			transform.localRotation = Quaternion.Lerp(from, to, p);
			yield return wf;
		}
	}
	#endregion
}

/*
 * Drives the head of an animal shown in a window. The part of the GameObject name before the first
 * '_' picks the scale, position, collider and clip names, and bee, bird and monkey use "_tou" clip
 * variants. OnEnable starts an Idle loop once. Init sets the normal layout with a square collider,
 * and SInit sets a winning layout without touching colliders. Play_ methods replace track 0 and
 * return to the Idle loop on completion, and BackCtrl slides a separate body Transform onto the
 * head, hides it, then plays the head's defeat reaction and optional spoken tips.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TAnimalHead : MonoBehaviour {
	/// <summary>
	/// Counter cycled by the three-parameter Play_headIdle.
	/// </summary>
	int idle_count;
	static Dictionary<string, int> dtl;
	static Dictionary<string, int> dtm;
	SkeletonGraphic skg { get; set; }
	RectTransform rt { get; set; }
	/// <summary>
	/// All setup, including the first Idle clip, runs only on the first enable; later enables keep
	/// whatever animation is running.
	/// </summary>
	void OnEnable()
	{
		if (skg == null)
		{
			skg = GetComponent<SkeletonGraphic>();
			skg.raycastTarget = false;
			// For example, "cow_2" gives "cow"; a name without '_' is used whole.
			string temp_s = name.Split('_')[0];
			Spine.TrackEntry te = null;
			if (temp_s == "bee" || temp_s == "bird" || temp_s == "monkey")
			{
				te = skg.AnimationState.SetAnimation(0, "Idle_tou", false);
			}
			else
			{
				te = skg.AnimationState.SetAnimation(0, "Idle", false);
			}
			te.Complete += Play_headIdle;
		}
		if (rt == null)
		{
			rt = GetComponent<RectTransform>();
		}
	}
	Vector3 scale_head = Vector3.zero;
	Vector3 window_pos = Vector3.zero;
	public void Init()
	{
		string name = this.name.Split('_') [0];
		BoxCollider bc = null;
		switch (name)
		{
			case "bee":
				bc = gameObject.AddComponent<BoxCollider>();
				bc.center = new Vector3(-40, 350, 0);
				bc.size = new Vector3(400, 400, 0);
				scale_head = Vector3.one * 0.2f;
				window_pos = new Vector3(8f, -68f,0f);
				break;
			case "bird":
				bc = gameObject.AddComponent<BoxCollider>();
				bc.center = new Vector3(0, 1300, 0);
				bc.size = new Vector3(1200, 1200, 0);
				scale_head = Vector3.one * 0.06f;
				window_pos = new Vector3(0f, -77f, 0f);
				break;
			case "monkey":
				bc = gameObject.AddComponent<BoxCollider>();
				bc.center = new Vector3(0, 300, 0);
				bc.size = new Vector3(300, 300, 0);
				scale_head = Vector3.one * 0.28f;
				window_pos = new Vector3(0f, -83f, 0f);
				break;
			case "cow":
				bc = gameObject.AddComponent<BoxCollider>();
				bc.center = new Vector3(0, 570, 0);
				bc.size = new Vector3(400, 400, 0);
				scale_head = Vector3.one * 0.25f;
				window_pos = new Vector3(-4f, -137f, 0f);
				break;
			case "dog":
				bc = gameObject.AddComponent<BoxCollider>();
				bc.center = new Vector3(0, 400, 0);
				bc.size = new Vector3(300, 300, 0);
				scale_head = Vector3.one * 0.25f;
				window_pos = new Vector3(0f, -93f, 0f);
				break;
			case "duck":
				bc = gameObject.AddComponent<BoxCollider>();
				bc.center = new Vector3(0, 400, 0);
				bc.size = new Vector3(300, 300, 0);
				scale_head = Vector3.one * 0.28f;
				window_pos = new Vector3(-4f, -110f, 0f);
				break;
			case "hen":
				bc = gameObject.AddComponent<BoxCollider>();
				bc.center = new Vector3(0, 350, 0);
				bc.size = new Vector3(150, 200, 0);
				scale_head = Vector3.one * 0.3f;
				window_pos = new Vector3(-4f, -100f, 0f);
				break;
			case "horse":
				bc = gameObject.AddComponent<BoxCollider>();
				bc.center = new Vector3(0, 550, 0);
				bc.size = new Vector3(300, 300, 0);
				scale_head = Vector3.one * 0.25f;
				window_pos = new Vector3(0f, -136f, 0f);
				break;
			case "rabbit":
				bc = gameObject.AddComponent<BoxCollider>();
				bc.center = new Vector3(0, 410, 0);
				bc.size = new Vector3(350, 350, 0);
				scale_head = Vector3.one * 0.28f;
				window_pos = new Vector3(-3f, -105f, 0f);
				break;
			case "sheep":
				bc = gameObject.AddComponent<BoxCollider>();
				bc.center = new Vector3(0, 520, 0);
				bc.size = new Vector3(250, 250, 0);
				scale_head = Vector3.one * 0.3f;
				window_pos = new Vector3(0f, -150f, 0f);
				break;
			// Unlisted prefixes add no collider and leave the scale at zero.
			default:
				break;
		}
		transform.localScale = scale_head;
		// Replaces each case's size with a square 110 units wide in parent space while keeping the
		// case centres: bee at scale 0.2 gets 550 local units, and bird at 0.06 gets about 1833.
		bc.size = new Vector3(110 / transform.localScale.x, 110 / transform.localScale.x, 1);
		RectTransform rt = GetComponent<RectTransform>();
		rt.anchoredPosition3D = window_pos;
		gameObject.layer = 10;
	}
	/// <summary>
	/// Lays out the head again for the winning screen and zeroes its parent's anchored position;
	/// colliders and layer stay as Init left them.
	/// </summary>
	public void SInit() //胜利后的初始化
	{
		string name = this.name.Split('_')[0];
		switch (name)
		{
			case "bee":
				scale_head = Vector3.one * 0.25f;
				window_pos = new Vector3(12f, -83f, 0f);
				break;
			case "bird":
				scale_head = Vector3.one * 0.07f;
				window_pos = new Vector3(0f, -87f, 0f);
				break;
			case "monkey":
				scale_head = Vector3.one * 0.28f;
				window_pos = new Vector3(0f, -83f, 0f);
				break;
			case "cow":
				scale_head = Vector3.one * 0.2f;
				window_pos = new Vector3(0f, -114f, 0f);
				break;
			case "dog":
				scale_head = Vector3.one * 0.3f;
				window_pos = new Vector3(6f, -110f, 0f);
				break;
			case "duck":
				scale_head = Vector3.one * 0.28f;
				window_pos = new Vector3(0f, -110f, 0f);
				break;
			case "hen":
				scale_head = Vector3.one * 0.3f;
				window_pos = new Vector3(-5f, -100f, 0f);
				break;
			case "horse":
				scale_head = Vector3.one * 0.3f;
				window_pos = new Vector3(0f, -155f, 0f);
				break;
			case "rabbit":
				scale_head = Vector3.one * 0.28f;
				window_pos = new Vector3(0f, -105f, 0f);
				break;
			case "sheep":
				scale_head = Vector3.one * 0.3f;
				window_pos = new Vector3(0f, -150f, 0f);
				break;
			default:
				break;
		}
		transform.localScale = scale_head;
		RectTransform rt = GetComponent<RectTransform>();
		rt.anchoredPosition3D = window_pos;
		RectTransform trt = transform.parent.GetComponent<RectTransform>();
		trt.anchoredPosition3D = Vector3.zero;
	}
	/// <summary>
	/// Bound by te.Complete, so each finished Idle restarts itself; it also advances idle_count.
	/// </summary>
	public void Play_headIdle(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		skg.AnimationState.ClearTracks();
		string ag = "Idle";
		string name = this.name.Split('_')[0];
		if (name == "bee" || name == "bird" || name == "monkey")
		{
			ag += "_tou";
		}
		Spine.TrackEntry te = skg.AnimationState.SetAnimation(0, ag, false);

		// Integer Random.Range excludes the max, so the roll is 101 to 1000 and tt is 0 to 5; when
		// idle_count exceeds tt it restarts at 0 before the increment, so a count of 4 with tt 2
		// gives 1.
		int tt = UnityEngine.Random.Range(101,1001) % 6;
		if (idle_count > tt)
		{
			idle_count = 0;
		}
		idle_count++;
		te.Complete += Play_headIdle;
	}
	/// <summary>
	///等待时触发
	/// </summary>
	public void Play_headIdle()
	{
		skg.AnimationState.ClearTracks();
		string ag = "Idle";
		string name = this.name.Split('_')[0];
		if (name == "bee" || name == "bird" || name == "monkey")
		{
			ag += "_tou";
		}
		Spine.TrackEntry te = skg.AnimationState.SetAnimation(0, ag, false);
		te.Complete += Play_headIdle;
	}

	/// <summary>
	/// Resets the bones to the setup pose so values from the previous clip don't carry into the
	/// random idle, then returns to the Idle loop on completion.
	/// </summary>
	void Play_headIdleRandom()
	{
		skg.AnimationState.ClearTracks();
		skg.Skeleton.SetToSetupPose();
		string ag = "Idle_random1";
		string name = this.name.Split('_')[0];
		if (name == "bee" || name == "bird" || name == "monkey")
		{
			ag += "_tou";
		}
		Spine.TrackEntry te = skg.AnimationState.SetAnimation(0, ag, false);
		te.Complete += Play_headIdle;
	}

	/// <summary>
	/// 【错误】动画触发点
	/// </summary>
	public void Play_headDefeated()
	{
		skg.AnimationState.ClearTracks();
		string ag = "Defeated";
		string name = this.name.Split('_')[0];
		TakeBoatCtrl.gInstanse.mSound.PlayShortDefaultAb(name + "no", 0.51f);
		if (name == "bee" || name == "bird" || name == "monkey")
		{
			ag += "_tou";
		}
		Spine.TrackEntry te = skg.AnimationState.SetAnimation(0, ag, false);
		te.Complete += Play_headIdle;
	}
	/// <summary>
	/// 【正确】动画触发点
	/// </summary>
	public void Play_headSuccess()
	{
		skg.AnimationState.ClearTracks();
		string ag = "Succeed";
		string name = this.name.Split('_')[0];
		TakeBoatCtrl.gInstanse.mSound.PlayShortDefaultAb(name + "yes", 0.51f);
		if (name == "bee" || name == "bird" || name == "monkey")
		{
			ag += "_tou";
		}
		Spine.TrackEntry te = skg.AnimationState.SetAnimation(0, ag, false);
		te.Complete += Play_headIdle;
	}
	public void BackCtrl(Transform _body,bool isRed = false)
	{
		StartCoroutine(BackPos(_body,isRed));
	}
	/// <summary>
	/// Moves the body, not the head: the head's world position is converted into the body parent's
	/// local space and used as the body's anchored goal, at 15 units per step.
	/// </summary>
	IEnumerator BackPos(Transform _body,bool isRed = false)
	{
		float p = 0;
		Vector3 temp =  transform.position;
		Transform par = _body.parent;
		Vector3 targetPos = par.InverseTransformPoint(temp);
		RectTransform rt = _body.GetComponent<RectTransform>();
		Vector3 dir = Vector3.Normalize(targetPos - rt.anchoredPosition3D);
		float speed = 15;
		var wf = new WaitForSeconds(0.01f);
		while (true)
		{
			if (Vector3.Distance(rt.anchoredPosition3D, targetPos) < speed * dir.sqrMagnitude)
			{
				rt.anchoredPosition3D = targetPos;
				// The body is hidden once it lands on the head.
				_body.gameObject.SetActive(false);
				break;
			}
			rt.anchoredPosition3D += dir * speed;
			yield return wf;
		}
		Play_headDefeated();
		// Resets the head tint to opaque white and re-enables its collider so it can be clicked
		// again.
		skg.color = new Color32(255, 255, 255, 255);
		BoxCollider bc = GetComponent<BoxCollider>();
		bc.enabled = true;
		// After 1 s, two tips are queued, each paired with a wait value of 1, unless isRed is set.
		yield return new WaitForSeconds(1);
        if (!isRed)
        {
            SoundManager mSound = TakeBoatCtrl.gInstanse.mSound;
            List<string> texts = new List<string>();
            texts.Add("game-tips3-2-5-4" + ApkInfo.GetTipsLastName());
            texts.Add("game-tips3-2-5-5" + ApkInfo.GetTipsLastName());
            List<float> wait = new List<float>();
            wait.Add(1);
            wait.Add(1);
            mSound.PlayTipListDefaultAb(texts, wait, false);
        }
        yield break;
	}
}

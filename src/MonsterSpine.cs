/*
 * Drives one animal character drawn with Spine SkeletonGraphic in a Unity UI. It chooses which
 * child skeleton is visible, plays named animations that chain back into an idle loop through
 * Complete callbacks, and moves the object along point lists with coroutines. setData must run
 * first to find the child skeletons and store prefab, and SetSpineName must fill spine_name before
 * the Play methods that read it. The prefab string picks per-animal shadow size, shadow offset,
 * collider box, scale and animation names from switch tables, each with a default for unlisted
 * names. mSpine is the skeleton every Play method addresses, and showbei, showZheng and showce
 * repoint it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class MonsterSpine : MonoBehaviour
{
	public static MonsterSpine gSelect { get; set; }

	/// <summary>
	/// Skeleton that every animation call targets; showbei, showZheng and showce reassign it, so it
	/// can be any of the variants below.
	/// </summary>
	public SkeletonGraphic mSpine { get; set; }

	/// <summary>
	/// Filled by setData from the children named "spine_z", "spine_b", "spine_c_color0/1/2"; all
	/// but spine_z are hidden as soon as they are found.
	/// </summary>
	public SkeletonGraphic mSpinez { get; set; }

	public SkeletonGraphic mSpineb { get; set; }

	public SkeletonGraphic mSpinec { get; set; }

	public SkeletonGraphic mSpinec1 { get; set; }

	public SkeletonGraphic mSpinec2 { get; set; }

	/// <summary>
	/// Key for every switch table below; a value no table lists gets that table's default.
	/// </summary>
	public string prefab = string.Empty;

	public float scale = 100f;

	public float angle = 180f;

	/// <summary>
	/// Index into mRroadPoss used by TGoToNextNodle to resume; while a segment is in progress it
	/// holds one less than the target node.
	/// </summary>
	private int currIndex;

	public RectTransform mrtran { get; set; }

	public Vector3 MEndScale { get; set; }

	public int mID { get; set; }

	private Vector3 mDefPos { get; set; }

	public Vector3 offsetPack = new Vector3(-4f, 111f, 0f);

	public Vector3 offsetluobo = new Vector3(5f, -80f, 0f);

	public bool isbone = true;

	private Bone bone { get; set; }

	private void Start()
	{
	}

	private void LateUpdate()
	{
		if (bone != null)
		{
			Vector3 vector = new Vector3(bone.WorldX, bone.WorldY, 0f);
		}
	}

	public void setResult()
	{
		// Reports prefab and local position to the parent's LearnFLGroup; if the parent lacks one,
		// GetComponent returns null and the call throws.
		base.transform.parent.gameObject.GetComponent<LearnFLGroup>().setResult(prefab, base.transform.localPosition);
	}

	private Image shadow { get; set; }

	private void showShadow()
	{
		// The shadow is built once; size and position come from prefab only here, so later prefab
		// changes do not move or resize an existing shadow.
		if (null == this.shadow)
		{
			this.shadow = UguiMaker.newImage("shadow", base.transform, "monkeylearntime_sprite", "shadow_40", true, LoadResourcesEnum.Ab);
			this.shadow.transform.localPosition = this.getShadowPos();
			this.shadow.rectTransform.sizeDelta = this.getShadowSize();
			// First sibling draws first in uGUI, placing the shadow behind the spine children.
			this.shadow.transform.SetAsFirstSibling();
		}
		else
		{
			this.shadow.enabled = true;
		}
	}

	private Vector2 getShadowSize()
	{
		// Default 570x80 for unlisted prefabs; "bee" repeats it. Example: "rabbit" gives 60x26.
		Vector2 result = new Vector2(570f, 80f);
		switch (this.prefab)
		{
		case "bird":
			result = new Vector2(839f, 253f);
			break;
		case "cat":
			result = new Vector2(1100f, 378f);
			break;
		case "dog":
			result = new Vector2(290f, 80f);
			break;
		case "bee":
			result = new Vector2(570f, 80f);
			break;
		case "duck":
			result = new Vector2(290f, 80f);
			break;
		case "fox":
			result = new Vector2(869f, 328f);
			break;
		case "horse":
			result = new Vector2(311f, 118f);
			break;
		case "bruin":
			result = new Vector2(100f, 48f);
			break;
		case "goose":
			result = new Vector2(115f, 50f);
			break;
		case "pig":
			result = new Vector2(100f, 55f);
			break;
		case "pigeon":
			result = new Vector2(90f, 50f);
			break;
		case "rabbit":
			result = new Vector2(60f, 26f);
			break;
		case "swallow":
			result = new Vector2(290f, 80f);
			break;
		case "monkey_1":
			result = new Vector2(400f, 70f);
			break;
		case "monkey_2":
			result = new Vector2(150f, 50f);
			break;
		case "monkey_3":
			result = new Vector2(400f, 80f);
			break;
		case "monkey_4":
			result = new Vector2(400f, 70f);
			break;
		}
		return result;
	}

	public void closeShadow()
	{
		if (null != this.shadow)
		{
			this.shadow.enabled = false;
		}
	}

	private Vector3 getShadowPos()
	{
		// Default (0,20,0); this table lists some animals, such as "tiger", that the size table
		// does not.
		Vector3 result = new Vector3(0f, 20f, 0f);
		switch (this.prefab)
		{
		case "tiger":
			result = new Vector3(0f, 9f, 0f);
			break;
		case "bruin":
			result = new Vector3(0f, 9f, 0f);
			break;
		case "cow":
			result = new Vector3(0f, 9f, 0f);
			break;
		case "horse":
			result = new Vector3(0f, 100f, 0f);
			break;
		case "leopard":
			result = new Vector3(0f, 20f, 0f);
			break;
		case "owl":
			result = new Vector3(0f, 15f, 0f);
			break;
		case "pig":
			result = new Vector3(0f, 9f, 0f);
			break;
		case "pigeon":
			result = new Vector3(0f, 23f, 0f);
			break;
		case "dog":
			result = new Vector3(-13f, 50f, 0f);
			break;
		case "fox":
			result = new Vector3(0f, 68f, 0f);
			break;
		case "rabbit":
			result = new Vector3(2f, 26f, 0f);
			break;
		case "goose":
			result = new Vector3(0f, 17f, 0f);
			break;
		}
		return result;
	}

	public void closeBox()
	{
		// Requires setBox to have run, otherwise mBox is null.
		this.mBox.enabled = false;
	}

	private BoxCollider2D mBox { get; set; }

	private void setBox()
	{
		// Each call adds another collider; mBox tracks only the newest.
		this.mBox = base.gameObject.AddComponent<BoxCollider2D>();
		Vector2 vector = new Vector2(0f, 20f);
		Vector2 vector2 = new Vector2(0f, 20f);
		// Offset y sits near half the height, lifting the box above the pivot. Example "cat":
		// offset 365, height 650 spans y 40 to 690. The "* 1f" factors leave values unchanged.
		switch (this.prefab)
		{
		case "cat":
			vector = new Vector2(0f, 365f * 1f);
			vector2 = new Vector2(400f, 650f) * 1f;
			break;
		case "bruin":
			vector = new Vector2(0f, 84f * 1f);
			vector2 = new Vector2(100f, 154f) * 1f;
			break;
		case "bird":
			vector = new Vector2(0f, 814f * 1f);
			vector2 = new Vector2(1001f, 1477f) * 1f;
			break;
		case "horse":
			vector = new Vector2(0f, 340f * 1f);
			vector2 = new Vector2(374f, 510f) * 1f;
			break;
		case "pig":
			vector = new Vector2(0f, 80f * 1f);
			vector2 = new Vector2(100f, 150f) * 1f;
			break;
		case "duck":
			vector = new Vector2(0f, 267f * 1f);
			vector2 = new Vector2(267f, 455f) * 1f;
			break;
		case "pigeon":
			vector = new Vector2(0f, 83f * 1f);
			vector2 = new Vector2(100f, 150f) * 1f;
			break;
		case "dog":
			vector = new Vector2(0f, 250f * 1f);
			vector2 = new Vector2(200f, 400f) * 1f;
			break;
		case "fox":
			vector = new Vector2(0f, 814f * 1f);
			vector2 = new Vector2(1000f, 1476f) * 1f;
			break;
		case "rabbit":
			vector = new Vector2(0f, 570f * 1f);
			vector2 = new Vector2(350f, 1000f) * 1f;
			break;
		case "goose":
			vector = new Vector2(0f, 96f * 1f);
			vector2 = new Vector2(100f, 150f) * 1f;
			break;
		case "bee":
			vector = new Vector2(0f, 300f * 1f);
			vector2 = new Vector2(400f, 300f) * 1f;
			break;
		case "deer":
			vector = new Vector2(0f, 260f * 1f);
			vector2 = new Vector2(200f, 440f) * 1f;
			break;
		case "giraffe":
			vector = new Vector2(0f, 250f * 1f);
			vector2 = new Vector2(200f, 450f) * 1f;
			break;
		case "elephant":
			vector = new Vector2(0f, 250f * 1f);
			vector2 = new Vector2(200f, 450f) * 1f;
			break;
		}
		this.mBox.offset = vector;
		this.mBox.size = vector2;
	}

	private float getScale()
	{
		// Scale 1 unless prefab is listed, e.g. "rabbit" gives 0.25.
		float result = 1f;
		switch (this.prefab)
		{
		case "cat":
			result = 0.3f;
			break;
		case "dog":
			result = 0.5f;
			break;
		case "rabbit":
			result = 0.25f;
			break;
		case "deer":
			result = 0.5f;
			break;
		case "giraffe":
			result = 0.5f;
			break;
		case "elephant":
			result = 0.5f;
			break;
		}
		return result;
	}

	private string getRunAction()
	{
		// Walk animation name, "animation" when prefab is unlisted.
		string result = "animation";
		switch (this.prefab)
		{
		case "cat":
			result = "animation";
			break;
		case "dog":
			result = "Walk";
			break;
		case "rabbit":
			result = "Walk";
			break;
		case "deer":
			result = "Go";
			break;
		case "giraffe":
			result = "animation";
			break;
		case "elephant":
			result = "Go";
			break;
		}
		return result;
	}

	private string getRandom2()
	{
		// Idle variant name, "Idle_random1" when prefab is unlisted.
		string result = "Idle_random1";
		switch (this.prefab)
		{
		case "cat":
			result = "Idle_random2";
			break;
		case "dog":
			result = "Idle_random2";
			break;
		case "rabbit":
			result = "Idle_random2";
			break;
		case "deer":
			result = "Idle_random";
			break;
		case "giraffe":
			result = "Idle_random";
			break;
		case "elephant":
			result = "Idle_random";
			break;
		}
		return result;
	}

	public void IntoHouse(List<Vector3> roadPoss, Action _moveEndCall = null)
	{
		// moveEndCall is shared with moToEnd, so starting either replaces the other's pending
		// callback.
		this.moveEndCall = _moveEndCall;
		// Started by name so it can be stopped by name; roadPoss needs at least two points and
		// only the first two are read.
		base.StartCoroutine("TIntoHouse", roadPoss);
	}

	private IEnumerator TIntoHouse(List<Vector3> roadPoss)
	{
		Vector3 pos = roadPoss[0];
		// The path always passes through this fixed waypoint before heading to roadPoss[1].
		Vector3 posstamp = new Vector3(-105f, -96f, 0f);
		Vector3 pos2 = roadPoss[1];
		Vector3 startScale = Vector3.one * 0.35f;
		Vector3 endScale = Vector3.one * 0.15f;
		PullingRadishCtr.mTransform.PlayWalkSound();
		this.PlayWalk();
		// 50 steps of 0.02 with a 0.01 s wait each; each wait spans at least one frame, so the
		// duration follows frame rate, and float accumulation can end before j reaches exactly 1,
		// hence the snap afterwards.
		for (float j = 0f; j < 1f; j += 0.02f)
		{
			base.transform.localPosition = Vector3.Lerp(pos, posstamp, j);
			base.transform.localScale = Vector3.Lerp(startScale, endScale, j);
			yield return new WaitForSeconds(0.01f);
		}
		base.transform.localPosition = posstamp;
		base.transform.localScale = endScale;
		startScale = endScale;
		// Second leg shrinks from 0.15 to zero, leaving the object invisible at roadPoss[1].
		endScale = Vector3.one * 0f;
		PullingRadishCtr.mTransform.PlayWalkSound();
		for (float j = 0f; j < 1f; j += 0.02f)
		{
			base.transform.localPosition = Vector3.Lerp(posstamp, pos2, j);
			base.transform.localScale = Vector3.Lerp(startScale, endScale, j);
			yield return new WaitForSeconds(0.01f);
		}
		base.transform.localScale = endScale;
		base.transform.localPosition = pos2;
		this.PlayIdle();
		yield return new WaitForSeconds(0.01f);
		// The callback runs one short wait after idle is set.
		if (this.moveEndCall != null)
		{
			this.moveEndCall();
		}
		yield break;
	}

	private Action moveEndCall { get; set; }

	private List<Vector3> mRroadPoss { get; set; }

	public void moToEnd(List<Vector3> roadPoss, Action _moveEndCall = null, float _speed = 5f)
	{
		// Stops any running walk so two coroutines never move the transform at once, then restarts
		// from the first point.
		base.StopCoroutine("TGoToNextNodle");
		this.currIndex = 0;
		// Distance moved per tick in local units; must be positive, since at zero or below the
		// exit test in TGoToNextNodle is never met.
		this.speedcurr = _speed;
		this.moveEndCall = _moveEndCall;
		this.mRroadPoss = roadPoss;
		base.StartCoroutine("TGoToNextNodle");
	}

	/// <summary>
	/// Advances one node before stopping, so continueMove resumes toward the node being approached.
	/// </summary>
	public void stopMove()
	{
		this.currIndex++;
		base.StopCoroutine("TGoToNextNodle");
	}

	public void continueMove()
	{
		// Resumes from currIndex with the stored list and speed, so moToEnd must have run before.
		base.StartCoroutine("TGoToNextNodle");
	}

	private IEnumerator TGoToNextNodle()
	{
		List<Vector3> roadPoss = this.mRroadPoss;
		this.PlayWalk();
		int i = this.currIndex;
		while (i < roadPoss.Count)
		{
			// Example: heading for node 3 sets currIndex to 2; stopMove raises it to 3 and
			// continueMove heads for roadPoss[3] from wherever the object stopped.
			this.currIndex = i - 1;
			Vector3 startPos = base.transform.localPosition;
			Vector3 endPos = roadPoss[i];
			while (true)
			{
				// Fixed step toward the target each tick, independent of frame time.
				base.transform.localPosition += (endPos - base.transform.localPosition).normalized * this.speedcurr;
				// Stops once the remaining distance is under one step, without snapping. Example:
				// speed 5, distance 12 steps to 7, then to 2, then breaks 2 units short.
				if (this.speedcurr > Vector3.Distance(base.transform.localPosition, endPos))
				{
					break;
				}
				yield return new WaitForSeconds(0.01f);
			}
			// Marks node i as reached before advancing.
			this.currIndex = i;
			i++;
		}
		this.PlayIdle();
		yield return new WaitForSeconds(0.01f);
		if (this.moveEndCall != null)
		{
			this.moveEndCall();
		}
		yield break;
	}

	public void playceWalk()
	{
		// Plays spine_name[5] like PlayWalk but without a Complete callback.
		string runAction = this.spine_name[5];
		Spine.Animation animation = this.mSpine.AnimationState.Data.skeletonData.FindAnimation(runAction);
		if (animation != null)
		{
			this.mSpine.AnimationState.ClearTracks();
			TrackEntry trackEntry = this.mSpine.AnimationState.SetAnimation(1, runAction, true);
		}
	}

	public void setData(string _prefab)
	{
		// Children are looked up only while mSpine is null; after that, calls just change prefab.
		// Without a "spine" child the lookup repeats on each call.
		if (null == this.mSpine)
		{
			this.mrtran = base.GetComponent<RectTransform>();
			if (null != base.gameObject.transform.Find("spine_z"))
			{
				this.mSpinez = base.gameObject.transform.Find("spine_z").gameObject.GetComponent<SkeletonGraphic>();
			}
			if (null != base.gameObject.transform.Find("spine_b"))
			{
				this.mSpineb = base.gameObject.transform.Find("spine_b").gameObject.GetComponent<SkeletonGraphic>();
				// Variants stay hidden until a show method activates them.
				this.mSpineb.gameObject.active = false;
			}
			if (null != base.gameObject.transform.Find("spine_c_color0"))
			{
				this.mSpinec = base.gameObject.transform.Find("spine_c_color0").gameObject.GetComponent<SkeletonGraphic>();
				this.mSpinec.gameObject.active = false;
			}
			if (null != base.gameObject.transform.Find("spine_c_color1"))
			{
				this.mSpinec1 = base.gameObject.transform.Find("spine_c_color1").gameObject.GetComponent<SkeletonGraphic>();
				this.mSpinec1.gameObject.active = false;
			}
			if (null != base.gameObject.transform.Find("spine_c_color2"))
			{
				this.mSpinec2 = base.gameObject.transform.Find("spine_c_color2").gameObject.GetComponent<SkeletonGraphic>();
				this.mSpinec2.gameObject.active = false;
			}
			if (null != base.gameObject.transform.Find("spine"))
			{
				this.mSpine = base.gameObject.transform.Find("spine").gameObject.GetComponent<SkeletonGraphic>();
			}
		}
		this.prefab = _prefab;
	}

	private void setScale()
	{
		this.MEndScale = Vector3.one * 0.6f;
		base.transform.localScale = this.MEndScale;
	}

	public void showbei(int giftIndex)
	{
		// Requires mSpine and mSpineb to exist; mSpinec1 and mSpinec2 are not hidden here.
		this.mSpine.gameObject.active = false;
		this.mSpine = this.mSpineb;
		this.mSpine.gameObject.active = true;
		if (null != this.mSpinez)
		{
			this.mSpinez.gameObject.active = false;
		}
		if (null != this.mSpinec)
		{
			this.mSpinec.gameObject.active = false;
		}
		// giftIndex 1 plays "Go_2"; any other value plays "Go_1".
		string text = "Go_1";
		if (giftIndex == 1)
		{
			text = "Go_2";
		}
		Spine.Animation animation = this.mSpine.AnimationState.Data.skeletonData.FindAnimation(text);
		if (animation != null)
		{
			this.mSpine.AnimationState.ClearTracks();
			TrackEntry trackEntry = this.mSpine.AnimationState.SetAnimation(1, text, true);
		}
	}

	public void showZheng()
	{
		this.mSpine = this.mSpinez;
		// Parked at x 10000 while idle is applied, then TDelayShowZ returns it to the origin after
		// 0.02 s and hides the other variants.
		this.mSpine.transform.localPosition = new Vector3(10000f, 0f, 0f);
		this.mSpine.gameObject.active = true;
		this.PlayIdle();
		base.StartCoroutine(this.TDelayShowZ());
	}

	private IEnumerator TDelayShowZ()
	{
		yield return new WaitForSeconds(0.02f);
		this.mSpine.transform.localPosition = new Vector3(0f, 0f, 0f);
		if (null != this.mSpineb)
		{
			this.mSpineb.gameObject.active = false;
		}
		if (null != this.mSpinec)
		{
			this.mSpinec.gameObject.active = false;
		}
		if (null != this.mSpinec1)
		{
			this.mSpinec1.gameObject.active = false;
		}
		if (null != this.mSpinec2)
		{
			this.mSpinec2.gameObject.active = false;
		}
		this.PlayIdle();
		yield break;
	}

	public void showce(int index)
	{
		if (null != this.mSpine)
		{
			this.mSpine.gameObject.active = false;
		}
		// An index outside 0–2 keeps the previous skeleton, and the activation below turns it back
		// on; a missing variant leaves mSpine null there.
		if (index == 0)
		{
			this.mSpine = this.mSpinec;
		}
		else if (index == 1)
		{
			this.mSpine = this.mSpinec1;
		}
		else if (index == 2)
		{
			this.mSpine = this.mSpinec2;
		}
		this.mSpine.gameObject.active = true;
		if (null != this.mSpinez)
		{
			this.mSpinez.gameObject.active = false;
		}
		if (null != this.mSpineb)
		{
			this.mSpineb.gameObject.active = false;
		}
	}

	/// <summary>
	/// Must run before any Play method, because the array starts with null entries.
	/// </summary>
	public void SetSpineName()
	{
		// Slots 8 and 9 are left unset.
		this.spine_name[0] = "Idle_1";
		this.spine_name[1] = "Idle_2";
		this.spine_name[2] = "Idle_3";
		this.spine_name[3] = "Succeed";
		this.spine_name[4] = "Defeated";
		this.spine_name[5] = "Jump";
		this.spine_name[6] = "Go_1";
		this.spine_name[7] = "Go_2";
		this.spine_name[10] = "Eat";
		this.spine_name[11] = "Open_mouth";
	}

	public void PlayAnimation()
	{
		// Uses a literal name, so it does not depend on SetSpineName.
		Spine.Animation animation = this.mSpine.AnimationState.Data.skeletonData.FindAnimation("animation");
		if (animation != null)
		{
			this.mSpine.AnimationState.ClearTracks();
			TrackEntry trackEntry = this.mSpine.AnimationState.SetAnimation(1, "animation", true);
		}
	}

	public void playOpenMouth()
	{
		Spine.Animation animation = this.mSpine.AnimationState.Data.skeletonData.FindAnimation(this.spine_name[11]);
		if (animation != null)
		{
			// Each Play method clears all tracks and loops on track 1; Complete fires at the end
			// of each loop with its count.
			this.mSpine.AnimationState.ClearTracks();
			TrackEntry trackEntry = this.mSpine.AnimationState.SetAnimation(1, this.spine_name[11], true);
			// Chains open mouth into eat into idle; the first Complete hands off because the next
			// SetAnimation replaces this entry.
			trackEntry.Complete += this.callbackplayOpenMouth;
		}
	}

	private void callbackplayOpenMouth(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		this.playEat();
	}

	public void playEat()
	{
		Spine.Animation animation = this.mSpine.AnimationState.Data.skeletonData.FindAnimation(this.spine_name[10]);
		if (animation != null)
		{
			this.mSpine.AnimationState.ClearTracks();
			TrackEntry trackEntry = this.mSpine.AnimationState.SetAnimation(1, this.spine_name[10], true);
			trackEntry.Complete += this.callbackplayEat;
		}
	}

	private void callbackplayEat(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		this.PlayIdle();
	}

	public void PlayWalk()
	{
		Spine.Animation animation = this.mSpine.AnimationState.Data.skeletonData.FindAnimation(this.spine_name[5]);
		if (animation != null)
		{
			this.mSpine.AnimationState.ClearTracks();
			TrackEntry trackEntry = this.mSpine.AnimationState.SetAnimation(1, this.spine_name[5], true);
			// Every completed walk loop calls playJump on the MonsterTravelCtr instance, for as
			// long as the walk loops.
			trackEntry.Complete += this.callbackJump;
		}
	}

	private void callbackJump(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		MonsterTravelCtr.mTransform.playJump();
	}

	public void PlaySuc()
	{
		Spine.Animation animation = this.mSpine.AnimationState.Data.skeletonData.FindAnimation(this.spine_name[3]);
		if (animation != null)
		{
			this.mSpine.AnimationState.ClearTracks();
			TrackEntry trackEntry = this.mSpine.AnimationState.SetAnimation(1, this.spine_name[3], true);
			trackEntry.Complete += this.callbackIdleSuc;
		}
	}

	public void PlayErr()
	{
		Spine.Animation animation = this.mSpine.AnimationState.Data.skeletonData.FindAnimation(this.spine_name[4]);
		if (animation != null)
		{
			this.mSpine.AnimationState.ClearTracks();
			TrackEntry trackEntry = this.mSpine.AnimationState.SetAnimation(1, this.spine_name[4], true);
			trackEntry.Complete += this.callbackIdleErr;
		}
	}

	public void PlayIdle()
	{
		Spine.Animation animation = this.mSpine.AnimationState.Data.skeletonData.FindAnimation(this.spine_name[0]);
		if (animation != null)
		{
			this.mSpine.AnimationState.ClearTracks();
			TrackEntry trackEntry = this.mSpine.AnimationState.SetAnimation(1, this.spine_name[0], true);
			trackEntry.Complete += this.callbackIdle0;
		}
	}

	private void callbackIdle0(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		// Only the second completed idle loop branches. Random.Range(0,1000) excludes 1000, so
		// even and odd each come up 500 times in 1000, picking Idle_2 or Idle_3 evenly; if the
		// pick is missing, Idle_1 restarts and the count begins again.
		if (loopCount == 2)
		{
			string text = string.Empty;
			if (UnityEngine.Random.Range(0, 1000) % 2 == 0)
			{
				text = this.spine_name[1];
				Spine.Animation animation = this.mSpine.AnimationState.Data.skeletonData.FindAnimation(text);
				if (animation != null)
				{
					TrackEntry trackEntry = this.mSpine.AnimationState.SetAnimation(1, text, true);
					trackEntry.Complete += this.callbackIdle1;
					return;
				}
			}
			else
			{
				text = this.spine_name[2];
				Spine.Animation animation2 = this.mSpine.AnimationState.Data.skeletonData.FindAnimation(text);
				if (animation2 != null)
				{
					TrackEntry trackEntry2 = this.mSpine.AnimationState.SetAnimation(1, text, true);
					trackEntry2.Complete += this.callbackIdle2;
					return;
				}
			}
			this.PlayIdle();
		}
	}

	private void callbackIdle1(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		this.PlayIdle();
	}

	private void callbackIdle2(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		this.PlayIdle();
	}

	private void callbackIdleSuc(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		// Succeed returns to idle at its second completed loop, while PlayErr's callback returns
		// after the first.
		if (loopCount == 2)
		{
			this.PlayIdle();
		}
	}

	private void callbackIdleErr(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		if (loopCount == 1)
		{
			this.PlayIdle();
		}
	}

	/// <summary>
	/// Matches moToEnd's default speed; continueMove reuses the last value.
	/// </summary>
	private float speedcurr = 5f;

	/// <summary>
	/// Twelve slots indexed by the Play methods.
	/// </summary>
	private string[] spine_name = new string[12];
}

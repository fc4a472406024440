/*
 * Animates a two-part Spine thrower (bee and hand) that throws a ball Image to a target picked by
 * DuangBallCtl. PushBall starts TPushBall, which creates the ball and looks up the "bang" bone on
 * first use, queues Throw then looping Idle, and faces the thrower toward the target. While
 * ball_control is true, LateUpdate pins the ball to the bone. After 0.15 s the ball is released,
 * stepped toward the target, snapped onto it, reported through callbackAnimalPushBallEnd and
 * hidden.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class DuangBallAnimal : MonoBehaviour
{
	public RectTransform mRtran;
	public SkeletonGraphic mSpineBee;
	public SkeletonGraphic mSpineHand;
	public AnimationThread mAnim;

	private Image mBall;
	private bool ball_control=false;
	private Bone mBone;
	private float scalex = 1f;
	public float mBoneScale = 98f;
	public float mBoneAngle = 45.1f;
	public Vector3 mBoneOffset = new Vector3(0f, 0f, 0f);

	// Use this for initialization
	void Start()
	{
		// Start overwrites any values set in the inspector for the bone mapping.
		mBoneScale = 63f;
		mBoneAngle = 135.51f;
		mBoneOffset = new Vector3 (0f, 0f, 0f);
		mRtran = this.gameObject.GetComponent<RectTransform>();

		mSpineBee = ResManager.GetPrefab("duangball_prefab", "bee").GetComponent<SkeletonGraphic>();
		UguiMaker.InitGameObj(mSpineBee.gameObject, this.transform, "mSpineBee", Vector3.zero, new Vector3(0.4f, 0.4f, 1f));

		mSpineHand = ResManager.GetPrefab("duangball_prefab", "hand").GetComponent<SkeletonGraphic>();
		UguiMaker.InitGameObj(mSpineHand.gameObject, this.transform, "mSpineHand", Vector3.zero, new Vector3(0.4f, 0.4f, 1f));

		mAnim = this.gameObject.AddComponent<AnimationThread>();
		mAnim.SetRtran(mRtran);
	}

	private void LateUpdate()
	{
		if (ball_control && mBall != null && mBall.gameObject.activeSelf) {
			// The bone's world coordinates are scaled into UI units and mirrored by scalex. A bone
			// at (1, 2) with scale 63 maps to (63, 126), or to (-63, 126) when facing left.
			Vector3 ss = new Vector3(mBone.WorldX, mBone.WorldY, 0) * mBoneScale + mBoneOffset;
			ss.x *= scalex;
			mBall.rectTransform.anchoredPosition3D = ss;
			mBall.rectTransform.localEulerAngles = new Vector3 (0, 0, mBone.Rotation + mBoneAngle);
		}
	}

	//播放待机
	public void PlayIdle()
	{
		mSpineBee.AnimationState.SetAnimation(1, "Idle", true);
		mSpineHand.AnimationState.SetAnimation(1, "Idle", true);
	}

	//扔球
	public void PushBall(int ball_id)
	{
		StartCoroutine(TPushBall(ball_id));
	}

	public void SetFace(float scale)
	{
		// Positive scale keeps the default facing; zero or negative mirrors both skeletons on x.
		// LateUpdate reads scalex so that the held ball mirrors with them.
		if (scale > 0) {
			mSpineBee.transform.localScale = new Vector3 (0.4f, 0.4f, 1f);
			mSpineHand.transform.localScale = new Vector3 (0.4f, 0.4f, 1f);
			scalex = 1f;
		}
		else {
			mSpineBee.transform.localScale = new Vector3 (-0.4f, 0.4f, 1f);
			mSpineHand.transform.localScale = new Vector3 (-0.4f, 0.4f, 1f);
			scalex = -1f;
		}
	}

	IEnumerator TPushBall(int ball_id)
	{
		ball_control = true;
		if (null == mBall) {
			mBall = UguiMaker.newImage("mBall", this.transform, "duangball_sprite", "ball" + ball_id.ToString());
			// Bee and hand are created first in Start, so index 1 places the ball between them,
			// drawn over the bee and under the hand.
			mBall.transform.SetSiblingIndex (1);
			mBone = mSpineBee.Skeleton.FindBone("bang");
		}

		mBall.gameObject.SetActive(true);
		mBall.sprite = ResManager.GetSprite("duangball_sprite", "ball" + ball_id.ToString());

		// Clearing the tracks first makes Throw start at once instead of queuing behind the
		// looping Idle.
		mSpineBee.AnimationState.ClearTracks();
		mSpineHand.AnimationState.ClearTracks();
		mSpineBee.AnimationState.AddAnimation(1, "Throw", false, 0f);
		mSpineHand.AnimationState.AddAnimation(1, "Throw", false, 0f);
		mSpineBee.AnimationState.AddAnimation(1, "Idle", true, 0f);
		mSpineHand.AnimationState.AddAnimation(1, "Idle", true, 0f);

		Vector2 pos_end = DuangBallCtl.instance.GetEmptyPos();
		// A target with positive x flips the thrower to face right-hand targets; x of 0 or less
		// keeps the default facing.
		if(0f<pos_end.x) {
			SetFace (-1);
		}
		else {
			SetFace (1);
		}
		YieldInstruction wait1 = new WaitForSeconds(0.15f);
		yield return wait1;
		DuangBallCtl.instance.mSound.PlayShortDefaultAb("ef扔");
		ball_control = false;
		float speed = 25f;
		YieldInstruction wait = new WaitForSeconds(0.01f);
		while (true)
		{
			// Converts the ball into the same space as pos_end by adding this object's own
			// anchored position.
			Vector2 ball_pos = mBall.rectTransform.anchoredPosition + mRtran.anchoredPosition;
			// The loop stops once the ball is closer than one step. A 60-unit gap takes two
			// 25-unit steps (leaving 10) and is then snapped.
			if (speed > Vector3.Distance(ball_pos, pos_end))
				break;

			mBall.rectTransform.anchoredPosition += (pos_end - ball_pos).normalized * speed;
			yield return wait;
		}
		mBall.rectTransform.anchoredPosition = pos_end - mRtran.anchoredPosition;
		DuangBallCtl.instance.callbackAnimalPushBallEnd(ball_id);

		mBall.gameObject.SetActive(false);
	}

}

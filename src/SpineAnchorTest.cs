/*
 * Plays a looping Spine animation on a SkeletonGraphic and makes a UI Image follow one named bone.
 * Start finds the bone and applies the time scale. LateUpdate copies the bone's world position,
 * rotation and scale onto the image, then reapplies the time scale if the field has changed.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class SpineAnchorTest : MonoBehaviour
{
	public Image mSprite;
	SkeletonGraphic mSpine;
	Spine.Bone mBone;
	public string mSpineNmae = string.Empty;
	public string mAnchorName = string.Empty;

	public float mTimeScale = 1;
	public float mRotAngle;

	public float mScaleX = 1;
	public float mScaleY = 1;
	public float mScaleSize = 1;

	public Vector3 mOffset = Vector3.zero;

	private float temp_timescale = 1;

	void Awake()
	{
	}

	void Start()
	{
		mSpine = gameObject.GetComponent<SkeletonGraphic>();
		// Track 1 plays the animation named by mSpineNmae in a loop.
		mSpine.AnimationState.SetAnimation(1, mSpineNmae, true);

		mBone = mSpine.Skeleton.FindBone(mAnchorName);
		mSpine.AnimationState.TimeScale = mTimeScale;
		temp_timescale = mTimeScale;

		Debug.Log("mBone is null ?" + (null == mBone));

		string bone = string.Empty;
		foreach (Spine.Bone i in mSpine.Skeleton.Bones)
		{
			bone += i.Data.Name + "\n";
		}
		Debug.Log(bone);

	}

	void LateUpdate()
	{
		if (mBone != null)
		{
			// For example, with WorldX 10, mScaleX 2 and mOffset (5,0,0), the image's x becomes
			// 25.
			mSprite.rectTransform.anchoredPosition3D = new Vector3(mBone.WorldX * mScaleX, mBone.WorldY * mScaleY, 0) + mOffset;
			mSprite.rectTransform.localEulerAngles = new Vector3(0, 0, mBone.Rotation + mRotAngle);
			mSprite.rectTransform.localScale = new Vector3(mBone.ScaleX, mBone.scaleY, 1) * mScaleSize;
		}

		// temp_timescale holds the last applied value, so the AnimationState is written only when
		// mTimeScale changes.
		if (temp_timescale != mTimeScale)
		{
			mSpine.AnimationState.TimeScale = mTimeScale;
			temp_timescale = mTimeScale;
		}

	}
}

/*
 * Drives one Spine character inside a UGUI layout: it places the character at a stored default
 * position, adds a shadow sprite under it, and switches its skeleton between animations picked by
 * role. SetSpineName fills a six-slot name table that every Play method reads by index, so it must
 * run before any Play call. PlayIdle and PlaySkip find the SkeletonGraphic on a child named
 * "spine" if mSpine is still unset, while the other Play methods expect it to be assigned already.
 * The success and failure animations loop and hand back to idle through completion callbacks.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Learn345Spine : MonoBehaviour
{
	/// <summary>
	/// Key that picks the shadow size and position and the animation name set; the value "skipping"
	/// gets two shadow images.
	/// </summary>
	public string prefab = string.Empty;

	/// <summary>
	/// Animation names by role: 0 idle, 1 and 2 walk/jump or random idles, 3 success, 4 failure, 5
	/// skip. Slot 5 is filled only by the default branch of SetSpineName.
	/// </summary>
	private string[] spine_name = new string[6];

	public static Learn345Spine gSelect { get; set; }

	public SkeletonGraphic mSpine { get; set; }

	public RectTransform mrtran { get; set; }

	public int mID { get; set; }

	/// <summary>
	/// Position restored by setDefPos; set only through setPos.
	/// </summary>
	private Vector3 mDefPos { get; set; }

	public float MScale { get; set; }

	private BoxCollider2D mbox { get; set; }

	private void Start()
	{
	}

	private void Update()
	{
	}

	private Image shadow { get; set; }

	/// <summary>
	/// The first call creates the shadow and later calls only re-enable it. For "skipping", two
	/// images are made but only the first is kept in shadow, so closeShadow and later calls affect
	/// that one alone.
	/// </summary>
	public void showShadow()
	{
		if (null == shadow)
		{
			if (prefab == "skipping")
			{
				shadow = UguiMaker.newImage("shadow", base.transform, "learn345_sprite", "shadow_40", true, LoadResourcesEnum.Ab);
				shadow.rectTransform.sizeDelta = getShadowSize();
				shadow.transform.localPosition = new Vector3(370f, 12f, 0f);
				// Making the shadow the first child draws it behind the character's other UI
				// children.
				shadow.transform.SetAsFirstSibling();
				Image image = UguiMaker.newImage("shadow", base.transform, "learn345_sprite", "shadow_40", true, LoadResourcesEnum.Ab);
				image.rectTransform.sizeDelta = getShadowSize();
				image.transform.localPosition = new Vector3(-373f, 30f, 0f);
				image.transform.SetAsFirstSibling();
			}
			else
			{
				shadow = UguiMaker.newImage("shadow", base.transform, "learn345_sprite", "shadow_40", true, LoadResourcesEnum.Ab);
				shadow.rectTransform.sizeDelta = getShadowSize();
				shadow.transform.localPosition = getShadowPos();
				shadow.transform.SetAsFirstSibling();
			}
		}
		else
		{
			shadow.enabled = true;
		}
	}

	public void closeShadow()
	{
		if (null != shadow)
		{
			shadow.enabled = false;
		}
	}

	/// <summary>
	/// Unlisted prefabs get the 109x50 default, the same size tiger and bruin get.
	/// </summary>
	private Vector2 getShadowSize()
	{
		Vector2 result = new Vector2(109f, 50f);
		switch (prefab)
		{
		case "tiger":
			result = new Vector2(109f, 50f);
			break;
		case "bruin":
			result = new Vector2(109f, 50f);
			break;
		case "rabbit":
			result = new Vector2(71f, 32f);
			break;
		case "dog":
			result = new Vector2(340f, 140f);
			break;
		case "duck":
			result = new Vector2(325f, 120f);
			break;
		}
		return result;
	}

	/// <summary>
	/// Unlisted prefabs sit 20 units above the pivot; rabbit sits at the pivot itself.
	/// </summary>
	private Vector3 getShadowPos()
	{
		Vector3 result = new Vector3(0f, 20f, 0f);
		switch (prefab)
		{
		case "tiger":
			result = new Vector3(0f, 9f, 0f);
			break;
		case "bruin":
			result = new Vector3(0f, 9f, 0f);
			break;
		case "rabbit":
			result = new Vector3(0f, 0f, 0f);
			break;
		case "dog":
			result = new Vector3(-18f, 53f, 0f);
			break;
		case "duck":
			result = new Vector3(0f, 35f, 0f);
			break;
		}
		return result;
	}

	/// <summary>
	/// Only stores the values. Shadow and animation names are read later, so call this before
	/// setPos and SetSpineName.
	/// </summary>
	public void setData(string _prefab, int id)
	{
		mID = id;
		prefab = _prefab;
	}

	public void closeBox()
	{
		if (null != mbox)
		{
			mbox.enabled = false;
		}
	}

	public void setPos(Vector3 pos)
	{
		mDefPos = pos;
		setDefPos();
	}

	/// <summary>
	/// Also shows the shadow, so moving the character back re-enables a shadow that PlayJump hid.
	/// </summary>
	public void setDefPos()
	{
		base.transform.localPosition = mDefPos;
		showShadow();
	}

	/// <summary>
	/// With the default true, every prefab gets the shared name set. The bee and the
	/// owl/pigeon/swallow sets apply only when false is passed, and any other prefab then keeps its
	/// earlier slots, which start as null.
	/// </summary>
	public void SetSpineName(bool isprivate = true)
	{
		if (isprivate)
		{
			spine_name[0] = "Idle";
			spine_name[1] = "Walk";
			spine_name[2] = "Jump";
			spine_name[3] = "Succeed";
			spine_name[4] = "Defeated";
			spine_name[5] = "animation";
		}
		else if (prefab == "bee")
		{
			spine_name[0] = "Idle";
			spine_name[1] = "Idle_random1";
			spine_name[2] = "Idle_random2";
			spine_name[3] = "Succeed";
			spine_name[4] = "Defeated";
		}
		else if (prefab == "owl" || prefab == "pigeon" || prefab == "swallow")
		{
			spine_name[0] = "face_idle";
			spine_name[1] = "Idle_random1";
			spine_name[2] = "Idle_random2";
			spine_name[3] = "face_sayyes";
			spine_name[4] = "face_sayno";
		}
	}

	public void PlaySuc()
	{
		// The FindAnimation check skips prefabs whose skeleton lacks this animation, so the
		// current animation keeps playing.
		Spine.Animation animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[3]);
		if (animation != null)
		{
			// Clearing first drops whatever was on any track. The animation then loops on track 1,
			// and its Complete handler runs after each loop.
			mSpine.AnimationState.ClearTracks();
			TrackEntry state = mSpine.AnimationState.SetAnimation(1, spine_name[3], true);
			state.Complete += callbackIdleSuc;
		}
	}

	public void PlayErr()
	{
		Spine.Animation animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[4]);
		if (animation != null)
		{
			mSpine.AnimationState.ClearTracks();
			TrackEntry state = mSpine.AnimationState.SetAnimation(1, spine_name[4], true);
			state.Complete += callbackIdleErr;
		}
	}

	public void PlaySkip()
	{
		if (null == mSpine)
		{
			mrtran = base.GetComponent<RectTransform>();
			mSpine = base.gameObject.transform.Find("spine").gameObject.GetComponent<SkeletonGraphic>();
		}
		string text = spine_name[5];
		Spine.Animation animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(text);
		if (animation != null)
		{
			mSpine.AnimationState.ClearTracks();
			TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, text, true);
		}
	}

	public void PlayJump()
	{
		string text = spine_name[2];
		// The shadow is hidden while jumping; setDefPos shows it again.
		closeShadow();
		Spine.Animation animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(text);
		if (animation != null)
		{
			mSpine.AnimationState.ClearTracks();
			TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, text, true);
		}
	}

	public void PlayWalk()
	{
		Spine.Animation animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[1]);
		if (animation != null)
		{
			mSpine.AnimationState.ClearTracks();
			TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, spine_name[1], true);
		}
	}

	public void PlayIdle()
	{
		if (null == mSpine)
		{
			mrtran = base.GetComponent<RectTransform>();
			mSpine = base.gameObject.transform.Find("spine").gameObject.GetComponent<SkeletonGraphic>();
		}
		// Unlike the other Play methods, this sets the animation without checking that the name
		// exists.
		mSpine.AnimationState.ClearTracks();
		TrackEntry state = mSpine.AnimationState.SetAnimation(1, spine_name[0], true);
	}

	/// <summary>
	/// Acts only on the second loop completion. Random.Range(0, 1000) yields 0 to 999, so even and
	/// odd are equally likely: even picks slot 1 and chains callbackIdle1, odd picks slot 2 and
	/// chains callbackIdle2. If the chosen animation is missing, it falls through to PlayIdle.
	/// </summary>
	private void callbackIdle0(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		if (loopCount != 2)
		{
			return;
		}
		if (Random.Range(0, 1000) % 2 == 0)
		{
			string text = spine_name[1];
			Spine.Animation animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(text);
			if (animation != null)
			{
				TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, text, true);
				trackEntry.Complete += callbackIdle1;
				return;
			}
		}
		else
		{
			string text2 = spine_name[2];
			Spine.Animation animation2 = mSpine.AnimationState.Data.skeletonData.FindAnimation(text2);
			if (animation2 != null)
			{
				TrackEntry trackEntry2 = mSpine.AnimationState.SetAnimation(1, text2, true);
				trackEntry2.Complete += callbackIdle2;
				return;
			}
		}
		PlayIdle();
	}

	private void callbackIdle1(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		PlayIdle();
	}

	private void callbackIdle2(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		PlayIdle();
	}

	/// <summary>
	/// Returns to idle after the success animation completes its second loop; callbackIdleErr does
	/// the same for failure.
	/// </summary>
	private void callbackIdleSuc(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		if (loopCount == 2)
		{
			PlayIdle();
		}
	}

	private void callbackIdleErr(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		if (loopCount == 2)
		{
			PlayIdle();
		}
	}
}

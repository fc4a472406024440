/*
 * Wraps one animal in the candy-sorting game. Init loads its Spine prefab by id, adds a child
 * transform with a box collider, and tunes scale, bone offset, angle and box size per id. Each
 * LateUpdate pins that child to the skeleton's panzi bone through SetTranBaseBone, so the collider
 * and the candy slots under it follow the animation. Candies are parented into the slot
 * transforms, and the candy count is the number of children across the slots.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class SortCandiesAnimal : SpineObject
{
	public string m_animal_id;

	private BoxCollider mBox;
	public Transform[] mSpace;

	public Transform mTranPanzi;

	private Bone mBonePanzi;

	public float mBoneAngle = 0;

	public Vector3 mBoneOffset = Vector3.zero;

	public float mBoneScale = 1.0f;

	public float mBoneScaleAngle = 1.0f;

	/// <summary>
	/// Returns this so that creation and Init can be chained. Only spine_caprine builds the ten
	/// slot transforms; for the other ids, mSpace keeps whatever it already held.
	/// </summary>
	public SortCandiesAnimal Init(string animal_id)
	{
		this.m_animal_id = animal_id;
		GameObject prefab = ResManager.GetPrefab("sortcandies_prefab", animal_id);
		this.mSpine = prefab.GetComponent<SkeletonGraphic>();
		this.mRtran = base.gameObject.GetComponent<RectTransform>();
		UguiMaker.InitGameObj(this.mSpine.gameObject, base.transform, "spine", Vector3.zero, Vector3.one);
		this.mTranPanzi = UguiMaker.newGameObject("mTranPanzi", base.transform).transform;
		this.mBonePanzi = base.GetBone(this.mSpine, "panzi");
		this.mBox = this.mTranPanzi.gameObject.AddComponent<BoxCollider>();
		switch (animal_id)
		{
		case "spine_caprine":
			{
				this.mSpine.transform.localScale = 0.5f * Vector3.one;
				this.mBoneOffset = Vector3.zero;
				this.mBoneScale = 48.74f;
				this.mBoneScaleAngle = 1;
				this.mBoneAngle = 0;
				this.mBox.size = new Vector3(269f, 121f, 1f);
				List<Vector3> localPosition3Ds = new List<Vector3>
				{
					new Vector3(-72f, 7.299999f, 0f),
					new Vector3(-21.3f, 19.1f, 0f),
					new Vector3(32.8f, 18.5f, 0f),
					new Vector3(82.8f, 5.599998f, 0f),
					new Vector3(-95.5f, -24.2f, 0f),
					new Vector3(-23.9f, -7.400002f, 0f),
					new Vector3(32.6f, -12.4f, 0f),
					new Vector3(85.4f, -26.8f, 0f),
					new Vector3(-47f, -42.7f, 0f),
					new Vector3(23.6f, -45.9f, 0f)
				};
				// Slot i takes entry i of the list above, giving rows of four, four and two under
				// mTranPanzi.
				this.mSpace = new Transform[10];
				for (int i = 0; i < this.mSpace.Length; i++)
				{
					Transform mSpace = UguiMaker.newGameObject("true", this.mTranPanzi).transform;
					mSpace.transform.localPosition = localPosition3Ds[i];
					this.mSpace[i] = mSpace;
				}
			}
			break;
		case "spine_cat_ce":
			// The negative x scale mirrors the skeleton horizontally.
			this.mSpine.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
			this.mBoneOffset = new Vector3(189f, -20f, 0f);
			this.mBoneScale = 48.74f;
			this.mBoneAngle = -152.11f;
			this.mBox.size = new Vector3(176f, 96f, 1f);
			break;
		case "spine_dog_ce":
			this.mSpine.transform.localScale = 0.7f * Vector3.one;
			this.mSpine.transform.localPosition = new Vector3(0f, -20f, 0f);
			this.mBoneOffset = Vector3.zero;
			this.mBoneScale = 48.74f;
			this.mBoneAngle = -19.40f;
			this.mBox.size = new Vector3(175f, 87f, 1f);
			break;
		case "spine_rabbit_ce":
			this.mSpine.transform.localScale = 0.7f * Vector3.one;
			this.mSpine.transform.localPosition = new Vector3(0f, -20f, 0f);
			this.mBoneOffset = Vector3.zero;
			this.mBoneScale = 48.74f;
			this.mBoneAngle = -24.83f;
			this.mBox.size = new Vector3(187f, 82f, 1f);
			break;
		}
		return this;
	}

	/// <summary>
	/// Builds the clip name from a per-animal prefix plus yes or no. An id not listed here plays
	/// nothing.
	/// </summary>
	public void PlaySound(bool yes)
	{
		switch (this.m_animal_id)
		{
		case "spine_caprine":
			SortCandiesCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "羊" + (yes ? "yes" : "no"), 1f);
			break;
		case "spine_cat_ce":
			SortCandiesCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "猫" + (yes ? "yes" : "no"), 1f);
			break;
		case "spine_dog_ce":
			SortCandiesCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "狗" + (yes ? "yes" : "no"), 1f);
			break;
		case "spine_rabbit_ce":
			SortCandiesCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "兔子" + (yes ? "yes" : "no"), 1f);
			break;
		}
	}

	private void LateUpdate()
	{
		// Skips the follow step when the bone lookup returned nothing.
		if (this.mBonePanzi == null)
		{
			return;
		}
		base.SetTranBaseBone(this.mTranPanzi, this.mBonePanzi, this.mBoneScale, this.mBoneScaleAngle, this.mBoneAngle, this.mBoneOffset);
	}

	/// <summary>
	/// Counts children instead of keeping a stored number, so it reflects candies moved in or out
	/// by any code. PushIn puts at most one candy into each slot.
	/// </summary>
	public int PanziSugerCount()
	{
		int num = 0;
		for (int i = 0; i < this.mSpace.Length; i++)
		{
			num += this.mSpace[i].childCount;
		}
		return num;
	}

	public void PushIn(SortCandiesSuger suger, bool smooth)
	{
		base.StartCoroutine(this.TPushIn(suger, smooth));
	}

	private IEnumerator TPushIn(SortCandiesSuger suger, bool smooth)
	{
		// Fills the first empty slot in array order. If every slot is full, the candy is left
		// where it is.
		for (int i = 0; i < this.mSpace.Length; i++)
		{
			if (this.mSpace[i].childCount == 0)
			{
				if (smooth)
				{
					// The candy's collider is off during the move so it can't be grabbed
					// mid-flight.
					suger.mBox.enabled = false;
					// Converts the slot's world position into the candy's current parent space, so
					// the first tween ends over the slot while the candy is still parented
					// elsewhere.
					Vector3 pos = suger.transform.parent.worldToLocalMatrix.MultiplyPoint(this.mSpace[i].transform.position);
					suger.transform.DOLocalMove(pos, 0.4f, false);
					yield return new WaitForSeconds(0.4f);
					// Reparenting and then tweening to zero removes any drift left because the
					// slot followed the bone during the 0.4 s move.
					suger.transform.SetParent(this.mSpace[i]);
					suger.transform.DOLocalMove(Vector3.zero, 0.05f, false);
					yield return new WaitForSeconds(0.05f);
					suger.mBox.enabled = true;
				}
				else
				{
					suger.transform.SetParent(this.mSpace[i]);
					suger.transform.localPosition = Vector3.zero;
				}
				break;
			}
		}
		yield break;
	}
}

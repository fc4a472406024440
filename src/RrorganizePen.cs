/*
 * Builds and positions one sprite item. setData stores its id, type and scale and optionally
 * creates the image, then setPos places it, records that spot as home and grows it in from zero
 * scale. The item gets a 2D collider only after the grow animation, so it cannot be hit before
 * then. Extra visuals, a looping fire animation and a base image, can be added, and setDefPos or
 * setToDegPos return it to the stored home position.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class RrorganizePen : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Sprite name is pen_&lt;id&gt;_&lt;type&gt; by default (id 2, type 1 gives pen_2_1), or
	/// &lt;ownName&gt;_&lt;id&gt; when ownName is given; with _isshow false no image is made. Scale
	/// is set to zero so the item stays invisible until setPos animates it.
	/// </summary>
	public void setData(int _penType, float _scaleNum, int _penID, string _type, bool _isshow, string ownName = "pen")
	{
		mScale = _scaleNum;
		mPenID = _penID;
		MIsShow = _isshow;
		mPenType = _penType;
		mType = _type;
		if (_isshow)
		{
			string sprite = "pen_" + mPenID.ToString() + "_" + mPenType.ToString();
			if (ownName != "pen")
			{
				sprite = ownName + "_" + mPenID.ToString();
			}
			MPen = UguiMaker.newImage("pen", base.transform, "reorganizepen_sprite", sprite, true, LoadResourcesEnum.Ab);
		}
		base.transform.localScale = Vector3.zero;
	}

	public void madeFire()
	{
		// Spine graphic offset 97 units above centre, looping its animation clip on track 1.
		mFire = ResManager.GetPrefab("reorganizepen_prefab", "lazhu_fire").GetComponent<SkeletonGraphic>();
		UguiMaker.InitGameObj(mFire.gameObject, base.transform, "fire", new Vector3(4f, 97f, 0f), Vector3.one);
		mFire.AnimationState.SetAnimation(1, "animation", true);
	}

	public void showDizhuo()
	{
		// Placed 130 units below centre and moved to first sibling so it draws behind the other
		// children.
		Image image = UguiMaker.newImage("dizhuo", base.transform, "reorganizepen_sprite", "lazhu_dizhuo", true, LoadResourcesEnum.Ab);
		image.transform.localPosition = new Vector3(0f, -130f, 0f);
		image.transform.SetAsFirstSibling();
	}

	/// <summary>
	/// Uses mPenType stored by setData, so setData must run first.
	/// </summary>
	public void ShowPen(int _penID)
	{
		mPenID = _penID;
		MPen = UguiMaker.newImage("pen", base.transform, "reorganizepen_sprite", "pen_" + mPenID.ToString() + "_" + mPenType.ToString(), true, LoadResourcesEnum.Ab);
	}

	public void setDefPos()
	{
		base.transform.localPosition = mDefPo;
	}

	/// <summary>
	/// Moves the item, stores the spot as home and starts the grow-in animation.
	/// </summary>
	public void setPos(Vector3 pos)
	{
		base.transform.localPosition = pos;
		mDefPo = pos;
		StartCoroutine(TScale());
	}

	/// <summary>
	/// Lerps scale from zero to (mScale, 1, 1) in 0.1 steps every 0.01 s, so only x is scaled by
	/// mScale; the 82×275 collider is added at the end.
	/// </summary>
	private IEnumerator TScale()
	{
		Vector3 startScale = Vector3.zero;
		Vector3 stemp = Vector3.one;
		stemp.x = 1f * mScale;
		Vector3 endScale = stemp;
		for (float i = 0f; i < 1f; i += 0.1f)
		{
			base.transform.localScale = Vector3.Lerp(startScale, endScale, i);
			yield return new WaitForSeconds(0.01f);
		}
		base.transform.localScale = endScale;
		mBox = base.gameObject.AddComponent<BoxCollider2D>();
		mBox.size = new Vector2(82f, 275f);
	}

	/// <summary>
	/// Stores a home position without moving the item.
	/// </summary>
	public void setDegPos(Vector3 pos)
	{
		mDefPo = pos;
	}

	public void setToDegPos()
	{
		base.transform.localPosition = mDefPo;
	}

	/// <summary>
	/// Static, so one value is shared by all instances.
	/// </summary>
	public static RrorganizePen gSelect
	{
		get;
		set;
	}

	public Vector3 mDefPo
	{
		get;
		set;
	}

	public float mScale
	{
		get;
		set;
	}

	public int mPenID
	{
		get;
		set;
	}

	public string mType
	{
		get;
		set;
	}

	public int mPenType
	{
		get;
		set;
	}

	public bool MIsShow
	{
		get;
		set;
	}

	private BoxCollider2D mBox
	{
		get;
		set;
	}

	private Image MPen
	{
		get;
		set;
	}

	private SkeletonGraphic mFire
	{
		get;
		set;
	}
}

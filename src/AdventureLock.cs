/*
 * A tappable lock (round 1) or flower (other rounds) on the road, carrying its order id and
 * number. setData builds its look and an 80×90 collider, openLock shows it open and disables the
 * collider, and playErr shakes it. The static gSelect holds the last opened one for the
 * controller's number sound and pulse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdventureLock : MonoBehaviour
{
	public static AdventureLock gSelect { get; set; }
	private UnityEngine.UI.Image mLock { get; set; }
	private UnityEngine.BoxCollider2D mBox { get; set; }
	/// <summary>
	/// -1 for hidden and decoy locks; shown road locks receive 0, 1, 2 and so on from the
	/// controller.
	/// </summary>
	public int mID = -1;
	public int mNum { get; set; }
    /// <summary>
    /// True once opened, or from the start when hidden; the controller's finish check reads it.
    /// </summary>
    public bool mIsOk { get; set; }
	private UnityEngine.UI.Image mNumImage { get; set; }
    private int mGuanka { get; set; }
	private void Start()
	{
	}
	private void Update()
	{
	}
	public void setData(int _num, int _id, int guanka, bool isShow = true)
	{

		float diff = 17f;
		float widthOffset = 15f;
		List<UnityEngine.Vector3> listPos = new List<UnityEngine.Vector3>();
		// Builds a 3×4 grid of dot slots, x from -33.5 to 17.5 in steps of 17 and y at -41, -26
		// and -11, then drops random slots until _num remain, so dots scatter differently each
		// time; at most 12 fit.
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				listPos.Add(new UnityEngine.Vector3(-1.5f * diff + j * diff - 8f, -widthOffset + i * widthOffset - 26f, 0));
			}
		}
		while (listPos.Count > _num)
		{
			listPos.RemoveAt(UnityEngine.Random.Range(0, 1000) % listPos.Count);
		}
		mNum = _num;
		mID = _id;
        this.mIsOk = false;
        float tscale = 0.8f;
        mGuanka = guanka;
        if (guanka == 1)
        {
			mLock = UguiMaker.newImage("lock", base.transform, "adventure_sprite", "lock_close");
			UnityEngine.Vector3 startPos = new UnityEngine.Vector3(-40f, -18f, 0f);
			for (int i = 0; i < mNum; i++)
			{
				UnityEngine.UI.Image p = UguiMaker.newImage("point_" + i, base.transform, "adventure_sprite", "point");
				p.transform.localPosition = listPos[i];
			}
		}
		else
        {
            tscale = 1f;
			mLock = UguiMaker.newImage("lock", base.transform, "adventure_sprite", "flower_close");
			mNumImage = UguiMaker.newImage("num", base.transform, "adventure_sprite", mNum + string.Empty);
			mNumImage.transform.localPosition = new UnityEngine.Vector3(0, -33, 0);
		}
		this.mBox = base.gameObject.AddComponent<UnityEngine.BoxCollider2D>();
        this.mBox.size = new UnityEngine.Vector2(80f, 90f);
        transform.localScale = UnityEngine.Vector3.one * tscale;
        // Hidden locks count as done and are deactivated so raycasts skip them.
        if (!isShow)
        {
            mIsOk = true;
            base.gameObject.active = false;
        }
	}
    public void ChangeFontColor()
    {
        // Only meaningful outside round 1, where the number image exists.
        Color color = Color.red;
        mNumImage.color = color;
    }
	public void openLock()
    {
		if (mGuanka == 1)
		{
			mLock.sprite = ResManager.GetSprite("adventure_sprite", "lock_open");
		}
		else
		{
			mLock.sprite = ResManager.GetSprite("adventure_sprite", "flower_open");
		}
		// Disabling the collider keeps an opened lock from being hit again.
		mBox.enabled = false;
        mIsOk = true;
	}
	public void playErr()
	{
		// Restarting by name keeps repeated wrong taps from stacking shakes.
		base.StopCoroutine("TPlayErr");
		base.StartCoroutine("TPlayErr");
	}
	private IEnumerator TPlayErr()
	{
		for (float t = 0; t < 1; t += 0.1f)
		{
			// Two full swings of up to 30 degrees as t runs from 0 to 1, then reset to upright.
			transform.localEulerAngles = new UnityEngine.Vector3(0, 0, Mathf.Sin(4 * Mathf.PI * t) * 30f);
			yield return new WaitForSeconds(0.01f);
		}
		transform.localEulerAngles = UnityEngine.Vector3.zero;
	}
}

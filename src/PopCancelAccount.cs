/*
 * Account-cancellation popup with an agreement checkbox. ClkAgree toggles the checkbox sprite.
 * ClkTakePhone passes the phone request to the Android side only when the checkbox is ticked, and
 * otherwise shows a tip.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopCancelAccount : PopBase
{

	#region 核心编程

	void Start()
	{
		gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(Common.gWidth, Common.gHeight);
	}

	public void ClkAgree()
	{
		SoundManager.instance.PlayShort("进去", 1f);
		Image img = transform.Find("plane/agree").GetComponent<Image>();
		// Checkbox state is read from the sprite's name. Any name containing "unselect" counts as
		// unticked, and "edit_radio_select" does not contain it.
		if(img.sprite.name.Contains("unselect"))
		{
			img.sprite = ResAb.LoadSprite("online_sprite", "edit_radio_select");
		}else
		{
			img.sprite = ResAb.LoadSprite("online_sprite", "edit_radio_unselect");
		}
	}

	public void ClkTakePhone()
	{
		SoundManager.instance.PlayShort("button_down", 1f);
		Image img = transform.Find("plane/agree").GetComponent<Image>();
		if (img.sprite.name.Contains("unselect"))
		{
			TipServer.Create().SetMsg("请阅读了解风险，并点选确定");
		}else
		{
			AndroidDataCtl.DoFromMainArr("CancelAccountTakePhone","4001234567");
		}
	}

	#endregion
	
	public override void Open()
	{
		
	}

	public override void Close()
	{
		Destroy(this.gameObject);
	}

	public void ClkClose()
	{
		SoundManager.instance.PlayShort("button_down", 1f);
		PopUIManager.Close(PopEnum.CancelAccount);
	}
}

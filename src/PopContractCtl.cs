/*
 * User-agreement popup. Accepting stores a flag through PrefsPort and closes the popup, declining
 * quits the application, and two buttons open the full agreement popups. TOpenProvisionUrl
 * requests a page and, on success, overlays a half-transparent black mask whose full-screen
 * invisible button removes it on tap.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class PopContractCtl : PopBase {
	#region 核心编程

	void Start () {
		
	}

	public override void Open()
	{
		
	}

	public override void Close()
	{
		Destroy(this.gameObject);
	}

	public void ClkClose()
	{
		PopUIManager.Close(PopEnum.Contract);
	}


	public void ClkLook()
	{
		SoundManager.instance.PlayShort("进去", 1f);
		PopUserAccount pop = PopUIManager.Open(PopEnum.UserAccount) as PopUserAccount;
	}

	public void ClkLookProtect()
	{
		SoundManager.instance.PlayShort("进去", 1f);
		PopUserAccountProtect pop = PopUIManager.Open(PopEnum.UserAccountProtect) as PopUserAccountProtect;
		
	}

	public void ClkNo()
	{
		SoundManager.instance.PlayShort("进去", 1f);
		// Declining leaves no way to continue, because the application exits.
		Application.Quit();
	}

	public void ClkYes()
	{
		SoundManager.instance.PlayShort("进去", 1f);
		PrefsPort.SetIsPopContract(true);
		ClkClose();
	}

	void KillProvision()
	{
		// GameObject.Find searches the whole scene by name, so any object named "mask_provision"
		// is removed, not only one under this popup.
		GameObject mask = GameObject.Find("mask_provision");
		if (null != mask)
		{
			Destroy(mask.gameObject);
		}
	}

	IEnumerator TOpenProvisionUrl()
	{
		string url = "http://api.example/userinfo/serviceruleV2.html";
		WWW www = new WWW(url);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError(www.error);
		}
		else
		{
			// Any previous mask is removed first, so repeated successful loads leave a single
			// overlay.
			KillProvision();
			var mask = UguiMaker.newImage("mask_provision", this.transform, "public", "white", true, LoadResourcesEnum.Ab);
			mask.rectTransform.sizeDelta = new Vector2(Common.gWidth, Common.gHeight);
			mask.color = new Color(0f, 0f, 0f, 0.5f);
			var webView = UguiMaker.newButton("WebView", mask.transform, "online_sprite", "icon_back_nor", LoadResourcesEnum.Ab);
			// With no transition and a clear colour the button is invisible. It only catches taps
			// across the whole screen to dismiss the mask.
			webView.transition = Selectable.Transition.None;
			webView.image.rectTransform.sizeDelta = new Vector2(Common.gWidth, Common.gHeight);
			webView.image.color = Color.clear;
			webView.onClick.AddListener(() =>
			{
				KillProvision();
			});
		}
	}

	#endregion
}

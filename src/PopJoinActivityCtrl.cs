/*
 * Popup offering two routes. ClkBuyCourse closes it and opens the LockChild popup with a callback
 * that opens the shop scene and destroys the Twopack scene. ClkJoinActivity closes it and asks the
 * Android side to open a WeChat mini program, unless WeChat is reported as not installed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopJoinActivityCtrl : PopBase
{

	
	#region 核心编程
	private static System.Action dfm;
	public PopJoinActivityCtrl () {
		
		
	}

	public void ClkBuyCourse()
	{
		PopUIManager.Close(PopEnum.JoinActivity);
		LockChildCtl pop = PopUIManager.Open(PopEnum.LockChild) as LockChildCtl;
		// The shop switch happens only when LockChild invokes mCallback, after this popup has
		// already been closed.
		pop.mCallback = () =>
		{
			SceneManager.Get().OpenScene(SceneBaseEnum.Shop);
			SceneManager.Get().DestroyScene(SceneBaseEnum.Twopack);
		};
		
	}

	public void ClkJoinActivity()
	{
		PopUIManager.Close(PopEnum.JoinActivity);
		
		Debug.Log("跳转小程序事件");
		// Only the NoWeCaht state blocks here. Any other state goes on to the Android call.
		if (Global.instance.payWeChatApkState == PayWeChatApkState.NoWeCaht)
		{
			Debug.Log("没有安装微信");
			TipServer.Create().SetMsg("请安装微信");
			return;
		}


		AndroidDataCtl.DoFromMainArr("OpenWeChatSmallProgram");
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
		PopUIManager.Close(PopEnum.JoinActivity);
	}

	#endregion
}

/*
 * Shows a game's screenshot before launching it and makes sure that game's asset bundles are
 * present and current on disk. Flush must be called right after the popup is created and before
 * Start runs, because the IENext coroutine reads mScene. IENext asks the server for the download
 * prefix and fetches the screenshot bundle if it is missing. It then checks cached game bundles
 * against server MD5 hashes and downloads the rest with a progress bar. Finally it adds Next and
 * Close buttons and pulses the Next button until the popup is destroyed.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Networking;

public class PopGameShotCtl : PopBase
{
	#region 核心编程

	private RawImage mBg;
	private Button mNext;
	private Button mClose;
	/// <summary>
	/// Set only by Flush. IENext uses it for the screenshot bundle name, the game data, and the
	/// scene passed to the pack controllers.
	/// </summary>
	private SceneEnum mScene;

	void Start()
	{
		StartCoroutine
			(
				IENext()
				);	
	}

	private IEnumerator IENext()
	{
		#region 获取服务器地址
		var toc = ServerManager.Instance.Get<string>(ServerUrl.GetUrlPrefix, tos_default.New().AddSystem("android"));
		// A null response and a Code other than 1 both close the popup before anything is built.
		if (toc == null)
		{
			TipServer.Create().SetMsg("网络请求失败");
			PopUIManager.Close(PopEnum.GameShot);
			yield break;
		}
		if (toc.Code != 1)
		{
			TipServer.Create().SetMsg(toc.Message);
			PopUIManager.Close(PopEnum.GameShot);
			yield break;
		}
		// Each app version reads its own folder: the server prefix, a slash, Application.version
		// and a trailing slash.
		string httpUrl = toc.Data + "/" + UnityEngine.Application.version + "/";
		#endregion
		var screenfill = UguiMaker.newImage("screen_fill", this.transform, "public", "white", true, LoadResourcesEnum.Ab);
		screenfill.transform.SetAsFirstSibling();
		screenfill.rectTransform.sizeDelta = new Vector2(Common.gWidth, Common.gHeight);
		screenfill.color = new Color32(0x75, 0xd8, 0xd0, 0xff);
		var gamedata = GameData.GetData(mScene);
		#region 加载完私有界面
		mBg = UguiMaker.newGameObject<RawImage>("mBg", this.transform);
		mBg.rectTransform.sizeDelta = new Vector2(1423, 800);
		List<string> download_list = new List<string>();
		download_list.Add("screenshort/" + mScene.ToString().ToLower());
		download_list.Add("screenshort/" + mScene.ToString().ToLower() + ".manifest");
		for (int j = 0; j < download_list.Count; j++)
		{
			string ab = download_list[j];
			// Screenshot files already on disk are never re-checked. A failed download is only
			// logged, and the texture load below still runs.
			if (!File.Exists(PathTool.gPersistentDataPath + ab))
			{
				// mBg is hidden while downloading and set back to white once the texture is
				// assigned.
				mBg.color = Color.clear;
				WWW www = new WWW(httpUrl + ab);
				yield return www;
				if (www.isDone && string.IsNullOrEmpty(www.error))
				{
					File.WriteAllBytes(PathTool.gPersistentDataPath + ab, www.bytes);
					Debug.Log("下载完成：\n" + www.url + "\n" + PathTool.gPersistentDataPath + ab);
					UIWidgetManager.Get().UpdateFlow(www.bytes.Length);
				}
				else
				{
					Debug.LogError(www.error + "\n" + www.url);
				}
			}
		}
		mBg.color = Color.white;
		mBg.texture = ResManager.GetScreenShort(mScene.ToString().ToLower(), mScene.ToString() + ApkInfo.GetTipsLastName(), LoadResourcesEnum.Ab);
		SoundManager.instance.PlayShort("aa_game_name", gamedata.game_name_zh + (ApkInfo.IsChinese() ? string.Empty : "en"), 1f);
		#endregion
		#region 加载进度文本
		Dictionary<string, string> find_md5_dic = new Dictionary<string, string>();
		List<string> download_list_private = new List<string>();
		for (int i = 0; i < gamedata.ab_paths.Count; i++)
		{
			// Project asset folders map to lower-case download paths; for example,
			// "Assets/ResPrefab/Foo" becomes "prefab/foo". Each bundle is paired with its
			// ".manifest" file.
			string ab = gamedata.ab_paths[i].Replace("Assets/ResPrefab", "prefab").Replace("Assets/ResTexture", "texture").Replace("Assets/ResSprite", "sprite").Replace("Assets/ResSound", "sound").ToLower();
			download_list_private.Add(ab);
			download_list_private.Add(ab + ".manifest");
		}
		#region 获取文件md5数据
		var netdata_md5 = ServerManager.Instance.PostObject<toc_data_md5[]>(ServerUrl.PostGetResources, tos_default.New().AddSystem("android").AddVersion(UnityEngine.Application.version), download_list_private);
		for (int i = 0; netdata_md5 != null && i < netdata_md5.Data.Length; i++)
		{
			// Dictionary.Add throws if the server returns the same FilePath twice. A null response
			// leaves the dictionary empty.
			find_md5_dic.Add(netdata_md5.Data[i].FilePath, netdata_md5.Data[i].Md5Code);
		}
		#endregion
		#region 缓存文件
		// The loop walks backwards so RemoveAt does not shift entries that have not been visited
		// yet.
		for (int i = download_list_private.Count - 1; i >= 0; i--)
		{
			string file_path = PathTool.gPersistentDataPath + download_list_private[i];
			if (File.Exists(file_path))
			{
				if (find_md5_dic.ContainsKey(download_list_private[i]))
				{
					// A cached file with a matching hash needs no download. A mismatching file is
					// deleted and stays in the list to be fetched again.
					if (MD5Tool.GetMD5HashFromFile(file_path).Equals(find_md5_dic[download_list_private[i]]))
					{
						download_list_private.RemoveAt(i);
					}
					else
					{
						File.Delete(file_path);
					}
				}
				else
				{
					// A cached file with no server hash is kept as it is. Only files missing from
					// disk or with a wrong hash remain to download.
					download_list_private.RemoveAt(i);
				}
			}
		}
		#endregion
		// When mUpdateABFromServer is off, nothing is downloaded, not even missing files.
		if (!Global.Get().mUpdateABFromServer)
		{
			download_list_private.Clear();
		}
		if (0 < download_list_private.Count)
		{
			var progress_bg = UguiMaker.newImage("progress_bg", this.transform, "public", "progress_bg", true, LoadResourcesEnum.Ab);
			progress_bg.type = Image.Type.Sliced;
			progress_bg.rectTransform.sizeDelta = new Vector2(1010, 20);
			progress_bg.rectTransform.anchoredPosition = new Vector2(0f, Common.gHeight * -0.5f + 25f);
			progress_bg.color = new Color(1f, 1f, 1f, 0.4f);
			progress_bg.raycastTarget = false;
			var progress_fill = UguiMaker.newImage("progress_fill", progress_bg.transform, "public", "progress_fill", true, LoadResourcesEnum.Ab);
			{
				progress_fill.type = Image.Type.Filled;
				progress_fill.fillMethod = Image.FillMethod.Horizontal;
				progress_fill.fillAmount = 0f;
				progress_fill.rectTransform.sizeDelta = new Vector2(1000, 10);
				progress_fill.rectTransform.pivot = new Vector2(0f, 0.5f);
				progress_fill.rectTransform.anchorMax = new Vector2(0f, 0.5f);
				progress_fill.rectTransform.anchorMin = new Vector2(0f, 0.5f);
				progress_fill.rectTransform.anchoredPosition = new Vector2(5, 0);
				progress_fill.raycastTarget = false;
			}
			var pros_txt = UguiMaker.newTextUI("text", progress_bg.transform, 1);
			{
				pros_txt.rectTransform.sizeDelta = new Vector2(1000, 50);
				pros_txt.rectTransform.anchoredPosition = new Vector2(0, 24);
				pros_txt.alignment = TextAnchor.MiddleCenter;
				pros_txt.fontSize = 26;
				pros_txt.raycastTarget = false;
				pros_txt.color = Color.black;
			}
			for (int i = 0; i < download_list_private.Count; i++)
			{
				string ab = download_list_private[i];
				WWW www = new WWW(httpUrl + ab);
				while (!www.isDone)
				{
					// Each file takes an equal slice of the bar. For example, with 4 files, file
					// index 1 at half progress gives 1/4 + 0.5/4 = 0.375.
					float progress3 = 1f * i / download_list_private.Count + 1f / download_list_private.Count * www.progress;
					progress_fill.fillAmount = progress3;
					yield return 1;
				}
				if (string.IsNullOrEmpty(www.error))
				{
					string file_path = PathTool.gPersistentDataPath + ab;
					File.WriteAllBytes(file_path, www.bytes);
					string md5 = MD5Tool.GetMD5HashFromFile(file_path);
					UIWidgetManager.Get().UpdateFlow(www.bytes.Length);
					Debug.Log("下载完成：\n" + www.url + "\n" + file_path);
					// A file whose hash differs from the server's is deleted and reported, with no
					// retry. Files without a server hash are kept unchecked.
					if (find_md5_dic.ContainsKey(ab) && !find_md5_dic[ab].Equals(md5))
					{
						Debug.Log("MD5 匹配失败ab=" + ab + "\nfile_md5 = " + md5 + "\n网络md5 = " + find_md5_dic[ab]);
						File.Delete(file_path);
						string tip = "下载" + ab + "数据错误";
						TipServer.Create().SetMsg(tip);
					}
					//double packs................
					if (TwoPackCtl.instance)
					{
						TwoPackCtl.instance.ReflushDownLoad(mScene);
					}
					if (ThreePackCtl.instance)
					{
						ThreePackCtl.instance.RefulshDownLoad(mScene);
					}
				}
				else
				{
					Debug.LogError(www.error + " " + ab + "\n" + www.url);
				}
				// After each file the bar snaps to the completed fraction. The ".00%" format shows
				// 0.5 as "50.00%".
				progress_fill.fillAmount = (i + 1f) / download_list_private.Count;
				pros_txt.text = "正在下载资源:" + progress_fill.fillAmount.ToString(".00%");
			}
			progress_bg.gameObject.SetActive(false);
		}
		#endregion

		mNext = UguiMaker.newButton("mNext", this.transform, "public", "button_next", LoadResourcesEnum.Ab);
		mNext.image.rectTransform.sizeDelta = new Vector2(100, 100);
		mNext.image.rectTransform.anchoredPosition = new Vector2(Common.gWidth * 0.5f - 80f, Common.gHeight * -0.5f + 80f);
		mNext.onClick.AddListener(() =>
		{
			SoundManager.instance.PlayShort("音效0", 1f);
			SceneManager.Get().OpenGame();
			PopUIManager.Close(PopEnum.GameShot);
		});
		SpriteState spriteState = new SpriteState();
		{
			spriteState.highlightedSprite = ResManager.GetSprite("online_sprite", "lock_icon_del_nor", LoadResourcesEnum.Ab);
			spriteState.disabledSprite = ResManager.GetSprite("online_sprite", "lock_icon_del_nor", LoadResourcesEnum.Ab);
			spriteState.pressedSprite = ResManager.GetSprite("online_sprite", "lock_icon_del_press", LoadResourcesEnum.Ab);
		}
		mClose = UguiMaker.newButton("mClose", this.transform, "online_sprite", "lock_icon_del_nor", LoadResourcesEnum.Ab);
		mClose.transition = Selectable.Transition.SpriteSwap;
		mClose.spriteState = spriteState;
		mClose.image.rectTransform.anchoredPosition = new Vector2(Common.gWidth * -0.5f + 39f, Common.gHeight * 0.5f - 45f);
		mClose.onClick.AddListener(() =>
		{
			SoundManager.instance.PlayShort("开关切换驾驶舱1", 1f);
			PopUIManager.Close(PopEnum.GameShot);
		});
		float i0 = 0f;
		float scale = 0f;
		while (true)
		{
			// The scale swings between 1.4 and 1.5: sin−1 spans −2 to 0, and multiplying by 0.05
			// gives −0.1 to 0.
			scale = 1.5f + (Mathf.Sin(i0) - 1f) * 0.5f * 0.1f;
			mNext.transform.localScale = new Vector3(scale, scale, 1f);
			i0 += 0.2f;
			// This loop never exits on its own. It ends when Close destroys the object, which
			// stops its coroutines.
			yield return new WaitForSeconds(0.01f);
		}
	}

	public void Flush(SceneEnum s)
	{
		GlobalParam.current_guanka = 1;
		// The (int) cast truncates, so 12.9 seconds since the level loaded is stored as 12.
		GlobalParam.begin_time = (int)Time.timeSinceLevelLoad;
		TopTitleCtl.instance.SetBgColor(new Color(0, 0, 0, 0.5f));
		// mScene and ApkInfo.g_begin_scene receive the same scene.
		ApkInfo.g_begin_scene = mScene = s;
	}

	public override void Open()
	{

	}

	public override void Close()
	{
		Destroy(this.gameObject);
	}

	#endregion
	
}

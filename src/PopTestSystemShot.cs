/*
 * Shows the cover for one test and makes sure its asset bundles are on disk before it can be
 * entered. Flush must set the test before Start runs, because Start launches IENext and Open does
 * nothing. IENext gets the download base URL and builds the background and title. It then lists
 * each bundle together with its manifest, asks the server for their MD5 codes and keeps only the
 * files that are missing or wrong. It downloads them one at a time with a progress bar. Only after
 * that does it add the Next and Close buttons.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 测评的封面弹窗（PopEnum.TrainShot）：Flush 设定哪个测评，打开后下载这个测评缺少或MD5不对的资源包
/// （TestSystemData.m_ab_paths 和各自的 .manifest），显示进度；点下一步进入测评场景
/// SceneManager.OpenScene(TestSystem, 年龄班, 级别)
/// </summary>
public class PopTestSystemShot : PopBase
{
	private Button mNext;
	private Button mClose;
	private TestSystemEnum mTestSystem;

	void Start()
	{
		StartCoroutine(IENext());
	}

	private IEnumerator IENext()
	{
		#region 获取服务器地址
		var toc = ServerManager.Instance.Get<string>(ServerUrl.GetUrlPrefix, tos_default.New().AddSystem("android"));
		if (toc == null)
		{
			TipServer.Create().SetMsg("网络请求失败");
			PopUIManager.Close(PopEnum.TrainShot);
			// Ending the coroutine here means no buttons are ever created, and the popup is
			// closed.
			yield break;
		}
		if (toc.Code != 1)
		{
			TipServer.Create().SetMsg(toc.Message);
			PopUIManager.Close(PopEnum.TrainShot);
			yield break;
		}
		// Files are fetched from <prefix>/<app version>/<relative path>.
		string httpUrl = toc.Data + "/" + UnityEngine.Application.version + "/";
		#endregion
		var screenfill = UguiMaker.newImage("screen_fill", this.transform, "public", "white", true, LoadResourcesEnum.Ab);
		screenfill.transform.SetAsFirstSibling();
		screenfill.rectTransform.sizeDelta = new Vector2(Common.gWidth, Common.gHeight);
		screenfill.color = new Color32(0x75, 0xd8, 0xd0, 0xff);
		TestSystemData data = TestSystemData.Get(mTestSystem);
		var title = UguiMaker.newTextUI("title", this.transform, 1);
		{
			title.rectTransform.sizeDelta = new Vector2(1000, 100);
			title.alignment = TextAnchor.MiddleCenter;
			title.fontSize = 50;
			title.raycastTarget = false;
			// The age shown is mClass + 3, and level 5 is labelled as comprehensive. mClass 1 with
			// level 2 reads "测评 4岁 第2级".
			title.text = "测评 " + (data.mClass + 3) + "岁 " + (5 == data.mLevel ? "综合" : "第" + data.mLevel + "级");
		}
		#region 下载资源
		Dictionary<string, string> find_md5_dic = new Dictionary<string, string>();
		List<string> download_list_private = new List<string>();
		for (int i = 0; i < data.m_ab_paths.Count; i++)
		{
			download_list_private.Add(data.m_ab_paths[i]);
			// Each bundle is followed by its .manifest, so the list is twice the number of paths.
			download_list_private.Add(data.m_ab_paths[i] + ".manifest");
		}
		var netdata_md5 = ServerManager.Instance.PostObject<toc_data_md5[]>(ServerUrl.PostGetResources, tos_default.New().AddSystem("android").AddVersion(UnityEngine.Application.version), download_list_private);
		// If the MD5 request fails, the dictionary stays empty and no file can be found
		// mismatched.
		if (null != netdata_md5 && null != netdata_md5.Data)
		{
			for (int i = 0; i < netdata_md5.Data.Length; i++)
			{
				find_md5_dic[netdata_md5.Data[i].FilePath] = netdata_md5.Data[i].Md5Code;
			}
		}
		// Walking backward lets RemoveAt drop items without skipping the next one. A missing file
		// stays listed. A file whose MD5 differs from the server's is deleted and stays listed. A
		// file that matches, or has no server entry, is dropped from the list.
		for (int i = download_list_private.Count - 1; i >= 0; i--)
		{
			string file_path = PathTool.gPersistentDataPath + download_list_private[i];
			if (File.Exists(file_path))
			{
				if (find_md5_dic.ContainsKey(download_list_private[i]) && !MD5Tool.GetMD5HashFromFile(file_path).Equals(find_md5_dic[download_list_private[i]]))
				{
					File.Delete(file_path);
				}
				else
				{
					download_list_private.RemoveAt(i);
				}
			}
		}
		if (!Global.Get().mUpdateABFromServer)
		{
			// With server updates off, nothing is downloaded.
			download_list_private.Clear();
		}
		if (0 < download_list_private.Count)
		{
			var progress_bg = UguiMaker.newImage("progress_bg", this.transform, "public", "progress_bg", true, LoadResourcesEnum.Ab);
			progress_bg.type = Image.Type.Sliced;
			progress_bg.rectTransform.sizeDelta = new Vector2(1010, 20);
			progress_bg.rectTransform.anchoredPosition = new Vector2(0f, Common.gHeight * -0.5f + 25f);
			progress_bg.raycastTarget = false;
			var progress_fill = UguiMaker.newImage("progress_fill", progress_bg.transform, "public", "progress_fill", true, LoadResourcesEnum.Ab);
			{
				progress_fill.type = Image.Type.Filled;
				progress_fill.fillMethod = Image.FillMethod.Horizontal;
				progress_fill.fillAmount = 0f;
				progress_fill.rectTransform.sizeDelta = new Vector2(1000, 10);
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
				// Bundle paths can include folders, so the target folder is created before the
				// write.
				Directory.CreateDirectory(Path.GetDirectoryName(PathTool.gPersistentDataPath + ab));
				WWW www = new WWW(httpUrl + ab);
				while (!www.isDone)
				{
					// With 4 files, i = 1 and a request half done, the fill is 0.25 + 0.25 * 0.5 =
					// 0.375.
					progress_fill.fillAmount = 1f * i / download_list_private.Count + 1f / download_list_private.Count * www.progress;
					// yield return 1 waits one frame between progress checks.
					yield return 1;
				}
				if (string.IsNullOrEmpty(www.error))
				{
					string file_path = PathTool.gPersistentDataPath + ab;
					File.WriteAllBytes(file_path, www.bytes);
					UIWidgetManager.Get().UpdateFlow(www.bytes.Length);
					string md5 = MD5Tool.GetMD5HashFromFile(file_path);
					// A file without a server MD5 is kept unchecked. A mismatched file is deleted,
					// and the loop moves on.
					if (find_md5_dic.ContainsKey(ab) && !find_md5_dic[ab].Equals(md5))
					{
						File.Delete(file_path);
						TipServer.Create().SetMsg("下载" + ab + "数据错误");
					}
				}
				else
				{
					// A failed request is only logged, and the progress still advances past it.
					Debug.LogError(www.error + " " + ab + "\n" + www.url);
				}
				progress_fill.fillAmount = (i + 1f) / download_list_private.Count;
				// The ".00%" format multiplies by 100, so 0.375 shows as 37.50%.
				pros_txt.text = "正在下载资源:" + progress_fill.fillAmount.ToString(".00%");
			}
			progress_bg.gameObject.SetActive(false);
		}
		#endregion

		// The buttons are added only after all downloads finish, so the test cannot be entered or
		// the popup closed while downloading.
		mNext = UguiMaker.newButton("mNext", this.transform, "public", "button_next", LoadResourcesEnum.Ab);
		mNext.image.rectTransform.sizeDelta = new Vector2(100, 100);
		mNext.image.rectTransform.anchoredPosition = new Vector2(Common.gWidth * 0.5f - 80f, Common.gHeight * -0.5f + 80f);
		mNext.onClick.AddListener(() =>
		{
			SoundManager.instance.PlayShort("音效0", 1f);
			// The scene opens with the test's class and level, and the popup closes after that.
			SceneManager.Get().OpenScene(SceneBaseEnum.TestSystem, data.mClass, data.mLevel);
			PopUIManager.Close(PopEnum.TrainShot);
		});
		mClose = UguiMaker.newButton("mClose", this.transform, "online_sprite", "lock_icon_del_nor", LoadResourcesEnum.Ab);
		mClose.image.rectTransform.anchoredPosition = new Vector2(Common.gWidth * -0.5f + 39f, Common.gHeight * 0.5f - 45f);
		mClose.onClick.AddListener(() =>
		{
			SoundManager.instance.PlayShort("开关切换驾驶舱1", 1f);
			PopUIManager.Close(PopEnum.TrainShot);
		});
	}

	public void Flush(TestSystemEnum s)
	{
		mTestSystem = s;
	}

	/// <summary>
	/// All setup happens in Start through IENext, not here.
	/// </summary>
	public override void Open()
	{

	}

	public override void Close()
	{
		Destroy(this.gameObject);
	}
}

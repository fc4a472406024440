/*
 * A startup asset stage that runs as a coroutine before the login scene. Run creates a canvas
 * object carrying this component. Start shows a background, creates the persistent asset folders,
 * asks whether this app version is published, then copies each listed bundle and its .manifest
 * from StreamingAssets into persistent storage if no copy exists. Except on an unpublished iOS
 * build or when offline, it then fetches the file server URL and server MD5 hashes and downloads
 * files that are missing or have a different hash. Finally it calls UpdateApk, opens Login and
 * destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class UpdateDefaultAssetbundle : MonoBehaviour
{

    /// <summary>
    /// bg is the full-height background. The progress bar is parented to it, so bg must exist
    /// before progress_fill is first read.
    /// </summary>
    RawImage bg;

    Image m_progress_fill;

    /// <summary>
    /// Creates the bar on first access. It is only read on Android, so other platforms never build
    /// it.
    /// </summary>
    Image progress_fill
    {
        get
        {
            if (null == m_progress_fill)
            {
                CreateProgress(out m_progress_fill, bg.transform);
            }

            return m_progress_fill;
        }
        set
        {
            m_progress_fill = value;
        }
    }


    List<string> loadAbPath;
    /// <summary>
    /// Bundle paths relative to both StreamingAssets and persistent data. Each path also has a
    /// ".manifest" file that is handled alongside it, giving 12 paths and 24 files.
    /// </summary>
    public UpdateDefaultAssetbundle()
    {
         loadAbPath = new List<string>{
            "prefab/gameover",
            "prefab/twopack_prefab",

            "sound/aa_animal_effect_sound",
            "sound/aa_game_name",
            "sound/a_default_sound",

            "sprite/medal_sprite",
            "sprite/onepack_sprite",
            "sprite/online_sprite",
            "sprite/public_mathf_test_system",
            "sprite/twopack_sprite",

            "texture/online_texture",
            "texture/twopack_texture",
        };

    }

    /// <summary>
    /// The work happens in Start once Unity starts the component. SetAsFirstSibling places the
    /// object first among the canvas children, so it is drawn beneath them.
    /// </summary>
    public static void Run()
    {
        GameObject go = new GameObject();
        go.name = "UpdateDefaultAssetbundle";
        go.transform.SetParent(Global.Get().mCanvasScene);
        go.transform.SetAsFirstSibling();
        go.transform.localScale = Vector3.one;
        go.AddComponent<RectTransform>();
        go.AddComponent<UpdateDefaultAssetbundle>();

    }




    IEnumerator Start()
    {
        bg = UguiMaker.newGameObject<RawImage>("OnLineAbFileDownLoadManager", transform);
        bg.texture = Resources.Load<Texture>("load");
        bg.rectTransform.sizeDelta = new Vector2(1734f, Common.gHeight);


        // The folders must exist before File.WriteAllBytes below, which does not create
        // directories.
        InitAbFolder();

        // A null reply, or a Code other than 1, leaves Global.instance.isAppPush unchanged.
        toc_default<bool> is_app_push = ServerManager.Instance.Get<bool>(ServerUrl.APPPublish, tos_default.New().AddVersion(Application.version));
        if (is_app_push != null && is_app_push.Code == 1)
        {
            Global.instance.isAppPush = is_app_push.Data;
            Debug.Log("是否已经发布：" + Global.instance.isAppPush);

        }


      

        for (int i = 0; i < loadAbPath.Count; i++)
        {
            string[] pPath = new string[]
            {
            PathTool.gPersistentDataPath + loadAbPath[i],
            PathTool.gPersistentDataPath + loadAbPath[i]+ ".manifest",
            };

            string[] sPath = new string[]
            {
                PathTool.gStreamingAssets + loadAbPath[i],
                PathTool.gStreamingAssets + loadAbPath[i]+ ".manifest",
            };

            for (int j = 0; j < pPath.Length; j++)
            {
                string p = pPath[j];
                string s = sPath[j];


                // An existing persistent copy is never overwritten here, and the progress update
                // is skipped for it.
                if (File.Exists(p))
                {
                    continue;
                }

                // WWW is used because on Android StreamingAssets sits inside the APK, where
                // System.IO.File cannot read it.
                WWW www = new WWW(s);
                yield return www;


                // On error the file is only logged and left uncopied, and the loop moves on.
                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.LogError("拷贝本地AB资源是报错：\n" + p + "\n" + s + "\n" + www.error);

                }
                else
                {
                    File.WriteAllBytes(p, www.bytes);

                }

                // The progress fraction is current / total with total = 12 * 2 = 24. For example,
                // i = 6 and j = 0 gives 12 / 24 = 0.5, a width of 500 on the 1000 px bar.
                int total = loadAbPath.Count * pPath.Length;
                int current = i * pPath.Length + j;
                if (Application.platform == RuntimePlatform.Android)
                    progress_fill.rectTransform.sizeDelta = new Vector2(1.0f * current / total * 1000.0f, progress_fill.rectTransform.sizeDelta.y);

            }

        }





        //IOS 上应用程序未发布时不用替换默认资源
        if (!Global.instance.isAppPush && Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Debug.Log("没有发布不用更新框架默认资源");
        }
        else
        {
            Debug.Log("默认资源更新");
            // An offline device skips the whole server check and keeps whatever the copy step
            // produced.
            if (TipServer.NetAvailable())
            {

                Dictionary<string, string> find_md5_dic = new Dictionary<string, string>();

                // Bundles and manifests alternate in this list, and the same list is posted when
                // asking for server hashes.
                List<string> download_list = new List<string>();
                for (int i = 0; i < loadAbPath.Count; i++)
                {

                    download_list.Add(loadAbPath[i]);
                    download_list.Add(loadAbPath[i] + ".manifest");
                }





                // Both server calls are made before either result is checked, and both always ask
                // for the "android" system.
                toc_default<string> fileServerUrl = ServerManager.Instance.Get<string>(ServerUrl.GetUrlPrefix, tos_default.New().AddSystem("android"));


                //获取资源的所有md5码
                toc_default<toc_data_md5[]> find_all_resources_md5 = ServerManager.Instance.PostObject<toc_data_md5[]>(ServerUrl.PostGetResources, tos_default.New().AddSystem("android").AddVersion(Application.version), download_list);
                if (fileServerUrl != null)
                {
                    if (fileServerUrl.Code == 1)
                    {
                        // Each file URL is the prefix, then "/", then the app version, then "/",
                        // then the relative path from download_list.
                        string sub_url = Application.version + "/";

                        string httpUrl = fileServerUrl.Data + "/" + sub_url;



                        // Hashes are used only when mUpdateABFromServer is set. Otherwise
                        // find_md5_dic stays empty, existing files are kept, and missing files are
                        // downloaded without a hash check. A repeated FilePath from the server
                        // makes Dictionary.Add throw.
                        if (Global.Get().mUpdateABFromServer && find_all_resources_md5 != null && find_all_resources_md5.Data != null)
                        {
                            for (int i = 0; i < find_all_resources_md5.Data.Length; i++)
                            {
                                find_md5_dic.Add(find_all_resources_md5.Data[i].FilePath, find_all_resources_md5.Data[i].Md5Code);
                            }
                        }

                        for (int i = 0; i < download_list.Count; i++)
                        {
                            string loacl_file_abosult = PathTool.gPersistentDataPath + download_list[i];
                            string file_name = download_list[i];
                            bool needToDownLoad = false;
                            // An existing file with no server hash is kept as it is. One whose
                            // hash differs is deleted first, so if the download then fails the
                            // file is left missing.
                            if (File.Exists(loacl_file_abosult))
                            {

                                if (find_md5_dic.ContainsKey(file_name))
                                {
                                    if (!MD5Tool.GetMD5HashFromFile(loacl_file_abosult).Equals(find_md5_dic[file_name]))
                                    {
                                        File.Delete(loacl_file_abosult);
                                        needToDownLoad = true;
                                    }
                                }
                            }
                            else
                            {
                                needToDownLoad = true;
                            }


                            if (needToDownLoad)
                            {



                                Debug.Log("iostag UpdateDefultAssetBundle DeufiltABUrl:  " + httpUrl + file_name);

                                WWW www = new WWW(httpUrl + file_name);
                                // Polls once per frame and blends the finished files with this
                                // file's share. For example, i = 6 of 24 at progress 0.5 gives (6
                                // + 0.5) / 24 ≈ 0.27, a width of about 271.
                                while (!www.isDone)
                                {
                                    float down_progress = (1.0f * i / download_list.Count + (1.0f / download_list.Count) * www.progress);
                                    if (Application.platform == RuntimePlatform.Android)
                                        progress_fill.rectTransform.sizeDelta = new Vector2(1000 * down_progress, progress_fill.rectTransform.sizeDelta.y);
                                    yield return 1;
                                }

                                if (string.IsNullOrEmpty(www.error))
                                {
                                    UIWidgetManager.Get().UpdateFlow(www.bytes.Length);
                                    string local_path = PathTool.gPersistentDataPath + file_name;
                                    byte[] downloaded = www.bytes;

                                    string test_md5 = GetMD5HashFromBytes(downloaded);

                                    // A download whose hash differs from the server's is not
                                    // written, so that file stays missing. With no server hash,
                                    // the download is written without a check.
                                    if (find_md5_dic.ContainsKey(file_name) && !find_md5_dic[file_name].Equals(test_md5))
                                    {

                                        Debug.Log("MD5 匹配失败" + file_name + "\n" + "实际md5=" + test_md5 + "\n服务器md5=" + find_md5_dic[file_name]);
                                    }
                                    else
                                    {
                                        File.WriteAllBytes(local_path, downloaded);
                                    }

                                    float down_progress = (i + 1.0f) / download_list.Count;

                                    if (Application.platform == RuntimePlatform.Android)
                                        progress_fill.rectTransform.sizeDelta = new Vector2(1000 * down_progress, progress_fill.rectTransform.sizeDelta.y);
                                }
                                else
                                {
                                    Debug.LogError(www.error + "\n" + www.url);
                                }
                            }
                            else
                            {
                                // A file that needs no download also skips the progress update
                                // below.
                                continue;
                            }

                            // Marks this file as complete even when its download failed.
                            if (Application.platform == RuntimePlatform.Android)
                                progress_fill.rectTransform.sizeDelta = new Vector2(1000f * (i + 1) / download_list.Count, progress_fill.rectTransform.sizeDelta.y);


                        }

                    }
                    else
                    {

                        // A Code other than 1 shows the server's message. The download step is
                        // skipped, but startup still continues.
                        TipServer.Create().SetMsg(fileServerUrl.Message);

                    }
                }





            }
        }

        Debug.Log("检测app更新");
        // Reached on every path, including offline and unpublished iOS.
        Global.Get().UpdateApk();

        SceneManager.Get().OpenScene(SceneBaseEnum.Login);
        // The object and its background stay for 0.2 s after Login is opened.
        yield return new WaitForSeconds(0.2f);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Uses the same lowercase hex encoding as MD5Tool.GetMD5HashFromFile, so hashes of buffers,
    /// files and server values compare as plain strings.
    /// </summary>
    private static string GetMD5HashFromBytes(byte[] data)
    {
        using (MD5 md5 = MD5.Create())
        {
            byte[] retVal = md5.ComputeHash(data);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                sb.Append(retVal[i].ToString("x2"));
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Builds a 1024 x 20 half-transparent track near the bottom of the screen, with a left-pivoted
    /// fill inside it. The fill starts at width 0, and callers set its width up to 1000 to show
    /// progress.
    /// </summary>
    void CreateProgress(out Image fill, Transform parentTran)
    {
        Debug.Log("CreateProgress");
        Image bg = UguiMaker.newImage("progress_bg", parentTran, "public", "progress_bg", false, LoadResourcesEnum.Ab);
        bg.type = Image.Type.Sliced;
        bg.rectTransform.sizeDelta = new Vector2(1024, 20);
        bg.rectTransform.anchoredPosition = new Vector2(0 * Common.gWidth, -0.5f * Common.gHeight + 100f);
        bg.color = new Color32(255, 255, 255, 128);


        fill = UguiMaker.newImage("progress_fill", bg.transform, "public", "progress_fill", false, LoadResourcesEnum.Ab);
        fill.rectTransform.pivot = new Vector2(0, .5f);
        fill.type = Image.Type.Tiled;
        // x = -0.5 * 1024 + (1024 - 1000) * 0.5 = -500. A full 1000 px fill grows rightward from
        // its left pivot and ends at +500.
        fill.rectTransform.anchoredPosition = new Vector2(-0.5f * bg.rectTransform.sizeDelta.x + (bg.rectTransform.sizeDelta.x - 1000) * 0.5f, 0);

        fill.rectTransform.sizeDelta = new Vector2(0, 10);
    }

    void InitAbFolder()
    {
        // These are the top-level folders under persistent data. Every listed bundle sits in
        // prefab, sound, sprite or texture.
        string[] folder = new string[] { "prefab", "screenshort", "sound", "sprite", "texture" };
        Debug.Log("rowan: 102");
        for (int i = 0; i < folder.Length; i++)
        {

            string p = PathTool.gPersistentDataPath + folder[i];
            if (!Directory.Exists(p))
            {
                Directory.CreateDirectory(p);
            }

        }


    }





}

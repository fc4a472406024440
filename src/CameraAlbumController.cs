/*
 * Bridges Unity to native iOS functions declared through DllImport for the camera, the album,
 * photo saving, a mini-program jump and a keychain UUID, and takes string results in handler
 * methods. Awake publishes the component as the static instance. Saving a texture runs a coroutine
 * that writes a PNG under persistentDataPath and passes that path to the native save call. The
 * handlers turn results into tips, an upload path or a stored UUID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;
using UnityEngine.UI;
using System.IO;
using System.Security.Cryptography;

public class CameraAlbumController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if several instances exist, the last one to wake is kept.
    /// </summary>
    public static CameraAlbumController instance;

    public Action<string> UpLoadEvent;

    #region
    [DllImport("__Internal")]
    private static extern void IOS_OpenCamera();

    [DllImport("__Internal")]
    private static extern void IOS_OpenAlbum();

    [DllImport("__Internal")]
    private static extern void SavePhoto(string readAddr);
    [DllImport("__Internal")]
    private static extern void clkSkipProgram();


    [DllImport("__Internal")]
    private static extern void _getUUIDInKeychain();

    public string UUID_IOS { get; private set; }
    #endregion
    [HideInInspector]
    public Texture2D curTex2D;

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
    }

    /// <summary>
    /// Joins the received file name onto persistentDataPath and passes that full path to any
    /// UpLoadEvent subscribers.
    /// </summary>
    void Message(string fileName)
    {
        string s_url = Application.persistentDataPath + "/" + fileName;
        if (UpLoadEvent != null)
        {
            UpLoadEvent(s_url);
        }
    }


    void SavePhotoMessage(string result)
    {
        Debug.Log("保存二维码回调" + result);
        TipServer.Create().SetMsg("已保存");
    }

    void CopyMessage(string result)
    {
        Debug.Log("复制文本回调" + result);
        TipServer.Create().SetMsg("已复制");
    }


    IEnumerator HttpGetTexture(string url)
    {
        var request = UnityEngine.Networking.UnityWebRequest.GetTexture(url);
        yield return request.Send();
        // LoadImage replaces this 128x128 placeholder size with the downloaded image's own
        // dimensions.
        Texture2D tex = new Texture2D(128, 128);
        tex.LoadImage(request.downloadHandler.data);
        curTex2D = tex;
    }
    void CallBackProgram(string result)
    {
        // Only the result 0 shows a tip; any other value does nothing.
        if (result.ToString() == "0")
        {
            TipServer.Create().SetMsg("请先安装微信");
            return;
        }
    }

    void GetUUID(string result)
    {
        Debug.Log("IOS   UUID:  " + result);
        UUID_IOS = result;
        // Also stored under the iosuuid key so it persists between runs.
        PlayerPrefs.SetString("iosuuid", result);
    }

    public void OpenTakePhoto()
    {
        IOS_OpenAlbum();
    }

    public void ClkSkipWeChatProgram()
    {
        Debug.Log("WeChat Program");
        clkSkipProgram();
    }
    public void SavePhoto(Texture2D texture2D)
    {
        StartCoroutine(SavePic(texture2D));

    }

    IEnumerator SavePic(Texture2D txt2D)
    {
        byte[] file = txt2D.EncodeToPNG();
        int len = file.Length;
        FileInfo File = new FileInfo(Application.persistentDataPath + "/二维码.png");
        Stream sw = File.Create();
        sw.Write(file, 0, len);
        sw.Close();
        sw.Dispose();
        // Calls the native string overload, not this class's Texture2D SavePhoto, because the
        // argument is a path string.
        SavePhoto(Application.persistentDataPath + "/二维码.png");

        yield return new WaitForEndOfFrame();
    }
}

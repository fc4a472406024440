/*
 * Logout dialog: confirming posts a logout for the current user and, on success, clears auto-login
 * and opens the login scene, while cancelling hides the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 账号退出框
/// </summary>
public class StudyInfo_Exit : MonoBehaviour
{
    /// <summary>
    /// 点击确认按钮
    /// </summary>
    public void ClkYes()
    {
        // Post runs synchronously. A null reply means no usable answer, Code 1 is success, and any
        // other code shows the server's Message.
        toc_default<int> toc = ServerManager.Instance.Post<int>(ServerUrl.Logout, tos_default.New().AddUserId());
        Debug.Log("logout toc////////////:" + toc);
        if (null == toc)
        {
            TipServer.Create().SetMsg("服务器错误");
            return;
        }

        if (toc.Code == 1)
        {
            SoundManager.instance.PlayShort("button_down");
            PrefsPort.SetAutoLoginPhone(string.Empty);
            Global.instance.isParentStatus = false;
            SceneManager.Get().OpenScene(SceneBaseEnum.Login);
        }
        else
        {
            TipServer.Create().SetMsg(toc.Message);
        }
    }

    /// <summary>
    /// 点击取消按钮
    /// </summary>
    public void ClkNo()
    {
        SoundManager.instance.PlayShort("button_down");
        gameObject.SetActive(false);
    }

    public void Show()
    {
    }
}

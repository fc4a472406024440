/*
 * Shows the user agreement popup, whose text lives in the prefab; Open wires the close button,
 * which plays a click sound and closes through PopUIManager.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 用户协议弹窗：协议正文在预制体里，close 按钮关闭。
/// </summary>
public class PopUserAccount : PopBase
{
    public override void Open()
    {
        Button close = transform.Find("close").GetComponent<Button>();
        close.onClick.RemoveAllListeners();
        close.onClick.AddListener(ClkClose);
    }

    public override void Close()
    {
        Destroy(gameObject);
    }

    public void ClkClose()
    {
        SoundManager.instance.PlayShort("进去", 1f);
        PopUIManager.Close(PopEnum.UserAccount);
    }
}

/*
 * Shows an app update notice filled by SetData. The update button opens the download address from
 * the stored data. The close button, hidden when the update is forced, closes the popup through
 * PopUIManager.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// APP 更新弹窗：版本号、更新说明；update 打开下载地址，close 关闭（强制更新时没有关闭）。
/// </summary>
public class PopUpdateApk : PopBase
{
    toc_data_updateapk mData;

    public override void Open()
    {
    }

    public override void Close()
    {
        Destroy(gameObject);
    }

    public void SetData(toc_data_updateapk data)
    {
        mData = data;
        transform.Find("version").GetComponent<Text>().text = data.Version;
        transform.Find("introduction").GetComponent<Text>().text = data.Introduction;
        Button update = transform.Find("update").GetComponent<Button>();
        update.onClick.RemoveAllListeners();
        update.onClick.AddListener(ClkUpdate);
        Button close = transform.Find("close").GetComponent<Button>();
        // With ForcedUpdating set, the close button is inactive and the popup cannot be dismissed.
        close.gameObject.SetActive(!data.ForcedUpdating);
        close.onClick.RemoveAllListeners();
        close.onClick.AddListener(ClkClose);
    }

    public void ClkUpdate()
    {
        // Relies on SetData having run first; the popup stays open after the address is opened.
        Application.OpenURL(mData.FilePath);
    }

    public void ClkClose()
    {
        PopUIManager.Close(PopEnum.UpdateApk);
    }
}

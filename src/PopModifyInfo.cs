/*
 * Edits the child's name, birthday and gender. Open copies the current StudentInfo into the fields
 * and rebinds the buttons. Save checks the input and posts it to the server with a blocking call.
 * It writes the values back to StudentInfo only when the server reports success, then closes the
 * popup and refreshes the user page if that page is showing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 修改宝宝信息：名字、生日（yyyy-MM-dd）、性别；保存时提交服务器（PostInformation），成功后更新本地用户信息。
/// </summary>
public class PopModifyInfo : PopBase
{
    public override void Open()
    {
        StudentInfo info = StudentInfo.Get();
        transform.Find("name").GetComponent<InputField>().text = info.name;
        transform.Find("birthday").GetComponent<InputField>().text = info.born.ToString("yyyy-MM-dd");
        transform.Find("boy").GetComponent<Toggle>().isOn = info.sex;
        transform.Find("girl").GetComponent<Toggle>().isOn = !info.sex;

        Button btn_save = transform.Find("save").GetComponent<Button>();
        Button btn_close = transform.Find("close").GetComponent<Button>();
        // Clearing the listeners before adding them keeps a second Open from binding each handler
        // twice.
        btn_save.onClick.RemoveAllListeners();
        btn_close.onClick.RemoveAllListeners();
        btn_save.onClick.AddListener(ClkSave);
        btn_close.onClick.AddListener(ClkClose);
    }

    public override void Close()
    {
        Destroy(gameObject);
    }

    public void ClkSave()
    {
        SoundManager.instance.PlayShort("button_down");
        string name = transform.Find("name").GetComponent<InputField>().text.Trim();
        if (string.IsNullOrEmpty(name))
        {
            TipServer.Create().SetMsg("请输入宝宝的名字");
            return;
        }
        DateTime born;
        // TryParse accepts any date the current culture can read. The value is sent back as
        // yyyy-MM-dd, so 2016-5-1 goes out as 2016-05-01.
        if (!DateTime.TryParse(transform.Find("birthday").GetComponent<InputField>().text.Trim(), out born))
        {
            TipServer.Create().SetMsg("请输入正确的生日，如 2016-05-01");
            return;
        }
        // Only the boy toggle is read, so any state other than boy is saved as girl.
        bool sex = transform.Find("boy").GetComponent<Toggle>().isOn;

        tos_data_information data = new tos_data_information();
        data.id = StudentInfo.Get().userid;
        data.name = name;
        data.birthday = born.ToString("yyyy-MM-dd");
        // The boolean maps to the server's codes: boy is 1 and girl is 2.
        data.genderType = sex ? 1 : 2;
        // The stored head image is sent back unchanged so this save keeps it.
        data.headPortrait = StudentInfo.Get().headTexture;

        toc_default<toc_login> toc = ServerManager.Instance.PostObject<toc_login>(ServerUrl.PostInformation, tos_default.New(), data);
        if (null == toc)
        {
            TipServer.Create().SetMsg("服务器错误");
            return;
        }
        // On any code other than 1, the server's message is shown and local data stays as it was.
        if (toc.Code != 1)
        {
            TipServer.Create().SetMsg(toc.Message);
            return;
        }
        StudentInfo.Get().name = name;
        StudentInfo.Get().born = born;
        StudentInfo.Get().sex = sex;
        TipServer.Create().SetMsg("修改成功");
        PopUIManager.Close(PopEnum.ModifyInfo);

        // 家长中心的用户页开着时刷新
        if (null != StudyInfoCtl.instance && null != StudyInfoCtl.instance.mPlaneUser && StudyInfoCtl.instance.mPlaneUser.gameObject.activeSelf)
        {
            StudyInfoCtl.instance.mPlaneUser.Show();
        }
    }

    public void ClkClose()
    {
        SoundManager.instance.PlayShort("button_down");
        PopUIManager.Close(PopEnum.ModifyInfo);
    }
}

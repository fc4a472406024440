/*
 * Fills the user page from StudentInfo and wires its three buttons. Each click plays the button
 * sound; the modify and cancel-account buttons then open popups, while exit shows the exit panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 家长中心-用户页：头像、名字、性别、生日、手机号；修改信息（ModifyInfo 弹窗）、退出登录（退出框）、注销账号。
/// </summary>
public class StudyInfo_User : MonoBehaviour
{
    public void Show()
    {
        StudentInfo info = StudentInfo.Get();
        // The head sprite is chosen by number, e.g. headTexture 3 loads head3.
        transform.Find("head").GetComponent<Image>().sprite = ResManager.GetSprite("online_sprite", "head" + info.headTexture);
        transform.Find("name").GetComponent<Text>().text = info.name;
        // sex true shows 男, false shows 女.
        transform.Find("sex").GetComponent<Text>().text = info.sex ? "男" : "女";
        // Birthday shown in the yyyy-MM-dd pattern.
        transform.Find("birthday").GetComponent<Text>().text = info.born.ToString("yyyy-MM-dd");
        transform.Find("phone").GetComponent<Text>().text = info.mobile;

        Button btn_modify = transform.Find("modify").GetComponent<Button>();
        Button btn_exit = transform.Find("exit").GetComponent<Button>();
        Button btn_cancel = transform.Find("cancel_account").GetComponent<Button>();
        // Clearing first keeps repeated Show calls from attaching the same handler more than once.
        btn_modify.onClick.RemoveAllListeners();
        btn_exit.onClick.RemoveAllListeners();
        btn_cancel.onClick.RemoveAllListeners();
        btn_modify.onClick.AddListener(ClkModify);
        btn_exit.onClick.AddListener(ClkExit);
        btn_cancel.onClick.AddListener(ClkCancelAccount);
    }

    public void ClkModify()
    {
        SoundManager.instance.PlayShort("button_down");
        PopUIManager.Open(PopEnum.ModifyInfo);
    }

    public void ClkExit()
    {
        SoundManager.instance.PlayShort("button_down");
        StudyInfoCtl.instance.mPlaneExit.gameObject.SetActive(true);
        StudyInfoCtl.instance.mPlaneExit.Show();
    }

    public void ClkCancelAccount()
    {
        SoundManager.instance.PlayShort("button_down");
        PopUIManager.Open(PopEnum.CancelAccount);
    }
}

/*
 * Shows a one-button message popup. After PopUIManager opens it, the caller sets the text and
 * game-over flag through SetMsg. Pressing ok closes it and, for a game-over tip while a game is
 * running, returns to the menu.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示弹窗：msg 文本和一个确定按钮 ok。is_gameover 为真时确定后回到菜单。
/// </summary>
public class PopTipCtl : PopBase
{
    bool mIsGameOver;

    public override void Open()
    {
    }

    public override void Close()
    {
        Destroy(gameObject);
    }

    public void SetMsg(string msg, bool is_gameover)
    {
        mIsGameOver = is_gameover;
        transform.Find("msg").GetComponent<Text>().text = msg;
        Button ok = transform.Find("ok").GetComponent<Button>();
        // Clearing first keeps a reused popup from running ClkOk more than once per click.
        ok.onClick.RemoveAllListeners();
        ok.onClick.AddListener(ClkOk);
    }

    public void ClkOk()
    {
        SoundManager.instance.PlayShort("进去", 1f);
        PopUIManager.Close(PopEnum.PopTip);
        if (mIsGameOver && null != Global.instance.mCurrentGame)
            TopTitleCtl.instance.OnClkReturn();
    }
}

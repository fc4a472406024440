/*
 * Shows the course-not-purchased prompt. Buy closes it and opens the parental lock with a callback
 * that goes to the shop. Close just dismisses it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 课程未购买提示：购买 → 家长锁 → 商城；关闭。
/// </summary>
public class PopPayGame : PopBase
{
    public override void Open()
    {
        Button btn_buy = transform.Find("buy").GetComponent<Button>();
        Button btn_close = transform.Find("close").GetComponent<Button>();
        btn_buy.onClick.RemoveAllListeners();
        btn_close.onClick.RemoveAllListeners();
        btn_buy.onClick.AddListener(ClkBuyCourse);
        btn_close.onClick.AddListener(ClkClose);
    }

    public override void Close()
    {
        Destroy(gameObject);
    }

    public void ClkBuyCourse()
    {
        SoundManager.instance.PlayShort("button_down");
        PopUIManager.Close(PopEnum.PayGame);
        LockChildCtl pop = PopUIManager.Open(PopEnum.LockChild) as LockChildCtl;
        // This runs only when the lock popup invokes its callback. It opens the shop first and
        // then destroys the Twopack scene.
        pop.mCallback = () =>
        {
            SceneManager.Get().OpenScene(SceneBaseEnum.Shop);
            SceneManager.Get().DestroyScene(SceneBaseEnum.Twopack);
        };
    }

    public void ClkClose()
    {
        SoundManager.instance.PlayShort("button_down");
        PopUIManager.Close(PopEnum.PayGame);
    }
}

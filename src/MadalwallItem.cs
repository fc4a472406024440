/*
 * Forwards clicks from either of two buttons to one callback, passing the item itself. Init must
 * run before clicks register, and each further call adds another listener, so the callback fires
 * more than once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MadalwallItem : MonoBehaviour
{
    public Button mLockBtn;

    public Button mItemBtn;

    public Image mMedalImg;

    public bool isGetState = false;

    public int Index = 0;

    public Action<MadalwallItem> ItemEvent;

    public void Init()
    {
        mLockBtn.onClick.AddListener(() =>
        {
            if (this.ItemEvent != null)
            {
                this.ItemEvent.Invoke(this);
            }
        });

        mItemBtn.onClick.AddListener(() =>
        {
            if (this.ItemEvent != null)
            {
                this.ItemEvent.Invoke(this);
            }
        });
    }

}

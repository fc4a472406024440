/*
 * Gives a coin image a component that, when mShowYalo is set, adds a spinning halo behind it and a
 * remaining-count label. ShakeYalo counts one coin down and pulses the halo. Callers must set
 * mShowYalo and mGetCoinNum right after Create, because Start reads them once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 结算金币：小金币飞向金币栏；大金币(mShowYalo)带光圈和剩余数量，每飞出一个抖一下光圈
/// </summary>
public class CoinAnimtion : MonoBehaviour
{
    public bool mShowYalo = false;
    public int mGetCoinNum = 0;
    private Image mImgYalo;
    private Text mTextNum;

    public static CoinAnimtion Create(Transform parent)
    {
        Image coin = UguiMaker.newImage("coin", parent, "public", "coin", false);
        coin.raycastTarget = false;
        return coin.gameObject.AddComponent<CoinAnimtion>();
    }

    void Start()
    {
        if (!mShowYalo)
            return;
        mImgYalo = UguiMaker.newImage("yalo", transform, "public", "coin_yalo", false);
        mImgYalo.raycastTarget = false;
        // Made the first sibling so the halo draws behind the coin.
        mImgYalo.transform.SetAsFirstSibling();
        mTextNum = UguiMaker.newText("num", transform);
        mTextNum.rectTransform.anchoredPosition = new Vector2(0, -80);
        mTextNum.alignment = TextAnchor.MiddleCenter;
        mTextNum.fontSize = 40;
        mTextNum.text = "x" + mGetCoinNum;
    }

    void Update()
    {
        if (null != mImgYalo)
            mImgYalo.transform.Rotate(0, 0, -60 * Time.deltaTime);
    }

    public void ShakeYalo()
    {
        // The count stops at 0 instead of going negative.
        if (0 < mGetCoinNum)
            mGetCoinNum--;
        if (null != mTextNum)
            mTextNum.text = "x" + mGetCoinNum;
        if (null != mImgYalo)
        {
            // Jumps to 1.3 scale and tweens back to 1 over 0.1 s.
            mImgYalo.transform.localScale = Vector3.one * 1.3f;
            mImgYalo.transform.DOScale(Vector3.one, 0.1f);
        }
    }
}

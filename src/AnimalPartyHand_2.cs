/*
 * Shows one hand picture and plays feedback on it: SetData picks the sprite by id and records the
 * side, OnClkHand bounces the hand and PlayError wobbles it. Each animation first stops the
 * running ones, so a new tap cancels the previous effect partway.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 一张手的图片：mSide 为 -1 是左手，1 是右手。答对时跳一下，答错时摇一摇。
/// </summary>
public class AnimalPartyHand_2 : MonoBehaviour
{
    public int mSide { get; set; }
    private int mdata_id;
    private Image mHand;

    public void SetData(int id, int side)
    {
        mdata_id = id;
        mSide = side;
        // The image is made on first use and reused, so SetData can be called again to change the
        // picture.
        if (null == mHand)
            mHand = UguiMaker.newImage("hand", transform, "animalparty_sprite", "hand" + id, false);
        mHand.sprite = ResManager.GetSprite("animalparty_sprite", "hand" + id);
        mHand.SetNativeSize();
    }

    public void OnClkHand()
    {
        StopAllCoroutines();
        StartCoroutine(TJump());
    }

    IEnumerator TJump()
    {
        for (float i = 0; i < 1f; i += 0.05f)
        {
            // The scale peaks at 1.2 halfway through about 20 steps and is then reset to exactly
            // 1.
            float p = 1 + Mathf.Sin(Mathf.PI * i) * 0.2f;
            mHand.transform.localScale = new Vector3(p, p, 1);
            yield return new WaitForSeconds(0.01f);
        }
        mHand.transform.localScale = Vector3.one;
    }

    public void PlayError()
    {
        StopAllCoroutines();
        StartCoroutine(TShake());
    }

    IEnumerator TShake()
    {
        for (float i = 0; i < 1f; i += 0.08f)
        {
            mHand.transform.localEulerAngles = new Vector3(0, 0, Mathf.Sin(Mathf.PI * 4 * i) * 10);
            yield return new WaitForSeconds(0.01f);
        }
        mHand.transform.localEulerAngles = Vector3.zero;
    }
}

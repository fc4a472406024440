/*
 * Animates a hint hand that alternates between the up pose for 0.4 s and the down pose for 0.3 s.
 * OnEnable builds the image once and restarts the loop, so every time the hand is shown it starts
 * from the up pose.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 第三关提示点击的手：每次显示时重新开始一按一抬的动画。
/// </summary>
public class CASClickHand : MonoBehaviour
{
    private Image mHand;

    void OnEnable()
    {
        if (null == mHand)
        {
            mHand = UguiMaker.newImage("hand", transform, "public", "hand_up0", false);
            // Offsets the image down and to the right of the object's own position.
            mHand.rectTransform.anchoredPosition = new Vector2(26, -26);
        }
        transform.localScale = Vector3.one;
        StopAllCoroutines();
        StartCoroutine(TClick());
    }

    IEnumerator TClick()
    {
        while (true)
        {
            mHand.sprite = ResManager.GetSprite("public", "hand_up0");
            mHand.transform.localScale = Vector3.one;
            yield return new WaitForSeconds(0.4f);
            mHand.sprite = ResManager.GetSprite("public", "hand_down0");
            mHand.transform.localScale = Vector3.one * 0.9f;
            yield return new WaitForSeconds(0.3f);
        }
    }
}

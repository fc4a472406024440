/*
 * Builds and animates one pile of apples. Flush rebuilds the images and sets mRtran, so it must
 * run before Show. SpeedAppleNum counts the images aloud one by one and then hands control back
 * through AnimalEatAppleCtl.CallbackGuide.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 第一、二关地上的一堆苹果（1~6个）：Flush 设置个数，Show 弹出，SpeedAppleNum 逐个数给小朋友听（指导用，数完回调 CallbackGuide）。
/// </summary>
public class AnimalEatAppleApple : MonoBehaviour
{
    public RectTransform mRtran;
    public int mdata_num { get; set; }
    public List<Image> mAppleImages = new List<Image>();

    //苹果堆里每个苹果的位置（下面3个，上面2个，顶上1个）
    static List<Vector3> gPoss = new List<Vector3>() {
        new Vector3(-50, 0, 0), new Vector3(0, 0, 0), new Vector3(50, 0, 0),
        new Vector3(-25, 40, 0), new Vector3(25, 40, 0), new Vector3(0, 80, 0) };

    public void Flush(int num)
    {
        mRtran = gameObject.GetComponent<RectTransform>();
        mdata_num = num;
        for (int i = 0; i < mAppleImages.Count; i++)
            Destroy(mAppleImages[i].gameObject);
        mAppleImages.Clear();
        for (int i = 0; i < num; i++)
        {
            Image apple = UguiMaker.newImage("apple" + i, transform, "animaleatapple_sprite", "apple", false);
            apple.rectTransform.sizeDelta = new Vector2(50, 50);
            // Counts 1 to 6 fill the bottom row, then the middle row, then the top; past six, i %
            // 6 reuses the earlier positions.
            apple.rectTransform.anchoredPosition3D = gPoss[i % gPoss.Count];
            mAppleImages.Add(apple);
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        mRtran.localScale = Vector3.one;
        StartCoroutine(TShow());
    }

    IEnumerator TShow()
    {
        for (float f = 0; f < 1; f += 0.08f)
        {
            // An eased grow-in that rises monotonically: f = 0.48 gives about 0.78, and the last
            // step about 1.0 before the scale is fixed at 1.
            float p = f + Mathf.Sin(Mathf.PI * f) * 0.3f;
            transform.localScale = new Vector3(p, p, 1);
            yield return new WaitForSeconds(0.01f);
        }
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// 一个一个地数苹果，数完回调指导
    /// </summary>
    public void SpeedAppleNum()
    {
        StartCoroutine(TSpeedAppleNum());
    }

    IEnumerator TSpeedAppleNum()
    {
        for (int i = 0; i < mAppleImages.Count; i++)
        {
            // The clip name is the count followed by the suffix from ApkInfo.GetTipsLastName.
            AnimalEatAppleCtl.instance.mSound.PlayTip("number_sound", (i + 1).ToString() + ApkInfo.GetTipsLastName(), 1, false);
            for (float f = 0; f < 1; f += 0.1f)
            {
                float p = 1 + Mathf.Sin(Mathf.PI * f) * 0.4f;
                mAppleImages[i].transform.localScale = new Vector3(p, p, 1);
                yield return new WaitForSeconds(0.01f);
            }
            mAppleImages[i].transform.localScale = Vector3.one;
            // Each apple takes about a 0.1 s bounce to 1.4 times size plus a 0.8 s pause, so a
            // pile of 5 runs about 4.5 s before the last 0.5 s wait and the callback.
            yield return new WaitForSeconds(0.8f);
        }
        yield return new WaitForSeconds(0.5f);
        AnimalEatAppleCtl.instance.CallbackGuide();
    }
}

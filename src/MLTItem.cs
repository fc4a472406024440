/*
 * Draws one selectable card. The card has a background chosen by role id and a half-size clock
 * showing a time given as fractional hours. showKuang and closeKuang toggle a highlight frame and
 * keep isChoose in step with it.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 操作界面
/// </summary>
public class MLTItem : MonoBehaviour
{
    public static MLTItem gSelect { get; set; }
    public bool isChoose = false;
    RawImage bg { get; set; }
    public int shiduan = 0;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public int setInputH { get; set; }
    public int setInputM { get; set; }
    public int mID { get; set; }
    public void setData(int _roleID, float time)
    {
        // The integer part of time becomes the hour, and the fraction times 60, truncated, becomes
        // the minute. For example, 7.5 gives 7 and 30. shiduan is 1 for hours below 6 and -1
        // otherwise.
        setInputH = (int)time;
        shiduan = -1;
        if (setInputH < 6)
        {
            shiduan = 1;
        }
        setInputM = (int)((time - setInputH) * 60);
        // The background is created only once per card. A new clock object is added on every call.
        if (null == bg)
        {
            bg = UguiMaker.newRawImage("bg", transform, "monkeylearntime_texture", "item_" + _roleID);
        }
        MLTClock clock = UguiMaker.newGameObject("clock", transform).AddComponent<MLTClock>();
        clock.setData(setInputH, setInputM);
        clock.transform.localScale = Vector3.one * 0.5f;
        clock.transform.localPosition = new Vector3(-134, 54, 0);

        isChoose = false;
    }
    RawImage kuang { get; set; }
    /// <summary>
    /// The frame image is created lazily by whichever of showKuang or closeKuang runs first. Both
    /// then just enable or disable it.
    /// </summary>
    public void showKuang()
    {
        if (null == kuang)
        {
            kuang = UguiMaker.newRawImage("kuang", transform, "monkeylearntime_texture", "kuang");
        }
        isChoose = true;
        kuang.enabled = true;
    }
    public void closeKuang()
    {
        if (null == kuang)
        {
            kuang = UguiMaker.newRawImage("kuang", transform, "monkeylearntime_texture", "kuang");
        }
        isChoose = false;
        kuang.enabled = false;
    }
}

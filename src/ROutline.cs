/*
 * Blinks an outline image and then tints it. CtrlOutlineShine plays a sound, toggles the image's
 * visibility, fades its colour there and back, and leaves it at a fixed colour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 结束后出的外部闪光轮廓图
/// </summary>
public class ROutline : MonoBehaviour
{
    private Image img { get; set; }
    // Start is called before the first frame update
    void Start()
    {
        if (img == null)
        {
            // OutlineShine uses img, so Start must have run before CtrlOutlineShine.
            img = GetComponent<Image>();
        }
    }
    /// <summary>
    /// 激活外部框线的控制函数
    /// </summary>
    public void CtrlOutlineShine()
    {
        StartCoroutine(OutlineShine());
    }  

    private IEnumerator OutlineShine()
    {
        yield return new WaitForSeconds(0.1f);
        RectangularFeatureCtrl.gInstanse.mSound.PlayShortDefaultAb("addBox", 1);
        WaitForSeconds wfs = new WaitForSeconds(0.08f);
        // Eleven toggles invert the starting visibility; RBus creates the outline disabled, so it
        // ends up shown.
        for (int i = 0; i < 11; i++)
        {
            img.enabled = !img.enabled;
            yield return wfs;
        }
        
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Color32 target = new Color32(98, 240, 0, 255);
        Color32 init = new Color32(255, 255, 255, 255);
        float p = 0;

        // Pass 0 fades from white to target. Pass 1 sets target first and then swaps the two, so
        // it fades back to white. A fixed colour is then applied.
        for (int i = 0; i < 2; i++)
        {
            img.color = target;
            if (i % 2 == 1)
            {
                Color32 temp = target;
                target = init;
                init = temp;
            }
            

            for (float j = 0; j <= 1; j += 0.08f)
            {
                p = Mathf.Sin(1.57f * j);
                img.color = Color32.Lerp(init, target, p);
                yield return wf;
            }
        }
        img.color = new Color32(19, 0, 255, 255);
    }
}

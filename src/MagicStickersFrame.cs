/*
 * Lays a row of sticker options across a sliced tray image, centring the row, storing each
 * option's slot as its return position, and sizing the tray to fit; id 0 gives a taller tray
 * placed lower inside its object than other ids.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MagicStickersFrame : MonoBehaviour
{
    public Image mImg;
    public static MagicStickersFrame Create(int id, Transform _parent)
    {
        return UguiMaker.newGameObject("frame" + id, _parent).AddComponent<MagicStickersFrame>();
    }
    public MagicStickersFrame Init(int id, List<MagicStickersOption> listOption)
    {
        mImg = UguiMaker.newImage("mImg", transform, "magicstickers_sprite", "frame" + id);
        mImg.type = Image.Type.Sliced;//设置为九宫格图片
        if (id == 0)
            mImg.rectTransform.anchoredPosition = new Vector2(0, -110);
        else
            mImg.rectTransform.anchoredPosition = new Vector2(0, 75);
        //排列
        float paddig = 10;
        // len starts with the gaps between options; two options 100 and 200 wide at scale 0.85
        // give 10 + 85 + 170 = 265.
        float len = paddig * (listOption.Count - 1);
        for (int j = 0; j < listOption.Count; j++)
        {
            MagicStickersOption option = listOption[j];
            option.transform.SetParent(mImg.transform);
            option.transform.localScale = option.m_small_scale * Vector2.one;
            len += option.mImg.rectTransform.sizeDelta.x * option.m_small_scale;
        }
        // Starting at -len/2 centres the row: with that example the centres land at -90 and 47.5
        // and the row ends at 132.5.
        float x = len * -0.5f;
        for (int j = 0; j < listOption.Count; j++)
        {
            MagicStickersOption option = listOption[j];
            option.mRtran.anchoredPosition = new Vector2(x + option.mImg.rectTransform.sizeDelta.x * option.m_small_scale * 0.5f, -4);
            // Options sent back to the tray tween to this position while parented to mImg.
            option.mResetPos = option.mRtran.anchoredPosition;
            x += option.mImg.rectTransform.sizeDelta.x * option.m_small_scale + paddig;
        }
        // The extra 100 leaves a 50-unit margin on each side of the row.
        if (id == 0)
            mImg.rectTransform.sizeDelta = new Vector2(len + 100, 220);
        else
            mImg.rectTransform.sizeDelta = new Vector2(len + 100, 150);
        return this;
    }
}

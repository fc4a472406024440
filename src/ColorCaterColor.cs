/*
 * Each color swatch is a button that applies its color number to the body segment picked in
 * ColorCaterBody.gSelect. It records that segment in the controller's click list, closes the
 * palette and has the controller re-check matches.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorCaterColor : MonoBehaviour
{
    /// <summary>
    /// 颜色编号
    /// </summary>
    public int mdata_color;

    public RectTransform mRtran;
    public Button mColor;
    public void Init(int color)
    {
        // The button and its sprite are made only on the first Init; later calls change
        // mdata_color but keep the first sprite.
        if (null == mRtran)
        {
            mRtran = gameObject.GetComponent<RectTransform>();
            mColor = UguiMaker.newButton("mColor", transform, "colorcater_sprite", "color"+color, LoadResourcesEnum.Ab);
            mColor.onClick.AddListener(OnClkColor);
            mColor.transition = UnityEngine.UI.Selectable.Transition.None;
        }

        mdata_color = color;
    }
    public void OnClkColor()
    {
        //done-1 记录涂色过程
        if(!ColorCaterCtl.instance.mTempClick.Contains(ColorCaterBody.gSelect))
        {
            ColorCaterCtl.instance.mTempClick.Add(ColorCaterBody.gSelect);
        }
        ColorCaterCtl.instance.mSound.PlayShort("select1");
        ColorCaterBody.gSelect.SetColor(mdata_color);
        ColorCaterCtl.instance.HideColor();
        ColorCaterCtl.instance.Match();
        // gSelect is cleared only after Match has run.
        ColorCaterBody.gSelect = null;
    }

}

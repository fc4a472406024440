/*
 * Each body segment of the caterpillar is a flat button whose sprite shows its current color
 * number. Clicking is ignored while the controller disallows control or is showing the rule. A
 * locked segment answers a click with an effect, a bounce and an error sound. An unlocked segment
 * is cleared to color 0, shows a selection sprite and asks the controller to open the color
 * choices. PlayRule pulses the segment as a demonstration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColorCaterBody : MonoBehaviour {

    public static ColorCaterBody gSelect = null;

    Button mBody;
    public RectTransform mRtran;


    public int mdata_color;
    public bool mdata_lock;




    // Use this for initialization
    void Start () {
		
	}

    public void SetColor(int color_id)
    {
        mdata_color = color_id;
        // mRtran stays null until the first SetColor, so the button is built once and later calls
        // only swap sprites.
        if (null == mRtran)
        {
            mRtran = gameObject.GetComponent<RectTransform>();
            mBody = UguiMaker.newButton("mBody", transform, "colorcater_sprite", "body_color0", LoadResourcesEnum.Ab);
            mBody.onClick.AddListener(OnClk);
            mBody.transition = UnityEngine.UI.Selectable.Transition.None;
        }
        // If fetching the sprite throws, the failure is only logged and the code goes on to resize
        // the image with whatever sprite it already had.
        try
        {
            mBody.image.sprite = ResManager.GetSprite("colorcater_sprite", "body_color" + color_id, LoadResourcesEnum.Ab);
        }
        catch
        {
            UnityEngine.Debug.Log(mBody.image==null);
        }
        mBody.image.SetNativeSize();
    }

    public void OnClk()
    {
        //不能点击，返回
        if (!ColorCaterCtl.instance.mdata_control)
        {
            return;
        }
        //显示规则中
        if (ColorCaterCtl.instance.mdata_show_rule)
        {
            return;
        }
        //无法点击
        if(mdata_lock)
        {
            // The segment's world position is turned into the controller's local space and
            // flattened to z 0, so the effect plays over this segment.
            Vector3 pos = ColorCaterCtl.instance.transform.worldToLocalMatrix.MultiplyPoint3x4(transform.position);
            pos.z = 0;
            ColorCaterCtl.instance.PlayTanxi(pos);
            StartCoroutine("TColor");
            ColorCaterCtl.instance.mSound.PlayShort("按钮点击错误");
        }
        else
        {
            //done-1 数据处理
            mdata_color = 0;

            //done-2 图片
            mBody.image.sprite = ResManager.GetSprite("colorcater_sprite", "body_select", LoadResourcesEnum.Ab);
            mBody.image.SetNativeSize();


            //done-3 出现颜色选项
            ColorCaterCtl.instance.ShowColor(this);
        }
    }

    public void Lock(bool isLock)
    {
        mdata_lock = isLock;
    }

    IEnumerator TColor()
    {
        // Steps of 0.15 give 7 frames; the extra scale peaks near 0.2 at i≈0.45, then the scale is
        // set back to one.
        for (float i = 0; i < 1; i += 0.15f)
        {
            float scale = Mathf.Sin(Mathf.PI * i) * 0.2f;
            mBody.image.rectTransform.localScale = Vector3.one + new Vector3(scale, scale, 1);
            yield return new WaitForSeconds(0.01f);
        }
        mBody.image.rectTransform.localScale = Vector3.one;
    }

    public void PlayRule()
    {
        StartCoroutine("TPlayRule");
    }
    IEnumerator TPlayRule()
    {
        ColorCaterCtl.instance.mSound.PlayShortDefaultAb("示范规则");
        for (float i = 0; i < 1; i += 0.04f)
        {
            // The absolute sine gives two 0.3 pulses over 25 steps, each starting and ending at
            // the base scale.
            float scale = Mathf.Abs( Mathf.Sin(2*Mathf.PI * i) )* 0.3f;
            mBody.image.rectTransform.localScale = Vector3.one + new Vector3(scale, scale, 1);
            yield return new WaitForSeconds(0.01f);
        }
        mBody.image.rectTransform.localScale = Vector3.one;
    }

}

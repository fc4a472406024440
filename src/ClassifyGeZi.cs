/*
 * Holds one slot on the sorting board: its id, the goods type it accepts, a background sprite
 * chosen by level, and an optional marker dot. setData must run before playErr, which reads the
 * background it creates. setState must run before cleanState, which destroys the marker it
 * creates. AutoScale and playErr are coroutine effects that change only this object's scale or its
 * background color.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
//分类 个子
public class ClassifyGeZi : MonoBehaviour
{
    public int mId;
    /// <summary>
    /// 是否被标记
    /// </summary>
    public bool isState { get; set; }
    public string goodname = string.Empty;
    public string mGoodsType = string.Empty;
	// Use this for initialization
	void Start ()
    {
		
	}
	
    private Image state { get; set; }
    public void setState()//设置状态点
    {
        isState = true;

        // Each call builds a new marker image, and only the latest one is kept in state.
        state = UguiMaker.newImage("state", transform, "countandclassify_sprite", "point", true, LoadResourcesEnum.Ab);
    }

    public void cleanState()//清除状态点
    {
        isState = false;
        // Requires an earlier setState call, because state is only assigned there.
        Destroy(state.gameObject);
    }
	// Update is called once per frame
	void Update ()
    {
		
	}

    private Image bg { get; set; }
    public void setData(int guanka,string goodsType,int id)//根据关卡设置不同的格子
    {
        // The sprite name is a fixed prefix plus the level number, so level 3 selects gezi_3.
        bg = UguiMaker.newImage("bg", transform, "countandclassify_sprite", "gezi_" + guanka, true, LoadResourcesEnum.Ab);
        mGoodsType = goodsType;
        mId = id;
    }

    /// <summary>
    /// 物体放置格子自动缩放效果
    /// </summary>
    public void AutoScale()
    {
        StartCoroutine(TAutoScale());
    }
    IEnumerator TAutoScale()
    {
        Vector3 startScale = Vector3.one;
        Vector3 endScale = Vector3.one * 1.2f;
        // k runs 0, 0.2, 0.4 and so on, always below 1, so Lerp never reaches the end value; the
        // assignment after the loop snaps to exactly 1.2x.
        for (float k = 0; k < 1; k += 0.2f)
        {
            transform.localScale = Vector3.Lerp(startScale, endScale, k);
            yield return new WaitForSeconds(0.01f);
        }
        transform.localScale = endScale;
        for (float k = 0; k < 1; k += 0.2f)
        {
            transform.localScale = Vector3.Lerp(endScale, startScale, k);
            yield return new WaitForSeconds(0.01f);
        }
        transform.localScale = startScale;
    }

    #region--------------------------------------播放错误表现-----------------------------
    public void playErr()
    {
        StartCoroutine(TPlayErr());
    }
    IEnumerator TPlayErr()
    {
        // The current color is captured as the one to return to, so the red flash is relative to
        // whatever bg shows now.
        Color startColor = bg.color;
        Color endColor = Color.red;
        float speed = 0.5f;
        // With a step of 0.5, each half-fade takes two steps (k = 0 and k = 0.5); the six loops
        // give three flashes to red and back.
        for (float k = 0; k < 1; k += speed)
        {
            bg.color = Color.Lerp(startColor, endColor, k);
            yield return new WaitForSeconds(0.01f);
        }
        bg.color = endColor;
        for (float k = 0; k < 1; k += speed)
        {
            bg.color = Color.Lerp(endColor, startColor, k);
            yield return new WaitForSeconds(0.01f);
        }
        bg.color = startColor;
        for (float k = 0; k < 1; k += speed)
        {
            bg.color = Color.Lerp(startColor, endColor, k);
            yield return new WaitForSeconds(0.01f);
        }
        bg.color = endColor;
        for (float k = 0; k < 1; k += speed)
        {
            bg.color = Color.Lerp(endColor, startColor, k);
            yield return new WaitForSeconds(0.01f);
        }
        bg.color = startColor;
        for (float k = 0; k < 1; k += speed)
        {
            bg.color = Color.Lerp(startColor, endColor, k);
            yield return new WaitForSeconds(0.01f);
        }
        bg.color = endColor;
        for (float k = 0; k < 1; k += speed)
        {
            bg.color = Color.Lerp(endColor, startColor, k);
            yield return new WaitForSeconds(0.01f);
        }
        bg.color = startColor;

    }
    #endregion
}

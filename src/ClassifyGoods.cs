/*
 * Represents an item to be sorted. It shows a sprite picked from its goods type and id, remembers
 * a home position it can glide back to, and plays a scale pulse followed by a highlight flash.
 * gezi holds the slot the item is linked to, and back clears it. setDefPos should run before back,
 * otherwise the item glides toward the zero vector.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
//分类 物品
public class ClassifyGoods : MonoBehaviour 
{
    public static ClassifyGoods gSlect { get; set; }
    public string mGoodsType = string.Empty;
	// Use this for initialization
	void Start ()
    {
		
	}
    public ClassifyGeZi gezi { get; set; }
	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// 初始化物体
    /// </summary>
    /// <param name="goodsType">物体类型</param>
    /// <param name="id">物体编号</param>
    public void setData(string goodsType,int id)
    {
        mGoodsType = goodsType;
        Image goods=null;
        // The goods type picks the atlas. dongwu uses the animal-head atlas with the bare id as
        // the sprite name; any other type uses type_id, so type x with id 2 gives x_2.
        if (goodsType != "dongwu")
        {
            goods= UguiMaker.newImage("goods", transform, "countandclassify_sprite", goodsType + "_" + id, true, LoadResourcesEnum.Ab);
        }
        else
        {
            goods = UguiMaker.newImage("goods", transform, "aa_animal_head", id + string.Empty, true, LoadResourcesEnum.Ab);
        }
    }
    Vector3 mDefPos { get; set; }
    public void setDefPos(Vector3 pos)//设置初始位置
    {
        transform.localPosition = pos;
        // Stored so that back can return the item here later.
        mDefPos = pos;
    }

    /// <summary>
    /// 返回原位置
    /// </summary>
    public void back()
    {
        // The link to a slot is dropped before the glide starts.
        gezi = null;
        StartCoroutine(TSetDefPos());
    }

    IEnumerator TSetDefPos()
    {
        //获取当前位置
        Vector3 startPos = transform.localPosition;
        Vector3 endPos = mDefPos;
        // The glide takes about five steps from wherever the item is now, and the final assignment
        // snaps it exactly onto the home position.
        for (float k = 0; k < 1; k += 0.2f)
        {
            transform.localPosition = Vector3.Lerp(startPos, endPos, k);
            yield return new WaitForSeconds(0.01f);
        }
        transform.localPosition = endPos;
    }

    private Image effect { get; set; }
    public void showEffect()//显示闪烁特效
    {
        // The effect image is created on first use and only re-enabled afterwards, so repeated
        // calls don't stack images.
        if (null==effect)
        {
            effect = UguiMaker.newImage("effect", transform, "countandclassify_sprite", "effect",true, LoadResourcesEnum.Ab);
        }
        else
        {
            effect.enabled = true;
        }
    }
    private void closeEffect()//关闭闪烁特效
    {
        if (null!=effect)
        {
            effect.enabled = false;
        }
    }
    public void AutoScale(float jishu=1)//物体区域内自动缩放
    {
        // Stopping by name affects only coroutines started by name, which is why TAutoScale uses
        // the string overload. A new call cuts off a running pulse instead of running two at once.
        StopCoroutine("TAutoScale");
        closeEffect();
        StartCoroutine("TAutoScale",jishu);
    }
    
    IEnumerator TAutoScale(float jishu)
    {
        // jishu scales the pulse: with 1 it goes from 0.8 to 1 and back to 0.8, and with 0.5 it
        // goes from 0.4 to 0.5 and back.
        Vector3 startScale = Vector3.one * 0.8f*jishu;
        Vector3 endScale = Vector3.one * jishu;
        // An item with an empty goods type uses fixed smaller sizes instead: 0.3 to 0.4 for factor
        // 1, and 0.2 to 0.3 for any other factor.
        if (mGoodsType == string.Empty)
        {
            if (jishu == 1)
            {
                startScale = Vector3.one * 0.3f;
                endScale = Vector3.one * 0.4f;
            }
            else
            {
                startScale = Vector3.one * 0.2f;
                endScale = Vector3.one * 0.3f;
            }
        }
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

        showEffect();
        // Only factor 1 resets alpha to 1 and fades it out over about twenty steps of 0.05. Any
        // other factor just re-enables the effect with the color it last had, which has alpha 0
        // after an earlier fade.
        if (jishu==1)
        {
            Color color = effect.color;
            //闪烁特效  先显示--闪烁--隐藏
            Color startColor = color;
            startColor.a = 1;
            Color endColor = color;
            endColor.a = 0;
            for (float k = 0; k < 1; k += 0.05f)
            {
                effect.color = Color.Lerp(startColor, endColor, k);
                yield return new WaitForSeconds(0.01f);
            }
            effect.color = endColor;
        }
    }
}

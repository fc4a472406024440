/*
 * Marks one stop on a road, holding one goods image that an animal takes away. setNodleIndex must
 * run before setNodleNum, because the goods sprite name is built from the column and road it
 * stores.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 一起去野餐:路上的站点。每列每条路一个站点，站点上放着一件道具，动物走到自己路上的站点就拿走它
/// </summary>
public class PicnicNodle : MonoBehaviour
{
    //当前点击的站点
    public static PicnicNodle gSelect { get; set; }
    //第几列（从 0 开始）
    public int mNodle { get; set; }
    //属于哪条路（0..2，与动物的 mRoad 相同）
    public int mRoad { get; set; }
    //道具名和编号，图片名为 mGoodsName + "_" + mGoodsId
    public string mGoodsName { get; set; }
    public int mGoodsId { get; set; }
    //这条路上动物要带的总数
    public int mNum { get; set; }
    public int mIndex { get; set; }

    Image mBg { get; set; }
    Image mGoods { get; set; }

    public void setNodleIndex(int road, int nodle)
    {
        mRoad = road;
        mNodle = nodle;
        mGoodsName = "goods" + nodle;
        // The road number becomes the goods id, so road 2 at column 1 loads the sprite "goods1_2".
        mGoodsId = road;
        if (null == mBg)
        {
            mBg = UguiMaker.newImage("bg", transform, "picnictogether_sprite", "nodle", true, LoadResourcesEnum.Ab);
        }
    }

    public void setNodleNum(int num, int index)
    {
        mNum = num;
        mIndex = index;
        // The goods image is made once and keeps that sprite. destroyGoods clears the field so a
        // later call can make it again.
        if (null == mGoods)
        {
            mGoods = UguiMaker.newImage("goods", transform, "picnictogether_sprite", mGoodsName + "_" + mGoodsId, true, LoadResourcesEnum.Ab);
            mGoods.transform.localPosition = new Vector3(0, 20, 0);
        }
    }

    //道具被动物拿走了
    public void destroyGoods()
    {
        if (null != mGoods)
        {
            Destroy(mGoods.gameObject);
            mGoods = null;
        }
    }
}

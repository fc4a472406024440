/*
 * Builds a square of four goods around the item's center and can shrink the whole item away.
 * setData places the goods at the corners, clockwise or counter-clockwise from a chosen corner.
 * Each good is an image, or, when hidden, an empty 100x100 collider, and the third one placed is
 * kept as handItem.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;
using System.Security.Cryptography;
using DG.Tweening;

public partial class MagicRuleItem : MonoBehaviour
{
    List<Vector3> goodsPoss1;
    List<Vector3> goodsPoss2;
    /// <summary>
    /// goodsPoss1 runs clockwise from top-left: top-left, top-right, bottom-right, bottom-left.
    /// goodsPoss2 runs the other way from the same corner.
    /// </summary>
    public MagicRuleItem()
    {
        goodsPoss1 = new List<Vector3> { new Vector3(-50, 50, 0), new Vector3(50, 50, 0), new Vector3(50, -50, 0), new Vector3(-50, -50, 0) };
        goodsPoss2 = new List<Vector3> { new Vector3(-50, 50, 0), new Vector3(-50, -50, 0), new Vector3(50, -50, 0), new Vector3(50, 50, 0) };
    }

    public static GameObject gCurrFood { get; set; }
    public int mID { get; set; }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public GameObject goodsContain { get; set; }

    public GameObject handItem { get; set; }
    /// <summary>
    /// _goodsIds needs at least four entries, and startIndex must be 0 to 3. Example: isShun true
    /// with startIndex 2 puts goods 0 to 3 at bottom-right, bottom-left, top-left and top-right,
    /// and handItem is the one at top-left.
    /// </summary>
    public void setData(int _id, List<int> _goodsIds, int startIndex,bool isShun,bool isHide)
    {     
        mID = _id;
        UnityEngine.UI.Image mBg = UguiMaker.newImage("bg", transform, "magicdoor_sprite", "magicrule_bg", true, LoadResourcesEnum.Ab);
        Vector3 posBase = new Vector3(-50, 50, 0);

        goodsContain = UguiMaker.newGameObject("goodsContain", transform);
        List<Vector3> lollPos = null;
        if (isShun)
        {
            lollPos = goodsPoss1;
        }
        else
        {
            lollPos = goodsPoss2;
        }
        for (int i = 0; i < 4; i++)
        {
            GameObject mitem = UguiMaker.newGameObject("goods_"+ _goodsIds[i], goodsContain.transform);
            mitem.transform.localPosition = lollPos[startIndex];
            if (!isHide)
            {
                UnityEngine.UI.Image mGoods = UguiMaker.newImage("goods", mitem.transform, "magicdoor_sprite", "goods_" + _goodsIds[i], true, LoadResourcesEnum.Ab);
                mGoods.transform.localScale = UnityEngine.Vector3.one * 0.5f;
            }
            else
            {
                BoxCollider2D wBox = mitem.AddComponent<BoxCollider2D>();
                wBox.size = new Vector2(100, 100);
            }
            startIndex = (startIndex + 1) % 4;
            if (i == 2)
            {
                handItem = mitem;
            }
        }
    }

    public void close()
    {
        StartCoroutine(TClose());
    }

    /// <summary>
    /// Always starts from 0.9 whatever the current scale is, reaches zero in about ten steps, then
    /// snaps to exactly zero.
    /// </summary>
    IEnumerator TClose()
    {
        Vector3 startScale = UnityEngine.Vector3.one * 0.9f;
        Vector3 endScale = UnityEngine.Vector3.zero;
        for (float f = 0; f < 1; f = f + 0.1f)
        {
            transform.localScale = Vector3.Lerp(startScale, endScale, f);
            yield return new WaitForSeconds(0.01f);
        }
        transform.localScale = endScale;
    }
}

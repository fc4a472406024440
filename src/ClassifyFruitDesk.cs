/*
 * Runs one fruit desk in a fruit-sorting game, plus an optional comparison tip panel under it.
 * setData must run first: it draws the desk, creates the goodsContain parent for fruit and, for a
 * real desk, adds a click collider. Fruit go into ten fixed slots, and mNum is both the fruit
 * count and the index of the next free slot. BlockDown adds or removes fruit through setGoods and
 * the child list, and resetPos closes gaps. setCompData builds tipsContain, which playDemo then
 * pulses, so it must run before playDemo.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ClassifyFruitDesk : MonoBehaviour {

    //0为真实的物体的item，1为镜像的物体，
    public int mID { get; set; }

    /// <summary>
    /// Holds the number of fruit placed, from 0 to 10. setGoods writes the next fruit to
    /// listPoss[mNum], so it must stay below listPoss.Count before each add.
    /// </summary>
    public int mNum;

    public string mPrefab;
    public string mCompPrefab;
    public int mDis;
    /// <summary>
    /// Holds ten local slot positions under goodsContain: a row of four at y 106, a row of four at
    /// y 74, and two at y 51.
    /// </summary>
    private List<Vector3> listPoss;

    public ClassifyFruitDesk() 
    {
        // A MonoBehaviour constructor only fills this field; scene objects are built later by
        // setData.
        listPoss = new List<Vector3>()
        {
           new Vector3(-75, 106, 0),
           new Vector3(-8, 106, 0),
           new Vector3(51, 106, 0),
           new Vector3(109, 106, 0),

           new Vector3(-75, 74, 0),
           new Vector3(-8, 74, 0),
           new Vector3(51, 74, 0),
           new Vector3(109, 74, 0),

           new Vector3(-56, 51, 0),
           new Vector3(33, 51, 0),
        };
                           
    }

	// Use this for initialization
	void Start () {
        
	}

    // Update is called once per frame
    void Update () {

    }

    /// <summary>
    /// Parents every fruit on the desk, so its child order matches slot order.
    /// </summary>
    GameObject goodsContain { get; set; }

    //桌子上面的水果的数目
    public void setData(int _num, int _index, string _prefab, bool isShowMirr = false) {

        // An _index of 0 gives sprite "desk_1", and any positive _index, such as 1 or 3, gives
        // "desk_2".
        int bgIndex = 1;
        
        if (_index > 0) {
            bgIndex = 2;
        }
        mID = _index;
        mPrefab = _prefab;
        RawImage bg = UguiMaker.newRawImage("bg", transform, "classifyfruit_texture", "desk_" + bgIndex, true);
        bg.transform.localScale = Vector3.one * 0.8f;
        goodsContain = UguiMaker.newGameObject("goodsContain", transform);

        mNum = 0;
        // A mirrored desk gets no collider, so it cannot be clicked. The box is 360 by 260,
        // shifted 120 up to cover the desk top.
        if (!isShowMirr) {//是真实物体  设置碰撞组件
            //设置碰撞组件
            BoxCollider2D boxC = gameObject.AddComponent<BoxCollider2D>();
            boxC.size = new Vector2(360, 260);
            boxC.offset = new Vector2(0, 120);
        }
	}

    /// <summary>
    /// Created only by setCompData, so playDemo needs that call first.
    /// </summary>
    GameObject tipsContain { get; set; }

    public int compIndex { get; set; }

    public int nextIndex { get; set; }
    //比较结果
    public string comResult { get; set; }

    /// <summary>
    /// Lays out a row of images on the tip panel, left to right at x -153 to 125: this desk's fruit
    /// photo, a unit image, the compared fruit's photo, a result image, a number and a fruit icon.
    /// </summary>
    public void setCompData(string _compPrefab, int _dis, string _comResult, int _goodsId, int _compIndex, int _nextIndex) {

        mCompPrefab = _compPrefab;
        mDis = _dis;
        compIndex = _compIndex;
        nextIndex = _nextIndex;
        comResult = _comResult;
        //tipsContain
        tipsContain = UguiMaker.newGameObject("tipsContain", transform);

        //背景图片框
        Image bgImg = UguiMaker.newImage("tipsbg", tipsContain.transform, "classifyfruit_sprite", "tipsbg", true, LoadResourcesEnum.Ab);
        // This collider covers the 354 by 90 background drawn at y -110.
        BoxCollider2D boxC = tipsContain.AddComponent<BoxCollider2D>();
        boxC.offset = new Vector2(0, -115);
        boxC.size = new Vector2(354, 90);
        bgImg.rectTransform.sizeDelta = new Vector2(354, 90);
        bgImg.type = Image.Type.Sliced;
        Color bgColor = bgImg.color;
        bgColor.a = 0.5f;
        bgImg.color = bgColor;
        bgImg.transform.localPosition = new Vector3(-11, -110, 0);

        //照片1
        Image photo1 = UguiMaker.newImage("photo1", tipsContain.transform, "classifyfruit_sprite", ("photo_" + mPrefab), true, LoadResourcesEnum.Ab);
        photo1.transform.localPosition = new Vector3(-153, -106, 0);
        photo1.transform.localScale = Vector3.one * 1.1f;
        //单位
        Image logo = UguiMaker.newImage("bi", tipsContain.transform, "classifyfruit_sprite", ("bi" + ApkInfo.GetTipsLastName()), true, LoadResourcesEnum.Ab);
        logo.transform.localPosition = new Vector3(-89, -110, 0);
        logo.transform.localScale = Vector3.one * 1.5f;
        //照片2
        Image photo2 = UguiMaker.newImage("photo2", tipsContain.transform, "classifyfruit_sprite", "photo_" + mCompPrefab, true, LoadResourcesEnum.Ab);
        photo2.transform.localPosition = new Vector3(-33, -106, 0);
        photo2.transform.localScale = Vector3.one * 1.1f;
        //判定结果
        if (mDis < 0) {
            mDis = Mathf.Abs(mDis);
        }
        Image type = UguiMaker.newImage("type", tipsContain.transform, "classifyfruit_sprite", "type_" + comResult + ApkInfo.GetTipsLastName(), true, LoadResourcesEnum.Ab);
        type.transform.localPosition = new Vector3(22, -110, 0);
        type.transform.localScale = Vector3.one * 1.5f;
        //数值
        Image dis = UguiMaker.newImage("dis", tipsContain.transform, "public", "default" + mDis, true, LoadResourcesEnum.Ab);
        dis.color = Color.black;
        dis.transform.localPosition = new Vector3(68, -106, 0);
        dis.transform.localScale = Vector3.one * 0.3f;
        //预制件
        Image goods = UguiMaker.newImage("goods", tipsContain.transform, "classifyfruit_sprite", "fruit_" + _goodsId, true, LoadResourcesEnum.Ab);
        goods.transform.localPosition = new Vector3(125, -99, 0);
        goods.transform.localScale = Vector3.one * 0.6f;
    }

    public void playDemo() {
        StartCoroutine(TPlayDemo());
    }

    /// <summary>
    /// Pulses the tip panel: it grows to 1.2, shrinks, grows, then shrinks slowly. Each step waits
    /// at least 0.01 s.
    /// </summary>
    IEnumerator TPlayDemo() {

        Vector3 scale1 = Vector3.one;
        Vector3 scale2 = Vector3.one * 1.2f;

        for (float t = 0; t < 1; t += 0.1f) {
            tipsContain.transform.localScale = Vector3.Lerp(scale1, scale2, t);
            yield return new WaitForSeconds(.01f);
        }

        // Each loop stops before t reaches 1, so the end scale is set exactly here.
        tipsContain.transform.localScale = scale2;

        for (float t = 0; t < 1; t += 0.1f) {
            tipsContain.transform.localScale = Vector3.Lerp(scale2, scale1, t);
            yield return new WaitForSeconds(.01f);
        }
        tipsContain.transform.localScale = scale1;
        
        for (float t = 0; t < 1; t += 0.1f) {
            tipsContain.transform.localScale = Vector3.Lerp(scale1, scale2, t);
            yield return new WaitForSeconds(.01f);
        }

        tipsContain.transform.localScale = scale2;

        // This last shrink uses steps of 0.02, about fifty instead of ten, so it runs about five
        // times longer.
        for (float t = 0; t < 1; t += 0.02f) {

            tipsContain.transform.localScale = Vector3.Lerp(scale2, scale1, t);
            yield return new WaitForSeconds(.01f);
        }

        tipsContain.transform.localScale = scale1;
    }

    /// <summary>
    /// Handles a press: the pressed button shrinks to 0.8 and BlockUp restores it. "btn_up" adds
    /// one random fruit and "btn_down" removes the last one.
    /// </summary>
    private void BlockDown(GameObject go) {

        go.transform.localScale = Vector3.one * 0.8f;

        if (go.name == "btn_up") {

            // Ten is the number of slots in listPoss, so a full desk only plays the full cue.
            if (mNum >= 10) {
                ClassifyFruitCtr.mTransform.playDskFull();
                return;
            }

            // The value from Common.GetRandValue(1, 6) names both the object and its "fruit_"
            // sprite.
            int num = Common.GetRandValue(1, 6);
            ClassifyFruitGoods goods = UguiMaker.newGameObject("goods_" + num, goodsContain.transform).AddComponent<ClassifyFruitGoods>();
            
            goods.setData(num, "move");

            ClassifyFruitCtr.mTransform.playCreateFruit();

            setGoods(goods);
        } else if (go.name == "btn_down") {

            if (mNum <= 0) {
                ClassifyFruitCtr.mTransform.playDskEmpty();
                return;
            }
            ClassifyFruitCtr.mTransform.playDeleteFruit();
            // The last child sits in slot mNum - 1, assuming the child count equals mNum.
            ClassifyFruitGoods goods = goodsContain.transform.GetChild(mNum - 1).gameObject.GetComponent<ClassifyFruitGoods>();
            GameObject.Destroy(goods.gameObject);
            // Destroy takes effect at the end of the frame, so the count is lowered by hand here
            // rather than read back from childCount.
            mNum--;
        }
    }

    private void BlockUp(GameObject go) {

        go.transform.localScale = Vector3.one;
  
    }

    /// <summary>
    /// Reparents the fruit into goodsContain and places it in slot mNum at 0.7 scale. With 3 fruit
    /// already placed, it goes to (109, 106) and mNum becomes 4.
    /// </summary>
    public void setGoods(ClassifyFruitGoods _goods) {
        Vector3 pos = listPoss[mNum];
        _goods.transform.parent = goodsContain.transform;
        _goods.transform.localPosition = pos;
        _goods.transform.localScale = Vector3.one * 0.7f;
        mNum++;
    }

    public void resetPos() {

        // Moves children, in sibling order, into slots 0 to count-1, which closes any gap left by
        // a removed fruit.
        int count = goodsContain.transform.childCount;

        for (int i = 0; i < count; i++) {
            ClassifyFruitGoods goods = goodsContain.transform.GetChild(i).gameObject.GetComponent<ClassifyFruitGoods>();
            Vector3 pos = listPoss[i];
            goods.transform.localPosition = pos;
        }
    }

    /// <summary>
    /// Repacks, then drops the count by one. A fruit still under goodsContain at this call keeps a
    /// slot in the repack.
    /// </summary>
    public void drogNum() {

        resetPos();
        mNum--;
    }
}

/*
 * Shows a pack of goods icons and an answer box, and checks a typed number against the pack's
 * count mNum. showInpuSpace has to run before the first setNumImage, because the digit image
 * copies the box's position. The result and the linked PicnicSpine go to
 * PicnicTogetherCtr.mTransform.playInputRes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PicnicPack : MonoBehaviour
{  
    public int mNum;
    static public PicnicPack gSelct { get; set; }
    public PicnicSpine mSpine;
    void Start()
    {
       
    }
    void Update()
    {
       
    }
    public int currNum=-1;
    public Image inputSpace { get; set; }
    public void setData(List<string> goodsNames,int num,PicnicSpine spine) {
        Vector3 pos00 = new Vector3(-80,6, 0);
        mNum = num;
        mSpine = spine;
        Debug.Log("goodsNames.cout : " + goodsNames.Count);
        Vector3 offset2 = new Vector3(30, 0, 0);
        for (int i = 0; i < num; i++)
        {
            // Names repeat in a cycle: index i wraps by the level's lie value, so with lie 2 the
            // icons alternate between the first two names.
            string goodName = goodsNames[i % PicnicTogetherCtr.mTransform.mGuanka.lie];
            var image = UguiMaker.newImage("goods_"+i, this.transform, "picnictogether_sprite", goodName,true, LoadResourcesEnum.Ab);
            // Three icons per row, 70 apart, with rows 50 lower; icons after the first row shift
            // 30 right. For i = 4 (column 1, row 1) the position is (-80+70+30, 6-50) = (20, -44).
            image.transform.localPosition = pos00 + new Vector3(i%3*70, -(i/3)*50, 0);
            if (i > 2)
            {
                image.transform.localPosition += offset2;
            }
            image.transform.localScale = Vector3.one * 1.5f;
        }
    }
    public void showInpuSpace() {
        inputSpace = UguiMaker.newImage("inputSpace", this.transform, "public", "white", true, LoadResourcesEnum.Ab);
        inputSpace.rectTransform.sizeDelta = new Vector2(160,90);
        inputSpace.transform.localPosition = new Vector3(0,-150,0);
        var boxColl= inputSpace.gameObject.AddComponent<BoxCollider2D>();
        boxColl.size=new Vector2(100,100);


    }
    Image numImage { get; set; }
    
    public bool  setNumImage(string numstr) {
        // int.Parse throws on text that is not an integer, before anything is drawn.
        currNum =int.Parse(numstr);
        if (null == numImage)
        {
            numImage = UguiMaker.newImage("numImage", this.transform, "picnictogether_sprite", "input" + numstr, true, LoadResourcesEnum.Ab);
            numImage.color = Color.black;
            numImage.transform.localScale = Vector3.one * 0.5f;
            numImage.transform.localPosition = inputSpace.transform.localPosition;
        }
        else {
            numImage.sprite = ResManager.GetSprite("picnictogether_sprite", "input" + numstr, LoadResourcesEnum.Ab);
            numImage.enabled = true;
        }
        bool ispass = checkFix();
        PicnicTogetherCtr.mTransform.playInputRes(ispass, mSpine);
        if (!ispass)
            StartCoroutine(playErrNum());
        return ispass;

    }
    /// <summary>
    /// Shakes the digit through three sine swings of up to 10 degrees over 20 steps of at least
    /// 0.01 s, then hides it until setNumImage enables it again.
    /// </summary>
    IEnumerator playErrNum() {
        float j = 0;
        while (j  < 1) {
            numImage.transform.localEulerAngles = new Vector3(0, 0, Mathf.Sin(6* Mathf.PI*j)*10f);
            yield return new WaitForSeconds(0.01f);
            j +=  0.05f;
        }
        numImage.transform.localEulerAngles = Vector3.zero;
        numImage.enabled = false;
    }
    public bool checkFix() {
        bool Isbig = false;
        if (currNum == mNum)
        {
            Isbig = true;
        }
        return Isbig;
    }
   
}

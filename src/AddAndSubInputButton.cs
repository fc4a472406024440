/*
 * An answer box that shows a chosen digit and judges it against a stored correct number. setData
 * builds the box and its hidden digit and adds a 180x120 collider. setNum records and shows the
 * pick, checkFix compares it, and playErr shakes and hides the digit.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class AddAndSubInputButton : MonoBehaviour
{
    public static AddAndSubInputButton gSelect { get; set; }

    public int mMarkNum { get; set; }
    int currNum { get; set; }
    public int mId{ get; set; }

    void Start()
    {

    }

    void Update()
    {

    }

    Image inputnum
    {
        get;
        set;
    }
    BoxCollider2D box
    {
        get;
        set;
    }

    public void setData(int _id, int _markNum, bool isbox = true)
    {
        // The digit image is built once here with a hidden placeholder sprite. setNum later swaps
        // the sprite and shows it.
        mMarkNum = _markNum;
        mId = _id;


        Image img = UguiMaker.newImage("inputbg", transform, "addandsub_sprite", "inputspace_" + AddAndSubStr.mTransform.mGuanka.guanka);

        inputnum = UguiMaker.newImage("inputnum", transform, "public", "default" + _markNum);
        inputnum.transform.localScale = Vector3.one * 0.5f;
        inputnum.transform.localPosition = new Vector3(3, 5, 0);
        inputnum.enabled = false;

        if (isbox)
        {
            box = this.gameObject.AddComponent<BoxCollider2D>();
            box.size = new Vector2(180, 120);
        }
    }
    public void closeBox()
    {
        if (null != box)
        {
            box.enabled = false;
        }

    }

    public int getCurrNum()
    {
        // The last number set is returned even after playErr has hidden the digit, because hiding
        // does not reset currNum.
        return currNum;
    }
    public void setNum(int _num)
    {
        currNum = _num;
        inputnum.sprite = ResManager.GetSprite("public", "default" + currNum);
        inputnum.enabled = true;
    }
    public bool checkFix()
    {
        // True only when the shown pick equals the stored answer. Before any setNum, currNum is 0.
        return (currNum == mMarkNum) ? true : false;
    }
    public void playErr()
    {
        StartCoroutine(TPlayErr());
    }
    IEnumerator TPlayErr()
    {
        AddAndSubStr.mTransform.playErrSound();
        //震动变量
        for (float f = 0f; f < 1f; f += 0.1f)
        {
            // One full sine swing of ±20°, then the digit is straightened and hidden.
            inputnum.transform.localEulerAngles = new Vector3(0, 0, 20 * Mathf.Sin(f * Mathf.PI * 2));
            yield return new WaitForSeconds(0.01f);
        }
        inputnum.transform.localEulerAngles = Vector3.zero;
        inputnum.enabled = false;
    }
}

/*
 * Builds one desk of the add-and-subtract exercise: a first food group with its answer slot, and
 * later a second group with a slot that counts dropped food. init must run first, since it creates
 * ye1, inpugo1 and box1. moveAndScaleGo1 then creates ye2 and inpugo2 and slides the first pair
 * aside. After that, addFood, markFoodNum, checkMoveNum, scaleNum2 and resetYePos all work on ye2
 * and inpugo2. The first slot's digit is set with setNum and judged with checkInputGo1, which
 * reads the answer back from the sprite name.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class AddAndSubDesk : MonoBehaviour
{
    public static AddAndSubDesk gSelect { get; set; }

    public int mId { get; set; }
    public int mNum1 { get; set; }
    public int mNum2 { get; set; }

    void Start ()
    {
    
    }

    void Update ()
    {
    
    }
    AddAndSubYe ye1{ get; set; }
    AddAndSubYe ye2{ get; set; }

    public GameObject inpugo1{ get; set; }
    GameObject inpugo2{ get; set; }

    BoxCollider2D box1{ get; set; }

    /// <summary>
    /// Stores the desk id and the first count, then builds the desk image, the first food group at
    /// (0,83) and the first answer slot at (0,-35). The slot's digit image starts hidden until
    /// setNum shows it. The 140x90 collider is what lets the slot take input until checkInputGo1
    /// turns it off.
    /// </summary>
    public void init(int _index, int _foodNum1)
    {
        mId = _index;
        mNum1 = _foodNum1;

        //桌子
        RawImage deskbg = UguiMaker.newRawImage("deskbg", transform, "addandsub_texture", "desk");

        Vector3 poss = new Vector3(0, 83, 0);
        if (mId == 1)
        {
            poss = new Vector3(0, 83, 0);
        }
        //额头及食物
        ye1 = UguiMaker.newGameObject("ye1", transform).AddComponent<AddAndSubYe>();
        ye1.transform.localPosition = poss;
        ye1.setData(mId, mNum1, 0.8f, true);
        //盛装食物的区域
        inpugo1 = UguiMaker.newGameObject("inpugo_1", transform);
        inpugo1.transform.localPosition = new Vector3(0, -35, 0);
        UguiMaker.newImage("inputbg", inpugo1.transform, "addandsub_sprite", "inputspace_" + AddAndSubStr.mTransform.mGuanka.guanka);
        Image img = UguiMaker.newImage("inputnum", inpugo1.transform, "public", "default" + mNum1);
        img.transform.localScale = Vector3.one * 0.5f;
        img.enabled = false;
        box1 = inpugo1.AddComponent<BoxCollider2D>();
        box1.size = new Vector2(140, 90);
    }

    //关闭输入区域的碰撞
    void closeInputBox()
    {
        // Once box1 is off, the first slot takes no more input. Only a correct answer in
        // checkInputGo1 reaches this call.
        box1.enabled = false;
    }
    public void setNum(int _num)
    {
        // The digit sprite is chosen by name as "default" plus the number, so 4 loads "default4".
        // checkInputGo1 later reads that name back.
        Image img = inpugo1.transform.Find("inputnum").gameObject.GetComponent<Image>();
        img.sprite = ResManager.GetSprite("public", "default" + _num);
        img.enabled = true;
    }

    /// <summary>
    /// Places the second group at (167,103) with scale 0.6 and its slot at (153,-35). The coroutine
    /// then moves the first pair to the mirrored side, so the two slots end at x = -153 and x =
    /// 153.
    /// </summary>
    public void moveAndScaleGo1(int _foodNum2)
    {
        mNum2 = _foodNum2;
        //额头及食物
        ye2 = UguiMaker.newGameObject("ye2", transform).AddComponent<AddAndSubYe>();
        ye2.transform.localPosition = new Vector3(167, 103, 0);
        ye2.setData(mId, mNum2, 1, false);
        ye2.transform.localScale = Vector3.one * 0.6f;
        //盛装食物的区域
        inpugo2 = UguiMaker.newGameObject("inpugo_2", transform);
        inpugo2.transform.localPosition = new Vector3(153, -35, 0);
        UguiMaker.newImage("inputbg", inpugo2.transform, "addandsub_sprite", "inputspace_" + AddAndSubStr.mTransform.mGuanka.guanka);
        Image img = UguiMaker.newImage("inputnum", inpugo2.transform, "public", "default" + mNum1);
        img.transform.localScale = Vector3.one * 0.5f;
        img.enabled = false;

        StartCoroutine(TMoveAndScaleGo1());
    }

    IEnumerator TMoveAndScaleGo1()
    {
        //大小
        Vector3 scale1 = Vector3.one;
        Vector3 scale2 = Vector3.one * 0.6f;
        //食物的位置
        Vector3 posye1 = ye1.transform.localPosition;
        Vector3 posye2 = new Vector3(-125, 93, 0);
        //input的位置
        Vector3 pos1 = inpugo1.transform.localPosition;
        Vector3 pos2 = new Vector3(-153, -35, 0);
        // Steps f by 0.1 with about 0.01 s between steps. The loop stops before f reaches 1, so
        // the lines after it snap each value to its target.
        for (float f = 0f; f < 1f; f += 0.1f)
        {
            ye1.transform.localScale = Vector3.Lerp(scale1, scale2, f);
            ye1.transform.localPosition = Vector3.Lerp(posye1, posye2, f);
            inpugo1.transform.localPosition = Vector3.Lerp(pos1, pos2, f);

            yield return new WaitForSeconds(0.01f);
        }
        ye1.transform.localScale = scale2;
        ye1.transform.localPosition = posye2;
        ye1.setFoodScle(1.2f);
        inpugo1.transform.localPosition = pos2;
    }

    //重做
    public void resetYePos()
    {
        ye2.resetYePos();
    }

    //判断加的食物是否还需要验证
    public bool checkMoveNum()
    {
        bool isDone = false;
        // Compares the food count now held by ye2 with the required second number. The collider is
        // kept on here, per the note below.
        int mnum = ye2.getFoodNum();
        if (mnum == mNum2)
        {
            isDone = true;
            //不关闭，为了解决问题：在最后看到和页面上是一样的谜底
        }

        return isDone;
    }
    //标记
    public void markFoodNum()
    {
        int foodnum = ye2.getFoodNum();
        Image img = inpugo2.transform.Find("inputnum").gameObject.GetComponent<Image>();
        // A count of zero hides the digit instead of loading a sprite for it. Any other count
        // shows "default" plus the count, so 3 foods show "default3".
        if (foodnum == 0)
        {
            img.enabled = false;
        }
        else
        {
            img.sprite = ResManager.GetSprite("public", "default" + foodnum);
            if (!img.enabled)
                img.enabled = true;
        }
    }
    //Demo显示输入按钮的位置和Ye的位置
    public Vector3 getDemoInputPos()
    {
        // Returns world positions, not local ones, so a demo pointer can be placed anywhere in the
        // scene.
        Image img = inpugo1.transform.Find("inputbg").gameObject.GetComponent<Image>();
        return img.transform.position;
    }
    public Vector3 getDemoYePos()
    {
        return ye2.transform.position;
    }

    //添加食物
    public bool addFood(AddAndSubFood _food)
    {
        // Adds the food to ye2 first, then refreshes the second slot's digit so the display
        // matches the new count.
        bool isDone = ye2.addFood(_food);
        markFoodNum();
        return isDone;
    }
    //ye显示Num
    public bool getIsShowNum()
    {
        Image img = inpugo1.transform.Find("inputnum").gameObject.GetComponent<Image>();
        return img.enabled;
    }
    //放大Num
    public void scaleNum1()
    {
        Image inputnum = inpugo1.transform.Find("inputnum").gameObject.GetComponent<Image>();
        //把Ye的食物也跳一下
        ye1.scaleFood();
        // Pulses the digit from scale 0.3 to 0.4, holds 0.2 s, and shrinks it back. It ends at 0.3
        // whatever its scale was before.
        StartCoroutine(TScale(inputnum));
    }
    public void scaleNum2()
    {
        Image inputnum = inpugo2.transform.Find("inputnum").gameObject.GetComponent<Image>();
        //把Ye的食物也跳一下
        ye2.scaleFood();
        StartCoroutine(TScale(inputnum));
    }
    IEnumerator TScale(Image inputnum)
    {
        //放大缩小的变量
        Vector3 scale1 = Vector3.one * 0.3f;
        Vector3 scale2 = Vector3.one * 0.4f;
        for (float f = 0f; f < 1f; f += 0.1f)
        {
            inputnum.transform.localScale = Vector3.Lerp(scale1, scale2, f);

            yield return new WaitForSeconds(0.01f);
        }
        inputnum.transform.localScale = scale2;
        yield return new WaitForSeconds(0.2f);
        for (float f = 0f; f < 1f; f += 0.1f)
        {
            inputnum.transform.localScale = Vector3.Lerp(scale2, scale1, f);

            yield return new WaitForSeconds(0.01f);
        }
        inputnum.transform.localScale = scale1;
    }


    //检测input内食物的数量是否正确
    public bool checkInputGo1()
    {
        Image img = inpugo1.transform.Find("inputnum").gameObject.GetComponent<Image>();
        // Takes only the last character of the sprite name as the answer, so "default7" gives 7.
        // This works because setNum names sprites "default" plus the number.
        string str = img.sprite.name;
        int len = str.Length;
        int num = int.Parse(str.Substring(len - 1, 1));

        bool flag = false;
        // Right and visible: input closes and true is returned. Wrong and visible: the digit
        // shakes and is hidden. Not visible: false with no effect.
        if (num == mNum1 && img.enabled)
        {
            closeInputBox();
            flag = true;
        }

        if (!flag && img.enabled)
        {
            StartCoroutine(TPlayErr(img));
        }

        return flag;

    }
    IEnumerator TPlayErr(Image inputnum)
    {
        AddAndSubStr.mTransform.playErrSound();
        //震动变量
        for (float f = 0f; f < 1f; f += 0.1f)
        {
            // The angle follows 20·sin(2πf), one full swing to +20° and -20° over the steps. The
            // digit is then straightened and hidden, so getIsShowNum turns false until a new
            // number is set.
            inputnum.transform.localEulerAngles = new Vector3(0, 0, 20 * Mathf.Sin(f * Mathf.PI * 2));
            yield return new WaitForSeconds(0.01f);
        }
        inputnum.transform.localEulerAngles = Vector3.zero;
        inputnum.enabled = false;
    }
}

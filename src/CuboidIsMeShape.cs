/*
 * Sets up a shape sprite with a shadow and a 150x240 BoxCollider2D at a stored home position, then
 * reacts to game events on it. markLine toggles a red radial-fill mark over the shape, playErr
 * rocks it, and both play sounds through CuboidIsMeCtr.mTransform. setData must run first, because
 * setToDefPos, closeShadow and closeBox use the shadow and collider it creates.
 * CuboidIsMeSpine.addShape later disables the collider and reparents the shape.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新增的形状
/// </summary>
public class CuboidIsMeShape : MonoBehaviour {

    public int mID;

    public static CuboidIsMeShape gSelect { get; set; }

    public Vector3 mDefPos { get; set; }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    Image shadow { get; set; }

    BoxCollider2D box { get; set; }

    public void setData(int _id, Vector3 _pos)
    {
        mDefPos = _pos;
        mID = _id;
        // Picks a random sprite variant; for example, a result of 1 with id 2 loads the sprite
        // "shape_2_1".
        int mIndex = Common.GetRandValue(1, 4);

        // The shadow is created before the shape image, so it is an earlier sibling and UGUI draws
        // it behind the shape.
        shadow = UguiMaker.newImage("shadow", this.transform, "cuboidisme_sprite", "shape_shadow");
        Vector3 shadowPos = new Vector3(39f, -57f, 0);
        if (mID == 2)
        {
            shadowPos = new Vector3(0, -90, 0f);
        }
        else if (mID == 3)
        {
            shadowPos = new Vector3(0, -90, 0f);
        }
        shadow.transform.localPosition = shadowPos;
        shadow.rectTransform.sizeDelta = new Vector2(214, 94);

        var shape = UguiMaker.newImage("bg", this.transform, "cuboidisme_sprite", "shape_" + mID + "_" + mIndex);
        box = gameObject.AddComponent<BoxCollider2D>();
        // getSacleNum reads this size back. 150x240 matches none of its cases, so marks are drawn
        // at scale 1.5.
        box.size = new Vector2(150, 240);

        setToDefPos();
    }

    Image mMarkLine { get; set; }

    public bool isMark { get; set; }

    public void markLine()
    {
        if (isMark)
        {
            mMarkLine.enabled = false;
            isMark = false;
            CuboidIsMeCtr.mTransform.playCleanMarkSound();
        }
        else
        {
            // The mark image is created on the first mark only; later marks re-enable and refill
            // the same image.
            if (null == mMarkLine)
            {
                mMarkLine = UguiMaker.newImage("markLine", this.transform, "cuboidisme_sprite", "draw");
                mMarkLine.color = new Color(1, 0, 0, 1);
                mMarkLine.transform.localScale = Vector3.one * getSacleNum();
                mMarkLine.type = Image.Type.Filled;
                mMarkLine.fillOrigin = (int)Image.Origin360.Top;
                mMarkLine.fillMethod = Image.FillMethod.Radial360;
            }
            CuboidIsMeCtr.mTransform.playMarkSound();
            mMarkLine.enabled = true;
            mMarkLine.fillAmount = 0;
            StartCoroutine(TMark());
            isMark = true;
        }
    }

    float getSacleNum()
    {
        float scale = 1.5f;
        BoxCollider2D box = this.gameObject.GetComponent<BoxCollider2D>();
        if (box.size.x == 100 && box.size.y == 100)
        {
            scale = 0.7f;
        }
        else if (box.size.x == 150 && box.size.y == 150)
        {
            scale = 1.0f;
        }
        else if (box.size.x == 100 && box.size.y == 150)
        {
            scale = 0.8f;
        }
        else if (box.size.x == 100 && (int)box.size.y == 140)
        {
            scale = 0.8f;
        }
        return scale;
    }

    IEnumerator TMark()
    {
        // Fills in ten steps of 0.1, with at least 0.01 s between them. The float sum can stop
        // just short of 1, so the fill is set to 1 afterwards.
        for (float i = 0; i < 1; i += 0.1f)
        {
            mMarkLine.fillAmount = i;
            yield return new WaitForSeconds(0.01f);
        }
        mMarkLine.fillAmount = 1;
    }

    public void closeBox()
    {
        box.enabled = false;
    }

    public void setToDefPos()
    {
        this.transform.localPosition = mDefPos;
        showShadow();
    }

    public void closeShadow()
    {
        shadow.enabled = false;
    }

    public void showShadow()
    {
        shadow.enabled = true;
    }

    public void playErr()
    {
        StartCoroutine(TPlayErr());
    }

    IEnumerator TPlayErr()
    {
        CuboidIsMeCtr.mTransform.playErrSound();
        // Runs one full sine period: the shape tilts to +20 degrees, back through 0 to -20,
        // returns, and is then reset to upright.
        for (float i = 0; i < 1; i += 0.1f)
        {
            this.transform.localEulerAngles = new Vector3(0, 0, 20 * Mathf.Sin(i * Mathf.PI * 2f));
            yield return new WaitForSeconds(0.01f);
        }
        this.transform.localEulerAngles = Vector3.zero;
    }

}

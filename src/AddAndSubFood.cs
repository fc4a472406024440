/*
 * A draggable food item that remembers a home position and its parent and can tween back to them.
 * setData builds its images and records the home. setToDefPos puts it back under that parent and
 * shows its shadow. resetDef gives it a new home under its current parent without the shadow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class AddAndSubFood : MonoBehaviour
{
    public static AddAndSubFood gSelect { get; set; }


    public string mSprite{ get; set; }

    public bool mIsLine{ get; set; }

    public GameObject gParent;

    public Vector3 mDefPos;

    void Start()
    {

    }

    void Update()
    {

    }
    BoxCollider2D box
    {
        get;
        set;
    }
    Image shadow{ get; set; }

    public void setData(string foodsSprite, Vector3 _pos, float _scale = 1f, bool isBox = false, bool isLine = false)
    {
        mDefPos = _pos;
        mSprite = foodsSprite;
        mIsLine = isLine;

        // Outline ("_line") items get no shadow object, so later shadow calls do nothing for them.
        // A normal item's shadow is created and then hidden at once.
        if (isLine)
        {
            mSprite += "_line";
        }
        else
        {
            shadow = UguiMaker.newImage("shadow", transform, "addandsub_sprite", mSprite + "_shadow");
            shadow.transform.localScale = Vector3.one * _scale;
        }

        closeShadow();

        Image img = UguiMaker.newImage("food", transform, "addandsub_sprite", mSprite);
        img.transform.localScale = Vector3.one * _scale;

        // The parent at setup is kept as the home parent. setToDefPos reparents to it, because the
        // item may have been moved under another object while dragged.
        gParent = transform.parent.gameObject;
        transform.localPosition = mDefPos;

        if (isBox)
        {
            box = this.gameObject.AddComponent<BoxCollider2D>();
            box.size = new Vector2(95, 80);
        }

    }
    public void closeShadow()
    {
        if (null != shadow)
        {
            shadow.enabled = false;
        }
    }
    public void showShadow()
    {
        if (null != shadow)
        {
            shadow.enabled = true;
        }
    }
    public void setBox()
    {
        if (null == box)
        {
            // Adds the 95x80 collider only if setData did not already, otherwise re-enables it, so
            // repeated calls never stack colliders.
            box = this.gameObject.AddComponent<BoxCollider2D>();
            box.size = new Vector2(95, 80);
        }
        else
        {
            box.enabled = true;
        }
    }
    public void resetDef(Vector3 _pos)
    {
        mDefPos = _pos;
        gParent = transform.parent.gameObject;
        StartCoroutine(TToDef(false));
    }
    public void setToDefPos()
    {
        Debug.Log("setToDefPos name : " + name);
        transform.parent = gParent.transform;
        StartCoroutine(TToDef(true));
    }

    IEnumerator TToDef(bool isshowShadow)
    {
        Vector3 pos1 = transform.localPosition;
        Vector3 pos2 = mDefPos;
        // Twenty steps of 0.05 toward mDefPos, then a final snap. On level 1 the scale is also
        // reset to one.
        for (float f = 0; f < 1f; f += 0.05f)
        {
            transform.localPosition = Vector3.Lerp(pos1, pos2, f);
            yield return new WaitForSeconds(0.01f);
        }
        if (AddAndSubStr.mTransform.mGuanka.guanka == 1)
        {
            transform.localScale = Vector3.one;
        }
        transform.localPosition = pos2;
        if (isshowShadow)
        {
            showShadow();
        }
    }

}

/*
 * A clickable number slot: init stores the expected number and builds a coloured background plus a
 * hidden digit image, setNum shows a chosen digit, and checkOk compares it with the expected one,
 * shaking and clearing a wrong digit that is still visible.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;


public class AntHomeHouthNum : MonoBehaviour
{
    public int mokNum;

    public AntHomeHouthNum()
    {
    }
    public static AntHomeHouthNum gSelect { get; set; }

    private int currNum { get; set; }
    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {

    }
    private Image text { get; set; }


    public void init(int _mark)
    {
        mokNum = _mark;
        Image bg = UguiMaker.newImage("bg", transform, "anthome_sprite", "numbg");
        bg.color = new Color(214 / 255f, 113 / 255f, 113 / 255f);
        text = UguiMaker.newImage("num", transform, "public", "default" + 0);
        text.transform.localScale = Vector3.one * 0.2f;
        text.enabled = false;
        BoxCollider2D collider = gameObject.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(90, 90);
    }

    public void setNum(int _num)
    {
        currNum = _num;
        text.sprite = ResManager.GetSprite("public", "default" + currNum);
        text.enabled = true;
    }
    public void cleanNum()
    {
        text.enabled = false;
    }


    public bool isShowText()
    {
        return text.enabled;
    }
    /// <summary>
    /// Compares the last number given to setNum, even if cleanNum has since hidden it; only a wrong
    /// digit still on screen plays the error shake.
    /// </summary>
    public bool checkOk()
    {
        bool ok = false;
        if (currNum == mokNum)
        {
            ok = true;
        }



        if (!ok)
        {
            if (text.enabled)
            {
                StartCoroutine(TPlayErr());
            }
        }
        return ok;
    }

    IEnumerator TPlayErr()
    {
        AntHomeCtr.mTransform.playErrSound();
        // About ten steps of 0.01 s each; sin(4πi)·30 swings the digit through two full cycles
        // between +30 and −30 degrees before the rotation is reset and the digit hidden.
        for (float i = 0; i < 1; i += 0.1f)
        {
            text.transform.localEulerAngles = new Vector3(0, 0, Mathf.Sin(Mathf.PI * 4 * i) * 30);
            yield return new WaitForSeconds(0.01f);
        }
        text.transform.localEulerAngles = Vector3.zero;
        cleanNum();
    }
}

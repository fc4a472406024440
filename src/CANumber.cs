/*
 * A cell in a number grid that either shows its value as digit sprites and is locked, or is left
 * blank, tinted and given a collider on layer 11 so it can be clicked. CInit makes that choice
 * from the number and the _is11 flag. Init is a simpler path that draws only the ones digit. check
 * holds the value of shown cells and stays -1 for blank ones, and CtrlShake wobbles the cell while
 * blocking repeat shakes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class CANumber : MonoBehaviour
{
    private int num;
    /// <summary>
    /// Stays -1 until a value is shown; it is then set to 1 or to num for displayed cells.
    /// </summary>
    public int check = -1;
    private bool isShake = false;
    private bool is11;
    private UnityEngine.Vector3 pos0 = new Vector3(-30,0,0);
    private UnityEngine.Vector3 pos1 = new Vector3(20,0,0);
    RectTransform mRtran;
    Image img{get;set;}
    Image numImg1{get;set;}
    Image numImg2{get;set;}
    BoxCollider bc{get;set;}
    void OnEnable()
    {
        if(img == null)
        {
            img = GetComponent<Image>();
        }
    }

    public void Init(int _num)
    {
        num = _num;
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        if(num == 1)
        {
            check = 1;
        }
        Vector3 tempPos = Vector3.zero;
        // Only the ones digit is drawn, so 12 shows 2; check becomes 1 only for the value 1.
        int _num = num % 10;
        Image temp = UguiMaker.newImage("",transform,"canyonadventure_sprite",_num+"",false,LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(temp.gameObject,transform,_num+"",tempPos,new Vector3(1.8f,2f,0));
    }

    // num 代表数字
    // _is11 代表是否是第一题
    public void CInit(int _num = 0,bool _is11 = false )
    {
        num = _num;
        is11 = _is11;
        StartCoroutine(CTInit());
    }

    IEnumerator CTInit()
    {
        yield return new WaitForSeconds(0.1f);
        // Values 2 to 9 become clickable blanks; none of the branches below draws a digit for
        // them.
        if(num > 1  &&  num < 10)
        {
            img.color = new Color32(239,255,208,255);
            mRtran = gameObject.GetComponent<RectTransform>();
            bc = gameObject.AddComponent<BoxCollider>();
            bc.center = Vector3.zero;
            bc.size = mRtran.sizeDelta;
            gameObject.layer = 11;
        }
        Vector3 tempPos1 = Vector3.zero;
        Vector3 tempPos2 = Vector3.zero;
        int _num = num;
        if (num >= 10)
        {
            // Outside the first question, every value from 10 up is shown and locked. In the first
            // question, 10 instead becomes a clickable blank and only values above 10 are shown;
            // for example, 15 draws 1 at x -30 and 5 at x 20.
            if(!is11)
            {
                check = num;
                tempPos1 = new Vector3(-30,0,0);
                tempPos2 = new Vector3(20,0,0);
                _num = num / 10;
                numImg1 = UguiMaker.newImage("",transform,"canyonadventure_sprite",_num+"",false,LoadResourcesEnum.Ab);
                UguiMaker.InitGameObj(numImg1.gameObject,transform,_num+"",tempPos1,new Vector3(1.8f,2f,0));
                _num = num % 10;
                numImg2 = UguiMaker.newImage("",transform,"canyonadventure_sprite",_num+"",false,LoadResourcesEnum.Ab);

                UguiMaker.InitGameObj(numImg2.gameObject,transform,_num+"",tempPos2,new Vector3(1.8f,2f,0));
                this.enabled = false;
            }
            else
            {
                if(num > 10)
                {
                    check = num;
                    tempPos1 = new Vector3(-30,0,0);
                    tempPos2 = new Vector3(20,0,0);
                    _num = num / 10;
                    numImg1 = UguiMaker.newImage("",transform,"canyonadventure_sprite",_num+"",false,LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(numImg1.gameObject,transform,_num+"",tempPos1,new Vector3(1.8f,2f,0));
                    _num = num % 10;
                    numImg2 = UguiMaker.newImage("",transform,"canyonadventure_sprite",_num+"",false,LoadResourcesEnum.Ab);

                    UguiMaker.InitGameObj(numImg2.gameObject,transform,_num+"",tempPos2,new Vector3(1.8f,2f,0));
                    this.enabled = false;
                }
                if(num == 10)
                {
                    img.color = new Color32(239,255,208,255);
                    mRtran = gameObject.GetComponent<RectTransform>();
                    bc = gameObject.AddComponent<BoxCollider>();
                    bc.center = Vector3.zero;
                    bc.size = mRtran.sizeDelta;
                    gameObject.layer = 11;
                }
            }
        }
        else
        {
            // 1 is shown as a single centred digit and locked; 0 and negative values get neither a
            // digit nor a collider.
            if(num == 1)
            {
                check = 1;
                _num = 1;
                numImg2 = UguiMaker.newImage("",transform,"canyonadventure_sprite",_num+"",false,LoadResourcesEnum.Ab);

                UguiMaker.InitGameObj(numImg2.gameObject,transform,_num+"",Vector3.zero,new Vector3(1.8f,2f,0));
                this.enabled = false;
            }
        }
    }

    #region 数字晃动
    public void CtrlShake()
    {
        if(!isShake)
        {
            StartCoroutine(Shake());
        }
    }
    IEnumerator Shake()
    {
        // Turning off raycastTarget and setting isShake keep the cell from being clicked or shaken
        // again until the wobble ends.
        img.raycastTarget = false;
        isShake = true;
        yield return new WaitForSeconds(0.1f);
        float p =0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 initEular = transform.localEulerAngles;
        float A = 10f;
        for (float i = 0; i <= 1; i += 0.08f)
        {
            // sin(4πi) over i from 0 to 1 gives two full swings of up to 10 degrees to each side.
            // The rotation is then reset to zero, not to the starting angle.
            p = Mathf.Sin(4*Mathf.PI*i);
            initEular.z = A * p;
            transform.localEulerAngles = initEular;
            yield return wf;
        }
        transform.localEulerAngles = Vector3.zero;
        img.raycastTarget = true;
        isShake = false;
    }
    #endregion
}

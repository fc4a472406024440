/*
 * Checks whether a dragged puzzle shape sits on free cells and, if not, flashes the bad cells and
 * slides the shape back home. Start records the home position, scale and child colliders. Check
 * raycasts from the camera through each child cell, then either reports success to one
 * SquarePuzzleCtrl handler or runs Shine, whose end calls CtrlBack. The colliders stay off from
 * the start of Check or BackPos until the shape is home again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 是否需要回归 是否放对格子的判断
/// </summary>
public class SPShape : MonoBehaviour
{
    [HideInInspector]
    public Vector3 backpos0 = Vector3.zero;

    [HideInInspector]
    public Transform backPar { get; set; }
    private BoxCollider[] bcs { get; set; }
    private List<BoxCollider> gridbox = new List<BoxCollider>();
    /// <summary>
    /// 碰到的box集合
    /// </summary>
    private List<Image> imgList = new List<Image>();

    Vector3 scale = Vector3.one;
    void Start()
    {
        backPar = transform.parent;
        backpos0 = transform.localPosition;
        // Check and BackPos read these colliders, so Start must have run before either is called.
        bcs = GetComponentsInChildren<BoxCollider>();
        scale = transform.localScale;
    }

    /// <summary>
    /// 回归
    /// </summary>
    public void CtrlBack()
    {
        StartCoroutine(BackPos());
    }

    IEnumerator BackPos()
    {
        SetBoxNo();
        transform.localScale = scale;
        SquarePuzzleCtrl.gInstanse.mSound.PlayShortDefaultAb("ErrorBack",1);
        Vector3 dir = backpos0 - transform.localPosition;
        Vector3 tar = backpos0;
        dir = Vector3.Normalize(dir);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 _init = transform.localPosition;
        float speed = 40;
        while (true)
        {
            _init = _init + dir * speed;
            // The shape moves 40 units per 0.01 s step and snaps once it is within 40: from 100
            // units away it steps to 60, then to 20, then snaps home.
            if (Vector3.Distance(tar, transform.localPosition) <= speed)
            {
                transform.localPosition = tar;
                break;
            }
            else { transform.localPosition = _init; }

            yield return wf;
        }
        // The colliders come back only after the shape is home.
        SetBoxYes();
        yield break;
    }

    private void SetBoxNo()
    {
        for (int i = 0; i < bcs.Length; i++)
        {
            bcs[i].enabled = false;
        }
    }

    private void SetBoxYes()
    {
        for (int i = 0; i < bcs.Length; i++)
        {
            bcs[i].enabled = true;
        }
    }

    /// <summary>
    /// 检测 是否碰到box 
    /// </summary>
    public void Check()
    {
        SetBoxNo();
        imgList.Clear();
        for (int i = 0; i < bcs.Length; i++)
        {
            Transform tempCenter = bcs[i].transform;
            Vector3 pos = Camera.main.WorldToScreenPoint(tempCenter.position);
            pos.z = 0;
            Ray ray = Camera.main.ScreenPointToRay(pos);
            RaycastHit hit;
            // A cell passes only when its ray hits layer 11 and not layer 10; missing layer 11, or
            // also hitting layer 10, marks it for flashing.
            if (Physics.Raycast(ray, out hit, 1000, 1 << 11))
            {
                if (Physics.Raycast(ray, out hit, 1000, 1 << 10))
                {
                    Image o = tempCenter.GetComponent<Image>();
                    imgList.Add(o);
                }
            }
            else
            {
                Image o = tempCenter.GetComponent<Image>();
                imgList.Add(o);
            }
        }
        if (imgList.Count > 0)
        {
            SquarePuzzleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-6-8-5" + ApkInfo.GetTipsLastName(), 1, true);
            CtrlShine();
        }
        else
        {
            SetBoxYes();
            // Success is reported to only one handler: SP1 if set, else SP1_2, else SP2.
            if (SquarePuzzleCtrl.gInstanse.SP1 != null)
            {
                SquarePuzzleCtrl.gInstanse.SP1.CallBack();
            }
            else if (SquarePuzzleCtrl.gInstanse.SP1_2 != null)
            {
                SquarePuzzleCtrl.gInstanse.SP1_2.CallBack();
            }
            else
            {
                SquarePuzzleCtrl.gInstanse.SP2.CallBack();
            }
        }
    }

    private void CtrlShine()
    {
        StartCoroutine(Shine());
    }

     IEnumerator Shine()
    {
        WaitForSeconds wfs = new WaitForSeconds(0.2f);
        // Six toggles, an even count, leave each flashed image enabled or disabled as it was,
        // after about 1.2 seconds.
        for (int i = 0;i<6;i++)
        {
            for(int j =0;j< imgList.Count;j++)
            {
                imgList[j].enabled = !(imgList[j].enabled);
            }
            yield return wfs;
        }
        CtrlBack();
    }
}

/*
 * Places four corner markers for a shape and later makes them blink before passing control on.
 * TInit creates the corners one every 0.1 s, fully transparent, at positions chosen by the prefix
 * of this object's name, then calls CtrlClick on the shared controller's TF. CornerBlink flashes
 * each corner in turn and leaves it opaque. It then sends the TrNumber out and, one second later,
 * starts the collapse on the parent Trapezoid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

public class TrapCorner : MonoBehaviour
{
    Image img { get; set; }

    public void Init()
    {
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        List<Vector3> posList = InitPos();
        for (int i = 1; i <= 4; i++)
        {
            img = UguiMaker.newImage("cr", transform, "trapezoidfeature_sprite","corner");
            // Corners are named cr1 to cr4 and take entries 0 to 3 of the position list.
            UguiMaker.InitGameObj(img.gameObject, transform, "cr" + i.ToString(), posList[i - 1], Vector3.one);
            // The single sprite is turned for each corner: corner 1 is rotated 180° about z,
            // corner 2 is mirrored about y, corner 3 is left as is, and corner 4 is both mirrored
            // and rotated.
            if (i == 1)
            {
                img.rectTransform.localEulerAngles = new Vector3(0, 0, 180);
            }
            else if (i == 2)
            {
                img.rectTransform.localEulerAngles = new Vector3(0, 180, 0);
            }else if (i == 4)
            {
                img.rectTransform.localEulerAngles = new Vector3(0, 180, 180);
            }
            img.color = new Color(1f, 1f, 1f, 0f);
            yield return wfs;
        }
        TrapezoidFeatureCtrl.gInstanse.TF.CtrlClick();
    }

    List<Vector3> InitPos()
    {
        List<Vector3> tempList = new List<Vector3>();
        // The text before the first '_' selects the layout: "c", "r" or "e". Any other prefix
        // returns an empty list.
        string li = name.Split('_')[0];
        switch (li)
        {
            case "c":
                List<Vector3> posList = new List<Vector3>();
                posList.Add(new Vector3(-211f, -110));
                posList.Add(new Vector3(-135f, 110));
                posList.Add(new Vector3(57f, 110));
                posList.Add(new Vector3(210f, -110));
                tempList = posList;
                break;
            case "r":
                posList = new List<Vector3>();
                posList.Add(new Vector3(-146f, -110));
                posList.Add(new Vector3(-146f, 110));
                posList.Add(new Vector3(4f, 110));
                posList.Add(new Vector3(146f, -110));
                tempList = posList;
                break;
            case "e":
                posList = new List<Vector3>();
                posList.Add(new Vector3(-208f, -110));
                posList.Add(new Vector3(-150f, 110));
                posList.Add(new Vector3(146f, 110));
                posList.Add(new Vector3(210f, -110));
                tempList = posList;
                break;
            default:
                break;
        }
        return tempList;
    }

    public void CtrlCornerBlink()
    {
        StartCoroutine(CornerBlink());
    }

    IEnumerator CornerBlink()
    {
        yield return new WaitForSeconds(0.1f);
        float p = 0f;
        float _a = 0f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // GetComponentsInChildren also returns an Image on this object itself, if it has one.
        Image[] imgs = transform.GetComponentsInChildren<Image>();
        for (int i = 0; i < imgs.Length; i++)
        {
            img = imgs[i];
            Color32 c = img.color;
            for (float j = 0; j <= 1f; j += 0.04f)
            {
                // |sin(4πj)| makes four pulses as j goes from 0 to 1 in 0.04 steps. Each corner
                // fades in and out four times before being set fully opaque.
                p = Mathf.Abs(Mathf.Sin(Mathf.PI * 4 * j));
                _a = 255 * p;
                c.a = (byte)_a;
                img.color = c;
                yield return wf;
            }
            c.a = 255;
            img.color = c;
        }
        // The TrNumber is searched under the grandparent, so it must share that ancestor with this
        // corner group.
        TrNumber rn = transform.parent.parent.GetComponentInChildren<TrNumber>();
        rn.CtrlOut();
        yield return new WaitForSeconds(1f);
        Trapezoid tp = transform.GetComponentInParent<Trapezoid>();
        tp.CtrlHCollapse();
    }
}

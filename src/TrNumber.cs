/*
 * Builds a row of three number images, slides the row into place and later moves it off screen.
 * TInit creates the images and then calls CtrlEnter. NumEnter saves the start position in init,
 * moves to (83, -318) and calls EnterFinish on the shared controller. MoveDown and MoveOut both
 * drop the row to y = -480 and then jump back to init, so they rely on NumEnter having run first;
 * MoveDown then enters again, MoveOut does not. Scale pulses any transform it is given.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TrNumber : MonoBehaviour
{
    Vector3 target = Vector3.zero;
    Vector3 init = Vector3.zero;

    public void Init()
    {
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        yield return new WaitForSeconds(.1f);
        WaitForSeconds wf = new WaitForSeconds(.1f);
        List<int> numList = new List<int>() { 1, 2, 5 };
        numList = Common.BreakRank(numList);

        // With three entries the remainder is 0, 1 or 2. One of 1, 2 and 5 is kept and joined by 3
        // and 4 before the list passes through BreakRank again.
        int _index = Random.Range(101, 1001) % numList.Count;
        int num = numList[_index];
        numList.Clear();
        numList.Add(num);
        numList.Add(3); numList.Add(4);
        numList = Common.BreakRank(numList);

        // Images sit 240 units apart, at x = -240, 0 and 240.
        float initX = -240f;
        for (int i = 0; i < numList.Count; i++)
        {
            Image numImg = UguiMaker.newImage(string.Empty, transform, "trapezoidfeature_sprite", numList[i].ToString());
            UguiMaker.InitGameObj(numImg.gameObject, transform, numList[i].ToString(), new Vector3(initX + i * 240, 0), Vector3.one);
            numImg.SetNativeSize();
            // The collider takes the sprite's native size, so it matches the visible image.
            BoxCollider bc = numImg.gameObject.AddComponent<BoxCollider>();
            bc.center = Vector3.zero;
            bc.size = numImg.rectTransform.sizeDelta;
            yield return wf;
        }
        CtrlEnter();
    }

    public void CtrlEnter()
    {
        StartCoroutine(NumEnter());
    }

    IEnumerator NumEnter()
    {
        yield return new WaitForSeconds(0.1f);
        TrapezoidFeatureCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float p = 0f;
        init = transform.localPosition;
        target = new Vector3(83f, -318f, 0f);
        for (float i = 0; i <= 1f; i += 0.05f)
        {
            p = Mathf.Sin((Mathf.PI / 2) * i);
            transform.localPosition = Vector3.Lerp(init, target, p);
            yield return wf;
        }
        transform.localPosition = target;
        TrapezoidFeatureCtrl.gInstanse.TF.EnterFinish();
    }

    public void CtrlDown()
    {
        StartCoroutine(MoveDown());
    }

    IEnumerator MoveDown()
    {
        // The one-second pause runs before the "out" sound and the slide down.
        yield return new WaitForSeconds(1f);
        TrapezoidFeatureCtrl.gInstanse.mSound.PlayShortDefaultAb("out");
        float p = 0f;
        Vector3 _init = transform.localPosition;
        Vector3 _target = new Vector3(83f, -480f, 0f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0; i <= 1f; i += 0.08f)
        {
            p = Mathf.Sin((Mathf.PI / 2) * i);
            transform.localPosition = Vector3.Lerp(_init, _target, p);
            yield return wf;
        }
        // After sliding down, the row returns to the position saved by the last NumEnter, ready to
        // slide in again.
        transform.localPosition = init;
        CtrlEnter();
    }

    public void CtrlOut()
    {
        StartCoroutine(MoveOut());
    }

    IEnumerator MoveOut()
    {
        yield return new WaitForSeconds(1f);
        float p = 0f;
        Vector3 _init = transform.localPosition;
        Vector3 _target = new Vector3(83f, -480f, 0f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0; i <= 1f; i += 0.08f)
        {
            p = Mathf.Sin((Mathf.PI / 2) * i);
            transform.localPosition = Vector3.Lerp(_init, _target, p);
            yield return wf;
        }
        transform.localPosition = init;
    }


    public void CtrlScale(Transform temp)
    {
        StartCoroutine(Scale(temp));
    }


    IEnumerator Scale(Transform _temp)
    {
        yield return new WaitForSeconds(.5f);
        float p = 0f;
        float A = .3f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0; i <= 1f; i += 0.02f)
        {
            // sin(πi²) rises from 0 to 1 at i ≈ 0.71 and falls back near 0 at i = 1, so the scale
            // grows to 1.3 and settles at 1.
            p = Mathf.Sin(Mathf.PI * i * i);
            _temp.localScale = Vector3.one * (1 + A * p);
            yield return wf;
        }
        _temp.localScale = Vector3.one;
    }

}

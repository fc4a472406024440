/*
 * Animates one shape sprite in a UI puzzle: it fades and slides the shape in, bounces it, shakes
 * it, returns it to a home point and sways balloon or lantern items. There are two setup paths.
 * Init builds the Image and BoxCollider itself and then runs Enter, while SCtrlEnter reuses
 * components already on the object and runs SEnter. Each entry animation reports to the shared
 * OvalCtrl.gInstanse, through OVF.EnterFinish or OVS.EnterFinish. Enter records its landing point
 * in back, and CtrlBack returns there with the collider off until the shake that follows turns it
 * on again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OvalShape : MonoBehaviour
{
    private Image img { get; set; }

    private string shape { get; set; }

    /// <summary>
    /// Set true only at the end of SEnter; no method in this class reads it.
    /// </summary>
    [HideInInspector]
    public bool isStop = false;

    private BoxCollider bc { get; set; }

    /// <summary>
    /// Landing point written by Enter and used by BackPos; it stays zero if Enter never ran.
    /// </summary>
    private Vector3 back = Vector3.zero;

    public void Init(string _na)
    {
        StartCoroutine(TInit(_na));
    }

    IEnumerator TInit(string _na)
    {
        yield return new WaitForSeconds(0.1f);
        shape = _na;
        // _na is both the object name and the shape key, and shape later picks the collider size
        // and the tip clip.
        img = UguiMaker.newImage(_na, transform, "oval_sprite", shape, false, LoadResourcesEnum.Ab);

        UguiMaker.InitGameObj(img.gameObject, transform, _na, Vector3.zero, Vector3.one);

        // Alpha starts at 0 so Enter can fade the image in.
        Color32 c = img.color;
        c.a = 0;
        img.color = c;

        CtrlEnter();
        // The shape "oval" gets a 270 by 190 collider on layer 10, and every other shape gets a
        // 270 by 270 square on layer 11.
        if (shape == "oval")
        {
            bc = gameObject.AddComponent<BoxCollider>();
            bc.center = Vector3.zero;
            bc.size = new Vector3(270, 190, 0);
            gameObject.layer = 10;
        }
        else
        {
            bc = gameObject.AddComponent<BoxCollider>();
            bc.center = new Vector3(0, 0, 0);
            bc.size = new Vector3(270, 270, 0);
            gameObject.layer = 11;
        }
    }

    public void CtrlEnter()
    {
        StartCoroutine(Enter());
    }

    IEnumerator Enter()
    {
        yield return new WaitForSeconds(0.1f);
        OvalCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float p = 0f;
        Vector3 init = transform.localPosition;
        Vector3 target = transform.localPosition;
        // The direction comes from the start position: x exactly 800 slides to x 350, otherwise y
        // exactly 600 slides to y 20, and any other start only fades in place.
        if (target.x == 800)
        {
            target.x = 350;
        }
        else if (target.y == 600)
        {
            target.y = 20;
        }
        Color32 c = new Color32(255, 255, 255, 0);
        // About 25 steps of 0.01 s with ease-out p = sin(πi/2). At i = 0.5, p ≈ 0.71, so the shape
        // is 71% of the way there with alpha about 71; alpha peaks at 100 here and jumps to 255
        // after the loop.
        for (float i = 0f; i <= 1f; i += 0.04f)
        {
            p = Mathf.Sin(Mathf.PI / 2 * i);
            transform.localPosition = Vector3.Lerp(init, target, p);
            c.a = (byte)Mathf.Lerp(0, 100, p);
            img.color = c;
            yield return wf;
        }

        transform.localPosition = target;
        back = target;
        c.a = (byte)255;
        img.color = c;
        string tip = "game-tips2-4-3-1" + ApkInfo.GetTipsLastName();
        if (shape == "oval")
        {
            tip = "game-tips2-4-3-2" + ApkInfo.GetTipsLastName();
        }

        OvalCtrl.gInstanse.mSound.PlayTipDefaultAb(tip, 1f, false);
        float wait = OvalCtrl.gInstanse.mSound.mComSoundTip.clip.length;
        OvalCtrl.gInstanse.OVF.rkb.TipSpeak(wait, false);
        float A = 0.2f;
        for (float i = 0f; i <= 1f; i += 0.04f)
        {
            // |sin(2πi)| over i from 0 to 1 makes two bumps, so the scale swells to 1.2 and back
            // twice.
            p = Mathf.Abs(Mathf.Sin(2 * Mathf.PI * i));
            transform.localScale = Vector3.one * (1 + p * A);
            yield return wf;
        }

        OvalCtrl.gInstanse.OVF.EnterFinish();
    }

    public void SCtrlEnter(Vector3 _tar)
    {
        // Picks up the Image and collider already on the object instead of creating them as TInit
        // does.
        img = GetComponent<Image>();
        bc = GetComponent<BoxCollider>();
        StartCoroutine(SEnter(_tar));
    }

    IEnumerator SEnter(Vector3 _target)
    {
        yield return new WaitForSeconds(0.1f);
        // With the pivot at top centre, _target places the image's top edge.
        img.rectTransform.pivot = new Vector2(0.5f, 1f);
        float p = 0f;
        Vector3 init = transform.localPosition;
        Color32 c = new Color32(255, 255, 255, 0);
        for (float i = 0f; i <= 1f; i += 0.04f)
        {
            p = Mathf.Sin(Mathf.PI / 2 * i);
            img.rectTransform.anchoredPosition3D = Vector3.Lerp(init, _target, p);
            c.a = (byte)Mathf.Lerp(0, 255, p);
            img.color = c;
            // Yielding 1 waits one frame per step, so this slide depends on frame rate, unlike the
            // 0.01 s waits elsewhere.
            yield return 1;
        }

        c.a = (byte)255;
        img.color = c;
        isStop = true;

        OvalCtrl.gInstanse.OVS.EnterFinish();
        img.rectTransform.anchoredPosition = _target;
        if (name.Contains("balloon") || name.Contains("lantern"))
        {
            CtrlBlowBallon();
        }
    }

    public void CtrlShake()
    {
        OvalCtrl.gInstanse.mSound.PlayShortDefaultAb("shapeShake");
        // StopAllCoroutines cancels any running entry, return or sway, so two rotations never
        // fight over localEulerAngles.
        StopAllCoroutines();
        StartCoroutine(Shake());
    }

    IEnumerator Shake()
    {
        yield return new WaitForSeconds(0.1f);
        transform.localEulerAngles = Vector3.zero;
        float p = 0f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 initEular = transform.localEulerAngles;
        float A = 10f;
        // sin(4πi) over about 13 steps of 0.08 gives two full swings of ±10 degrees before the
        // rotation resets to zero.
        for (float i = 0f; i <= 1f; i += 0.08f)
        {
            p = Mathf.Sin(4 * Mathf.PI * i);
            initEular.z = A * p;
            transform.localEulerAngles = initEular;
            yield return wf;
        }

        transform.localEulerAngles = Vector3.zero;
        // Turns back on the collider that BackPos turned off.
        bc.enabled = true;
    }

    public void SCtrlShake()
    {
        OvalCtrl.gInstanse.mSound.PlayShortDefaultAb("shapeShake");
        StopAllCoroutines();
        StartCoroutine(SShake());
    }

    IEnumerator SShake()
    {
        yield return new WaitForSeconds(0.1f);
        transform.localEulerAngles = Vector3.zero;
        float p = 0f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 initEular = transform.localEulerAngles;
        float A = 10f;
        for (float i = 0f; i <= 1f; i += 0.08f)
        {
            p = Mathf.Sin(4 * Mathf.PI * i);
            initEular.z = A * p;
            transform.localEulerAngles = initEular;
            yield return wf;
        }

        transform.localEulerAngles = Vector3.zero;
        bc.enabled = true;
        // SCtrlShake's StopAllCoroutines also ended any sway, so balloon and lantern objects
        // restart it here.
        if (name.Contains("balloon") || name.Contains("lantern"))
        {
            CtrlBlowBallon();
        }
    }

    public void CtrlBack()
    {
        StartCoroutine(BackPos());
    }

    IEnumerator BackPos()
    {
        bc.enabled = false;
        yield return new WaitForSeconds(0.1f);
        // If the shape is already at back, dir normalizes to zero, the check 0 <= 0 passes and the
        // loop exits at once.
        Vector3 dir = back - transform.localPosition;
        dir = Vector3.Normalize(dir);
        float speed = 15f;

        Vector3 _temp = transform.localPosition;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        while (true)
        {
            // Moves 15 units per 0.01 s step and stops within one step of back without snapping
            // onto it.
            if (Vector3.Distance(transform.localPosition, back) <=
              Vector3.Magnitude(dir * speed))
            {
                break;
            }

            _temp += dir * speed;
            transform.localPosition = _temp;
            yield return wf;
        }

        // CtrlShake's StopAllCoroutines also ends this coroutine, which does no harm only because
        // nothing follows.
        CtrlShake();
    }

    public void CtrlScale()
    {
        OvalCtrl.gInstanse.mSound.PlayTipDefaultAb(
           "game-tips2-4-3-2" + ApkInfo.GetTipsLastName(),
            1f,
            false
         );
        float a = OvalCtrl.gInstanse.mSound.mComSoundTip.clip.length;
        OvalCtrl.gInstanse.OVF.rkb.TipSpeak(a, false);
        StartCoroutine(Scale());
    }

    IEnumerator Scale()
    {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float p = 0f;
        float A = 0.5f;
        // transform.Find returns null if no child is named oval_P, and the first scale assignment
        // would then throw.
        var child = transform.Find("oval_P");
        // Holds the child at 1.5 times size for about 50 steps of 0.01 s, resets it, waits 1 s and
        // then calls OVF.CallFinish.
        for (float i = 0f; i <= 1f; i += 0.02f)
        {
            p = Mathf.Sin(Mathf.PI * i);
            child.localScale = Vector3.one * (1 + A);
            yield return wf;
        }

        child.localScale = Vector3.one;
        yield return new WaitForSeconds(1f);
        OvalCtrl.gInstanse.OVF.CallFinish();
    }


    public void CtrlBlowBallon()
    {
        StartCoroutine(BlowBallon());
    }

    IEnumerator BlowBallon()
    {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        WaitForSeconds wfs = new WaitForSeconds(0.02f);
        float p = 0f;
        // Integer Random.Range excludes its upper bound, so it gives 101 to 1000, and % 4 + 3
        // turns that into a sway of 3 to 6 degrees.
        float A = Random.Range(101, 1001) % 4 + 3;
        Vector3 eular = Vector3.zero;
        // Runs until StopAllCoroutines or disabling the object ends it; each pass is 100 steps of
        // 0.01 s holding two full swings.
        while (true)
        {
            for (float i = 0; i < 1f; i += 0.01f)
            {
                p = A * Mathf.Sin(4 * Mathf.PI * i);
                eular.z = p;
                transform.localEulerAngles = eular;
                yield return wf;
            }
        }
    }
}

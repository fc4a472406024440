/*
 * Drives one trapezoid figure through its teaching steps. Init builds an outline image with four
 * line children, renames the object to its shape letter plus "_P", and slides it into place. The
 * other methods shake the figure, blink its lines one by one, add a corner layer, and run a
 * horizontal split followed by a vertical split, each with spoken tips. The vertical split ends
 * the level by calling CallFinish on the controller's TrapF. Several methods rely on the first
 * child being the outline image and on the name starting with the letter, so InitTrapezoid must
 * run first.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Trapezoid : MonoBehaviour {

    private Image trap { get; set; } // corner
    private Image dash { get; set; } // up_line
    private TrapCorner tp { get; set; }
    private Transform th { get; set; } // hcollapse
    private Transform tv { get; set; } // vcollapse
    /// <summary>
    /// Shape letter: "c", "e" or "r". It selects sprite names and, for "r", mirrors the split
    /// images.
    /// </summary>
    private string shape { get; set; }

    // init shape
    public void Init() {
        StartCoroutine(TInit());
    }
    IEnumerator TInit() {
        // Waits 0.1 s, then builds the figure and slides it in.
        yield return new WaitForSeconds(0.1f);

        InitTrapezoid();
        RectEnterCtrl();
    }
    private void InitTrapezoid() {
        string[] ss = new string[3] { "c", "e", "r" };
        int id = (UnityEngine.Random.Range(101, 1001) % ss.Length);
        shape = ss[id];
        shape = "e";
        // Each case loads the outline sprite named after the letter. It then adds four line
        // images, numbered 1 to 4 with the letter as suffix, at native size as children; Blink
        // later walks those children.
        switch (shape) {
            case "c":
                trap = UguiMaker.newImage("c", transform, "trapezoidfeature_sprite", "c", false, LoadResourcesEnum.Ab);
                UguiMaker.InitGameObj(trap.gameObject, transform, "c_l", Vector3.zero, Vector3.one);

                // line
                for (int i = 1; i <= 4; i++) {
                    Image img = UguiMaker.newImage("line" + i.ToString(), trap.transform, "trapezoidfeature_sprite", "l" + i.ToString() + "_c", false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(img.gameObject, trap.transform, "l" + i.ToString() + "_c", Vector3.zero, Vector3.one);
                    img.SetNativeSize();
                }
                break;
            case "e":
                trap = UguiMaker.newImage("e", transform, "trapezoidfeature_sprite", "e", false, LoadResourcesEnum.Ab);
                UguiMaker.InitGameObj(trap.gameObject, transform, "e_l", Vector3.zero, Vector3.one);
                for (int i = 1; i <= 4; i++) {
                    Image img = UguiMaker.newImage("line" + i.ToString(), trap.transform, "trapezoidfeature_sprite", "l" + i.ToString() + "_e", false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(img.gameObject, trap.transform, "l" + i.ToString() + "_e", Vector3.zero, Vector3.one);
                    img.SetNativeSize();
                }
                break;
            case "r":
                trap = UguiMaker.newImage("r", transform, "trapezoidfeature_sprite", "r", false, LoadResourcesEnum.Ab);
                UguiMaker.InitGameObj(trap.gameObject, transform, "r_l", Vector3.zero, Vector3.one);
                for (int i = 1; i <= 4; i++) {
                    Image img = UguiMaker.newImage("line" + i.ToString(), trap.transform, "trapezoidfeature_sprite", "l" + i.ToString() + "_r", false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(img.gameObject, trap.transform, "l" + i.ToString() + "_r", Vector3.zero, Vector3.one);
                    img.SetNativeSize();
                }
                break;
            default:
                break;
        }
        // The "_P" suffix lets later methods recover the letter by splitting the name on '_'.
        name = shape + "_P";
    }
    public void RectEnterCtrl() {
        StartCoroutine(RectEnter());
    }
    IEnumerator RectEnter() {
        yield return new WaitForSeconds(0.1f);
        TrapezoidFeatureCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float p = 0;
        Vector3 init = transform.localPosition;
        // Eased slide to a fixed local position. sin(π/2·i) gives p≈0.707 at i=0.5, and the final
        // assignment covers the last step falling short of 1.
        Vector3 target = new Vector3(80f, 20f, 0f);
        for (float i = 0; i <= 1; i += 0.05f) {
            p = Mathf.Sin(Mathf.PI / 2 * i);
            transform.localPosition = Vector3.Lerp(init, target, p);
            yield return wf;
        }
        transform.localPosition = target;
    }
    public void CtrlShake() {
        TrapezoidFeatureCtrl.gInstanse.mSound.PlayShortDefaultAb("shapeShake");
        StartCoroutine(Shake());
    }
    IEnumerator Shake() {
        yield return new WaitForSeconds(0.1f);
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 initEular = transform.localEulerAngles;
        float A = 5f;
        for (float i = 0; i <= 1; i += 0.08f) {
            // Two full sine periods over i in [0,1] with a 5 degree amplitude. With a step of 0.08
            // that is about 13 frames, after which the rotation is set to zero rather than back to
            // the starting angle.
            p = Mathf.Sin(2 * Mathf.PI * 2 * i);
            initEular.z = A * p;
            transform.localEulerAngles = initEular;
            yield return wf;
        }
        transform.localEulerAngles = Vector3.zero;
    }
    public void CtrlBlink() {
        StartCoroutine(Blink());
    }
    IEnumerator Blink() {
        yield return new WaitForSeconds(0.1f);
        // The first child is the outline image from InitTrapezoid, and its line children blink in
        // order.
        Transform trp = transform.GetChild(0);
        int childCount = trp.childCount;
        int blinkNum = 8;
        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        for (int i = 0; i < childCount; i++) {
            Image img = trp.GetChild(i).GetComponent<Image>();
            img.color = new Color32(255, 121, 0, 255);
            // Eight toggles of enabled, 0.1 s apart, is an even count, so each line ends in the
            // state it started in. That takes about 0.8 s per line, after which the line turns
            // white again.
            for (int j = 0; j < blinkNum; j++) {
                img.enabled = !img.enabled;
                yield return wfs;
            }
            img.color = new Color32(255, 255, 255, 255);
        }
        // Once all lines have blinked, control passes to the TrNumber found under the parent,
        // which must contain one.
        TrNumber rn = transform.parent.GetComponentInChildren<TrNumber>();
        rn.CtrlDown();
    }
    // corner
    public void CtrlCornerAngle() {
        // Adds a child holding a TrapCorner. CtrlCornerBlink uses that component, so this must run
        // first.
        Transform tr1 = UguiMaker.newGameObject("cornerParent", transform).transform;
        UguiMaker.InitGameObj(tr1.gameObject, transform, shape + "_corner", Vector3.zero, Vector3.one);
        tp = tr1.gameObject.AddComponent<TrapCorner>();
        tp.Init();
    }
    public void CtrlCornerBlink() {
        tp.CtrlCornerBlink();
    }

    public void CtrlHCollapse() {
        // The name prefix is the shape letter set in InitTrapezoid.
        string tn = name.Split('_')[0];

        th = UguiMaker.newGameObject("H_" + tn, transform).transform;
        UguiMaker.InitGameObj(th.gameObject, transform, "H_" + tn, Vector3.zero, Vector3.one);

        string imgn = string.Empty;
        // Five frames named h1 to h5 are created fully transparent so HCollapse can reveal them
        // one at a time. For "r" they are turned 180 degrees about Y to mirror them.
        for (int i = 1; i <= 5; i++) {
            imgn = "h" + i.ToString() + "_" + tn;
            Image img = UguiMaker.newImage(imgn, th, "trapezoidfeature_sprite", imgn, false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(img.gameObject, th, imgn, Vector3.zero, Vector3.one);
            Color32 c = img.color;
            c.a = 0;
            img.color = c;
            if (shape == "r") {
                img.transform.localEulerAngles = new Vector3(0, 180, 0);
            }
        }
        TrapezoidFeatureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-2-4" + ApkInfo.GetTipsLastName());
        // Reads the length of the tip clip just started, so the speaking animation lasts as long
        // as the audio.
        float clipLength = TrapezoidFeatureCtrl.gInstanse.mSound.mComSoundTip.clip.length;
        TrapezoidFeatureCtrl.gInstanse.TF.rkb.TipSpeak(clipLength);
        StartCoroutine(HCollapse());
    }
    IEnumerator HCollapse() {
        // Gives the tip time to play before the first two children are hidden.
        yield return new WaitForSeconds(3f);
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(false);
        WaitForSeconds wfs = new WaitForSeconds(0.2f);
        Image[] imgs = transform.Find("H_" + name.Split('_')[0]).GetComponentsInChildren<Image>();
        float p = 0;
        Color32 c = new Color32(255, 255, 255, 255);
        // Frame i is shown, held for 0.2 s and hidden, then frame i+1 is shown. After four passes
        // only the fifth frame remains, so the array must hold at least five images.
        for (int i = 0; i < 4; i++) {
            c = imgs[i].color;
            c.a = 255;
            imgs[i].color = c;
            yield return wfs;
            c.a = 0;
            imgs[i].color = c;
            c.a = 255;
            imgs[i + 1].color = c;
        }
        // After a 2 s pause the next tip plays, and the fifth frame stays visible until it ends.
        yield return new WaitForSeconds(2f);
        TrapezoidFeatureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-2-5" + ApkInfo.GetTipsLastName());
        float clipLength = TrapezoidFeatureCtrl.gInstanse.mSound.mComSoundTip.clip.length;
        TrapezoidFeatureCtrl.gInstanse.TF.rkb.TipSpeak(clipLength);
        yield return new WaitForSeconds(clipLength);
        c.a = 0;
        imgs[4].color = c;

        // Only the first child, the outline, is shown again before the vertical split begins.
        transform.GetChild(0).gameObject.SetActive(true);

        CtrlVCollapse();
    }

    public void CtrlVCollapse() {
        string tn = name.Split('_')[0];

        th = UguiMaker.newGameObject("V_" + tn, transform).transform;
        UguiMaker.InitGameObj(th.gameObject, transform, "V_" + tn, Vector3.zero, Vector3.one);

        string imgn = string.Empty;
        // Builds the same transparent frames as the horizontal split, mirrored for "r", named v1
        // to v5.
        for (int i = 1; i <= 5; i++) {
            imgn = "v" + i.ToString() + "_" + tn;
            Image img = UguiMaker.newImage(imgn, th, "trapezoidfeature_sprite", imgn, false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(img.gameObject, th, imgn, Vector3.zero, Vector3.one);
            Color32 c = img.color;
            c.a = 0;
            img.color = c;
            if (shape == "r") {
                img.transform.localEulerAngles = new Vector3(0, 180, 0);
            }
        }
        StartCoroutine(VCollapse());
    }
    IEnumerator VCollapse() {
        yield return new WaitForSeconds(1f);
        transform.GetChild(0).gameObject.SetActive(false);
        WaitForSeconds wfs = new WaitForSeconds(0.2f);
        Image[] imgs = transform.Find("V_" + name.Split('_')[0]).GetComponentsInChildren<Image>();
        float p = 0;
        Color32 c = new Color32(255, 255, 255, 255);
        // Steps the frames the same way as HCollapse, leaving the fifth frame visible.
        for (int i = 0; i < 4; i++) {
            c = imgs[i].color;
            c.a = 255;
            imgs[i].color = c;
            yield return wfs;
            c.a = 0;
            imgs[i].color = c;
            c.a = 255;
            imgs[i + 1].color = c;
        }

        TrapezoidFeatureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-2-6" + ApkInfo.GetTipsLastName());
        float clipLength = TrapezoidFeatureCtrl.gInstanse.mSound.mComSoundTip.clip.length;
        TrapezoidFeatureCtrl.gInstanse.TF.rkb.TipSpeak(clipLength);
        yield return new WaitForSeconds(clipLength);
        // Waits for the tip plus a further 2 s before reporting the level finished.
        yield return new WaitForSeconds(2f);
        TrapezoidFeatureCtrl.gInstanse.TF.CallFinish();
    }
}

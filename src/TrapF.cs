/*
 * Runs the first trapezoid stage: it builds the background and then, on a timed coroutine, a
 * character (TrKb), a Trapezoid figure and a TrNumber panel, with voice tips between them. Update
 * turns a left click into a 3D physics raycast, and only a collider named "4" counts as correct.
 * The canClick flag gates clicks and is set again only through CtrlClick or EnterFinish. isFirst
 * decides whether a correct answer drives the side stage (CtrlBlink) or the corner stage
 * (CtrlCornerBlink, CtrlCornerAngle). btn and right carry the pressed object from button-down to
 * button-up.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class TrapF : MonoBehaviour {

    private RawImage bg { get; set; }

    [HideInInspector]
    public TrKb rkb { get; set; }

    private Transform btn { get; set; }

    private Transform right { get; set; }

    private bool canClick = true;

    public void Init() {
        // The background is built only while bg is null, but TInit still starts on every Init
        // call.
        if(bg==null) {
            bg = UguiMaker.newRawImage("bg1", transform, "trapezoidfeature_texture", "bg1", true);
            UguiMaker.InitGameObj(bg.gameObject, transform, "bg1", Vector3.zero, Vector3.one);
            bg.SetNativeSize();

            bg.raycastTarget = false;
        }

        StartCoroutine(TInit());
    }

    /// <summary>
    /// Runs in order: a 0.1 s pause, the character moves in, a 2 s pause, the first tip with the
    /// trapezoid and number parent, a 3.5 s pause, then the second tip and the TrNumber panel.
    /// </summary>
    private IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);

        Transform kbP = UguiMaker.newGameObject("kbp", transform).transform;
        UguiMaker.InitGameObj(kbP.gameObject, transform, "kbP", new Vector3(-450, -680, 0), Vector3.one);

        GameObject kb = ResManager.GetPrefab("trapezoidfeature_prefab", "Kbaby");
        UguiMaker.InitGameObj(kb, kbP, "Kbaby", Vector3.zero, Vector3.one * 0.5f);
        rkb = kbP.gameObject.AddComponent<TrKb>();
        Vector3 tar = new Vector3(-450, -380, 0);
        rkb.Init(tar);

        yield return new WaitForSeconds(2f);

        TrapezoidFeatureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-2-1" + ApkInfo.GetTipsLastName());
        // The clip length in seconds is passed to TipSpeak so the character talks for as long as
        // the tip plays. It is read right after PlayTipDefaultAb, so it is the length of that tip.
        wait = TrapezoidFeatureCtrl.gInstanse.mSound.mComSoundTip.clip.length;
        rkb.TipSpeak(wait);

        Transform trapPar = UguiMaker.newGameObject("trapParent", transform).transform;
        UguiMaker.InitGameObj(trapPar.gameObject, transform, "trapParent", new Vector3(80, 650, 0), Vector3.one);
        Trapezoid rs = trapPar.gameObject.AddComponent<Trapezoid>();
        rs.Init();

        Transform numPar = UguiMaker.newGameObject("numberPar", transform).transform;
        UguiMaker.InitGameObj(numPar.gameObject, transform, "numberPar", new Vector3(1100, -318, 0), Vector3.one);


        yield return new WaitForSeconds(3.5f);
        // Registers the side tip as the replay handler. EnterFinish later replaces it with
        // SetTipCorner.
        TopTitleCtl.instance.mSoundTipData.SetData(SetTipSide);
        TrapezoidFeatureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-2-2" + ApkInfo.GetTipsLastName());
        wait = TrapezoidFeatureCtrl.gInstanse.mSound.mComSoundTip.clip.length;
        rkb.TipSpeak(wait);

        TrNumber rn = numPar.gameObject.AddComponent<TrNumber>();
        rn.Init();

    }

    private float wait;

    /// <summary>
    /// Stays true until the first correct click, and selects which stage the next correct answer
    /// and EnterFinish drive.
    /// </summary>
    private bool isFirst = true;

    private void SetTipSide()
    {
        TrapezoidFeatureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-2-2" + ApkInfo.GetTipsLastName());
        wait = TrapezoidFeatureCtrl.gInstanse.mSound.mComSoundTip.clip.length;
        rkb.TipSpeak(wait);
    }
    private void SetTipCorner()
    {
        TrapezoidFeatureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-2-3" + ApkInfo.GetTipsLastName());
        wait = TrapezoidFeatureCtrl.gInstanse.mSound.mComSoundTip.clip.length;
        rkb.TipSpeak(wait);
    }

    void Update() {
        if(Input.GetMouseButtonDown(0)) {
            if(!canClick) {
                return;
            }

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Any collider hit gives the press sound and a 1.2 scale, so every hittable object
            // behaves as an answer button.
            if(Physics.Raycast(ray,out hit)) {
                TrapezoidFeatureCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonDown");
                Transform tran = hit.transform;
                btn = tran;
                tran.localScale = Vector3.one * 1.2f;

                Trapezoid tr = transform.GetComponentInChildren<Trapezoid>();
                if(tran.name == "4") {
                    // Clicks stay locked after a right answer until CtrlClick or EnterFinish,
                    // while isFirst is still true, sets canClick again.
                    canClick = false;
                    right = tran;
                    // Random.Range with ints excludes the max, giving 101..1000, and % 2 gives 0
                    // or 1. So the suffix is 1 or 2, for example 101 gives "game-tips2-4-1-2".
                    TrapezoidFeatureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-1-" + (1 + Random.Range(101, 1001) % 2).ToString() + ApkInfo.GetTipsLastName());
                    wait = TrapezoidFeatureCtrl.gInstanse.mSound.mComSoundTip.clip.length;
                    rkb.TipSpeak(wait, true);
                    rkb.Play_RightSpeak();
                    if(isFirst) {
                        isFirst = false;
                        tr.CtrlBlink();
                    }
                    else {
                        tr.CtrlCornerBlink();
                    }
                    
                    GlobalParam.AddQuesCorrect();
                }
                else {
                    TrapezoidFeatureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-1-5" + ApkInfo.GetTipsLastName());
                    wait = TrapezoidFeatureCtrl.gInstanse.mSound.mComSoundTip.clip.length;
                    rkb.TipWrongSpeak(wait);
                    tr.CtrlShake();

                    GlobalParam.AddQuesError();
                }

                

            }
        }

        // The release branch sits outside the canClick gate, so after a correct press, which
        // cleared canClick, the button still gets its scale back and is passed to TrNumber.
        if(Input.GetMouseButtonUp(0)) {

            if(btn!=null) {
                btn.localScale = Vector3.one;
            }
            btn = null;

            if(right!=null) {
                // Relies on button "4" sitting under the TrNumber object.
                TrNumber rn = right.GetComponentInParent<TrNumber>();
                rn.CtrlScale(right);

                right = null;
            }

        }
    }

    /// <summary>
    /// While isFirst is true this only reopens clicks. Otherwise it moves to the corner stage and
    /// does not set canClick.
    /// </summary>
    public void EnterFinish() {
        if(isFirst) {
            canClick = true;
        }
        else {
            TopTitleCtl.instance.mSoundTipData.SetData(SetTipCorner);
            TrapezoidFeatureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-2-3" + ApkInfo.GetTipsLastName());
            wait = TrapezoidFeatureCtrl.gInstanse.mSound.mComSoundTip.clip.length;
            rkb.TipSpeak(wait);

            Trapezoid tr = transform.GetComponentInChildren<Trapezoid>();
            tr.CtrlCornerAngle();
        }
        
    }

    public void CtrlClick() {
        canClick = true;
    }

    public void CallFinish() {
        TrapezoidFeatureCtrl.gInstanse.CallBackFinish1();
    }
}

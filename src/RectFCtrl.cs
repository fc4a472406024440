/*
 * Runs one stage of the rectangle-feature lesson. Init creates the background once and starts
 * TInit, which spawns the RKB character and plays voice tips, then builds the RectShape and
 * RNumber under their own parent objects. Update raycasts each mouse press against physics
 * colliders: a hit whose first child is named "3" counts as wrong, and one named "4" counts as
 * right. The first right answer leads to CtrlBlink and later right answers lead to
 * CtrlCornerAngle, while EnterFinish reopens clicking only after that first answer. CallFinish
 * plays the closing tip and reports back to RectangularFeatureCtrl 7 s later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RectFCtrl : MonoBehaviour
{

    /// <summary>
    /// Gates answer handling in Update. It is cleared on a right answer and set again by TipWait.
    /// </summary>
    bool canClick = true;
    /// <summary>
    /// Stays true until the first right answer, which selects blink rather than corner angle and
    /// lets EnterFinish act.
    /// </summary>
    bool isFirst = true;
    RawImage bg { get; set; }
    RKB rkb { get; set; }
    /// <summary>
    /// Length of the tip clip that was just started, passed to RKB so its speaking animation
    /// matches the audio.
    /// </summary>
    float wait;
    /// <summary>
    /// Transform enlarged to 1.2 while the mouse is held, and reset on release.
    /// </summary>
    Transform mselect { get; set; }
    public void Init()
    {
        // The background is built only on the first call, but TInit still runs on every call.
        if (bg == null)
        {
            bg = UguiMaker.newRawImage("bg1", transform, "rectangularfeature_texture", "bg1", true);
            UguiMaker.InitGameObj(bg.gameObject, transform, "bg1", Vector3.zero, Vector3.one);
            bg.SetNativeSize();
            bg.raycastTarget = false;
        }
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);

        Transform kbP = UguiMaker.newGameObject("kbp", transform).transform;
        UguiMaker.InitGameObj(kbP.gameObject, transform, "kbP", new Vector3(-450f, -680f, 0f), Vector3.one);
        GameObject kb = ResManager.GetPrefab("rectangularfeature_prefab", "Kbaby");
        UguiMaker.InitGameObj(kb, kbP, "Kbaby", Vector3.zero, Vector3.one * 0.5f);
        rkb = kbP.gameObject.AddComponent<RKB>();
        Vector3 tar = new Vector3(-450f, -380f, 0f);
        rkb.Init(tar);
        yield return new WaitForSeconds(2);
        RectangularFeatureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-1-1" + ApkInfo.GetTipsLastName(), 1f, false);
        // Read right after PlayTipDefaultAb, so this is the length of the clip just started.
        wait = RectangularFeatureCtrl.gInstanse.mSound.mComSoundTip.clip.length;
        rkb.TipSpeak(wait, false);

        Transform rectPar = UguiMaker.newGameObject("rectParent", transform).transform;
        UguiMaker.InitGameObj(rectPar.gameObject, transform, "rectParent", new Vector3(178f, 560f, 0f), Vector3.one);
        RectShape rs = rectPar.gameObject.AddComponent<RectShape>();
        rs.Init();

        Transform numPar = UguiMaker.newGameObject("numberPar", transform).transform;
        UguiMaker.InitGameObj(numPar.gameObject, transform, "numberPar", new Vector3(785f, -318f, 0f), Vector3.one);
        yield return new WaitForSeconds(3.5f);

        // Passes SetTipSide as the callback to TopTitleCtl's tip data, so the side question tip
        // can be replayed.
        TopTitleCtl.instance.mSoundTipData.SetData(SetTipSide);
        RectangularFeatureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-1-2" + ApkInfo.GetTipsLastName(), 1f, false);
        wait = RectangularFeatureCtrl.gInstanse.mSound.mComSoundTip.clip.length;
        rkb.TipSpeak(wait, false);
        yield return new WaitForSeconds(1);
        RNumber rn = numPar.gameObject.AddComponent<RNumber>();
        rn.Init();
        canClick = true;
    }

    void SetTipSide()
    {
        RectangularFeatureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-1-2" + ApkInfo.GetTipsLastName(), 1f, false);
        wait = RectangularFeatureCtrl.gInstanse.mSound.mComSoundTip.clip.length;
        rkb.TipSpeak(wait, false);

    }
    void SetTipCorner()
    {
        RectangularFeatureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-1-6" + ApkInfo.GetTipsLastName(), 1f, false);
        wait = RectangularFeatureCtrl.gInstanse.mSound.mComSoundTip.clip.length;
        rkb.TipSpeak(wait, false);
    }

    void Update()
    {

        // Even while answers are locked, a release still shrinks the held object, so nothing stays
        // enlarged.
        if (canClick == false)
        {
            if (Input.GetMouseButtonUp(0))
            {
                if (mselect != null)
                    mselect.transform.localScale = Vector3.one;
                mselect = null;
            }
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                RectangularFeatureCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonDown", 1f);
                // The answer is read from the name of the hit object's first child, and the hit
                // object itself (that child's parent) is the one scaled.
                Transform target = hit.transform.GetChild(0);
                mselect = target.parent;
                mselect.transform.localScale = Vector3.one * 1.2f;
                RectShape _t_rs = GetComponentInChildren<RectShape>();
                if (target.name == "3")
                {
                    RectangularFeatureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-1-5" + ApkInfo.GetTipsLastName(), 1f, false);
                    wait = RectangularFeatureCtrl.gInstanse.mSound.mComSoundTip.clip.length;
                    rkb.TipWrongSpeak(wait);
                    _t_rs.CtrlShake();
                    GlobalParam.AddQuesError();
                }
                else if (target.name == "4")
                {
                    canClick = false;
                    // Random.Range with ints excludes the upper bound, giving 101 to 1000. Then %2
                    // + 3 picks tip 3 or 4; for example, 512 gives 0 + 3, which is
                    // "game-tips2-4-1-3".
                    RectangularFeatureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-1-" + ((UnityEngine.Random.Range(101, 1001) % 2 + 3)).ToString() + ApkInfo.GetTipsLastName(), 1f, false);
                    wait = RectangularFeatureCtrl.gInstanse.mSound.mComSoundTip.clip.length;
                    rkb.TipSpeak(wait, true);
                    GlobalParam.AddQuesCorrect();
                    if (isFirst)
                    {
                        isFirst = false;
                        _t_rs.CtrlBlink();
                    }
                    else
                    {
                        _t_rs.CtrlCornerAngle();
                    }
                }
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (mselect != null)
                mselect.transform.localScale = Vector3.one;
            mselect = null;
        }

    }

    /// <summary>
    /// Clicking is reopened only once the first right answer has happened; before that, canClick
    /// stays false.
    /// </summary>
    public void EnterFinish()
    {
        if (isFirst == false)
            StartCoroutine(TipWait());
    }

    IEnumerator TipWait()
    {
        yield return new WaitForSeconds(1.5f);
        // Switches the replay callback to the corner tip for the next question.
        TopTitleCtl.instance.mSoundTipData.SetData(SetTipCorner);
        RectangularFeatureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-1-6" + ApkInfo.GetTipsLastName(), 1f, false);
        wait = RectangularFeatureCtrl.gInstanse.mSound.mComSoundTip.clip.length;
        rkb.TipSpeak(wait, false);
        // A one-second pause after the tip starts before answers are accepted again.
        yield return new WaitForSeconds(1);
        canClick = true;

    }

    public void Collapse()
    {
        RectangularFeatureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-1-8" + ApkInfo.GetTipsLastName(), 1f, false);
        wait = RectangularFeatureCtrl.gInstanse.mSound.mComSoundTip.clip.length;
        rkb.TipSpeak(wait, false);
    }


    public void CallFinish()
    {
        RectangularFeatureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-1-9" + ApkInfo.GetTipsLastName(), 1f, false);
        float wait = RectangularFeatureCtrl.gInstanse.mSound.mComSoundTip.clip.length;
        rkb.TipSpeak(wait, false);
        StartCoroutine(End());
    }

    /// <summary>
    /// The 7 s wait gives the closing tip time to play before the parent controller is told this
    /// stage is done.
    /// </summary>
    IEnumerator End()
    {
        yield return new WaitForSeconds(7f);
        RectangularFeatureCtrl.gInstanse.CallBackFinish1();
    }
}

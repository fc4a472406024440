/*
 * Runs a repeating pick-the-equal-shape round in which three irregular shapes and one regular
 * shape drop into four slots. Init creates the background once and starts TInit, which builds the
 * shapes under a fresh "shapePar" parent and turns on canClick after the tip audio. Update turns a
 * mouse press and release into a choice. A wrong pick reorders the slots and records an error; a
 * right pick records a correct answer and goes to Settle. Settle and Finish clear the board and
 * either start the next round through Init or, on the third round, report completion through
 * CallBackFinish2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Mutable integer coordinate pair; ToString joins the two values, so Point(3, 4) prints "3, 4".
/// </summary>
public class Point{
    public Point(int _x = 0, int _y = 0){
        X = _x;
        Y = _y;
    }
    public int X { get; set; }
    public int Y { get; set; }

    public override string ToString(){return X + ", " + Y;}
}
public class DividingACakeLevel2 : MonoBehaviour {

    private RawImage bg            { get; set; } 
    private int playTime = 0;
    private Transform par { get;set; }
    private Transform mSelect { get; set; }
    private bool canClick = false;
    /// <summary>
    /// Built once with x = -600, -200, 200, 600 at y 40, matching the landing spots of the three
    /// irregular shapes and the regular one, and kept across rounds.
    /// </summary>
    private List<Vector3> freshPos = null;

    private List<int> irList  = null;
    private int ir_index = 0; //用于在通过list分配菜品时的索引
    private int r_index = 0; //用于在通过list分配apple时的索引
    private List<int> rList = null;
    public void Init(){
        // The background is created only on the first Init; later rounds reuse it and only rebuild
        // the shape parent.
        if (bg == null) {
            bg = UguiMaker.newRawImage("bg", this.transform , "dividingacake_texture", "bg2");
            UguiMaker.InitGameObj (bg.gameObject, this.transform, "bg", new Vector3 (0, 0), Vector3.one);
        }
        StartCoroutine(TInit());
    }
    private IEnumerator TInit(){
        yield return new WaitForSeconds(0.1f);
        if (freshPos == null) {
            freshPos = new List<Vector3> ();
            for (int i = 0; i < 4; i++) {
                freshPos.Add(new Vector3(-600 + i * 400, 40));
            }
        }

        //产生shape部分
        par = UguiMaker.newGameObject ("shapePar", this.transform).transform;
        UguiMaker.InitGameObj(par.gameObject, this.transform, "shapePar", new Vector3(0, 0), Vector3.one * 0.8f);
        if (irList == null) {
            irList = new List<int> ();
            for (int i = 1; i <= 10; i++) {
                irList.Add (i);
            }
        }
        // irList holds 1–10 and is passed through Common.BreakRank again each round, while
        // ir_index is never reset, so the naming index reaches 0–2, 3–5 and 6–8 over three rounds.
        irList = Common.BreakRank<int> (irList);
        DividingACakeCtrl.gInstanse.mSound.PlayShortDefaultAb ("enter");
        {
            Transform temp = null;
            DACShape dash = null;
            for (int i = 0; i < 3; i++) {
                temp = UguiMaker.newGameObject ("" + irList[i], par).transform;
                // The "w_" prefix is what Update and Settle test to tell the irregular shapes
                // apart, since the regular shape's name is digits only.
                UguiMaker.InitGameObj (temp.gameObject, par, "w_" + irList[ir_index++], new Vector3(-600 + i * 400, 650), Vector3.one);
                dash = temp.gameObject.AddComponent<DACShape> ();
                // Each shape starts at y 650 and slides to y 40, with the next one spawned 0.1 s
                // later.
                dash.initPos = new Vector3(-600 + i * 400, 650);
                dash.tarPos = new Vector3(-600 + i * 400, 40);
                dash.InitIregular (irList [i]);
                yield return new WaitForSeconds(0.1f);
                dash.CtrlMove (0.08f);
            }
        }


        //产生apple部分
        if (rList == null) {
            rList = new List<int> ();
            for (int i = 1; i <= 6; i++) {
                rList.Add (i);
            }
        }
        rList = Common.BreakRank<int> (rList);
        // r_index also keeps counting across rounds, so three rounds use entries 0, 1 and 2 of the
        // six-item list.
        int ran = rList [r_index++];
        {
            Transform temp = null;
            DACShape dash = null;
            for (int i = 0; i < 1; i++) {
                temp = UguiMaker.newGameObject ("" + ran, par).transform;
                UguiMaker.InitGameObj (temp.gameObject, par,  "" + ran, new Vector3(600, 650), Vector3.one);
                dash = temp.gameObject.AddComponent<DACShape> ();
                dash.initPos = new Vector3(600, 650);
                dash.tarPos = new Vector3(600, 40);
                dash.InitRegular (ran);
                yield return new WaitForSeconds(0.1f);
                dash.CtrlMove (0.08f);
            }
        }


        DividingACakeCtrl.gInstanse.mSound.PlayTipDefaultAb ("game-tips3-4-5-6" + ApkInfo.GetTipsLastName(), 1f, true);
        yield return new WaitForSeconds(1f);
        // Clicks are accepted only once the tip has started and one more second has passed.
        canClick = true;
    }
    private void Update(){
        if (canClick) {
            // A new press is taken only while nothing is held, and Physics.Raycast finds a shape
            // only if it carries a 3D collider.
            if(mSelect == null && Input.GetMouseButtonDown(0)){
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;        
                if(Physics.Raycast (ray, out hit))
                {
                    DividingACakeCtrl.gInstanse.mSound.PlayShortDefaultAb ("button_down");
                    mSelect = hit.transform;
                    mSelect.localScale = Vector3.one * 1.2f;
                }
            }
            if(Input.GetMouseButtonUp(0)){
                if (mSelect != null) {
                    DividingACakeCtrl.gInstanse.mSound.PlayShortDefaultAb ("button_up");
                    mSelect.localScale = Vector3.one;
                    //分情况讨论
                    if (mSelect.name.Contains ("w")) {//点击了不相等
                        // Range(101, 1001) returns 101–1000, so "% 2 + 7" picks tip 7 or 8. For
                        // example, 102 gives "game-tips3-4-5-8".
                        DividingACakeCtrl.gInstanse.mSound.PlayTipDefaultAb ("game-tips3-4-5-" + (UnityEngine.Random.Range (101, 1001) % 2 + 7) + ApkInfo.GetTipsLastName(), 1f, false);
                        FreshPos ();
                        GlobalParam.AddQuesError ();
                    } else {//点击了相等
                        canClick = false;
                        GlobalParam.AddQuesCorrect ();
                        Settle ();
                    }
                }
                // Cleared on every release, even when the press hit nothing.
                mSelect = null;
            }
        }
    }
    private void FreshPos(){
        // Child i moves to slot i, which needs par to have no more than four children. Each round
        // it has exactly four.
        freshPos = Common.BreakRank<Vector3> (freshPos);
        {
            Transform temp = null;
            for (int i = 0; i < par.childCount; i++) {
                temp = par.GetChild (i);
                temp.localPosition = freshPos [i];
            }
        }
    }
    private void Settle(){
        DACShape[] dashs = par.GetComponentsInChildren<DACShape> ();
        DACShape dash = null;
        {
            for (int i = 0; i < dashs.Length; i++) {
                // Irregular shapes shrink away. The remaining one, the regular shape, is kept and
                // moved to the centre.
                if (dashs [i].name.Contains ("w")) {
                    dashs [i].initScale = Vector3.one;
                    dashs [i].tarScale = Vector3.zero;
                    dashs [i].CtrlScale ();
                } else {
                    dash = dashs [i];
                }
            }
        }
        if (dash != null) {
            dash.initPos = dash.transform.localPosition;
            dash.tarPos = Vector3.zero;
            dash.CtrlMove (0.08f);
            DividingACakeCtrl.gInstanse.mSound.PlayShortDefaultAb ("move");
            StartCoroutine (Finish (dash));
        }
    }

    private IEnumerator Finish(DACShape dash){
        yield return new WaitForSeconds(1f);
        dash.CtrlBlinkScale ();
        DividingACakeCtrl.gInstanse.mSound.PlayShortDefaultAb ("out");
        // playTime starts at 0. Rounds 0 and 1 shrink the shape, destroy par and call Init again.
        // Round 2 also calls CallBackFinish2 after 2 s and does not rebuild. After that, playTime
        // is 3 and later calls do nothing.
        if (playTime <= 2) {
            DividingACakeCtrl.gInstanse.mSound.PlayTipDefaultAb ("game-tips3-4-5-10"+ApkInfo.GetTipsLastName(), 1f, false);
            if (playTime == 2) {
                yield return new WaitForSeconds(2f);
                DividingACakeCtrl.gInstanse.CallBackFinish2();
            }

            yield return new WaitForSeconds(4f);
            dash.initScale = Vector3.one;
            dash.tarScale = Vector3.zero;
            dash.CtrlScale ();
            DividingACakeCtrl.gInstanse.mSound.PlayShortDefaultAb ("out");
            yield return new WaitForSeconds(1f);
            if (playTime < 2) {
                // The old parent is destroyed before Init, because TInit builds a new shapePar
                // each round.
                GameObject.Destroy (par.gameObject);
                yield return new WaitForSeconds(0.1f);
                Init ();
            }
            playTime++;
        }
    }
}

/*
 * Builds and animates a lose panel: a dimmed full-screen backdrop and a container holding the
 * artwork plus retry and exit buttons. setData creates everything and then calls show, which pops
 * the container in from scale zero. Once the pop finishes, a second coroutine spins the light
 * image without end. Both coroutines are started by name so that close can stop them with the same
 * strings. The buttons act on press and hand control to QuadrangleCtrl.gInstanse.QR2.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QLose : MonoBehaviour {
    GameObject contain { get; set; }
    RawImage mLight { get; set; }
    /// <summary>
    /// Degrees added to the light's z rotation on each step of TPlayLight.
    /// </summary>
    float speed = 5f;
    public void setData() {
        Image bg = UguiMaker.newImage("bg", this.transform, "quadrangle_sprite", "white", true, LoadResourcesEnum.Ab);
        bg.rectTransform.sizeDelta = new Vector2(GlobalParam.screen_width, GlobalParam.screen_height);
        Color color = Color.black;
        // Black at 60% opacity dims whatever lies behind the panel.
        color.a = 0.6f;
        bg.color = color;
        contain = UguiMaker.newGameObject("contain", transform);
        // Starts at scale zero so TShow can grow it into view.
        contain.transform.localScale = Vector3.zero;
        UnityEngine.UI.RawImage pass = UguiMaker.newRawImage("pass", contain.transform, "quadrangle_texture", "pass", true);
        mLight = UguiMaker.newRawImage("light", contain.transform, "quadrangle_texture", "light", true);
        UnityEngine.UI.RawImage hard = UguiMaker.newRawImage("hard", contain.transform, "quadrangle_texture", "hard", true);

        Image again = UguiMaker.newImage("again", contain.transform, "quadrangle_sprite", "btn_again"+ ApkInfo.GetTipsLastName(), true, LoadResourcesEnum.Ab);
        // The two buttons sit symmetrically at x = -113 and x = 113, both 113 units below the
        // container centre.
        again.transform.localPosition = new Vector3(-113, -113, 0);
        // Retry fires on press; the matching up handler does nothing.
        EventTriggerListener.Get(again.gameObject).onDown = BlockDownAgain;
        EventTriggerListener.Get(again.gameObject).onUp = BlockUpAgain;

        Image exit = UguiMaker.newImage("exit", contain.transform, "quadrangle_sprite", "btn_exit" + ApkInfo.GetTipsLastName(), true, LoadResourcesEnum.Ab);
        exit.transform.localPosition = new Vector3(113, -113, 0);
        EventTriggerListener.Get(exit.gameObject).onDown = BlockDownExit;
        EventTriggerListener.Get(exit.gameObject).onUp = BlockUpExt;
        show();
    }

    void BlockDownAgain(GameObject go) {
        QuadrangleCtrl.gInstanse.QR2.mOnAgain();
    }

    void BlockUpAgain(GameObject go) {

    }

    void BlockDownExit(GameObject go) {
        QuadrangleCtrl.gInstanse.QR2.mOnExit();
    }

    void BlockUpExt(GameObject go) {

    }

    /// <summary>
    /// 显示动画
    /// </summary>
    public void show() {
        this.gameObject.active = true;
        // Started by string so that close can stop it by the same name.
        StartCoroutine("TShow");
    }
    /// <summary>
    /// 关闭动画
    /// </summary>
    public void close() {
        this.gameObject.active = false;
        StopCoroutine("TShow");
        StopCoroutine("TPlayLight");
    }


    private IEnumerator TPlayLight() {
        Vector3 angle = new Vector3(0, 0, 0);
        while (true) {
            angle.z += speed;
            mLight.transform.localEulerAngles = angle;
            yield return new WaitForSeconds(0.01f);
        }
    }

    private IEnumerator TShow() {
        Vector3 scale1 = Vector3.zero;
        Vector3 scale2 = Vector3.one * 1.3f;
        // j climbs by 0.1 and stops short of 1, so about ten steps lerp the scale from 0 toward
        // 1.3. The assignment after the loop lands it exactly on 1.3.
        for (float j = 0; j < 1; j += 0.1f) {
            contain.transform.localScale = Vector3.Lerp(scale1, scale2, j);
            yield return new WaitForSeconds(0.01f);
        }
        contain.transform.localScale = scale2;
        scale1 = Vector3.one * 1.3f;
        scale2 = Vector3.one;
        // The second phase settles from 1.3 back to 1, which gives the pop its
        // overshoot-and-settle shape.
        for (float j = 0; j < 1; j += 0.1f) {
            contain.transform.localScale = Vector3.Lerp(scale1, scale2, j);
            yield return new WaitForSeconds(0.01f);
        }
        contain.transform.localScale = scale2;
        // The light starts spinning only after the pop completes.
        StartCoroutine("TPlayLight");
    }
    
}

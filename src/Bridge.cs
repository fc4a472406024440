/*
 * Builds two rows of lamps over a bridge image and later makes them blink before the level ends.
 * Start delays TInit, which makes an "upLighs" and a "downLighs" container, places each through
 * InitLight from the bridge prefix in this object's name, and fills each with 13 PBLight children
 * spread across the width. LightShineCtrl starts CallBack, which sets every lamp blinking in turn,
 * plays a tip sound, then reports the level finished to PaveBridgeCtrl, choosing the callback from
 * the name of an ancestor.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Bridge : MonoBehaviour {

    void Start()
    {
        StartCoroutine(TInit());
    }

    IEnumerator TInit(){

        yield return new WaitForSeconds (0.1f);
        int number = 13;
        GameObject go = null;
        PBLight pbl = null;
        Vector3 initPos = new Vector3(-750,0,0);
        // 1600/number is integer division, so 1600/13 = 123 and the lamps run from x = -750 to
        // -750 + 12*123 = 726.
        float deltaX = 1600/number;
        WaitForSeconds wf = new WaitForSeconds(0.01f);

        GameObject up = UguiMaker.newGameObject("upLighs", transform);
        UguiMaker.InitGameObj(up,transform,"upLighs", Vector3.zero,Vector3.one);
        InitLight(up);
        for (int i = 0; i < number; i++) {
            go = UguiMaker.newGameObject("l" + i, up.transform);
            // The lamp is created at zero scale; PBLight sets its scale to one after building its
            // images.
            UguiMaker.InitGameObj (go, up.transform, "l" + i, Vector3.zero, Vector3.zero);
            pbl = go.AddComponent<PBLight> ();
            pbl.Init (initPos);
            initPos.x += deltaX;
            // Waiting 0.01 s between lamps makes each row appear one lamp at a time.
            yield return wf;
        }
            
        GameObject down = UguiMaker.newGameObject("downLighs", transform);
        UguiMaker.InitGameObj(down,transform,"downLighs", Vector3.zero,Vector3.one);
        InitLight(down);
        // The x position is reset so the lower row lines up with the upper row.
        initPos = new Vector3(-750,0,0);
        for (int i = 0; i < number; i++) {
            go = UguiMaker.newGameObject("l" + i, down.transform);
            UguiMaker.InitGameObj(go, down.transform, "l" + i, Vector3.zero, Vector3.zero);
            pbl = go.AddComponent<PBLight> ();
            pbl.Init (initPos);
            initPos.x += deltaX;
            yield return wf;
        }
    }

    IEnumerator CallBack(){
        // GetComponentsInChildren walks the hierarchy depth first, so the upper row blinks before
        // the lower row, each from left to right.
        PBLight[] pbls = transform.transform.GetComponentsInChildren<PBLight>();
        WaitForSeconds wfs = new WaitForSeconds(0.02f);
        for (int i = 0; i < pbls.Length; i++) {
            pbls [i].CtrlLightShine ();
            yield return wfs;
        }

        yield return new WaitForSeconds (0.1f);
        PaveBridgeCtrl.gInstanse.mSound.PlayTipDefaultAb ("game-tips3-4-3-7" + ApkInfo.GetTipsLastName (), 1f, false);
        yield return new WaitForSeconds (2.5f);
        // When built by PaveBridgeSceneF, three levels up is the level root (bridge image, then
        // bg, then the level object); the name "guanka1" means level one, and any other name
        // finishes level two.
        if (transform.parent.parent.parent.name == "guanka1") {
            PaveBridgeCtrl.gInstanse.CallBackFinish1 ();
        } else {
            PaveBridgeCtrl.gInstanse.CallBackFinish2 ();
        }

    }
    public void LightShineCtrl(){
        StartCoroutine (CallBack ());
    }

    void InitLight(GameObject _lp){
        // The prefix comes before the first underscore, so "br3_B" gives "br3"; names outside br1
        // to br5 keep scale one and position zero.
        string index = this.name.Split ('_') [0];
        string type = _lp.name;
        Vector3 lpscale = Vector3.one;
        Vector3 newPos = Vector3.zero;
        switch (index) {
        case "br1":
            lpscale *= 0.8f;
            if (type == "upLighs") {
                newPos = new Vector3(0f, 332f, 0f);
            } else {
                newPos = new Vector3(0f, -30f, 0f);
            }
            break;
        case "br2":
            lpscale *= 0.8f;
            if (type == "upLighs") {
                newPos = new Vector3(0f, 322f, 0f);
            } else {
                newPos = new Vector3(0f, -43f, 0f);
            }
            break;
        case "br3":
            lpscale *= 0.8f;
            if (type == "upLighs") {
                newPos = new Vector3(0f, 316f, 0f);
            } else {
                newPos = new Vector3(0f, -45f, 0f);
            }
            break;
        case "br4":
            lpscale *= 0.8f;
            if (type == "upLighs") {
                newPos = new Vector3(0f, 318f, 0f);
            } else {
                newPos = new Vector3(0f, -44f, 0f);
            }
            break;
        case "br5":
            lpscale *= 0.8f;
            if (type == "upLighs") {
                newPos = new Vector3(0f, 288f, 0f);
            } else {
                newPos = new Vector3(0f, -70f, 0f);
            }
            break;
        default:
            break;
        }

        _lp.transform.localScale = lpscale;
        _lp.transform.localPosition = newPos;
    }
}

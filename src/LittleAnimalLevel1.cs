/*
 * Builds the first level's screen: a background image with three animal areas at left, centre and
 * right, plus a spoken tip. A round ends when ResetData is called. The first call tears the areas
 * down and builds a second round with middle_animalNumber raised to 7. Later calls tell the scene
 * controller the level is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LittleAnimalLevel1 : MonoBehaviour {
    private RawImage mBG{get;set;}

    private AnimalsPlace left{get;set;}
    private AnimalsPlace middle{get;set;}
    private AnimalsPlace right{get;set;}

    private SoundManager soundMgr{get;set;}

    /// <summary>
    /// Public so other components can read it: 4 in the first round, 7 in the second.
    /// </summary>
    public int middle_animalNumber = 4;

    public bool isFirst = true;

    public void Init(){
        // The background survives resets, so the areas are rebuilt on the same image.
        if (mBG == null) {
            mBG = UguiMaker.newRawImage ("bg1", transform, "littleanimalfriends_texture", "bg1", false);
        }        
        StartCoroutine (TInit ());
    }

    IEnumerator TInit(){
        WaitForSeconds wf = new WaitForSeconds (0.01f);
        yield return wf;
        // The areas sit at x = -380, 0 and 380 on the background, one created per short wait.
        left = UguiMaker.newGameObject ("left", mBG.rectTransform).AddComponent<AnimalsPlace> ();
        UguiMaker.InitGameObj (left.gameObject, (RectTransform)mBG.rectTransform, "left", new Vector3 (-380, 0, 0), Vector3.one);
        yield return wf;
        middle = UguiMaker.newGameObject ("middle", mBG.rectTransform).AddComponent<AnimalsPlace> ();
        UguiMaker.InitGameObj (middle.gameObject, mBG.rectTransform, "middle", Vector3.zero, Vector3.one);
        yield return wf;
        right = UguiMaker.newGameObject ("right", mBG.rectTransform).AddComponent<AnimalsPlace> ();
        UguiMaker.InitGameObj (right.gameObject, mBG.rectTransform, "right", new Vector3 (380, 0, 0), Vector3.one);
        yield return new WaitForSeconds (0.5f);
        // The sound manager is added only once, so the tip plays only at the start of the first
        // round.
        if (soundMgr == null) {
            soundMgr = gameObject.AddComponent<SoundManager> ();
            soundMgr.SetAbName ("littleanimalfriends_sound");
            soundMgr.PlayTipDefaultAb("game-tips3-2-6-1" + ApkInfo.GetTipsLastName(), 1, true);
        }
    }

    public void ResetData(){
        StartCoroutine (Reset ());
    }

    IEnumerator Reset(){
        // The areas are destroyed before the wait so the next round starts empty. This needs TInit
        // to have created all three.
        Destroy (left.gameObject);
        Destroy (middle.gameObject);
        Destroy (right.gameObject);
        yield return new WaitForSeconds (0.1f);
        // Only the first call rebuilds. Every later call takes the else branch and reports
        // completion after one second.
        if (isFirst) {
            middle_animalNumber = 7;
            Init ();
            isFirst = false;
        } else {
            yield return new WaitForSeconds (1);
            LittleAnimalFriendsCtrl.gInstanse.CallBackFinish1 ();
        }
    }
}

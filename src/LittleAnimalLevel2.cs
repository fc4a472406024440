/*
 * Builds the second level's screen the same way as the first: a background with three AnimalPlace2
 * areas at left, centre and right and a one-time spoken tip. ResetData clears the areas. The first
 * time it rebuilds them for a second round; after that it pauses briefly and reports completion,
 * which leads the scene controller to the game-over panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LittleAnimalLevel2 : MonoBehaviour {
    private RawImage mBG{get;set;}

    private AnimalPlace2 left{get;set;}
    private AnimalPlace2 middle{get;set;}
    private AnimalPlace2 right{get;set;}

    private SoundManager soundMgr{get;set;}

    /// <summary>
    /// Stays 7 in both rounds; nothing in this class changes it.
    /// </summary>
    public int middle_animalNumber = 7;

    /// <summary>
    /// Private, unlike in level 1, so only Reset decides when the second round is done.
    /// </summary>
    private bool isFirst = true;

    public void Init(){
        if (mBG == null) {
            // Created on the first Init only and kept for both rounds.
            mBG = UguiMaker.newRawImage ("bg1", transform, "littleanimalfriends_texture", "bg1", false);
        }
        StartCoroutine (TInit ());
    }

    IEnumerator TInit(){
        WaitForSeconds wf = new WaitForSeconds (0.01f);
        yield return wf;
        // Same layout as level 1: x = -380, 0 and 380, one area per 0.01 s wait.
        left = UguiMaker.newGameObject ("left", mBG.rectTransform).AddComponent<AnimalPlace2> ();
        UguiMaker.InitGameObj (left.gameObject, (RectTransform)mBG.rectTransform, "left", new Vector3 (-380, 0, 0), Vector3.one);
        yield return wf;
        middle = UguiMaker.newGameObject ("middle", mBG.rectTransform).AddComponent<AnimalPlace2> ();
        UguiMaker.InitGameObj (middle.gameObject, mBG.rectTransform, "middle", Vector3.zero, Vector3.one);
        yield return wf;
        right = UguiMaker.newGameObject ("right", mBG.rectTransform).AddComponent<AnimalPlace2> ();
        UguiMaker.InitGameObj (right.gameObject, mBG.rectTransform, "right", new Vector3 (380, 0, 0), Vector3.one);
        yield return new WaitForSeconds (0.5f);
        // Only the first round adds the sound manager and plays the tip.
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
        // Requires that TInit has finished creating all three areas.
        Destroy (left.gameObject);
        Destroy (middle.gameObject);
        Destroy (right.gameObject);
        yield return new WaitForSeconds (0.1f);
        if (isFirst) {
            Init ();
            isFirst = false;
        } else {
            // This loop acts as a pause of about six 0.02 s waits before CallBackFinish2.
            WaitForSeconds ws = new WaitForSeconds (0.02f);
            for (float i = 0; i <= 1; i += 0.2f) {
                float p = Mathf.Sin (Mathf.PI / 2 * i);
                yield return ws;
            }
            LittleAnimalFriendsCtrl.gInstanse.CallBackFinish2();
        }
    }
}

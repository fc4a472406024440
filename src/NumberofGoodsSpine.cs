/*
 * Drives a UI character built from a Spine SkeletonGraphic plus an optional floating pack image.
 * setpack creates the pack under this object and places it by animal name, and Update bobs it
 * while it is enabled. PlaySpine plays an animation and chains timed coroutines: Idle leads after
 * 6 seconds to a random idle variant, which, like other non-walk animations, returns to looping
 * Idle after 2.7 seconds.
 */
using Spine;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class NumberofGoodsSpine : MonoBehaviour
{
    #region
    /// <summary>
    /// Phase of the bobbing sine wave, advanced once per frame.
    /// </summary>
    public float times = 0;
    /// <summary>
    /// Phase step per frame; at 0.2 one full bob takes about 31 frames, so the speed depends on
    /// frame rate.
    /// </summary>
    public float speed = 0.2f;
    #endregion
    public SkeletonGraphic mSpine { get; set; }
    public RectTransform mrtran { get; set; }
    private Vector3 packPos { get; set; }

    public Image pack { get; set; }
    private void Start()
    {

    }
    private void Update()
    {
        if (pack != null && pack.enabled)
        {
            times = times + speed;
            // Offset stays within ±10 units above and below packPos.
            pack.transform.localPosition = packPos + new Vector3(0f, 10*Mathf.Sin(times),0f);
        }
    }

    public void setpack(string prefab)
    {
        packPos = getPos(prefab);
        // showpack and closepack need this image to exist, so they must be called after setpack.
        pack = UguiMaker.newImage("pack", transform,"numberofgoods_sprite","pack",true,LoadResourcesEnum.Ab);
        pack.transform.localPosition = packPos;
        // First sibling is drawn behind the other children.
        pack.transform.SetAsFirstSibling();
        closepack();
    }

    public void showpack()
    {
        pack.enabled = true;
    }

    public void closepack()
    {
        pack.enabled = false;
    }

    /// <summary>
    /// Names not listed leave the pack at the local origin.
    /// </summary>
    private Vector3 getPos(string prefab)
    {
        Vector3 pos = Vector3.zero;
        switch (prefab)
        {
            case "cow":
                pos = new Vector3(216f, 206f, 0f);
                break;
            case "rabbit":
                pos = new Vector3(156f, 88f, 0f);
                break;
            case "biddy":
                pos = new Vector3(130f, 157f, 0f);
                break;
            case "horse":
                pos = new Vector3(178f, 222f, 0f);
                break;
            case "sheep":
                pos = new Vector3(175f, 137f, 0f);
                break;
        }
        return pos;
    }


    public void PlaySpine(string name, bool isloop)
    {
        // The child named spine is looked up on first use and then cached.
        if (null == mSpine)
        {
            mrtran = GetComponent<RectTransform>();
            mSpine = gameObject.transform.Find("spine").gameObject.GetComponent<SkeletonGraphic>();
        }

        mSpine.AnimationState.ClearTracks();
        mSpine.AnimationState.SetAnimation(1, name, isloop);
        // Walk and animation start no coroutine.
        if (name == "Idle")
        {
            StopCoroutine("TDlay");
            StopCoroutine("TPlayRandom");
            StartCoroutine("TPlayRandom");
        }
        else if (name != "Walk" && name != "animation")
        {
            StopCoroutine("TPlayRandom");
            StopCoroutine("TDlay");
            StartCoroutine("TDlay");
        }

    }

    IEnumerator TDlay()
    {
        yield return new WaitForSeconds(2.7f);
        PlaySpine("Idle", true);
    }



    IEnumerator TPlayRandom()
    {
        yield return new WaitForSeconds(6f);

        int index = Common.GetRandValue(1, 2);
        string action = "Idle_random" + index;
        // A missing variant falls back to Idle_random1.
        Spine.Animation an = mSpine.AnimationState.Data.skeletonData.FindAnimation(action);
        if (an == null)
        {
            action = "Idle_random1";
        }
        PlaySpine(action, true);
    }





}

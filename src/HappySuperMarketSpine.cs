/*
 * Plays a character's Spine animations and bobs an optional pack image above it. PlaySpine finds
 * the "spine" child on first use and sets follow-ups by name. Idle schedules a random idle variant
 * after 6 seconds. That variant, like any other name except Walk or "animation", schedules a
 * return to Idle after 2.7 seconds, so the character keeps cycling on its own.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using Spine;
using UnityEngine.UI;

public class HappySuperMarketSpine : MonoBehaviour
{

    public SkeletonGraphic mSpine { set; get; }
    public RectTransform mrtran { set; get; }

    void Start()
    {


    }
    public float times;
    public float speed = 0.2f;
    private Vector3 packPos { set; get; }
    public Image pack { set; get; }
    void Update()
    {
        if (null != pack && pack.enabled)
        {
            // times grows by speed every frame and does not scale with frame time. At speed 0.2,
            // one up-and-down cycle of ±10 units takes about 31 frames.
            times = times + speed;
            pack.transform.localPosition = packPos + new Vector3(0, 10 * Mathf.Sin(times), 0);
        }
    }

    /// <summary>
    /// Each call creates a new pack image at the prefab's offset and starts it hidden. showpack
    /// makes it visible.
    /// </summary>
    public void setpack(string prefab)
    {
        
        packPos = getPos(prefab);
        pack = UguiMaker.newImage("pack", transform, "happysupermarket_sprite", "pack");
        pack.transform.localPosition = packPos;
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
    /// Any prefab not listed here places the pack at the origin.
    /// </summary>
    private Vector3 getPos(string prefab) {
        Vector3 pos = Vector3.zero;
        switch (prefab) {
            case "cow": pos = new Vector3(216, 206, 0);
                break;
            case "rabbit": pos = new Vector3(156, 88, 0);
                break;
            case "biddy": pos = new Vector3(130, 157, 0);
                break;
            case "horse": pos = new Vector3(178, 222, 0);
                break;
            case "sheep": pos = new Vector3(175, 137, 0);
                break;

            default: break;
        }
        return pos;
    }


    public void PlaySpine(string name, bool isloop = true)
    {

        if (null == mSpine)
        {
            mrtran = GetComponent<RectTransform>();
            mSpine = gameObject.transform.Find("spine").gameObject.GetComponent<SkeletonGraphic>();
        }
        mSpine.AnimationState.ClearTracks();
        TrackEntry track = mSpine.AnimationState.SetAnimation(1, name, isloop);
        if (name == "Idle")
        {
            // Stopping coroutines by string works here because both were started by string. The
            // pending follow-up is cleared before a new one starts, so only one is scheduled at a
            // time.
            StopCoroutine("TDlay");
            StopCoroutine("TPlayRandom");
            StartCoroutine("TPlayRandom");
        }
        else if (name == "Walk" || name == "animation")
        {
        }
        else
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

    /// <summary>
    /// If the chosen "Idle_random" variant is missing, this falls back to "Idle_random1". Playing
    /// it goes through the non-idle branch, which returns to Idle after 2.7 seconds.
    /// </summary>
    IEnumerator TPlayRandom()
    {
        yield return new WaitForSeconds(6.0f);
        int index = Common.GetRandValue(1, 2);
        string action = "Idle_random" + index;
        var animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(action);
        if (animation == null)
        {
            action = "Idle_random1";
        }
        PlaySpine(action, true);

    }
}

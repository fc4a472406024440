/*
 * Builds and drives one animal character, made of three Spine skeleton views (back, side and face)
 * over a faint shadow image. Init must run first: it caches the RectTransform, creates the shadow
 * once, and loads the three skeleton prefabs for the given id. PlaySpine then shows one of the
 * three views, moves the shadow to fit it and picks an animation. UpdateSize_* scale the animal
 * from its vertical position to fake depth. IdleStartEndDelegate keeps random idle clips playing
 * on the face view by re-subscribing itself each time a clip ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

public class SnowPainterAnimal : MonoBehaviour
{
    public Image mShadow;
    public RectTransform mRtran;
    /// <summary>
    /// Animal index set by Init. PlaySpine reads four-entry shadow-offset arrays by this index, so
    /// only 0 to 3 are usable there.
    /// </summary>
    public int mdata_id;
    public SkeletonGraphic mSpineBack;
    public SkeletonGraphic mSpineCe;
    public SkeletonGraphic mSpineFace;

    /// <summary>
    /// Pool of one-shot face idles. They are picked with Random.Range(0,1000)%3, which always
    /// yields index 0, 1 or 2.
    /// </summary>
    public string[] mdata_spine_idle = {"Idle", "Idle_random1", "Idle_random2" };
    void Start()
    {
    }


    void Update()
    {
    }

    public void Init(int id)
    {
        // The null RectTransform marks the first call, so the RectTransform is cached and the
        // shadow is created only once per object.
        if (null == mRtran)
        {
            mRtran = gameObject.GetComponent<RectTransform>();
            mShadow = UguiMaker.newImage("mShadow", transform, "public", "shadow", true, LoadResourcesEnum.Ab);
            // Black at 10% alpha gives a faint shadow. Its 250 by 350 size is later flattened by
            // the localScale set in UpdateSize_* and TShowFromDoorBtn.
            mShadow.color = new Color(0,0,0,0.1f);
            mShadow.rectTransform.sizeDelta = new Vector2(250,350);
        }
        mdata_id = id;
        // Previous skeletons are removed before new ones load, so calling Init again with another
        // id does not stack two animals' views.
        if (null != mSpineBack)
            Destroy(mSpineBack.gameObject);
        if (null!= mSpineCe)
            Destroy(mSpineCe.gameObject);
        if (null != mSpineFace)
            Destroy(mSpineFace);
        // Each id has its own prefab names, offset and scales. Any other id loads nothing and
        // leaves the fields as they were.
        switch (id)
        {
            case 0:
                mSpineBack = ResManager.GetPrefab("snowpainter_prefab", "biddy_bei").GetComponent<SkeletonGraphic>();
                mSpineCe = ResManager.GetPrefab("snowpainter_prefab", "biddy_ce").GetComponent<SkeletonGraphic>();
                mSpineFace = ResManager.GetPrefab("snowpainter_prefab", "biddy_face").GetComponent<SkeletonGraphic>();
                UguiMaker.InitGameObj(mSpineBack.gameObject, transform, "spine_back", new Vector3(0, 37.9f, 0), Vector3.one);
                UguiMaker.InitGameObj(mSpineCe.gameObject, transform, "spine_ce", new Vector3(0, 0, 0), Vector3.one);
                UguiMaker.InitGameObj(mSpineFace.gameObject, transform, "spine_face", new Vector3(0, 0, 0), Vector3.one);
                break;
            case 1:
                mSpineBack = ResManager.GetPrefab("snowpainter_prefab", "horse_bei").GetComponent<SkeletonGraphic>();
                mSpineCe = ResManager.GetPrefab("snowpainter_prefab", "horse_ce").GetComponent<SkeletonGraphic>();
                mSpineFace = ResManager.GetPrefab("snowpainter_prefab", "horse_face").GetComponent<SkeletonGraphic>();
                UguiMaker.InitGameObj(mSpineBack.gameObject, transform, "spine_back", new Vector3(0, 0, 0), new Vector3(0.85f, 0.85f, 1));
                UguiMaker.InitGameObj(mSpineCe.gameObject, transform, "spine_ce", new Vector3(0, 0, 0), new Vector3(0.75f, 0.75f, 1));
                // The negative x scale mirrors the horse's face view horizontally.
                UguiMaker.InitGameObj(mSpineFace.gameObject, transform, "spine_face", new Vector3(0, 0, 0), new Vector3(-0.75f, 0.75f, 1));
                break;
            case 2:
                mSpineBack = ResManager.GetPrefab("snowpainter_prefab", "duck_bei").GetComponent<SkeletonGraphic>();
                mSpineCe = ResManager.GetPrefab("snowpainter_prefab", "duck_ce").GetComponent<SkeletonGraphic>();
                mSpineFace = ResManager.GetPrefab("snowpainter_prefab", "duck_face").GetComponent<SkeletonGraphic>();
                UguiMaker.InitGameObj(mSpineBack.gameObject, transform, "spine_back", new Vector3(0, 0, 0), new Vector3(0.8f, 0.8f, 1));
                UguiMaker.InitGameObj(mSpineCe.gameObject, transform, "spine_ce", new Vector3(0, 0, 0), new Vector3(0.8f, 0.8f, 1));
                UguiMaker.InitGameObj(mSpineFace.gameObject, transform, "spine_face", new Vector3(0, 0, 0), new Vector3(0.8f, 0.8f, 1));
                break;
            case 3:
                mSpineBack = ResManager.GetPrefab("snowpainter_prefab", "dog_bei").GetComponent<SkeletonGraphic>();
                mSpineCe = ResManager.GetPrefab("snowpainter_prefab", "dog_ce").GetComponent<SkeletonGraphic>();
                mSpineFace = ResManager.GetPrefab("snowpainter_prefab", "dog_face").GetComponent<SkeletonGraphic>();
                UguiMaker.InitGameObj(mSpineBack.gameObject, transform, "spine_back", new Vector3(0, 0, 0), new Vector3(0.8f, 0.8f, 1));
                UguiMaker.InitGameObj(mSpineCe.gameObject, transform, "spine_ce", new Vector3(0, 0, 0), new Vector3(0.8f, 0.8f, 1));
                UguiMaker.InitGameObj(mSpineFace.gameObject, transform, "spine_face", new Vector3(0, 0, 0), new Vector3(0.8f, 0.8f, 1));
                break;
        }
    }

    /// <summary>
    /// Scales up as the animal moves up, taking y = -400 as the bottom. Example: y = 100,
    /// scene_height = 600, min 0.5, max 1 gives (500 / 1000) * 0.5 + 0.5 = 0.75. At y = -400 the
    /// size is size_min, and at scene_height it is size_max.
    /// </summary>
    public void UpdateSize_Down2Up(float size_min,float size_max,float scene_height)
    {
        float size = (mRtran.anchoredPosition.y - -400) / (scene_height - -400) * (size_max - size_min) + size_min;
        mRtran.localScale = new Vector3(size,size,1);
        // Only the shadow's height follows the size, at half rate, so it widens with the parent
        // scale but stays flat.
        mShadow.transform.localScale = new Vector3(1, size * 0.5f, 1);
    }
    public void UpdateSize_Up2Down(float size_min, float size_max, float scene_height)
    {
        // This mirrors Down2Up: size_min at y = scene_height and size_max at y = -400. With the
        // same numbers, (600 - 100) / 1000 * 0.5 + 0.5 = 0.75.
        float size = ( scene_height - mRtran.anchoredPosition.y) / (scene_height - -400) * (size_max - size_min) + size_min;
        mRtran.localScale = new Vector3(size, size, 1);
        mShadow.transform.localScale = new Vector3(1, size * 0.5f, 1);
    }
    /// <summary>
    /// The mode picks the view: "back", "face" or "ce". Any other mode changes nothing. Each view
    /// has its own shadow offset per animal.
    /// </summary>
    public void PlaySpine(string mode, string animation)
    {
        switch (mode)
        {
            case "back":
                Vector3[] poss = {new Vector2(0,65.2f),
                        new Vector2(0,20f),
                        new Vector2(5,30f),
                        new Vector2(0,30) };
                // Vector2 entries widen to Vector3 with z = 0, and the entry is taken by mdata_id.
                mShadow.rectTransform.anchoredPosition = poss[mdata_id];
                mSpineBack.gameObject.SetActive(true);
                mSpineCe.gameObject.SetActive(false);
                mSpineFace.gameObject.SetActive(false);
                // The back skeletons use different clip names: duck "Go", dog "Walk", the others
                // "animation".
                if (mdata_id == 2)
                    mSpineBack.AnimationState.SetAnimation(1, "Go", true);
                else if (mdata_id == 3)
                    mSpineBack.AnimationState.SetAnimation(1, "Walk", true);
                else
                    mSpineBack.AnimationState.SetAnimation(1, "animation", true);
                break;
            case "face":
                Vector3[] poss1 = {new Vector2(0,36.5f),
                                                new Vector2(0,75f),
                                                new Vector2(0,40f),
                                                new Vector2(-10,35) };
                mSpineFace.transform.localPosition = Vector3.zero;
                mShadow.rectTransform.anchoredPosition = poss1[mdata_id];
                // Both branches hide the back and side views. The face view is only switched on
                // when it is not already active.
                if (mSpineFace.gameObject.activeSelf)
                {
                    mSpineBack.gameObject.SetActive(false);
                    mSpineCe.gameObject.SetActive(false);
                }
                else
                {
                    mSpineBack.gameObject.SetActive(false);
                    mSpineCe.gameObject.SetActive(false);
                    mSpineFace.gameObject.SetActive(true);
                }

                // Substring checks run in order: Walk, then Succeed, then Idle, so an argument
                // containing several of these takes the first match.
                if (animation.Contains("Walk"))
                    mSpineFace.AnimationState.SetAnimation(1, "Walk", true);
                else if (animation.Contains("Succeed"))
                {
                    mSpineFace.AnimationState.SetAnimation(1, "Succeed", false);
                    // A random idle is queued after the non-looping Succeed clip. Its End handler
                    // keeps queuing further random idles.
                    TrackEntry track = mSpineFace.AnimationState.AddAnimation(1, mdata_spine_idle[Random.Range(0,1000)%3], false, 0);
                    track.End += IdleStartEndDelegate;
                }
                else
                {
                    if (animation.Contains("Idle"))
                    {
                        mSpineFace.AnimationState.SetAnimation(1, "Idle", true);
                        // Only the horse's looping Idle needs the face lowered and the shadow
                        // moved. Other modes reset both, at the view reset above and in the
                        // per-mode shadow arrays.
                        if (mdata_id == 1)
                        {
                            mSpineFace.transform.localPosition = new Vector3(0, -47.6f,0);
                            mShadow.rectTransform.anchoredPosition =new Vector3(0,31.26f, 0);
                        }
                    }
                    else
                    {
                        // Any other animation name starts a random one-shot idle at once, instead
                        // of queuing it, and starts the same self-renewing chain.
                        TrackEntry track = mSpineFace.AnimationState.SetAnimation(1, mdata_spine_idle[Random.Range(0, 1000) % 3], false);
                        track.End += IdleStartEndDelegate;
                    }
                }
                break;
            case "ce":
                Vector3[] poss2 = {new Vector2(0,60.22f),
                                                new Vector2(-10,70),
                                                new Vector2(0,40f),
                                                new Vector2(0,40f) };
                mShadow.rectTransform.anchoredPosition = poss2[mdata_id];
                mSpineBack.gameObject.SetActive(false);
                mSpineCe.gameObject.SetActive(true);
                mSpineFace.gameObject.SetActive(false);
                mSpineCe.AnimationState.SetAnimation(1, "Walk", true);
                break;
        }
    }
    /// <summary>
    /// Each time an idle clip ends, another random idle is queued on track 1 and this handler is
    /// attached to it again, so idles repeat until something replaces the track.
    /// </summary>
    public void IdleStartEndDelegate(Spine.AnimationState state, int trackIndex)//空闲动画
    {
        TrackEntry track = mSpineFace.AnimationState.AddAnimation(1,mdata_spine_idle[Random.Range(0, 1000) % 3], false, 0);
        track.End += IdleStartEndDelegate;
    }
    public void ShowFromDoorBtn(Vector3 btn_door_pos,Vector3 end_pos)
    {
        StartCoroutine(TShowFromDoorBtn( btn_door_pos, end_pos));
    }
    /// <summary>
    /// Shrinks the animal to 0.35, moves it far off the canvas at 9999, 9999 and shows a flattened
    /// shadow. All of this finishes within the first step, with no waiting.
    /// </summary>
    IEnumerator TShowFromDoorBtn(Vector3 btn_door_pos, Vector3 end_pos)
    {
        mRtran.localScale = new Vector3(0.35f, 0.35f, 1);
        mRtran.anchoredPosition3D = new Vector3(9999,9999,9);

        mShadow.gameObject.SetActive(true);
        mShadow.transform.localScale = new Vector3(1, 0.3f, 1);
        yield break;
    }
}

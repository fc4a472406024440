/*
 * Drives an animal's Spine UI skeleton and makes sure the animal has a wheel to push. Init plays
 * face_idle once and then hands over to Idle, which restarts itself every time it completes. It
 * also looks for a WheelObject child, and if there is none it builds a shadow image with a wheel
 * object under it. The face reactions (sayyes, sayno, walk) play once and then fall back to a
 * face_idle that repeats itself.
 */
using UnityEngine.UI;
using UnityEngine;
using Spine;
using Spine.Unity;

public class AnimalIdle : MonoBehaviour
{
    SkeletonGraphic skg_idle { get; set; }
    WheelObject wo { get; set; }
    public void Init(int wheelIndex = 0)
    {
        if (skg_idle == null) skg_idle = GetComponent<SkeletonGraphic>();
        TrackEntry te = skg_idle.AnimationState.SetAnimation(0, PushWheel_AnimationNameEnum.face_idle.ToString(), false);
        // Each Complete handler starts a new non-looping entry and subscribes to it again, so the
        // loop keeps going without the track's own loop flag.
        te.Complete += PlayIdle;
        if (wo == null)
        {
            wo = transform.GetComponentInChildren<WheelObject>();
            if (wo == null)
            {
                Vector3 wheelPos = new Vector3(148, -10, 0);//轮子在动物后方
                // Only the object named rabbit gets the mirrored x, which puts the wheel on its
                // other side.
                if (this.name == "rabbit")
                {
                    wheelPos = new Vector3(-148, -10, 0);
                }
                Image img = UguiMaker.newImage("shadow", transform, "pushwheel_sprite",
                    "shadow", false, LoadResourcesEnum.Ab);
                UguiMaker.InitGameObj(img.gameObject, transform, "shadow", wheelPos, Vector3.one);
                var collider = UguiMaker.newGameObject("wheel", img.transform);
                wo = collider.AddComponent<WheelObject>();
            }
            // This runs only while no wheel is cached, so later Init calls keep the wheel index
            // from the first call.
            wo.Init(wheelIndex);

        }
        transform.localScale = Vector3.one * 0.7f;
    }

    public void PlayIdle(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        TrackEntry te = skg_idle.AnimationState.SetAnimation(0, "Idle", false);
        te.Complete += PlayIdle;
    }

    public void PlayFace_idle(Spine.AnimationState state = null, int trackIndex = 0, int loopCount = 0)
    {
        TrackEntry te = skg_idle.AnimationState.SetAnimation(0, PushWheel_AnimationNameEnum.face_idle.ToString(), false);
        te.Complete += PlayFace_idle;
    }

    public void PlayFaceyes()
    {
        TrackEntry te = skg_idle.AnimationState.SetAnimation(0, PushWheel_AnimationNameEnum.face_sayyes.ToString(), false);
        te.Complete += PlayFace_idle;
    }
    public void PlayFaceno()
    {
        TrackEntry te = skg_idle.AnimationState.SetAnimation(0, PushWheel_AnimationNameEnum.face_sayno.ToString(), false);
        te.Complete += PlayFace_idle;
    }
    public void PlayWalk()
    {
        TrackEntry te = skg_idle.AnimationState.SetAnimation(0, PushWheel_AnimationNameEnum.face_walk.ToString(), false);
        te.Complete += PlayFace_idle;

    }

    /// <summary>
    /// Returns 0.8 for every name except pig, which gets 0.67; the horse, empty and "1" cases keep
    /// the default.
    /// </summary>
    float AnimalScaleValue()
    {
        float animalScale = 0.8f;
        switch (this.name)
        {
            case "pig"://猪大小特殊
                animalScale = 0.67f;
                break;
            case "horse":
                break;
            case "":
                break;
            case "1":
                break;
        }
        return animalScale;
    }
}

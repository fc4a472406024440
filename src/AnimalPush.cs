/*
 * Loops an animal's Spine push animation and, on first setup, gives it a wheel to push. Init
 * starts the clip and hooks its completion to PlayPushAnimation, which restarts the clip and
 * re-subscribes itself. If no WheelObjectRun is found among the children, Init builds a shadow
 * image placed by the object's name and hangs a new WheelObjectRun under it.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class AnimalPush : MonoBehaviour {
    private SkeletonGraphic skg_push { get; set; }
    private WheelObjectRun wor { get; set; }

    public void Init(int _wheelIndex) {
        //动画轨道
        if (skg_push == null) {
            skg_push = GetComponent<SkeletonGraphic>();
        }
        // The push clip plays once on track 1, and the Complete handler passes that same track
        // index on, so the loop stays on track 1.
        TrackEntry animation = skg_push.AnimationState.SetAnimation(1, PushWheel_AnimationNameEnum.push.ToString(), false);
        animation.Complete += delegate (Spine.AnimationState _state, int _trackIndex, int _loopCount) {
            PlayPushAnimation(_state, _trackIndex, _loopCount);
        };

        if (wor == null) {
            wor = transform.GetComponentInChildren<WheelObjectRun>();
            //如果没有就加个
            if (wor == null) {
                // 阴影
                Image panda = UguiMaker.newImage("shadow", transform, "pushwheel_sprite", "shadow", false, LoadResourcesEnum.Ab);
                UguiMaker.InitGameObj(panda.gameObject, transform, "shadow", SetShadowPos(), Vector3.one);

                //加到阴影下面
                GameObject gb = UguiMaker.newGameObject("wheelrun", panda.transform);
                wor = gb.AddComponent<WheelObjectRun>();
            }
            // This runs only while wor is still uncached, so later Init calls keep the wheel's
            // first index.
            wor.Init(_wheelIndex);
        }
        transform.localScale = Vector3.one * 0.8f;
    }

    public void PlayPushAnimation(Spine.AnimationState _state = null, int _trackIndex = 0, int _loopCount = 0) {
        TrackEntry animation = skg_push.AnimationState.SetAnimation(_trackIndex, PushWheel_AnimationNameEnum.push.ToString(), false);
        // Each restart creates a new TrackEntry, so the handler has to be attached again for the
        // loop to continue.
        animation.Complete += PlayPushAnimation;
    }

    private Vector3 SetShadowPos() {
        // The text before the first underscore picks the offset, e.g. "tiger_1" gives (92, 5, 0).
        // Any other prefix leaves the shadow at the zero vector.
        string name = this.name.Split('_')[0];
        Vector3 pos = Vector3.zero;
        switch (name) {
            case "rabbit":
                pos = new Vector3(83f, -10f, 0f);
                break;
            case "horse":
                pos = new Vector3(94f, -10f, 0f);
                break;
            case "pig":
                pos = new Vector3(90f, -10f, 0f);
                break;
            case "tiger":
                pos = new Vector3(92f, 5f, 0f);
                break;
            default:
                break;
        }
        return pos;
    }

}

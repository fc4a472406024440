// Stand-in for spine-unity's SkeletonGraphic: the UI (MaskableGraphic) component that plays a Spine
// skeleton. There is no skeleton data asset: the Skeleton and AnimationState are made on first use,
// so a component made by AddComponent or found leniently on a placeholder object works without any
// Initialize call. Each frame it advances its AnimationState by Time.deltaTime * timeScale (only while
// active and enabled, as in Unity), which fires the animation events. Nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
        public float timeScale = 1f;

        // Runtime state, not serialized: a clone gets its own.
        [System.NonSerialized] Skeleton skeleton;
        [System.NonSerialized] Spine.AnimationState state;

        public Skeleton Skeleton { get { Build(); return skeleton; } }
        public Spine.AnimationState AnimationState { get { Build(); return state; } }

        void Build()
        {
            if (state != null) return;
            var data = new SkeletonData();
            skeleton = new Skeleton(data);
            state = new Spine.AnimationState(new AnimationStateData(data));
        }

        void Update()
        {
            if (state == null) return;
            state.Update(Time.deltaTime * timeScale);
        }
    }
}

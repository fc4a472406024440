// Stand-in for Spine's AnimationStateData (spine-csharp): the skeleton data an AnimationState plays
// from, and the mix durations between pairs of animations (default 0).
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationStateData
    {
        // The game reads both spellings (the runtime's field was reachable from the game's assembly).
        public SkeletonData skeletonData;
        readonly Dictionary<KeyValuePair<string, string>, float> mixes = new Dictionary<KeyValuePair<string, string>, float>();

        public AnimationStateData(SkeletonData skeletonData)
        {
            if (skeletonData == null) throw new ArgumentNullException("skeletonData", "skeletonData cannot be null.");
            this.skeletonData = skeletonData;
        }

        public SkeletonData SkeletonData { get { return skeletonData; } }
        public float DefaultMix { get; set; }

        public void SetMix(string fromName, string toName, float duration)
        {
            if (fromName == null) throw new ArgumentNullException("fromName", "fromName cannot be null.");
            if (toName == null) throw new ArgumentNullException("toName", "toName cannot be null.");
            mixes[new KeyValuePair<string, string>(fromName, toName)] = duration;
        }

        public float GetMix(Animation from, Animation to)
        {
            float d;
            if (from != null && to != null && mixes.TryGetValue(new KeyValuePair<string, string>(from.Name, to.Name), out d)) return d;
            return DefaultMix;
        }
    }
}

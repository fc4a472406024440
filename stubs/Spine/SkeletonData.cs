// Stand-in for Spine's SkeletonData (spine-csharp): the data a skeleton is built from. No data is
// loaded here: FindAnimation answers any name with an animation of the placeholder duration.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

        public Animation FindAnimation(string animationName)
        {
            if (animationName == null) throw new ArgumentNullException("animationName", "animationName cannot be null.");
            Animation a;
            if (!animations.TryGetValue(animationName, out a))
            {
                a = new Animation(animationName, Animation.PlaceholderDuration);
                animations[animationName] = a;
            }
            return a;
        }
    }
}

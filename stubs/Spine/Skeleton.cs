// Stand-in for Spine's Skeleton (spine-csharp): the posed bones of one skeleton instance. With no
// skeleton data there is only a "root" bone; FindBone makes any other named bone on first use (at
// the skeleton origin, unrotated, unit scale) so the game's bone-following code has a bone to read.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        readonly SkeletonData data;
        readonly List<Bone> bones = new List<Bone>();

        public Skeleton(SkeletonData data)
        {
            if (data == null) throw new ArgumentNullException("data", "data cannot be null.");
            this.data = data;
            bones.Add(new Bone(new BoneData("root"), this, null));
        }

        public SkeletonData Data { get { return data; } }
        public List<Bone> Bones { get { return bones; } }
        public Bone RootBone { get { return bones[0]; } }

        public Bone FindBone(string boneName)
        {
            if (boneName == null) throw new ArgumentNullException("boneName", "boneName cannot be null.");
            foreach (var b in bones) if (b.Data.Name == boneName) return b;
            var bone = new Bone(new BoneData(boneName), this, RootBone);
            bones.Add(bone);
            return bone;
        }

        // Nothing is animated here, so every bone already holds its setup pose; this only resets them.
        public void SetToSetupPose()
        {
            foreach (var b in bones) b.SetToSetupPose();
        }
    }
}

// Stand-in for Spine's Bone and BoneData (spine-csharp): a bone of a skeleton with its local
// transform and world transform. Nothing animates bones here, so each keeps its setup pose: at the
// skeleton origin, rotation 0, scale 1.
using System;

namespace Spine
{
    public class BoneData
    {
        public BoneData(string name)
        {
            if (name == null) throw new ArgumentNullException("name", "name cannot be null.");
            Name = name;
        }
        public string Name { get; private set; }
        public override string ToString() { return Name; }
    }

    public class Bone
    {
        readonly BoneData data;
        readonly Skeleton skeleton;
        readonly Bone parent;
        float rotation, scaleX = 1f;
        // The game reads this field directly (the runtime's field was reachable from its assembly).
        public float scaleY = 1f;

        public Bone(BoneData data, Skeleton skeleton, Bone parent)
        {
            if (data == null) throw new ArgumentNullException("data", "data cannot be null.");
            if (skeleton == null) throw new ArgumentNullException("skeleton", "skeleton cannot be null.");
            this.data = data;
            this.skeleton = skeleton;
            this.parent = parent;
        }

        public BoneData Data { get { return data; } }
        public float Rotation { get { return rotation; } set { rotation = value; } }
        public float ScaleX { get { return scaleX; } set { scaleX = value; } }
        // World transform: with no animation every bone sits at the skeleton origin, unrotated.
        public float WorldX { get { return 0f; } }
        public float WorldY { get { return 0f; } }
        public float WorldRotationX { get { return (parent != null ? parent.WorldRotationX : 0f) + rotation; } }

        public void SetToSetupPose() { rotation = 0f; scaleX = 1f; scaleY = 1f; }

        public override string ToString() { return data.Name; }
    }
}

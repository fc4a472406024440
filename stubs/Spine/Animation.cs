// Stand-in for Spine's Animation (spine-csharp): a named animation. There is no skeleton data here,
// so every animation has no timelines and a placeholder duration.
namespace Spine
{
    public class Animation
    {
        // Every animation the stand-in hands out lasts this long, in seconds.
        public const float PlaceholderDuration = 1f;

        readonly string name;
        public float duration;

        public Animation(string name, float duration)
        {
            if (name == null) throw new System.ArgumentNullException("name", "name cannot be null.");
            this.name = name;
            this.duration = duration;
        }

        public string Name { get { return name; } }
        public float Duration { get { return duration; } set { duration = value; } }

        public override string ToString() { return name; }
    }
}

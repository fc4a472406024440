// Stand-in for Spine's TrackEntry (spine-csharp, the 3.x API with (state, trackIndex) callbacks):
// one animation playing, or queued, on a track of an AnimationState, with its own Start, End and
// Complete events.
namespace Spine
{
    public class TrackEntry
    {
        internal TrackEntry next;
        internal float delay;      // seconds after the previous entry started that this one becomes current
        internal float lastTime;
        internal bool started, ended, completed;

        internal TrackEntry(Animation animation, bool loop)
        {
            Animation = animation;
            Loop = loop;
            TimeScale = 1f;
        }

        public Animation Animation { get; private set; }
        public bool Loop { get; set; }
        public float TimeScale { get; set; }
        // Seconds this entry has played, scaled by the time scales.
        public float Time { get; set; }
        public float EndTime { get { return Animation.Duration; } }

        public event AnimationState.StartEndDelegate Start, End;
        public event AnimationState.CompleteDelegate Complete;

        internal void OnStart(AnimationState state, int index) { if (Start != null) Start(state, index); }
        internal void OnEnd(AnimationState state, int index) { if (End != null) End(state, index); }
        internal void OnComplete(AnimationState state, int index, int loopCount) { if (Complete != null) Complete(state, index, loopCount); }

        public override string ToString() { return Animation == null ? "<none>" : Animation.Name; }
    }
}

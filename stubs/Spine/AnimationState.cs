// Stand-in for Spine's AnimationState (spine-csharp, the 3.x API whose callbacks take
// (state, trackIndex[, loopCount])): tracks of animations played over time. Any animation name is
// accepted (there is no skeleton data) and lasts Animation.PlaceholderDuration. Time advances only
// through Update (SkeletonGraphic calls it each frame with the engine clock), which fires:
//   Complete - each time a looping entry finishes a loop, once when a non-looping entry reaches its end;
//   Start    - when an entry becomes current (at once for SetAnimation / AddAnimation on an empty
//              track, on the clock for a queued entry);
//   End      - when an entry stops being current: replaced, cleared, or a non-looping entry that
//              finished with nothing queued after it (its track is then empty).
// An entry's own handlers run before the state's.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void StartEndDelegate(AnimationState state, int trackIndex);
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        // Frame steps summed in floats fall a hair short of whole seconds; this keeps an end on its frame.
        const float Epsilon = 1e-4f;

        readonly AnimationStateData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public event StartEndDelegate Start, End;
        public event CompleteDelegate Complete;

        public AnimationState(AnimationStateData data)
        {
            if (data == null) throw new ArgumentNullException("data", "data cannot be null.");
            this.data = data;
            TimeScale = 1f;
        }

        public AnimationStateData Data { get { return data; } }
        public float TimeScale { get; set; }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return SetAnimation(trackIndex, data.skeletonData.FindAnimation(animationName), loop);
        }

        // Replaces the track's current entry and drops whatever was queued after it.
        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null) throw new ArgumentNullException("animation", "animation cannot be null.");
            TrackEntry current = GetCurrent(trackIndex);
            if (current != null) current.next = null;
            var entry = new TrackEntry(animation, loop);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            return AddAnimation(trackIndex, data.skeletonData.FindAnimation(animationName), loop, delay);
        }

        // Queues an animation after the track's last entry. delay <= 0: it starts when the previous
        // entry ends (the next loop end if that one loops), less the mix duration, plus delay. On an
        // empty track it becomes current at once.
        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            if (animation == null) throw new ArgumentNullException("animation", "animation cannot be null.");
            var entry = new TrackEntry(animation, loop);
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                SetCurrent(trackIndex, entry);
                return entry;
            }
            while (last.next != null) last = last.next;
            last.next = entry;
            if (delay <= 0f)
            {
                float end = last.EndTime;
                if (last.Loop && end > 0f && last.Time > end) end *= (float)Math.Ceiling(last.Time / end);
                delay += end - data.GetMix(last.Animation, animation);
            }
            entry.delay = delay;
            return entry;
        }

        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++) ClearTrack(i);
            // An End handler may have started something again; only trailing empty tracks are trimmed.
            while (tracks.Count > 0 && tracks[tracks.Count - 1] == null) tracks.RemoveAt(tracks.Count - 1);
        }

        public void ClearTrack(int trackIndex)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current == null) return;
            current.next = null;
            tracks[trackIndex] = null;
            FireEnd(current, trackIndex);
        }

        // Advances every track by delta seconds (times TimeScale and each entry's TimeScale) and fires
        // the events that time crosses.
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null) continue;
                float before = entry.Time;
                float now = before + delta * entry.TimeScale;
                entry.Time = now;
                entry.lastTime = now;
                float duration = entry.EndTime;

                if (entry.Loop && duration > 0f)
                {
                    int from = (int)Math.Floor((before + Epsilon) / duration), to = (int)Math.Floor((now + Epsilon) / duration);
                    for (int n = from + 1; n <= to && tracks[i] == entry; n++) FireComplete(entry, i, n);
                }
                else if (!entry.completed && now + Epsilon >= duration)
                {
                    entry.completed = true;
                    FireComplete(entry, i, 1);
                }
                if (i >= tracks.Count || tracks[i] != entry) continue; // a handler changed the track

                TrackEntry next = entry.next;
                if (next != null)
                {
                    if (now + Epsilon >= next.delay)
                    {
                        next.Time = now - next.delay;
                        SetCurrent(i, next);
                    }
                }
                else if (!entry.Loop && now + Epsilon >= duration)
                {
                    ClearTrack(i);
                }
            }
        }

        void SetCurrent(int index, TrackEntry entry)
        {
            while (tracks.Count <= index) tracks.Add(null);
            TrackEntry old = tracks[index];
            tracks[index] = entry;
            if (old != null && old != entry) { old.next = null; FireEnd(old, index); }
            if (tracks.Count > index && tracks[index] == entry && !entry.started)
            {
                entry.started = true;
                entry.OnStart(this, index);
                if (Start != null) Start(this, index);
            }
        }

        void FireEnd(TrackEntry entry, int index)
        {
            // Only an entry that started ends, and only once.
            if (!entry.started || entry.ended) return;
            entry.ended = true;
            entry.OnEnd(this, index);
            if (End != null) End(this, index);
        }

        void FireComplete(TrackEntry entry, int index, int loopCount)
        {
            entry.OnComplete(this, index, loopCount);
            if (Complete != null) Complete(this, index, loopCount);
        }

        public override string ToString()
        {
            var names = new List<string>();
            foreach (var t in tracks) if (t != null) names.Add(t.ToString());
            return names.Count == 0 ? "<none>" : string.Join(", ", names.ToArray());
        }
    }
}

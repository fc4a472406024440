// Stands in for DOTween (DG.Tweening): Tween, Tweener and Sequence. A tween's playhead moves on the engine clock
// through its delay and loops (Restart / Yoyo / Incremental), applying eased values and firing DOTween's callbacks.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG { internal static class NamespaceMarker { } }

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public enum LoopType { Restart, Yoyo, Incremental }
    /// <summary>
    /// Lacks DOTween's Manual update type, so a tween can't be set up here to advance only when
    /// updated by hand.
    /// </summary>
    public enum UpdateType { Normal, Late, Fixed }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
    /// <summary>
    /// Lacks DOTween's Flash, InFlash, OutFlash and InOutFlash eases and its internal values, so
    /// code naming them won't compile against this stub.
    /// </summary>
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }

    public abstract class Tween
    {
        public float timeScale = 1f;
        public bool isBackwards;
        public object id;
        public object target;
        public TweenCallback onPlay, onPause, onRewind, onUpdate, onStepComplete, onComplete, onKill;
        internal TweenCallback onStart;

        internal float delay, elapsedDelay, duration, fullPosition;
        internal int loops = 1, completedLoops;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;
        internal bool autoKill = true, isRelative, isIndependentUpdate;
        internal UpdateType updateType = UpdateType.Normal;
        internal bool active = true, isPlaying = true, isComplete, startupDone, playPending = true, applied;
        internal Sequence parent;

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }
        internal float FullWithDelay { get { return delay + FullDuration; } }
        // DOTween's safe mode: a tween whose Unity target was destroyed stops quietly.
        internal bool TargetGone { get { var o = target as UnityEngine.Object; return !ReferenceEquals(o, null) && o == null; } }

        internal virtual bool Startup() { return true; }
        // Applies the tween at local time `to` of loop `loop`, having come from `from` (for Sequences: what lies between
        // is passed through; `include` says whether `from` itself counts as passed).
        internal abstract void ApplyLoop(int loop, float from, float to, bool forward, bool include, bool fire);

        internal static void Fire(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception e) { Debug.LogWarning("DOTween: an error inside a tween callback was taken care of: " + e); }
        }

        internal bool DoStartup(bool fire)
        {
            startupDone = true;
            if (!Startup()) return false;
            if (fire) Fire(onStart);
            return true;
        }

        void ApplyMapped(int loop, double from, double to, bool forward, bool include, bool fire)
        {
            if (loopType == LoopType.Yoyo && (loop & 1) == 1) { from = duration - from; to = duration - to; forward = !forward; }
            ApplyLoop(loop, (float)from, (float)to, forward, include, fire);
        }

        // Splits a position into (loop, local time); a position on a loop boundary counts as the end of the earlier
        // loop when endBiased, else as the start of the later one.
        void Split(double x, int n, bool endBiased, out int i, out double p)
        {
            double d = duration;
            i = (int)Math.Floor(x / d); p = x - i * d;
            if (p < 0) { i--; p += d; }
            if (p >= d) { i++; p -= d; }
            if (p < 1e-6 && i > 0 && endBiased) { i--; p = d; }
            if (i >= n) { i = n - 1; p = d; }
            if (i < 0) { i = 0; p = 0; }
        }

        // Moves the playhead (delay excluded, loops included) to `to`, passing through every loop between.
        // Returns how many loop ends were passed.
        internal int MoveTo(float to, bool forward, bool fire)
        {
            int n = loops < 0 ? int.MaxValue : Math.Max(1, loops);
            int steps = 0;
            bool first = !applied;
            applied = true;
            if (duration <= 0f)
            {
                if (loops < 0) n = 1;
                if (forward && completedLoops < n) { for (int k = completedLoops; k < n; k++) { ApplyMapped(k, 0, 0, true, true, fire); steps++; } completedLoops = n; }
                else if (!forward && completedLoops > 0) { for (int k = completedLoops - 1; k >= 0; k--) ApplyMapped(k, 0, 0, false, false, fire); completedLoops = 0; }
                else if (first) ApplyMapped(0, 0, 0, forward, true, fire);
                fullPosition = 0f;
                isComplete = completedLoops >= n;
                return steps;
            }
            double full = loops < 0 ? double.PositiveInfinity : (double)duration * n;
            double t = Math.Max(0.0, Math.Min(full, to)), from = fullPosition;
            int i, ti; double p, tp;
            if (t > from || (t == from && forward))
            {
                Split(from, n, true, out i, out p); Split(t, n, true, out ti, out tp);
                bool include = first && p <= 0;
                while (true)
                {
                    if (p >= duration && i < ti) { i++; p = 0; include = true; continue; }
                    if (i >= ti)
                    {
                        ApplyMapped(ti, p, tp, true, include, fire);
                        if (tp >= duration && p < duration) steps++;
                        break;
                    }
                    ApplyMapped(i, p, duration, true, include, fire); steps++;
                    i++; p = 0; include = true;
                }
            }
            else
            {
                Split(from, n, false, out i, out p); Split(t, n, false, out ti, out tp);
                while (true)
                {
                    if (p <= 0 && i > ti) { i--; p = duration; continue; }
                    if (i <= ti) { ApplyMapped(ti, p, tp, false, false, fire); break; }
                    ApplyMapped(i, p, 0, false, false, fire); steps++;
                    i--; p = duration;
                }
            }
            fullPosition = (float)t;
            isComplete = loops >= 0 && t >= full;
            completedLoops = isComplete ? n : (int)Math.Floor(t / duration + 1e-6);
            return steps;
        }

        // One engine frame for a tween the manager drives.
        internal void Advance(float dt)
        {
            if (!active || !isPlaying || parent != null) return;
            if (TargetGone) { DoKill(false); return; }
            dt *= timeScale;
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay; elapsedDelay = delay;
            }
            if (!startupDone && !DoStartup(true)) { DoKill(false); return; }
            if (playPending) { playPending = false; Fire(onPlay); if (!active || !isPlaying) return; }
            Step(fullPosition + (isBackwards ? -dt : dt), !isBackwards, true);
        }

        internal void Step(float to, bool forward, bool fire)
        {
            bool was = isComplete;
            int steps = MoveTo(to, forward, fire);
            if (!active) return;
            Fire(onUpdate);
            for (int k = 0; k < steps && active; k++) Fire(onStepComplete);
            if (!active) return;
            if (isComplete && !was)
            {
                isPlaying = false;
                Fire(onComplete);
                if (autoKill && active) DoKill(false);
            }
            else if (!forward && fullPosition <= 0f && isPlaying) { isPlaying = false; Fire(onRewind); }
        }

        // Driven by a parent Sequence: `t` is this tween's own time, its delay included.
        internal void FromParent(float t, bool forward, bool fire)
        {
            if (TargetGone) return;
            float p = t - delay;
            if (!startupDone)
            {
                if (p < 0f || !forward) return;
                if (!DoStartup(fire)) return;
                if (fire) Fire(onPlay);
            }
            bool was = isComplete;
            int steps;
            try { steps = MoveTo(Math.Max(0f, p), forward, fire); }
            catch (Exception) { return; }
            if (!fire) return;
            Fire(onUpdate);
            for (int k = 0; k < steps; k++) Fire(onStepComplete);
            if (isComplete && !was) Fire(onComplete);
        }

        internal void DoKill(bool complete)
        {
            if (!active || parent != null) return;
            if (complete && loops >= 0) { DoComplete(false); if (!active) return; }
            active = false; isPlaying = false;
            TweenManager.Remove(this);
            Deactivate();
            Fire(onKill);
        }
        internal virtual void Deactivate() { active = false; isPlaying = false; }

        internal void DoComplete(bool withCallbacks)
        {
            if (!active || parent != null || loops < 0 || isComplete) return;
            elapsedDelay = delay;
            if (!startupDone && !DoStartup(true)) { DoKill(false); return; }
            MoveTo(FullDuration, true, withCallbacks);
            isPlaying = false;
            Fire(onComplete);
            if (autoKill && active) DoKill(false);
        }

        internal void DoGoto(float to, bool andPlay)
        {
            if (!active || parent != null) return;
            elapsedDelay = delay;
            if (!startupDone && !DoStartup(true)) { DoKill(false); return; }
            MoveTo(to, to >= fullPosition, false);
            isPlaying = false;
            if (andPlay) DoPlay();
        }

        internal void DoRewind(bool includeDelay, bool callback)
        {
            if (!active || parent != null) return;
            bool moved = fullPosition > 0f || isComplete || (includeDelay && elapsedDelay > 0f);
            isPlaying = false;
            if (startupDone) MoveTo(0f, false, false);
            applied = false; isComplete = false; completedLoops = 0;
            elapsedDelay = includeDelay ? 0f : delay;
            if (moved && callback) Fire(onRewind);
        }

        internal void DoPlay()
        {
            if (!active || parent != null || isPlaying) return;
            if (isBackwards ? (startupDone && fullPosition <= 0f) : isComplete) return;
            isPlaying = true;
            if (startupDone && elapsedDelay >= delay) { playPending = false; Fire(onPlay); }
            else playPending = true;
        }

        internal void DoPause()
        {
            if (!active || parent != null || !isPlaying) return;
            isPlaying = false;
            Fire(onPause);
        }
    }

    public abstract class Tweener : Tween
    {
        internal bool snapping;
    }

    // Arithmetic of the tweened value types.
    internal abstract class Ops<T>
    {
        public abstract T Add(T a, T b);
        public abstract T Sub(T a, T b);
        public abstract T Scale(T a, float f);
        public virtual T Snap(T a) { return a; }
    }
    internal static class Ops
    {
        internal static readonly Ops<float> Float = new FloatOps();
        internal static readonly Ops<Vector3> Vector3 = new Vector3Ops();
        internal static readonly Ops<Color> Color = new ColorOps();
        sealed class FloatOps : Ops<float>
        {
            public override float Add(float a, float b) { return a + b; }
            public override float Sub(float a, float b) { return a - b; }
            public override float Scale(float a, float f) { return a * f; }
            public override float Snap(float a) { return (float)Math.Round(a); }
        }
        sealed class Vector3Ops : Ops<Vector3>
        {
            public override Vector3 Add(Vector3 a, Vector3 b) { return a + b; }
            public override Vector3 Sub(Vector3 a, Vector3 b) { return a - b; }
            public override Vector3 Scale(Vector3 a, float f) { return a * f; }
            public override Vector3 Snap(Vector3 a) { return new Vector3((float)Math.Round(a.x), (float)Math.Round(a.y), (float)Math.Round(a.z)); }
        }
        sealed class ColorOps : Ops<Color>
        {
            public override Color Add(Color a, Color b) { return a + b; }
            public override Color Sub(Color a, Color b) { return a - b; }
            public override Color Scale(Color a, float f) { return a * f; }
        }
    }

    // A tween from the getter's value at startup to endValue.
    internal class ValueTweener<T> : Tweener
    {
        protected readonly DOGetter<T> getter;
        protected readonly DOSetter<T> setter;
        protected readonly Ops<T> ops;
        protected T endValue, startValue, changeValue;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, Ops<T> ops)
        { this.getter = getter; this.setter = setter; this.endValue = endValue; this.ops = ops; }

        internal override bool Startup()
        {
            try { startValue = getter(); }
            catch (Exception) { return false; }
            changeValue = ops.Sub(isRelative ? ops.Add(startValue, endValue) : endValue, startValue);
            Setup();
            return true;
        }
        protected virtual void Setup() { }
        protected virtual T Value(float e, int loop) { return ops.Add(startValue, ops.Scale(changeValue, loop + e)); }

        internal override void ApplyLoop(int loop, float from, float to, bool forward, bool include, bool fire)
        {
            float u = duration > 0f ? to / duration : (forward ? 1f : 0f);
            T v = Value(EaseCurve.Evaluate(easeType, u), loopType == LoopType.Incremental ? loop : 0);
            setter(snapping ? ops.Snap(v) : v);
        }
    }

    // DOShakePosition: a run of random offsets of fading strength around the start, ending back at it.
    internal sealed class ShakeTweener : ValueTweener<Vector3>
    {
        readonly Vector3 strength; readonly int vibrato; readonly float randomness; readonly bool fadeOut;
        Vector3[] points;

        internal ShakeTweener(DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 strength, int vibrato, float randomness, bool fadeOut)
            : base(g, s, Vector3.zero, Ops.Vector3)
        { this.strength = strength; this.vibrato = vibrato; this.randomness = randomness; this.fadeOut = fadeOut; }

        protected override void Setup()
        {
            int count = Math.Max(2, (int)(vibrato * duration));
            points = new Vector3[count + 1];
            bool flat = strength.z == 0f;
            float ang = UnityEngine.Random.Range(0f, 360f);
            Vector3 dir = flat ? Vector3.zero : UnityEngine.Random.onUnitSphere;
            for (int k = 1; k < count; k++)
            {
                float fade = fadeOut ? 1f - (float)(k - 1) / count : 1f;
                if (flat)
                {
                    if (k > 1) ang = ang - 180f + UnityEngine.Random.Range(-randomness, randomness);
                    float r = ang * Mathf.Deg2Rad;
                    dir = new Vector3(Mathf.Cos(r), Mathf.Sin(r), 0f);
                }
                else if (k > 1)
                    dir = Quaternion.Euler(UnityEngine.Random.Range(-randomness, randomness), UnityEngine.Random.Range(-randomness, randomness), UnityEngine.Random.Range(-randomness, randomness)) * -dir;
                points[k] = new Vector3(dir.x * strength.x, dir.y * strength.y, dir.z * strength.z) * fade;
            }
            points[0] = points[count] = Vector3.zero;
        }

        protected override Vector3 Value(float e, int loop)
        {
            float f = Mathf.Clamp01(e) * (points.Length - 1);
            int k = Math.Min((int)f, points.Length - 2);
            return startValue + Vector3.LerpUnclamped(points[k], points[k + 1], f - k);
        }
    }

    // DOPath / DOLocalPath: through the waypoints from the start position at constant speed.
    internal sealed class PathTweener : ValueTweener<Vector3>
    {
        readonly Vector3[] waypoints; readonly PathType pathType; readonly int resolution;
        List<Vector3> pts; float[] lengths; float total;

        internal PathTweener(DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3[] waypoints, PathType pathType, int resolution)
            : base(g, s, Vector3.zero, Ops.Vector3)
        { this.waypoints = waypoints ?? new Vector3[0]; this.pathType = pathType; this.resolution = Math.Max(1, resolution); }

        protected override void Setup()
        {
            var wp = new List<Vector3> { startValue };
            foreach (var w in waypoints) wp.Add(isRelative ? startValue + w : w);
            pts = new List<Vector3> { wp[0] };
            for (int k = 0; k + 1 < wp.Count; k++)
            {
                if (pathType == PathType.Linear) { pts.Add(wp[k + 1]); continue; }
                Vector3 p0 = wp[Math.Max(0, k - 1)], p1 = wp[k], p2 = wp[k + 1], p3 = wp[Math.Min(wp.Count - 1, k + 2)];
                for (int s = 1; s <= resolution; s++)
                {
                    float t = (float)s / resolution, t2 = t * t, t3 = t2 * t;
                    pts.Add(0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3));
                }
            }
            lengths = new float[pts.Count];
            for (int k = 1; k < pts.Count; k++) lengths[k] = lengths[k - 1] + Vector3.Distance(pts[k - 1], pts[k]);
            total = lengths[pts.Count - 1];
            changeValue = pts[pts.Count - 1] - startValue;
        }

        protected override Vector3 Value(float e, int loop)
        {
            Vector3 off = changeValue * loop;
            if (pts.Count < 2 || total <= 0f) return pts[pts.Count - 1] + off;
            float d = Mathf.Clamp01(e) * total;
            int k = 1;
            while (k < pts.Count - 1 && lengths[k] < d) k++;
            float seg = lengths[k] - lengths[k - 1];
            return Vector3.LerpUnclamped(pts[k - 1], pts[k], seg > 0f ? (d - lengths[k - 1]) / seg : 1f) + off;
        }
    }

    public sealed class Sequence : Tween
    {
        sealed class Item { public float at; public Tween tween; public TweenCallback callback; }
        readonly List<Item> items = new List<Item>();
        float lastAt;

        internal Sequence() { easeType = Ease.Linear; }

        public Sequence Append(Tween t) { return Insert(duration, t); }
        public Sequence Join(Tween t) { return Insert(lastAt, t); }
        public Sequence Insert(float atPosition, Tween t)
        {
            if (!Adopt(t)) return this;
            Add(new Item { at = atPosition, tween = t });
            return this;
        }
        public Sequence Prepend(Tween t)
        {
            if (!Adopt(t)) return this;
            Shift(t.FullWithDelay);
            Add(new Item { at = 0f, tween = t });
            return this;
        }
        public Sequence AppendInterval(float interval) { lastAt = duration; duration += Math.Max(0f, interval); return this; }
        public Sequence PrependInterval(float interval) { Shift(Math.Max(0f, interval)); lastAt = 0f; return this; }
        public Sequence AppendCallback(TweenCallback callback) { return InsertCallback(duration, callback); }
        public Sequence PrependCallback(TweenCallback callback) { return InsertCallback(0f, callback); }
        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            if (callback != null) Add(new Item { at = atPosition, callback = callback });
            return this;
        }

        bool Adopt(Tween t)
        {
            if (t == null || !t.active || t.parent != null || t == this)
            {
                Debug.LogWarning("DOTween: a tween that is null, killed or already nested can't be added to a Sequence");
                return false;
            }
            TweenManager.Remove(t);
            t.parent = this;
            if (t.loops < 0) t.loops = 1;
            return true;
        }
        void Add(Item it)
        {
            int k = items.Count;
            while (k > 0 && items[k - 1].at > it.at) k--;
            items.Insert(k, it);
            lastAt = it.at;
            duration = Math.Max(duration, it.at + (it.tween != null ? it.tween.FullWithDelay : 0f));
        }
        void Shift(float by) { foreach (var it in items) it.at += by; duration += by; }

        float Warp(float x)
        {
            if (easeType == Ease.Linear || easeType == Ease.Unset || duration <= 0f) return x;
            return Mathf.Clamp(EaseCurve.Evaluate(easeType, x / duration) * duration, 0f, duration);
        }

        internal override void ApplyLoop(int loop, float from, float to, bool forward, bool include, bool fire)
        {
            if (forward && include && from <= 0f)
                for (int k = items.Count - 1; k >= 0; k--)
                {
                    var c = items[k].tween;
                    if (c != null && c.startupDone) { c.MoveTo(0f, false, false); c.applied = false; c.isComplete = false; }
                }
            from = Warp(from); to = Warp(to);
            if (forward)
                for (int k = 0; k < items.Count; k++)
                {
                    var it = items[k];
                    if (it.tween == null) { if (fire && (it.at > from || (include && it.at == from)) && it.at <= to) Fire(it.callback); }
                    else if (it.at <= to && it.at + it.tween.FullWithDelay >= from) it.tween.FromParent(to - it.at, true, fire);
                }
            else
                for (int k = items.Count - 1; k >= 0; k--)
                {
                    var it = items[k];
                    if (it.tween == null) { if (fire && it.at < from && it.at >= to) Fire(it.callback); }
                    else if (it.at <= from && it.at + it.tween.FullWithDelay >= to) it.tween.FromParent(to - it.at, false, fire);
                }
        }

        internal override void Deactivate()
        {
            base.Deactivate();
            foreach (var it in items) if (it.tween != null) it.tween.Deactivate();
        }
    }

    // DOTween.WaitForCompletion: waits until the tween completes or is killed.
    internal sealed class WaitForTweenCompletion : CustomYieldInstruction
    {
        readonly Tween t;
        internal WaitForTweenCompletion(Tween t) { this.t = t; }
        public override bool keepWaiting { get { return t.active && !t.isComplete; } }
    }
}

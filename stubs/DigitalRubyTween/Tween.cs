// Stand-in for DigitalRuby's Tween (the small Unity tween helper: TweenFactory, ITween<T>, FloatTween,
// TweenScaleFunctions) as InputPlane uses it: a float tween from start to end over a duration that
// really interpolates on the engine clock. A hidden MonoBehaviour advances every running tween by
// Time.deltaTime in its Update, calls progress each frame and, on the frame the end value is reached,
// progress then completion.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRuby.Tween
{
    public interface ITween<T> where T : struct
    {
        T CurrentValue { get; }
    }

    public class FloatTween : ITween<float>
    {
        internal object key;
        internal float start, end, duration, elapsed;
        internal Func<float, float> scaleFunc;
        internal Action<ITween<float>> progress, completion;
        internal bool done;
        internal int startFrame;

        public float CurrentValue { get; internal set; }

        // Advances by dt seconds; true once finished.
        internal bool Step(float dt)
        {
            if (done) return true;
            elapsed += dt;
            float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
            float s = scaleFunc != null ? scaleFunc(t) : t;
            CurrentValue = start + (end - start) * s;
            if (t >= 1f) done = true;
            if (progress != null) progress(this);
            if (done && completion != null) completion(this);
            return done;
        }
    }

    public static class TweenScaleFunctions
    {
        public static readonly Func<float, float> Linear = t => t;
    }

    public static class TweenFactory
    {
        static readonly List<FloatTween> s_Tweens = new List<FloatTween>();
        static TweenDriver s_Driver;

        // A tween with a non-null key replaces a running tween of the same key (which stops where it is).
        public static FloatTween Tween(object key, float start, float end, float duration, Func<float, float> scaleFunc,
            Action<ITween<float>> progress, Action<ITween<float>> completion = null)
        {
            EnsureDriver();
            var tw = new FloatTween { key = key, start = start, end = end, duration = duration, scaleFunc = scaleFunc, progress = progress, completion = completion };
            tw.CurrentValue = start;
            tw.startFrame = Time.frameCount;   // first step on the next frame
            if (key != null)
                foreach (var o in s_Tweens.ToArray())
                    if (Equals(o.key, key)) { o.done = true; s_Tweens.Remove(o); }
            s_Tweens.Add(tw);
            return tw;
        }

        static void EnsureDriver()
        {
            if (s_Driver != null) return;   // Unity's null: the driver's object is gone after an engine reset
            s_Tweens.Clear();
            var go = new GameObject("DigitalRuby.Tween");
            go.hideFlags = HideFlags.HideAndDontSave;
            UnityEngine.Object.DontDestroyOnLoad(go);
            s_Driver = go.AddComponent<TweenDriver>();
        }

        internal static void Tick(float dt)
        {
            foreach (var tw in s_Tweens.ToArray())
            {
                if (tw.startFrame == Time.frameCount) continue;
                bool finished;
                try { finished = tw.Step(dt); }
                catch (Exception e) { Debug.LogException(e); finished = true; }
                if (finished) s_Tweens.Remove(tw);
            }
        }
    }

    // The hidden object that drives the tweens from the engine's frame loop.
    internal sealed class TweenDriver : MonoBehaviour
    {
        void Update() { TweenFactory.Tick(Time.deltaTime); }
    }
}

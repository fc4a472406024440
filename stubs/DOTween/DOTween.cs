// Stands in for DOTween (DG.Tweening): the DOTween static API, the ease curves, and the hidden "[DOTween]" object
// whose Update / LateUpdate / FixedUpdate advance every tween on the engine clock.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public class DOTweenComponent : MonoBehaviour
    {
        void FixedUpdate() { TweenManager.Update(UpdateType.Fixed, Time.deltaTime, Time.unscaledDeltaTime); }
        void Update() { TweenManager.Update(UpdateType.Normal, Time.deltaTime, Time.unscaledDeltaTime); }
        void LateUpdate() { TweenManager.Update(UpdateType.Late, Time.deltaTime, Time.unscaledDeltaTime); }
    }
}

namespace DG.Tweening
{
    /// <summary>
    /// DOTween itself also has static members such as Init, Clear, PlayAll and PauseAll; this stub
    /// has only the ones below.
    /// </summary>
    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;
        public static LoopType defaultLoopType = LoopType.Restart;
        public static bool defaultAutoKill = true;
        public static float timeScale = 1f;

        /// <summary>
        /// This stub has To overloads only for float and Color, while DOTween also offers them for
        /// int, Vector2, Vector3, Vector4, Quaternion, Rect, string and more.
        /// </summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        { return TweenManager.Start(new ValueTweener<float>(getter, setter, endValue, Ops.Float), duration); }
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        { return TweenManager.Start(new ValueTweener<Color>(getter, setter, endValue, Ops.Color), duration); }

        public static Sequence Sequence()
        {
            var s = new Sequence { autoKill = defaultAutoKill, loopType = defaultLoopType };
            TweenManager.Add(s);
            return s;
        }

        // The tweens whose target or id is targetOrId.
        static List<Tween> Find(object targetOrId)
        {
            var l = new List<Tween>();
            foreach (var t in TweenManager.tweens.ToArray())
                if (t.active && targetOrId != null && (ReferenceEquals(t.target, targetOrId) || Equals(t.id, targetOrId))) l.Add(t);
            return l;
        }
        public static int Kill(object targetOrId, bool complete = false)
        {
            var l = Find(targetOrId);
            foreach (var t in l) t.DoKill(complete);
            return l.Count;
        }
        public static int KillAll(bool complete = false)
        {
            var l = TweenManager.tweens.ToArray();
            foreach (var t in l) t.DoKill(complete);
            return l.Length;
        }
        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            var l = Find(targetOrId);
            foreach (var t in l) t.DoComplete(withCallbacks);
            return l.Count;
        }
        public static int Pause(object targetOrId) { var l = Find(targetOrId); foreach (var t in l) t.DoPause(); return l.Count; }
        public static int Play(object targetOrId) { var l = Find(targetOrId); foreach (var t in l) t.DoPlay(); return l.Count; }
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            foreach (var t in Find(targetOrId)) if (!alsoCheckIfIsPlaying || t.isPlaying) return true;
            return false;
        }
    }

    internal static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent s_Runner;
        static bool s_HadRunner;

        internal static Tweener Start(Tweener t, float duration)
        {
            t.duration = Math.Max(0f, duration);
            t.easeType = DOTween.defaultEaseType;
            t.loopType = DOTween.defaultLoopType;
            t.autoKill = DOTween.defaultAutoKill;
            Add(t);
            return t;
        }

        internal static void Add(Tween t) { EnsureRunner(); tweens.Add(t); }
        internal static void Remove(Tween t) { tweens.Remove(t); }

        // Made on the first tween; if the engine was reset (the object destroyed), the old tweens go with it.
        static void EnsureRunner()
        {
            if (s_Runner != null) return;
            if (s_HadRunner) { foreach (var t in tweens) t.Deactivate(); tweens.Clear(); }
            var go = new GameObject("[DOTween]");
            go.hideFlags = HideFlags.HideAndDontSave;
            UnityEngine.Object.DontDestroyOnLoad(go);
            s_Runner = go.AddComponent<DOTweenComponent>();
            s_HadRunner = true;
        }

        internal static void Update(UpdateType type, float deltaTime, float unscaledDeltaTime)
        {
            if (tweens.Count == 0) return;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.updateType != type) continue;
                try { t.Advance((t.isIndependentUpdate ? unscaledDeltaTime : deltaTime) * DOTween.timeScale); }
                catch (Exception e)
                {
                    // Safe mode: a tween whose target or field is gone stops quietly.
                    Debug.LogWarning("DOTween: a tween was killed because its target or field is missing (" + e.GetType().Name + ": " + e.Message + ")");
                    t.DoKill(false);
                }
            }
        }
    }

    // The ease curves, on normalized time.
    internal static class EaseCurve
    {
        const float Overshoot = 1.70158f;
        const float Pi = (float)Math.PI;

        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - Mathf.Cos(t * Pi / 2f);
                case Ease.OutSine: return Mathf.Sin(t * Pi / 2f);
                case Ease.InOutSine: return -0.5f * (Mathf.Cos(Pi * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: { float u = t - 1f; return u * u * u + 1f; }
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f + 4f * (t - 1f) * (t - 1f) * (t - 1f);
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: { float u = t - 1f; return 1f - u * u * u * u; }
                case Ease.InOutQuart: { float u = t - 1f; return t < 0.5f ? 8f * t * t * t * t : 1f - 8f * u * u * u * u; }
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: { float u = t - 1f; return 1f + u * u * u * u * u; }
                case Ease.InOutQuint: { float u = t - 1f; return t < 0.5f ? 16f * t * t * t * t * t : 1f + 16f * u * u * u * u * u; }
                case Ease.InExpo: return Mathf.Pow(2f, 10f * (t - 1f));
                case Ease.OutExpo: return 1f - Mathf.Pow(2f, -10f * t);
                case Ease.InOutExpo: return t < 0.5f ? 0.5f * Mathf.Pow(2f, 20f * t - 10f) : 1f - 0.5f * Mathf.Pow(2f, -20f * t + 10f);
                case Ease.InCirc: return 1f - Mathf.Sqrt(1f - t * t);
                case Ease.OutCirc: { float u = t - 1f; return Mathf.Sqrt(1f - u * u); }
                case Ease.InOutCirc: return t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f : (Mathf.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f) / 2f;
                case Ease.InElastic: { const float p = 0.3f; float u = t - 1f; return -Mathf.Pow(2f, 10f * u) * Mathf.Sin((u - p / 4f) * 2f * Pi / p); }
                case Ease.OutElastic: { const float p = 0.3f; return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - p / 4f) * 2f * Pi / p) + 1f; }
                case Ease.InOutElastic:
                    {
                        const float p = 0.45f; float u = 2f * t - 1f, s = Mathf.Sin((u - p / 4f) * 2f * Pi / p);
                        return u < 0f ? -0.5f * Mathf.Pow(2f, 10f * u) * s : 0.5f * Mathf.Pow(2f, -10f * u) * s + 1f;
                    }
                case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack: { float u = t - 1f; return u * u * ((Overshoot + 1f) * u + Overshoot) + 1f; }
                case Ease.InOutBack:
                    {
                        const float s = Overshoot * 1.525f; float u = 2f * t;
                        if (u < 1f) return 0.5f * u * u * ((s + 1f) * u - s);
                        u -= 2f; return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
                    }
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) / 2f : (1f + OutBounce(2f * t - 1f)) / 2f;
                default: return -t * (t - 2f); // OutQuad, DOTween's default (also for Unset)
            }
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d; return n * t * t + 0.984375f;
        }
    }
}

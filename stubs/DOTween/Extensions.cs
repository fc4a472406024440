// Stands in for DOTween (DG.Tweening): the chained settings (SetEase, SetLoops, OnComplete...), the tween controls
// (Kill, Complete, Pause, Play, Goto...) and the Transform shortcuts the game calls (DOMove, DOLocalMove, DOScale...).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        static bool Ok(Tween t) { return t != null && t.active; }

        public static T SetAutoKill<T>(this T t) where T : Tween { return SetAutoKill(t, true); }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { if (Ok(t)) t.autoKill = autoKillOnCompletion; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { if (Ok(t)) t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (Ok(t)) t.target = target; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (Ok(t)) t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            if (Ok(t) && t.parent != null && t.loops < 0) t.loops = 1;
            return t;
        }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { if (Ok(t)) t.loopType = loopType; return SetLoops(t, loops); }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (Ok(t)) t.easeType = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (Ok(t) && !t.startupDone) t.delay = Math.Max(0f, delay); return t; }
        public static T SetRelative<T>(this T t) where T : Tween { return SetRelative(t, true); }
        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween { if (Ok(t) && !t.startupDone) t.isRelative = isRelative; return t; }
        /// <summary>
        /// Passes UpdateType.Normal, while DOTween passes DOTween.defaultUpdateType here, which is
        /// Normal unless a project changes it.
        /// </summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { return SetUpdate(t, UpdateType.Normal, isIndependentUpdate); }
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        { if (Ok(t)) { t.updateType = updateType; t.isIndependentUpdate = isIndependentUpdate; } return t; }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onPlay = action; return t; }
        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onPause = action; return t; }
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onRewind = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onKill = action; return t; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) { if (t != null) t.DoKill(complete); }
        public static void Complete(this Tween t) { Complete(t, false); }
        public static void Complete(this Tween t, bool withCallbacks) { if (t != null) t.DoComplete(withCallbacks); }
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.DoPause(); return t; }
        public static T Play<T>(this T t) where T : Tween { if (t != null) t.DoPlay(); return t; }
        public static void PlayForward(this Tween t) { if (t != null && t.active && t.parent == null) { t.isBackwards = false; t.DoPlay(); } }
        public static void PlayBackwards(this Tween t) { if (t != null && t.active && t.parent == null) { t.isBackwards = true; t.DoPlay(); } }
        public static void TogglePause(this Tween t) { if (t == null) return; if (t.isPlaying) t.DoPause(); else t.DoPlay(); }
        public static void Goto(this Tween t, float to, bool andPlay = false) { if (t != null) t.DoGoto(to, andPlay); }
        public static void Rewind(this Tween t, bool includeDelay = true) { if (t != null) t.DoRewind(includeDelay, true); }
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (t == null || !t.active || t.parent != null) return;
            t.DoRewind(includeDelay, false);
            if (changeDelayTo >= 0f) { t.delay = changeDelayTo; if (includeDelay) t.elapsedDelay = 0f; else t.elapsedDelay = t.delay; }
            t.isBackwards = false;
            t.DoPlay();
        }

        public static bool IsActive(this Tween t) { return t != null && t.active; }
        public static bool IsPlaying(this Tween t) { return t != null && t.active && t.isPlaying; }
        public static bool IsComplete(this Tween t) { return t != null && t.active && t.isComplete; }
        public static bool IsBackwards(this Tween t) { return t != null && t.isBackwards; }
        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0f;
            if (includeLoops || t.duration <= 0f) return t.fullPosition;
            return t.isComplete ? t.duration : t.fullPosition - t.completedLoops * t.duration;
        }
        public static float Duration(this Tween t, bool includeLoops = true)
        { return t == null ? 0f : includeLoops ? t.FullDuration : t.duration; }
        public static int CompletedLoops(this Tween t) { return t == null ? 0 : t.completedLoops; }
        public static float Delay(this Tween t) { return t == null ? 0f : t.delay; }
        public static CustomYieldInstruction WaitForCompletion(this Tween t) { return new WaitForTweenCompletion(t); }
    }

    public static class ShortcutExtensions
    {
        static Tweener Make(Transform target, Tweener t, bool snapping) { t.target = target; t.snapping = snapping; return t; }
        static Tweener To(Transform target, DG.Tweening.Core.DOGetter<Vector3> g, DG.Tweening.Core.DOSetter<Vector3> s, Vector3 end, float duration, bool snapping)
        { return Make(target, TweenManager.Start(new ValueTweener<Vector3>(g, s, end, Ops.Vector3), duration), snapping); }
        static Tweener To(Transform target, DG.Tweening.Core.DOGetter<float> g, DG.Tweening.Core.DOSetter<float> s, float end, float duration, bool snapping)
        { return Make(target, TweenManager.Start(new ValueTweener<float>(g, s, end, Ops.Float), duration), snapping); }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        { return To(target, () => target.position, v => target.position = v, endValue, duration, snapping); }
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        { return To(target, () => target.position.x, x => { var p = target.position; p.x = x; target.position = p; }, endValue, duration, snapping); }
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        { return To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping); }
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        { return To(target, () => target.localPosition.x, x => { var p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration, snapping); }
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        { return To(target, () => target.localPosition.y, y => { var p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, snapping); }
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        { return To(target, () => target.localScale, v => target.localScale = v, endValue, duration, false); }
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        { return DOScale(target, new Vector3(endValue, endValue, endValue), duration); }
        // Turns the localEulerAngles to the end value (straight interpolation of the angles).
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        { return To(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, false); }
        // Kills the tweens whose target is this component; returns how many.
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
        // Punches the localScale towards start+punch and back (a sine swing), ending at the start scale.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 start = target.localScale;
            float f = 0f;
            // vibrato is ignored, so this gives a single swing out and back, while DOTween's punch
            // vibrates around the start vibrato times before it settles.
            return To(target, () => f, x => { f = x; target.localScale = start + punch * Mathf.Sin(Mathf.PI * x) * (1f - x * elasticity * 0.5f); if (x >= 1f) target.localScale = start; }, 1f, duration, false);
        }

        // Shakes the localPosition and returns to it.
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            var t = new ShakeTweener(() => target.localPosition, v => target.localPosition = v, strength, vibrato, randomness, fadeOut);
            return Make(target, TweenManager.Start(t, duration), snapping);
        }

        // Moves the localPosition from where it is through the waypoints.
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathMode and gizmoColor are not used in this stub, while in DOTween pathMode steers
            // look-at orientation and gizmoColor tints the editor path gizmo.
            var t = new PathTweener(() => target.localPosition, v => target.localPosition = v, path, pathType, resolution);
            return Make(target, TweenManager.Start(t, duration), false);
        }
    }
}

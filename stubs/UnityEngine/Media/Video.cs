// Part of the Unity engine stand-in: UnityEngine.Video. Nothing is decoded or drawn; a VideoPlayer keeps its state,
// prepares on the next frame, plays for a placeholder length on the engine clock, and raises prepareCompleted,
// started and loopPointReached as Unity does (looping restarts, otherwise it stops at the end).
using System;
using System.Collections;
using UnityEngine;

namespace UnityEngine.Video
{
    /// <summary>
    /// Only the player's timing and events are imitated. Unlike Unity, frameReady is never raised
    /// even with sendFrameReadyEvents on, and errorReceived fires only when Prepare finds no clip
    /// or URL to play.
    /// </summary>
    public enum VideoSource { VideoClip = 0, Url = 1 }
    public enum VideoRenderMode { CameraFarPlane = 0, CameraNearPlane = 1, RenderTexture = 2, MaterialOverride = 3, APIOnly = 4 }
    public enum VideoAspectRatio { NoScaling = 0, FitVertically = 1, FitHorizontally = 2, FitInside = 3, FitOutside = 4, Stretch = 5 }
    public enum VideoAudioOutputMode { None = 0, AudioSource = 1, Direct = 2, APIOnly = 3 }

    public sealed class VideoClip : Object
    {
        internal const double PlaceholderLength = 3.0;
        public double length { get { return PlaceholderLength; } }
        /// <summary>
        /// Frame rate, width and height are fixed at 30, 1280 and 720 for every clip, where Unity
        /// reports each clip's own values.
        /// </summary>
        public double frameRate { get { return 30.0; } }
        public ulong frameCount { get { return (ulong)(PlaceholderLength * 30.0); } }
        public uint width { get { return 1280; } }
        public uint height { get { return 720; } }
        public string originalPath { get { return name; } }
    }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);
        public delegate void FrameReadyEventHandler(VideoPlayer source, long frameIdx);
        public delegate void TimeEventHandler(VideoPlayer source, double seconds);

        public event EventHandler prepareCompleted;
        public event EventHandler started;
        public event EventHandler loopPointReached;
        public event ErrorEventHandler errorReceived;
        public event EventHandler seekCompleted;
        public event FrameReadyEventHandler frameReady;

        // Playback state in an object owned by this player, so a clone made by Instantiate starts stopped.
        sealed class Runtime
        {
            internal VideoPlayer owner;
            internal bool prepared, preparing, playing, paused, wasActive;
            internal double startClock, pausedAt, seek;
            internal Coroutine watch;
        }
        Runtime m_Runtime;
        Runtime R { get { if (m_Runtime == null || !ReferenceEquals(m_Runtime.owner, this)) m_Runtime = new Runtime { owner = this }; return m_Runtime; } }

        VideoClip m_Clip;
        string m_Url;
        public VideoSource source { get; set; }
        public VideoClip clip { get { return m_Clip; } set { m_Clip = value; Stop(); } }
        public string url { get { return m_Url; } set { m_Url = value; Stop(); } }
        public VideoRenderMode renderMode { get; set; } = VideoRenderMode.CameraFarPlane;
        public RenderTexture targetTexture { get; set; }
        public Camera targetCamera { get; set; }
        public float targetCameraAlpha { get; set; } = 1f;
        public VideoAspectRatio aspectRatio { get; set; } = VideoAspectRatio.FitHorizontally;
        public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.Direct;
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }
        public bool waitForFirstFrame { get; set; } = true;
        public bool skipOnDrop { get; set; } = true;
        public float playbackSpeed { get; set; } = 1f;
        public bool sendFrameReadyEvents { get; set; }
        public Texture texture { get { return R.prepared ? targetTexture : null; } }
        /// <summary>
        /// These three audio routing calls have empty bodies, so the track index, source, mute flag
        /// and volume are all ignored. In Unity they set the target AudioSource, or the
        /// direct-output mute and volume, for that track.
        /// </summary>
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { }
        public void SetDirectAudioMute(ushort trackIndex, bool mute) { }
        public void SetDirectAudioVolume(ushort trackIndex, float volume) { }

        bool HasSource { get { return source == VideoSource.Url ? !string.IsNullOrEmpty(m_Url) : m_Clip != null; } }
        public double length { get { return HasSource ? VideoClip.PlaceholderLength : 0.0; } }
        public double frameRate { get { return HasSource ? 30.0 : 0.0; } }
        public ulong frameCount { get { return HasSource ? (ulong)(VideoClip.PlaceholderLength * 30.0) : 0UL; } }
        public bool isPrepared { get { return R.prepared; } }
        public bool isPlaying { get { return R.playing && !R.paused && isActiveAndEnabled; } }
        public bool isPaused { get { return R.paused; } }
        public bool canSetTime { get { return true; } }

        double Position
        {
            get
            {
                var r = R;
                if (!r.playing) return r.seek;
                if (r.paused) return r.pausedAt;
                return (Time.time - r.startClock) * playbackSpeed;
            }
        }
        public double time
        {
            get { return Math.Max(0.0, Math.Min(Position, length)); }
            set
            {
                var r = R;
                double v = Math.Max(0.0, Math.Min(value, length));
                if (!r.playing) r.seek = v;
                else if (r.paused) r.pausedAt = v;
                else r.startClock = Time.time - (playbackSpeed > 0 ? v / playbackSpeed : 0);
                var h = seekCompleted; if (h != null) MediaClock.NextFrame(() => h(this));
            }
        }
        public long frame { get { return (long)(time * frameRate); } set { if (frameRate > 0) time = value / frameRate; } }

        internal override void Bind(GameObject go)
        {
            base.Bind(go);
            var r = R;
            r.wasActive = isActiveAndEnabled;
            r.watch = MediaClock.Run(Watch(r));
        }

        // The frame loop: playOnAwake on enable, stop on disable, the end of the video.
        IEnumerator Watch(Runtime mine)
        {
            while (m_Alive)
            {
                var r = R;
                if (!ReferenceEquals(r, mine)) { mine = r; }
                bool active = isActiveAndEnabled;
                if (active != r.wasActive)
                {
                    r.wasActive = active;
                    if (active) { if (playOnAwake && HasSource) Play(); }
                    else Stop();
                }
                if (r.playing && !r.paused && active && Position >= length)
                {
                    if (isLooping) r.startClock = Time.time;
                    else { r.playing = false; r.seek = 0; }
                    var h = loopPointReached; if (h != null) h(this);
                }
                yield return null;
            }
        }

        public void Prepare()
        {
            var r = R;
            if (r.prepared || r.preparing) return;
            if (!HasSource) { var e = errorReceived; if (e != null) e(this, "No video source"); return; }
            r.preparing = true;
            MediaClock.NextFrame(() =>
            {
                if (!r.preparing) return;
                r.preparing = false; r.prepared = true;
                var h = prepareCompleted; if (h != null) h(this);
            });
        }

        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Cannot Play a disabled VideoPlayer."); return; }
            var r = R;
            if (!HasSource) return;
            if (r.paused) { r.paused = false; r.startClock = Time.time - r.pausedAt / Math.Max(1e-6, playbackSpeed); return; }
            if (r.playing) return;
            bool wasPrepared = r.prepared;
            if (!wasPrepared) Prepare();
            double from = r.seek;
            MediaClock.When(() => r.prepared || !ReferenceEquals(r, m_Runtime), () =>
            {
                if (!ReferenceEquals(r, m_Runtime) || r.playing) return;
                r.playing = true; r.paused = false; r.seek = 0;
                r.startClock = Time.time - from / Math.Max(1e-6, playbackSpeed);
                var h = started; if (h != null) h(this);
            });
        }

        public void Pause()
        {
            var r = R;
            if (!r.playing) { if (!r.prepared) Prepare(); return; }
            if (r.paused) return;
            r.pausedAt = Position; r.paused = true;
        }

        public void Stop()
        {
            if (m_Runtime == null) return;
            var r = R;
            r.playing = false; r.paused = false; r.prepared = false; r.preparing = false; r.seek = 0;
        }

        public void StepForward() { frame = frame + 1; }
    }
}

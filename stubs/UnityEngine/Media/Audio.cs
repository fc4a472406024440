// Part of the Unity engine stand-in: audio. Nothing is heard; an AudioSource "plays" a clip for the clip's length on the
// engine clock (Time.time, frozen while AudioListener.pause is set), so isPlaying, time, loop, PlayDelayed and
// PlayOneShot answer as in Unity. A source stops when it is disabled or its GameObject goes inactive, and a source with
// playOnAwake and a clip starts when it becomes enabled, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }

    public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23, AUDIOQUEUE = 24 }

    public sealed class AudioClip : Object
    {
        internal const float PlaceholderLength = 1f;
        int m_Samples, m_Channels, m_Frequency;

        AudioClip() { }

        // The blank clip that stands in for missing sound assets: PlaceholderLength seconds of silence.
        internal static AudioClip Blank(string name) { return Make(name, PlaceholderLength); }
        internal static AudioClip Make(string name, float seconds)
        {
            const int freq = 44100;
            return new AudioClip { name = name ?? "", m_Frequency = freq, m_Channels = 1, m_Samples = Mathf.Max(0, (int)Math.Round(seconds * freq)) };
        }

        public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }
        public int samples { get { return m_Samples; } }
        public int channels { get { return m_Channels; } }
        public int frequency { get { return m_Frequency; } }
        public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }
    }

    // The clock audio runs on: Time.time less the time AudioListener.pause was set.
    public sealed class AudioListener : Behaviour
    {
        static float s_Volume = 1f;
        static bool s_Paused;
        static float s_PauseStart, s_PausedTotal;

        public static float volume { get { return s_Volume; } set { s_Volume = Mathf.Clamp01(value); } }
        public static bool pause
        {
            get { return s_Paused; }
            set
            {
                if (value == s_Paused) return;
                if (value) s_PauseStart = Time.time;
                else s_PausedTotal += Time.time - s_PauseStart;
                s_Paused = value;
            }
        }
        internal static float Clock { get { return (s_Paused ? s_PauseStart : Time.time) - s_PausedTotal; } }
    }

    public sealed class AudioSource : Behaviour
    {
        // The frame loop watches every live source for enable/disable changes (stop on disable, playOnAwake on enable).
        static readonly List<AudioSource> s_Sources = new List<AudioSource>();
        static Coroutine s_Watch;

        // Playback state lives in an object owned by this source, so that Instantiate (which copies the fields) gives the
        // clone its settings but a fresh, stopped state.
        sealed class Runtime
        {
            internal AudioSource owner;
            internal bool playing, paused, wasActive;
            internal float start;       // audio clock at which the clip's position 0 was (or will be) played
            internal float pausedAt;    // position kept while paused
            internal float seek;        // position set while stopped, used by the next Play
            internal float oneShotUntil = float.MinValue;
        }
        Runtime m_Runtime;
        Runtime R { get { if (m_Runtime == null || !ReferenceEquals(m_Runtime.owner, this)) m_Runtime = new Runtime { owner = this }; return m_Runtime; } }

        AudioClip m_Clip;
        float m_Pitch = 1f;

        // Assigning another clip stops what the source plays, as in Unity.
        public AudioClip clip { get { return m_Clip; } set { if (!ReferenceEquals(m_Clip, value)) { m_Clip = value; var r = R; r.playing = false; r.paused = false; r.seek = 0f; } } }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool mute { get; set; }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        float m_Volume = 1f;
        public float pitch
        {
            get { return m_Pitch; }
            set
            {
                float v = Mathf.Clamp(value, -3f, 3f);
                if (R.playing && !R.paused) { float pos = RawPosition(); m_Pitch = v; Restart(pos); }
                else m_Pitch = v;
            }
        }
        public float spatialBlend { get { return m_SpatialBlend; } set { m_SpatialBlend = Mathf.Clamp01(value); } }
        float m_SpatialBlend;
        public int priority { get { return m_Priority; } set { m_Priority = Mathf.Clamp(value, 0, 256); } }
        int m_Priority = 128;

        internal override void Bind(GameObject go)
        {
            base.Bind(go);
            // Added to an active object: its enable happens now, before any clip can be set, so playOnAwake does nothing yet.
            R.wasActive = isActiveAndEnabled;
            s_Sources.Add(this);
            if (!MediaClock.IsRunning(s_Watch)) s_Watch = MediaClock.Run(Watch());
        }

        static IEnumerator Watch()
        {
            while (true)
            {
                for (int i = s_Sources.Count - 1; i >= 0; i--)
                {
                    var s = s_Sources[i];
                    if (!s.m_Alive) { s_Sources.RemoveAt(i); continue; }
                    s.CheckActive();
                }
                yield return null;
            }
        }

        void CheckActive()
        {
            bool active = isActiveAndEnabled;
            if (active == R.wasActive) return;
            R.wasActive = active;
            if (active) { if (playOnAwake && m_Clip != null) Play(); }
            else StopAll();
        }

        float ClipLength { get { return m_Clip != null ? m_Clip.length : 0f; } }
        float Speed { get { return Math.Abs(m_Pitch); } }

        // Unwrapped play position in seconds (negative during a PlayDelayed wait).
        float RawPosition()
        {
            var r = R;
            if (!r.playing) return r.seek;
            if (r.paused) return r.pausedAt;
            return (AudioListener.Clock - r.start) * Speed;
        }
        void Restart(float position) { R.start = AudioListener.Clock - (Speed > 0 ? position / Speed : 0f); }

        bool MainPlaying
        {
            get
            {
                if (!R.playing || m_Clip == null) return false;
                if (loop) return true;
                return RawPosition() < ClipLength;
            }
        }

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled) return false;
                if (R.paused) return false;
                if (MainPlaying) return true;
                return AudioListener.Clock < R.oneShotUntil;
            }
        }

        public float time
        {
            get
            {
                if (!R.playing || m_Clip == null) return R.playing ? 0f : R.seek;
                float len = ClipLength;
                float pos = Math.Max(0f, RawPosition());
                if (len <= 0f) return 0f;
                if (loop) return pos % len;
                return pos < len ? pos : 0f; // finished: back at the start
            }
            set
            {
                float len = ClipLength;
                float v = Mathf.Clamp(value, 0f, len);
                var r = R;
                if (!r.playing || !MainPlaying && !r.paused) { r.playing = false; r.seek = v; }
                else if (r.paused) r.pausedAt = v;
                else Restart(v);
            }
        }

        public int timeSamples
        {
            get { return m_Clip != null ? (int)(time * m_Clip.frequency) : 0; }
            set { if (m_Clip != null && m_Clip.frequency > 0) time = (float)value / m_Clip.frequency; }
        }

        public void Play() { PlayAfter(0f); }
        public void Play(ulong delaySamples) { PlayAfter(delaySamples / 44100f); }
        public void PlayDelayed(float delay) { PlayAfter(Math.Max(0f, delay)); }

        void PlayAfter(float delay)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            if (m_Clip == null) return;
            var r = R;
            float from = r.playing ? 0f : r.seek;
            r.seek = 0f;
            r.paused = false;
            r.playing = true;
            Restart(from - delay * Speed);
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) { Debug.LogWarning("PlayOneShot was called with a null AudioClip."); return; }
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            float now = AudioListener.Clock;
            float end = now + (Speed > 0 ? clip.length / Speed : float.MaxValue);
            if (end > R.oneShotUntil) R.oneShotUntil = end;
        }

        public void Stop()
        {
            var r = R;
            r.playing = false; r.paused = false; r.seek = 0f; r.oneShotUntil = float.MinValue;
        }
        void StopAll() { Stop(); }

        public void Pause()
        {
            if (!R.playing || R.paused || !MainPlaying) return;
            R.pausedAt = RawPosition();
            R.paused = true;
        }
        public void UnPause()
        {
            if (!R.paused) return;
            R.paused = false;
            Restart(R.pausedAt);
        }

        // Unity's static helper: a temporary object at the point plays the clip and is destroyed after the clip's length.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null) return;
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var s = go.AddComponent<AudioSource>();
            s.clip = clip; s.volume = volume; s.spatialBlend = 1f;
            s.Play();
            Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
        }
    }
}

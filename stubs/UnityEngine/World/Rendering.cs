// Part of the Unity engine stand-in: rendering parts kept as state only (nothing is drawn) - Renderer and
// MeshRenderer (GameObject.CreatePrimitive adds one) and ParticleSystem.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer { }

    // Keeps play state on the engine clock: a playing system stays playing while it loops, or until its duration
    // and the last particle's lifetime (5 s each, Unity's defaults) have passed. It plays on awake, as Unity's default.
    public sealed class ParticleSystem : Component
    {
        const float Duration = 5f, Lifetime = 5f;
        bool m_Playing;
        float m_Start;

        // Plays on awake; the clock starts when first asked (a clone copies its prefab's state).
        internal override void Bind(GameObject go) { base.Bind(go); m_Playing = true; m_Start = float.NaN; }

        public bool loop { get; set; } = true;

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || gameObject == null || !gameObject.activeInHierarchy) return false;
                if (float.IsNaN(m_Start)) m_Start = Time.time;
                if (!loop && Time.time - m_Start >= Duration + Lifetime) m_Playing = false;
                return m_Playing;
            }
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (var ps in Systems(withChildren))
                if (!ps.isPlaying) { ps.m_Playing = true; ps.m_Start = Time.time; }
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (var ps in Systems(withChildren)) ps.m_Playing = false; }

        // Emits count particles at once (nothing is simulated); as in Unity it does not start the system playing.
        public void Emit(int count) { }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren && gameObject != null ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }
}

namespace UnityEngine.Rendering
{
    // Named by the files' `using UnityEngine.Rendering;` (they use none of its types).
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}

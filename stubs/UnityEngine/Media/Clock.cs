// Part of the Unity engine stand-in: the media clock. Audio, video, web requests and the billing stand-in need to act on
// later frames (a source that starts on enable, an event after a length, a callback on the next frame) although they are
// not MonoBehaviours. They run as coroutines of one hidden driver object that is outside the scene (no scene path,
// not found by Find or FindObjectsOfType), so the game sees nothing but the engine's timing.
using System;
using System.Collections;

namespace UnityEngine
{
    internal sealed class MediaClockDriver : MonoBehaviour { }

    internal static class MediaClock
    {
        static GameObject s_Go;
        static MediaClockDriver s_Driver;

        static MonoBehaviour Driver
        {
            get
            {
                if (ReferenceEquals(s_Driver, null) || !s_Driver.m_Alive || ReferenceEquals(s_Go, null) || !s_Go.m_Alive)
                {
                    s_Go = GameObject.CreateRaw("StandIn.MediaClock", false);
                    s_Go.m_InScene = true; // active, yet never registered in the scene
                    s_Driver = (MediaClockDriver)s_Go.AddComponentRaw(typeof(MediaClockDriver));
                }
                return s_Driver;
            }
        }

        // Runs a routine on the engine's frame loop (coroutine rules: yield null, WaitForSeconds, WaitUntil ...).
        internal static Coroutine Run(IEnumerator routine) { return Coroutines.Start(Driver, routine, null); }
        internal static bool IsRunning(Coroutine c) { return c != null && !c.m_Done && Coroutines.s_All.Contains(c); }

        internal static void NextFrame(Action a) { Run(NextFrameRoutine(a)); }
        static IEnumerator NextFrameRoutine(Action a) { yield return null; a(); }

        internal static void After(float seconds, Action a) { Run(AfterRoutine(seconds, a)); }
        static IEnumerator AfterRoutine(float seconds, Action a) { yield return new WaitForSeconds(seconds); a(); }

        internal static void When(Func<bool> condition, Action a) { Run(WhenRoutine(condition, a)); }
        static IEnumerator WhenRoutine(Func<bool> condition, Action a) { yield return new WaitUntil(condition); a(); }
    }
}

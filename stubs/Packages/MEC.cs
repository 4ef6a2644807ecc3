// Stand-in for More Effective Coroutines (MEC): IEnumerator<float> routines whose yielded value
// is the game time to wait (0 waits one frame), run with an optional tag, paused, resumed and
// killed by handle or tag.
using System.Collections.Generic;
using UnityEngine;

namespace MEC
{
    public struct CoroutineHandle
    {
        internal int id;
    }

    public static class Timing
    {
        class Routine
        {
            public IEnumerator<float> steps; public string tag; public int id, frame; public float wake;
        }

        static readonly List<Routine> routines = new List<Routine>();
        static int lastId;
        static bool paused;

        public const float WaitForOneFrame = 0f;

        static Timing() { Engine.Ticks += Tick; }

        /// <summary>
        /// Returns the wait itself, which Step adds to Time.time; real MEC returns an absolute
        /// time, LocalTime plus the seconds, so a routine that yields its own raw numbers waits
        /// differently here.
        /// </summary>
        public static float WaitForSeconds(float seconds) { return seconds; }

        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine, string tag = null)
        {
            Routine routine = new Routine { steps = coroutine, tag = tag, id = ++lastId };
            routines.Add(routine);
            Step(routine);
            return new CoroutineHandle { id = routine.id };
        }

        static void Step(Routine routine)
        {
            bool more;
            try { more = routine.steps.MoveNext(); }
            catch (System.Exception e) { System.Console.Error.WriteLine("[exception] " + e); more = false; }
            if (!more) { routines.Remove(routine); return; }
            routine.frame = Engine.frame;
            routine.wake = Time.time + routine.steps.Current;
        }

        static void Tick()
        {
            foreach (Routine routine in routines.ToArray())
                if (!paused && routines.Contains(routine) && routine.frame < Engine.frame && routine.wake <= Time.time) Step(routine);
        }

        public static void KillCoroutines(CoroutineHandle handle) { routines.RemoveAll(r => r.id == handle.id); }
        public static void KillCoroutines(string tag) { routines.RemoveAll(r => r.tag == tag); }
        public static void PauseCoroutines() { paused = true; }
        public static void ResumeCoroutines() { paused = false; }
    }
}

// Stand-in for UnityEngine.Time and the yield instructions: the stand-in's frame loop advances the clock by a fixed step.
using System;
using System.Collections;

namespace UnityEngine
{
    public static class Time
    {
        static float s_timeScale = 1f;

        public static float deltaTime { get; internal set; }
        // Kept as a double as Unity does, so that a tiny time scale still moves time on.
        public static double timeAsDouble { get; internal set; }
        public static float time
        {
            get { return (float)timeAsDouble; }
            internal set { timeAsDouble = value; }
        }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = Math.Max(0f, value); }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal string m_methodName;
        internal readonly System.Collections.Generic.List<IEnumerator> m_stack = new System.Collections.Generic.List<IEnumerator>();
        internal object m_wait;
        internal float m_resumeAt;
        internal int m_frame;
        internal bool m_done;
    }
}

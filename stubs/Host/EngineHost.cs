// Stand-in for the Unity player's host: runs frames of the engine stand-in, keeps the scene builders that the start registers.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace StandIn
{
    public static class EngineHost
    {
        public static float FrameTime = 1f / 60f;

        public static List<Exception> Errors
        {
            get { return Engine.s_errors; }
        }

        public static bool LogErrors
        {
            get { return Engine.s_logErrors; }
            set { Engine.s_logErrors = value; }
        }

        /// <summary>On: each fixed step moves Rigidbodies and sends trigger callbacks from a simple overlap check of collider
        /// boxes (off: bodies stay put and the host or a test sends the callbacks).</summary>
        public static bool SimulatePhysics
        {
            get { return Engine.s_triggerOverlaps; }
            set { Engine.s_triggerOverlaps = value; }
        }

        public static void RegisterScene(string name, Action build)
        {
            SceneManager.Register(name, build);
        }

        public static void LoadScene(string name)
        {
            Engine.LoadSceneNow(name);
        }

        public static void Build(Action build)
        {
            Engine.BeginBuild();
            try
            {
                build();
            }
            finally
            {
                Engine.EndBuild();
            }
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Engine.Frame(FrameTime);
            }
        }

        public static void RunSeconds(float seconds)
        {
            Step(Mathf.Max(1, Mathf.CeilToInt(seconds / FrameTime - 0.0001f)));
        }

        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            int frames = Mathf.CeilToInt(maxSeconds / FrameTime);
            for (int i = 0; i < frames; i++)
            {
                if (condition())
                {
                    return true;
                }
                Engine.Frame(FrameTime);
            }
            return condition();
        }

        public static void Reset()
        {
            Engine.Reset();
            InputDevice.ReleaseAll();
            Application.ResetQuit();
            SceneManager.SetActive("");
        }
    }
}

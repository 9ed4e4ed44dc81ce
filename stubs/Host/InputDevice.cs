// Stand-in for the players' controllers and the keyboard: the start (typed commands) or a test presses buttons and sets axes here.
using System.Collections.Generic;
using UnityEngine;

namespace StandIn
{
    public static class InputDevice
    {
        sealed class State
        {
            public bool held;
            public int downFrame = -1;
            public int upFrame = -1;
            public float axis;
        }

        static readonly Dictionary<string, State> s_states = new Dictionary<string, State>();

        static State Get(string key)
        {
            if (!s_states.TryGetValue(key, out State s))
            {
                s = new State();
                s_states[key] = s;
            }
            return s;
        }

        static string Key(int player, string action)
        {
            return player + "/" + action;
        }

        static void Set(string key, bool held)
        {
            State s = Get(key);
            if (s.held != held)
            {
                s.held = held;
                if (held)
                {
                    s.downFrame = Time.frameCount + 1;
                }
                else
                {
                    s.upFrame = Time.frameCount + 1;
                }
            }
        }

        public static void Press(int player, string action)
        {
            Set(Key(player, action), true);
        }

        public static void Release(int player, string action)
        {
            Set(Key(player, action), false);
        }

        public static void SetAxis(int player, string action, float value)
        {
            Get(Key(player, action)).axis = value;
        }

        public static bool GetButton(int player, string action)
        {
            return Get(Key(player, action)).held;
        }

        public static bool GetButtonDown(int player, string action)
        {
            State s = Get(Key(player, action));
            return s.held && s.downFrame == Time.frameCount;
        }

        public static bool GetButtonUp(int player, string action)
        {
            State s = Get(Key(player, action));
            return !s.held && s.upFrame == Time.frameCount;
        }

        public static float GetAxis(int player, string action)
        {
            return Get(Key(player, action)).axis;
        }

        public static void PressKey(KeyCode key)
        {
            Set("key/" + key, true);
        }

        public static void ReleaseKey(KeyCode key)
        {
            Set("key/" + key, false);
        }

        public static bool GetKey(KeyCode key)
        {
            return Get("key/" + key).held;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            State s = Get("key/" + key);
            return s.held && s.downFrame == Time.frameCount;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            State s = Get("key/" + key);
            return !s.held && s.upFrame == Time.frameCount;
        }

        public static void ReleaseAll()
        {
            s_states.Clear();
        }
    }
}

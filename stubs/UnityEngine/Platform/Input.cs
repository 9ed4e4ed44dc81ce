// Stand-in for UnityEngine's legacy Input: keys and axes read from the host's stand-in input device (player 0).
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public static class Input
    {
        private static Dictionary<string, KeyCode> s_KeyNames;

        public static bool GetKey(KeyCode key)
        {
            return InputDevice.GetKey(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return InputDevice.GetKeyDown(key);
        }

        /// <summary>Key by Unity's name ("escape", "space", "a", "up", "left shift", "[1]", "f1"...).</summary>
        public static bool GetKey(string name)
        {
            return InputDevice.GetKey(KeyFromName(name));
        }

        /// <summary>
        /// The device's axis of that name for player 0; when it is at rest, "Horizontal" and "Vertical"
        /// follow the arrow keys and A/D (W/S) as in Unity's default input settings.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float v = InputDevice.GetAxis(0, axisName);
            if (v != 0f)
            {
                return v;
            }
            // Unity smooths these two axes over time; here the keys give -1, 0 or 1 at once.
            if (axisName == "Horizontal")
            {
                return KeyAxis(KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A);
            }
            if (axisName == "Vertical")
            {
                return KeyAxis(KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S);
            }
            // Unity throws an ArgumentException for an axis name it has not set up; here such a
            // name gives 0.
            return 0f;
        }

        private static float KeyAxis(KeyCode pos, KeyCode altPos, KeyCode neg, KeyCode altNeg)
        {
            float v = 0f;
            if (InputDevice.GetKey(pos) || InputDevice.GetKey(altPos))
            {
                v += 1f;
            }
            if (InputDevice.GetKey(neg) || InputDevice.GetKey(altNeg))
            {
                v -= 1f;
            }
            return v;
        }

        private static KeyCode KeyFromName(string name)
        {
            if (s_KeyNames == null)
            {
                Dictionary<string, KeyCode> d = new Dictionary<string, KeyCode>();
                for (int i = 0; i < 26; i++)
                {
                    d[((char)('a' + i)).ToString()] = KeyCode.A + i;
                }
                for (int i = 0; i < 10; i++)
                {
                    d[i.ToString()] = KeyCode.Alpha0 + i;
                    d["[" + i + "]"] = KeyCode.Keypad0 + i;
                }
                for (int i = 1; i <= 15; i++)
                {
                    d["f" + i] = KeyCode.F1 + (i - 1);
                }
                d["up"] = KeyCode.UpArrow;
                d["down"] = KeyCode.DownArrow;
                d["left"] = KeyCode.LeftArrow;
                d["right"] = KeyCode.RightArrow;
                d["escape"] = KeyCode.Escape;
                d["space"] = KeyCode.Space;
                d["return"] = KeyCode.Return;
                d["enter"] = KeyCode.KeypadEnter;
                d["backspace"] = KeyCode.Backspace;
                d["tab"] = KeyCode.Tab;
                d["delete"] = KeyCode.Delete;
                d["insert"] = KeyCode.Insert;
                d["home"] = KeyCode.Home;
                d["end"] = KeyCode.End;
                d["page up"] = KeyCode.PageUp;
                d["page down"] = KeyCode.PageDown;
                d["left shift"] = KeyCode.LeftShift;
                d["right shift"] = KeyCode.RightShift;
                d["left ctrl"] = KeyCode.LeftControl;
                d["right ctrl"] = KeyCode.RightControl;
                d["left alt"] = KeyCode.LeftAlt;
                d["right alt"] = KeyCode.RightAlt;
                d["pause"] = KeyCode.Pause;
                d["mouse 0"] = KeyCode.Mouse0;
                d["mouse 1"] = KeyCode.Mouse1;
                d["mouse 2"] = KeyCode.Mouse2;
                s_KeyNames = d;
            }
            KeyCode key;
            if (name == null || !s_KeyNames.TryGetValue(name, out key))
            {
                // Only this subset of Unity's key names is known here, so names Unity accepts,
                // such as "[+]" or "right cmd", throw.
                throw new System.ArgumentException("Input Key named: " + name + " is unknown");
            }
            return key;
        }
    }
}

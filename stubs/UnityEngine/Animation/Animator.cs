// Stand-in for UnityEngine's Animator (nothing is animated): parameters are kept so scripts read back what they set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Runtime state is not copied by Instantiate: a clone starts from the controller's defaults, as in Unity.
        [System.NonSerialized] Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        [System.NonSerialized] Dictionary<string, float> m_floats = new Dictionary<string, float>();
        [System.NonSerialized] Dictionary<string, int> m_ints = new Dictionary<string, int>();
        [System.NonSerialized] HashSet<string> m_triggers = new HashSet<string>();

        public void SetBool(string name, bool value)
        {
            m_bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return m_bools.TryGetValue(name, out bool v) && v;
        }

        public void SetFloat(string name, float value)
        {
            m_floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return m_floats.TryGetValue(name, out float v) ? v : 0f;
        }

        public void SetInteger(string name, int value)
        {
            m_ints[name] = value;
        }

        public int GetInteger(string name)
        {
            return m_ints.TryGetValue(name, out int v) ? v : 0;
        }

        // With no transitions to consume it, a trigger stays set until ResetTrigger.
        public void SetTrigger(string name)
        {
            m_triggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
            m_triggers.Remove(name);
        }

        public bool GetTriggerState(string name)
        {
            return m_triggers.Contains(name);
        }

        // Nothing is animated, so there is no state to advance.
        public void Update(float deltaTime)
        {
        }

        // Resets every parameter to its default.
        public void Rebind()
        {
            m_bools.Clear();
            m_floats.Clear();
            m_ints.Clear();
            m_triggers.Clear();
        }
    }
}

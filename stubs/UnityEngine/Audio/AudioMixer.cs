// Stand-in for UnityEngine.Audio's AudioMixer (nothing is mixed): exposed parameters keep the values set.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            if (name == null)
            {
                return false;
            }
            m_values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return m_values.TryGetValue(name ?? "", out value);
        }
    }
}

// Stand-in for UnityEngine.Audio's mixer types (nothing is mixed): exposed parameters keep the values set.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_values = new Dictionary<string, float>();
        readonly List<AudioMixerSnapshot> m_snapshots = new List<AudioMixerSnapshot>();

        public AudioMixerGroup outputAudioMixerGroup;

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

        public bool ClearFloat(string name)
        {
            return m_values.Remove(name ?? "");
        }

        public AudioMixerSnapshot FindSnapshot(string name)
        {
            foreach (AudioMixerSnapshot s in m_snapshots)
            {
                if (s.name == name)
                {
                    return s;
                }
            }
            return null;
        }

        // For the host: adds a snapshot that FindSnapshot can return.
        public AudioMixerSnapshot AddSnapshot(string name)
        {
            AudioMixerSnapshot s = new AudioMixerSnapshot();
            s.name = name;
            s.audioMixer = this;
            m_snapshots.Add(s);
            return s;
        }

        public AudioMixerSnapshot currentSnapshot { get; internal set; }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer;

        public void TransitionTo(float timeToReach)
        {
            if (audioMixer != null)
            {
                audioMixer.currentSnapshot = this;
            }
        }
    }
}

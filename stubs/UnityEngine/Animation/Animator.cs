// Stand-in for UnityEngine's Animator (nothing is animated): parameters are kept so scripts read back what they set, and the last played state is remembered.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal,
        AnimatePhysics,
        UnscaledTime
    }

    public enum AnimatorCullingMode
    {
        AlwaysAnimate,
        CullUpdateTransforms,
        CullCompletely
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public float frameRate = 60f;
        public bool isLooping;
    }

    public struct AnimatorStateInfo
    {
        internal string m_name;
        internal float m_normalizedTime;
        internal float m_length;

        public float normalizedTime
        {
            get { return m_normalizedTime; }
        }

        public float length
        {
            get { return m_length; }
        }

        public int shortNameHash
        {
            get { return Animator.StringToHash(m_name); }
        }

        public int fullPathHash
        {
            get { return Animator.StringToHash("Base Layer." + m_name); }
        }

        public bool IsName(string name)
        {
            return name != null && m_name != null && (name == m_name || name == "Base Layer." + m_name);
        }
    }

    public class Animator : Behaviour
    {
        // Runtime state is not copied by Instantiate: a clone starts from the controller's defaults, as in Unity.
        [System.NonSerialized] Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        [System.NonSerialized] Dictionary<string, float> m_floats = new Dictionary<string, float>();
        [System.NonSerialized] Dictionary<string, int> m_ints = new Dictionary<string, int>();
        [System.NonSerialized] HashSet<string> m_triggers = new HashSet<string>();
        [System.NonSerialized] string m_state = "";
        [System.NonSerialized] float m_stateTime;
        [System.NonSerialized] float m_syncTime = float.NaN;
        float m_speed = 1f;

        public RuntimeAnimatorController runtimeAnimatorController;
        public bool applyRootMotion;
        public AnimatorUpdateMode updateMode;
        public AnimatorCullingMode cullingMode;

        public float speed
        {
            get { return m_speed; }
            set
            {
                Sync();
                m_speed = value;
            }
        }

        float Now
        {
            get { return updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time; }
        }

        // Brings the state's time up to the clock while the animator is running (each state is taken as one second long).
        void Sync()
        {
            float now = Now;
            if (!float.IsNaN(m_syncTime) && isActiveAndEnabled)
            {
                m_stateTime += (now - m_syncTime) * m_speed;
            }
            m_syncTime = now;
        }

        public static int StringToHash(string name)
        {
            // Unity uses CRC32 of the name; only equality between hashes matters to callers.
            uint crc = 0xFFFFFFFFu;
            foreach (char c in name ?? "")
            {
                crc ^= (byte)c;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return (int)~crc;
        }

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

        public void SetFloat(string name, float value, float dampTime, float deltaTime)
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

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        public void Play(string stateName, int layer)
        {
            Play(stateName, layer, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            Sync();
            m_state = stateName ?? "";
            m_stateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration)
        {
            Play(stateName, -1, 0f);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer)
        {
            Play(stateName, layer, 0f);
        }

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration)
        {
            Play(stateName, -1, 0f);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Sync();
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.m_name = m_state;
            info.m_normalizedTime = m_stateTime;
            info.m_length = 1f;
            return info;
        }

        // Advances the current state by deltaTime seconds on top of the clock.
        public void Update(float deltaTime)
        {
            Sync();
            m_stateTime += deltaTime * m_speed;
        }

        // Resets every parameter to its default and goes back to the entry state.
        public void Rebind()
        {
            m_bools.Clear();
            m_floats.Clear();
            m_ints.Clear();
            m_triggers.Clear();
            m_state = "";
            m_stateTime = 0f;
            m_syncTime = Now;
        }
    }
}

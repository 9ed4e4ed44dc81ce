// Stand-in for UnityEngine's AudioSource (no sound is played): it keeps the play position on Time.time so isPlaying ends with the clip.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        float m_volume = 1f;
        float m_pitch = 1f;
        // Playback state is not copied by Instantiate: a clone starts stopped.
        [System.NonSerialized] bool m_playing;
        [System.NonSerialized] float m_playStart;
        [System.NonSerialized] float m_startOffset;

        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;

        public float volume
        {
            get { return m_volume; }
            set { m_volume = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return m_pitch; }
            set
            {
                // Rebase so the position so far keeps the old rate.
                if (m_playing)
                {
                    m_startOffset = RawPosition();
                    m_playStart = Mathf.Max(m_playStart, Time.time);
                }
                m_pitch = value;
            }
        }

        public float time
        {
            get
            {
                if (!m_playing || clip == null)
                {
                    return 0f;
                }
                float pos = RawPosition();
                float len = clip.length;
                if (loop && len > 0f)
                {
                    return pos % len;
                }
                return Mathf.Min(pos, len);
            }
        }

        public bool isPlaying
        {
            get
            {
                if (!m_playing || clip == null)
                {
                    return false;
                }
                return loop || RawPosition() < clip.length;
            }
        }

        float RawPosition()
        {
            // Pitch is taken by its absolute value, so a negative pitch still moves the position
            // forward here, while Unity plays the clip backwards.
            return m_startOffset + Mathf.Max(0f, Time.time - m_playStart) * Mathf.Abs(m_pitch);
        }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            m_playing = true;
            m_startOffset = 0f;
            m_playStart = Time.time;
        }

        public void Stop()
        {
            m_playing = false;
            m_startOffset = 0f;
        }
    }
}

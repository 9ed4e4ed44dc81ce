// Stand-in for UnityEngine's AudioSource (no sound is played): it keeps the play position on Time.time so isPlaying ends with the clip.
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        float m_volume = 1f;
        float m_pitch = 1f;
        // Playback state is not copied by Instantiate: a clone starts stopped.
        [System.NonSerialized] bool m_playing;
        [System.NonSerialized] bool m_paused;
        [System.NonSerialized] float m_playStart;
        [System.NonSerialized] float m_startOffset;
        [System.NonSerialized] float m_pausedAt;
        [System.NonSerialized] float m_oneShotEnd = float.NegativeInfinity;

        public AudioClip clip;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float spatialBlend;
        public float panStereo;
        public AudioMixerGroup outputAudioMixerGroup;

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
                if (m_playing && !m_paused)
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
                float pos = m_paused ? m_pausedAt : RawPosition();
                float len = clip.length;
                if (loop && len > 0f)
                {
                    return pos % len;
                }
                return Mathf.Min(pos, len);
            }
            set
            {
                if (m_paused)
                {
                    m_pausedAt = Mathf.Max(0f, value);
                }
                else
                {
                    m_startOffset = Mathf.Max(0f, value);
                    m_playStart = Time.time;
                }
            }
        }

        public bool isPlaying
        {
            get
            {
                if (Time.time < m_oneShotEnd)
                {
                    return true;
                }
                if (!m_playing || m_paused || clip == null)
                {
                    return false;
                }
                return loop || RawPosition() < clip.length;
            }
        }

        float RawPosition()
        {
            return m_startOffset + Mathf.Max(0f, Time.time - m_playStart) * Mathf.Abs(m_pitch);
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            if (clip == null)
            {
                return;
            }
            m_playing = true;
            m_paused = false;
            m_startOffset = 0f;
            m_playStart = Time.time + Mathf.Max(0f, delay);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            PlayOneShot(oneShot, 1f);
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            if (oneShot == null || m_pitch == 0f)
            {
                return;
            }
            m_oneShotEnd = Mathf.Max(m_oneShotEnd, Time.time + oneShot.length / Mathf.Abs(m_pitch));
        }

        public void Stop()
        {
            m_playing = false;
            m_paused = false;
            m_startOffset = 0f;
            m_oneShotEnd = float.NegativeInfinity;
        }

        public void Pause()
        {
            if (m_playing && !m_paused)
            {
                m_pausedAt = RawPosition();
                m_paused = true;
            }
        }

        public void UnPause()
        {
            if (m_playing && m_paused)
            {
                m_paused = false;
                m_startOffset = m_pausedAt;
                m_playStart = Time.time;
            }
        }
    }

    public class AudioListener : Behaviour
    {
        static float s_volume = 1f;

        public static bool pause;

        public static float volume
        {
            get { return s_volume; }
            set { s_volume = Mathf.Clamp01(value); }
        }
    }
}

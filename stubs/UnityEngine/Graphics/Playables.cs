// Stand-in for UnityEngine.Playables' PlayableDirector (no timeline is evaluated): play state and time on the stand-in's clock.
using System;

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused,
        Playing
    }

    public enum DirectorWrapMode
    {
        Hold,
        Loop,
        None
    }

    public class PlayableDirector : Behaviour
    {
        [NonSerialized] PlayState m_state = PlayState.Paused;
        [NonSerialized] double m_time;
        [NonSerialized] float m_syncTime;

        public double duration;
        public bool playOnAwake = true;
        public DirectorWrapMode extrapolationMode = DirectorWrapMode.None;

        [field: NonSerialized] public event Action<PlayableDirector> played;
        [field: NonSerialized] public event Action<PlayableDirector> paused;
        [field: NonSerialized] public event Action<PlayableDirector> stopped;

        // Reading the state or time brings the director up to the clock; with wrap mode None it stops at the end.
        public PlayState state
        {
            get
            {
                Sync();
                return m_state;
            }
        }

        public double time
        {
            get
            {
                Sync();
                return m_time;
            }
            set
            {
                Sync();
                m_time = value;
            }
        }

        void Sync()
        {
            if (m_state != PlayState.Playing)
            {
                return;
            }
            m_time += Time.time - m_syncTime;
            m_syncTime = Time.time;
            if (m_time >= duration)
            {
                if (extrapolationMode == DirectorWrapMode.Loop && duration > 0)
                {
                    m_time %= duration;
                }
                else if (extrapolationMode == DirectorWrapMode.Hold)
                {
                    m_time = duration;
                }
                else
                {
                    Stop();
                }
            }
        }

        public void Play()
        {
            Sync();
            if (m_state == PlayState.Playing)
            {
                return;
            }
            m_state = PlayState.Playing;
            m_syncTime = Time.time;
            played?.Invoke(this);
        }

        public void Pause()
        {
            Sync();
            if (m_state == PlayState.Playing)
            {
                m_state = PlayState.Paused;
                paused?.Invoke(this);
            }
        }

        public void Resume()
        {
            Play();
        }

        public void Stop()
        {
            m_state = PlayState.Paused;
            m_time = 0;
            stopped?.Invoke(this);
        }
    }
}

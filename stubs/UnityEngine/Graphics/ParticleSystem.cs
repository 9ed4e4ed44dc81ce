// Stand-in for UnityEngine's ParticleSystem (no particles are simulated or drawn): play state and the module settings scripts change.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            /// <summary>
            /// The float is ignored here, because each conversion gives the same empty curve and so
            /// the 5 given to m_startSpeed is lost too. In Unity, by contrast, converting a float
            /// gives a constant curve of that value.
            /// </summary>
            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve();
            }
        }

        // Module structs write straight back to their system, as in Unity.
        public struct MainModule
        {
            readonly ParticleSystem m_ps;

            internal MainModule(ParticleSystem ps)
            {
                m_ps = ps;
            }

            public MinMaxCurve startSpeed
            {
                get { return m_ps.m_startSpeed; }
                set { m_ps.m_startSpeed = value; }
            }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem m_ps;

            internal ShapeModule(ParticleSystem ps)
            {
                m_ps = ps;
            }

            public Vector3 rotation
            {
                get { return m_ps.m_shapeRotation; }
                set { m_ps.m_shapeRotation = value; }
            }
        }

        MinMaxCurve m_startSpeed = 5f;
        Vector3 m_shapeRotation;

        // Play state is not copied by Instantiate: a clone starts stopped.
        [System.NonSerialized] bool m_playing;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public ShapeModule shape
        {
            get { return new ShapeModule(this); }
        }

        // A system loops, as Unity's default: it plays until stopped.
        public bool isPlaying
        {
            get { return m_playing; }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_playing = true;
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_playing = false;
            }
        }

        System.Collections.Generic.IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            System.Collections.Generic.List<ParticleSystem> list = new System.Collections.Generic.List<ParticleSystem> { this };
            if (withChildren && gameObject != null)
            {
                foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
                {
                    if (!ReferenceEquals(ps, this))
                    {
                        list.Add(ps);
                    }
                }
            }
            return list;
        }
    }
}

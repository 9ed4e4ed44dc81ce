// Stand-in for UnityEngine's ParticleSystem (no particles are simulated or drawn): play state, a particle count and the module settings scripts change.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constantMin;
            public float constantMax;

            public MinMaxCurve(float constant)
            {
                mode = ParticleSystemCurveMode.Constant;
                constantMin = constant;
                constantMax = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                mode = ParticleSystemCurveMode.TwoConstants;
                constantMin = min;
                constantMax = max;
            }

            public float constant
            {
                get { return constantMax; }
                set
                {
                    constantMin = value;
                    constantMax = value;
                }
            }

            public float Evaluate(float time, float lerpFactor)
            {
                return mode == ParticleSystemCurveMode.Constant ? constantMax : Mathf.Lerp(constantMin, constantMax, lerpFactor);
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        public struct MinMaxGradient
        {
            public Color colorMin;
            public Color colorMax;

            public MinMaxGradient(Color color)
            {
                colorMin = color;
                colorMax = color;
            }

            public MinMaxGradient(Color min, Color max)
            {
                colorMin = min;
                colorMax = max;
            }

            public Color color
            {
                get { return colorMax; }
                set
                {
                    colorMin = value;
                    colorMax = value;
                }
            }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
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

            public float duration
            {
                get { return m_ps.m_duration; }
                set { m_ps.m_duration = value; }
            }

            public bool loop
            {
                get { return m_ps.m_loop; }
                set { m_ps.m_loop = value; }
            }

            public bool playOnAwake
            {
                get { return m_ps.m_playOnAwake; }
                set { m_ps.m_playOnAwake = value; }
            }

            public MinMaxCurve startLifetime
            {
                get { return m_ps.m_startLifetime; }
                set { m_ps.m_startLifetime = value; }
            }

            public MinMaxCurve startSpeed
            {
                get { return m_ps.m_startSpeed; }
                set { m_ps.m_startSpeed = value; }
            }

            public MinMaxCurve startSize
            {
                get { return m_ps.m_startSize; }
                set { m_ps.m_startSize = value; }
            }

            public MinMaxGradient startColor
            {
                get { return m_ps.m_startColor; }
                set { m_ps.m_startColor = value; }
            }

            public float simulationSpeed
            {
                get { return m_ps.m_simulationSpeed; }
                set { m_ps.m_simulationSpeed = value; }
            }

            public int maxParticles
            {
                get { return m_ps.m_maxParticles; }
                set { m_ps.m_maxParticles = value; }
            }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem m_ps;

            internal EmissionModule(ParticleSystem ps)
            {
                m_ps = ps;
            }

            public bool enabled
            {
                get { return m_ps.m_emissionEnabled; }
                set { m_ps.m_emissionEnabled = value; }
            }

            public MinMaxCurve rateOverTime
            {
                get { return m_ps.m_rateOverTime; }
                set { m_ps.m_rateOverTime = value; }
            }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem m_ps;

            internal ShapeModule(ParticleSystem ps)
            {
                m_ps = ps;
            }

            public bool enabled
            {
                get { return m_ps.m_shapeEnabled; }
                set { m_ps.m_shapeEnabled = value; }
            }

            public Vector3 position
            {
                get { return m_ps.m_shapePosition; }
                set { m_ps.m_shapePosition = value; }
            }

            public Vector3 rotation
            {
                get { return m_ps.m_shapeRotation; }
                set { m_ps.m_shapeRotation = value; }
            }

            public Vector3 scale
            {
                get { return m_ps.m_shapeScale; }
                set { m_ps.m_shapeScale = value; }
            }

            public float angle
            {
                get { return m_ps.m_shapeAngle; }
                set { m_ps.m_shapeAngle = value; }
            }

            public float radius
            {
                get { return m_ps.m_shapeRadius; }
                set { m_ps.m_shapeRadius = value; }
            }
        }

        float m_duration = 5f;
        bool m_loop = true;
        bool m_playOnAwake = true;
        MinMaxCurve m_startLifetime = 5f;
        MinMaxCurve m_startSpeed = 5f;
        MinMaxCurve m_startSize = 1f;
        MinMaxGradient m_startColor = Color.white;
        float m_simulationSpeed = 1f;
        int m_maxParticles = 1000;
        bool m_emissionEnabled = true;
        MinMaxCurve m_rateOverTime = 10f;
        bool m_shapeEnabled = true;
        Vector3 m_shapePosition;
        Vector3 m_shapeRotation;
        Vector3 m_shapeScale = new Vector3(1f, 1f, 1f);
        float m_shapeAngle = 25f;
        float m_shapeRadius = 1f;

        // Play state is not copied by Instantiate: a clone starts stopped.
        [System.NonSerialized] bool m_playing;
        [System.NonSerialized] bool m_paused;
        [System.NonSerialized] float m_playStart;
        [System.NonSerialized] float m_pausedAt;
        [System.NonSerialized] int m_particleCount;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public ShapeModule shape
        {
            get { return new ShapeModule(this); }
        }

        float Elapsed
        {
            get { return (m_paused ? m_pausedAt : Time.time - m_playStart) * m_simulationSpeed; }
        }

        // A looping system plays until stopped; a one-shot one until its duration and the last particles' lifetime have run.
        public bool isPlaying
        {
            get { return m_playing && !m_paused && (m_loop || Elapsed < m_duration + m_startLifetime.constantMax); }
        }

        public bool isPaused
        {
            get { return m_playing && m_paused; }
        }

        public bool isStopped
        {
            get { return !isPlaying && !isPaused; }
        }

        public bool isEmitting
        {
            get { return isPlaying && (m_loop || Elapsed < m_duration); }
        }

        public int particleCount
        {
            get { return m_particleCount; }
        }

        public float time
        {
            get { return m_playing && m_duration > 0f ? (m_loop ? Elapsed % m_duration : Mathf.Min(Elapsed, m_duration)) : 0f; }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (ps.m_paused)
                {
                    ps.m_paused = false;
                    ps.m_playStart = Time.time - ps.m_pausedAt;
                }
                else if (!ps.isPlaying)
                {
                    ps.m_playing = true;
                    ps.m_playStart = Time.time;
                }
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
                ps.m_paused = false;
            }
        }

        public void Pause()
        {
            Pause(true);
        }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (ps.m_playing && !ps.m_paused)
                {
                    ps.m_pausedAt = Time.time - ps.m_playStart;
                    ps.m_paused = true;
                }
            }
        }

        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_particleCount = 0;
            }
        }

        public void Emit(int count)
        {
            m_particleCount = Mathf.Min(m_maxParticles, m_particleCount + Mathf.Max(0, count));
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

    public enum ParticleSystemCurveMode
    {
        Constant,
        Curve,
        TwoCurves,
        TwoConstants
    }

    public class ParticleSystemRenderer : Renderer
    {
    }
}

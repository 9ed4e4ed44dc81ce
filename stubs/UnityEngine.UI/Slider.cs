// Stand-in for UnityEngine.UI's Slider (nothing is drawn): only what the game's scripts call.
namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        private float m_MinValue = 0f;
        private float m_MaxValue = 1f;
        private float m_Value = 0f;

        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                if (m_MinValue == value)
                {
                    return;
                }
                m_MinValue = value;
                Set(m_Value);
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                if (m_MaxValue == value)
                {
                    return;
                }
                m_MaxValue = value;
                Set(m_Value);
            }
        }

        public float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        // As Unity: the stored value is kept within minValue..maxValue.
        private void Set(float input)
        {
            m_Value = Mathf.Clamp(input, m_MinValue, m_MaxValue);
        }
    }
}

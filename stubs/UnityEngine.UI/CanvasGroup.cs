// Stand-in for UnityEngine's CanvasGroup (nothing is drawn): only what the game's scripts call.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;

        // Unity clamps the group alpha to 0..1.
        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }
    }
}

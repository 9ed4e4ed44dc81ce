// Stand-in for UnityEngine.UI's Graphic, MaskableGraphic and Image (nothing is drawn): only what the game's scripts call.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        protected Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }
    }
}

// Stand-in for TextMeshPro's text components and VertexGradient (no text is drawn): only what the game's scripts call.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public struct VertexGradient
    {
        /// <summary>
        /// This stub keeps only topLeft; TextMeshPro's VertexGradient has four corners, all set by
        /// the one-color constructor.
        /// </summary>
        public Color topLeft;

        public VertexGradient(Color color)
        {
            topLeft = color;
        }
    }

    public class TMP_Text : MaskableGraphic
    {
        protected string m_text = "";
        protected bool m_enableVertexGradient;
        protected VertexGradient m_fontColorGradient = new VertexGradient(Color.white);

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public bool enableVertexGradient
        {
            get { return m_enableVertexGradient; }
            set { m_enableVertexGradient = value; }
        }

        public VertexGradient colorGradient
        {
            get { return m_fontColorGradient; }
            set { m_fontColorGradient = value; }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}

// Stand-in for UnityEngine's Screen (no window): it keeps the size and fullscreen flag that are set.
namespace UnityEngine
{
    public struct Resolution
    {
        private int m_Width;
        private int m_Height;
        private int m_RefreshRate;

        public int width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public int height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        public int refreshRate
        {
            get { return m_RefreshRate; }
            set { m_RefreshRate = value; }
        }

        internal Resolution(int w, int h, int hz)
        {
            m_Width = w;
            m_Height = h;
            m_RefreshRate = hz;
        }

        public override string ToString()
        {
            return string.Format("{0} x {1} @ {2}Hz", m_Width, m_Height, m_RefreshRate);
        }
    }

    public static class Screen
    {
        // The stand-in display: a 1920 x 1080 desktop at 60 Hz.
        private static readonly Resolution s_Desktop = new Resolution(1920, 1080, 60);
        private static int s_Width = 1920;
        private static int s_Height = 1080;
        private static bool s_FullScreen = true;

        public static int width
        {
            get { return s_Width; }
        }

        public static int height
        {
            get { return s_Height; }
        }

        public static bool fullScreen
        {
            get { return s_FullScreen; }
            set { s_FullScreen = value; }
        }

        /// <summary>As in Unity: the set size in fullscreen, the desktop's in a window.</summary>
        public static Resolution currentResolution
        {
            get { return s_FullScreen ? new Resolution(s_Width, s_Height, s_Desktop.refreshRate) : s_Desktop; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The new size and mode show at once here, while Unity applies SetResolution only
            // after the current frame ends.
            s_Width = width;
            s_Height = height;
            s_FullScreen = fullscreen;
        }
    }
}

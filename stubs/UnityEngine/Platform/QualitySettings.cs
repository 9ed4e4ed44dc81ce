// Stand-in for UnityEngine's QualitySettings (nothing is rendered): it keeps what is set.
namespace UnityEngine
{
    public enum ShadowResolution
    {
        Low = 0,
        Medium = 1,
        High = 2,
        VeryHigh = 3
    }

    public enum ShadowQuality
    {
        Disable = 0,
        HardOnly = 1,
        All = 2
    }

    public enum AnisotropicFiltering
    {
        Disable = 0,
        Enable = 1,
        ForceEnable = 2
    }

    public static class QualitySettings
    {
        // Starts as Unity's "Ultra" level of a new project.
        private static ShadowResolution s_ShadowResolution = ShadowResolution.VeryHigh;
        private static ShadowQuality s_Shadows = ShadowQuality.All;
        private static int s_AntiAliasing = 2;
        private static int s_MasterTextureLimit;
        private static AnisotropicFiltering s_Anisotropic = AnisotropicFiltering.ForceEnable;
        private static int s_VSyncCount = 1;

        public static ShadowResolution shadowResolution
        {
            get { return s_ShadowResolution; }
            set { s_ShadowResolution = value; }
        }

        public static ShadowQuality shadows
        {
            get { return s_Shadows; }
            set { s_Shadows = value; }
        }

        public static int antiAliasing
        {
            get { return s_AntiAliasing; }
            // Any value is kept as given, while Unity takes only 0, 2, 4 or 8 and moves others to
            // a supported count.
            set { s_AntiAliasing = value; }
        }

        public static int masterTextureLimit
        {
            get { return s_MasterTextureLimit; }
            set { s_MasterTextureLimit = value; }
        }

        public static AnisotropicFiltering anisotropicFiltering
        {
            get { return s_Anisotropic; }
            set { s_Anisotropic = value; }
        }

        public static int vSyncCount
        {
            get { return s_VSyncCount; }
            set { s_VSyncCount = value; }
        }
    }
}

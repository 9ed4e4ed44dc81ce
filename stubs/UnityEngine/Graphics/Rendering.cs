// Stand-in for UnityEngine.Rendering (nothing is rendered): the shadow casting modes.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On,
        TwoSided,
        ShadowsOnly
    }
}

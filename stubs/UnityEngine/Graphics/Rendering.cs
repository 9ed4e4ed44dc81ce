// Stand-in for the UnityEngine.Rendering namespace, which one script imports without using any of its members.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
    }
}

// Stand-in for the SWS namespace, which one script imports without using any of its members.
namespace SWS
{
    public class WaypointManager : UnityEngine.MonoBehaviour
    {
    }
}

// Stand-in for the UnityEngine.EventSystems namespace, which one script imports without using any of its members.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }
}

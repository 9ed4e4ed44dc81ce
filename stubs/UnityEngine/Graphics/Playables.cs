// Stand-in for the UnityEngine.Playables namespace, which one script imports without using any of its members.
namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
    }
}

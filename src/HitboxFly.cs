/*
 * Public hooks that switch on a fly's attack collider and set its checkear flag.
 */
using UnityEngine;

public class HitboxFly : MonoBehaviour
{
    public FlyMovement flyScript;
    public void hitboxOn()
    {
        flyScript.attackBc.enabled = true;
    }
    public void Check()
    {
        flyScript.checkear = true;
    }
}

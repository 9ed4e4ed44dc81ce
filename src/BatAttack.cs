using UnityEngine;

//this scrip is to animation of the bat enemy ;) it does as the name says ;)
public class BatAttack : MonoBehaviour
{
    public BatMovement batScript;    

    /// <summary>
    /// Called by the animation to turn the bat's attack collider on during the strike.
    /// </summary>
    public void AttackOn()
    {
        batScript.attackBc.enabled = true;
    }

    public void AttackOff()
    {
        batScript.attackBc.enabled = false;
    }
}

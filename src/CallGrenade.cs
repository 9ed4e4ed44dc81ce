/*
 * Passes a CallGrenadeSpawn call straight on to wpnScript.ShotGrenade.
 */
using UnityEngine;

public class CallGrenade : MonoBehaviour
{
    public PlayerWeapon wpnScript;
    void CallGrenadeSpawn()
    {
        wpnScript.ShotGrenade();
    }
}

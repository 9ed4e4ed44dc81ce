/*
 * Disables the movement and weapon components of any collider tagged Player that enters this
 * trigger.
 */
using UnityEngine;

public class DeactivateControls : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            other.GetComponent<PlayerMovement>().enabled = false;
            other.GetComponent<PlayerWeapon>().enabled = false;
        }
    }
}

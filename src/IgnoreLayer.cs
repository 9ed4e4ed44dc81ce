/*
 * Lets a player pass through the techo collider while inside this trigger by ignoring collisions
 * between the player's CharacterController and it, then restores them on exit.
 */
using UnityEngine;

public class IgnoreLayer : MonoBehaviour
{
    public BoxCollider techo;


    private void OnTriggerEnter(Collider other)
    {

        if(other.tag == "Player")
        {

            print("player here");

            Physics.IgnoreCollision(other.GetComponent<CharacterController>(),techo);
        }

    }

    void OnTriggerExit(Collider other)
    {
        if(other.tag == "Player")
        {
            print("player left");
            Physics.IgnoreCollision(other.GetComponent<CharacterController>(), techo,false);
        }

    }
}

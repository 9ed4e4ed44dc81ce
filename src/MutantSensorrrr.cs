/*
 * Starts the MutantBodyMove attack when a Player stays in this trigger after the intro, then
 * deactivates itself.
 */
using UnityEngine;

public class MutantSensorrrr : MonoBehaviour
{
    public MutantBodyMove moveScript;
    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            if (!moveScript.OnIntro)
            {
                moveScript.StartAttack();
                gameObject.SetActive(false);
            }      
        } 
    }
}

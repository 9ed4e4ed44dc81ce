/*
 * Keeps the PlayerWeapon's enemies list in step with this trigger. Colliders tagged "Enemy" or
 * "Tank" are added on enter, once and only while active, and are removed on exit.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChaserDetector : MonoBehaviour
{
    public PlayerWeapon wpnScript;

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag =="Enemy" || other.tag == "Tank")
        {
            if (!wpnScript.enemies.Contains(other.transform) && other.gameObject.activeInHierarchy)
            {
                wpnScript.enemies.Add(other.transform);
            } 
        }   
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.tag =="Enemy" || other.tag == "Tank")
        {
            if (wpnScript.enemies.Contains(other.transform))
            {
                wpnScript.enemies.Remove(other.transform);
            }
        }
    }
}

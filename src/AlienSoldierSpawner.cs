/*
 * A one-shot trigger that, when the camera sensor enters, activates every soldier in the list and
 * then disables its own object so it cannot fire again.
 */
using System.Collections.Generic;
using UnityEngine;

public class AlienSoldierSpawner : MonoBehaviour
{
    public List<GameObject> soldiers;
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "SensorCam")
        {
            foreach (GameObject soldier in soldiers)
            {
                soldier.SetActive(true);
            }
            this.gameObject.SetActive(false);
        }
    }
}

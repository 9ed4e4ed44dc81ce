/*
 * Pushes unshielded players inside this trigger toward newTarget. Five seconds after each enable
 * it tells the linked SuccionDeath to shut off and deactivates itself.
 */
using UnityEngine;

public class SuccionHitbox : MonoBehaviour
{
    public float speedPush;
    public float Distance;
    public float DistanceP2;
    public float damageDistance;

    public Transform newTarget;

    public SuccionDeath deathScript;

    private void OnEnable()
    {
        // Every enable schedules its own shutdown five seconds later.
        Invoke("Apagar", 5);
    }

    private void OnTriggerStay(Collider other)
    {
    
        if (other.tag == "Player")
        {
            if (!other.GetComponent<ShipHealth>().shieldOn)
            {
                // The pull is speedPush units per second for each frame the player stays inside.
                other.transform.position = Vector3.MoveTowards(other.transform.position, newTarget.position, speedPush * Time.deltaTime);
            }
        }
    }

    void Apagar()
    {
        deathScript.off = true;    
        gameObject.SetActive(false);
    }
}

/*
 * Gives any Player-tagged collider that enters the trigger a 1000-point hit of the configured
 * damage type and spawns a pooled impact effect at this object's position. When st3mapLimit is
 * set, each hit also turns the trigger collider bc off for six seconds, so the hitbox cannot
 * strike again in that time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AgijonDamage : MonoBehaviour
{
    public string impactTag;
    public string typeOfDamage;
    public GameObject hitboxOwner;
    public bool st3mapLimit;
    public float yPos;
    public List<GameObject> playersAttacked;
    public BoxCollider bc;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            GameObject shot = ObjectPooler.SharedInstance.GetPooledObject(impactTag);
            if (shot != null)
            {
                shot.transform.position = transform.position;
                shot.SetActive(true);
            }
            Health healthScript = other.GetComponent<Health>();
            if (healthScript != null)
            {
                // The damage call does not depend on the pool: it still runs when no impact effect
                // was available.
                healthScript.ReceiveDamage(typeOfDamage, 1000, hitboxOwner);
            }
            if(st3mapLimit)
            {
                StartCoroutine("ResetListPlayers");
            }
        }
    }

    IEnumerator ResetListPlayers()
    {
        // While bc is disabled, no trigger events reach this object. Re-enabling it after the wait
        // lets players be hit again.
        bc.enabled = false;
        yield return new WaitForSeconds(6);
        bc.enabled = true;
    }
}

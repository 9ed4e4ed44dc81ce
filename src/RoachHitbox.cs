/*
 * On contact with a Player collider, spawns a pooled impact effect at the hitbox and, if the
 * player has a Health component, calls ReceiveDamage with a fixed amount of 1000 instead of a
 * configurable field.
 */
using UnityEngine;

public class RoachHitbox : MonoBehaviour
{
    public string impactTag;
    public string typeOfDamage;
    public GameObject hitboxOwner;

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            GameObject impactFx;
            impactFx = ObjectPooler.SharedInstance.GetPooledObject(impactTag);
            if (impactFx != null)
            {
                impactFx.transform.position = this.transform.position;
                impactFx.SetActive(true);
            }

            Health playerHealth = other.GetComponent<Health>();

            if (playerHealth != null)
            {
                playerHealth.ReceiveDamage(typeOfDamage, 1000, hitboxOwner);
            }
        }
    }
}

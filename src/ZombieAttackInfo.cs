/*
 * Trigger hitbox: any collider tagged Player or Enemy gets a pooled impact effect at this hitbox's
 * position. If that collider has a Health component, it also takes 1000 damage of typeOfDamage
 * credited to hitboxOwner.
 */
using UnityEngine;

public class ZombieAttackInfo : MonoBehaviour
{

    public string impactTag;
    public string typeOfDamage;
    public GameObject hitboxOwner;

    private void OnTriggerEnter(Collider other)
    {



        // Other tags are ignored. The impact still spawns when the collider has no Health, and is
        // skipped when the pool returns null.
        if (other.tag == "Player")
        {
            GameObject attackImpact = ObjectPooler.SharedInstance.GetPooledObject(impactTag);
            if (attackImpact != null)
            {
                attackImpact.transform.position = transform.position;
                attackImpact.SetActive(true);

            }


            Health hp = other.GetComponent<Health>();

            if (hp != null)
            {

                hp.ReceiveDamage(typeOfDamage, 1000, hitboxOwner);
            }
        }

        if (other.tag == "Enemy")
        {
            GameObject attackImpact = ObjectPooler.SharedInstance.GetPooledObject(impactTag);
            if (attackImpact != null)
            {
                attackImpact.transform.position = transform.position;
                attackImpact.SetActive(true);

            }


            Health hp = other.GetComponent<Health>();

            if (hp != null)
            {

                hp.ReceiveDamage(typeOfDamage, 1000, hitboxOwner);
            }
        }

    }


}

/*
 * Damages each Enemy- or Player-tagged collider that enters it at most once per activation,
 * skipping targets whose Health is dead. On enable it schedules its own deactivation after
 * timeToReset seconds and master's after timeOff seconds; disabling clears the hit list.
 */
using System.Collections.Generic;
using UnityEngine;

public class vomitoDamage : MonoBehaviour
{
    public float Damage;
    public string typeOfDamage;
    public GameObject hitboxOwner;

    public List<GameObject> hitEnemy;

    public float timeToReset;

    public GameObject master;
    public float timeOff;

    void OnEnable()
    {
        Invoke("ResetBomb", timeToReset);
        Invoke("ResetItem", timeOff);
    }

    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Enemy" || other.tag == "Player")
        {

            if (!hitEnemy.Contains(other.gameObject))
            {
                Health health = other.GetComponent<Health>();
                if (health != null && health.dead == false)
                {
                    print("DAMAGE VOMITO EXTRA");
                    health.ReceiveDamage(typeOfDamage, Damage, hitboxOwner);
                    // Only damaged targets are recorded, so one without Health or already dead is
                    // checked again on its next entry.
                    hitEnemy.Add(other.gameObject);
                }
            }   
        }
    }

    private void ResetBomb()
    {
        gameObject.SetActive(false);
    }

    private void ResetItem()
    {
        master.SetActive(false);
    }

    void OnDisable()
    {
        hitEnemy.Clear();
    }


}

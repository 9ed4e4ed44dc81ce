/*
 * Damages each Enemy, Tank or Zombie with a Health component once per activation, recording it in
 * hitEnemy, which is cleared on disable; timeToReset seconds after being enabled it deactivates
 * masterGo.
 */
using System.Collections.Generic;
using UnityEngine;

public class GrenadeZoneDamage : MonoBehaviour
{
    public float Damage;
    public string typeOfDamage;
    public GameObject hitboxOwner;
    public List<GameObject> hitEnemy;
    public Grenade master;
    public float timeToReset;

    public GameObject masterGo;

    void OnEnable()
    {
        Invoke("ResetBomb", timeToReset);
    }

    private void OnTriggerEnter(Collider other)
    {
        if ((other.tag == "Enemy" || other.tag == "Tank" || other.tag == "Zombie") && !hitEnemy.Contains(other.gameObject))
        {
            Health enemyHealth = other.GetComponent<Health>();
            if (enemyHealth != null)
            {
                enemyHealth.ReceiveDamage(typeOfDamage, Damage, hitboxOwner);
                // Only objects that had a Health are recorded, so others are checked again on a
                // later entry.
                hitEnemy.Add(other.gameObject);
            }
        }

        if (other.tag == "BulletLimit")
        {
            this.gameObject.SetActive(false);
        }
    }

    void ResetBomb()
    {
        masterGo.SetActive(false);
    }

    private void OnDisable()
    {
        hitEnemy.Clear();
    }
}

/*
 * Moves a projectile along its local forward axis at a fixed speed, pinned to myZSpawnPos depth;
 * on touching a Player- or Enemy-tagged collider it applies Damage to any Health and deactivates
 * itself. A BulletLimit collider deactivates it with no damage, and no impact effect is spawned in
 * any case.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZombieBullet : MonoBehaviour
{
    public float speed;
    public float Damage;
    public string typeOfDamage;
    public float myZSpawnPos;
    public string impactTag;
    public bool camHoleDeath;
    public GameObject hitboxOwner;
    public List<ParticleSystem> particles;



    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, myZSpawnPos);
        transform.Translate(0, 0, speed * Time.deltaTime);
    }

    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Player")
        {
            Health health = other.GetComponent<Health>();
            if (health != null)
            {
                health.ReceiveDamage(typeOfDamage, Damage, hitboxOwner);
            }

            gameObject.SetActive(false);

        }

        // Enemy-tagged targets take the same damage as players.
        if(other.tag == "Enemy")
        {
            Health health = other.GetComponent<Health>();
            if (health != null)
            {
                health.ReceiveDamage(typeOfDamage, Damage, hitboxOwner);
            }

            gameObject.SetActive(false);
        }


        if (other.tag == "BulletLimit")
        {
            gameObject.SetActive(false);
        }

    }
}

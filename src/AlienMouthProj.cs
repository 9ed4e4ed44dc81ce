/*
 * Moves a reused spit projectile between two waypoints. On reaching targets[0] it spawns a pooled
 * splash object there, plays its own splash effect and sound, and heads for targets[1]. Arriving
 * there deactivates it, with currentTarget reset to 0 for the next use. Hitting a Player-tagged
 * collider that has Health ends the flight early the same way, after dealing damage.
 */
using System.Collections.Generic;
using UnityEngine;

public class AlienMouthProj : MonoBehaviour
{
    public List<Transform> targets;
    public float speed;
    public string splashTag;
    public int currentTarget;
    public ParticleSystem splashhhh;
    public AudioSource splashSound;

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, targets[currentTarget].position, speed * Time.deltaTime);
        // MoveTowards returns the target itself once it is within one step, so this comparison
        // turns true on the arrival frame.
        if (currentTarget == 0 && transform.position == targets[currentTarget].position)
        {
            GameObject proj;
            proj = ObjectPooler.SharedInstance.GetPooledObject(splashTag);
            // When the pooler has no free object, the splash is skipped and the projectile still
            // goes on.
            if (proj != null)
            {
                proj.transform.position = transform.position;
                proj.transform.rotation = transform.rotation;
                proj.SetActive(true);
            }
            currentTarget = 1;
            splashhhh.Play();
            splashSound.Play();
        }

        if (currentTarget == 1 && transform.position == targets[currentTarget].position)
        {
            currentTarget = 0;
            this.gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            print("detected player");
            if (other.GetComponent<Health>() != null)
            {
                // Deals 10 poison damage and consumes the projectile, resetting currentTarget for
                // reuse.
                other.GetComponent<Health>().ReceiveDamage("Poison", 10, this.gameObject);

                GameObject proj;
                proj = ObjectPooler.SharedInstance.GetPooledObject(splashTag);
                if (proj != null)
                {
                    proj.transform.position = transform.position;
                    proj.transform.rotation = transform.rotation;
                    proj.SetActive(true);
                }
                currentTarget = 0;
                this.gameObject.SetActive(false);
            }
        }
    }
}

/*
 * Moves a falling projectile straight down each frame and handles its trigger contacts: touching
 * Floor or Player spawns a pooled impact effect at the bomb and calls ReceiveDamage on the
 * collider's Health if it has one, then deactivates the bomb unless camHoleDeath is set.
 */
using UnityEngine;

public class DroppedBomb : MonoBehaviour
{
    public float speed;
    public float Damage;
    public string typeOfDamage;
    public float myZSpawnPos;
    public string impactTag;
    public bool camHoleDeath;
    public GameObject hitboxOwner;

    void Update()
    {
        // Translate works in local space by default, so down follows the bomb's rotation; speed is
        // in units per second.
        transform.Translate(0, -speed * Time.deltaTime, 0);
    }

    private void OnTriggerEnter(Collider other)
    {
        // With camHoleDeath set, no contact deactivates the bomb, so it keeps falling through
        // limits, floors and players.
        if(other.tag == "BulletLimit" && !camHoleDeath)
        {
            gameObject.SetActive(false);
        }

        if (other.tag == "Floor")
        {
            GameObject impactFx = ObjectPooler.SharedInstance.GetPooledObject(impactTag);
            if (impactFx != null)
            {
                impactFx.transform.position = this.transform.position;
                impactFx.SetActive(true);
            }

            Health playerHealth = other.GetComponent<Health>();

            if (playerHealth != null)
            {
                // Floor contacts pass 0 as the damage amount; only Player contacts pass Damage.
                playerHealth.ReceiveDamage(typeOfDamage, 0, hitboxOwner);
            }

            if (!camHoleDeath)
            {
                gameObject.SetActive(false);
            }           
        }

        if(other.tag == "Player")
        {
            GameObject impactFx = ObjectPooler.SharedInstance.GetPooledObject(impactTag);
            if (impactFx != null)
            {
                impactFx.transform.position = this.transform.position;
                impactFx.SetActive(true);
            }

            Health playerHealth = other.GetComponent<Health>();

            if (playerHealth != null)
            {
                playerHealth.ReceiveDamage(typeOfDamage, Damage, hitboxOwner);
            }

            if (!camHoleDeath)
            {
                gameObject.SetActive(false);
            }
        }
       
    }
}

/*
 * Moves a projectile straight along its local forward axis at a fixed speed with its depth pinned
 * to myZSpawnPos, and handles its trigger hits. Enemy, tank and zombie hits spawn a pooled impact
 * effect and apply Damage; floor hits spawn the effect and pass zero damage; a bullet limit just
 * deactivates it. In each of these cases the object is deactivated rather than destroyed.
 */
using UnityEngine;

public class ShotgunBullet : MonoBehaviour
{
    public float speed;          
    public float Damage;
    public string typeOfDamage;
    public float myZSpawnPos;
    public MeshRenderer myRender;
    public string impactTag;
    public GameObject hitboxOwner;


    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, myZSpawnPos);
        transform.Translate(0, 0, speed * Time.deltaTime);
    }

    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Enemy" || other.tag == "Tank" || other.tag == "Zombie")
        {
            GameObject impactFx = ObjectPooler.SharedInstance.GetPooledObject(impactTag);
            // The effect is skipped when the pool returns null.
            if (impactFx != null)
            {
                impactFx.transform.position = transform.position;
                impactFx.SetActive(true);
            }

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

        if (other.tag == "Floor")
        {
            GameObject impactFx = ObjectPooler.SharedInstance.GetPooledObject(impactTag);
            if (impactFx != null)
            {
                impactFx.transform.position = transform.position;
                impactFx.SetActive(true);
            }

            Health health = other.GetComponent<Health>();
            if (health != null)
            {
                health.ReceiveDamage(typeOfDamage, 0, hitboxOwner);
            }

            gameObject.SetActive(false);
        }
    }
}

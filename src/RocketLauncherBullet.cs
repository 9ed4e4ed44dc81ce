/*
 * Moves a projectile forward at a speed that ramps toward maxSpeed while it weaves up and down,
 * and deactivates it on hitting an enemy, the floor or a bullet limit. OnEnable starts a repeating
 * MoveVertical that flips the vertical direction, Update applies forward and vertical motion in
 * local space, and OnDisable resets speed, weave step and direction and cancels the repeat so the
 * next enable starts fresh.
 */
using UnityEngine;

public class RocketLauncherBullet : MonoBehaviour
{
    public GameObject hitboxOwner;
    public float initialSpeed;                            
    public float maxSpeed;
    public float speed;
    public float increaseAmmount;
    public float Damage;
    public string typeOfDamage;
    public float myZSpawnPos;
    public MeshRenderer myRender;
    public string impactTag;
    public float increaseYammount;
    public bool Up;

    public float timerVertical;
    public float initialVertical;
    public float increaseYammountMovement;

    private void OnDisable()
    {
        increaseYammount = 0;
        speed = initialSpeed;
        CancelInvoke("MoveVertical");
        // Resetting Up means each re-enable starts the weave moving downward.
        Up = false;
    }

    private void OnEnable()
    {
        increaseYammount = 0;
        InvokeRepeating("MoveVertical", initialVertical, timerVertical);
    }

    // Update is called once per frame
    void Update()
    {
        if (speed < maxSpeed)
        {
            // The check comes before the add, so speed can pass maxSpeed by one frame's increment.
            speed += increaseAmmount * Time.deltaTime;
        }

        // The vertical step grows until it reaches 0.003; it is then applied as a per-frame
        // offset, not scaled by deltaTime.
        if(increaseYammount < 0.003f)
        {
            increaseYammount += increaseYammountMovement * Time.deltaTime;
        }

        // Depth is forced back to the spawn z every frame before moving.
        transform.position = new Vector3(transform.position.x, transform.position.y, myZSpawnPos);

        if (Up == true)
        {
            transform.Translate(0, increaseYammount, speed * Time.deltaTime);
        }
        else
        {
            transform.Translate(0, -increaseYammount, speed * Time.deltaTime);
        }
        
    }

    private void MoveVertical()
    {
        if (Up == false)
        {
            Up = true;
        }
        else
        {
            Up = false;
        }
    }

    void OnTriggerEnter(Collider other)
    {

        // Enemy-type hits spawn a pooled impact effect at the projectile, damage any Health and
        // deactivate the projectile instead of destroying it.
        if (other.tag == "Enemy" || other.tag == "Tank" || other.tag == "Zombie")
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
                // Floor hits still call ReceiveDamage, with zero damage.
                health.ReceiveDamage(typeOfDamage, 0, hitboxOwner);
            }

            gameObject.SetActive(false);
        }
    }
}

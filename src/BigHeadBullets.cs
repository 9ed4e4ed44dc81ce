/*
 * Launches a bullet along its local X/Y speeds when it is enabled. On touching a player that has
 * Health, it deals 10 poison damage, shows a pooled splash at its position and deactivates itself.
 * It clears its motion on disable so the pooled object can be reused.
 */
using UnityEngine;

public class BigHeadBullets : MonoBehaviour {
    
    public Rigidbody rb;
    public float Xvalue;
    public float Yvalue;
    public BoxCollider bc;
    public string liquidFxTag;
    
    void OnEnable()
    {
        Vector3 velDirection;
        velDirection = new Vector3(Xvalue, Yvalue, 0);
        // TransformDirection turns the configured speeds into world space, so the bullet's current
        // rotation decides the direction of travel.
        rb.velocity = transform.TransformDirection(velDirection);
        bc.enabled = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            print("detected player");
            Health playerHp = other.GetComponent<Health>();
            if(playerHp != null)
            {
                playerHp.ReceiveDamage("Poison", 10, gameObject);
                // Turning off the collider before deactivating blocks a second hit from the same
                // contact.
                bc.enabled = false;
                GameObject liquidFx = ObjectPooler.SharedInstance.GetPooledObject(liquidFxTag);
                if(liquidFx != null)
                {
                    liquidFx.transform.position = this.transform.position;
                    liquidFx.transform.rotation = this.transform.rotation;
                    liquidFx.SetActive(true);
                }
                this.gameObject.SetActive(false);
            }
        }
    }

    void OnDisable()
    {
        // Zeroing both velocities and putting the body to sleep leaves no leftover motion before
        // OnEnable sets a new velocity.
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        rb.Sleep();
    }
}

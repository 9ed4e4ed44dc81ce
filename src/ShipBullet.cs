/*
 * Moves a pooled bullet forward and, on hitting an Enemy, deals damage, spawns a pooled explosion
 * and deactivates itself. Hitting a BulletLimit only deactivates it.
 */
using UnityEngine;

public class ShipBullet : MonoBehaviour
{
    public float speed;
    public float damage;
    public BoxCollider bc;
    public string explotionTag;
    /// <summary>
    /// The collider is turned back on each time the pooled bullet is reactivated, because a hit
    /// turns it off.
    /// </summary>
    private void OnEnable()
    {
        bc.enabled = true;
    }
    void Update()
    {
        transform.position = transform.position + transform.forward * Time.deltaTime * speed;
    }


    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy")
        {
            // The collider is disabled first so the same bullet does not register more hits before
            // it is deactivated.
            bc.enabled = false;
            ShipHealth otherHP = other.GetComponent<ShipHealth>();
            if (otherHP != null)
            {
                otherHP.ReceivingDamage(damage);
            }
            GameObject exp = ObjectPooler.SharedInstance.GetPooledObject(explotionTag);
            if (exp != null)
            {
                exp.transform.position = transform.position;
                exp.transform.rotation = transform.rotation;
                exp.SetActive(true);
            }
           

            gameObject.SetActive(false);
        }


        if(other.tag == "BulletLimit")
        {
            gameObject.SetActive(false);
        }
    }
}

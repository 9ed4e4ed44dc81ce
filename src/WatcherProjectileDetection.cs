using UnityEngine;

//This scrip works on the projectile of the WatcherEnemy to detect the target to prevent floating bullet in a flat surface.
public class WatcherProjectileDetection : MonoBehaviour
{
    public BoxCollider bc;
    public string bulletTag;

    //triger to detect the target player
    private void OnTriggerEnter(Collider other)
    {
        // After a hit on a player the bullet deactivates and a pooled projectile with bulletTag
        // appears at the same spot; if the pool returns null, only the bullet vanishes.
        if(other.tag == "Player")
        {
            //give damage
            other.GetComponent<Health>().ReceiveDamage("Poison", 10f, gameObject);

            // activate floating bullet
            this.gameObject.SetActive(false);
            GameObject myProjectile = ObjectPooler.SharedInstance.GetPooledObject(bulletTag);
            if (myProjectile != null)
            {
                myProjectile.transform.position = this.gameObject.transform.position;                
                myProjectile.SetActive(true);
            }
        }
    }
}

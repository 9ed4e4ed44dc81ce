/*
 * Handles a pooled enemy bullet's hit: touching a player deals damage, spawns a pooled explosion
 * at the bullet and hides the bullet, while touching a BulletLimit just hides it.
 */
using UnityEngine;

public class EnemyBulletDamage : MonoBehaviour
{
	private void OnEnable()
	{
		// The collider is switched off on a hit, so it must be switched back on each time the pool
		// reuses the bullet.
		this.bc.enabled = true;
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			this.bc.enabled = false;
			ShipHealth shipHealth = other.GetComponent<ShipHealth>();
			if (shipHealth != null)
			{
				shipHealth.ReceivingDamage(this.damage);
			}
			GameObject pooledObject = ObjectPooler.SharedInstance.GetPooledObject(this.explotionTag);
			if (pooledObject != null)
			{
				pooledObject.transform.position = transform.position;
				pooledObject.transform.rotation = transform.rotation;
				pooledObject.SetActive(true);
			}
			gameObject.SetActive(false);
		}
		if (other.tag == "BulletLimit")
		{
			gameObject.SetActive(false);
		}
	}

	public float damage;

	public BoxCollider bc;

	public string explotionTag;
}

/*
 * Trigger handler for a hitbox that travels separately from its projectile, with Master being that
 * projectile object. Floor hits (unless noFloorDamage is set) and player hits spawn a pooled
 * impact effect and call Health.ReceiveDamage, with zero damage for the floor. Unless camHoleDeath
 * is set, such a hit, like reaching a BulletLimit, deactivates both Master and this hitbox.
 */
using UnityEngine;

public class BulletJetHitbox : MonoBehaviour
{
	public GameObject Master;

	public float Damage;

	public string typeOfDamage;

	public string impactTag;

	public bool camHoleDeath;

	public GameObject hitboxOwner;

	public bool noFloorDamage;

	private void OnTriggerEnter(Collider other)
	{
		// With noFloorDamage set, floor contacts are ignored and the hitbox keeps flying.
		if (other.tag == "Floor" && !noFloorDamage)
		{
			GameObject pooledObject = ObjectPooler.SharedInstance.GetPooledObject(impactTag);
			if (pooledObject != null)
			{
				pooledObject.transform.position = transform.position;
				pooledObject.SetActive(true);
				print("hitted floor");
			}
			Health healthScript = other.GetComponent<Health>();
			if (healthScript != null)
			{
				healthScript.ReceiveDamage(typeOfDamage, 0f, hitboxOwner);
			}
			if (!camHoleDeath)
			{
				// Master is switched off along with the hitbox so the projectile and its hitbox
				// leave the scene together.
				Master.SetActive(false);
				gameObject.SetActive(false);
			}
		}
		if (other.tag == "Player")
		{
			GameObject pooledObject = ObjectPooler.SharedInstance.GetPooledObject(impactTag);
			if (pooledObject != null)
			{
				pooledObject.transform.position = transform.position;
				pooledObject.SetActive(true);
				print("hitted player");
			}
			Health healthScript = other.GetComponent<Health>();
			if (healthScript != null)
			{
				healthScript.ReceiveDamage(typeOfDamage, Damage, hitboxOwner);
			}
			if (!camHoleDeath)
			{
				Master.SetActive(false);
				if (!noFloorDamage)
				{
					gameObject.SetActive(false);
				}
				if (noFloorDamage)
				{
					gameObject.SetActive(false);
				}
			}
		}
		if (other.tag == "BulletLimit" && !camHoleDeath)
		{
			Master.SetActive(false);
			gameObject.SetActive(false);
		}
	}
}

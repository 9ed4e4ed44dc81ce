/*
 * Moves a bullet along its local X axis each frame and resolves trigger hits. Enemy-type targets
 * add boost damage through bikerScript when it is set, spawn a pooled impact effect and take
 * Damage; floor hits deliver zero damage. Every handled hit, including a BulletLimit, deactivates
 * the bullet for reuse.
 */
using UnityEngine;

public class BikeBullet : MonoBehaviour
{
	public float speed;

	public float Damage;

	public string typeOfDamage;

	public string impactTag;

	public GameObject hitboxOwner;

	[Header("General Settings ------")]
	public playerBikeBoost bikerScript;

	private void Start()
	{
	}

	private void Update()
	{
		// Travel is along local X, unlike the other bullets here, which move along local Z.
		transform.Translate(speed * Time.deltaTime, 0f, 0f);
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Enemy" || other.tag == "Tank" || other.tag == "Zombie")
		{
			if (bikerScript != null)
			{
				bikerScript.IncreasingBoostDamage();
			}
			GameObject pooledObject = ObjectPooler.SharedInstance.GetPooledObject(impactTag);
			if (pooledObject != null)
			{
				pooledObject.transform.position = transform.position;
				pooledObject.SetActive(true);
			}
			Health healthScript = other.GetComponent<Health>();
			if (healthScript != null)
			{
				// Zombies get the hit height relative to their origin before damage is applied.
				if (healthScript.typeOfCharacter == "Zombie")
				{
					float damageY = transform.position.y - other.transform.position.y;
					healthScript.DamageY = damageY;
				}
				healthScript.ReceiveDamage(typeOfDamage, Damage, hitboxOwner);
			}
			gameObject.SetActive(false);
		}
		if (other.tag == "BulletLimit")
		{
			gameObject.SetActive(false);
		}
		if (other.tag == "Floor")
		{
			GameObject pooledObject = ObjectPooler.SharedInstance.GetPooledObject(impactTag);
			if (pooledObject != null)
			{
				pooledObject.transform.position = transform.position;
				pooledObject.SetActive(true);
			}
			Health healthScript = other.GetComponent<Health>();
			if (healthScript != null)
			{
				healthScript.ReceiveDamage(typeOfDamage, 0f, hitboxOwner);
			}
			gameObject.SetActive(false);
		}
	}
}

/*
 * Homing projectile that flies forward along local Z in a fixed depth plane. It starts turning
 * toward enemyTarget after timerToFollow seconds and self-destructs with a pooled effect and an
 * explosion sound once timerExplode seconds have passed. Trigger hits on enemy-type targets and
 * the floor spawn the impact effect, deal damage (zero on the floor) and deactivate it, as does
 * reaching a BulletLimit.
 */
using UnityEngine;

public class ChaserBullet : MonoBehaviour
{
	public float speed;

	public float Damage;

	public string typeOfDamage;

	public float myZSpawnPos;

	public Transform enemyTarget;

	public float rotationSpeed;

	public bool followTarget;

	public float timerToFollow;

	public string impactTag;

	public GameObject hitboxOwner;

	public float timerExplode;

	public float elapsedTimerExplode;

	private void OnEnable()
	{
		// StartChase is scheduled anew on every enable; OnDisable clears followTarget and the
		// explosion timer so a reused instance starts fresh.
		Invoke("StartChase", timerToFollow);
	}

	private void OnDisable()
	{
		followTarget = false;
		elapsedTimerExplode = 0f;
	}

	private void Update()
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, myZSpawnPos);
		transform.Translate(0f, 0f, speed * Time.deltaTime);
		if (followTarget && enemyTarget != null)
		{
			Quaternion b = Quaternion.LookRotation(enemyTarget.position - transform.position);
			// RotateTowards caps the turn per frame: at rotationSpeed 180 and 0.02 s frames the
			// heading changes by at most 3.6 degrees.
			transform.rotation = Quaternion.RotateTowards(transform.rotation, b, rotationSpeed * Time.deltaTime);
		}
		// This timer counts from enable, not from when chasing begins.
		elapsedTimerExplode += Time.deltaTime;
		if (elapsedTimerExplode >= timerExplode)
		{
			GameObject pooledObject = ObjectPooler.SharedInstance.GetPooledObject(impactTag);
			if (pooledObject != null)
			{
				pooledObject.transform.position = transform.position;
				pooledObject.SetActive(true);
			}
			gameObject.SetActive(false);
			MasterAudio.AudioResources.PlaySmallExplotionImpactChaser();
		}
	}

	private void StartChase()
	{
		followTarget = true;
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Enemy" || other.tag == "Tank" || other.tag == "Zombie")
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

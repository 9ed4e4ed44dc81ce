/*
 * Moves a pooled projectile each frame and resolves its trigger hits. Update picks a motion from
 * the flags: forward along local Z, downward for dropped bombs, or plain forward for droids, with
 * an optional vertical oscillation added for non-droid shots. OnTriggerEnter spawns an impact
 * effect from the shared pool, applies damage through the target's Health and deactivates the
 * bullet unless camHoleDeath is set. OnEnable re-bases the oscillation band each time the object
 * is reused.
 */
using UnityEngine;

public class BaseMgBullet : MonoBehaviour
{
	public float speed;

	public float Damage;

	public string typeOfDamage;

	public float myZSpawnPos;

	public string impactTag;

	public bool camHoleDeath;

	public GameObject hitboxOwner;

	public bool isdroppedBomb;

	[Header("Up Down Settings -----------")]
	public bool UpDown;

	public float upDownSpeed;

	private bool up;

	private float startYpos;

	private float UpLimit;

	private float DwLimit;

	[Header("shootJet Settings -----------")]
	public bool isShootJet;

	[Header("Droid Settings -----------")]
	public bool isDroid;

	public bool sheBotBullet;

	public Stage2BossSoundB shebotSoundScript;

	[Header("Mutant Settings -----------")]
	public CrazyDoctorWatch doctorScript;

	public bool isMutantBullet;

	private void OnEnable()
	{
		// The band is centred on the spawn height, so a bullet enabled at y = 4 oscillates between
		// 2.5 and 5.5.
		startYpos = transform.position.y;
		UpLimit = startYpos + 1.5f;
		DwLimit = startYpos - 1.5f;
	}

	private void Update()
	{
		if (!isDroid)
		{
			if (!isShootJet)
			{
				if (!isdroppedBomb)
				{
					// Z is pinned to myZSpawnPos before moving, keeping the shot in its spawn
					// depth plane; Translate is in local space, so the bullet's rotation sets the
					// direction.
					transform.position = new Vector3(transform.position.x, transform.position.y, myZSpawnPos);
					transform.Translate(0f, 0f, speed * Time.deltaTime);
				}
				if (isdroppedBomb)
				{
					transform.position = new Vector3(transform.position.x, transform.position.y, myZSpawnPos);
					transform.Translate(0f, -speed * Time.deltaTime, 0f);
				}
			}
			// Both checks run in the same frame, so when up flips to false the downward step also
			// runs immediately.
			if (UpDown)
			{
				if (up)
				{
					transform.Translate(0f, upDownSpeed * Time.deltaTime, 0f);
					if (transform.position.y > UpLimit)
					{
						up = false;
					}
				}
				if (!up)
				{
					transform.Translate(0f, -upDownSpeed * Time.deltaTime, 0f);
					if (transform.position.y < DwLimit)
					{
						up = true;
					}
				}
			}
		}
		if (isDroid)
		{
			transform.Translate(0f, 0f, speed * Time.deltaTime);
		}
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
				if (healthScript.typeOfCharacter == "Zombie")
				{
					// Vertical offset of the hit from the zombie's origin, stored on Health before
					// the damage call.
					float damageY = transform.position.y - other.transform.position.y;
					healthScript.DamageY = damageY;
				}
				healthScript.ReceiveDamage(typeOfDamage, Damage, hitboxOwner);
			}
			if (!camHoleDeath)
			{
				gameObject.SetActive(false);
			}
		}
		if (other.tag == "BulletLimit" && !camHoleDeath)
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
				// Floor hits pass zero damage, so Health still receives the event and the damage
				// type.
				healthScript.ReceiveDamage(typeOfDamage, 0f, hitboxOwner);
			}
			if (!camHoleDeath)
			{
				gameObject.SetActive(false);
			}
		}
		// Anything not tagged Player stops here; enemy, floor and limit hits were handled above.
		if (!(other.tag == "Player"))
		{
			return;
		}
		GameObject playerHitFx = ObjectPooler.SharedInstance.GetPooledObject(impactTag);
		if (playerHitFx != null)
		{
			playerHitFx.transform.position = transform.position;
			playerHitFx.SetActive(true);
		}
		Health playerHealth = other.GetComponent<Health>();
		if (playerHealth != null)
		{
			if (sheBotBullet && !playerHealth.dead && !playerHealth.shieldOn)
			{
				shebotSoundScript.PlayVoiceSound(3);
			}
			if (isMutantBullet && doctorScript != null)
			{
				doctorScript.Laugh();
			}
			playerHealth.ReceiveDamage(typeOfDamage, Damage, hitboxOwner);
		}
		if (!camHoleDeath)
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Clears isShootJet so a reused pooled instance starts in the normal movement mode unless the
	/// flag is set again.
	/// </summary>
	private void OnDisable()
	{
		isShootJet = false;
	}
}

/*
 * Moves one ship of a group around a shared, looping waypoint list and fires paired pooled bullets
 * at random intervals. ShootingMassiveController fills PathToFollow and sets startPatrol in its
 * Start, so this ship stays still until then. Shooting begins only after the ship passes its
 * second waypoint. ReceiveData starts a chain that deals lethal damage to four team members in
 * turn. ActiveGroupCount stops this ship and reports its loss to the controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShootJetPathFollow : MonoBehaviour {

	public Animator animLeft;
	public Animator animRight;
	public ShootingMassiveController master;

	public bool startPatrol;

	public List<Transform> PathToFollow;
	public int currentPath;
	public float Speed;
	public float DistanceToNextPath;
	public float paths;

	/// <summary>
	/// DestroyAllTeam reads entries 0 to 3 by index.
	/// </summary>
	public List<Health> hpMembers;
	public float timeChainExplode;

	[Header("Shoot Settings -----------")]
	public Transform leftSpawn;
	public Transform rightSpawn;
	public string bulletTag;
	public float timeToNextShoot;
	float elapsedTimeShoot;
	bool StartShooting;
	public float minTime;
	public float maxTime;
	bool activateOnce;

	public ParticleSystem shootFxLeft;
	public ParticleSystem shootFxRight;

	public ParticleSystem halfDamageSmoke;
	bool playOnce;
	float SmokeHalfHp;
	public Health hpScript;

	public AudioSource ShootSound;


	// Use this for initialization
	void Start () {
		// The threshold comes from the health at Start. Example: 40 HP gives 20, so smoke starts
		// at 20 or less.
		SmokeHalfHp = hpScript.CurrentHp / 2;
		// On any difficulty above 0, the Inspector interval bounds are replaced with random ones;
		// min stays below 3.3 and max at 3.5 or more, so min is always less than max.
		if (SettingsGamemanagger.Instance.gameDifficulty > 0) {
			minTime = Random.Range (1.5f, 3.3f);
			maxTime = Random.Range (3.5f, 5f);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if (startPatrol) {
			DistanceToNextPath = Vector3.Distance (transform.position, PathToFollow [currentPath].transform.position);
			transform.position = Vector3.MoveTowards (transform.position, PathToFollow [currentPath].position, Speed * Time.deltaTime);

			paths = PathToFollow.Count;

			// Within 0.2 units the ship moves to the next waypoint, wrapping after the last.
			// Example: with 4 waypoints the order is 0, 1, 2, 3, 0.
			if (DistanceToNextPath < 0.2f) {
				if (currentPath < PathToFollow.Count-1) {
					currentPath += 1;
				} else if (currentPath >= PathToFollow.Count-1) {
					currentPath = 0;
				}
			}


			// Shooting starts once, when currentPath first reaches 2, and continues after later
			// wraps to 0.
			if (currentPath > 1 && !activateOnce) {
				timeToNextShoot = Random.Range (minTime, maxTime);
				activateOnce = true;
				StartShooting = true;
			}


			if (StartShooting) {
				elapsedTimeShoot += Time.deltaTime;


				if (elapsedTimeShoot >= timeToNextShoot) {
					// The modulo keeps the time past the interval, so firing stays on its average
					// rate.
					elapsedTimeShoot %= timeToNextShoot;
					Shoot ();
				}
			}
		}

		if (hpScript.CurrentHp <= SmokeHalfHp && !playOnce) {
			playOnce = true;
			halfDamageSmoke.Play ();
		}
	}

	/// <summary>
	/// Called from RobotDeath when a group ship is destroyed.
	/// </summary>
	public void ActiveGroupCount(){
		master.ActiveShipsCount ();
		startPatrol = false;
		StartShooting = false;
		halfDamageSmoke.Stop ();

	}

	void Shoot(){
		if (!startPatrol) {
			return;
		}

		animLeft.SetBool ("shoot", true);
		animRight.SetBool ("shoot", true);
		// The pool may return null; each side is checked on its own, so one gun can fire without
		// the other.
		GameObject bullet = ObjectPooler.SharedInstance.GetPooledObject (bulletTag);

		if (bullet != null) {
			bullet.transform.position = leftSpawn.position;
			bullet.transform.rotation = leftSpawn.rotation;
			bullet.GetComponent<BulletJetMovement> ().hitboxOwner = gameObject;
			bullet.SetActive (true);
			shootFxLeft.Play ();
		}

		GameObject bullet2 = ObjectPooler.SharedInstance.GetPooledObject (bulletTag);
		if (bullet2 != null) {
			bullet2.transform.position = rightSpawn.position;
			bullet2.transform.rotation = rightSpawn.rotation;
			bullet2.GetComponent<BulletJetMovement> ().hitboxOwner = gameObject;
			bullet2.SetActive (true);
			shootFxRight.Play ();
		}

		float rand = Random.Range (0.8f, 1.1f);
		ShootSound.pitch = rand;
		ShootSound.Play ();

		// On difficulty 0 the interval picked when shooting began is kept.
		if (SettingsGamemanagger.Instance.gameDifficulty > 0) {
			timeToNextShoot = Random.Range (minTime, maxTime);
		}
		Invoke ("AnimationOff", 0.5f);
	}

	public void ReceiveData (string typeDamage, float damagePoints, GameObject damageOwner) {
		// The damage amount given here is replaced with 100000 for each member.
		StartCoroutine (DestroyAllTeam (typeDamage, 100000, damageOwner));
	}

	/// <summary>
	/// Members are hit one after another. Example: timeChainExplode 0.3 hits them at 0.3, 0.6, 0.9
	/// and 1.2 seconds.
	/// </summary>
	IEnumerator DestroyAllTeam(string typeDamage, float damagePoints, GameObject damageOwner) {
		yield return new  WaitForSeconds (timeChainExplode);
		hpMembers[0].ReceiveDamage (typeDamage, 100000, damageOwner);
		yield return new  WaitForSeconds (timeChainExplode);
		hpMembers[1].ReceiveDamage (typeDamage, 100000, damageOwner);
		yield return new  WaitForSeconds (timeChainExplode);
		hpMembers[2].ReceiveDamage (typeDamage, 100000, damageOwner);
		yield return new  WaitForSeconds (timeChainExplode);
		hpMembers[3].ReceiveDamage (typeDamage, 100000, damageOwner);
	}

	void AnimationOff(){
		animLeft.SetBool ("shoot", false);
		animRight.SetBool ("shoot", false);
	}
}

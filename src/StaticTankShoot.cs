/*
 * Fires a stationary tank's cannon from the object pool at an interval set by difficulty. Each
 * shot sends the head toward shootPos for timeBack seconds, then back toward normalPos for 0.2
 * seconds. Smoke starts once health falls to half its starting value. RobotDeath clears attack and
 * disables this component when the tank dies.
 */
using UnityEngine;

public class StaticTankShoot : MonoBehaviour {

	public bool attack;
	public string bulletTag;
	public Transform spawnerBullet;
	public float timeToShoot;
	private float elapsedToShoot;
	public ParticleSystem fireFx;
	public AudioSource shootSound;

	[Header("Tank Explode Settings -----------")]
	public GameObject tankHead;
	public Quaternion shootPos;
	public Quaternion normalPos;
	public float rotSpeed;
	bool animateHead;
	public float timeBack;
	float elapsedTimeBack;
	bool revertPos;
	float elapsedReverse;

	public ParticleSystem halfDamageSmoke;
	bool playOnce;
	float SmokeHalfHp;
	public Health hpScript;

	// Use this for initialization
	void Start () {
		// Difficulty 0, 1 and 2 give 4, 3 and 2 seconds; any other value keeps the Inspector
		// interval.
		if (SettingsGamemanagger.Instance.gameDifficulty == 0) {
			timeToShoot = 4.0f;
		}
		if (SettingsGamemanagger.Instance.gameDifficulty == 1) {
			timeToShoot = 3.0f;
		}
		if (SettingsGamemanagger.Instance.gameDifficulty == 2) {
			timeToShoot = 2.0f;
		}



		// The threshold comes from this object's own Health at Start, while Update compares it
		// against hpScript.
		SmokeHalfHp = GetComponent<Health>().CurrentHp / 2;
	}
	
	// Update is called once per frame
	void Update () {
		if (attack) {

			elapsedToShoot += Time.deltaTime;


			if (elapsedToShoot >= timeToShoot) {
				elapsedToShoot %= timeToShoot;
				ShootCanon ();
			}
		}

		if (animateHead) {
			// The head turns at rotSpeed*10 degrees per second toward the firing pose.
			float step = (rotSpeed * 10) * Time.deltaTime;
			tankHead.transform.rotation = Quaternion.RotateTowards (tankHead.transform.rotation, shootPos, step);
			elapsedTimeBack += Time.deltaTime;
			if (elapsedTimeBack >= timeBack)
			{
				animateHead = false;
				revertPos = true;
			}
		}

		if (revertPos) {
			float step = (rotSpeed * 10) * Time.deltaTime;
			tankHead.transform.rotation = Quaternion.RotateTowards (tankHead.transform.rotation, normalPos, step);

			elapsedReverse += Time.deltaTime;
			// The return phase stops after 0.2 seconds, whether or not the head has reached
			// normalPos.
			if (elapsedReverse > 0.2f) {
				revertPos = false;
			}
		}

		if (hpScript.CurrentHp <= SmokeHalfHp && !playOnce) {
			playOnce = true;
			halfDamageSmoke.Play ();
		}
	}

	void ShootCanon(){
		if (!attack) {
			return;
		}
		GameObject bullet = ObjectPooler.SharedInstance.GetPooledObject (bulletTag);
		// If the pool returns null, nothing else happens: no effect, no sound and no recoil; the
		// timer has already been reset.
		if (bullet != null) {
			bullet.transform.position = spawnerBullet.position;
			bullet.transform.rotation = spawnerBullet.rotation;
			bullet.GetComponent<BaseMgBullet> ().hitboxOwner = gameObject;
			bullet.SetActive (true);
			fireFx.Play ();
			// Resetting both timers restarts the recoil, even in the middle of a previous one.
			elapsedReverse = 0;
			elapsedTimeBack = 0;
			animateHead = true;
			shootSound.Play ();
		}
	}

}

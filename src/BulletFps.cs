/*
 * Moves a pooled projectile each frame toward a fixed point or, as a chaser, toward a moving
 * transform, and retires it by deactivating it rather than destroying it. A timer started on
 * enable ends its flight unless a trigger hit comes first. Hits on enemies, tanks or the floor
 * place a pooled impact effect and pass damage to any Health component. Hits on the two tagged
 * enemy projectile types damage those projectiles directly.
 */
using UnityEngine;

public class BulletFps : MonoBehaviour 
{
	[Header ("General Settings -----------")]
	public float bulletSpeed;
	public Vector3 targetPos;
	/// <summary>
	/// Set on enable and cleared on disable; both movement branches in Update run only while it is
	/// true.
	/// </summary>
	public bool go;
	public bool selfDeactivate;
	public float deactivateTime;
	public bool lookAtTarget;
	[Header ("Bullet Settings -----------")]
	public float Damage;
	public  string typeOfDamage;
	public string impactTag;
	[Header ("Chaser Settings -----------")]
	public bool isChaserBullet;
	public Transform targetChaser;
	

	void OnEnable()
	{
		go = true;

		// The timer restarts on each enable, so a reused pooled bullet gets a fresh lifetime;
		// every hit branch cancels it before deactivating.
		if (selfDeactivate)
		{Invoke ("Offf", deactivateTime);}
	}

	void Update()
	{
		if (go && !isChaserBullet)
		{
			// MoveTowards never overshoots: at bulletSpeed 50 and 0.02 s per frame it steps 1
			// unit, then halts on targetPos until the timer or a trigger disables it.
			transform.position = Vector3.MoveTowards(transform.position, targetPos, (bulletSpeed * Time.deltaTime));

			if (lookAtTarget)
			{transform.LookAt (targetPos);}
		}

		if (go && isChaserBullet)
		{
			// A chased transform that has been destroyed compares equal to null, so the chaser
			// falls back to flying at targetPos.
			if (targetChaser==null)
			{
				transform.position = Vector3.MoveTowards(transform.position, targetPos, (bulletSpeed * Time.deltaTime));
				
				if (lookAtTarget)
				{transform.LookAt (targetPos);}
			}

			if (targetChaser!=null)
			{
				transform.position = Vector3.MoveTowards(transform.position, targetChaser.position, (bulletSpeed * Time.deltaTime));
				
				if (lookAtTarget)
				{transform.LookAt (targetChaser);}
			}
		}
	}

	void OnDisable()
	{
		go = false;
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Enemy" || other.tag == "Tank")
		{
			CancelInvoke("Offf");

			GameObject ImpactFx = ObjectPooler.SharedInstance.GetPooledObject(impactTag);
			if (ImpactFx != null) 
			{
				ImpactFx.transform.position = transform.position;
				ImpactFx.SetActive(true);
			}
			
			Health healthScript = other.GetComponent<Health>();
			if (healthScript != null)
			{healthScript.ReceiveDamage(typeOfDamage,Damage,gameObject);}

			gameObject.SetActive(false);
		}

		if (other.tag == "Floor")
		{
			CancelInvoke("Offf");

			GameObject ImpactFx = ObjectPooler.SharedInstance.GetPooledObject(impactTag);
			if (ImpactFx != null) 
			{
				ImpactFx.transform.position = transform.position;
				ImpactFx.SetActive(true);
			}
			
			Health healthScript = other.GetComponent<Health>();
			if (healthScript != null)
			{healthScript.ReceiveDamage(typeOfDamage,Damage,gameObject);}
			gameObject.SetActive(false);
		}

		if (other.tag == "PoisonBulletFps")
		{
			CancelInvoke("Offf");

			other.GetComponent<AlienSt3Bullet3d>().GetDamage (Damage);
			
			gameObject.SetActive(false);
		}

		if (other.tag == "MissileBulletFps")
		{
			CancelInvoke("Offf");

			other.GetComponent<RobotSt3MisileFps>().GetDamage (Damage);
			
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Called by name through Invoke and CancelInvoke, so renaming the method breaks the lifetime
	/// timer.
	/// </summary>
	void Offf()
	{
		CancelInvoke("Offf");

		gameObject.SetActive (false);
	}
}

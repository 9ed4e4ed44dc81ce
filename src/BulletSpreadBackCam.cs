/*
 * Flies a pooled projectile straight ahead with no target, and otherwise shares BulletFps's
 * lifetime timer and hit handling. Each frame Translate moves it bulletSpeed * Time.deltaTime
 * along its own local forward axis, so the direction is fixed by the rotation it has when it is
 * enabled. There is no movement flag; Update runs only while the object is active.
 */
using UnityEngine;

public class BulletSpreadBackCam : MonoBehaviour {

	[Header ("General Settings -----------")]
	public float bulletSpeed;
	public bool selfDeactivate;
	public float deactivateTime;
	[Header ("Bullet Settings -----------")]
	public float Damage;
	public  string typeOfDamage;
	public string impactTag;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{transform.Translate(0,0,(bulletSpeed * Time.deltaTime));}

	/// <summary>
	/// The timer restarts on every enable, so a reused pooled bullet gets its full deactivateTime
	/// again.
	/// </summary>
	void OnEnable()
	{
		if (selfDeactivate)
		{Invoke ("Offf", deactivateTime);}
	}
	
	void OnTriggerEnter (Collider other)
	{
		// Each hit branch cancels the pending Offf call before deactivating, so a later reuse
		// cannot be switched off by the previous flight's timer.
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

		// Enemy projectiles take Damage directly instead of going through Health, and no impact
		// effect is placed.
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
	/// Called by name through Invoke, so renaming it breaks the self-deactivation timer.
	/// </summary>
	void Offf()
	{
		CancelInvoke("Offf");
		
		gameObject.SetActive (false);
	}
}

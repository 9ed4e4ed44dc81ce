/*
 * Applies Damage to the two tagged enemy projectile types each time one enters this trigger.
 */
using UnityEngine;

public class FlameShotFpsDamage : MonoBehaviour 
{
	public float Damage;

	void OnTriggerEnter (Collider other)
	{
		if (other.tag == "PoisonBulletFps")
		{
			other.GetComponent<AlienSt3Bullet3d>().GetDamage (Damage);
		}

		if (other.tag == "MissileBulletFps")
		{
			other.GetComponent<RobotSt3MisileFps>().GetDamage (Damage);
		}
	}
}

/*
 * Deals 1000 Fire damage to a Player's Health on every physics step it stays in the trigger,
 * attributed to hitboxOwner.
 */
using UnityEngine;

public class flameEnemy : MonoBehaviour
{
	public GameObject hitboxOwner;

	private void OnTriggerStay(Collider other)
	{
		if (other.tag == "Player")
		{
			Health healthScript = other.GetComponent<Health>();
			if (healthScript != null)
			{
				healthScript.ReceiveDamage("Fire", 1000f, hitboxOwner);
			}
		}
	}
}

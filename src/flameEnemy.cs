using UnityEngine;

/// <summary>
/// Deals 1000 fire damage to a player every physics step it stays inside, with no cooldown.
/// </summary>
public class flameEnemy : MonoBehaviour
{
	public GameObject hitboxOwner;

	private void OnTriggerStay(Collider other)
	{
		if (other.tag == "Player")
		{
			Health component = other.GetComponent<Health>();
			if (component != null)
			{
				component.ReceiveDamage("Fire", 1000f, hitboxOwner);
			}
		}
	}
}

/*
 * Moves the object forward along its facing at a constant speed.
 */
using UnityEngine;

public class UfoBulletMovement : MonoBehaviour
{
	private void Update()
	{
		transform.position += transform.forward * Time.deltaTime * this.speed;
	}

	public float speed;
}

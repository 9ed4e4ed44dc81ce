/*
 * Moves this object toward a fixed point at a constant speed each frame.
 */
using UnityEngine;

public class FakeShipSpace : MonoBehaviour
{
	private void Update()
	{
		transform.position = Vector3.MoveTowards(transform.position, this.target, this.speed * Time.deltaTime);
	}

	public float speed;

	public Vector3 target;
}

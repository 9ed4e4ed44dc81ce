/*
 * Spins a model each frame about whichever local axes are switched on, each at its own speed in
 * degrees per second.
 */
using UnityEngine;

public class SelfRotate : MonoBehaviour
{
	private void Update()
	{
		if (this.rotateX)
		{
			// Each axis is rotated separately, so enabling two axes applies two successive
			// rotations.
			this.modelRotate.transform.Rotate(this.speedX * Time.deltaTime, 0f, 0f);
		}
		if (this.rotateY)
		{
			this.modelRotate.transform.Rotate(0f, this.speedY * Time.deltaTime, 0f);
		}
		if (this.rotateZ)
		{
			this.modelRotate.transform.Rotate(0f, 0f, this.speedZ * Time.deltaTime);
		}
	}

	public GameObject modelRotate;

	public float speedX;

	public float speedY;

	public float speedZ;

	public bool rotateX;

	public bool rotateY;

	public bool rotateZ;
}

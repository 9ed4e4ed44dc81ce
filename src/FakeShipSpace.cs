using UnityEngine;

public class FakeShipSpace : MonoBehaviour
{
	private void Update()
	{
		base.transform.position = Vector3.MoveTowards(base.transform.position, this.target, this.speed * Time.deltaTime);
	}

	public float speed;

	public Vector3 target;
}

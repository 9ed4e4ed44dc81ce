/*
 * Moves a projectile forward along its local Z and drags a separately parented hitbox along with
 * it. Start unparents childHitbox and passes it the owner; on every enable and every frame the
 * hitbox is snapped to this position and given a fixed rotation, or bazookaRot for bazooka shots.
 */
using UnityEngine;

public class BulletJetMovement : MonoBehaviour
{
	public float speed;

	public float myZSpawnPos;

	public GameObject hitboxOwner;

	public GameObject childHitbox;

	public BulletJetHitbox hitboxScript;

	public bool bazookaBullet;

	public Vector3 bazookaRot;

	private void Start()
	{
		// Once unparented, the hitbox keeps its own world rotation regardless of how the
		// projectile turns.
		childHitbox.transform.parent = null;
		hitboxScript.hitboxOwner = hitboxOwner;
	}

	private void OnEnable()
	{
		childHitbox.SetActive(true);
		if (!bazookaBullet)
		{
			childHitbox.transform.eulerAngles = new Vector3(90f, 180f, 0f);
		}
		if (bazookaBullet)
		{
			childHitbox.transform.eulerAngles = bazookaRot;
		}
		childHitbox.transform.position = transform.position;
	}

	private void Update()
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		transform.Translate(0f, 0f, speed * Time.deltaTime);
		childHitbox.transform.position = transform.position;
		if (!bazookaBullet)
		{
			childHitbox.transform.eulerAngles = new Vector3(90f, 180f, 0f);
		}
		if (bazookaBullet)
		{
			childHitbox.transform.eulerAngles = bazookaRot;
		}
	}

	/// <summary>
	/// Resetting bazookaBullet makes the next reuse default to the fixed rotation.
	/// </summary>
	private void OnDisable()
	{
		bazookaBullet = false;
	}
}

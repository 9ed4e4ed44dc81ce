/*
 * Drives a player's flamethrower each frame. It copies aiming and stance flags from moveScript,
 * sets the fire particle speed and shape direction, then casts one damage ray. Side-view levels
 * cast from rayOrig toward one of three end points chosen by look direction and movement;
 * back-camera levels cast between two points snapped to a crouch or stand height. While isShooting
 * is set and the ray hits an enemy-type collider, damage is applied every nextHitTimer seconds and
 * the player's fire-damage audio flag is set.
 */
using UnityEngine;

public class FlameShot : MonoBehaviour
{
	public int PlayerId;

	public PlayerMovement moveScript;

	public bool lookUp;

	public bool lookCamera;

	public bool neutral;

	public bool crouch;

	[Header("General Settings -----------")]
	public float Damage;

	public string typeOfDamage;

	public GameObject hitboxOwner;

	[Header("Direction Settings -----------")]
	public float frontDirValueY;

	public float UpDirValueY;

	public float DownDirValueX;

	public float LerpDirSpeedY;

	public float LerpDirSpeedX;

	public ParticleSystem fireFx;

	[Header("Raycast Settings -----------")]
	public Transform rayOrig;

	public Transform rayEnd;

	public Transform rayEndFrontMovement;

	public Transform rayEndFrontStatic;

	public Transform rayEndDown;

	public float DistanceToCheck;

	public bool lookLeft;

	public GameObject referenciaX;

	public bool isBackCamLevel;

	[Header("Damage Settings -----------")]
	public bool isShooting;

	private float elapsedTimeToDamage;

	public float nextHitTimer;

	public LayerMask myLayerMask;

	[Header("Raycast BackCam Settings----")]
	public Transform rayBackCamOrigin;

	public Transform rayBackEnding;

	public float CrouchYPos;

	public float StandYPos;

	private void Update()
	{
		// FireControl runs first because it refreshes lookCamera and crouch, which the ray methods
		// read.
		isBackCamLevel = moveScript.backCamLevel;
		FireControl();
		if (isBackCamLevel)
		{
			RayCamBackControl();
		}
		if (!isBackCamLevel)
		{
			RaycastControl();
		}
	}

	[System.ObsoleteAttribute]
	private void FireControl()
	{
		lookCamera = moveScript.lookCamera;
		lookUp = moveScript.LookUp;
		crouch = moveScript.buffCrouch;
		ParticleSystem.ShapeModule shape;
		if (isBackCamLevel)
		{
			ParticleSystem.MainModule mainModule = fireFx.main;
			mainModule.startSpeed = 9f;
		}
		if (!isBackCamLevel)
		{
			ParticleSystem.MainModule mainModule2 = fireFx.main;
			mainModule2.startSpeed = 4f;
		}
		shape = fireFx.shape;
		// Later assignments win: when lookUp and lookCamera are both set, the downward rotation
		// from lookCamera is kept.
		if (!lookCamera && !lookUp)
		{
			shape.rotation = new Vector3(0f, frontDirValueY, 0f);
		}
		if (lookUp)
		{
			shape.rotation = new Vector3(0f, UpDirValueY, 0f);
		}
		if (lookCamera)
		{
			shape.rotation = new Vector3(DownDirValueX, frontDirValueY, 0f);
		}
	}

	private void RaycastControl()
	{
		neutral = moveScript.neutral;
		lookLeft = moveScript.lookLeft;
		// The down end point is placed relative to referenciaX: standing still it sits 1.35 right
		// and 3 below; while moving it sits 4 below, and 2 right when facing left or 1.5 left
		// otherwise.
		if (lookCamera)
		{
			rayEnd = rayEndDown;
			if (neutral)
			{
				rayEndDown.transform.position = new Vector3(referenciaX.transform.position.x + 1.35f, referenciaX.transform.position.y - 3f, rayEndDown.position.z);
			}
			if (!neutral)
			{
				if (lookLeft)
				{
					rayEndDown.transform.position = new Vector3(referenciaX.transform.position.x + 2f, referenciaX.transform.position.y - 4f, rayEndDown.position.z);
				}
				if (!lookLeft)
				{
					rayEndDown.transform.position = new Vector3(referenciaX.transform.position.x - 1.5f, referenciaX.transform.position.y - 4f, rayEndDown.position.z);
				}
			}
		}
		// neutral overrides the lookCamera choice, so aiming down while standing still uses the
		// static front end point.
		if (neutral)
		{
			rayEnd = rayEndFrontStatic;
		}
		if (!lookCamera && !neutral)
		{
			rayEnd = rayEndFrontMovement;
		}
		RaycastHit hitInfo;
		Vector3 direction = rayEnd.transform.position - rayOrig.transform.position;
		direction = direction.normalized;
		// The ray length is the distance between the two points, so moving an end point also
		// changes the reach.
		DistanceToCheck = Vector3.Distance(rayOrig.position, rayEnd.position);
		Debug.DrawRay(rayOrig.transform.position, direction * DistanceToCheck, Color.red);
		if (Physics.Raycast(rayOrig.position, direction, out hitInfo, DistanceToCheck, myLayerMask) && isShooting && (hitInfo.transform.tag == "Enemy" || hitInfo.transform.tag == "Tank" || hitInfo.transform.tag == "Zombie"))
		{
			// Time accumulates only on frames where the ray hits an enemy-type target while
			// shooting; losing the target pauses the count but does not reset it.
			elapsedTimeToDamage += Time.deltaTime;
			if (elapsedTimeToDamage >= nextHitTimer)
			{
				// Modulo keeps the overshoot: with nextHitTimer 0.25 and 0.27 accumulated, 0.02
				// carries into the next interval.
				elapsedTimeToDamage %= nextHitTimer;
				Health healthScript = hitInfo.transform.gameObject.GetComponent<Health>();
				if (healthScript != null)
				{
					healthScript.ReceiveDamage(typeOfDamage, Damage, hitboxOwner);
					MasterAudio.AudioResources.FireDamaging[PlayerId] = true;
				}
			}
		}
	}

	private void RayCamBackControl()
	{
		// Both ray points share one height, so the back-camera ray stays level at CrouchYPos or
		// StandYPos.
		if (crouch)
		{
			rayBackEnding.transform.position = new Vector3(rayBackEnding.transform.position.x, CrouchYPos, rayBackEnding.transform.position.z);
			rayBackCamOrigin.transform.position = new Vector3(rayBackCamOrigin.transform.position.x, CrouchYPos, rayBackCamOrigin.transform.position.z);
		}
		if (!crouch)
		{
			rayBackEnding.transform.position = new Vector3(rayBackEnding.transform.position.x, StandYPos, rayBackEnding.transform.position.z);
			rayBackCamOrigin.transform.position = new Vector3(rayBackCamOrigin.transform.position.x, StandYPos, rayBackCamOrigin.transform.position.z);
		}
		RaycastHit hitInfo;
		Vector3 direction = rayBackEnding.transform.position - rayBackCamOrigin.transform.position;
		direction = direction.normalized;
		DistanceToCheck = Vector3.Distance(rayBackCamOrigin.position, rayBackEnding.position);
		Debug.DrawRay(rayBackCamOrigin.transform.position, direction * DistanceToCheck, Color.yellow);
		if (Physics.Raycast(rayBackCamOrigin.position, direction, out hitInfo, DistanceToCheck, myLayerMask) && isShooting && (hitInfo.transform.tag == "Enemy" || hitInfo.transform.tag == "Tank" || hitInfo.transform.tag == "Zombie"))
		{
			elapsedTimeToDamage += Time.deltaTime;
			if (elapsedTimeToDamage >= nextHitTimer)
			{
				elapsedTimeToDamage %= nextHitTimer;
				Health healthScript = hitInfo.transform.gameObject.GetComponent<Health>();
				if (healthScript != null)
				{
					healthScript.ReceiveDamage(typeOfDamage, Damage, hitboxOwner);
					MasterAudio.AudioResources.FireDamaging[PlayerId] = true;
				}
			}
		}
	}
}

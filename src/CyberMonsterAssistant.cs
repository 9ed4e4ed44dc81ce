/*
 * Keeps a list of players seen by a trigger sensor and their horizontal distances each frame. It
 * also exposes attack hooks: a pooled bullet shot, front and back hitbox toggles, and a random
 * sword sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class CyberMonsterAssistant : MonoBehaviour {

	public CyberMonsterMove moveScript;
	public List<GameObject> playersOnSensor;
	[Header ("Attack Settings -----------")]
	public Transform spawnerBullet;
	public string bulletTag;
	public GameObject hitboxAttack;
	public GameObject hitboxAttackBack;
	public ParticleSystem shootFx;
	public float distp1;
	public float distp2;

	public CrazyDoctorWatch doctorScriptttt;

	[Header ("Audio Settings -----------")]
	public AudioSource shootSound;
	public AudioSource swordSound;
	public List<AudioClip> swordClips;
	
	// Update is called once per frame
	void Update () 
	{
		// distp1 and distp2 follow list order, so index 0 is the first player to enter. Each keeps
		// its last value if the list shrinks.
		if(playersOnSensor.Count > 0)
		{
			distp1 = Mathf.Abs(transform.position.x - playersOnSensor[0].transform.position.x);
		}
		if(playersOnSensor.Count > 1)
		{
			distp2 = Mathf.Abs(transform.position.x - playersOnSensor[1].transform.position.x);
		}
	}


	void OnTriggerStay(Collider other)
	{
		if(other.tag == "Player")
		{
			// OnTriggerStay fires every physics step while a player is inside, so the Contains
			// check keeps each player listed once. Only OnDisable empties the list.
			if(!playersOnSensor.Contains(other.gameObject))
			{
				playersOnSensor.Add(other.gameObject);
			}
		}
	}

	void OnDisable()
	{
		playersOnSensor.Clear();
	}

	public void ShootBullet()
	{
		// A null from the pool skips the whole shot, including its sound and effect.
		GameObject bullet= ObjectPooler.SharedInstance.GetPooledObject(bulletTag);
		if(bullet != null)
		{
			bullet.transform.position = spawnerBullet.transform.position;
			bullet.transform.rotation = spawnerBullet.transform.rotation;
			// These fields are set before SetActive, so the bullet already has them when its
			// enable callbacks run.
			BaseMgBullet b = bullet.GetComponent<BaseMgBullet>();
			b.isMutantBullet = true;
			b.doctorScript = doctorScriptttt;
			b.hitboxOwner = gameObject;
			bullet.SetActive(true);
			shootSound.Play ();
			shootFx.Play();
			
		}
	}

	public void HitboxOnFront()
	{
		hitboxAttack.SetActive(true);
	}
	public void HitboxOffFront()
	{
		hitboxAttack.SetActive(false);
	}
	public void HitboxOnBack()
	{
		hitboxAttackBack.SetActive(true);
	}
	public void HitboxOffBack()
	{
		hitboxAttackBack.SetActive(false);
	}
	
	public void SwordPlay()
	{
		// The integer Random.Range excludes its maximum, so with three clips the index is 0, 1 or
		// 2.
		int clip = Random.Range(0,swordClips.Count);
		swordSound.clip = swordClips[clip];
		swordSound.Play();
	}
}

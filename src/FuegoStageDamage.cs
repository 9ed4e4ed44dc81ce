/*
 * Fire area that damages each unshielded player, enemy or zombie once per stay. A target is added
 * to burnedPlayers when hit and can only be hit again after leaving the trigger. Burning an enemy
 * sets enemyBurned, which makes OnDisable clear fire audio slot 2 and stop the fire sound;
 * disabling also empties the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class FuegoStageDamage : MonoBehaviour
{
	public List<GameObject> burnedPlayers;

	public float Damage;

	public string typeOfDamage;

	public bool enemyBurned;

	public bool isCrazyDoctorMutant;

	public CrazyDoctorWatch doctorScript;

	private void OnTriggerStay(Collider other)
	{
		if (other.tag == "Player" || other.tag == "Enemy" || other.tag == "Zombie")
		{
			Health healthScript = other.GetComponent<Health>();
			if (!healthScript.shieldOn && !burnedPlayers.Contains(other.gameObject))
			{
				burnedPlayers.Add(other.gameObject);
				healthScript.ReceiveDamage(typeOfDamage, Damage, gameObject);
				if (other.tag == "Enemy")
				{
					enemyBurned = true;
				}
				if (isCrazyDoctorMutant && other.tag == "Player")
				{
					doctorScript.Laugh();
				}
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (burnedPlayers.Contains(other.gameObject))
		{
			burnedPlayers.Remove(other.gameObject);
		}
	}

	private void OnDisable()
	{
		if (enemyBurned)
		{
			MasterAudio.AudioResources.FireDamaging[2] = false;
			MasterAudio.AudioResources.StopFireDamage();
			enemyBurned = false;
		}
		burnedPlayers.Clear();
	}
}

/*
 * Fires one pooled bullet at a player: with one ship it aims at that ship, and with two it picks
 * one at random. The spawner transform is only turned to get the aim rotation; the bullet starts
 * at this object's position.
 */
using System;
using System.Collections.Generic;
using static MasterAudio;
using UnityEngine;

public class UfoSniper : MonoBehaviour
{
	public void Shoot()
	{
		this.CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
		// With no ship in the scene there is no target, so nothing is fired.
		if (this.CurrentPlayers.Count < 1)
		{
			return;
		}
		if (this.CurrentPlayers.Count == 1)
		{
			this.spawner.LookAt(this.CurrentPlayers[0].transform.position);
			GameObject pooledObject = ObjectPooler.SharedInstance.GetPooledObject(this.bulletTag);
			if (pooledObject != null)
			{
				pooledObject.transform.position = transform.position;
				pooledObject.transform.rotation = this.spawner.rotation;
				// The bullet is taken from the pool and placed even when the shooter is dead, but
				// it is only activated and the sound played if it is alive.
				if (!this.hpScript.isDead)
				{
					pooledObject.SetActive(true);
					this.sniperAudio.Play();
				}
			}
		}
		if (this.CurrentPlayers.Count == 2)
		{
			// Range with int bounds excludes the top, giving 0 to 99, so values below 50 and those
			// at 50 or above each cover half.
			int randomPlayer = UnityEngine.Random.Range(0, 100);
			if (randomPlayer < 50)
			{
				this.spawner.LookAt(this.CurrentPlayers[0].transform.position);
				GameObject pooledObject = ObjectPooler.SharedInstance.GetPooledObject(this.bulletTag);
				if (pooledObject != null)
				{
					pooledObject.transform.position = transform.position;
					pooledObject.transform.rotation = this.spawner.rotation;
					if (!this.hpScript.isDead)
					{
						pooledObject.SetActive(true);
						this.sniperAudio.Play();
					}
				}
			}
			if (randomPlayer >= 50)
			{
				this.spawner.LookAt(this.CurrentPlayers[1].transform.position);
				GameObject pooledObject = ObjectPooler.SharedInstance.GetPooledObject(this.bulletTag);
				if (pooledObject != null)
				{
					pooledObject.transform.position = transform.position;
					pooledObject.transform.rotation = this.spawner.rotation;
					if (!this.hpScript.isDead)
					{
						pooledObject.SetActive(true);
						this.sniperAudio.Play();
					}
				}
			}
		}
	}

	public Transform spawner;

	public string bulletTag;

	public ShipHealth hpScript;

	public AudioSource sniperAudio;

	public List<GameObject> CurrentPlayers = new List<GameObject>();
}

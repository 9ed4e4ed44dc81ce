/*
 * Activates the starting wave timeOn seconds after Start. Once DoorDestroyed is called, it checks
 * every second for objects tagged Zombie and releases the camera when none remain.
 */
using UnityEngine;
using System.Collections.Generic;

public class PortonManagger : MonoBehaviour {

	public List<GameObject> StartWave;
	public float timeOn;
	public CamPlataforma camScript;
	public List<GameObject> CurrentEnemies = new List<GameObject>();
	// Use this for initialization
	void Start () {
		Invoke ("EnemiesOn", timeOn);
	}
	
	void EnemiesOn()
	{
		foreach(GameObject enemy in StartWave)
		{
			// Once unparented, enemies no longer move with this object or go inactive along with
			// it.
			enemy.transform.parent = null;
			enemy.SetActive(true);
		}
	}

	public void DoorDestroyed()
	{
		InvokeRepeating ("CheckEnemies", 1f, 1f);
	}

	void CheckEnemies()
	{
		CurrentEnemies = new List<GameObject>( 
			GameObject.FindGameObjectsWithTag ("Zombie"));

		if(CurrentEnemies.Count < 1)
		{
			camScript.underControl = false;
			camScript.StaticWave = false;
			CancelInvoke ("CheckEnemies");
		}
	}
}

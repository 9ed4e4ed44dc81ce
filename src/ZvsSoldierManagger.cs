/*
 * Opens two gates, then runs a mixed soldier and zombie wave. The Start lists hold the active
 * enemies and the Post lists hold reserves. CheckEnemiesLife, polled every 0.1 seconds from 6
 * seconds on, replaces each defeated starter with the next reserve. Once all four lists are empty,
 * Update sets allenemiesDefeated, and the poll then counts inactive allEnemies entries to release
 * the camera and deactivate this object.
 */
using UnityEngine;
using System.Collections.Generic;
public class ZvsSoldierManagger : MonoBehaviour {

	[Header ("General Settings -----------")]
	public GameObject rejaLeft;
	public GameObject rejaRight;
	public List<Transform> rejasFinalPos;
	public float rejasSpeed;
	public bool moveRejas;
	public float timeToMove;
	public AudioSource openSound;
	public AudioSource gogogoSound;
	[Header ("Zombie Settings -----------")]
	public List<GameObject> zombiesEnemiesStart;
	public List<GameObject> zombiesEnemiesPost;
	[Header ("Soldier Settings -----------")]
	public List<GameObject> soldiersEnemiesStart;
	public List<GameObject> soldiersEnemiesPost;

	[Header ("Check Enemies Settings -----------")]
	public bool startedWave;
	public List<GameObject> allEnemies;
	public int enemiesDefeated;
	public bool allenemiesDefeated;
	public CamPlataforma camScript;
	public bool allSoldiersDefeated;
	public bool allZombiesDefeated;
	void Start () {
		// Unparenting keeps the enemies from going inactive when this object deactivates itself at
		// the end.
		foreach(GameObject ze in zombiesEnemiesStart)
		{
			ze.transform.parent = null;
		}
		foreach(GameObject ze in zombiesEnemiesPost)
		{
			ze.transform.parent = null;
		}
		foreach(GameObject se in soldiersEnemiesStart)
		{
			se.transform.parent = null;
		}
		foreach(GameObject se in soldiersEnemiesPost)
		{
			se.transform.parent = null;
		}
		Invoke ("Move",timeToMove);
		InvokeRepeating ("CheckEnemiesLife", 6f,0.1f);

		// Easy difficulty removes the first four soldier reserves, zombie starters 5 then 4, and
		// the first three zombie reserves. Removing 5 first keeps index 4 on the same object. This
		// runs before StartWave, so trimmed enemies are never activated.
		if(SettingsGamemanagger.Instance.gameDifficulty == 0)
		{
			//easy
			soldiersEnemiesPost.Remove(soldiersEnemiesPost[0]);
			soldiersEnemiesPost.Remove(soldiersEnemiesPost[0]);
			soldiersEnemiesPost.Remove(soldiersEnemiesPost[0]);
			soldiersEnemiesPost.Remove(soldiersEnemiesPost[0]);
		
			zombiesEnemiesStart.Remove(zombiesEnemiesStart[5]);
			zombiesEnemiesStart.Remove(zombiesEnemiesStart[4]);
			zombiesEnemiesPost.Remove(zombiesEnemiesPost[0]);
			zombiesEnemiesPost.Remove(zombiesEnemiesPost[0]);
			zombiesEnemiesPost.Remove(zombiesEnemiesPost[0]);
		}
	}
	

	void Update () 
	{
		if(moveRejas)
		{
			rejaLeft.transform.position = Vector3.MoveTowards(rejaLeft.transform.position, rejasFinalPos[0].position, rejasSpeed * Time.deltaTime);
			rejaRight.transform.position = Vector3.MoveTowards(rejaRight.transform.position, rejasFinalPos[1].position, rejasSpeed * Time.deltaTime);

			// Both gates must arrive exactly. Then the go sound plays and the wave starts half a
			// second later.
			if(rejaLeft.transform.position == rejasFinalPos[0].position && rejaRight.transform.position == rejasFinalPos[1].position)
			{
				gogogoSound.Play();
				moveRejas = false;
				Invoke ("StartWave", 0.5f);
			}
		}

		if(allSoldiersDefeated && allZombiesDefeated && startedWave)
		{
			if(soldiersEnemiesPost.Count <= 0 && soldiersEnemiesStart.Count <= 0 && zombiesEnemiesPost.Count <= 0 && zombiesEnemiesStart.Count <= 0)
			{
				allenemiesDefeated = true;
			}
		}

	}

	void CheckEnemiesLife()
	{
		// enemiesDefeated restarts at zero each poll, so it counts inactive allEnemies entries for
		// this tick only.
		enemiesDefeated = 0;
		if(startedWave)
		{
			for(int i = 0; i < soldiersEnemiesStart.Count; i++)
			{
				if(!soldiersEnemiesStart[i].activeInHierarchy)
				{
					// The first reserve is appended, activated and removed from the reserves, then
					// the defeated starter is removed. The newcomer sits at the end, where this
					// loop reaches it later.
					if(soldiersEnemiesPost.Count > 0)
					{
						soldiersEnemiesStart.Add(soldiersEnemiesPost[0]);
						soldiersEnemiesPost[0].SetActive(true);
						soldiersEnemiesPost.Remove(soldiersEnemiesPost[0]);
					}
				
					soldiersEnemiesStart.Remove(soldiersEnemiesStart[i]);

				}
			}
			// With no starters left, one reserve is still brought in. A side is marked defeated
			// only when its reserves are also empty.
			if(soldiersEnemiesStart.Count <= 0)
			{
				if(soldiersEnemiesPost.Count > 0)
				{
					soldiersEnemiesStart.Add(soldiersEnemiesPost[0]);
					soldiersEnemiesPost[0].SetActive(true);
					soldiersEnemiesPost.Remove(soldiersEnemiesPost[0]);
				}else
				{
					allSoldiersDefeated = true;
				}
			}

			for(int i = 0; i < zombiesEnemiesStart.Count; i++)
			{
				if(!zombiesEnemiesStart[i].activeInHierarchy)
				{
					if(zombiesEnemiesPost.Count > 0)
					{
						zombiesEnemiesStart.Add(zombiesEnemiesPost[0]);
						zombiesEnemiesPost[0].SetActive(true);
						zombiesEnemiesPost.Remove(zombiesEnemiesPost[0]);
					}
				
					zombiesEnemiesStart.Remove(zombiesEnemiesStart[i]);
				}
			}
				
			if(zombiesEnemiesStart.Count <= 0)
			{
				if(zombiesEnemiesPost.Count > 0)
				{
					zombiesEnemiesStart.Add(zombiesEnemiesPost[0]);
					zombiesEnemiesPost[0].SetActive(true);
					zombiesEnemiesPost.Remove(zombiesEnemiesPost[0]);
				}else
				{
					allZombiesDefeated = true;
				}
			}
		}

		if(allenemiesDefeated)
		{
			for(int i = 0; i < allEnemies.Count; i++)
			{
				if(!allEnemies[i].activeInHierarchy)
				{
					enemiesDefeated += 1;
					// Release needs at least 28 inactive entries in allEnemies.
					if(enemiesDefeated >= 28)
					{
						CancelInvoke("CheckEnemiesLife");
						camScript.StaticWave = false;
						camScript.underControl = false;
						this.gameObject.SetActive(false);
					}
				}
			}
		}
	}

	void Move()
	{
		openSound.Play();
		moveRejas = true;
	}

	/// <summary>
	/// Activates only the starter lists, since reserves wait for CheckEnemiesLife. startedWave is
	/// set last, which enables that polling.
	/// </summary>
	void StartWave()
	{
		print("start wave");
		foreach(GameObject ze in soldiersEnemiesStart)
		{
			ze.SetActive(true);
		}


		foreach(GameObject ze in zombiesEnemiesStart)
		{
			ze.SetActive(true);
		}
		
	
		startedWave = true;
	}
}

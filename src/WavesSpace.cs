/*
 * Plays a fixed timeline of enemy waves in one coroutine: it waits each entry of timesSpawnWaves
 * in turn and then enables, retunes or stops objects from spawnedObjects. Entry 4 must carry an
 * AsteroidsMaster, whose spawn interval is tightened, paused, turned off and later restarted
 * faster. The lists need at least thirteen times and ten objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WavesSpace : MonoBehaviour
{
	private void Start()
	{
		base.StartCoroutine("EnemiesSpawns");
	}

	private IEnumerator EnemiesSpawns()
	{
		// Each wait counts from the previous step, so the times are gaps: with 5 and 10, object 1
		// appears at 15 seconds.
		yield return new WaitForSeconds(this.timesSpawnWaves[0]);
		this.spawnedObjects[0].SetActive(true);
		yield return new WaitForSeconds(this.timesSpawnWaves[1]);
		this.spawnedObjects[1].SetActive(true);
		yield return new WaitForSeconds(this.timesSpawnWaves[2]);
		this.spawnedObjects[2].SetActive(true);
		yield return new WaitForSeconds(this.timesSpawnWaves[3]);
		this.spawnedObjects[3].SetActive(true);
		yield return new WaitForSeconds(this.timesSpawnWaves[4]);
		this.spawnedObjects[4].SetActive(true);
		yield return new WaitForSeconds(this.timesSpawnWaves[5]);
		// Narrowing the interval bounds makes the asteroid field spawn faster before it is
		// stopped.
		this.spawnedObjects[4].GetComponent<AsteroidsMaster>().minTime = 0.25f;
		this.spawnedObjects[4].GetComponent<AsteroidsMaster>().maxTime = 0.5f;
		yield return new WaitForSeconds(this.timesSpawnWaves[6]);
		this.spawnedObjects[4].GetComponent<AsteroidsMaster>().stopFight = true;
		yield return new WaitForSeconds(this.timesSpawnWaves[7]);
		this.spawnedObjects[5].SetActive(true);
		yield return new WaitForSeconds(this.timesSpawnWaves[8]);
		this.spawnedObjects[6].SetActive(true);
		// The asteroid spawner is hidden here and re-enabled later with settings restored.
		this.spawnedObjects[4].SetActive(false);
		yield return new WaitForSeconds(this.timesSpawnWaves[9]);
		this.spawnedObjects[7].SetActive(true);
		this.spawnedObjects[8].SetActive(true);
		yield return new WaitForSeconds(this.timesSpawnWaves[10]);
		this.spawnedObjects[4].GetComponent<AsteroidsMaster>().minTime = 0.05f;
		this.spawnedObjects[4].GetComponent<AsteroidsMaster>().maxTime = 0.2f;
		// stopFight is cleared before reactivation so the spawner does not start out stopped.
		this.spawnedObjects[4].GetComponent<AsteroidsMaster>().stopFight = false;
		this.spawnedObjects[4].SetActive(true);
		yield return new WaitForSeconds(this.timesSpawnWaves[11]);
		this.spawnedObjects[4].GetComponent<AsteroidsMaster>().stopFight = true;
		yield return new WaitForSeconds(this.timesSpawnWaves[12]);
		this.spawnedObjects[9].SetActive(true);
		yield break;
	}

	public List<GameObject> spawnedObjects;

	public List<float> timesSpawnWaves;
}

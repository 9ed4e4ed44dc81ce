/*
 * Plays a break-apart effect on enable: every part is placed at this object's position and shown,
 * then Update moves the first four toward their matching targets until Offf hides them after
 * timeOff. Asteroid explosions also play their own sound.
 */
using System.Collections.Generic;
using static MasterAudio;
using UnityEngine;

public class ExplotionUfo : MonoBehaviour
{
	private void OnEnable()
	{
		foreach (GameObject part in this.explotionParts)
		{
			part.transform.position = transform.position;
			part.SetActive(true);
		}
		this.moveParts = true;
		// Offf is invoked by name, so both spellings must match.
		Invoke("Offf", this.timeOff);
		if (this.imAsteroid)
		{
			AudioResources.AsteroidSpaceExplotion();
		}
	}

	private void Update()
	{
		if (this.moveParts)
		{
			// Update indexes four parts and four targets directly, so both lists need at least
			// four entries; a fifth part would appear but stay at the centre.
			this.explotionParts[0].transform.position = Vector3.MoveTowards(this.explotionParts[0].transform.position, this.explotionTarget[0].transform.position, this.speedMove * Time.deltaTime);
			this.explotionParts[1].transform.position = Vector3.MoveTowards(this.explotionParts[1].transform.position, this.explotionTarget[1].transform.position, this.speedMove * Time.deltaTime);
			this.explotionParts[2].transform.position = Vector3.MoveTowards(this.explotionParts[2].transform.position, this.explotionTarget[2].transform.position, this.speedMove * Time.deltaTime);
			this.explotionParts[3].transform.position = Vector3.MoveTowards(this.explotionParts[3].transform.position, this.explotionTarget[3].transform.position, this.speedMove * Time.deltaTime);
		}
	}

	private void Offf()
	{
		foreach (GameObject part in this.explotionParts)
		{
			part.SetActive(false);
		}
		// Clearing the flag stops Update from moving the hidden parts until the next enable.
		this.moveParts = false;
	}

	public List<GameObject> explotionParts;

	public List<Transform> explotionTarget;

	public float speedMove;

	public float timeOff;

	public bool moveParts;

	public bool imAsteroid;
}

/*
 * Sets up a group of path-following ships and tracks how many remain. Start places each ship at
 * the start position with the same index, appends the camera's Path1 waypoints to each ship, and
 * starts its patrol. ShipsStartPosition needs at least as many entries as theShips. Each ship loss
 * calls ActiveShipsCount, and the controller deactivates itself 4 seconds after the count reaches
 * zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShootingMassiveController : MonoBehaviour {
	
	public List<GameObject> theShips;
	public List<Transform> ShipsStartPosition;

	public CamAirPatternsData camScriptPatterns;

	public int activeShips;

	// Use this for initialization
	void Start () {
		camScriptPatterns = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<CamAirPatternsData> ();

		for (int i = 0; i < theShips.Count; i++) {
			theShips [i].transform.position = ShipsStartPosition [i].position;
		}

		foreach (GameObject s in theShips) {
			// Waypoints are appended, so any already in a ship's list come first.
			foreach (GameObject c in camScriptPatterns.Path1) {
				s.GetComponent<ShootJetPathFollow> ().PathToFollow.Add (c.transform);
			}
			s.GetComponent<ShootJetPathFollow> ().startPatrol = true;

		}



	
		activeShips = theShips.Count;

	}

	/// <summary>
	/// Example: with 3 ships, the third call brings the count to 0 and schedules ControllerOff.
	/// </summary>
	public void ActiveShipsCount(){
		activeShips -= 1;
		if (activeShips < 1) {
			Invoke ("ControllerOff", 4f);
		}
	}

	void ControllerOff() {
		gameObject.SetActive (false);
	}
}

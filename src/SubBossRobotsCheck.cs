/*
 * Starting 7 seconds after Start, checks every half second whether both robots are inactive. When
 * they are, it frees the camera, stops polling and deactivates itself.
 */
using UnityEngine;

public class SubBossRobotsCheck : MonoBehaviour {

	public GameObject blueRobot;
	public GameObject redRobot;
	public CamPlataforma camScript;
	// Use this for initialization
	void Start () {
		InvokeRepeating ("Started", 7f, 0.5f);
	}
	void Started()
	{
		print ("chequeando");
		if(!blueRobot.activeInHierarchy && !redRobot.activeInHierarchy)
		{
			//last enemies not call boss
			camScript.underControl = false;
			camScript.StaticWave = false;
			CancelInvoke ("Started");
			this.gameObject.SetActive(false);
			print ("ROBOTS DEFEATED");
		}
	}
	
}

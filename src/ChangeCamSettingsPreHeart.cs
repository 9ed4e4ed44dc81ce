/*
 * Handles a drop in the stage before the heart area. On camera sensor entry it fixes the camera's
 * minimum X at 153, takes a snapshot of the active players and starts watching in Update. When the
 * camera falls below cameraLowLevel, it stops Y following and moves any player still above
 * yToCheck to (155, -3). It then slides the camera to (153, -6.5) at speedResolveCam and
 * deactivates itself. ChangeCamSettings3St5 can clear resolveCam and disable this component before
 * it finishes.
 */
using System.Collections.Generic;
using UnityEngine;


public class ChangeCamSettingsPreHeart : MonoBehaviour
{
    public GameObject Camara;
    public CamPlataforma camScript;
    public List<GameObject> CurrentPlayers;
    public float yToCheck;
    public bool test;
    public float yp1;
    public float yp2;
    public float cameraLowLevel;
    public bool resolveCam;
    private Vector3 newYPos;
    public float speedResolveCam;
    // Update is called once per frame
    private void Update()
    {
        if (test)
        {
            // Reading index 0 needs at least one active player at trigger time; yp1 and yp2 only
            // record heights and are not used for decisions.
            yp1 = CurrentPlayers[0].transform.position.y; ;
            if (CurrentPlayers.Count > 1)
            {
                yp2 = CurrentPlayers[1].transform.position.y;
            }




            // The !resolveCam guard makes this block run once, so players are moved only on the
            // first low frame.
            if (Camara.transform.position.y < cameraLowLevel && !resolveCam)
            {
                camScript.followYaxis = false;
                resolveCam = true;
                foreach (GameObject player in CurrentPlayers)
                {
                    if (player.transform.position.y > yToCheck)
                    {
                        // Keeps each player's Z and places them at the fixed landing spot.
                        player.transform.position = new Vector3(155f, -3f, player.transform.position.z);
                    }
                }
                

            }
            if (resolveCam)
            {
                newYPos = new Vector3(153f, -6.5f, Camara.transform.position.z);


                Camara.transform.position = Vector3.MoveTowards(Camara.transform.position, newYPos, speedResolveCam * Time.deltaTime);
                // Exact equality works because MoveTowards lands exactly on the target on its
                // final step.
                if (Camara.transform.position == newYPos)
                {
                    test = false;
                    this.gameObject.SetActive(false);
                }
            }
        }
    }



    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "SensorCam")
        {
            camScript.minCamXposition = 153f;
            CurrentPlayers = new List<GameObject>();
            CurrentPlayers.AddRange(GameObject.FindGameObjectsWithTag("Player"));
            test = true;
            GetComponent<BoxCollider>().enabled = false;
        }
    }
}

/*
 * Manages a fall section of the stage. On camera sensor entry it sets the camera's minimum X to
 * 72, takes a snapshot of the players tagged Player and starts watching. When the camera drops
 * below cameraLowLevel, it stops Y following and moves any player above yToCheck to (73.9, -4). It
 * also turns off groundOff and activates the cocoons. The camera then moves straight down to Y
 * -4.6, and on arrival the low death hitbox is enabled and this object deactivates.
 */
using System.Collections.Generic;
using UnityEngine;


public class ChangeCamSettingsSt5 : MonoBehaviour
{
    public GameObject Camara;
    public CamPlataforma camScript;
    public GameObject lowHitboxDeath;
    public List<GameObject> CurrentPlayers;
    public float yToCheck;
    public GameObject groundOff;
    public bool test;
    public float yp1;
    public float yp2;
    public float cameraLowLevel;
    /// <summary>
    /// Private, so it starts false and only Update sets it, which makes the drop setup below happen
    /// once.
    /// </summary>
    private bool resolveCam;
    private Vector3 newYPos;
    public float speedResolveCam;
    public List<GameObject> cocoons;
    // Update is called once per frame
    private void Update()
    {
        if(test)
        {
            // Index 0 needs at least one active player found at trigger time.
            yp1 = CurrentPlayers[0].transform.position.y;;
            if(CurrentPlayers.Count > 1)
            {
                yp2 = CurrentPlayers[1].transform.position.y;
            }
            
            


            if (Camara.transform.position.y < cameraLowLevel && !resolveCam)
            {
                camScript.followYaxis = false;
                resolveCam = true;
                foreach (GameObject player in CurrentPlayers)
                {
                    if(player.transform.position.y > yToCheck)
                    {
                        // Keeps each player's Z and drops them onto the fixed point at the bottom
                        // of the fall.
                        player.transform.position = new Vector3(73.9f, -4f, player.transform.position.z);
                    }                  
                }
                groundOff.SetActive(false);
                foreach (GameObject cocoon in cocoons)
                {
                    cocoon.SetActive(true);
                }
                
            }
            if(resolveCam)
            {
                // Rebuilt every frame from the camera's current X and Z, so only the Y value is
                // driven toward -4.6.
                newYPos = new Vector3(Camara.transform.position.x, -4.6f, Camara.transform.position.z);

                Camara.transform.position = Vector3.MoveTowards(Camara.transform.position, newYPos, speedResolveCam * Time.deltaTime);
                if(Camara.transform.position == newYPos)
                {
                    // The death hitbox is switched on only after the camera has settled, so it is
                    // inactive while the camera is still moving.
                    lowHitboxDeath.SetActive(true);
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
            camScript.minCamXposition = 72f;
            CurrentPlayers = new List<GameObject>();
            CurrentPlayers.AddRange(GameObject.FindGameObjectsWithTag("Player"));
            test = true;
            GetComponent<BoxCollider>().enabled = false;
        }
    }
}

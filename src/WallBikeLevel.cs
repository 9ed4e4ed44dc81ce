/*
 * Barrier that a player bike can crash into. On contact with an unshielded, living player it
 * spawns an impact, deals damage, and from then on drags that player's rider and bike behind it.
 * Update also plays a one-time warning when the camera gets close. The wall deactivates once it
 * falls leftDistance behind the camera.
 */
using static MasterAudio;
using System.Collections.Generic;
using UnityEngine;

public class WallBikeLevel : MonoBehaviour
{
    public GameObject mainCamera;
    
    public float Damage;
    public string typeOfDamage;
    public string impactTag;
    public bool camHoleDeath;
    public GameObject hitboxOwner;
    public float leftDistance;
    public List<GameObject> players;
    public float difference;
    public float ridePushSpeed;
    public float riderSpeedback;
    [Header("Alert Settings -----------")]
    public float distanceXtoCamera;
    public BarrierSounds myAlert;
    public float distanceAlert;
    bool alerted;
    public bool alertLow;

    [Header("signs data Settings -----------")]
    public bool one;
    public bool two;
    public bool three;


    void Update()
    {

        // Captured riders and bikes are unparented first, so if they are children of this wall
        // they stay active when it is switched off.
        if(transform.position.x < mainCamera.transform.position.x - leftDistance)
        {

            if (players.Count > 0)
            {
                foreach (GameObject yo in players)
                {
                    yo.transform.parent = null;
                }
            }
            

            gameObject.SetActive(false);
        }

        if (players.Count > 0)
        {
            foreach (GameObject playerOf in players)
            {
                // Pins each captured rider and bike a fixed gap behind the wall on x, keeping
                // their own y and z; with the wall at x 100 and difference 2, they sit at x 98.
                Vector3 newPos = new Vector3(transform.position.x - difference, playerOf.transform.position.y, playerOf.transform.position.z);
                playerOf.transform.position = newPos;
            }
        }

        //alert ----
        if (!alerted && myAlert != null)
        {
            distanceXtoCamera = Mathf.Abs(mainCamera.transform.position.x - transform.position.x);
            // The alert fires once, when the camera is within distanceAlert on x from either side;
            // alerted stays set until ResetWall.
            if (distanceXtoCamera <= distanceAlert)
            {
                if (alertLow)
                {
                    myAlert.PlayLowBarrier(one, two, three);
                }
                else
                {
                    myAlert.PlayBigBarrier(one, two);
                }

                alerted = true;
            }
        }
    }


    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Health healthScript = other.GetComponent<Health>();


            if (healthScript != null)
            {
                // Shielded or already dead players pass through without damage or capture.
                if (!healthScript.shieldOn && !healthScript.dead)
                {
                    GameObject newGo = ObjectPooler.SharedInstance.GetPooledObject(impactTag);
                    if (newGo != null)
                    {
                        newGo.transform.position = transform.position;
                        newGo.SetActive(true);

                        

                        MasterAudio.AudioResources.PlayBigExplotionImpact();
                    }

                    healthScript.ReceiveDamage(typeOfDamage, Damage, hitboxOwner);

                    // The captured rider and bike are dragged by Update from now on, and the death
                    // script receives this wall's push and back speeds.
                    players.Add(other.gameObject.GetComponent<playerBikeHitbox>().rider);
                    players.Add(other.gameObject.GetComponent<playerBikeHitbox>().bike);
                    other.GetComponent<playerBikeHitbox>().deathScript.ridePushSpeed = ridePushSpeed;
                    other.GetComponent<playerBikeHitbox>().deathScript.riderBackSpeed = riderSpeedback;

                }


        
            }
        }

        // A Finish trigger releases every captured player.
        if (other.tag == "Finish")
        {
            players.Clear();
        }

        
    }

    public void ResetWall()
    {
        alerted = false;
    }

}

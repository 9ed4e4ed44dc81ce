/*
 * Takes manual control of the camera for the heart boss area. On sensor entry it locks the
 * camera's minimum X at its current position, marks it under control and stops Y following. It
 * also readies the heart sound, hides the mouth feeders and shuts down the pre-heart script if one
 * is assigned. Update then glides the camera to camPos. On arrival it can enable the heart boss,
 * then switches the camera to a static wave and releases control.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChangeCamSettings3St5 : MonoBehaviour
{
    public CamPlataforma camScript;
    public Vector3 camPos;
    public float speed;
    public bool controlCamera;

    public bool spawnHeart;
    public HeartBossSt5 heartScript;
    public HeartSound heartSoundd;
    public GameObject deathFallHitbox;
    public List<GameObject> mouthFeeders;

    public ChangeCamSettingsPreHeart preheartScript;
    // Update is called once per frame
    void Update()
    {
        if (controlCamera)
        {
            // MoveTowards never overshoots and returns the target exactly once the remaining
            // distance fits within one step (speed times deltaTime), so the equality check below
            // is reached.
            camScript.gameObject.transform.position = Vector3.MoveTowards(camScript.gameObject.transform.position, camPos, speed * Time.deltaTime);

            if(camScript.gameObject.transform.position == camPos)
            {
                if(spawnHeart)
                {
                    heartScript.enabled = true;
                }
                camScript.StaticWave = true;
                camScript.underControl = false;
                controlCamera = false;
            }
        }      
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "SensorCam")
        {
            // Pinning the minimum X at the current position stops the camera from scrolling back
            // left of where the trigger was hit.
            camScript.minCamXposition = camScript.gameObject.transform.position.x;
            camScript.underControl = true;
            controlCamera = true;
            camScript.followYaxis = false;
            GetComponent<BoxCollider>().enabled = false;
            heartSoundd.ready = true;
            foreach (GameObject feeder in mouthFeeders)
            {
                feeder.SetActive(false);
            }

            // Stopping the pre-heart script here keeps both scripts from moving the same camera at
            // once.
            if(preheartScript != null)
            {
                preheartScript.resolveCam = false;
                preheartScript.enabled = false;
            }

        }
    }

    
        
    
}

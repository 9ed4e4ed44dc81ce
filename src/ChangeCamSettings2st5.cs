/*
 * A one-shot camera trigger. When the sensor enters, it can enable the HelperCamSt5 sensor, sets
 * the camera's minimum X to minCamX and turns on Y following. It sets both the current and the
 * original Y distance above to 2.4, then disables its collider and itself.
 */
using UnityEngine;

public class ChangeCamSettings2st5 : MonoBehaviour
{
    public CamPlataforma camScript;
    public float minCamX;
    public bool usingSensor;
    public HelperCamSt5 sensor;
    private void OnTriggerEnter(Collider other)
    {       
        if (other.tag == "SensorCam")
        {
            if(usingSensor)
            {
                sensor.enabled = true;
            }
            camScript.minCamXposition = minCamX;
            camScript.followYaxis = true;
            GetComponent<BoxCollider>().enabled = false;
            camScript.YdistanceAbove = 2.4f;
            camScript.YdistanceOriginalValue = 2.4f;
            this.enabled = false;
        }
    }
}

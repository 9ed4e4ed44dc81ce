/*
 * When the camera sensor enters, this turns on Y-axis following for the camera. It then disables
 * its own box collider and this component so it acts only once.
 */
using UnityEngine;

public class CamFixY : MonoBehaviour
{
    public CamPlataforma camScript;
    public float minCamX;
    private void OnTriggerEnter(Collider other)
    {
        
        if(other.tag == "SensorCam")
        {
            camScript.followYaxis = true;
            GetComponent<BoxCollider>().enabled = false;
            this.enabled = false;
        }
    }
}

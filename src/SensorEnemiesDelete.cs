/*
 * Waits until the camera is exactly at the target position, then deactivates each listed object
 * and this object once.
 */
using UnityEngine;

public class SensorEnemiesDelete : MonoBehaviour
{
    public GameObject theCamera;
    public Transform camTarget;

    public System.Collections.Generic.List<GameObject> deleteObjects;
    bool one;

    private void Update()
    {
        if (theCamera.transform.position == camTarget.position && !one)
        {
            one = true;
            foreach (GameObject deleteit in deleteObjects)
            {
                deleteit.SetActive(false);
            }
            this.gameObject.SetActive(false);
                                  
        }
    }
}

/*
 * Watches the main camera's X position against an ordered list of thresholds, and each time one is
 * crossed, switches runCanvas on after that threshold's delay.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraGo : MonoBehaviour
{
    public List<bool> boolList = new List<bool>();
    public Transform mainCamPos;
    public List<float> camPosition;
    public List<float> timeToActivate;
    public int currentCamPos;

    public GameObject runCanvas;

    public float myX;

    void Update()
    {

        myX = mainCamPos.position.x;


        // camPosition, boolList and timeToActivate are read at the same index, so all three need
        // an entry per threshold; the bool marks a threshold as fired so it triggers once.
        if(mainCamPos.position.x >= camPosition[currentCamPos] && boolList [currentCamPos] == false )
        {
            boolList[currentCamPos] = true;
            Invoke("CanvasOn", timeToActivate[currentCamPos]); //code to call after some time

            // The index stops at the last threshold, and once that one has fired nothing more
            // happens.
            if(currentCamPos < camPosition.Count - 1)
            {
                currentCamPos++;
            }
            
        }
    }

    private void CanvasOn()
    {
        runCanvas.SetActive(true);

        print("the canvas on");
    }

}

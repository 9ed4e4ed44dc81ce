/*
 * Waits until canvasObj is inactive, then enables menuScript and disables itself so the check
 * stops.
 */
using UnityEngine;

public class CheckRwdCanvas : MonoBehaviour
{

    public GameObject canvasObj;
    public MainMenu menuScript;
    // Update is called once per frame
    void Update()
    {

        if (!canvasObj.activeInHierarchy)
        {
            menuScript.enabled = true;
            this.enabled = false;
        }

    }
}

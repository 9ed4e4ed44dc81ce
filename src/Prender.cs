/*
 * Each H key press moves Object to origPos and activates it, so the same object can be placed
 * again as often as needed.
 */
using UnityEngine;

public class Prender : MonoBehaviour
{
    public GameObject Object;
    public Transform origPos;
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.H))
        {
            Object.transform.position = origPos.position;
            Object.SetActive(true);
        }
            
    }
}

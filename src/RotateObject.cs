/*
 * Spins childObj about its local z axis at rotSpeed×100 degrees per second and re-activates it on
 * each enable.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{
    public GameObject childObj;
    public float rotSpeed;

    private void OnEnable() 
    {
        childObj.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if(childObj!=null)
        {
            childObj.transform.Rotate(0,0,rotSpeed*100*Time.deltaTime);
        }
    }
}

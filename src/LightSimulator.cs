/*
 * Scrolls two light objects along their own x axes every frame. Each one is moved back to
 * rightPosX once its world x drops to minPos or lower, keeping its y and z, so the pair loops
 * without end.
 */
using UnityEngine;

public class LightSimulator : MonoBehaviour
{
    public GameObject lightsObj;

    public GameObject lightsObjb;


    public float minPos;
    public float rightPosX;
    public float speed;

    // Update is called once per frame
    void Update()
    {
        lightsObj.transform.Translate(speed * Time.deltaTime, 0, 0);
        lightsObjb.transform.Translate(speed * Time.deltaTime, 0, 0);
        // Each object is checked on its own, so the two can wrap on different frames.
        if(lightsObj.transform.position.x <= minPos){
            lightsObj.transform.position = new Vector3(rightPosX, lightsObj.transform.position.y, lightsObj.transform.position.z);
        }
        if(lightsObjb.transform.position.x <= minPos){
            lightsObjb.transform.position = new Vector3(rightPosX, lightsObjb.transform.position.y, lightsObjb.transform.position.z);
        }
    }
}

/*
 * Moves this object in a straight line toward camOrigPos at speed units per second until it lands
 * exactly there, because MoveTowards reaches the target once it is within one step.
 */
using UnityEngine;

public class Stage8CamRepos : MonoBehaviour
{
    public float speed;
    public Vector3 camOrigPos;

    // Update is called once per frame
    void Update()
    {
        if (transform.position != camOrigPos)
        {
           transform.position = Vector3.MoveTowards(transform.position, camOrigPos, speed * Time.deltaTime);
        }
    }
}

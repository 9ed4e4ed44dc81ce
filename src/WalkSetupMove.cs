/*
 * Moves the object along its local negative x axis at speed units per second.
 */
using UnityEngine;

public class WalkSetupMove : MonoBehaviour
{
    public float speed;

    void Update()
    {

        transform.Translate(-speed * Time.deltaTime, 0, 0);
    }
}

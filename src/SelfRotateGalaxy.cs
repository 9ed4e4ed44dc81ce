/*
 * Orbits this object around a fixed world point, the center its box collider had at start, about
 * the world Z axis.
 */
using UnityEngine;

public class SelfRotateGalaxy : MonoBehaviour
{
    public Vector3 targetValues;
    public float rotSpeed;
    public float yValue;
    public float zValue;

    public BoxCollider bc;

    private void Start()
    {
        targetValues = bc.bounds.center;
    }

    void Update()
    {
        // Turns rotSpeed degrees per second. The pivot was captured once, so later collider
        // movement does not shift it.
        transform.RotateAround(targetValues, Vector3.forward, rotSpeed * Time.deltaTime);
    }
}

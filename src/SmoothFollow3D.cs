/*
 * Each frame, moves this object a fraction speed*deltaTime of its remaining distance to target, so
 * it slows as it closes in.
 */
using UnityEngine;

public class SmoothFollow3D : MonoBehaviour
{
    public Transform target;
    public float speed = 1f; 

    private void Update()
    {
        transform.position = Vector3.Lerp(transform.position, target.position, speed * Time.deltaTime);
    }

}

using UnityEngine;

public class slowRot : MonoBehaviour
{
    public Transform target;
    public float turnSpeed = 0.01f;

    private Quaternion rotGoal;  // rotation that we want to slowly rotate towards
    private Vector3 direction;  // Direction to the axis we have set

    private void Update()
    {
        direction = (target.position - transform.position).normalized;
        rotGoal = Quaternion.LookRotation(direction);
        // turnSpeed is a fixed fraction per frame, not scaled by time: 0.01 closes 1% of the
        // remaining angle each frame.
        transform.rotation = Quaternion.Slerp(transform.rotation, rotGoal, turnSpeed);
    }
}

using UnityEngine;

/// <summary>
/// Moves straight at target at a constant speed, without rotating and without stopping logic.
/// </summary>
public class FakeMissilesToTarget : MonoBehaviour
{
    public Transform target;
    public float Speed;

    // Update is called once per frame
    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, target.position, Speed * Time.deltaTime);
    }
}

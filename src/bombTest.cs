using UnityEngine;

/// <summary>
/// Measures the x distance to target each frame and only stores it; bomb is not used here.
/// </summary>
public class bombtest : MonoBehaviour
{
    public GameObject bomb;
    public float xDistanceToTarget;
    public Transform target;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        xDistanceToTarget = Mathf.Abs(target.transform.position.x - transform.position.x);
    }
}

using UnityEngine;

public class LookAtAim : MonoBehaviour
{
    public Transform target;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Turns toward target every frame.
        transform.LookAt(target);
    }
}

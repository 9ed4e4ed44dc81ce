using UnityEngine;

public class RaycastTest : MonoBehaviour
{
    public Transform orig;
    public Transform goal;
    public float DistanceToCheck;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
         Vector3 direction = goal.transform.position - orig.transform.position;
         // Normalizing makes the drawn length equal DistanceToCheck, e.g. targets 10 apart with
         // DistanceToCheck 4 draws 4 units.
         direction = direction.normalized;

         // The line shows only in the Scene view for one frame.
         Debug.DrawRay(orig.transform.position,direction * DistanceToCheck , Color.red);
    }

    
}

/*
 * Draws blue editor gizmo lines joining each child's world position to the next child's, in
 * hierarchy order.
 */
using UnityEngine;

public class CCLines : MonoBehaviour
{
    [HideInInspector]
    public Transform[] RoutePoints;

    private void Awake()
    {
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    //Lines
    private void OnDrawGizmos()
    {
        Vector3 lastPosition = Vector3.zero;
        Vector3 thisPosition = Vector3.zero;

        for (var i = 0; i < transform.childCount; i++)
        {
            thisPosition = transform.GetChild(i).transform.position;

            // A previous point at exactly the world origin counts as none, so no line leaves a
            // child placed at (0,0,0).
            if (lastPosition != Vector3.zero)
            {
                Gizmos.color = Color.blue;
                Gizmos.DrawLine(thisPosition, lastPosition);
            }

            lastPosition = thisPosition;
        }
    }
}

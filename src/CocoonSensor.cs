/*
 * Once per second, starting after one second, measures the horizontal distance between the camera
 * and this object. Once the camera is within distanceToAttack, it sets canAttack on every listed
 * FlyMovement, cancels the repeat and disables itself, so this happens only once.
 */
using System.Collections.Generic;
using UnityEngine;

public class CocoonSensor : MonoBehaviour
{
    public GameObject mainCam;
    public float distanceToAttack;
    public float currentDistance;
    public List<FlyMovement> flyScripts;

    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("AttackControl", 1f, 1f);
    }
    void AttackControl()
    {
        currentDistance = Mathf.Abs(mainCam.transform.position.x - transform.position.x);
        if(currentDistance <= distanceToAttack)
        {
            foreach (FlyMovement flyScript in flyScripts)
            {
                flyScript.canAttack = true;
            }
            CancelInvoke();
            enabled = false;
        }
    }
}

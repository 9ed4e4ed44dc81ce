/*
 * Moves the object along a chain of cubic Bezier curves, one per routes entry, each built from the
 * positions of that route's first four children. Update starts GoByTheRoute whenever
 * coroutineAllowed is true. The coroutine clears the flag, so only one curve runs at a time. After
 * the last route, the object can activate myFire and then deactivates itself, and OnDisable
 * rewinds progress so the next enable starts again from route 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FollowRoute : MonoBehaviour
{
    [SerializeField] Transform[] routes;

    int routeToGo;

    float tParam;

    Vector3 objectPosition;

    public float speedModifier;
    public bool coroutineAllowed;

    public GameObject myFire;
    public bool projLev;

    void Start()
    {
        routeToGo = 0;
        tParam = 0f;
        coroutineAllowed = true;
    }

    private void Update()
    {   
        if(coroutineAllowed)
        {
            StartCoroutine(GoByTheRoute(routeToGo));
        }
    }

    private IEnumerator GoByTheRoute(int routeNum)
    {
        coroutineAllowed = false;

        // Control points are read once when a curve starts, so moving them partway through takes
        // effect only on the next route.
        Vector3 p0 = routes[routeNum].GetChild(0).position;
        Vector3 p1 = routes[routeNum].GetChild(1).position;
        Vector3 p2 = routes[routeNum].GetChild(2).position;
        Vector3 p3 = routes[routeNum].GetChild(3).position;

        while(tParam < 1)
        {
            // Progress is scaled by speedModifier; for example, 0.5 takes about 2 s per curve.
            tParam += Time.deltaTime * speedModifier;

            // Cubic Bezier weights sum to 1: t = 0 gives p0, t = 1 gives p3, and p1 and p2 only
            // shape the curve between them.
            objectPosition = Mathf.Pow(1-tParam, 3f) * p0 + 3f * Mathf.Pow(1 - tParam,2)*tParam*p1 + 3f * (1-tParam) * Mathf.Pow(tParam,2) * p2 
                +Mathf.Pow(tParam, 3f)*p3;

            transform.position = objectPosition;

            yield return new WaitForEndOfFrame();
        }

        tParam = 0f;

        routeToGo += 1;

        if(routeToGo > routes.Length-1)
        {
            if(projLev)
            {
                myFire.SetActive(true);
            }

            gameObject.SetActive(false);
        }

        coroutineAllowed = true;
    }

    private void OnDisable()
    {
        routeToGo = 0;
        tParam = 0f;
        coroutineAllowed = true;
    }
}

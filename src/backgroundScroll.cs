/*
 * Holds the objects to scroll, the scroll points and per-stage speeds. Start sets scrollSpeed to
 * the first stage speed, so stageSpeed needs at least one entry, and Update does no work.
 */
using System.Collections.Generic;
using UnityEngine;

public class backgroundScroll : MonoBehaviour
{
    public List<GameObject> objToScroll;
    public List<Transform> scrollPoints;
    public float scrollSpeed;

    public List<float> stageSpeed;
    public Transform endPoint;

    void Start()
    {
        scrollSpeed = stageSpeed[0];
    }

    // Update is called once per frame
    void Update()
    {
    }
}

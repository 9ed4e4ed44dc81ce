// Stand-in for the beam laser effect (no line is drawn): on/off state and the beam's two ends, with timed switch-off.
using System.Collections;
using UnityEngine;

public class LaserScript : MonoBehaviour
{
    public GameObject endPoint;
    public float disableDelay;

    private bool laserOn;
    private Vector3 startPosition;
    private Vector3 endPosition;
    private int switchCount;

    public bool IsLaserOn
    {
        get { return laserOn; }
    }

    public Vector3 StartPosition
    {
        get { return startPosition; }
    }

    public Vector3 EndPosition
    {
        get { return endPosition; }
    }

    // Turns the beam on for duration seconds.
    public void ShootLaser(float duration)
    {
        EnableLaser();
        DisableLaserCaller(duration);
    }

    // Turning the beam on cancels any switch-off still pending from an earlier DisableLaserCaller.
    public void EnableLaser()
    {
        switchCount++;
        laserOn = true;
        UpdateLaser();
    }

    // The beam runs from this object to endPoint (or is zero-length when there is no end point).
    public void UpdateLaser()
    {
        startPosition = transform.position;
        endPosition = endPoint != null ? endPoint.transform.position : startPosition;
    }

    public void DisableLaserCaller(float delay)
    {
        if (delay <= 0f)
        {
            DisableLaser();
            return;
        }
        StartCoroutine(DisableAfter(delay, switchCount));
    }

    private void Update()
    {
        if (laserOn)
        {
            UpdateLaser();
        }
    }

    private IEnumerator DisableAfter(float delay, int count)
    {
        yield return new WaitForSeconds(delay);
        if (count == switchCount)
        {
            DisableLaser();
        }
    }

    private void DisableLaser()
    {
        switchCount++;
        laserOn = false;
    }
}

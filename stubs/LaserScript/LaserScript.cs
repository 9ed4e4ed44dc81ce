// Stand-in for the beam laser effect (no line is drawn): on/off state and the beam's end object, with timed switch-off.
using System.Collections;
using UnityEngine;

public class LaserScript : MonoBehaviour
{
    public GameObject endPoint;
    public float disableDelay;

    private bool laserOn;
    private int switchCount;

    public bool IsLaserOn
    {
        get { return laserOn; }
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
    }

    // Nothing is drawn, so there is no beam to move.
    public void UpdateLaser()
    {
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

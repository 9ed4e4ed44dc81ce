/*
 * Moves the object up and down to shake a menu camera. camSmallShake and camNormalShake each start
 * the Shake coroutine with their own duration and magnitude. Each frame, the coroutine steps
 * toward a point magnitude above or below the starting world Y, at lerpSpeed units per second. It
 * flips direction every timeToChangeDir seconds until duration has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CamShakeMainMenu : MonoBehaviour
{

    [Header("Shake Settings -----------")]

    public float timerSmall;

    [Header("Shake Settings -----------")]

    public float timerMid;

    /// <summary>
    /// These fields are shared by every running Shake. Starting a new shake therefore resets
    /// elapsedShake and the direction of any shake already in progress.
    /// </summary>
    private float elapsedShake;
    private float targetYposition;
    private Vector3 newYPos;
    public float lerpSpeed;

    private bool up;
    private float elapsedTimeUp;
    public float timeToChangeDir;

    public float smallMagnitude;
    public float midMagnitude;


    public void camSmallShake()
    {

        StartCoroutine(Shake(timerSmall, smallMagnitude));

    }

    public void camNormalShake()
    {

        StartCoroutine(Shake(timerMid, midMagnitude));

    }

    public IEnumerator Shake(float duration, float magnitude)
    {

        Vector3 originalPos = transform.localPosition;
        targetYposition = transform.position.y;
        this.elapsedShake = 0.0f;
        up = true;

        while (elapsedShake < duration)
        {

            Vector3 posUp = new Vector3(transform.position.x, targetYposition + magnitude, transform.position.z);
            Vector3 posDown = new Vector3(transform.position.x, targetYposition - magnitude, transform.position.z);

            if (up)
            {

                transform.position = Vector3.MoveTowards(transform.position, posUp, lerpSpeed * Time.deltaTime);
                elapsedTimeUp += Time.deltaTime;

                if (elapsedTimeUp >= timeToChangeDir)
                {
                    up = false;
                    elapsedTimeUp = 0;
                }

            }

            // This is a separate if, not an else. On the frame the up phase ends, the down step
            // also runs.
            if (!up)
            {

                transform.position = Vector3.MoveTowards(transform.position, posDown, lerpSpeed * Time.deltaTime);
                elapsedTimeUp += Time.deltaTime;

                if (elapsedTimeUp >= timeToChangeDir)
                {
                    up = true;
                    elapsedTimeUp = 0;
                }

            }

            elapsedShake += Time.deltaTime;

            yield return null;

        }

    }

}

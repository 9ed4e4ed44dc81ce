/*
 * Places a laser anchor each frame from the player's facing and stance, and runs the laser's hit
 * detection and timed damage. Update first casts two rays: one toward LaserEnd, which latches onto
 * whatever it hits and deals damage on a timer while LaserIsShooting, and one toward
 * defaultLaserEnd, which returns LaserEnd to the default once that path is clear. It then copies
 * stance flags from moveScript and moves this transform to CustomPoint, CustomPointDown or a spot
 * above the player. LaserLevel must be a valid index into LaserLength, LaserDamage and
 * MagneticDuration.
 */
using System.Collections.Generic;
using UnityEngine;

public class LaserZvalue : MonoBehaviour
{
    public int PlayerId;

    public int LaserLevel;
    public List<float> LaserLength;
    public List<float> LaserDamage;
    public List<float> MagneticDuration;
    public bool LaserIsShooting;
    public GameObject hitboxOwner;

    [Header("General Settings -----------")]
    public GameObject Player;
    public PlayerMovement moveScript;
    public bool lookUp;
    public bool lookLeft;
    public bool lookCamera;
    public bool buffCrouch;
    public bool mashedUp;
    public Transform CustomPoint; 
    public Transform CustomPointDown;
    public Transform CustomUpReference;
    public bool ControllerGrounded;

    [Header("Laser length Settings -----------")]
    public float XposNeutral;
    public float XposDown; 
    public float YDownPos;  


    [Header("Buff Settings -----------")]
    public bool usedLookCamera;
    public bool usedLookUp;
    private float elapsedBuffUp;
    public float UpBuffLimit;
    public float elapsedLookCamera;
    public float lookCamLimit;


    [Header("Attack Settings -----------")]
    public Transform LaserEnd;
    public Transform RaycastStart;
    public float DistanceToCheck;
    public LaserScript laserScript;
    public LayerMask myLayerMask;

    private float elapsedTimeToDamage;
    public float nextHitTimer;

    public string typeDamage;

    public float elapsedResetTarget;
    public float resetTargetTime;
    public Transform defaultLaserEnd;

    void Start()
    {
        PlayerId = moveScript.playerId;
        // Read once here, so changing LaserLevel later does not change how long ResetRaycast
        // waits.
        resetTargetTime = MagneticDuration[LaserLevel];
    }

    // Update is called once per frame
    void Update()
    {
        // Both casts run before repositioning, so they use the end points from the previous frame;
        // ResetRaycast also overwrites the DistanceToCheck that RaycastData just wrote.
        RaycastData();
        ResetRaycast();

        LaserData(LaserLevel);

        lookLeft = moveScript.lookLeft;
        lookCamera = moveScript.lookCamera;
        lookUp = moveScript.LookUp;
        buffCrouch = moveScript.buffCrouch;
        ControllerGrounded = moveScript.ControllerGrounded;

        //CASOS BASE ***PROGRAMACION DEFENSIVA***
        if (lookUp == false && lookCamera == false && usedLookUp == false)
        {
            // Skipped while usedLookUp holds, so a released look-up keeps its placement for
            // UpBuffLimit seconds. Neutral moves CustomPoint later in this Update, so the position
            // copied here is the one computed the frame before.
            transform.position = CustomPoint.transform.position;
        }

        if (lookCamera == true)
        {
            if(ControllerGrounded == false)
            {
                transform.position = CustomPointDown.transform.position;
            }
        }

        if (mashedUp == true)
        {
            // Places the anchor above the player by laser length plus 1.3, e.g. length 4 puts it
            // 5.3 units above the player's origin, at CustomPoint's depth.
            transform.position = new Vector3(Player.transform.position.x, Player.transform.position.y + LaserLength[LaserLevel] + 1.3f , CustomPoint.transform.position.z);
        }

        if (lookUp == true)
        {
            // Only depth changes here; this runs after the mashed-up branch, so its z wins when
            // both apply.
            transform.position = new Vector3(transform.position.x, transform.position.y, CustomUpReference.transform.position.z);
        }

        if(lookCamera == false && lookUp == false)
        {
            Neutral();
        }

        if(lookCamera == true && ControllerGrounded == false)
        {
            LookDown();
        }

        if(lookUp == true)
        {
            usedLookUp = true;
        }

        if(usedLookUp == true)
        {
            elapsedBuffUp += Time.deltaTime;

            if (elapsedBuffUp >= UpBuffLimit)
            {
                // The modulo keeps the overshoot, e.g. limit 0.5 and elapsed 0.52 leaves 0.02
                // rather than zero.
                elapsedBuffUp %= UpBuffLimit;
                usedLookUp = false;
            }
        }


        if (lookCamera == true)
        {
            usedLookCamera = true;
            // Reset on every frame the input is held, so the lookCamLimit window counts from the
            // last frame of looking at the camera.
            elapsedLookCamera = 0;
        }

        if (usedLookCamera == true)
        {
            elapsedLookCamera += Time.deltaTime;

            if (elapsedLookCamera >= lookCamLimit)
            {
                elapsedLookCamera %= lookCamLimit;
                usedLookCamera = false;
            }

            // Pressing up inside that window sets mashedUp, which the next frame's placement at
            // the top of Update uses.
            if (lookUp == true)
            {
                mashedUp = true;
            }
        }

        if (mashedUp == true)
        {
            // Looking at the camera again cancels the mashed-up state; a grounded Neutral call
            // also clears it.
            if (lookCamera == true)
            {
                mashedUp = false;
            }
        }
    }

    /// <summary>
    /// Moves CustomPoint LaserLength ahead of the player in the facing direction, at z 0. When
    /// grounded it also ends the camera-look and mashed-up states, and crouching lowers the height
    /// from 1.3 to 1; in the air the height is always 1.3.
    /// </summary>
    private void Neutral()
    {
        if (ControllerGrounded == true)
        {
            usedLookCamera = false;
            mashedUp = false;
            elapsedLookCamera = 0;
            float yBuff;

            if (buffCrouch == true)
            {
                yBuff = 1;
            }
            else
            {
                yBuff = 1.3f;
            }

            if (lookLeft == false)
            {
                CustomPoint.transform.position = new Vector3(Player.transform.position.x + LaserLength[LaserLevel], Player.transform.position.y + yBuff, 0);
            }
            else
            {
                CustomPoint.transform.position = new Vector3(Player.transform.position.x - LaserLength[LaserLevel], Player.transform.position.y + yBuff, 0);
            }
        }


        if (ControllerGrounded == false)
        {
            if (lookLeft == false)
            {
                CustomPoint.transform.position = new Vector3(Player.transform.position.x + LaserLength[LaserLevel], Player.transform.position.y + 1.3f, 0);
            }
            else
            {
                CustomPoint.transform.position = new Vector3(Player.transform.position.x - LaserLength[LaserLevel], Player.transform.position.y + 1.3f, 0);
            }

        }
    }

    /// <summary>
    /// Puts CustomPointDown XposDown ahead in the facing direction and YDownPos below the player,
    /// at z 0; Update calls this only while airborne and looking at the camera.
    /// </summary>
    private void LookDown()
    {
        if (lookLeft == false)
        {
            CustomPointDown.transform.position = new Vector3(Player.transform.position.x + XposDown, Player.transform.position.y - YDownPos, 0);
        }
        else
        {
            CustomPointDown.transform.position = new Vector3(Player.transform.position.x - XposDown, Player.transform.position.y - YDownPos, 0);
        }
    }

    private void LaserData(int LaserLevel)
    {
        // Copied every frame so XposNeutral follows LaserLevel changes.
        XposNeutral = LaserLength[LaserLevel];
    }

    private void RaycastData()
    {
        RaycastHit hit;
        // Aimed from RaycastStart at the current LaserEnd, so once LaserEnd has latched onto a
        // target the ray keeps re-checking that target.
        Vector3 fwd = LaserEnd.transform.position - RaycastStart.transform.position;
        fwd = fwd.normalized;

        DistanceToCheck = Vector3.Distance(RaycastStart.position, LaserEnd.position);
        Debug.DrawRay(RaycastStart.transform.position, fwd * DistanceToCheck, Color.red);

        if (Physics.Raycast(RaycastStart.position, fwd, out hit, DistanceToCheck, myLayerMask))
        {
            if (LaserIsShooting == true)
            {
                // LaserEnd latches onto the hit object and laserScript.endPoint follows, until
                // ResetRaycast restores the default.
                LaserEnd = hit.transform;
                laserScript.endPoint = hit.transform.gameObject;
                elapsedTimeToDamage += Time.deltaTime;

                if (elapsedTimeToDamage >= nextHitTimer)
                {
                    // Damage ticks once per nextHitTimer seconds of continuous hitting; the modulo
                    // carries the overshoot into the next interval.
                    elapsedTimeToDamage %= nextHitTimer;

                    Health health = hit.transform.gameObject.GetComponent<Health>();
                    if (health != null)
                    {
                        // The per-player LaserDamaging flag is raised only when the target has a
                        // Health component.
                        MasterAudio.AudioResources.LaserDamaging[PlayerId] = true;
                        health.ReceiveDamage(typeDamage, LaserDamage[LaserLevel], hitboxOwner);
                    }
                }
            }

            if (LaserIsShooting == false)
            {
                // When shooting stops over a target, the damage timer, flag and big-laser sound
                // are cleared, but only if the flag was set.
                if (MasterAudio.AudioResources.LaserDamaging[PlayerId] == true)
                {
                    elapsedTimeToDamage = 0;
                    MasterAudio.AudioResources.LaserDamaging[PlayerId] = false;
                    MasterAudio.AudioResources.StopBigLaserSound();
                }
            }
        }
    }

    private void ResetRaycast()
    {
        RaycastHit hit2;
        Vector3 fwd2 = defaultLaserEnd.transform.position - RaycastStart.transform.position;
        fwd2 = fwd2.normalized;

        DistanceToCheck = Vector3.Distance(RaycastStart.position, defaultLaserEnd.position);
        Debug.DrawRay(RaycastStart.transform.position, fwd2 * DistanceToCheck, Color.blue);

        // Resetting happens only while nothing on myLayerMask lies between RaycastStart and
        // defaultLaserEnd.
        if (!Physics.Raycast(RaycastStart.position, fwd2, out hit2, DistanceToCheck, myLayerMask))
        {
            // While shooting, a latched target is released only after resetTargetTime seconds of
            // clear path; the timer is not cleared when the path is blocked again, so clear frames
            // add up.
            if (LaserEnd != defaultLaserEnd)
            {
                elapsedResetTarget += Time.deltaTime;

                if (elapsedResetTarget >= resetTargetTime)
                {
                    elapsedResetTarget %= resetTargetTime;
                    LaserEnd = defaultLaserEnd;
                    laserScript.endPoint = LaserEnd.transform.gameObject;
                    MasterAudio.AudioResources.LaserDamaging[PlayerId] = false;
                    MasterAudio.AudioResources.StopBigLaserSound();

                    if (elapsedTimeToDamage != 0)
                    {
                        elapsedTimeToDamage = 0;
                    }
                }
            }

            // Once shooting stops, the latch is dropped at once without waiting for the reset
            // timer.
            if (LaserIsShooting == false)
            {
                if(LaserEnd != defaultLaserEnd)
                {
                    LaserEnd = defaultLaserEnd;
                    laserScript.endPoint = LaserEnd.transform.gameObject;
                    MasterAudio.AudioResources.LaserDamaging[PlayerId] = false;
                    MasterAudio.AudioResources.StopBigLaserSound();

                    if(elapsedTimeToDamage != 0)
                    {
                        elapsedTimeToDamage = 0;
                    }
                }
            }
        }
    }

}

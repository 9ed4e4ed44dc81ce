/*
 * Runs a boss's attacks as coroutines that set animator bools, play clips picked from soundScript
 * and finally raise a flag that Update services each frame: moving along the waypoint or bullet
 * paths, or activating bombs at intervals. When that per-frame work ends, it clears its flag,
 * rewinds its index and starts a matching End coroutine by name. Time.timeScale is global state
 * shared across these methods: slow lowers it toward 0.5, recoverTime raises it to
 * normalGameSpeed, and isDead, set by StopAll, forces it back up to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using HighlightPlus;

public class BlueMutantAttacks : MonoBehaviour
{
    public Animator anim;
    public SetGameTime timeScript;
    public BossMutantSound soundScript;

    [Header("Special Move Settings -----------")]
    public Camera mainCamera;
    public SkinnedMeshRenderer matConteiner;
    public Material BrightMaterial;
    public Material normalMaterial;
    public float timeStopSpecial;
    public ParticleSystem atomicFx;
    public GameObject lightAtomic;
    public bool slow;
    public bool recoverTime;
    /// <summary>
    /// Speed that recoverTime ramps Time.timeScale back up to; Start sets it from timeScript
    /// according to turbo mode, overwriting any Inspector value.
    /// </summary>
    public float normalGameSpeed;
    /// <summary>
    /// Decrease of Time.timeScale per second while slow is set; each step uses Time.deltaTime,
    /// which is itself scaled, so the ramp slows as time slows.
    /// </summary>
    public float speedSlow;
    public float speedRecover;

    [Header("Waypoint Settings -----------")]
    public GameObject sphereFire;
    public List<Transform> waypointsPos;
    public int currentWaypoint;
    public float speedWaypoint;
    public bool moveOnWaypoints;
    public ParticleSystem fireStartFx;


    [Header("Bombs Settings -----------")]
    public Transform bombsStartPos;
    public List<GameObject> AllBombs;
    /// <summary>
    /// Bombs used by the current drop: AllBombs minus two removed at random, activated one by one
    /// and later detonated by ClockBombs.
    /// </summary>
    public List<GameObject> thisAttackBombs;
    public ParticleSystem handFx;
    public bool dropBombs;
    public float timeNextBomb;
    /// <summary>
    /// Seconds since the last bomb; the part past timeNextBomb is kept, so bomb spacing does not
    /// drift with frame length.
    /// </summary>
    float elapsedNextBomb;
    public int currentBomb;
    public TMP_Text clockText;

    [Header("Shoot Settings -----------")]
    public List<Transform> waypointsBullets;
    public int currentWaypointBullets;
    public float speedWaypointBullets;
    public bool moveOnWaypointsBullets;
    public RedMutantMove moveScript;
    public GameObject plattform;

    [Header("Bullets Settings -----------")]
    public List<GameObject> wave1Bullets;
    public List<GameObject> wave2Bullets;
    public List<GameObject> wave3Bullets;
    public List<GameObject> wave4Bullets;

    public CanvasGroup clockImg;
    public HighlightEffect highScript;
    public float clockSpeed;
    public bool imgOn;
    public bool imgOff;
    /// <summary>
    /// Set by StopAll; it blocks the slow and recovery ramps and makes Update force Time.timeScale
    /// back to 1.
    /// </summary>
    public bool isDead;
    public CanvasExtension imgExtension;

    void Start()
    {
        // The two checks are complementary, so exactly one assigns normalGameSpeed;
        // SettingsGamemanagger.Instance must exist when Start runs.
        if (SettingsGamemanagger.Instance.turboMode)
        {
            normalGameSpeed = timeScript.turboModeSpeed;
        }
        if (!SettingsGamemanagger.Instance.turboMode)
        {
            normalGameSpeed = timeScript.NormalModeSpeed;
        }
    }
    void Update()
    {
        if (moveOnWaypoints)
        {
            LoopPath();
        }

        if (dropBombs)
        {
            BombManaggement();
        }

        if (moveOnWaypointsBullets)
        {
            BulletsPath();
        }

        // Slow ramp: lowers Time.timeScale each frame and clears slow once it is at or below 0.5;
        // the last step can overshoot, e.g. 0.52 minus 2 × 0.02 gives 0.48.
        if(slow && !isDead)
        {
            if (Time.timeScale > 0.5f)
            {
                Time.timeScale -= speedSlow * Time.deltaTime;
            }
            if (Time.timeScale <= 0.5f)
            {
                slow = false;
            }
        }
        // Recovery ramp toward normalGameSpeed; the flag is cleared in the frame the target is
        // reached, and the last step may pass it, e.g. 0.98 plus 2 × 0.02 gives 1.02 when the
        // target is 1.
        if(recoverTime && !isDead)
        {
            if(Time.timeScale < normalGameSpeed)
            {
                Time.timeScale += speedRecover * Time.deltaTime;
                if(Time.timeScale >= normalGameSpeed)
                {
                    recoverTime = false;
                }
            }
        }
        if (imgOn)
        {
            clockImg.alpha += clockSpeed * Time.deltaTime;
            if (clockImg.alpha >= 1)
            {
                imgOn = false;
            }
        }
        if (imgOff)
        {
            clockImg.alpha -= clockSpeed * Time.deltaTime;
            if (clockImg.alpha <= 0)
            {
                imgOff = false;
            }
        }
        // Runs every frame after StopAll, so a slow left over from an interrupted SpecialMove
        // cannot keep the time scale below 1.
        if(isDead)
        {
            if (Time.timeScale < 1f)
            {
                Time.timeScale = 1f;
            }
        }
    }

    void LoopPath()
    {
        // MoveTowards never passes the target, so the exact equality check is reached on arrival;
        // waypointsPos must not be empty, or the index is out of range.
        transform.position = Vector3.MoveTowards(transform.position, waypointsPos[currentWaypoint].position, speedWaypoint * Time.deltaTime);
        if (transform.position == waypointsPos[currentWaypoint].position)
        {
            if (currentWaypoint < waypointsPos.Count)
            {
                currentWaypoint++;
            }
            // After the last waypoint the path stops, the index rewinds for the next run and
            // EndWaypoints is started by name.
            if (currentWaypoint >= waypointsPos.Count)
            {
                StartCoroutine("EndWaypoints");
                moveOnWaypoints = false;
                currentWaypoint = 0;
            }
        }
    }

    void BulletsPath()
    {
        transform.position = Vector3.MoveTowards(transform.position, waypointsBullets[currentWaypointBullets].position, speedWaypointBullets * Time.deltaTime);
        if (transform.position == waypointsBullets[currentWaypointBullets].position)
        {
            if (currentWaypointBullets < waypointsBullets.Count)
            {
                currentWaypointBullets++;
                // Fires on arriving at waypointsBullets[2], the third point: it sets
                // moveScript.rotateRight and clears the fireBalls animator bool.
                if(currentWaypointBullets == 3)
                {
                    moveScript.rotateRight = true;
                    anim.SetBool("fireBalls", false);
                }
            }
            if (currentWaypointBullets >= waypointsBullets.Count)
            {
                StartCoroutine("EndBulletsPath");
                moveOnWaypointsBullets = false;
                currentWaypointBullets = 0;
            }
        }
    }

    void BombManaggement()
    {
        elapsedNextBomb += Time.deltaTime;
        // At most one bomb per frame; e.g. with timeNextBomb 0.5 and elapsed 0.53, one bomb is
        // activated and 0.03 is kept toward the next.
        if (elapsedNextBomb >= timeNextBomb)
        {
            if (currentBomb < thisAttackBombs.Count)
            {
                thisAttackBombs[currentBomb].SetActive(true);
                elapsedNextBomb %= timeNextBomb;
                currentBomb++;
                soundScript.bombsSound2.clip = soundScript.BombsClips[1];
                soundScript.bombsSound2.Play();
            }
            // Checked right after the increment, so the drop ends in the frame the last bomb
            // appears, starting both the wind-down and the 3-2-1 countdown; an empty list ends the
            // drop at the first interval.
            if(currentBomb >= thisAttackBombs.Count)
            {
                dropBombs = false;
                currentBomb = 0;
                StartCoroutine("EndDroppingBombs");
                StartCoroutine("ClockBombs");              
            }
        }
    }

    IEnumerator SpecialMove()
    {
        // Timeline: glitch and intro sound first, special animation and aura after 1 s, bright
        // material after 2 s, water effect after 5 s and slow-down at 5.75 s; WaitForSeconds
        // counts scaled time, so waits after slow is set last longer in real time.
        CameraPlay.Glitch(1f);
        soundScript.specialSound.clip = soundScript.specialClips[0];
        soundScript.specialSound.Play();
        yield return new WaitForSeconds(1);
        anim.SetBool("special", true);
        atomicFx.Play();
        soundScript.specialSound2.clip = soundScript.specialClips[2];
        soundScript.specialSound2.Play();
        lightAtomic.SetActive(true);
        highScript.highlighted = true;
        imgOn = true;
        imgExtension.IdleState();
        yield return new WaitForSeconds(1);
        matConteiner.material = BrightMaterial;
        soundScript.specialSound.clip = soundScript.specialClips[4];
        soundScript.specialSound.volume = 0.7f;
        soundScript.specialSound.Play();
        yield return new WaitForSeconds(3f);
        CameraPlay.DropWater(0.1f, 0.5f, 1.5f, 2);
        soundScript.specialSound.clip = soundScript.specialClips[3];
        soundScript.specialSound.volume = 0.9f;
        soundScript.specialSound.Play();
        yield return new WaitForSeconds(0.75f);
        slow = true;
        //stop
        yield return new WaitForSeconds(timeStopSpecial);
        CameraPlay.Glitch3(1f);
        soundScript.specialSound.clip = soundScript.specialClips[1];
        soundScript.specialSound.volume = 1f;
        soundScript.specialSound.Play();
        yield return new WaitForSeconds(1);
        // slow is cleared here too in case its ramp has not reached 0.5 yet, so it does not pull
        // against the recovery that starts now.
        slow = false;
        recoverTime = true;
        yield return new WaitForSeconds(0.25f);
        atomicFx.Stop();
        soundScript.specialSound2.Stop();
        lightAtomic.SetActive(false);
        matConteiner.material = normalMaterial;
        highScript.highlighted = false;
        imgOff = true;
        imgExtension.IdleStateOff();
        yield return new WaitForSeconds(0.175f);
        anim.SetBool("special", false);
    }

    IEnumerator GoForWaypoints()
    {
        anim.SetBool("bisonPos", true);
        yield return new WaitForSeconds(1);
        fireStartFx.Play();
        soundScript.PathSound2.clip = soundScript.PathClips[1];
        soundScript.PathSound2.Play();
        yield return new WaitForSeconds(0.5f);
        sphereFire.SetActive(true);
        yield return new WaitForSeconds(1f);
        soundScript.PathSound.clip = soundScript.PathClips[0];
        soundScript.PathSound.Play();
        moveOnWaypoints = true;
    }

    IEnumerator EndWaypoints()
    {
        fireStartFx.Play();
        soundScript.PathSound.Stop();
        // PathSound2 still holds PathClips[1] from GoForWaypoints, so the start sound is replayed
        // as the path ends.
        soundScript.PathSound2.Play();
        yield return new WaitForSeconds(0.25f);
        sphereFire.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        anim.SetBool("bisonPos", false);
    }   

    IEnumerator DroppingBombs()
    {
        // Every pooled bomb is moved back to bombsStartPos, and its ParabolicMovement fields are
        // reset before the next drop.
        foreach(GameObject o in AllBombs)
        {
            o.transform.position = bombsStartPos.position;
            o.GetComponent<ParabolicMovement>().takeOnce = false;
            o.GetComponent<ParabolicMovement>().go = true;
            o.GetComponent<ParabolicMovement>().enabled = true;
        }
        anim.SetBool("shootBomb", true);
        yield return new WaitForSeconds(1);
        handFx.Play();
        soundScript.bombsSound.clip = soundScript.BombsClips[0];
        soundScript.bombsSound.Play();
        // The list is rebuilt from the pool each time, then two random entries are removed: with 6
        // bombs, 4 are dropped. Random.Range excludes its upper bound, and AllBombs needs at least
        // two bombs for both removals.
        thisAttackBombs.Clear();
        foreach(GameObject o in AllBombs)
        {
            thisAttackBombs.Add(o);
        }
        thisAttackBombs.Remove(thisAttackBombs[Random.Range(0,thisAttackBombs.Count)]);
        thisAttackBombs.Remove(thisAttackBombs[Random.Range(0, thisAttackBombs.Count)]);
        yield return new WaitForSeconds(1);
        dropBombs = true;
    }

    IEnumerator EndDroppingBombs()
    {
        handFx.Stop();
        soundScript.bombsSound.Stop();
        yield return new WaitForSeconds(1);
        anim.SetBool("shootBomb", false);
    }

    IEnumerator ClockBombs()
    {
        clockText.text = "3";
        yield return new WaitForSeconds(1);
        clockText.text = "2";
        yield return new WaitForSeconds(1);
        clockText.text = "1";
        yield return new WaitForSeconds(1);
        clockText.text = "";
        foreach(GameObject g in thisAttackBombs)
        {
            g.GetComponent<BombBoom>().StartCoroutine("Boom");
        }
        soundScript.bombsSound2.clip = soundScript.BombsClips[2];
        soundScript.bombsSound2.Play();
    }

    IEnumerator GoForBulletsPath()
    {
        anim.SetBool("introFireBalls", true);
        yield return new WaitForSeconds(1);
        plattform.SetActive(true);
        soundScript.bulletSound2.clip = soundScript.BulletsClips[1];
        soundScript.bulletSound2.Play();
        yield return new WaitForSeconds(1);
        moveOnWaypointsBullets = true;
        yield return new WaitForSeconds(1f);
        moveScript.rotateCenter = true;
        yield return new WaitForSeconds(1.25f);
        anim.SetBool("fireBalls", true);
    }

    IEnumerator EndBulletsPath()
    {
        yield return new WaitForSeconds(0.5f);
        plattform.SetActive(false);
        anim.SetBool("introFireBalls", false);
    }

    public void ShootWave1()
    {
        foreach(GameObject g in wave2Bullets)
        {
            g.SetActive(true);
        }
        soundScript.bulletSound.clip = soundScript.BulletsClips[0];
        soundScript.bulletSound.Play();
    }
    public void ShootWave2()
    {
        foreach (GameObject g in wave1Bullets)
        {
            g.SetActive(true);
        }
        soundScript.bulletSound.clip = soundScript.BulletsClips[0];
        soundScript.bulletSound.Play();
    }
    public void ShootWave3()
    {
        foreach (GameObject g in wave3Bullets)
        {
            g.SetActive(true);
        }
        soundScript.bulletSound.clip = soundScript.BulletsClips[0];
        soundScript.bulletSound.Play();
    }
    public void ShootWave4()
    {
        foreach (GameObject g in wave4Bullets)
        {
            g.SetActive(true);
        }
        soundScript.bulletSound.clip = soundScript.BulletsClips[0];
        soundScript.bulletSound.Play();
    }

    /// <summary>
    /// Deactivates every bomb and bullet still active and stops this script's coroutines. Any slow
    /// or recovery stops since isDead blocks both; the movement and bomb flags are cleared.
    /// </summary>
    public void StopAll()
    {
        isDead = true;
        dropBombs = false;
        moveOnWaypoints = false;
        moveOnWaypointsBullets = false;
        for(int i = 0; i < AllBombs.Count; i++)
        {
            if (AllBombs[i].activeInHierarchy)
            {
                AllBombs[i].SetActive(false);
            }
        }
        for(int x = 0; x < wave1Bullets.Count; x++)
        {
            if(wave1Bullets[x].activeInHierarchy)
            {
                wave1Bullets[x].SetActive(false);
            }
        }
        for (int v = 0; v < wave2Bullets.Count; v++)
        {
            if (wave2Bullets[v].activeInHierarchy)
            {
                wave2Bullets[v].SetActive(false);
            }
        }
        for (int b = 0; b < wave3Bullets.Count; b++)
        {
            if (wave3Bullets[b].activeInHierarchy)
            {
                wave3Bullets[b].SetActive(false);
            }
        }
        for (int m = 0; m < wave4Bullets.Count; m++)
        {
            if (wave4Bullets[m].activeInHierarchy)
            {
                wave4Bullets[m].SetActive(false);
            }
        }
        // Deactivating the bombs above already ends their Boom coroutines; this call stops the
        // coroutines started on this component, including those started by name.
        StopAllCoroutines();
    }
}

/*
 * Runs a mutant boss's attacks as coroutines that other code starts by name: a waypoint charge, a
 * bomb drop with a countdown, a bullet-path run, and a special move that flips the camera and
 * respawn points for a while. The coroutines mostly set flags that Update checks every frame.
 * LoopPath, BulletsPath and BombManaggement then do the per-frame work, and each clears its flag
 * and starts a closing coroutine when done. Update also fades the clock image in or out through
 * imgOn and imgOff. StopAll clears the flags, hides bombs and bullets, and stops this component's
 * coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using HighlightPlus;
public class RedMutantAttacks : MonoBehaviour {
    public Animator anim;
    public BossMutantSound soundScript;

    //special move efects
    [Header("Special Move Settings -----------")]
    public Camera mainCamera;
    /// <summary>
    /// Moved and flipped together with the camera while the special move holds.
    /// </summary>
    public GameObject respawnPositions;
    public SkinnedMeshRenderer matConteiner;
    public Material BrightMaterial;
    public Material normalMaterial;
    /// <summary>
    /// Seconds the flipped view lasts in SpecialMove. The choreography changes it between phases.
    /// </summary>
    public float timeStopSpecial;
    public ParticleSystem atomicFx;
    public GameObject lightAtomic;

    [Header("Waypoint Settings -----------")]
    public GameObject sphereFire;
    public List<Transform> waypointsPos;
    /// <summary>
    /// Index of the next target in waypointsPos. It goes back to 0 once the last waypoint is
    /// reached.
    /// </summary>
    public int currentWaypoint;
    public float speedWaypoint;
    public bool moveOnWaypoints;
    public ParticleSystem fireStartFx;

    //Bombs
    [Header("Bombs Settings -----------")]
    public Transform bombsStartPos;
    public List<GameObject>AllBombs;
    /// <summary>
    /// Rebuilt by each DroppingBombs as AllBombs minus two random entries. Only these are released
    /// and later detonated.
    /// </summary>
    public List<GameObject>thisAttackBombs;
    public ParticleSystem handFx;
    public bool dropBombs;
    public float timeNextBomb;
    /// <summary>
    /// Time built up toward the next bomb release. Any extra time carries over into the following
    /// interval.
    /// </summary>
    private float elapsedNextBomb;
    public int currentBomb;
    public TMP_Text clockText;

    //Bullets
    [Header("Shoot Settings -----------")]
    public List<Transform> waypointsBullets;
    /// <summary>
    /// Index into waypointsBullets. It goes back to 0 when the run ends.
    /// </summary>
    public int currentWaypointBullets;
    public float speedWaypointBullets;
    public bool moveOnWaypointsBullets;
    public RedMutantMove moveScript;
    public GameObject plattform;

    [Header("Bullets Settings -----------")]
    public List<GameObject>wave1Bullets;
    public List<GameObject> wave2Bullets;
    public List<GameObject>wave3Bullets;
    public List<GameObject> wave4Bullets;

    //clock
    public CanvasGroup clockImg;
    public HighlightEffect highScript;
    /// <summary>
    /// Alpha change per second for the clock fade. For example, 2 fades fully in about half a
    /// second.
    /// </summary>
    public float clockSpeed;
    public bool imgOn;
    public bool imgOff;
    public bool isDead;
    public CanvasExtension imgExtension;

    // Use this for initialization
    void Start () {        
    }
	
    /// <summary>
    /// Each flagged task moves forward one frame step here. The coroutines only switch flags on and
    /// off.
    /// </summary>
    void Update ()
    {
        if(moveOnWaypoints)
        {
            LoopPath();
        }
        
        if(dropBombs)
        {
            BombManaggement();
        }

        if(moveOnWaypointsBullets)
        {
            BulletsPath();
        }

        if (imgOn)
        {
            // Alpha rises by clockSpeed each second and the flag clears at 1. The fade-out below
            // mirrors this down to 0.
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
    }

    /// <summary>
    /// MoveTowards never overshoots, so the boss lands exactly on the waypoint and the index moves
    /// on. Example: with four waypoints, reaching index 3 raises it to 4, which ends the run,
    /// resets the index to 0 and starts EndWaypoints. waypointsPos must not be empty.
    /// </summary>
    void LoopPath()
    {
        transform.position = Vector3.MoveTowards(transform.position, waypointsPos[currentWaypoint].position, speedWaypoint * Time.deltaTime);

        if(transform.position == waypointsPos[currentWaypoint].position)
        {
            if(currentWaypoint < waypointsPos.Count)
            {
                currentWaypoint++;
            }

            if(currentWaypoint >= waypointsPos.Count)
            {
                StartCoroutine("EndWaypoints");
                moveOnWaypoints = false;
                currentWaypoint = 0;
            }
        }
    }

    /// <summary>
    /// Steps along waypointsBullets the same way LoopPath does, using speedWaypointBullets.
    /// </summary>
    void BulletsPath()
    {
        transform.position = Vector3.MoveTowards(transform.position, waypointsBullets[currentWaypointBullets].position, speedWaypointBullets * Time.deltaTime);

        if(transform.position == waypointsBullets[currentWaypointBullets].position)
        {
            if(currentWaypointBullets < waypointsBullets.Count)
            {
                currentWaypointBullets++;

                // Reaching the third waypoint (index 2) raises the index to 3. That turns the
                // model left and stops the fire-ball animation partway through the run.
                if(currentWaypointBullets == 3)
                {
                    moveScript.rotateLeft = true;
                    anim.SetBool("fireBalls", false);
                }
            }

            // Past the last waypoint, the run ends and EndBulletsPath hides the platform half a
            // second later.
            if(currentWaypointBullets >= waypointsBullets.Count)
            {
                StartCoroutine("EndBulletsPath");
                moveOnWaypointsBullets = false;
                currentWaypointBullets = 0;
            }
        }
    }

    /// <summary>
    /// Releases the next bomb in thisAttackBombs each time timeNextBomb passes, with a bomb sound
    /// on each release.
    /// </summary>
    void BombManaggement()
    {
        elapsedNextBomb += Time.deltaTime;

        if(elapsedNextBomb >= timeNextBomb)
        {
            if (currentBomb < thisAttackBombs.Count)
            {
                thisAttackBombs[currentBomb].SetActive(true);
                // Keeping the remainder stops the spacing from drifting. With timeNextBomb 0.5 and
                // 0.62 elapsed, 0.12 carries into the next wait.
                elapsedNextBomb %= timeNextBomb;
                currentBomb++;

                soundScript.bombsSound2.clip = soundScript.BombsClips[1];
                soundScript.bombsSound2.Play();
            }
            
            // This is checked right after a release, so the last bomb ends the drop in the same
            // frame. The wind-down and the three-second countdown to detonation then start
            // together.
            if(currentBomb >= thisAttackBombs.Count)
            {
                dropBombs = false;
                currentBomb = 0;
                StartCoroutine("EndDroppingBombs");
                StartCoroutine("ClockBombs");
            }
        }
    }

    void TestCoroutines()
    {
        if(Input.GetKeyDown(KeyCode.V))
        {
            StartCoroutine("SpecialMove");
        }
        if(Input.GetKeyDown(KeyCode.B))
        {
            StartCoroutine("GoForWaypoints");
        }
        if(Input.GetKeyDown(KeyCode.N))
        {
            StartCoroutine("DroppingBombs");
        }
        if(Input.GetKeyDown(KeyCode.M))
        {
            StartCoroutine("GoForBulletsPath");
        }
    }

    /// <summary>
    /// Takes about 10.85 seconds plus timeStopSpecial, so with the value 10 it runs roughly 20.85
    /// seconds. specialClips needs at least five entries.
    /// </summary>
    IEnumerator SpecialMove()
    {
        CameraPlay.Glitch(1);
        soundScript.specialSound.clip = soundScript.specialClips[0];
        soundScript.specialSound.Play();
        yield return new WaitForSeconds(1f);
        anim.SetBool("special", true);
        atomicFx.Play();
        soundScript.specialSound2.clip = soundScript.specialClips[2];
        soundScript.specialSound2.Play();
        lightAtomic.SetActive(true);
        highScript.highlighted = true;
        imgOn = true;
        imgExtension.IdleState();
        yield return new WaitForSeconds(1f);
        // The bright material stays on until the end of the move, when normalMaterial is put back.
        matConteiner.material = BrightMaterial;
        soundScript.specialSound.clip = soundScript.specialClips[4];
        soundScript.specialSound.volume = 0.7f;
        soundScript.specialSound.Play();
        yield return new WaitForSeconds(3f);
        CameraPlay.FishEye(0.5f, 0.5f, 4, .5f);
        soundScript.specialSound.clip = soundScript.specialClips[3];
        soundScript.specialSound.volume = 0.9f;
        soundScript.specialSound.Play();
        imgExtension.Expand();
        yield return new WaitForSeconds(1.5f);
        //control de camaras
        mainCamera.gameObject.transform.rotation = Quaternion.Euler(2.13f, 0, 180);
        respawnPositions.transform.localPosition = new Vector3(0, 0, 28);
        respawnPositions.transform.localRotation = Quaternion.Euler(180, 0, 0);
        imgExtension.canvasToSize.transform.localPosition = new Vector3(-325, 69, 0);
        imgExtension.DownScale();
        imgExtension.IdleState();
        //fin control de camaras
        yield return new WaitForSeconds(timeStopSpecial);
        //regresar camara
        CameraPlay.Glitch3(2);
        soundScript.specialSound.clip = soundScript.specialClips[1];
        soundScript.specialSound.volume = 1f;
        soundScript.specialSound.Play();
        yield return new WaitForSeconds(2f);
        CameraPlay.FishEye(0.5f, 0.5f, 4, .5f);
        soundScript.specialSound.clip = soundScript.specialClips[3];
        soundScript.specialSound.volume = 0.9f;
        soundScript.specialSound.Play();
        imgExtension.Expand();
        imgExtension.IdleStateOff();
        yield return new WaitForSeconds(1.5f);
        //control de camaras
        mainCamera.gameObject.transform.rotation = Quaternion.Euler(2.13f, 0, 0);
        respawnPositions.transform.localPosition = new Vector3(0, 0, 0);
        respawnPositions.transform.localRotation = Quaternion.Euler(0, 0, 0);
        imgExtension.canvasToSize.transform.localPosition = new Vector3(325, -69, 0);
        imgExtension.DownScale();
        //fin control de camaras
        yield return new WaitForSeconds(.5f);
        // Turns off the glow, light, material and highlight, and fades the clock out. The special
        // animation flag clears last.
        atomicFx.Stop();
        soundScript.specialSound2.Stop();
        lightAtomic.SetActive(false);
        matConteiner.material = normalMaterial;
        highScript.highlighted = false;
        imgOff = true;
        yield return new WaitForSeconds(.35f);
        anim.SetBool("special", false);
    }

    /// <summary>
    /// A 2.5-second wind-up with animation, sound and the fire sphere, then the flag hands movement
    /// over to LoopPath.
    /// </summary>
    IEnumerator GoForWaypoints()
    {
        anim.SetBool("bisonPos", true);
        yield return new WaitForSeconds(1f);
        soundScript.PathSound2.clip = soundScript.PathClips[1];
        soundScript.PathSound2.Play();
        fireStartFx.Play();
        yield return new WaitForSeconds(.5f);
        sphereFire.SetActive(true);
        yield return new WaitForSeconds(1f);
        soundScript.PathSound.clip = soundScript.PathClips[0];
        soundScript.PathSound.Play();
        moveOnWaypoints = true;
    }

    /// <summary>
    /// Plays PathSound2 again with the clip that GoForWaypoints assigned, then hides the sphere and
    /// leaves the pose.
    /// </summary>
    IEnumerator EndWaypoints()
    {
        fireStartFx.Play();
        soundScript.PathSound.Stop();
        soundScript.PathSound2.Play();
        yield return new WaitForSeconds(.25f);
        sphereFire.SetActive(false);
        yield return new WaitForSeconds(.5f);
        anim.SetBool("bisonPos", false);
    }

    /// <summary>
    /// Every bomb goes back to the start point with its ParabolicMovement re-armed, including the
    /// two that will be left out of this attack.
    /// </summary>
    IEnumerator DroppingBombs()
    {
        foreach (GameObject b in AllBombs)
        {
            b.transform.position = bombsStartPos.position;
            b.GetComponent<ParabolicMovement>().takeOnce = false;
            b.GetComponent<ParabolicMovement>().go = true;
            b.GetComponent<ParabolicMovement>().enabled = true;
        }
        anim.SetBool("shootBomb", true);
        yield return new WaitForSeconds(1f);
        handFx.Play();
        soundScript.bombsSound.clip = soundScript.BombsClips[0];
        soundScript.bombsSound.Play();
        thisAttackBombs.Clear();
        foreach (GameObject b in AllBombs)
        {
            thisAttackBombs.Add(b);
        }
        // The second pick draws from the already shortened list, so two different bombs are
        // dropped. AllBombs needs at least two entries.
        thisAttackBombs.Remove(thisAttackBombs[Random.Range(0, thisAttackBombs.Count)]);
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

    /// <summary>
    /// Counts 3, 2, 1 on the text one second apart, clears it, then starts Boom only on the bombs
    /// released in this attack. Each of them needs a BombBoom component.
    /// </summary>
    IEnumerator ClockBombs()
    {
        clockText.text = "3";
        yield return new WaitForSeconds(1);
        clockText.text = "2";
        yield return new WaitForSeconds(1);
        clockText.text = "1";
        yield return new WaitForSeconds(1);
        clockText.text = "";
        foreach (GameObject b in thisAttackBombs)
        {
            b.GetComponent<BombBoom>().StartCoroutine("Boom");
        }
        soundScript.bombsSound2.clip = soundScript.BombsClips[2];
        soundScript.bombsSound2.Play();
    }

    /// <summary>
    /// A staged intro: the platform appears at 1 second, the path run starts at 2, the model turns
    /// to center at 3, and the fire-ball animation starts at 4.25 seconds.
    /// </summary>
    IEnumerator GoForBulletsPath()
    {
        anim.SetBool("introFireBalls", true);
        yield return new WaitForSeconds(1);
        plattform.SetActive(true);
        soundScript.bulletSound2.clip = soundScript.BulletsClips[1];
        soundScript.bulletSound2.Play();
        yield return new WaitForSeconds(1);
        moveOnWaypointsBullets = true;
        yield return new WaitForSeconds(1);
        moveScript.rotateCenter = true;
        yield return new WaitForSeconds(1.25f);
        anim.SetBool("fireBalls", true);
    }

    IEnumerator EndBulletsPath()
    {
        yield return new WaitForSeconds(.5f);
        plattform.SetActive(false);
        anim.SetBool("introFireBalls", false);
    }

    //atack bullets
    public void ShootWave1()
    {
        foreach(GameObject b in wave1Bullets)
        {
            b.SetActive(true);
        }
        soundScript.bulletSound.clip = soundScript.BulletsClips[0];
        soundScript.bulletSound.Play();
    }

    public void ShootWave2()
    {
        foreach (GameObject b in wave2Bullets)
        {
            b.SetActive(true);
        }
        soundScript.bulletSound.clip = soundScript.BulletsClips[0];
        soundScript.bulletSound.Play();
    }

    public void ShootWave3()
    {
        foreach (GameObject b in wave3Bullets)
        {
            b.SetActive(true);
        }
        soundScript.bulletSound.clip = soundScript.BulletsClips[0];
        soundScript.bulletSound.Play();
    }

    public void ShootWave4()
    {
        foreach (GameObject b in wave4Bullets)
        {
            b.SetActive(true);
        }
        soundScript.bulletSound.clip = soundScript.BulletsClips[0];
        soundScript.bulletSound.Play();
    }
    /// <summary>
    /// Hides every active bomb and bullet and stops this boss's coroutines. The movement and bomb
    /// flags read by Update are cleared.
    /// </summary>
    public void StopAll()
    {
        isDead = true;
        dropBombs = false;
        moveOnWaypoints = false;
        moveOnWaypointsBullets = false;
        for(int i = 0; i < AllBombs.Count; i++)
        {
            if(AllBombs[i].activeInHierarchy)
            {
                AllBombs[i].SetActive(false);
            }
        }

        for(int i = 0; i < wave1Bullets.Count; i++)
        {
            if (wave1Bullets[i].activeInHierarchy)
            {
                wave1Bullets[i].SetActive(false);
            }
        }

        for (int i = 0; i < wave2Bullets.Count; i++)
        {
            if (wave2Bullets[i].activeInHierarchy)
            {
                wave2Bullets[i].SetActive(false);
            }
        }

        for (int i = 0; i < wave3Bullets.Count; i++)
        {
            if (wave3Bullets[i].activeInHierarchy)
            {
                wave3Bullets[i].SetActive(false);
            }
        }

        for (int i = 0; i < wave4Bullets.Count; i++)
        {
            if (wave4Bullets[i].activeInHierarchy)
            {
                wave4Bullets[i].SetActive(false);
            }
        }

        // Stopping coroutines last also cuts off closing coroutines such as EndDroppingBombs and
        // ClockBombs, so their animation resets and detonations do not happen.
        StopAllCoroutines();
    }
}

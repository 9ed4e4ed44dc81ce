/*
 * Drives the boss's health bar, its death switch and its attack moves: a head that sweeps fire,
 * two canons that tilt up and launch missile volleys followed by a bomb drop, and light canons
 * that fire bullets. Update first fades the bar in and fills it, then sums the three Health
 * components to seed a shared bossHp. ReceiveDamage lowers bossHp and the bar mirrors it. The
 * attacks are coroutines and public starters called from BossSt8Routines. The ones that rotate
 * something only set a flag; Update then turns that part a step per frame and clears the flag on
 * arrival. Each attack reads fixed indices of inspector lists, so those lists must be at least
 * that long.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossSt8Move : MonoBehaviour
{

    /// <summary>
    /// Set once bossHp is at or below zero after the intro; while it is true, Update no longer
    /// advances the canon rotations.
    /// </summary>
    public bool isDead;

    /// <summary>
    /// The three Health components are read only once, when the intro finishes, to seed bossHp;
    /// damage after that goes through ReceiveDamage.
    /// </summary>
    public Health hpScript;
    public Health hpScript2;
    public Health hpScript3;

    /// <summary>
    /// totalHp is the sum of the three parts, bossHp is their average and is what the bar shows,
    /// and halfHp is half of bossHp.
    /// </summary>
    public float totalHp;
    public float bossHp;
    public float halfHp;

    /// <summary>
    /// Colliders that are turned off for the last stretch of each missile volley and turned back on
    /// two seconds after its final launch.
    /// </summary>
    public List<BoxCollider> bossesBC;
    public BossSt8Routines routineScript;
    public GameObject deadBossObj;

    [Header("Head Settings -----------")]
    public Animator animHead;
    /// <summary>
    /// Transform that FireRoutine snaps to normalRotation and that Update then sweeps while
    /// rotateFire is set.
    /// </summary>
    public Transform spawnerFire;
    public ParticleSystem fireFx;
    public GameObject fireCollider;
    public float maxXFire;

    /// <summary>
    /// normalRotation is where each fire attack starts, maxLRotation is the end the sweep turns to
    /// first, and maxRotation is the end where the sweep stops.
    /// </summary>
    public Quaternion normalRotation;
    public Quaternion maxLRotation;
    public Quaternion maxRotation;
    /// <summary>
    /// The turn per frame is rotationFireSpeed × 100 × deltaTime degrees; for example, 0.5 at a
    /// deltaTime of 0.02 turns 1 degree per frame.
    /// </summary>
    public float rotationFireSpeed;
    /// <summary>
    /// rotateFire runs the sweep in Update; rotateFireLeft selects its first phase, toward
    /// maxLRotation, before the turn to maxRotation.
    /// </summary>
    public bool rotateFire;
    /// <summary>
    /// Five waits, indices 0 to 4, read in order by FireRoutine.
    /// </summary>
    public List<float> timesWaitFire;
    public bool rotateFireLeft;
    public AudioSource screamSound;
    public AudioSource fireSound;

    /// <summary>
    /// The intro raises alpha by fadeSpeed and the slider by fillSpeed per second. While
    /// introCanvas is false, bossHp is treated as live, so it must start true for bossHp to be
    /// seeded before the death check runs.
    /// </summary>
    [Header("Canvas Settings -----------")]
    public CanvasGroup canvasBoss;
    public Slider sliderBoss;
    public float fadeSpeed;
    public bool introCanvas;
    public float fillSpeed;

    [Header("Canons Up Settings -----------")]
    public GameObject LeftCanon;
    public GameObject RightCanon;
    /// <summary>
    /// Each canon turns toward its raised rotation and back to the current rotation of rotLeft or
    /// rotRight, at rotSpeed × 100 × deltaTime degrees per frame.
    /// </summary>
    public Quaternion rotLeftCanonUp;
    public Quaternion rotRightCanonUp;
    public Transform rotLeft;
    public Transform rotRight;
    public float rotSpeed;

    /// <summary>
    /// The Up flags are set by StartLeftCanonAttack and StartRightCanonAttack and cleared on
    /// arrival; the Normal flags are set near the end of each volley coroutine.
    /// </summary>
    public bool rotLCanonUp;
    public bool rotRCanonUp;
    public bool rotLCanonNormal;
    public bool rotRCanonNormal;

    /// <summary>
    /// Eight launched missiles and their spawners: indices 0 to 3 belong to the left canon and 4 to
    /// 7 to the right; shootMissileFx uses the same indices.
    /// </summary>
    public List<GameObject> shootFakeMissiles;
    public List<Transform> fakeMissilesSpawners;
    public float waitTimeMissiles;
    /// <summary>
    /// Four missiles drawn on each canon; they are hidden one by one in the first round of a volley
    /// and all shown again near its end.
    /// </summary>
    public List<GameObject> fakeMissilesOnCanon;
    public List<GameObject> fakeMissilesOnCanonR;
    public AudioSource misileUpSound;
    public AudioSource misileUpSoundB;
    public AudioSource canonMoveSound;
    public List<ParticleSystem> shootMissileFx;

    [Header("Bombs Drop Settings -----------")]
    public List<GameObject> theBombs;
    public float timeNextBomb;

    [Header("Light Canon Left Settings -----------")]
    public GameObject CanonLeftLightSpawn;
    public GameObject canonLeftFx;
    public List<GameObject> LcanonBullets;
    /// <summary>
    /// Five waits for LeftCanonLightSingle; the last one is how long the canon effect stays on
    /// after the fourth shot.
    /// </summary>
    public List<float> timesSingleL;
    public AudioSource goldSound;

    [Header("Gold Bullet Big Settings -----------")]
    public bool goldBigBullet;
    public List<GameObject> bigBullets;
    public GameObject bigBulletGoldSuper;

    [Header("White Bullet Big Settings -----------")]
    public List<GameObject> whiteBulletsBig;
    /// <summary>
    /// Gap between the three big white bullets of StartWhiteSuper.
    /// </summary>
    public float nextWhiteBullet;


    [Header("Light Canon Right Settings -----------")]
    public GameObject CanonRightLight;
    public GameObject canonRightFx;
    public List<GameObject> RcanonBullets;
    public AudioSource whiteSound;
    /// <summary>
    /// Five waits for RightCanonLightSingle, in the same layout as timesSingleL.
    /// </summary>
    public List<float> TimeSingleWhite;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Intro phase: fade the boss canvas in and fill the bar at the same time, both scaled per
        // second rather than per frame.
        if (introCanvas)
        {
            if (canvasBoss.alpha < 1)
            {
                canvasBoss.alpha += fadeSpeed * Time.deltaTime;
            }
            // Slider clamps its value to maxValue, so the equality test below becomes true once
            // the fill overshoots.
            sliderBoss.value += fillSpeed * Time.deltaTime;
            // Both the fade and the fill must be complete before bossHp is seeded, so the slower
            // of the two sets the intro length.
            if (canvasBoss.alpha >= 1 && sliderBoss.value == sliderBoss.maxValue)
            {
                // For example, parts at 300, 300 and 300 give totalHp 900, bossHp 300 and halfHp
                // 150. Any damage taken during the intro is discarded here.
                totalHp = hpScript.CurrentHp + hpScript2.CurrentHp + hpScript3.CurrentHp;
                bossHp = totalHp / 3;
                halfHp = bossHp / 2;
                sliderBoss.value = bossHp;
                // The bar is rescaled so that a full bar equals the averaged hp.
                sliderBoss.maxValue = bossHp;
                introCanvas = false;
            }
        }

        // After the intro, the bar mirrors bossHp every frame, so ReceiveDamage needs no UI call
        // of its own.
        if (!introCanvas) 
        {
            sliderBoss.value = bossHp;
        }

        // Death is checked only after the intro, because bossHp is not seeded until then. The
        // condition stays true once reached, so these steps run again on every later frame.
        if (bossHp <= 0 && !introCanvas)
        {
            isDead = true;
            // This stops every coroutine running on this component, including the attacks that
            // BossSt8Routines started through moveScript.StartCoroutine. The routineScript call
            // below stops the scheduling loop itself.
            StopAllCoroutines();
            rotateFire = false;
            routineScript.StopAllCoroutines();
            deadBossObj.SetActive(true);
        }



        // Once the boss is dead, the canon rotation stops advancing and each canon stays where it
        // was.
        if (!isDead) 
        { 
            CanonsMissileControl();
        }
        // Two-phase fire sweep: turn toward maxLRotation, then toward maxRotation, then stop.
        if (rotateFire)
        {
            if (rotateFireLeft)
            {
                float step = rotationFireSpeed * 100f * Time.deltaTime;
                spawnerFire.transform.rotation = Quaternion.RotateTowards(spawnerFire.transform.rotation, maxLRotation, step);
                // RotateTowards clamps at the target and Unity's Quaternion equality is
                // approximate, so arrival is detected exactly.
                if (spawnerFire.transform.rotation == maxLRotation) 
                {
                    rotateFireLeft = false;
                }
            }
            // This is not an else: on the frame the left end is reached, this block starts the
            // second phase straight away.
            if (!rotateFireLeft)
            {
                float step = rotationFireSpeed * 100f * Time.deltaTime;
                spawnerFire.transform.rotation = Quaternion.RotateTowards(spawnerFire.transform.rotation, maxRotation, step);
                if (spawnerFire.transform.rotation == maxRotation)
                {
                    // Clearing rotateFire ends the sweep; the next FireRoutine run sets it again.
                    rotateFire = false;
                }
            }
        }
       

    }

    /// <summary>
    /// Lowers bossHp with no floor. A negative result is handled because Update treats any value at
    /// or below zero as dead.
    /// </summary>
    public void ReceiveDamage(float damage)
    { 
        bossHp -= damage;
    }

    /// <summary>
    /// Runs one fire attack lasting the sum of timesWaitFire[0] to [4]. It resets the head, roars,
    /// starts the effect, then enables the hitbox and the sweep together. The hitbox stays on for
    /// timesWaitFire[3] + [4] seconds, however long the sweep takes; for example, waits of 1, 0.5,
    /// 0.5, 2 and 1 give a hitbox from 2 s to 5 s.
    /// </summary>
    public IEnumerator FireRoutine()
    {
        spawnerFire.transform.rotation = normalRotation;
        // The hitbox goes back to a fixed world position, and its HitboxesFireSt8 fields are reset
        // before each attack.
        fireCollider.transform.position = new Vector3(-1, 0, 0);
        fireCollider.GetComponent<HitboxesFireSt8>().moveObj = false;
        fireCollider.GetComponent<HitboxesFireSt8>().goLeft = true;
        // Arms the left phase now, so the sweep enabled below starts toward maxLRotation.
        rotateFireLeft = true;
        yield return new WaitForSeconds(timesWaitFire[0]);
        animHead.SetBool("roar", true);
        screamSound.Play();
        yield return new WaitForSeconds(timesWaitFire[1]);
        fireFx.Play();
        yield return new WaitForSeconds(timesWaitFire[2]);
        fireCollider.SetActive(true);
        fireSound.Play();
        rotateFire = true;
        yield return new WaitForSeconds(timesWaitFire[3]);
        animHead.SetBool("roar", false);
        yield return new WaitForSeconds(timesWaitFire[4]);
        fireCollider.SetActive(false);

    }

    /// <summary>
    /// Keeps the right canon effect on for 4 + 2 × nextWhiteBullet seconds and fires
    /// whiteBulletsBig 0, 1 and 2 in order. For example, nextWhiteBullet 0.5 gives bullets at 2,
    /// 2.5 and 3 s and turns the effect off at 5 s.
    /// </summary>
    public IEnumerator StartWhiteSuper()
    {
        canonRightFx.SetActive(true);
        yield return new WaitForSeconds(2);
        whiteSound.Play();
        whiteBulletsBig[0].SetActive(true);
        yield return new WaitForSeconds(nextWhiteBullet);
        whiteSound.Play();
        whiteBulletsBig[1].SetActive(true);
        yield return new WaitForSeconds(nextWhiteBullet);
        whiteSound.Play();
        whiteBulletsBig[2].SetActive(true);
        yield return new WaitForSeconds(2);
        canonRightFx.SetActive(false);
    }

    /// <summary>
    /// Keeps the left canon effect on for 4 s and shows the single gold super bullet at 2 s.
    /// </summary>
    public IEnumerator StartGoldSuper()
    {
        canonLeftFx.SetActive(true);
        yield return new WaitForSeconds(2);
        goldSound.Play();
        bigBulletGoldSuper.SetActive(true);
        yield return new WaitForSeconds(2);
        canonLeftFx.SetActive(false);
    }

    /// <summary>
    /// Only arms the flag. CanonsMissileControl turns the canon up from Update and starts
    /// ShootLeftCanonMissile on arrival, so nothing fires while isDead is set.
    /// </summary>
    public void StartLeftCanonAttack() 
    {
        canonMoveSound.Play();
        rotLCanonUp = true; 
    }

    public void StartRightCanonAttack()
    {
        canonMoveSound.Play();
        rotRCanonUp = true;
    }

    /// <summary>
    /// Called each frame from Update while the boss is alive. It has four independent blocks, one
    /// per canon and direction. Reaching a raised pose starts that canon's volley by name, so
    /// StopAllCoroutines on this component can end the volley.
    /// </summary>
    void CanonsMissileControl()
    {
        if (rotLCanonUp)
        {
            float step = rotSpeed * 100f * Time.deltaTime;
            LeftCanon.transform.rotation = Quaternion.RotateTowards(LeftCanon.transform.rotation, rotLeftCanonUp, step);
            if (LeftCanon.transform.rotation == rotLeftCanonUp)
            {
                rotLCanonUp = false;
                StartCoroutine("ShootLeftCanonMissile");
            }

        }
        if (rotLCanonNormal)
        {
            float step = rotSpeed * 100f * Time.deltaTime;
            // The target is read from rotLeft every frame, so moving that transform moves the rest
            // pose.
            LeftCanon.transform.rotation = Quaternion.RotateTowards(LeftCanon.transform.rotation, rotLeft.rotation, step);
            if (LeftCanon.transform.rotation == rotLeft.rotation)
            {
                rotLCanonNormal = false;
            }
        }

        //right
        if (rotRCanonUp)
        {
            float step = rotSpeed * 100f * Time.deltaTime;
            RightCanon.transform.rotation = Quaternion.RotateTowards(RightCanon.transform.rotation, rotRightCanonUp, step);
            if (RightCanon.transform.rotation == rotRightCanonUp)
            {
                rotRCanonUp = false;
                StartCoroutine("ShootRightCanonMissile");
            }

        }
        if (rotRCanonNormal)
        {
            float step = rotSpeed * 100f * Time.deltaTime;
            RightCanon.transform.rotation = Quaternion.RotateTowards(RightCanon.transform.rotation, rotRight.rotation, step);
            if (RightCanon.transform.rotation == rotRight.rotation)
            {
                rotRCanonNormal = false;
            }
        }
    }

    /// <summary>
    /// Left volley: after 1 s, 14 launches spaced waitTimeMissiles apart, cycling missiles 0 to 3
    /// three full times and then 0 and 1. The first round also hides the four drawn missiles. The
    /// total is 1 + 13 × waitTimeMissiles + 2 seconds; for example, 0.3 gives 6.9 s.
    /// </summary>
    public IEnumerator ShootLeftCanonMissile()
    {
        yield return new WaitForSeconds(1);
        // Each launch reuses the same object, moving it back to its spawner before activating it.
        shootFakeMissiles[0].transform.position = fakeMissilesSpawners[0].position;
        shootFakeMissiles[0].SetActive(true);
        fakeMissilesOnCanon[0].SetActive(false);
        misileUpSound.Play();
        shootMissileFx[0].Play();
        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[1].transform.position = fakeMissilesSpawners[1].position;
        shootFakeMissiles[1].SetActive(true);
        fakeMissilesOnCanon[1].SetActive(false);
        misileUpSoundB.Play();
        shootMissileFx[1].Play();
        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[2].transform.position = fakeMissilesSpawners[2].position;
        shootFakeMissiles[2].SetActive(true);
        fakeMissilesOnCanon[2].SetActive(false);
        misileUpSound.Play();
        shootMissileFx[2].Play();
        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[3].transform.position = fakeMissilesSpawners[3].position;
        shootFakeMissiles[3].SetActive(true);
        fakeMissilesOnCanon[3].SetActive(false);
        misileUpSoundB.Play();
        shootMissileFx[3].Play();

        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[0].transform.position = fakeMissilesSpawners[0].position;
        shootFakeMissiles[0].SetActive(true);
        misileUpSound.Play();
        shootMissileFx[0].Play();
        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[1].transform.position = fakeMissilesSpawners[1].position;
        shootFakeMissiles[1].SetActive(true);
        misileUpSoundB.Play();
        shootMissileFx[1].Play();
        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[2].transform.position = fakeMissilesSpawners[2].position;
        shootFakeMissiles[2].SetActive(true);
        misileUpSound.Play();
        shootMissileFx[2].Play();
        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[3].transform.position = fakeMissilesSpawners[3].position;
        shootFakeMissiles[3].SetActive(true);
        misileUpSoundB.Play();
        shootMissileFx[3].Play();

        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[0].transform.position = fakeMissilesSpawners[0].position;
        shootFakeMissiles[0].SetActive(true);
        misileUpSound.Play();
        shootMissileFx[0].Play();
        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[1].transform.position = fakeMissilesSpawners[1].position;
        shootFakeMissiles[1].SetActive(true);
        misileUpSoundB.Play();
        shootMissileFx[1].Play();
        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[2].transform.position = fakeMissilesSpawners[2].position;
        shootFakeMissiles[2].SetActive(true);
        misileUpSound.Play();
        shootMissileFx[2].Play();
        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[3].transform.position = fakeMissilesSpawners[3].position;
        shootFakeMissiles[3].SetActive(true);
        misileUpSoundB.Play();
        shootMissileFx[3].Play();

        // After the twelfth launch, the boss colliders go off and the bomb drop starts in
        // parallel. The colliders return 2 s after the last launch, for example 2.6 s later with
        // waitTimeMissiles 0.3, while the 13 × timeNextBomb bomb drop may still be running.
        foreach (BoxCollider bc in bossesBC)
        {
            bc.enabled = false;
        }
        StartCoroutine("DropLeftMissiles");
        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[0].transform.position = fakeMissilesSpawners[0].position;
        shootFakeMissiles[0].SetActive(true);
        misileUpSound.Play();
        shootMissileFx[0].Play();
        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[1].transform.position = fakeMissilesSpawners[1].position;
        shootFakeMissiles[1].SetActive(true);
        misileUpSoundB.Play();
        shootMissileFx[1].Play();
        // The canon's drawn missiles reappear before it turns back to rest.
        foreach (GameObject go in fakeMissilesOnCanon)
        {
            go.SetActive(true);
        }

        yield return new WaitForSeconds(1);
        // CanonsMissileControl performs the return turn; the wait below is a fixed 1 s, whatever
        // the turn takes.
        rotLCanonNormal = true;
        canonMoveSound.Play();
        yield return new WaitForSeconds(1);
        foreach (BoxCollider bc in bossesBC)
        {
            bc.enabled = true;
        }
    }

    /// <summary>
    /// Mirror of the left volley, using missiles, spawners and effects 4 to 7, fakeMissilesOnCanonR
    /// and DropRightMissiles, with the same timing.
    /// </summary>
    public IEnumerator ShootRightCanonMissile()
    {
        yield return new WaitForSeconds(1);
        shootFakeMissiles[4].transform.position = fakeMissilesSpawners[4].position;
        shootFakeMissiles[4].SetActive(true);
        fakeMissilesOnCanonR[0].SetActive(false);
        misileUpSound.Play();
        shootMissileFx[4].Play();
        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[5].transform.position = fakeMissilesSpawners[5].position;
        shootFakeMissiles[5].SetActive(true);
        fakeMissilesOnCanonR[1].SetActive(false);
        misileUpSoundB.Play();
        shootMissileFx[5].Play();
        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[6].transform.position = fakeMissilesSpawners[6].position;
        shootFakeMissiles[6].SetActive(true);
        fakeMissilesOnCanonR[2].SetActive(false);
        misileUpSound.Play();
        shootMissileFx[6].Play();
        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[7].transform.position = fakeMissilesSpawners[7].position;
        shootFakeMissiles[7].SetActive(true);
        fakeMissilesOnCanonR[3].SetActive(false);
        misileUpSoundB.Play();
        shootMissileFx[7].Play();

        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[4].transform.position = fakeMissilesSpawners[4].position;
        shootFakeMissiles[4].SetActive(true);
        misileUpSound.Play();
        shootMissileFx[4].Play();
        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[5].transform.position = fakeMissilesSpawners[5].position;
        shootFakeMissiles[5].SetActive(true);
        misileUpSoundB.Play();
        shootMissileFx[5].Play();
        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[6].transform.position = fakeMissilesSpawners[6].position;
        shootFakeMissiles[6].SetActive(true);
        misileUpSound.Play();
        shootMissileFx[6].Play();
        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[7].transform.position = fakeMissilesSpawners[7].position;
        shootFakeMissiles[7].SetActive(true);
        misileUpSoundB.Play();
        shootMissileFx[7].Play();

        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[4].transform.position = fakeMissilesSpawners[4].position;
        shootFakeMissiles[4].SetActive(true);
        misileUpSound.Play();
        shootMissileFx[4].Play();
        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[5].transform.position = fakeMissilesSpawners[5].position;
        shootFakeMissiles[5].SetActive(true);
        misileUpSoundB.Play();
        shootMissileFx[5].Play();
        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[6].transform.position = fakeMissilesSpawners[6].position;
        shootFakeMissiles[6].SetActive(true);
        misileUpSound.Play();
        shootMissileFx[6].Play();
        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[7].transform.position = fakeMissilesSpawners[7].position;
        shootFakeMissiles[7].SetActive(true);
        misileUpSoundB.Play();
        shootMissileFx[7].Play();

        foreach (BoxCollider bc in bossesBC)
        {
            bc.enabled = false;
        }
        StartCoroutine("DropRightMissiles");
        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[4].transform.position = fakeMissilesSpawners[4].position;
        shootFakeMissiles[4].SetActive(true);
        misileUpSound.Play();
        shootMissileFx[4].Play();
        yield return new WaitForSeconds(waitTimeMissiles);
        shootFakeMissiles[5].transform.position = fakeMissilesSpawners[5].position;
        shootFakeMissiles[5].SetActive(true);
        misileUpSoundB.Play();
        shootMissileFx[5].Play();
        foreach (GameObject go in fakeMissilesOnCanonR)
        {
            go.SetActive(true);
        }

        yield return new WaitForSeconds(1);
        // Sends the right canon back toward the rotation of rotRight.
        rotRCanonNormal = true;
        canonMoveSound.Play();
        yield return new WaitForSeconds(1);
        foreach (BoxCollider bc in bossesBC)
        {
            bc.enabled = true;
        }
    }

    /// <summary>
    /// Activates bombs 0 through 13 in order, one every timeNextBomb seconds, for 13 × timeNextBomb
    /// seconds in total.
    /// </summary>
    public IEnumerator DropLeftMissiles()
    {
        theBombs[0].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[1].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[2].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[3].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[4].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[5].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[6].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[7].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[8].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[9].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[10].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[11].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[12].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[13].SetActive(true);
    }

    /// <summary>
    /// Same drop in reverse order, from 13 down to 0.
    /// </summary>
    public IEnumerator DropRightMissiles()
    {
        theBombs[13].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[12].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[11].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[10].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[9].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[8].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[7].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[6].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[5].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[4].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[3].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[2].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[1].SetActive(true);
        yield return new WaitForSeconds(timeNextBomb);
        theBombs[0].SetActive(true);
    }

    /// <summary>
    /// Fires left canon bullets in the order 1, 2, 3, 0, playing goldSound with each, using the
    /// waits timesSingleL[0] to [3]. The effect stays on for the sum of all five waits.
    /// </summary>
    public IEnumerator LeftCanonLightSingle()
    {
        canonLeftFx.SetActive(true);
        yield return new WaitForSeconds(timesSingleL[0]);
        LcanonBullets[1].SetActive(true);
        goldSound.Play();
        yield return new WaitForSeconds(timesSingleL[1]);
        LcanonBullets[2].SetActive(true);
        goldSound.Play();
        yield return new WaitForSeconds(timesSingleL[2]);
        LcanonBullets[3].SetActive(true);
        goldSound.Play();
        yield return new WaitForSeconds(timesSingleL[3]);
        LcanonBullets[0].SetActive(true);
        goldSound.Play();
        yield return new WaitForSeconds(timesSingleL[4]);
        canonLeftFx.SetActive(false);

    }

    /// <summary>
    /// Same pattern for the right canon, using RcanonBullets, whiteSound and TimeSingleWhite.
    /// </summary>
    public IEnumerator RightCanonLightSingle()
    {
        canonRightFx.SetActive(true);
        yield return new WaitForSeconds(TimeSingleWhite[0]);
        RcanonBullets[1].SetActive(true);
        whiteSound.Play();
        yield return new WaitForSeconds(TimeSingleWhite[1]);
        RcanonBullets[2].SetActive(true);
        whiteSound.Play();
        yield return new WaitForSeconds(TimeSingleWhite[2]);
        RcanonBullets[3].SetActive(true);
        whiteSound.Play();
        yield return new WaitForSeconds(TimeSingleWhite[3]);
        RcanonBullets[0].SetActive(true);
        whiteSound.Play();
        yield return new WaitForSeconds(TimeSingleWhite[4]);
        canonRightFx.SetActive(false);
    }
}

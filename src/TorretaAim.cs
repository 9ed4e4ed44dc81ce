/*
 * Drives a turret that powers up, aims two rotating parts at a player and fires timed volleys from
 * six spawn points. Update runs flag-driven phases: towerOn swings both parts to StartRot and arms
 * the turret, lookTarget tracks the target and starts a volley once readyForAttack has accumulated
 * timeForStartAttack, rotateCilinder spins the barrel up, and stopCilinder spins it down and waits
 * reloadTime. SixBulletsShoot clears readyForAttack while firing and hands over to stopCilinder.
 * The end of that phase calls FindTarget, which picks a player and sets readyForAttack again.
 * Setting isDead halts every phase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class TorretaAim : MonoBehaviour
{



    public GameObject Cilinder;

    /// <summary>
    /// Set by TorretaDamage on death; every phase of Update and each shot check it.
    /// </summary>
    public bool isDead;

    public BoxCollider bc;

    public TorretaSounds soundScript;

    /// <summary>
    /// Fade rate per second for the movement sound: in toward 0.75 while spinning, out toward 0
    /// while stopping; 0.25 reaches 0.75 in three seconds.
    /// </summary>
    public float volIncrease;


    [Header("Materials Settings -----------")]

    public List<MeshRenderer> partsLight;
    public Material materialOn;
    public Material materialOff;

    public Transform target;
    public float yRotSpeed;
    public float xRotSpeed;

    public GameObject Ytower;
    public GameObject Xtower;
    public bool towerOn;
    bool playOnce;
    [Header("Rotation Settings -----------")]
    public Quaternion StartRot;

    public bool lookTarget;

    [Header("Attack Settings -----------")]
    public List<Transform> spawners;
    public List<ParticleSystem> spanwersFx;
    public int currentBullet;
    public string bulletTag;

    [Header("Attack Timers Settings -----------")]

    public float timeForStartAttack;
    private float elapsedStartTime;


    public float timeNextShoot;


    public float reloadTime;
    float elapsedReload;

    /// <summary>
    /// Set by FindTarget when a player is found and cleared when a volley starts; it gates the
    /// volley timer and immediate re-targeting.
    /// </summary>
    bool readyForAttack;

    [Header("Attack State Settings -----------")]

    public bool sixBullets;

    public bool fullScreen;

    bool rotateCilinder;
    bool stopCilinder;

    float currentRotateSpeed;
    public float rotateSpeed;

    public float increaseRotate;

    public bool Stage3;

    [Header("General Settings -----------")]

    public List<GameObject> CurrentPlayers = new List<GameObject>();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (towerOn && !isDead)
        {
            // First power-up frame only: MovementPlay keeps the assigned movementClips[0] unless
            // randomeMovementSound is set, and the lights switch to materialOn.
            if (!playOnce)
            {
                soundScript.movementSound.clip = soundScript.movementClips[0];

                soundScript.MovementPlay();
                playOnce = true;

                foreach (MeshRenderer partLight in partsLight)
                {
                    partLight.material = materialOn;
                }
            }

            // At 50 degrees per second, a 90 degree offset reaches StartRot in 1.8 seconds, and
            // then the test below passes.
            Xtower.transform.rotation = Quaternion.RotateTowards(Xtower.transform.rotation, StartRot, 50 * Time.deltaTime);
            Ytower.transform.rotation = Quaternion.RotateTowards(Ytower.transform.rotation, StartRot, 50 * Time.deltaTime);
            // Power-up done: start tracking, pick a target, lower the shield on this object's
            // Health and enable bc.
            if (Xtower.transform.rotation == StartRot && Ytower.transform.rotation == StartRot)
            {
                lookTarget = true;
                towerOn = false;
                FindTarget();

                GetComponent<Health>().shieldOn = false;
                bc.enabled = true;
            }
        }



        if (lookTarget && !isDead)
        {
            if (target == null)
            {
                Xtower.transform.rotation = Quaternion.RotateTowards(Xtower.transform.rotation, StartRot, 50 * Time.deltaTime);
                Ytower.transform.rotation = Quaternion.RotateTowards(Ytower.transform.rotation, StartRot, 50 * Time.deltaTime);
            }

            if (target != null)
            {

                // A deactivated target is dropped. A replacement is searched at once only when
                // readyForAttack is set; otherwise a later FindTarget call, at the end of the
                // reload or from the 2 second retry, supplies it.
                if (!target.gameObject.activeInHierarchy)
                {
                    target = null;

                    if (readyForAttack)
                    {
                        FindTarget();
                    }
                }



                // Tracking, the volley timer and spawner aiming all require the target to be below
                // the turret's pivot.
                if (target != null && target.transform.position.y < transform.position.y)
                {

                    // Yaw only: y is zeroed so Ytower turns about the vertical, easing by
                    // yRotSpeed × deltaTime of the remaining angle per frame.
                    Vector3 targetDir = target.position - Ytower.transform.position;
                    targetDir.y = 0;

                    Quaternion targetRot = Quaternion.LookRotation(targetDir);


                    Ytower.transform.rotation = Quaternion.Slerp(Ytower.transform.rotation, targetRot, Time.deltaTime * yRotSpeed);

                    // LookAt snaps instantly, so it is used only to compute the rotation toward a
                    // point 3 units above the target; the saved rotation is restored and then
                    // eased toward it.
                    Quaternion orig = Xtower.transform.rotation;

                    Vector3 newPos = new Vector3(target.transform.position.x, target.transform.position.y + 3, target.transform.position.z);


                    Xtower.transform.LookAt(newPos);

                    Quaternion target2 = Xtower.transform.rotation;

                    Xtower.transform.rotation = orig;
                    Xtower.transform.rotation = Quaternion.Lerp(Xtower.transform.rotation, target2, xRotSpeed * Time.deltaTime);



                    // After timeForStartAttack, the looping movementClips[1] starts at volume 0
                    // for the spin-up phase to fade in, and a volley begins.
                    if (readyForAttack)
                    {
                        elapsedStartTime += Time.deltaTime;

                        if (elapsedStartTime >= timeForStartAttack)
                        {
                            soundScript.movementSound.clip = soundScript.movementClips[1];
                            soundScript.movementSound.volume = 0;
                            soundScript.movementSound.loop = true;
                            soundScript.MovementPlay();

                            // Modulo keeps the overshoot: 2.03 with a 2 second wait leaves 0.03.
                            // The timer then pauses because the volley clears readyForAttack.
                            elapsedStartTime %= timeForStartAttack;

                            int randomShoot = Random.Range(0, 100);


                            if (randomShoot < 50)
                            {

                                sixBullets = true;
                                StartCoroutine("SixBulletsShoot");
                            }

                            if (randomShoot >= 50)
                            {
                                sixBullets = true;
                                StartCoroutine("SixBulletsShoot");
                            }
                        }
                    }


                    // Spawners face the target's pivot, not the raised point used for pitch.
                    foreach (Transform spawner in spawners)
                    {
                        spawner.LookAt(target);
                    }

                }
            }

        }

        // Spin-up raises speed by increaseRotate per second until it reaches rotateSpeed, possibly
        // overshooting by one frame's step: values of 180 and 720 give full speed after 4 seconds.
        if (rotateCilinder && !isDead)
        {

            if (soundScript.movementSound.volume < 0.75f)
            {
                soundScript.movementSound.volume += volIncrease * Time.deltaTime;
            }

            if (currentRotateSpeed < rotateSpeed)
            {
                currentRotateSpeed += increaseRotate * Time.deltaTime;
            }
            Cilinder.transform.Rotate(0, 0, currentRotateSpeed * Time.deltaTime);

        }

        if (stopCilinder && !isDead)
        {
            if (soundScript.movementSound.volume > 0)
            {
                soundScript.movementSound.volume -= volIncrease * Time.deltaTime;
            }

            if (currentRotateSpeed > 0)
            {
                currentRotateSpeed -= increaseRotate * Time.deltaTime;
            }

            Cilinder.transform.Rotate(0, 0, currentRotateSpeed * Time.deltaTime);

            // Once stopped, clamp to 0 and count reloadTime; FindTarget then re-arms
            // readyForAttack and also resets elapsedReload.
            if (currentRotateSpeed <= 0)
            {
                currentRotateSpeed = 0;
                elapsedReload += Time.deltaTime;

                if (elapsedReload >= reloadTime)
                {
                    elapsedReload %= reloadTime;
                    stopCilinder = false;
                    FindTarget();
                }

            }


        }
    }

    void FindTarget()
    {
        elapsedReload = 0;

        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

        // Random.Range(0, 100) returns 0 to 99, so values below 50 pick the first player and the
        // rest pick the second, an even split; players past index 1 are never chosen.
        if (CurrentPlayers.Count > 1)
        {

            if (Random.Range(0, 100) < 50)
            {


                if (!Stage3)
                {
                    target = CurrentPlayers[0].transform;

                }


                if (Stage3)
                {
                    target = CurrentPlayers[0].GetComponent<PlayerMovement>().dwnPos;
                }








            }
            else
            {
                if (!Stage3)
                {
                    target = CurrentPlayers[1].transform;

                }

                if (Stage3)
                {
                    target = CurrentPlayers[1].GetComponent<PlayerMovement>().dwnPos;
                }
            }

            readyForAttack = true;
        }

        if (CurrentPlayers.Count == 1)
        {

            if (!Stage3)
            {
                target = CurrentPlayers[0].transform;

            }

            if (Stage3)
            {
                target = CurrentPlayers[0].GetComponent<PlayerMovement>().dwnPos;
            }



            readyForAttack = true;
        }

        // No players: clear the target and retry in 2 seconds via Invoke, repeating until one
        // appears.
        if (CurrentPlayers.Count < 1)
        {



            target = null;
            Invoke("FindTarget", 2);
        }


    }

    /// <summary>
    /// One volley: clears readyForAttack, starts the barrel spin and waits 3 seconds. It then fires
    /// five rounds through spawners 0 to 5, with timeNextShoot between shots and 2 seconds between
    /// rounds, 30 shots in all, before handing over to spin-down. Needs six spawners and six
    /// spanwersFx. With timeNextShoot 0.2 it lasts 3 + 25 × 0.2 + 4 × 2 = 16 seconds.
    /// StopAllCoroutines ends it wherever it is.
    /// </summary>
    IEnumerator SixBulletsShoot()
    {



        readyForAttack = false;

        rotateCilinder = true;

        yield return new WaitForSeconds(3f);

        Shooting(0);

        yield return new WaitForSeconds(timeNextShoot);

        Shooting(1);

        yield return new WaitForSeconds(timeNextShoot);

        Shooting(2);

        yield return new WaitForSeconds(timeNextShoot);

        Shooting(3);

        yield return new WaitForSeconds(timeNextShoot);

        Shooting(4);

        yield return new WaitForSeconds(timeNextShoot);

        Shooting(5);



        yield return new WaitForSeconds(2);


        Shooting(0);

        yield return new WaitForSeconds(timeNextShoot);


        Shooting(1);

        yield return new WaitForSeconds(timeNextShoot);

        Shooting(2);

        yield return new WaitForSeconds(timeNextShoot);

        Shooting(3);

        yield return new WaitForSeconds(timeNextShoot);

        Shooting(4);

        yield return new WaitForSeconds(timeNextShoot);

        Shooting(5);



        yield return new WaitForSeconds(2);

        Shooting(0);

        yield return new WaitForSeconds(timeNextShoot);


        Shooting(1);

        yield return new WaitForSeconds(timeNextShoot);

        Shooting(2);

        yield return new WaitForSeconds(timeNextShoot);

        Shooting(3);

        yield return new WaitForSeconds(timeNextShoot);

        Shooting(4);

        yield return new WaitForSeconds(timeNextShoot);

        Shooting(5);





        yield return new WaitForSeconds(2);

        Shooting(0);

        yield return new WaitForSeconds(timeNextShoot);


        Shooting(1);

        yield return new WaitForSeconds(timeNextShoot);

        Shooting(2);

        yield return new WaitForSeconds(timeNextShoot);

        Shooting(3);

        yield return new WaitForSeconds(timeNextShoot);

        Shooting(4);

        yield return new WaitForSeconds(timeNextShoot);

        Shooting(5);

        yield return new WaitForSeconds(2);


        Shooting(0);

        yield return new WaitForSeconds(timeNextShoot);


        Shooting(1);

        yield return new WaitForSeconds(timeNextShoot);

        Shooting(2);

        yield return new WaitForSeconds(timeNextShoot);

        Shooting(3);

        yield return new WaitForSeconds(timeNextShoot);

        Shooting(4);

        yield return new WaitForSeconds(timeNextShoot);

        Shooting(5);

        rotateCilinder = false;

        stopCilinder = true;



    }

    /// <summary>
    /// If the pool returns null or the turret is dead, nothing fires and no effect or sound plays.
    /// Otherwise the bullet is placed at the spawner, given this object as hitboxOwner, and then
    /// activated.
    /// </summary>
    void Shooting(int spawnNumber)
    {
        GameObject Bullet = ObjectPooler.SharedInstance.GetPooledObject(bulletTag);

        if (Bullet != null)
        {
            if (!isDead)
            {

                Bullet.transform.position = spawners[spawnNumber].position;
                Bullet.transform.rotation = spawners[spawnNumber].rotation;
                Bullet.GetComponent<BulletJetMovement>().hitboxOwner = gameObject;
                Bullet.SetActive(true);

                spanwersFx[spawnNumber].Play();



                soundScript.AttackPlay();
            }
        }
    }

    /// <summary>
    /// Switches every light part to materialOff and stops all coroutines, ending any volley. It
    /// does not set isDead; TorretaDamage sets that before calling.
    /// </summary>
    public void DeadRobot()
    {
        foreach (MeshRenderer partLight in partsLight)
        {
            partLight.material = materialOff;
        }

        StopAllCoroutines();
    }
}

/*
 * Drives a ground enemy that walks sideways with a CharacterController, stops to attack a random
 * "Player"-tagged object, and blows apart after dying. Update reacts only once the enemy has been
 * inside the camera's air limits. When the FootStepAdd count reaches a random threshold, or the
 * enemy strays past a limit, SetTarget turns it toward a player and starts ShootFlame. Flame
 * attacks run entirely inside that coroutine. Other bullet types return to walking through
 * ShootBullet after three shots. Setting dead halts attacks, and 2.5 seconds later it sets
 * explodeRobot, which scatters the parts and then deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TerminatorMove : MonoBehaviour
{

    public List<GameObject> CurrentPlayers = new List<GameObject>();

    public Transform target;

    [Header("CC Settings -----------")]
    public GameObject characterModel;
    public Animator anim;
    Vector3 velocity;
    public float moveSpeed;
    public float runSpeed;
    public float gravity;
    public float rotSpeed;
    /// <summary>
    /// Holds the y component of the rotation quaternion, not an angle: 0 at rotLeft and 1 at
    /// rotRight.
    /// </summary>
    private float Yrotation;

    private CharacterController controller;
    /// <summary>
    /// rotRight is a 180 degree turn about Y and rotLeft is the identity; lookLeft moves along -x
    /// while turning toward rotLeft.
    /// </summary>
    Quaternion rotRight;
    Quaternion rotLeft;

    public bool limitScreenleft;
    public bool limitScreenRight;
    bool attack;

    [Header("States Settings -----------")]

    public bool dead;

    public bool walk;
    public bool lookLeft;
    public bool rotateThePlayer;
    private int footSteps;
    private int footStepsToAttack;

    [Header("Attack Settings -----------")]
    public Transform spawnerBullet;
    public string bulletTag;
    Vector3 moveDirection = Vector3.zero;

    Transform leftCamLimit;
    Transform rightCamLimit;
    CamPlataforma camScript;
    /// <summary>
    /// Latches true once x lies between the camera limits; only the dead branch clears it.
    /// </summary>
    bool useBrain;

    /// <summary>
    /// Random.Range with ints excludes the maximum, so minSteps 3 and maxSteps 6 yield 3, 4 or 5
    /// steps.
    /// </summary>
    public int minSteps;
    public int maxSteps;

    public ParticleSystem fireFx;
    public GameObject bcFireHitBox;

    public AudioSource fireSound;

    public Transform lookLeftPosSpwner;
    public Transform lookRightPosSpawner;

    public int shootedBullets;

    [Header("Explode Settings -----------")]
    public List<GameObject> explodeParts;
    public bool explodeRobot;
    public float speedPart;

    public string explotionTag;
    public float timeToDeleteEnemy;

    private float elapsedExplotionTime;

    bool callOnce;

    private float elapsedDead;

    public AudioSource explodeB;

    void Start()
    {
        controller = GetComponent<CharacterController>();

        rotRight = Quaternion.Euler(new Vector3(0, 180, 0));
        rotLeft = Quaternion.Euler(new Vector3(0, 0, 0));
        camScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CamPlataforma>();

        leftCamLimit = camScript.airLimitLeft;

        rightCamLimit = camScript.airRightLimit;

        footStepsToAttack = Random.Range(minSteps, maxSteps);

        // A spawn right of the right limit faces left and one left of the left limit faces right;
        // between the limits, the inspector value stays.
        if (transform.position.x > rightCamLimit.position.x)
        {
            lookLeft = true;
        }

        if (transform.position.x < leftCamLimit.position.x)
        {
            lookLeft = false;
        }
    }

    void Update()
    {

        if(explodeRobot)
        {
            // callOnce makes the explosion effect, shake and sound fire on the first exploding
            // frame only.
            if(!callOnce)
            {
                callOnce = true;

                characterModel.GetComponent<Animator>().enabled = false;

                GameObject bullet = ObjectPooler.SharedInstance.GetPooledObject(explotionTag);

                if (bullet != null)
                {
                    // Places the explosion 2 units above the enemy and 1.3 units toward -z.
                    bullet.transform.position = new Vector3(transform.position.x, transform.position.y + 2f, transform.position.z - 1.3f);
                    bullet.SetActive(true);

                    camScript.camSmallShake();

                    explodeB.Play();
                }
            }

            elapsedExplotionTime += Time.deltaTime;


            // Each part drifts in its own local space: with speedPart 4, part 1 moves 4 units/s on
            // x and 2 units/s up, and part 3 moves 4 on x and about 1.33 up.
            explodeParts[0].transform.Translate(0f, speedPart * Time.deltaTime, 0f);
            explodeParts[1].transform.Translate(speedPart * Time.deltaTime, speedPart/2f * Time.deltaTime, 0f);
            explodeParts[2].transform.Translate(-speedPart * Time.deltaTime, speedPart/2f * Time.deltaTime, 0f);
            explodeParts[3].transform.Translate(speedPart * Time.deltaTime, speedPart/3f * Time.deltaTime, 0f);
            explodeParts[4].transform.Translate(-speedPart * Time.deltaTime, speedPart/3f * Time.deltaTime, 0f);

            // elapsedExplotionTime grows only here, so removal comes timeToDeleteEnemy seconds
            // after the explosion begins.
            if (elapsedExplotionTime >= timeToDeleteEnemy)
            {
                gameObject.SetActive(false);
            }
        }

        if (dead)
        {
            // While dead, this block runs every frame, repeatedly stopping coroutines and flame
            // effects; explodeRobot turns on 2.5 seconds after death.
            elapsedDead += Time.deltaTime;
            if (elapsedDead >= 2.5f)
            {
                explodeRobot = true;
            }
            walk = false;
            useBrain = false;
            anim.SetBool("walk", false);
            StopAllCoroutines();
            bcFireHitBox.SetActive(false);
            fireFx.Stop();
            fireSound.Stop();
            attack = false;
        }

        if (transform.position.x >= leftCamLimit.position.x && transform.position.x <= rightCamLimit.position.x)
        {
            useBrain = true;
        }

        if (useBrain && !dead)
        {
            // Passing more than 0.5 units beyond a limit forces an attack, so SetTarget turns the
            // enemy toward a player; attack blocks retriggering until x is back inside the limits.
            if (transform.position.x < (leftCamLimit.position.x - 0.5f) && !attack)
            {
                limitScreenleft = true;
                attack = true;
            }

            if (transform.position.x > (rightCamLimit.position.x + 0.5f) && !attack)
            {
                limitScreenRight = true;
                attack = true;
            }

            if (attack && transform.position.x > leftCamLimit.position.x && transform.position.x < rightCamLimit.position.x)
            {
                attack = false;
            }

            // Clearing walk keeps the step trigger from firing again until ShootFlame or
            // ShootBullet sets walk back to true.
            if ((footSteps >= footStepsToAttack && walk) || limitScreenleft || limitScreenRight)
            {
                shootedBullets = 0;
                walk = false;
                limitScreenRight = false;
                limitScreenleft = false;
                SetTarget();
            }
        }

        Yrotation = transform.rotation.y;

        if (rotateThePlayer && !dead)
        {
            // RotateTowards lands exactly on its target once the step exceeds the remaining angle,
            // so the exact comparisons with 0 and 1 eventually stop.
            if (lookLeft == true && Yrotation != 0)
            {
                // The step is in degrees: rotSpeed 5 at 60 fps gives about 8.3 degrees per frame.
                var step = rotSpeed * 100f * Time.deltaTime; // calculate distance to move
                transform.rotation = Quaternion.RotateTowards(transform.rotation, rotLeft, step);
            }
            if (lookLeft == false && Yrotation != 1)
            {
                var step = rotSpeed * 100f * Time.deltaTime; // calculate distance to move
                transform.rotation = Quaternion.RotateTowards(transform.rotation, rotRight, step);
            }
        }

        if (!dead)
        {
            anim.SetBool("walk", walk);

            if (walk)
            {
                // Overwrites moveSpeed every living frame, so the walk flag alone decides
                // horizontal speed.
                moveSpeed = runSpeed;
            }
            else
            {
                moveSpeed = 0f;
            }
        }

        velocity.y -= gravity * Time.deltaTime;
        controller.Move(velocity * Time.deltaTime);

        // Zeroing on the ground keeps downward velocity from piling up across frames.
        if (controller.isGrounded && velocity.y < 0)
        {
            velocity.y = 0f;
        }

        // Direction changes only while grounded, so an airborne enemy keeps its last horizontal
        // motion.
        if (controller.isGrounded)
        {
            if(!lookLeft)
            {
                moveDirection = new Vector3(moveSpeed, 0, 0);
            }

            if (lookLeft)
            {
                moveDirection = new Vector3(-moveSpeed, 0, 0);
            }
        }
        controller.Move(moveDirection * Time.deltaTime);
    }

    /// <summary>
    /// Counts steps only while walking, active and alive; Update compares this count with
    /// footStepsToAttack.
    /// </summary>
    public void FootStepAdd()
    {
        if (walk && useBrain && !dead)
        {
            footSteps++;
        }

    }

    private void SetTarget()
    {

        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

        // Random.Range(0, 100) returns 0 to 99, so the first two players each get 50%; players
        // beyond the second are never picked.
        if (CurrentPlayers.Count > 1)
        {
            if (Random.Range(0, 100) < 50)
            {
                target = CurrentPlayers[0].transform;
            }
            else
            {
                target = CurrentPlayers[1].transform;
            }
        }

        if (CurrentPlayers.Count == 1)
        {
            target = CurrentPlayers[0].transform;
        }

        // With no players, facing stays the same, but the attack coroutine still starts.
        if (CurrentPlayers.Count < 1)
        {
            target = null;
        }


        if (target != null && !dead)
        {
            // A target at the same x counts as being on the left.
            if (target.transform.position.x > transform.position.x)
            {
                lookLeft = false;
                spawnerBullet.transform.position = lookLeftPosSpwner.position;
            }
            else
            {
                lookLeft = true;
                spawnerBullet.transform.position = lookRightPosSpawner.position;
            }
        }

        StartCoroutine("ShootFlame");
    }

    IEnumerator ShootFlame()
    {
        // For non-flame tags, the coroutine only toggles tripleShoot over about 2 seconds;
        // resuming the walk is left to ShootBullet.
        if (bulletTag == "EnemyBulletBazookaUD")
        {
            anim.SetBool("tripleShoot", true);
        }

        yield return new WaitForSeconds(1f);

        // The enemy can keep turning toward its target during the first second, then holds that
        // aim.
        rotateThePlayer = false;

        yield return new WaitForSeconds(1f);

        // Flame timeline from the coroutine's start: fire at 2 s, hitbox on from 2.25 to 4.25 s,
        // turning and a new step threshold at 4.75 s, walking again at 5.25 s.
        if (bulletTag == "flame")
        {
            fireFx.Play();
            fireSound.Play();

            yield return new WaitForSeconds(0.25f);

            bcFireHitBox.SetActive(true);

            yield return new WaitForSeconds(2f);

            bcFireHitBox.SetActive(false);
            fireFx.Stop();
            fireSound.Stop();

            yield return new WaitForSeconds(0.5f);

            rotateThePlayer = true;
            footStepsToAttack = Random.Range(minSteps, maxSteps);
            footSteps = 0;

            yield return new WaitForSeconds(0.5f);

            walk = true;
        }
        anim.SetBool("tripleShoot", false);
    }

    /// <summary>
    /// Fires one pooled bullet from spawnerBullet's position and rotation, and resumes walking
    /// after the third shot of the current attack.
    /// </summary>
    public void ShootBullet()
    {
        if (dead)
        {
            return;
        }

        GameObject bullet = ObjectPooler.SharedInstance.GetPooledObject(bulletTag);

        if (bullet != null)
        {
            fireFx.Play();
            bullet.transform.position = spawnerBullet.transform.position;
            bullet.transform.rotation = spawnerBullet.transform.rotation;
            // The pooled object must carry a BaseMgBullet component, otherwise this line throws.
            bullet.GetComponent<BaseMgBullet>().hitboxOwner = gameObject;

            if (!dead)
            {

                bullet.SetActive(true);
                fireSound.Play();
                shootedBullets += 1;
            }
        }

        // If the pool returns null, the count does not rise, so that call does not resume walking;
        // Update resets the count when the next attack begins.
        if (shootedBullets >= 3 || dead)
        {
            rotateThePlayer = true;
            footStepsToAttack = Random.Range(minSteps, maxSteps);
            footSteps = 0;
            walk = true;
        }
    }
}

/*
 * Runs a two-phase boss fight frame by frame, driven by boolean flags that Update checks in a
 * fixed order. Start scales health and damage to the number of "Player"-tagged objects, and an
 * intro then flies the body to a screen marker and starts the aim-and-shoot step. Animation events
 * launch three energy balls. Once they gather, they orbit waypoint lists while the SniperSet
 * coroutine moves the model between three depth lanes and fires timed sniper volleys at a randomly
 * picked player. The balls then fade, and SniperSetB repeats the volleys with a wave wall and
 * droid releases before ResetBossForLoop restarts the attack; ResetAllForLastBattle stops
 * everything and hides the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage2BossPartB : MonoBehaviour
{
    public GameObject model3D;
    public GameObject MainCamera;
    public Animator anim;
    public Stage2BossSoundB soundScript;
    /// <summary>
    /// Set only by ResetAllForLastBattle here; once true it halts levitation, ball gathering and
    /// orbiting, lane moves and SecondAttack.
    /// </summary>
    public bool dead;

    [Header("Movement Settings -----------")]
    public float speedX;
    public float speedXvalueBack;
    public float rotSpeed;
    public Quaternion leftRot2D;
    public Quaternion rightRot2D;
    public bool moveEspalda;
    [Header("Levitate Settings -----------")]
    private bool Up;
    public Transform YposMin;
    public Transform YposMax;
    public float Yspeed;
    public bool levitate;

    [Header("Intro Settings -----------")]
    public Transform rightScreenPos;
    /// <summary>
    /// Recomputed every intro frame from the x axis only; rotation toward rightRot2D begins once it
    /// drops below distanceToRotate.
    /// </summary>
    public float distanceToRightScreenPos;
    public bool onIntro;
    public float distanceToRotate;
    /// <summary>
    /// Keeps the backMove animation and fly sound from restarting on every frame in which the
    /// facing check holds.
    /// </summary>
    private bool callOnce;
    public AudioSource flySound;
    [Header("Pre Shoot Settings -----------")]
    public Quaternion shootRot;
    /// <summary>
    /// Set by StartFirstAttack; Update turns the model toward shootRot and clears this flag on
    /// arrival.
    /// </summary>
    private bool rotateToShootPos;

    [Header("Energy Balls Settings -----------")]
    public List<GameObject> energyBalls;
    public List<ParticleSystem> energyBallsPS;
    public List<MeshRenderer> energyBallsMR;
    public List<Material> energyBallsMat;
    /// <summary>
    /// Each ball follows its own list, and index 0 is the start point where all three gather before
    /// orbiting.
    /// </summary>
    public List<Transform> energyBall1Positions;
    public List<Transform> energyBall2Positions;
    public List<Transform> energyBall3Positions;
    public int eBall1CurrentPos;
    public int eBall2CurrentPos;
    public int eBall3CurrentPos;
    public float eBallsSpeed;
    public bool startCycle;
    public bool energyToStartPosition;
    /// <summary>
    /// Index of the next ball that ShootEnegyBall launches; only ResetBossForLoop sets it back to
    /// 0, so between resets it may be called at most energyBalls.Count times.
    /// </summary>
    private int currentEnergyBall;
    private bool lastpositions;
    [SerializeField]
    public float alpha = 1f;
    public bool fadeMaterials;
    public float decreaseAlpha;
    public float increaseBallsValue;
    /// <summary>
    /// While true, eBallsSpeed grows by increaseBallsValue per second; ResetBossForLoop returns the
    /// speed to 3.
    /// </summary>
    public bool increseBallSpeed;

    [Header("Shoot Settings -----------")]
    public List<GameObject> myBullets;
    public Transform spawnerBullets;
    public float myBulletsSpeed;
    public float nextShotTime;
    private float elapsedShotTime;
    public bool startShooting;
    /// <summary>
    /// Lane requests: upPos targets z = 3, midPos z = 0 and lowPos z = -3. Each flag clears itself
    /// when the model reaches that depth.
    /// </summary>
    public bool upPos;
    public bool midPos;
    public bool lowPos;
    public float moveSpeedPos;
    public AttackFourProj shotScript;
    public Quaternion rotRightShoot;
    public Quaternion rotNeutral;
    public Quaternion rotLeftShoot;
    public float rotationSpeedShoot;
    public int currentSniperBullet;
    public GameObject preShotBullet;

    [Header("target Settings -----------")]
    public List<GameObject> CurrentPlayers = new List<GameObject>();
    public Transform target;

    public float attackRotSpeed;
    public Health targetHpScript;
    public List<GameObject> wallsLaserSide;
    /// <summary>
    /// Counts full passes of ball 0 through its waypoint list; the other two balls are not counted.
    /// </summary>
    public int loopsBalls;

    [Header("Slider Settings -----------")]
    public Slider shebotSlider;
    public float currentHp;
    public float maxHp;
    public Health myHpscript;
    public GameObject canvasSheBotobj;

    [Header("Second attack Settings -----------")]
    public List<GameObject> wallsWaves;
    public Transform waveRespawnPosition;
    public List<GameObject> strikerDroids;
    /// <summary>
    /// Droids taken out of strikerDroids by SniperSetB, kept so the final reset can kill those
    /// still active.
    /// </summary>
    private List<GameObject> spawnedDroids = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        model3D.SetActive(true);
        // The Stage2BossSheBot component on this object is switched off while this script runs the
        // fight.
        GetComponent<Stage2BossSheBot>().enabled = false;
        foreach (var obj in wallsLaserSide)
        {
            obj.SetActive(false);
        }
        canvasSheBotobj.SetActive(true);
        // The player count found here decides the health and damage scaling below.
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

        // The two branches are exclusive and cover every count, so zero players gets the
        // single-player values. Example: with maxHp 1000, one player gives 1000 hp, while two give
        // 1500 hp and double fire and laser damage.
        if (CurrentPlayers.Count < 2)
        {
            currentHp = maxHp;
            myHpscript.CurrentHp = currentHp;
            myHpscript.fireDamage = 400f;
            myHpscript.laserDamage = 200f;
        }
        if (CurrentPlayers.Count >= 2)
        {
            currentHp = maxHp * 1.5f;
            myHpscript.CurrentHp = currentHp;
            myHpscript.fireDamage = 800f;
            myHpscript.laserDamage = 400f;
        }

        // The slider range is the starting health, so Update can show the remaining health
        // directly.
        shebotSlider.maxValue = currentHp;
        shebotSlider.value = currentHp;
    }

    // Update is called once per frame
    void Update()
    {
        // The slider only follows health while it is above zero, so at zero it keeps its last
        // positive value.
        if (myHpscript.CurrentHp > 0f)
        {
            shebotSlider.value = myHpscript.CurrentHp;
        }

        if (fadeMaterials)
        {
            foreach (var balMat in energyBallsMat)
            {
                var newColor = balMat.color;
                balMat.color = new Color(newColor.r, newColor.g, newColor.b, alpha);
            }

            if (alpha > 0)
            {
                alpha -= decreaseAlpha * Time.deltaTime;
            }

            // Only the first ball's state is checked, and all balls are hidden together once the
            // fade nearly ends.
            if (alpha < 0.05f && energyBalls[0].activeInHierarchy)
            {
                foreach (var obj in energyBalls)
                {
                    obj.SetActive(false);
                }
            }
        }
        if (increseBallSpeed)
        {
            eBallsSpeed += increaseBallsValue * Time.deltaTime;
        }

        if (onIntro)
        {
            // Only horizontal distance counts, so turning starts on x closeness even if y or z
            // still differ.
            distanceToRightScreenPos = Mathf.Abs(transform.position.x - rightScreenPos.position.x);
            transform.position = Vector3.MoveTowards(transform.position, rightScreenPos.position, speedX * Time.deltaTime);

            if (distanceToRightScreenPos < distanceToRotate)
            {
                // rotSpeed is scaled to degrees per second; for example, rotSpeed 1.5 turns 150
                // degrees per second.
                var stepslow = rotSpeed * 100 * Time.deltaTime;
                model3D.transform.rotation = Quaternion.RotateTowards(model3D.transform.rotation, rightRot2D, stepslow);

                // Unity's quaternion equality is approximate, and RotateTowards lands on the
                // target once within one step, so this check does become true.
                if (model3D.transform.rotation == rightRot2D)
                {
                    speedX = speedXvalueBack;
                    if (!callOnce)
                    {
                        callOnce = true;
                        anim.SetBool("backMove", true);
                        flySound.Play();
                    }
                }
                // MoveTowards ends exactly on the marker, so this test passes. Detaching model3D
                // lets levitation and lane moves drive it without this transform carrying it. The
                // intro then ends and the first attack begins.
                if (transform.position == rightScreenPos.position)
                {
                    model3D.transform.parent = null;
                    onIntro = false;
                    levitate = true;
                    anim.SetBool("backMove", false);
                    transform.position = rightScreenPos.position;
                    StartFirstAttack();
                }
            }
        }
        if (rotateToShootPos)
        {
            var stepslow = rotSpeed * 100 * Time.deltaTime;
            model3D.transform.rotation = Quaternion.RotateTowards(model3D.transform.rotation, shootRot, stepslow);

            if (model3D.transform.rotation == shootRot)
            {
                rotateToShootPos = false;
            }
        }



        if (levitate && !dead && model3D.activeInHierarchy)
        {

            // The markers take the model's current depth, so the bob moves only toward their x and
            // y and does not pull the model out of its lane.
            YposMax.position = new Vector3(YposMax.position.x, YposMax.position.y, model3D.transform.position.z);
            YposMin.position = new Vector3(YposMin.position.x, YposMin.position.y, model3D.transform.position.z);

            // Both blocks run in the same frame, so reaching the top flips Up and starts the
            // descent immediately.
            if (Up)
            {
                model3D.transform.position = Vector3.MoveTowards(model3D.transform.position, YposMax.position, Yspeed * Time.deltaTime);

                if (model3D.transform.position == YposMax.position)
                {
                    Up = false;
                }
            }

            if (!Up)
            {
                model3D.transform.position = Vector3.MoveTowards(model3D.transform.position, YposMin.position, Yspeed * Time.deltaTime);

                if (model3D.transform.position == YposMin.position)
                {
                    Up = true;
                }
            }
        }

        if (energyToStartPosition && !dead)
        {
            // Only launched (active) balls move; inactive ones stay where they are.
            if (energyBalls[0].activeInHierarchy)
            {
                energyBalls[0].transform.position = Vector3.MoveTowards(energyBalls[0].transform.position, energyBall1Positions[0].position, eBallsSpeed * Time.deltaTime);
            }
            if (energyBalls[1].activeInHierarchy)
            {
                energyBalls[1].transform.position = Vector3.MoveTowards(energyBalls[1].transform.position, energyBall2Positions[0].position, eBallsSpeed * Time.deltaTime);
            }
            if (energyBalls[2].activeInHierarchy)
            {
                energyBalls[2].transform.position = Vector3.MoveTowards(energyBalls[2].transform.position, energyBall3Positions[0].position, eBallsSpeed * Time.deltaTime);
            }

            // All three positions are compared whether the balls are active or not, so the cycle
            // starts once every ball sits at its start point.
            if (energyBalls[0].transform.position == energyBall1Positions[0].position && energyBalls[1].transform.position == energyBall2Positions[0].position && energyBalls[2].transform.position == energyBall3Positions[0].position)
            {
                // Gathering ends here: orbiting and the sniper sequence start, each ball's
                // material is collected for fading, and the balls begin to speed up.
                startCycle = true;
                energyToStartPosition = false;
                StartCoroutine("SniperSet");

                foreach (var balMR in energyBallsMR)
                {
                    // Reading .material gives each renderer its own material instance, so alpha
                    // changes affect only these balls.
                    Material newMat = balMR.GetComponent<MeshRenderer>().material;
                    energyBallsMat.Add(newMat);
                }
                increseBallSpeed = true;
            }
        }

        if (startCycle && !dead)
        {
            if (eBall1CurrentPos > 5)
            {
                lastpositions = true;
            }
            if (energyBalls[0].activeInHierarchy)
            {
                energyBalls[0].transform.position = Vector3.MoveTowards(energyBalls[0].transform.position, energyBall1Positions[eBall1CurrentPos].position, eBallsSpeed * Time.deltaTime);

                if (energyBalls[0].transform.position == energyBall1Positions[eBall1CurrentPos].position)
                {
                    // Advance and wrap. Example: with 6 waypoints, arriving at index 5 makes it 6,
                    // which wraps to 0 and adds a loop. The ball heads for the new waypoint on the
                    // next frame.
                    if (eBall1CurrentPos < energyBall1Positions.Count)
                    {
                        eBall1CurrentPos++;
                    }
                    if (eBall1CurrentPos >= energyBall1Positions.Count)
                    {
                        eBall1CurrentPos = 0;
                        loopsBalls++;
                    }
                }
            }

            if (energyBalls[1].activeInHierarchy)
            {
                energyBalls[1].transform.position = Vector3.MoveTowards(energyBalls[1].transform.position, energyBall2Positions[eBall2CurrentPos].position, eBallsSpeed * Time.deltaTime);

                if (energyBalls[1].transform.position == energyBall2Positions[eBall2CurrentPos].position)
                {
                    if (eBall2CurrentPos < energyBall2Positions.Count)
                    {
                        eBall2CurrentPos++;
                    }
                    if (eBall2CurrentPos >= energyBall2Positions.Count)
                    {
                        eBall2CurrentPos = 0;
                    }
                }
            }
            if (energyBalls[2].activeInHierarchy)
            {
                energyBalls[2].transform.position = Vector3.MoveTowards(energyBalls[2].transform.position, energyBall3Positions[eBall3CurrentPos].position, eBallsSpeed * Time.deltaTime);

                if (energyBalls[2].transform.position == energyBall3Positions[eBall3CurrentPos].position)
                {
                    if (eBall3CurrentPos < energyBall3Positions.Count)
                    {
                        eBall3CurrentPos++;
                    }
                    if (eBall3CurrentPos >= energyBall3Positions.Count)
                    {
                        eBall3CurrentPos = 0;
                    }
                }
            }
        }



        if (startShooting && !dead)
        {
            if (target != null)
            {
                Vector3 dir = target.position - model3D.transform.position;
                // y is zeroed so the body only turns about the vertical axis; the spawner below
                // aims straight at the target, height included.
                dir.y = 0;
                Quaternion rot = Quaternion.LookRotation(dir);
                model3D.transform.rotation = Quaternion.Slerp(model3D.transform.rotation, rot, Time.deltaTime * attackRotSpeed);

                spawnerBullets.transform.LookAt(target);
            }

            // This transform takes the model's depth so the two stay in the same lane.
            transform.position = new Vector3(transform.position.x, transform.position.y, model3D.transform.position.z);

            if (upPos)
            {
                Vector3 ups = new Vector3(model3D.transform.position.x, model3D.transform.position.y, 3f);
                model3D.transform.position = Vector3.MoveTowards(model3D.transform.position, ups, moveSpeedPos * Time.deltaTime);

                if (model3D.transform.position.z == 3f)
                {
                    // Arriving in any lane sets the bob speed to 0.7, replacing the inspector
                    // value for the rest of the fight.
                    Yspeed = 0.7f;
                    upPos = false;
                }
            }
            if (midPos)
            {
                Vector3 mids = new Vector3(model3D.transform.position.x, model3D.transform.position.y, 0f);
                model3D.transform.position = Vector3.MoveTowards(model3D.transform.position, mids, moveSpeedPos * Time.deltaTime);

                if (model3D.transform.position.z == 0f)
                {
                    Yspeed = 0.7f;
                    midPos = false;
                }
            }
            if (lowPos)
            {
                Vector3 lows = new Vector3(model3D.transform.position.x, model3D.transform.position.y, -3f);
                model3D.transform.position = Vector3.MoveTowards(model3D.transform.position, lows, moveSpeedPos * Time.deltaTime);

                if (model3D.transform.position.z == -3f)
                {
                    Yspeed = 0.7f;
                    lowPos = false;
                }
            }
        }
    }

    /// <summary>
    /// Starts the aim pose, turns toward shootRot and triggers Shoot 3 s later by method name, so
    /// the string must match ShootAttack.
    /// </summary>
    private void StartFirstAttack()
    {
        anim.SetBool("Aim", true);
        Invoke("ShootAttack", 3f);
        rotateToShootPos = true;
    }

    public void ShootAttack()
    {
        anim.SetBool("Shoot", true);
    }

    /// <summary>
    /// Called from an animation event. Each call places the next ball at the spawner, turns it on
    /// and switches on gathering.
    /// </summary>
    public void ShootEnegyBall()//animation
    {
        energyBalls[currentEnergyBall].transform.position = spawnerBullets.position;
        energyBalls[currentEnergyBall].SetActive(true);
        soundScript.PlayEnergyBallSound();

        energyToStartPosition = true;


        currentEnergyBall++;
    }
    /// <summary>
    /// Called when the sniper shot fires: the charge object is hidden, the first entry of myBullets
    /// is reused as the projectile, and a new target is drawn for the next volley.
    /// </summary>
    public void ShootSniperShoot()
    {
        preShotBullet.SetActive(false);
        myBullets[0].transform.position = spawnerBullets.position;
        myBullets[0].transform.rotation = spawnerBullets.rotation;
        myBullets[0].SetActive(true);
        soundScript.PlaySniperShot();
        FindTarget();
    }

    /// <summary>
    /// Stops ball audio and particles and starts the fade. SecondAttack follows 2 s later and does
    /// nothing once dead is set, as it is when ResetAllForLastBattle calls this method.
    /// </summary>
    private void EnergyBallsOff()
    {
        increseBallSpeed = false;
        foreach (var obj in energyBalls)
        {
            obj.GetComponent<AudioSource>().Stop();
        }
        foreach (var obj in energyBallsPS)
        {
            obj.Stop();
        }
        fadeMaterials = true;
        Invoke("SecondAttack", 2f);
    }

    /// <summary>
    /// Eight volleys in the lane order up, mid, low, mid, up, mid, low, mid. Each sets a lane,
    /// waits 1.5 s, shows the charge object, waits 1.5 s, holds SniperShot for 0.2 s, then waits 2
    /// s. The last skips the final wait, which gives about 39.6 s in total.
    /// </summary>
    IEnumerator SniperSet()
    {
        // The target is picked before the first volley; ShootSniperShot picks again after each
        // shot.
        FindTarget();
        shotScript.shootSniper = true;
        startShooting = true;
        upPos = true;
        yield return new WaitForSeconds(1.5f);
        preShotBullet.SetActive(true);
        yield return new WaitForSeconds(1.5f);

        // SniperShot stays true only for 0.2 s, a short pulse for the animator.
        anim.SetBool("SniperShot", true);
        yield return new WaitForSeconds(0.2f);
        anim.SetBool("SniperShot", false);
        yield return new WaitForSeconds(2f);

        midPos = true;
        yield return new WaitForSeconds(1.5f);
        preShotBullet.SetActive(true);
        yield return new WaitForSeconds(1.5f);

        anim.SetBool("SniperShot", true);
        yield return new WaitForSeconds(0.2f);
        anim.SetBool("SniperShot", false);
        yield return new WaitForSeconds(2f);

        lowPos = true;
        yield return new WaitForSeconds(1.5f);
        preShotBullet.SetActive(true);
        yield return new WaitForSeconds(1.5f);

        anim.SetBool("SniperShot", true);
        yield return new WaitForSeconds(0.2f);
        anim.SetBool("SniperShot", false);
        yield return new WaitForSeconds(2f);

        midPos = true;
        yield return new WaitForSeconds(1.5f);
        preShotBullet.SetActive(true);
        yield return new WaitForSeconds(1.5f);

        anim.SetBool("SniperShot", true);
        yield return new WaitForSeconds(0.2f);
        anim.SetBool("SniperShot", false);
        yield return new WaitForSeconds(2f);

        upPos = true;
        yield return new WaitForSeconds(1.5f);
        preShotBullet.SetActive(true);
        yield return new WaitForSeconds(1.5f);

        anim.SetBool("SniperShot", true);
        yield return new WaitForSeconds(0.2f);
        anim.SetBool("SniperShot", false);
        yield return new WaitForSeconds(2f);

        midPos = true;
        yield return new WaitForSeconds(1.5f);
        preShotBullet.SetActive(true);
        yield return new WaitForSeconds(1.5f);

        anim.SetBool("SniperShot", true);
        yield return new WaitForSeconds(0.2f);
        anim.SetBool("SniperShot", false);
        yield return new WaitForSeconds(2f);

        lowPos = true;
        yield return new WaitForSeconds(1.5f);
        preShotBullet.SetActive(true);
        yield return new WaitForSeconds(1.5f);

        anim.SetBool("SniperShot", true);
        yield return new WaitForSeconds(0.2f);
        anim.SetBool("SniperShot", false);
        yield return new WaitForSeconds(2f);

        midPos = true;
        yield return new WaitForSeconds(1.5f);
        preShotBullet.SetActive(true);
        yield return new WaitForSeconds(1.5f);

        anim.SetBool("SniperShot", true);
        yield return new WaitForSeconds(0.2f);
        anim.SetBool("SniperShot", false);


        // Orbiting stops, so the balls hold their positions while EnergyBallsOff fades them.
        startCycle = false;
        lastpositions = false;
        Invoke("EnergyBallsOff", 1f);
    }


    /// <summary>
    /// With two or more players, each of the first two has a 50% chance; players after index 1 are
    /// never chosen.
    /// </summary>
    private void FindTarget()
    {
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
        if (CurrentPlayers.Count > 1)
        {
            if (Random.Range(0, 100) < 50)
            {
                target = CurrentPlayers[0].transform;
                targetHpScript = target.GetComponent<Health>();
            }
            else
            {
                target = CurrentPlayers[1].transform;
                targetHpScript = target.GetComponent<Health>();
            }
        }

        if (CurrentPlayers.Count == 1)
        {
            target = CurrentPlayers[0].transform;
            targetHpScript = target.GetComponent<Health>();
        }
        //If no one playing, try again shortly
        if (CurrentPlayers.Count < 1)
        {
            target = null;
            targetHpScript = null;
            // With no players, target stays null, which Update skips when aiming, and the search
            // repeats every 0.5 s until someone appears.
            Invoke("FindTarget", 0.5f);
        }
    }

    private void SecondAttack()
    {
        if (!dead)
        {
            StartCoroutine("SniperSetB");
        }
    }

    /// <summary>
    /// Follows the same eight-volley lane timeline as SniperSet. It adds a voice line, resets and
    /// launches a wave wall at waveRespawnPosition on the first volley, and releases up to three
    /// droids.
    /// </summary>
    IEnumerator SniperSetB()
    {
        FindTarget();
        shotScript.shootSniper = true;
        startShooting = true;
        upPos = true;
        soundScript.PlayVoiceSound(4);
        yield return new WaitForSeconds(1.5f);
        preShotBullet.SetActive(true);
        yield return new WaitForSeconds(1.5f);

        // The wall is moved and reset before it is activated for this round.
        wallsWaves[0].transform.position = waveRespawnPosition.position;
        wallsWaves[0].SetActive(true);
        wallsWaves[0].GetComponent<MyWallsReset>().ResetTheWalls();
        anim.SetBool("SniperShot", true);
        yield return new WaitForSeconds(0.2f);
        anim.SetBool("SniperShot", false);//<-- second set
        yield return new WaitForSeconds(2f);

        // Takes the head of strikerDroids, detaches it, activates it and moves it to
        // spawnedDroids. The list shrinks each time, so later loops release droids only while it
        // has some left.
        if (strikerDroids.Count > 0)
        {
            strikerDroids[0].transform.parent = null;
            strikerDroids[0].SetActive(true);
            spawnedDroids.Add(strikerDroids[0]);
            strikerDroids.Remove(strikerDroids[0]);
        }
        midPos = true;
        yield return new WaitForSeconds(1.5f);
        preShotBullet.SetActive(true);
        yield return new WaitForSeconds(1.5f);

        anim.SetBool("SniperShot", true);
        yield return new WaitForSeconds(0.2f);
        anim.SetBool("SniperShot", false);
        yield return new WaitForSeconds(2f);

        lowPos = true;
        yield return new WaitForSeconds(1.5f);
        preShotBullet.SetActive(true);
        yield return new WaitForSeconds(1.5f);

        if (strikerDroids.Count > 0)
        {
            strikerDroids[0].transform.parent = null;
            strikerDroids[0].SetActive(true);
            spawnedDroids.Add(strikerDroids[0]);
            strikerDroids.Remove(strikerDroids[0]);
        }
        anim.SetBool("SniperShot", true);//<-- third set pone 1 droide
        yield return new WaitForSeconds(0.2f);
        anim.SetBool("SniperShot", false);
        yield return new WaitForSeconds(2f);

        midPos = true;
        yield return new WaitForSeconds(1.5f);
        preShotBullet.SetActive(true);
        yield return new WaitForSeconds(1.5f);

        anim.SetBool("SniperShot", true);
        yield return new WaitForSeconds(0.2f);
        anim.SetBool("SniperShot", false);
        yield return new WaitForSeconds(2f);

        upPos = true;
        yield return new WaitForSeconds(1.5f);
        preShotBullet.SetActive(true);
        yield return new WaitForSeconds(1.5f);

        anim.SetBool("SniperShot", true);
        yield return new WaitForSeconds(0.2f);
        anim.SetBool("SniperShot", false);
        yield return new WaitForSeconds(2f);

        midPos = true;
        if (strikerDroids.Count > 0)
        {
            strikerDroids[0].transform.parent = null;
            strikerDroids[0].SetActive(true);
            spawnedDroids.Add(strikerDroids[0]);
            strikerDroids.Remove(strikerDroids[0]);
        }
        yield return new WaitForSeconds(1.5f);
        preShotBullet.SetActive(true);
        yield return new WaitForSeconds(1.5f);

        anim.SetBool("SniperShot", true);
        yield return new WaitForSeconds(0.2f);
        anim.SetBool("SniperShot", false);
        yield return new WaitForSeconds(2f);

        lowPos = true;
        yield return new WaitForSeconds(1.5f);
        preShotBullet.SetActive(true);
        yield return new WaitForSeconds(1.5f);

        anim.SetBool("SniperShot", true);
        yield return new WaitForSeconds(0.2f);
        anim.SetBool("SniperShot", false);
        yield return new WaitForSeconds(2f);

        midPos = true;
        yield return new WaitForSeconds(1.5f);
        preShotBullet.SetActive(true);
        yield return new WaitForSeconds(1.5f);

        anim.SetBool("SniperShot", true);
        yield return new WaitForSeconds(0.2f);
        anim.SetBool("SniperShot", false);


        startCycle = false;
        lastpositions = false;
        // After 1 s the loop resets and the attack starts again from aim.
        Invoke("ResetBossForLoop", 1f);
    }

    /// <summary>
    /// This undoes the per-loop changes: the shot count, fade, ball index, ball speed, and the fade
    /// and material alpha (set to 0.7). Then the volley cycle begins again.
    /// </summary>
    private void ResetBossForLoop()
    {
        shotScript.currentShots = 0;
        shotScript.shootEnergyBalls = true;
        fadeMaterials = false;
        currentEnergyBall = 0;
        // Undoes the speed-up that increseBallSpeed added during the last cycle.
        eBallsSpeed = 3f;
        alpha = 0.7f;

        foreach (var balMat in energyBallsMat)
        {
            var newColor = balMat.color;
            balMat.color = new Color(newColor.r, newColor.g, newColor.b, 0.7f);
        }
        // Restarts from the aim step, the same path the intro takes.
        StartFirstAttack();
    }

    /// <summary>
    /// Called to end this phase. dead is set first so Update stops moving and shooting, while the
    /// ball fade, which does not check dead, still runs. The slider is pinned at 30, active droids
    /// are killed, the wave wall is hidden, coroutines stop and the death animation plays.
    /// </summary>
    public void ResetAllForLastBattle()
    {
        dead = true;
        shebotSlider.value = 30f;
        EnergyBallsOff();
        foreach (var obj in spawnedDroids)
        {
            if (obj.activeInHierarchy)
            {
                obj.GetComponent<DroidRobot>().DroidDead();
            }
        }
        wallsWaves[0].SetActive(false);
        StopAllCoroutines();
        anim.SetBool("dead", true);
        Invoke("Offf", 2f);
    }

    /// <summary>
    /// Two seconds after the death animation starts, it kills any released droid still active,
    /// hides the wave wall again, then deactivates this object and disables the script.
    /// </summary>
    private void Offf()
    {
        foreach (var obj in spawnedDroids)
        {
            if (obj.activeInHierarchy)
            {
                obj.GetComponent<DroidRobot>().DroidDead();
            }
        }
        wallsWaves[0].SetActive(false);
        gameObject.SetActive(false);
        enabled = false;
    }
}

/*
 * Runs a walking boss through an attack sequence. Update moves it forward, and after
 * walkTimeToAttack seconds of walking, currentAttack selects a roar, a ground hit that drops
 * signs, a wait for players to reach a zone, or, at 10, a final position. Public methods then play
 * sounds, fire lasers and, in the end methods, advance currentAttack and resume walking. The
 * camera's respawn check number changes per phase. The walk pauses whenever no object tagged
 * Player exists and resumes once one returns.
 */
using System.Collections;
using System.Collections.Generic;
using Rewired;
using Rewired.Integration.UnityUI;
using UnityEngine;
using UnityEngine.UI;
public class Stage1Boss : MonoBehaviour
{
    /// <summary>
    /// Set while the walk is paused for lack of players. Update then polls every frame until one
    /// appears.
    /// </summary>
    private bool checkFlorPlayers;
    public List<GameObject> CurrentPlayers = new List<GameObject>();
    public CamPlataforma camScript;
    public GameObject CamMaster;

    public Animator anim;

    
    [Header("States Settings -----------")]
    public bool walk;
    public bool roar;
    public bool tailAttack;
    public bool handAttack;
    /// <summary>
    /// Selects the attack when a walk ends: 0 roar, 1 ground hit, 2 wait for zone, 10 last
    /// position. Any other value ends the walk without starting an attack here.
    /// </summary>
    public int currentAttack;
    public bool waitingPlayersPos;
    public bool playersOnZone1;
    public bool startAttack3;

    public bool stay;

    [Header("Walk Settings -----------")]
    public float walkSpeed;
    /// <summary>
    /// Seconds walked since the last reset, compared with walkTimeToAttack.
    /// </summary>
    public float elapsedWalk;
    public float walkTimeToAttack;
    public float walkSpeedFix, walkTimeToAttackFix;

    [Header("Laser Attack Settings -----------")]
    public LaserStartIxlator laserScript;
    public List<AudioClip> laserAttackClips;
    public AudioSource laserAttackSound;
    
    [Header("Carteles Settings -----------")]
    public List<GameObject> carteles;
    public List<Transform> cartelesTargetPos;
    public List<BoxCollider> cartelesBc;
    public List<float> cartelesSpeed;

    public bool dropCarteles;
    public GameObject CanvasCarteles;
    public AudioSource canvasAlertSound;
    public float canvasCartelesTimer;
    public float canvasCartelOff;
    /// <summary>
    /// Lets the sign alert sequence play only on its first run.
    /// </summary>
    private bool oneUse;

    /// <summary>
    /// Each flag makes its sign's landing handling run once, even though the sign stays at its
    /// target.
    /// </summary>
    private bool cartel1, cartel2, cartel3;

    [Header("Zoner Settings -----------")]
    public GameObject zoner;

    public bool laserFight;
    public bool lastPos;



    public GameObject leviathanHitbox;

    public EndStageManagger endStageManaggerr; 
    public GameObject zoner2;
    void Start()
    {

        // The ground hit lowers the check number to 8. The other phases in this class set it back
        // to 13.
        camScript.useFixedCamRespawn = true;
        camScript.numOfRespawnCheck = 13;
    }

    // Update is called once per frame
    void Update()
    {
        
        // stay pauses the walk, and lastPos stops it for good once the final position is reached.
        if (walk && !stay && !lastPos)
        {
            transform.Translate(0, 0, walkSpeed * Time.deltaTime);
            elapsedWalk += Time.deltaTime;

            
            // With walkTimeToAttack at 15.25, the attack is chosen on the first frame at or after
            // 15.25 walked seconds.
            if(elapsedWalk >= walkTimeToAttack)
            {
                walk = false;

                if(currentAttack == 0)
                {
                    RoarAttack();
                }  

                if(currentAttack == 1)
                {
                    HitGroundAttack();
                }

                // Attack 2 does not start at once. The boss idles with zoner active until
                // playersOnZone1 is set.
                if(currentAttack == 2)
                {
                    waitingPlayersPos = true;
                    walk = false;
                    anim.SetBool("WaitForPos", true);

                    zoner.SetActive(true);

                    camScript.numOfRespawnCheck = 13;
                }

                // Once lastPos is set, the walk block above never runs again.
                if(currentAttack == 10)
                {
                    walk = false;
                    lastPos = true;
                    anim.SetBool("LoopEnd", true);

                    camScript.numOfRespawnCheck = 13;
                    zoner2.SetActive(true);
                    
                }
            }
        }

        // Each sign moves toward its target at its own speed. MoveTowards does not overshoot, and
        // Unity's Vector3 equality tolerates tiny differences, so the checks below become true on
        // arrival.
        if (dropCarteles)
        {
            carteles[0].transform.position = Vector3.MoveTowards(carteles[0].transform.position, cartelesTargetPos[0].position, cartelesSpeed[0] * Time.deltaTime);
            carteles[1].transform.position = Vector3.MoveTowards(carteles[1].transform.position, cartelesTargetPos[1].position, cartelesSpeed[1] * Time.deltaTime);
            carteles[2].transform.position = Vector3.MoveTowards(carteles[2].transform.position, cartelesTargetPos[2].position, cartelesSpeed[2] * Time.deltaTime);

            if (carteles[0].transform.position == cartelesTargetPos[0].position)
            {
                // On landing, the assistant is told and the sign's collider is turned off.
                if (!cartel1)
                {
                    cartel1 = true;
                    GetComponent<LeviathanStreetAssistant>().CartelOnGround();
                    cartelesBc[0].enabled = false;
                }
            }

            if (carteles[1].transform.position == cartelesTargetPos[1].position)
            {
                if (!cartel2)
                {
                    cartel2 = true;
                    GetComponent<LeviathanStreetAssistant>().CartelOnGroundB();
                    cartelesBc[1].enabled = false;
                }
            }

            if (carteles[2].transform.position == cartelesTargetPos[2].position)
            {
                if (!cartel3)
                {
                    cartel3 = true;
                    GetComponent<LeviathanStreetAssistant>().CartelOnGroundC();
                    cartelesBc[2].enabled = false;
                }
            }
        }

        // startAttack3 makes this run only once, and elapsedWalk is zeroed for the next walk.
        if (playersOnZone1 && !startAttack3)
        {
            elapsedWalk = 0;
            startAttack3 = true;
            anim.SetInteger("NumAttack", 2);
            anim.SetBool("Attack", true);
            anim.SetBool("WaitForPos", false);

            camScript.numOfRespawnCheck = 13;
            
        }


        // comprueba si hay players
                
                if(walk){
                    // This search runs every frame while walking. With no players found, the walk
                    // stops and NoPlayers is set.
                    CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
                    if(CurrentPlayers.Count <= 0){
                        walk = false;
                        anim.SetBool("NoPlayers", true);

                        checkFlorPlayers = true;
                    }
                }
                // When a player reappears, walking resumes with elapsedWalk kept, so the walk
                // continues where it stopped.
                if(checkFlorPlayers){
                    CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
                    if(CurrentPlayers.Count > 0){
                        walk = true;
                        anim.SetBool("NoPlayers", false);
                        checkFlorPlayers = false;
                    }
                }
    }



    /// <summary>
    /// Uses the same clip as RoarShootSound, but fires the lasers through the end stage manager.
    /// </summary>
    public void RoarShootLastFightSound()
    {
        
        laserAttackSound.clip = laserAttackClips[1];
        laserAttackSound.Play();
        endStageManaggerr.ShootTheLasers();

    }



    void RoarAttack()
    {
        anim.SetInteger("NumAttack", 0);
        anim.SetBool("Attack", true);
    }

    public void RoarAsound()
    {
        laserAttackSound.clip = laserAttackClips[0];
        laserAttackSound.Play();
    }

    public void RoarShootSound()
    {
        laserAttackSound.clip = laserAttackClips[1];
        laserAttackSound.Play();
        laserScript.ShootLaserrr();
    }

    /// <summary>
    /// LaserEnded stays true until RoadAttackEnd clears it. The laserFight branch runs once each
    /// time that flag is set.
    /// </summary>
    public void LaserEnded()
    {
        
        anim.SetBool("LaserEnded", true);

        if (laserFight)
        {
            laserFight = false;
            GetComponent<LeviathanStreetAssistant>().LaserFightEnded();
        }
    }

    /// <summary>
    /// After the roar at 0, this raises currentAttack to 1, so the next finished walk picks the
    /// ground hit.
    /// </summary>
    public void RoadAttackEnd()
    {
        currentAttack++;
        
        elapsedWalk = 0;
        anim.SetBool("Attack", false);
        anim.SetBool("LaserEnded", false);
        walk = true;
    }

    /// <summary>
    /// Besides the animation, this starts the sign alert coroutine and lowers the respawn check to
    /// 8. ResetHitGroundAttack restores it to 13.
    /// </summary>
    void HitGroundAttack()
    {
        // anim
        anim.SetInteger("NumAttack", 1);
        anim.SetBool("Attack", true);
        StartCoroutine("Cartelessss");

        


        camScript.numOfRespawnCheck = 8;

    }

    /// <summary>
    /// Only the third sign's collider is enabled here. The other two keep whatever state they had.
    /// </summary>
    public void CartelesOn()
    {
        dropCarteles = true;
        camScript.camBigShake();
        foreach(GameObject o in carteles)
        {
            o.SetActive(true);
        }

        cartelesBc[2].enabled = true;
    }

    /// <summary>
    /// With speed 4.25 for 15.25 seconds, the boss covers about 64.8 units before its next attack.
    /// That attack is number 2, since currentAttack goes from 1 to 2.
    /// </summary>
    public void ResetHitGroundAttack()
    {
        anim.SetBool("Attack", false);

        elapsedWalk = 0;
        walkSpeed = 4.25f;
        walkTimeToAttack = 15.25f;
        walk = true;
        GetComponent<LeviathanStreetAssistant>().ActivateFences();
        currentAttack++;

        camScript.numOfRespawnCheck = 13;

    }

    /// <summary>
    /// Plays clip 2, fires the laser and enables pushing for player one in every case, and for
    /// player two only when that player is not game over.
    /// </summary>
    public void RoarShootFight()
    {
        laserAttackSound.clip = laserAttackClips[2];
        laserAttackSound.Play();

        laserScript.ShootLaserrr();
        GetComponent<LeviathanStreetAssistant>().canvasFight.SetActive(true);
        GetComponent<LeviathanStreetAssistant>().PushAmbulance = true;
        GetComponent<LeviathanStreetAssistant>().Pushp1.GetComponent<PlayerPush>().canPush = true;
        GetComponent<LeviathanStreetAssistant>().Pushp1.GetComponent<PlayerPush>().StartPushingSounds();

        if(!SettingsGamemanagger.Instance.p2GameOver){
        GetComponent<LeviathanStreetAssistant>().Pushp2.GetComponent<PlayerPush>().canPush = true;
        }
    }

    /// <summary>
    /// Flashes the alert canvas three times, holding the last flash twice as long. With a timer of
    /// 1 and an off time of 0.5, it lasts 1+0.5+1+0.5+2 = 5 seconds.
    /// </summary>
    IEnumerator Cartelessss()
    {
        if (!oneUse)
        {
            CanvasCarteles.SetActive(true);
            canvasAlertSound.Play();
            yield return new WaitForSeconds(canvasCartelesTimer);
            CanvasCarteles.SetActive(false);
            yield return new WaitForSeconds(canvasCartelOff);
            CanvasCarteles.SetActive(true);
            canvasAlertSound.Play();
            yield return new WaitForSeconds(canvasCartelesTimer);
            CanvasCarteles.SetActive(false);
            yield return new WaitForSeconds(canvasCartelOff);
            CanvasCarteles.SetActive(true);
            canvasAlertSound.Play();
            yield return new WaitForSeconds(canvasCartelesTimer * 2);
            CanvasCarteles.SetActive(false);

            oneUse = true;
        }

        

    }

    /// <summary>
    /// LevHitBoxOn and LevHitBoxOff switch the boss hitbox object on and off.
    /// </summary>
    public void LevHitBoxOn()
    {
        leviathanHitbox.SetActive(true);
    }

    public void LevHitBoxOff()
    {
        leviathanHitbox.SetActive(false);
    }
}

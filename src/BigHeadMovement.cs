/*
 * Runs a boss encounter in stages, driven by flags checked in each Update. Two seconds after the
 * music volume reaches zero, the boss descends to targetPos. On arrival it blasts a turtle object
 * and six platforms toward explosion targets, starts background scrolling, music, effects and the
 * camera drop to y = -8, reconfigures players for a falling stage and polls them every 0.2 s. The
 * health bar then fades in and fills up to the boss's current HP. After that the boss patrols
 * between minX and maxX until its HP reaches zero, when players are shielded and the end-stage
 * object is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class BigHeadMovement : MonoBehaviour
{
    public Animator anim;
    public GameObject characterModel;
    public BigHeadStart startScript;
    public GameObject mainCam;
    public float camSpeed;
    public bool moveCam;
    public GameObject lowBulletsMaster;
    [Header("Intro Settings -----------")]
    public Transform targetPos;
    public float speedIntro;
    public bool onIntro;


    public GameObject turtleBoss;
    public List<GameObject> plataformas;
    public List<Transform> explotionTargets;
    public float explotionSpeed;
    public ParticleSystem explotionFx;
    public AudioSource explotionSound;
    public bool exploded;
    public float timeStop;

    public bool scrollBackGround;
    public List<GameObject> ScrollParts;
    public float scrollSpeed;
    public float maxYColumns,maxYWalls;
    public Transform wallsStartPos, columnsStartPos;

    public HeartMusic musicScript;
    public bool checkMusicFade;

    public ParticleSystem groundSplash;

    public int multiploTurtle;
    public ParticleSystem airFxParticles;


    public List<BoxCollider> oldFloorOff;

    public List<GameObject> CurrentPlayers = new List<GameObject>();
    [Header("Canvas Settings -----------")]
    public CanvasGroup canvasGroupBigHead;
    public UnityEngine.UI.Slider canvasSlider;
    public bool refill;
    public Health hpScript;
    public float refillSpeed;
    public bool onFight;

    [Header("Movement Settings -----------")]
    public float minX, maxX;
    public float speed;
    public Quaternion leftRot, rightRot;
    public float rotSpeed;
    public bool moveLeft;

    /// <summary>
    /// Guards the death block, which is checked every frame, so players are shielded and the end
    /// object is enabled just once.
    /// </summary>
    private bool callOnce;

    public GameObject endStageObj;


    void Start()
    {
    }

    void Update()
    {
        if (checkMusicFade)
        {
            if (musicScript.musicSound.volume<=0)
            {
                checkMusicFade = false;
                Invoke("StartFight", 2);
            }
        }
        //Finish Intro
        if (moveCam)
        {
            // Only y changes: the camera keeps its x and z while sliding down to the fixed height
            // -8.
            Vector3 test = new Vector3(mainCam.transform.position.x, -8, mainCam.transform.position.z);
            mainCam.transform.position = Vector3.MoveTowards(mainCam.transform.position, test, camSpeed * Time.deltaTime);
            if (mainCam.transform.position.y<=-8)
            {
                moveCam = false;
            }
        }

        //Intro ---------------------------------------------
        if (onIntro)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos.position, speedIntro * Time.deltaTime);
            if (transform.position == targetPos.position)
            {
                refill = true;
                Invoke("StopExploded", timeStop);
                // Clearing onIntro makes this arrival block run once. StopExploded, due after
                // timeStop seconds, deactivates the platforms, and Boom needs that before it can
                // finish.
                onIntro = false;
                exploded = true;
                scrollBackGround = true;
                explotionSound.Play();
                groundSplash.Play();
                musicScript.PlayBigHeartMusic();
                startScript.ConfigPlayers();
                airFxParticles.Play();
                // The old floor colliders are switched off here, alongside the falling-stage flags
                // set on the players and the settings instance.
                foreach (BoxCollider b in oldFloorOff)
                {
                    b.enabled = false;
                }
                InvokeRepeating("CheckPlayersStats",0.2f,0.2f);
                moveCam = true;
                lowBulletsMaster.SetActive(true);
                SettingsGamemanagger.Instance.isFallingStage = true;
            }
        }
        //Exploded
        if (exploded)
        {
            Boom();
        }

        //Move Background
        if (scrollBackGround)
        {
            ScrollingStageBackground();
        }
        //Refil HP
        if (refill)
        {
            if (canvasGroupBigHead.alpha < 1)
            {
                // Fades at one alpha unit per second, so a hidden bar appears in about one second.
                canvasGroupBigHead.alpha += 1 * Time.deltaTime;
            }
            // maxValue tracks current HP, so the bar fills to whatever HP the boss has. For
            // example, with 400 HP and refillSpeed 100 the fill takes four seconds, and then the
            // fight starts.
            canvasSlider.maxValue = hpScript.CurrentHp;
            if (canvasSlider.value < hpScript.CurrentHp)
            {
                canvasSlider.value += refillSpeed * Time.deltaTime;
            }
            if (canvasSlider.value >= canvasSlider.maxValue)
            {
                anim.SetBool("fight",true);
                    refill = false;
                    onFight = true;
                hpScript.shieldOn = false;
            }
        }

        //OnFight
        if (onFight)
        {
            // During the fight the slider mirrors HP directly instead of animating.
            canvasSlider.value = hpScript.CurrentHp;
            // Ping-pong patrol in which moveLeft flips at minX and maxX. Both branches can run in
            // one frame: when the left branch clears moveLeft at minX, the next check sees false
            // and moves right at once.
            if (moveLeft)
            {
                transform.Translate(-speed*Time.deltaTime, 0, 0);
                // RotateTowards turns at rotSpeed*100 degrees per second toward the facing
                // rotation, so for example rotSpeed 2 gives 200 degrees per second.
                float step = rotSpeed * 100 * Time.deltaTime;
                characterModel.transform.rotation = Quaternion.RotateTowards(characterModel.transform.rotation, leftRot, step);

                if (transform.position.x<=minX)
                {
                    moveLeft = false;
                }
            }
            if (!moveLeft)
            {
                transform.Translate(speed * Time.deltaTime, 0, 0);
                float step = rotSpeed * 100 * Time.deltaTime;
                characterModel.transform.rotation = Quaternion.RotateTowards(characterModel.transform.rotation, rightRot, step);

                if (transform.position.x >= maxX)
                {
                    moveLeft = true;
                }
            }
        }
        //Check Dead
        if (hpScript.CurrentHp<=0)
        {
            onFight = false;
            if (!callOnce)
            {
                foreach (GameObject p in CurrentPlayers)
                {
                    p.GetComponent<Health>().shieldOn = true;
                }
                callOnce = true;
                // Sets stopFight on the CellFleshMaster component of lowBulletsMaster, so that
                // object must carry one.
                lowBulletsMaster.GetComponent<CellFleshMaster>().stopFight = true;
                endStageObj.SetActive(true);
            }
        }
        
    }

    /// <summary>
    /// Each frame, moves the turtle toward explotionTargets[6] at explotionSpeed times
    /// multiploTurtle, and platforms 0 to 5 toward targets 0 to 5. This needs seven targets and six
    /// platforms. It ends only when the turtle has arrived and platform 0 has been deactivated by
    /// StopExploded.
    /// </summary>
    private void Boom()
    {
        turtleBoss.transform.position = Vector3.MoveTowards(turtleBoss.transform.position, explotionTargets[6].position, explotionSpeed * multiploTurtle * Time.deltaTime);
        plataformas[0].transform.position = Vector3.MoveTowards(plataformas[0].transform.position, explotionTargets[0].position, explotionSpeed * Time.deltaTime);
        plataformas[1].transform.position = Vector3.MoveTowards(plataformas[1].transform.position, explotionTargets[1].position, explotionSpeed * Time.deltaTime);
        plataformas[2].transform.position = Vector3.MoveTowards(plataformas[2].transform.position, explotionTargets[2].position, explotionSpeed * Time.deltaTime);
        plataformas[3].transform.position = Vector3.MoveTowards(plataformas[3].transform.position, explotionTargets[3].position, explotionSpeed * Time.deltaTime);
        plataformas[4].transform.position = Vector3.MoveTowards(plataformas[4].transform.position, explotionTargets[4].position, explotionSpeed * Time.deltaTime);
        plataformas[5].transform.position = Vector3.MoveTowards(plataformas[5].transform.position, explotionTargets[5].position, explotionSpeed * Time.deltaTime);

        if (turtleBoss.transform.position == explotionTargets[6].position && !plataformas[0].activeInHierarchy)
        {
            turtleBoss.SetActive(false);
            exploded = false;
        }
    }
    private void StopExploded()
    {
        foreach (GameObject p in plataformas)
        {
            p.SetActive(false);
        }
    }
    /// <summary>
    /// Both parts move along local y each frame. When either passes its own y limit, it snaps back
    /// to its start transform, so columns and walls loop independently.
    /// </summary>
    private void ScrollingStageBackground()
    {
        ScrollParts[0].transform.Translate(0, scrollSpeed * Time.deltaTime, 0);
        ScrollParts[1].transform.Translate(0, scrollSpeed * Time.deltaTime, 0);

        if (ScrollParts[0].transform.position.y >= maxYColumns)
        {
            ScrollParts[0].transform.position = columnsStartPos.position;
        }
        if (ScrollParts[1].transform.position.y >= maxYWalls)
        {
            ScrollParts[1].transform.position = wallsStartPos.position;
        }
    }
    private void StartFight()
    {
        onIntro = true;
    }
    /// <summary>
    /// Runs every 0.2 s after the intro and re-finds players by tag, so a player that appears later
    /// also gets RayLength 0, fallingStage set and movement enabled. Only one or two players are
    /// handled.
    /// </summary>
    void CheckPlayersStats()
    {
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));


        if (CurrentPlayers.Count == 1)
        {
            CurrentPlayers[0].GetComponent<PlayerMovement>().RayLength = 0;
            CurrentPlayers[0].GetComponent<PlayerMovement>().fallingStage = true;
            if (CurrentPlayers[0].GetComponent<PlayerMovement>().RayLength == 0 && CurrentPlayers[0].GetComponent<PlayerMovement>().fallingStage == true)
            {
                CurrentPlayers[0].GetComponent<PlayerMovement>().enabled = true;
            }
        }
        if (CurrentPlayers.Count == 2)
        {
            CurrentPlayers[0].GetComponent<PlayerMovement>().RayLength = 0;
            CurrentPlayers[0].GetComponent<PlayerMovement>().fallingStage = true;
            if (CurrentPlayers[0].GetComponent<PlayerMovement>().RayLength == 0 && CurrentPlayers[0].GetComponent<PlayerMovement>().fallingStage == true)
            {
                CurrentPlayers[0].GetComponent<PlayerMovement>().enabled = true;
            }
            CurrentPlayers[1].GetComponent<PlayerMovement>().RayLength = 0;
            CurrentPlayers[1].GetComponent<PlayerMovement>().fallingStage = true;
            if (CurrentPlayers[1].GetComponent<PlayerMovement>().RayLength == 0 && CurrentPlayers[1].GetComponent<PlayerMovement>().fallingStage == true)
            {
                CurrentPlayers[1].GetComponent<PlayerMovement>().enabled = true;
            }
        }
    }
}

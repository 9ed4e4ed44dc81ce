/*
 * Runs a three-phase boss fight as a chain of coroutines, while Update drives per-frame motion and
 * watches health. Start scales health for co-op and launches RutinaHead, which leads into
 * repeating TornadoRutina cycles until health drops to endFirstWaveHp. AjedrezRutina then warps
 * into the wireframe stage and sets StartChess, so Update runs ChessManagger each frame. When
 * health falls below endSecondWaveHp, Update starts BackReality, which restores the stage and
 * loops TornadoRutinaFinal. Every delay comes from waitTimes by index (0 to 16), so that list
 * needs at least 17 entries. The fight ends when health reaches zero: all coroutines stop and
 * deadCinemaObj is shown.
 */
using Rewired.ComponentControls;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class HeadBossMovement : MonoBehaviour
{
    /// <summary>
    /// Filled in Start from every object tagged "Player"; its count decides whether health and
    /// thresholds are scaled.
    /// </summary>
    public List<GameObject> CurrentPlayers = new List<GameObject>();
    public ShipHealth hpScript;
    /// <summary>
    /// Delays in seconds, read by fixed index across all coroutines; some steps subtract 1 or 2
    /// seconds already waited, so those entries must be at least that large.
    /// </summary>
    public List<float> waitTimes;
    /// <summary>
    /// Health at or below which the tornado cycle hands over to the chess phase; checked only at
    /// the end of each cycle.
    /// </summary>
    public float endFirstWaveHp;
    /// <summary>
    /// Health below which the chess phase ends and BackReality starts; checked every frame while
    /// StartChess is set.
    /// </summary>
    public float endSecondWaveHp;
    public GameObject deadCinemaObj;
    public HeadSound soundScript;
    [Header("Boss Head Glass Settings -----------")]
    public GameObject glassObj;
    public Animator animGlass;

    [Header("Boss Move Settings -----------")]

    public float speedIdle;
    public float maxY;
    public float minY;
    /// <summary>
    /// True while the idle bob is moving the head upward.
    /// </summary>
    bool up;

    [Header("Tornado Attack Settings -----------")]
    public List<ParticleSystem> tornadosFxs;
    public List<GameObject> tornadosBc;
    public float timeBcOff;
    public List<int> tornadosOrder;

    public List<ParticleSystem> eyesFx;
    [Header("Succion Attack Settings -----------")]
    public ParticleSystem succionFx;
    public GameObject succionHitbox;
    public GameObject succionDeath;

    [Header("Boss Head WireFrame Settings -----------")]
    public GameObject wireframeHead;
    public Transform headTargetPos;
    public float speed;
    public bool moveWireHead;
    /// <summary>
    /// Target rotation for the wireframe head while moveWireHead is set.
    /// </summary>
    public Quaternion rotWire;
    /// <summary>
    /// Multiplied by 100 to give degrees per second, so 0.9 turns the head at 90 degrees per
    /// second.
    /// </summary>
    public float rotWireSpeed;
    [Header("WireFrame stage Settings -----------")]
    public List<GameObject> stageWire;
    public List<GameObject> offObj;
    public List<ParticleSystem> redEyes;
    public Animator animWireHead;

    [Header("Chess Settings -----------")]
    public bool StartChess;
    public List<GameObject> playableChessObjects;
    public List<GameObject> chessObjects;
    /// <summary>
    /// Board squares addressed by the move indices below; the scripted loops use indices up to 17,
    /// so at least 18 entries are needed.
    /// </summary>
    public List<Vector3> movementsPositions;

    /// <summary>
    /// Counts completed alfil-horse-queen-tower rounds from 0 to 7; reaching 8 wraps it to 0 and
    /// raises the piece speeds.
    /// </summary>
    public int currentLoop;
    [Header("Chess Stats Settings -----------")]

    public bool moveAlfil;
    public bool moveHorse;
    public bool moveQueen;
    public bool MoveTower;

    public float alfilSpeed;
    public float horseSpeed;
    public float queenSpeed;
    public float towerSpeed;

    public float maxSpeedChess;
    public float finalSpeedChess;
    [Header("Chess Pieces Move Info Settings -----------")]

    public int currentMoveAlfil;                //Current movement Post of the alfil
    public List<int> currentMovesHorse;         //0 is "a" and 1 is "b"
    public bool horseToApos;
    public bool horseToBpos;
    public int currentMoveQueen;                 //Current movement Post of the Queen
    public int currentMoveTower;                //Current movement Post of the Tower
    public List<GameObject> chessPiecesHitboxes;

    [Header("Reality Settings -----------")]
    public bool wirereturnPos;

    public List<ParticleSystem> blueEyes;
    public List<int> eyesOrder;
    public List<ParticleSystem> tornadosFxsEnd;
    /// <summary>
    /// Holds the last roll from TornadoRutinaFinal so it can be seen in the inspector.
    /// </summary>
    public float currentNumberrrr;
    public List<GameObject> tornadosBc2;
    [Header("Canvas Settings -----------")]
    public CanvasGroup canvasHead;
    public UnityEngine.UI.Slider sliderHead;
    public bool awakeCanvas;
    public float refillSpeed; 
    public float fadeSpeedCanvas; 
    void Start()
    {
        up = true;
        StartCoroutine("RutinaHead");
        print("start the fight!!!");
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
        if (CurrentPlayers.Count>1)
        {
            // With two or more players, health and both thresholds are multiplied by 1.6, so 1000
            // health with thresholds 600 and 300 becomes 1600, 960 and 480, keeping the phase
            // changes at the same fractions.
            hpScript.currentHealth = hpScript.currentHealth * 1.6f;
            endFirstWaveHp *= 1.6f;
            endSecondWaveHp *= 1.6f;
        }
        // The slider's maximum is taken from the scaled starting health, so it shows the fraction
        // that remains.
        sliderHead.value = hpScript.currentHealth;
        sliderHead.maxValue = hpScript.currentHealth;
        hpScript.gameObject.SetActive(true);
    }
    void Update()
    {
        HeadMovement();
        if (StartChess)
        {
            // The pieces are still moved on the frame the threshold is crossed; chess stops from
            // the next frame.
            ChessManagger();
            if (hpScript.currentHealth < endSecondWaveHp)
            {
                foreach (GameObject chessHb in chessPiecesHitboxes)
                {
                    chessHb.SetActive(false);
                }
                StartChess = false;
                StartCoroutine("BackReality");
            }
        }
        if (hpScript.currentHealth>0)
        {
            // Only positive values are shown; at zero or below the canvas is hidden instead.
            sliderHead.value = hpScript.currentHealth;
        }
        if (hpScript.currentHealth<=0)
        {
            // This branch runs on every frame while health is at or below zero; StopAllCoroutines
            // ends whichever phase coroutine is running, including a self-restarting tornado loop.
            hpScript.gameObject.SetActive(false);
            canvasHead.alpha = 0f;
            canvasHead.gameObject.SetActive(false);
            StopAllCoroutines();
            deadCinemaObj.SetActive(true);
            
        }
    }
    void HeadMovement()
    {
        // Both checks run in the same frame, so on the frame the top is reached the head also
        // takes one step down.
        if (up == true)
        {
            // Translate uses local space by default, so the bob follows the object's own up axis
            // while the limits are tested on world y.
            transform.Translate(0, speedIdle * Time.deltaTime, 0);
            if (transform.position.y >= maxY)
            {
                up = false;
            }
        }
        if (up == false)
        {
            transform.Translate(0, -speedIdle * Time.deltaTime, 0);
            if (transform.position.y <= minY)
            {
                up = true;
            }
        }
        if (moveWireHead == true)
        {
            // MoveTowards never overshoots and lands exactly on the target, so the equality test
            // below does become true.
            wireframeHead.transform.position = Vector3.MoveTowards(wireframeHead.transform.position, headTargetPos.position, speed * Time.deltaTime);

            float rotationSpeed = rotWireSpeed * 100 * Time.deltaTime;
            wireframeHead.transform.rotation = Quaternion.RotateTowards(wireframeHead.transform.rotation, rotWire, rotationSpeed);
            // Movement stops only once both position and rotation match; a slow rotation keeps the
            // flag set after the head has arrived.
            if (wireframeHead.transform.position == headTargetPos.position && wireframeHead.transform.rotation == rotWire)
            {
                moveWireHead = false;
            }
        }
        if (wirereturnPos == true)
        {
            // Returns the wireframe head to the glass head's pose; the glass object is switched on
            // only when the match is reached.
            wireframeHead.transform.position = Vector3.MoveTowards(wireframeHead.transform.position, glassObj.transform.position, speed * Time.deltaTime);

            float rotationSpeed = rotWireSpeed * 100 * Time.deltaTime;
            wireframeHead.transform.rotation = Quaternion.RotateTowards(wireframeHead.transform.rotation, glassObj.transform.rotation, rotationSpeed);
            if (wireframeHead.transform.position == glassObj.transform.position && wireframeHead.transform.rotation == glassObj.transform.rotation)
            {
                wirereturnPos = false;
                glassObj.SetActive(true);
            }
        }
    }
    IEnumerator RutinaHead()
    {
        // First delay before the first tornado cycle.
        yield return new WaitForSeconds(waitTimes[0]);
        StartCoroutine("TornadoRutina");
    }
    /// <summary>
    /// One full attack cycle: the eyes glow, then tornadoes spawn in the order 0, 2, 1, each with
    /// its collision object, followed by the suction attack.
    /// </summary>
    IEnumerator TornadoRutina()
    {
        yield return new WaitForSeconds(waitTimes[1]);
        eyesFx[0].Play();
        soundScript.EyesTornadoPlay();
        yield return new WaitForSeconds(waitTimes[2]);
        tornadosFxs[0].Play();
        tornadosBc[0].SetActive(true);
        soundScript.TornadoSound();
        yield return new WaitForSeconds(waitTimes[3]);
        eyesFx[1].Play();
        soundScript.EyesTornadoPlay();
        yield return new WaitForSeconds(waitTimes[4]);
        tornadosFxs[2].Play();
        tornadosBc[2].SetActive(true);
        soundScript.TornadoSound();
        yield return new WaitForSeconds(waitTimes[5]);
        eyesFx[0].Play();
        eyesFx[1].Play();
        soundScript.EyesTornadoPlay();
        yield return new WaitForSeconds(waitTimes[6]);
        tornadosFxs[1].Play();
        tornadosBc[1].SetActive(true);
        soundScript.TornadoSound();
        yield return new WaitForSeconds(waitTimes[7]);
        animGlass.SetBool("smile", true);
        // The suction waits are split around fixed pauses, so waitTimes[8] of 5 gives 2 seconds,
        // then the radial effect, then 3 more seconds.
        yield return new WaitForSeconds(2f);
        CameraPlay.Radial(0.5f, 0.5f, 9f, 0.125f);
        yield return new WaitForSeconds(waitTimes[8]-2);
        succionFx.Play();
        soundScript.SucPlay();
        yield return new WaitForSeconds(1f);
        // off is reset before the object is enabled, so the suction death object starts in its
        // active state on every cycle.
        succionDeath.GetComponent<SuccionDeath>().off = false;
        succionDeath.SetActive(true);
        succionHitbox.SetActive(true);
        yield return new WaitForSeconds(waitTimes[9]-1);
        animGlass.SetBool("smile", false);
        yield return new WaitForSeconds(waitTimes[10]);
        // Health is checked once per cycle here: above the threshold the cycle restarts itself,
        // otherwise the chess phase begins.
        if (hpScript.currentHealth>endFirstWaveHp)
        {
            
            StartCoroutine("TornadoRutina");
        }
        if (hpScript.currentHealth<= endFirstWaveHp)
        {
            
            StartCoroutine("AjedrezRutina");
        }

    }
    /// <summary>
    /// Warp into the chess stage: red eyes and a warp effect, then the wireframe stage replaces the
    /// objects in offObj and the wireframe head moves to headTargetPos.
    /// </summary>
    IEnumerator AjedrezRutina()
    {
        yield return new WaitForSeconds(waitTimes[11]);
        foreach (ParticleSystem redEye in redEyes)
        {
            redEye.Play();
        }
        soundScript.EyesPreWarpPlay();
        yield return new WaitForSeconds(2);
        wireframeHead.SetActive(true);
        CameraPlay.Drunk_ON(CameraPlay.Drunk_Preset.Drunk_Burn);
        CameraPlay.Radial(0.5f, 0.5f, 2f, 0.25f);
        soundScript.WarpPlay();
        yield return new WaitForSeconds(waitTimes[12]);
        foreach (GameObject stageW in stageWire)
        {
            stageW.SetActive(true);
        }
        
        foreach (GameObject offOb in offObj)
        {
            offOb.SetActive(false);
        }
        foreach (GameObject chessOb in chessObjects)
        {
            chessOb.SetActive(true);
        }
        moveWireHead = true;
        yield return new WaitForSeconds(waitTimes[13]-1);
        soundScript.EndWarpPlay();
        yield return new WaitForSeconds(1f);
        CameraPlay.Drunk_OFF();
        // Turns shadows on through the shared settings instance while the wireframe stage is
        // shown; BackReality turns them off again.
        SettingsGamemanagger.Instance.shipLevelShadowsOn = true;
        yield return new WaitForSeconds(waitTimes[14]);
        // Moves and resizes the damage target with its collider so it matches the wireframe head's
        // new position for the chess phase.
        hpScript.gameObject.transform.position = new Vector3(5.58f, 15.64f, 0.6f);
        hpScript.gameObject.transform.localScale = new Vector3(4.280918f, 5, 17.9235f);
        hpScript.gameObject.GetComponent<BoxCollider>().size = new Vector3(1f, 3, 1f);
        StartChess = true;
        foreach (GameObject chessHb in chessPiecesHitboxes)
        {
            chessHb.SetActive(true);
        }
        // Starts the first alfil move; ChessManagger then chains the other pieces.
        moveAlfil = true;
    }
    /// <summary>
    /// Called every frame while StartChess is set; moves one piece at a time in a fixed chain,
    /// alfil, then horse to square a and then b, then queen, then tower, then back to alfil.
    /// </summary>
    void ChessManagger()
    {
        if (moveAlfil)          // Alfil logic
        {
            playableChessObjects[0].transform.position = Vector3.MoveTowards(playableChessObjects[0].transform.position, movementsPositions[currentMoveAlfil], alfilSpeed * Time.deltaTime);

            // On arrival control passes on: the horse flags are reset so it always visits square a
            // before square b.
            if (playableChessObjects[0].transform.position == movementsPositions[currentMoveAlfil])
            {
                moveAlfil = false;
                horseToBpos = false;
                horseToApos = true;
                moveHorse = true;
                soundScript.Playchess();
            }
        }
        if (moveHorse)          // Horse logic
        {
            if (horseToApos)
            {
                playableChessObjects[1].transform.position = Vector3.MoveTowards(playableChessObjects[1].transform.position, movementsPositions[currentMovesHorse[0]], horseSpeed * Time.deltaTime);
                if (playableChessObjects[1].transform.position == movementsPositions[currentMovesHorse[0]])
                {
                    horseToApos = false;
                    horseToBpos = true;
                }
            }
            if (horseToBpos)
            {
                playableChessObjects[1].transform.position = Vector3.MoveTowards(playableChessObjects[1].transform.position, movementsPositions[currentMovesHorse[1]], horseSpeed * Time.deltaTime);
                if (playableChessObjects[1].transform.position == movementsPositions[currentMovesHorse[1]])
                {
                    horseToBpos = false;
                    moveQueen = true;
                    soundScript.Playchess();
                }
            }
        }
        if (moveQueen)          //Queen logic
        {
            playableChessObjects[2].transform.position = Vector3.MoveTowards(playableChessObjects[2].transform.position, movementsPositions[currentMoveQueen], queenSpeed * Time.deltaTime);
            if(playableChessObjects[2].transform.position == movementsPositions[currentMoveQueen])
            {
                moveQueen = false;
                MoveTower = true;
                soundScript.Playchess();
            }
        }
        if (MoveTower)          //Tower logic
        {
            playableChessObjects[3].transform.position = Vector3.MoveTowards(playableChessObjects[3].transform.position, movementsPositions[currentMoveTower], towerSpeed * Time.deltaTime);
            if (playableChessObjects[3].transform.position == movementsPositions[currentMoveTower])
            {
                MoveTower = false;
                soundScript.Playchess();
                // Counting: after a round with currentLoop 7 it becomes 8, the branch below resets
                // it to 0 and loads round 0's squares.
                if (currentLoop < 8)
                {
                    currentLoop++;
                }
                if (currentLoop>=8)
                {
                    animWireHead.SetBool("smile", true);
                    currentLoop = 0;
                    // The first wrap raises all speeds to maxSpeedChess and later wraps set them
                    // to finalSpeedChess; if finalSpeedChess is below maxSpeedChess, the following
                    // check puts them back to maxSpeedChess.
                    if(alfilSpeed>= maxSpeedChess)
                    {
                        alfilSpeed =finalSpeedChess;
                        horseSpeed = finalSpeedChess;
                        queenSpeed = finalSpeedChess;
                        towerSpeed = finalSpeedChess;
                    }
                    if (alfilSpeed < maxSpeedChess)
                    {
                        alfilSpeed = maxSpeedChess;
                        horseSpeed = maxSpeedChess;
                        queenSpeed = maxSpeedChess;
                        towerSpeed = maxSpeedChess;
                    }

                }
                // Each round value picks fixed target squares for all four pieces for the next
                // round.
                if (currentLoop == 0)
                {
                    currentMoveAlfil = 14;
                    currentMovesHorse[0] = 0;
                    currentMovesHorse[1] = 6;
                    currentMoveQueen = 10;
                    currentMoveTower = 0;
                }
                if (currentLoop == 1)
                {
                    currentMoveAlfil = 4;
                    currentMovesHorse[0] = 8;
                    currentMovesHorse[1] = 14;
                    currentMoveQueen = 7;
                    currentMoveTower = 12;

                }
                if (currentLoop == 2)
                {
                    currentMoveAlfil = 11;
                    currentMovesHorse[0] = 2;
                    currentMovesHorse[1] = 3;
                    currentMoveQueen = 0;
                    currentMoveTower = 17;

                }
                if (currentLoop == 3)
                {
                    currentMoveAlfil = 16;
                    currentMovesHorse[0] = 1;
                    currentMovesHorse[1] = 7;
                    currentMoveQueen = 5;
                    currentMoveTower = 11;

                }
                if (currentLoop == 4)
                {
                    currentMoveAlfil = 2;
                    currentMovesHorse[0] = 9;
                    currentMovesHorse[1] = 15;
                    currentMoveQueen = 4;
                    currentMoveTower = 6;

                }
                if (currentLoop == 5)
                {
                    currentMoveAlfil = 12;
                    currentMovesHorse[0] = 17;
                    currentMovesHorse[1] = 11;
                    currentMoveQueen = 14;
                    currentMoveTower = 8;

                }
                if (currentLoop == 6)
                {
                    currentMoveAlfil = 7;
                    currentMovesHorse[0] = 9;
                    currentMovesHorse[1] = 15;
                    currentMoveQueen = 4;
                    currentMoveTower = 11;

                }
                if (currentLoop == 7)
                {
                    currentMoveAlfil = 0;
                    currentMovesHorse[0] = 3;
                    currentMovesHorse[1] = 2;
                    currentMoveQueen = 3;
                    currentMoveTower = 5;


                }
                // Restarts the chain with the alfil at its new target square.
                moveAlfil = true;
            }
        }
    }
    /// <summary>
    /// Leaves the chess stage by mirroring AjedrezRutina with blue eyes: the wireframe stage is
    /// turned off, the hidden objects come back, and the wireframe head returns to the glass head.
    /// </summary>
    IEnumerator BackReality()
    {

        yield return new WaitForSeconds(2f);
        foreach (ParticleSystem blueEye in blueEyes)
        {
            blueEye.Play();
        }
        soundScript.EyesPreWarpPlay();
        yield return new WaitForSeconds(2);
        CameraPlay.Drunk_ON(CameraPlay.Drunk_Preset.Drunk_Burn);
        CameraPlay.Radial(0.5f, 0.5f, 2f, 0.25f);
        soundScript.WarpPlay();
        SettingsGamemanagger.Instance.shipLevelShadowsOn = false;
        // Reuses the warp delays of the chess entry, so both warps take the same time.
        yield return new WaitForSeconds(waitTimes[12]);
        foreach (GameObject stageW in stageWire)
        {
            stageW.SetActive(false);
        }
        foreach (GameObject offOb in offObj)
        {
            offOb.SetActive(true);
        }
        foreach (GameObject chessOb in chessObjects)
        {
            chessOb.SetActive(false);
        }
        wirereturnPos = true;
        // The glass head is rescaled before HeadMovement switches it back on once the wireframe
        // head reaches it.
        glassObj.transform.localScale = new Vector3(8F, 8f,8.6f);
        yield return new WaitForSeconds(waitTimes[13]-1);
        soundScript.EndWarpPlay();
        yield return new WaitForSeconds(1f);
        // Puts the damage target and its collider back into a shape for the glass head's final
        // phase.
        hpScript.gameObject.transform.position = new Vector3(2.77f, 10.87f,2.17f);
        hpScript.gameObject.transform.localScale = new Vector3(8.042f, 5 , 17.9235f);
        hpScript.gameObject.GetComponent<BoxCollider>().size = new Vector3(1f, 1, 1f);
        CameraPlay.Drunk_OFF();
        animGlass.SetBool("smile", true);
        yield return new WaitForSeconds(waitTimes[14]);
        StartCoroutine("TornadoRutinaFinal");
    }
    /// <summary>
    /// Final attack loop: a random order of the three end tornadoes, each announced by the eyes,
    /// repeating until the boss dies.
    /// </summary>
    IEnumerator TornadoRutinaFinal()
    {
        // The integer overload excludes the upper bound, giving 0 to 119; each band of 20 picks
        // one of the six orders of 0, 1, 2, so a roll of 73 falls in 60 to 79 and gives 0, 2, 1.
        int randomNumber = Random.Range(0, 120);
        currentNumberrrr = randomNumber;
        if(randomNumber<20)
        {
            eyesOrder[0] = 0;
            eyesOrder[1] = 1;
            eyesOrder[2] = 2;
        }
        if (randomNumber >= 20&&randomNumber<40)
        {
            eyesOrder[0] = 2;
            eyesOrder[1] = 1;
            eyesOrder[2] = 0;
        }
        if (randomNumber >= 40 && randomNumber < 60)
        {
            eyesOrder[0] = 1;
            eyesOrder[1] = 2;
            eyesOrder[2] = 0;
        }
        if (randomNumber >= 60 && randomNumber <80)
        {
            eyesOrder[0] = 0;
            eyesOrder[1] = 2;
            eyesOrder[2] = 1;
        }
        if (randomNumber >= 80 && randomNumber < 100)
        {
            eyesOrder[0] = 2;
            eyesOrder[1] = 0;
            eyesOrder[2] = 1;
        }
        if (randomNumber >= 100)
        {
            eyesOrder[0] = 1;
            eyesOrder[1] = 0;
            eyesOrder[2] = 2;
        }
        // Index 0 lights eyesFx[2], index 2 lights eyesFx[3], and index 1 lights both.
        if (eyesOrder[0] == 0)
        {
            eyesFx[2].Play();
        }
        if (eyesOrder[0] == 1)
        {
            eyesFx[2].Play();
            eyesFx[3].Play();
        }
        if (eyesOrder[0] == 2)
        {
            eyesFx[3].Play();
        }

        soundScript.EyesTornadoPlay();
        yield return new WaitForSeconds(waitTimes[15]);
        // The same index chooses the end tornado effect and its collision object, so eyesFx,
        // tornadosFxsEnd and tornadosBc2 stay in step.
        tornadosFxsEnd[eyesOrder[0]].Play();
        tornadosBc2[eyesOrder[0]].SetActive(true);
        soundScript.TornadoSound();
        yield return new WaitForSeconds(waitTimes[16]);

        if (eyesOrder[1] == 0)
        {
            eyesFx[2].Play();
        }
        if (eyesOrder[1] == 1)
        {
            eyesFx[2].Play();
            eyesFx[3].Play();
        }
        if (eyesOrder[1] == 2)
        {
            eyesFx[3].Play();
        }

        soundScript.EyesTornadoPlay();
        yield return new WaitForSeconds(waitTimes[15]);
        tornadosFxsEnd[eyesOrder[1]].Play();
        tornadosBc2[eyesOrder[1]].SetActive(true);
        soundScript.TornadoSound();
        yield return new WaitForSeconds(waitTimes[16]);

        if (eyesOrder[2] == 0)
        {
            eyesFx[2].Play();
        }
        if (eyesOrder[2] == 1)
        {
            eyesFx[2].Play();
            eyesFx[3].Play();
        }
        if (eyesOrder[2] == 2)
        {
            eyesFx[3].Play();
        }
        soundScript.EyesTornadoPlay();
        yield return new WaitForSeconds(waitTimes[15]);
        tornadosFxsEnd[eyesOrder[2]].Play();
        tornadosBc2[eyesOrder[2]].SetActive(true);
        soundScript.TornadoSound();
        // The loop reuses the first delay before restarting with a new random order.
        yield return new WaitForSeconds(waitTimes[0]);
        animGlass.SetBool("smile", true);
        StartCoroutine("TornadoRutinaFinal");
    }
}

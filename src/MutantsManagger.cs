/*
 * Runs the mutant stage. After timeStart seconds, each wave opens the arena doors, activates that
 * wave's enemies and closes the doors. It then waits until the first two or three enemies of the
 * wave are inactive before allowing the next one. Update polls flags set by the OpenDoors and
 * BossIntro coroutines to slide the doors, fade music and widen the camera. When wave5 is cleared,
 * BossIntro fades the stage song, shows the doctor's taunt, spawns the next wave with its slider,
 * and starts the boss song once the doors finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine.SceneManagement;

public class MutantsManagger : MonoBehaviour
{
    [Header("General Settings -----------")]
    public float timeStart;
    public bool startWaves;
    public float doorSpeed;
    /// <summary>
    /// Zero-based index of the next wave to spawn. OpenDoors raises it after spawning, so during
    /// the clearing check currentWave 1 refers to wave1.
    /// </summary>
    public int currentWave;
    /// <summary>
    /// Must be true when startWaves turns on for the first wave to open. After that, only the
    /// clearing check sets it.
    /// </summary>
    public bool canSpawn;
    bool doorsDown;
    bool doorsUp;
    bool checkPreviousWave;

    [Header("Doors Settings -----------")]
    public GameObject LeftDoor;
    public GameObject rightDoor;

    public ParticleSystem leftFx;
    public ParticleSystem rightFx;

    public Transform doorLeftUpPos;
    public Transform doorLeftDwPos;

    public Transform doorRightUpPos;
    public Transform doorRightDwPos;

    /// <summary>
    /// Index 0 plays when the doors start moving, and index 1 plays when the left door arrives.
    /// </summary>
    public List<AudioClip> doorClips;
    public AudioSource doorSound;

    [Header("Waves Settings -----------")]
    public List<GameObject> wave1;
    public List<GameObject> wave2;
    public List<GameObject> wave3;
    public List<GameObject> wave4;
    public List<GameObject> wave5;
    public List<GameObject> wave6;
    public List<GameObject> wave7;

    [Header("IntroBoss Settings -----------")]
    public TMP_Text doctorText;
    public GameObject doctorTextObj;
    public GameObject sliderObj;
    public AudioSource doctorLaughSound;
    public Animator doctorAnim;

    public AudioSource StageSong;
    public bool volumeOff;
    public bool volumeOn;
    public AudioSource BossSong;
    public float songFadeSpeed;
    bool startfightSong;

    [Header("Ending Settings -----------")]
    public bool musicOff;
    public float volDownSpeed;
    public bool screenSizeUp;
    public Camera mainCamera;
    public float camFovSpeed;
    // Use this for initialization
    void Start()
    {
        // Go is invoked by name, so startWaves turns on timeStart seconds after Start.
        Invoke("Go", timeStart);
    }

    // Update is called once per frame
    void Update()
    {
        if (startWaves)
        {
            if (canSpawn)
            {
                // Cleared before the coroutine starts, so OpenDoors runs once per wave and not
                // once per frame.
                canSpawn = false;
                StartCoroutine("OpenDoors");
            }
        }
        if (screenSizeUp)
        {
            // Widens the field of view toward 32 and clamps the overshoot of the last frame to
            // exactly 32.
            if(mainCamera.fieldOfView < 32)
            {
                mainCamera.fieldOfView += camFovSpeed * Time.deltaTime;
            }
            if(mainCamera.fieldOfView >= 32)
            {
                mainCamera.fieldOfView = 32;
                screenSizeUp = false;
            }
        }
        if (doorsDown)
        {
            LeftDoor.transform.position = Vector3.MoveTowards(LeftDoor.transform.position, doorLeftDwPos.position, doorSpeed * Time.deltaTime);
            rightDoor.transform.position = Vector3.MoveTowards(rightDoor.transform.position, doorRightDwPos.position, doorSpeed * Time.deltaTime);
            // Arrival is judged by the left door alone. The right door moves only while this flag
            // holds.
            if (LeftDoor.transform.position == doorLeftDwPos.position)
            {
                doorSound.Stop();
                doorSound.clip = doorClips[1];
                doorSound.Play();
                doorsDown = false;
            }
        }
        if (doorsUp)
        {
            LeftDoor.transform.position = Vector3.MoveTowards(LeftDoor.transform.position, doorLeftUpPos.position, doorSpeed * Time.deltaTime);
            rightDoor.transform.position = Vector3.MoveTowards(rightDoor.transform.position, doorRightUpPos.position, doorSpeed * Time.deltaTime);
            if (LeftDoor.transform.position == doorLeftUpPos.position)
            {
                doorSound.Stop();
                doorSound.clip = doorClips[1];
                doorSound.Play();
                doorsUp = false;
                // startfightSong is set only by BossIntro, so the boss song starts when the doors
                // reach their up positions after that wave spawns.
                if (startfightSong)
                {
                    BossSong.Play();
                }
            }
        }
        // Clearing is detected by polling activeInHierarchy each frame, so an enemy counts as gone
        // as soon as its object is inactive.
        if (checkPreviousWave)
        {
            if(currentWave == 1)
            {
                if (!wave1[0].activeInHierarchy && !wave1[1].activeInHierarchy)
                {
                    checkPreviousWave = false;
                    canSpawn = true;
                }
            }
            if (currentWave == 2)
            {
                if (!wave2[0].activeInHierarchy && !wave2[1].activeInHierarchy)
                {
                    checkPreviousWave = false;
                    canSpawn = true;
                }
            }
            if (currentWave == 3)
            {
                if (!wave3[0].activeInHierarchy && !wave3[1].activeInHierarchy && !wave3[2].activeInHierarchy)
                {
                    checkPreviousWave = false;
                    canSpawn = true;
                }
            }
            if (currentWave == 4)
            {
                if (!wave4[0].activeInHierarchy && !wave4[1].activeInHierarchy)
                {
                    checkPreviousWave = false;
                    canSpawn = true;
                }
            }
            // Clearing wave5 ends the regular cycle. startWaves goes false and BossIntro runs
            // instead of canSpawn being set.
            if (currentWave == 5)
            {
                if (!wave5[0].activeInHierarchy && !wave5[1].activeInHierarchy && !wave5[2].activeInHierarchy)
                {
                    checkPreviousWave = false;
                    startWaves = false;
                    StartCoroutine("BossIntro");
                }
            }
        }
        if (volumeOff)
        {
            // AudioSource clamps volume at 0, so the fade always reaches the stop test.
            StageSong.volume -= songFadeSpeed * Time.deltaTime;
            if(StageSong.volume <= 0)
            {
                volumeOff = false;
            }
        }
        if (musicOff)
        {
            BossSong.volume -= volDownSpeed * Time.deltaTime;
            if (BossSong.volume <= 0)
            {
                musicOff = false;
            }
        }
    }

    /// <summary>
    /// Timeline for each wave: effects at 0 s, doors start with their sound at 0.5 s, enemies
    /// appear at 1.5 s, doors reverse with currentWave advanced at 4.5 s, and the clearing check
    /// begins at 7.5 s.
    /// </summary>
    IEnumerator OpenDoors()
    {
        leftFx.Play();
        rightFx.Play();
        yield return new WaitForSeconds(.5f);
        doorSound.clip = doorClips[0];
        doorsDown = true;
        doorSound.Play();
        yield return new WaitForSeconds(1f);
        SpawnEnemies(currentWave);
        yield return new WaitForSeconds(3f);
        // Clearing doorsDown here makes the reverse start even if the first move has not arrived.
        doorsDown = false;
        doorsUp = true;
        doorSound.clip = doorClips[0];
        doorSound.Play();
        // Raised after spawning, so the clearing check compares against the one-based number of
        // the wave just spawned.
        currentWave += 1;
        yield return new WaitForSeconds(3f);
        doorsUp = false;
        checkPreviousWave = true;
    }

    /// <summary>
    /// Maps numWave 0 to 6 onto wave1 to wave7, and any other value spawns nothing.
    /// </summary>
    void SpawnEnemies(int numWave)
    {
        if(numWave == 0)
        {
            foreach (GameObject item in wave1)
            {
                item.SetActive(true);
            }
        }
        if (numWave == 1)
        {
            foreach (GameObject item in wave2)
            {
                item.SetActive(true);
            }
        }
        if (numWave == 2)
        {
            foreach (GameObject item in wave3)
            {
                item.SetActive(true);
            }
        }
        if (numWave == 3)
        {
            foreach (GameObject item in wave4)
            {
                item.SetActive(true);
            }
        }
        if (numWave == 4)
        {
            foreach (GameObject item in wave5)
            {
                item.SetActive(true);
            }
        }
        if (numWave == 5)
        {
            foreach (GameObject item in wave6)
            {
                item.SetActive(true);
            }
        }
        if (numWave == 6)
        {
            foreach (GameObject item in wave7)
            {
                item.SetActive(true);
            }
        }

    }
    void Go()
    {
        startWaves = true;
    }

    /// <summary>
    /// Timeline: the stage song fades from 0 s, the taunt shows at 3 s, doors and camera widening
    /// start at 8.5 s, the wave and slider appear at 9.5 s, and doors reverse with the boss song
    /// armed at 12.5 s. It neither advances currentWave nor sets checkPreviousWave.
    /// </summary>
    IEnumerator BossIntro()
    {
        volumeOff = true;
        yield return new WaitForSeconds(3f);
        // Only english and spanish set the line. Any other lenguage value leaves doctorText
        // unchanged.
        if (SettingsGamemanagger.Instance.lenguage == "english")
        {
            doctorText.text = "Enough! Now I will show you my best creations!";
        }
        if (SettingsGamemanagger.Instance.lenguage == "spanish")
        {
            doctorText.text = "Suficiente! ahora te mostrare mis mejores creaciones!";
        }
        doctorTextObj.SetActive(true);
        doctorAnim.SetBool("laugh", true);
        yield return new WaitForSeconds(5f);
        doctorTextObj.SetActive(false);
        leftFx.Play();
        rightFx.Play();
        yield return new WaitForSeconds(.5f);
        doorSound.clip = doorClips[0];
        doorsDown = true;
        doorSound.Play();
        screenSizeUp = true;
        yield return new WaitForSeconds(1f);
        // After wave5 is cleared currentWave is 5, so this activates wave6.
        SpawnEnemies(currentWave);
        sliderObj.SetActive(true);
        yield return new WaitForSeconds(3f);
        doorsDown = false;
        startfightSong = true;
        doorsUp = true;
        doorSound.clip = doorClips[0];
        doorSound.Play();

    }
    
}

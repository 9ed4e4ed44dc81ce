/*
 * Runs a train boss encounter in stages, driven by flags that Update checks each frame. Start
 * fixes both continue canvases to spawn point 13 and launches Gordooos, which does the same for
 * the camera respawn, activates the fat mutant after timeGordo and, after timeFlesh more, sets
 * activateSlider. While onIntro, the train rolls to goal and the camera pans and shakes once the
 * train is past startMovingCameraX. Arriving at goal switches to camToBossPos, which shields the
 * boss, brakes the train and moves the camera to camGoal. When the health bar is full, the shield
 * drops and the bar tracks the boss's HP.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class TrainBoss : MonoBehaviour
{
public bool onIntro;
    public Vector3 goal;
    public float speed;
    public float camSpeed;
    public GameObject mainCamera;
    public CamPlataforma camScript;
    public float timeShake;
    public float elapsedShakeTime;
    public float startMovingCameraX;
    public bool camToBossPos;
    public Vector3 camGoal;
    public float camToGoalSpeed;
    public float breakAmmount;
    public GameObject fatMutant;
    public List<GameObject> fleshParts;
    public float timeGordo;
    public float timeFlesh;

    //uicanvasStuffs :)
    public CanvasGroup canvasTrain;
    public Health hpScript;
    public float fadeSpeed;
    public Slider canvasSlider;
    public float maxHp;
    public float fillSpeed;
    public bool activateSlider;
    public bool handleHp;

    //audio
    public List<GameObject> zombies;
    private bool startOnce;
    public AudioSource trainSound;
    public bool playingSoundTrain;

    //fight
    public List<ParticleSystem> sparksFx;
    public GameObject endStage;

    public GameObject hitboxFront;

    //continueStuffsbecauseYes
    public ContinueCanvas p1cc;
    public ContinueCanvas p2cc;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("Gordooos");
        p1cc.useFixedSpawn = true;
        p1cc.fixedSpawnNum = 13;

        p2cc.useFixedSpawn = true;
        p2cc.fixedSpawnNum = 13;
    }

    // Update is called once per frame
    void Update()
    {
        if (onIntro)
        {
            transform.position = Vector3.MoveTowards(transform.position, goal, speed * Time.deltaTime);            
            if (transform.position.x >= startMovingCameraX)
            {            
                mainCamera.transform.Translate(camSpeed * Time.deltaTime, 0,0);
                // startOnce makes the zombies activate only on the first panning frame.
                if (!startOnce)
                {
                    foreach(GameObject o in zombies )
                    {
                        o.SetActive(true);
                    }
                    startOnce = true;
                }
                // Example: timeShake 0.5 gives one camNormalShake about every half second; the
                // timer only advances while the train is past startMovingCameraX.
                elapsedShakeTime += Time.deltaTime;
                if (elapsedShakeTime >= timeShake)
                {
                    camScript.camNormalShake();
                    elapsedShakeTime = 0;
                }
            }
            // MoveTowards lands exactly on goal, so this check ends the intro on the frame the
            // train arrives.
            if (transform.position == goal)
            {
                onIntro = false;
                camToBossPos = true;
                hpScript.shieldOn = true;
                hitboxFront.SetActive(false);

            }
        }

        if (camToBossPos)
        {
            if(canvasTrain.alpha > 0)
            {
                canvasTrain.alpha -= fadeSpeed * Time.deltaTime;
                // Keeps the bar from tracking HP while it fades out.
                handleHp = false;
            }

            //Camera Stuffs
            mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, camGoal, camToGoalSpeed * Time.deltaTime);
            if (mainCamera.transform.position == camGoal)
            {
                camToBossPos = false;
                endStage.SetActive(true);
                
            }
            //Breaking train
            transform.Translate(0, 0, speed * Time.deltaTime);
            if(speed > 0)
            {
                speed -= breakAmmount * Time.deltaTime;
                // Sparks stop once, on the frame speed first reaches 0 or below; after that, the
                // speed > 0 guard skips this block.
                if (speed <= 0)
                {
                    foreach (ParticleSystem p in sparksFx)
                    {
                        p.Stop();
                    }
                }
            }
        }

        if (activateSlider)
        {
            if (canvasTrain.alpha < 1)
            {
                canvasTrain.alpha += fadeSpeed * Time.deltaTime;
            }

            if(canvasSlider.value < canvasSlider.maxValue)
            {
                // Example: fillSpeed 25 with maxValue 100 fills the bar in 4 seconds.
                canvasSlider.value += fillSpeed * Time.deltaTime;
            }
            if(canvasSlider.value >= canvasSlider.maxValue)
            {
                // A full bar ends the fill: the shield comes off, and from here on the bar mirrors
                // CurrentHp.
                hpScript.shieldOn = false;
                activateSlider = false;
                handleHp = true;
            }
        }

        if (handleHp)
        {
            canvasSlider.value = hpScript.CurrentHp;
        }
    }
    IEnumerator Gordooos()
    {
        camScript.useFixedCamRespawn = true;
        camScript.numOfRespawnCheck = 13;
        yield return new WaitForSeconds(timeGordo);
        fatMutant.SetActive(true);
        trainSound.Play();
        yield return new WaitForSeconds(timeFlesh);
        activateSlider = true;
        
    }
}

/*
 * Drives an ending cutscene. Start puts the camera at its first shot and starts one coroutine that
 * cuts between fixed shots on a timetable, while Update runs continuous effects that the coroutine
 * switches on and off with flags. During the explosion phase, Update moves the helicopter model,
 * fades its sound and, once goWhite is set, raises the white screen's alpha. The coroutine also
 * plays the charge, explosion and music sources, sets the helicopter script's camSpeed and the
 * camera's field of view, and toggles the dialog image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndingCamera : MonoBehaviour
{
    public GameObject mainCamera;
    public Transform jumpHelicopterPos;
    public Transform explotionPos;
    public Transform sideHelicopterPos;
    public Transform farCityPos;
    public Transform charactersTalkPos;
    /// <summary>
    /// The coroutine reads these delays in order, each counted from the previous step, so indices 0
    /// to 4 must exist.
    /// </summary>
    public List<float> timesCamChangePos;

    public Helicoptero3d hscript;

    [Header("Explotion Brain Settings -----------")]
    public bool explotionPhase;
    public CamPlataforma camScript;
    public AudioSource helicopterSound;
    public float volumeFadeSpeed;

    public GameObject helicopterModel;
    public float helicopterSpeed;

    public ParticleSystem warpFx;
    public CanvasGroup whiteScreen;
    public float whiteScreenSpeed;
    public bool goWhite;

    public AudioSource chargeSound;
    public AudioSource explotionSound;
    public float timeExplotionSound;

    public AudioSource musicEnding;

    public Transform helicopterSidePos;
    public GameObject dialogImg;
    public float timeImgOn;


    public bool soundOFfH;

    public bool musicOff;
    public float speedMusicFade;
    
    void Start()
    {
        mainCamera.transform.position = jumpHelicopterPos.position;
        mainCamera.transform.rotation = jumpHelicopterPos.rotation;


        StartCoroutine("CamManaggerRoutine");
    }

    // Update is called once per frame
    void Update()
    {
        if (explotionPhase == true)
        {
            // Moves the model along its own up and forward axes at the same rate, so it climbs
            // diagonally.
            helicopterModel.transform.Translate(0f, helicopterSpeed * Time.deltaTime, helicopterSpeed * Time.deltaTime);

            if (helicopterSound.volume >0)
            {
                helicopterSound.volume -= volumeFadeSpeed * Time.deltaTime;
            }

            if (goWhite == true)
            {
                whiteScreen.alpha += whiteScreenSpeed * Time.deltaTime;
            }
        }

        // Set only after the explosion phase has ended, so the helicopter sound can fade again
        // after it was reset to 0.3 for the side shot.
        if (soundOFfH == true)
        {
            if (helicopterSound.volume > 0)
            {
                helicopterSound.volume -= volumeFadeSpeed * Time.deltaTime;
            }
        }

        if(musicOff == true)
        {
            if (musicEnding.volume > 0)
            {
                musicEnding.volume -= speedMusicFade * Time.deltaTime;
            }
        }
    }

    IEnumerator CamManaggerRoutine() {
        // Timeline example with timesCamChangePos[0] = 3 and timeExplotionSound = 1: cut to the
        // explosion shot at 3 s, white fade and big shake at 5 s, warp particles at 7 s and
        // explosion sound at 8 s.
        yield return new WaitForSeconds(timesCamChangePos[0]);
        explotionPhase = true;
        mainCamera.transform.position = explotionPos.position;
        mainCamera.transform.rotation = explotionPos.rotation;

        chargeSound.Play();

        yield return new WaitForSeconds(2f);
        goWhite = true;
        camScript.camBigShake();
        yield return new WaitForSeconds(2f);
        warpFx.Play();

        yield return new WaitForSeconds(timeExplotionSound);
        explotionSound.Play();

        yield return new WaitForSeconds(timesCamChangePos[1]);
        // Clears both explosion flags and the white overlay in the same frame as the cut to the
        // side shot, so Update stops moving the model before it is placed at its side position.
        goWhite = false;
        explotionPhase = false;
        whiteScreen.alpha = 0;

        musicEnding.Play();
        helicopterModel.transform.position = helicopterSidePos.position;
        helicopterModel.transform.rotation = helicopterSidePos.rotation;
        helicopterSound.volume = 0.3f;
        hscript.camSpeed = 0.2f;
        mainCamera.transform.position = sideHelicopterPos.position;
        mainCamera.transform.rotation = sideHelicopterPos.rotation;


        yield return new WaitForSeconds(timesCamChangePos[2]);
        // Hides the dialog for the far city shot and starts the helicopter sound fade handled in
        // Update; the dialog comes back timeImgOn seconds later.
        dialogImg.SetActive(false);

        mainCamera.transform.position = farCityPos.position;
        mainCamera.transform.rotation = farCityPos.rotation;

        mainCamera.GetComponent<Camera>().fieldOfView = 23;
        soundOFfH = true;
        yield return new WaitForSeconds(timeImgOn);
        dialogImg.SetActive(true);
        yield return new WaitForSeconds(timesCamChangePos[3]);
        dialogImg.SetActive(false);


        yield return new WaitForSeconds(timesCamChangePos[4]);
        mainCamera.GetComponent<Camera>().fieldOfView = 22;
        mainCamera.transform.position = charactersTalkPos.position;
        mainCamera.transform.rotation = charactersTalkPos.rotation;

        hscript.camSpeed = 0;
        // The coroutine ends once the dialog is shown over this last shot.
        yield return new WaitForSeconds(4f);
        dialogImg.SetActive(true);



    }
}

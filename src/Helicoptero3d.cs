/*
 * Plays a timed 3D helicopter shot and then moves to another scene. Each frame it bobs the
 * helicopter on a repeating direction flip, spins the rotor around its y axis, pushes the camera
 * forward along its own z axis and advances any active black-screen or sound fade. After
 * timeToChangeScene seconds, TimeChange starts ChangeLevel, which turns on the fade to black and
 * the sound fade and then loads LevelToLoad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Helicoptero3d : MonoBehaviour
{
    [Header("General Settings --------")]
    //General Info
    public GameObject helicoptero;

    public float speed;

    public bool up;                //El helicoptero sube o baja 

    public float timeStart;       //Tiempo que tarda en empezar a subir y bajar 

    public float timeReset;        //Tiempo que tarda en hacer el siguiente cambio

    public AudioSource helicopterSound;

    public GameObject Helice3d;

    public float HeliceSpeed;

    public GameObject Camara;

    public float camSpeed;

    
    public CanvasGroup blackScreen;    //blackScreen

    public float fadeSpeed;            //Speed of blackScreen

    /// <summary>
    /// Lowers the black screen's alpha to reveal the scene; the flag clears itself once alpha
    /// reaches 0.
    /// </summary>
    public bool FadeIn;                //FadeIn blackScreen

    public bool fadeOut;               //FadeOut blackScreen


    [Header("Change Settings --------")]
    //Change Scene
    public AudioSource chopperSound;

    public float fadeSoundSpeed;

    public bool offSound;

    public string LevelToLoad;

    public float timeToChangeScene;

    public bool endingScene;

    public EndingCamera endingScript;

    void Start()
    {

        InvokeRepeating("MoverHelicoptero", timeStart, timeReset);

        Invoke("TimeChange", timeToChangeScene);

    }

    void Update()
    {

        HelicopterMovement();

        //fadeIn
        if (FadeIn == true)
        {

            // If the flag is set while alpha is already 0, it stays set but changes nothing; the
            // same holds for fadeOut at 1 and offSound at volume 0.
            if (blackScreen.alpha > 0)
            {

                blackScreen.alpha -= fadeSpeed * Time.deltaTime;

                if (blackScreen.alpha <= 0)
                {

                    FadeIn = false;

                }

            }

        }

        //fadeOut
        if (fadeOut == true)

        {

            if (blackScreen.alpha < 1)
            {

                blackScreen.alpha += fadeSpeed * Time.deltaTime;

                if (blackScreen.alpha >= 1)
                {

                    fadeOut = false;

                }

            }

        }


        if (offSound == true)
        {

            if(chopperSound.volume > 0)
            {

                chopperSound.volume -= fadeSoundSpeed * Time.deltaTime;

                if (chopperSound.volume <= 0)
                {

                    offSound = false;

                }

            }

        }

    }

    //Helicopter Movement
    void HelicopterMovement()
    {
        if (up == true)
        {

            helicoptero.transform.Translate(0, speed * Time.deltaTime,0);

        }

        else

        {


            helicoptero.transform.Translate(0, -speed * Time.deltaTime, 0);

        }

        //Helicopter 3d
        Helice3d.transform.Rotate(0,HeliceSpeed * Time.deltaTime,0);

        //Helicopter Camara
        Camara.transform.Translate(0,0,camSpeed * Time.deltaTime);

    }

    public void MoverHelicoptero()
    {

        up = !up;

    }

    //Level Load
    public void TimeChange()
    {

        StartCoroutine("ChangeLevel");

    }

    IEnumerator ChangeLevel()
    {

        if (endingScene == true)
        {

            // Only in the ending scene does this set musicOff on the EndingCamera component.
            endingScript.musicOff = true;

        }

        fadeOut = true;

        offSound = true;

        // The load waits a fixed 3 seconds whatever fadeSpeed is. At fadeSpeed 0.5, black goes
        // from 0 to 1 in 2 s and is complete before the load; at 0.25 it is only three-quarters of
        // the way.
        yield return new WaitForSeconds(3f);

        SceneManager.LoadScene(LevelToLoad);

    }

}

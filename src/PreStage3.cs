/*
 * Controls a cutscene's fades and its scene change. Start schedules a fade-in from black after two
 * seconds and a fade-out after timeChangeStartScene. StartFade is public, so a skip can trigger
 * the fade-out early. Update moves the black screen's alpha and the music volume at fadeSpeed, and
 * once the screen is fully black, ChangeScene loads LevelToLoad three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PreStage3 : MonoBehaviour
{
    public string LevelToLoad;

    public CanvasGroup blackScreen;
    public float fadeSpeed;

    public bool fadeIn;
    public bool fadeOut;


    public float timeChangeStartScene;


    public AudioSource music;
    public bool musicOut;

    public bool stage4robot;
    public AudioSource robotSound;

    void Start()
    {
        Invoke("StartFade", timeChangeStartScene);
        Invoke("StartFadeIN",2f);
    }


    void Update()
    {
        if (fadeIn == true)
        {
            if (blackScreen.alpha > 0)
            {
                blackScreen.alpha -= fadeSpeed * Time.deltaTime;
                if (blackScreen.alpha <= 0)
                {
                    fadeIn = false;
                }
            }

        }

        // Example: a fadeSpeed of 0.5 takes alpha from 0 to 1 in two seconds, and the scene then
        // loads after three more.
        if (fadeOut == true)
        {
            if (blackScreen.alpha < 1)
            {
                blackScreen.alpha += fadeSpeed * Time.deltaTime;
                if (blackScreen.alpha >= 1)
                {
                    fadeOut = false;
                    StartCoroutine("ChangeScene");
                }
            }

        }

        if (musicOut == true)
        {
            if (music.volume >0)
            {
                music.volume -= fadeSpeed * Time.deltaTime;
                if (music.volume <=0)
                {
                    musicOut = false;
                }
            }

            // When stage4robot is set, the robot sound fades at half the music's rate, and only
            // while musicOut is still true.
            if(stage4robot == true)
            {
                robotSound.volume -= (fadeSpeed/2) * Time.deltaTime;
            }
            
        }
    }

    void StartFadeIN()
    {
        fadeIn = true;
    }
    public void StartFade()
    {
        fadeOut = true;
        musicOut = true;
    }

    public IEnumerator ChangeScene()
    {

        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene(LevelToLoad);
    }
}

/*
 * Fades a cutscene in from black two seconds after start, then fades the screen and music out
 * after timeChangeStartScene or when StartFade is called from outside. Update applies both fades
 * at fadeSpeed per second, and reaching full black starts ChangeScene, which loads LevelToLoad
 * after three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PreStage6 : MonoBehaviour
{
    public string LevelToLoad;

    public CanvasGroup blackScreen;
    public float fadeSpeed;

    public bool fadeIn;
    public bool fadeOut;


    public float timeChangeStartScene;


    public AudioSource music;
    public bool musicOut;

    void Start()
    {
        Invoke("StartFade", timeChangeStartScene);
        Invoke("StartFadeIN", 2f);
    }

    void Update()
    {
       
        if(fadeIn == true)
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
        
        if(fadeOut == true)
        {
            if (blackScreen.alpha < 1)
            {
                blackScreen.alpha += fadeSpeed * Time.deltaTime;
                // fadeOut is cleared in the same frame that alpha reaches 1, so the coroutine
                // starts only once.
                if (blackScreen.alpha >= 1)
                {
                    fadeOut = false;
                    StartCoroutine("ChangeScene");
                }
            }

        }

        if (musicOut == true)
        {
            if (music.volume > 0)
            {
                // Example: a volume of 1 at a fadeSpeed of 0.25 reaches zero after four seconds,
                // and musicOut then clears.
                music.volume -= fadeSpeed * Time.deltaTime;
                if (music.volume <= 0)
                {
                    musicOut = false;
                }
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

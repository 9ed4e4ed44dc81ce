/*
 * Plays a cutscene of fixed camera shots and doctor animations between a fade-in and a fade-out
 * that ends by loading LevelToLoad. Start schedules the fades and launches five camera coroutines
 * at once, so each coroutine's first wait in timesCameraAndDoctor counts from the start of the
 * scene, not from the previous shot. Update handles the fades and, while onAlienWorldCam is set,
 * glides the camera toward camAlien2Pos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Prestage5 : MonoBehaviour
{
    public string LevelToLoad;

    public CanvasGroup blackScreen;
    public float fadeSpeed;

    public bool fadeIn;
    public bool fadeOut;


    public float timeChangeStartScene;


    public AudioSource music;
    public bool musicOut;

    public Animator doctorAnim;
    public AudioSource doctorSound;


    public GameObject camara;
    /// <summary>
    /// Holds six delays: indices 0, 1, 3, 4 and 5 are cut times measured from the start, while
    /// index 2 is the wait after the index 1 cut before the doctor laughs.
    /// </summary>
    public List <float> timesCameraAndDoctor;
    public Transform camPostarget;
    public Transform camFinalPos;
    public Transform camposSpace;
    public Transform camfinalfinalPos;
    public Transform camAlien1pos;
    public Transform camAlien2Pos;

    public bool onAlienWorldCam;
    public float camSpeed;
    void Start()
    {
        Invoke("StartFade", timeChangeStartScene);
        Invoke("StartFadeIN",2f);


        StartCoroutine("CamPos2");
        StartCoroutine("CamPos3");
        StartCoroutine("CamPos4");
        StartCoroutine("CamPos5");
        StartCoroutine("CamPos6");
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
        }


        // MoveTowards never passes its target, so the camera stops at camAlien2Pos; for example, a
        // camSpeed of 2 covers 2 units per second.
        if (onAlienWorldCam == true)
        {
            camara.transform.position = Vector3.MoveTowards(camara.transform.position, camAlien2Pos.position, camSpeed *
            Time.deltaTime);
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



    public IEnumerator CamPos2()
    {
        // Example: if index 0 is 3, the camera cuts to the target shot at 3 s and the hands
        // animation starts at 5 s.
        yield return new WaitForSeconds(timesCameraAndDoctor[0]);
        camara.transform.position = camPostarget.position;
        camara.transform.rotation = camPostarget.rotation;

        yield return new WaitForSeconds(2f);
        doctorAnim.SetBool("hands",true);

    }

    public IEnumerator CamPos3()
    {
        yield return new WaitForSeconds(timesCameraAndDoctor[1]);
        camara.transform.position = camFinalPos.position;
        camara.transform.rotation = camFinalPos.rotation;

        // Measured from the index 1 cut: with index 1 at 6 and index 2 at 1.5, the laugh and its
        // sound start at 7.5 s.
        yield return new WaitForSeconds(timesCameraAndDoctor[2]);
        doctorAnim.SetBool("laugh", true);
        doctorSound.Play();


    }
    public IEnumerator CamPos4()
    { 
        yield return new WaitForSeconds(timesCameraAndDoctor[3]);
        camara.transform.position = camposSpace.position;
        camara.transform.rotation = camposSpace.rotation;
    }

    public IEnumerator CamPos5()
    {
        yield return new WaitForSeconds(timesCameraAndDoctor[4]);
        camara.transform.position = camAlien1pos.position;
        camara.transform.rotation = camAlien1pos.rotation;
        // Starts the glide in Update from the alien shot's position, and CamPos6 stops it. If
        // index 5 is not larger than index 4, the glide starts after the final cut and carries the
        // camera away from it.
        onAlienWorldCam = true;

    }
    public IEnumerator CamPos6()
    {
        yield return new WaitForSeconds(timesCameraAndDoctor[5]);
        onAlienWorldCam = false;
        camara.transform.position = camfinalfinalPos.position;
        camara.transform.rotation = camfinalfinalPos.rotation;

    }
}

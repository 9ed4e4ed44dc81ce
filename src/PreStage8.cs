/*
 * Runs a cutscene with the same fade-in, fade-out and timed scene change as the other pre-stage
 * scripts, plus a coroutine that toggles a doctor's talking animations. Start restores normal time
 * scale, clears the shared isStage7TrainZ flag and schedules the fades. StartFade can also be
 * called from outside to leave early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class PreStage8 : MonoBehaviour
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
    public List <float> doctorAnimChanges;

    void Start()
    {
        // Restores normal speed because the Invoke and WaitForSeconds timings below run on scaled
        // time, and an earlier scene may have left Time.timeScale changed.
        Time.timeScale = 1;
        Invoke("StartFade", timeChangeStartScene);
        Invoke("StartFadeIN", 2f);

        StartCoroutine("DoctorSetup");

        SettingsGamemanagger.Instance.isStage7TrainZ = false;
        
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
                // Reaching full black both ends the fade and starts the three-second wait before
                // LevelToLoad is loaded.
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


    /// <summary>
    /// Reads eight delays in order, each counted from the previous change: the talk bool is set and
    /// cleared twice, then the talkb bool is set and cleared twice. Example: delays of 1, 3, 1 and
    /// 2 turn talk on at 1 s, off at 4 s, on at 5 s and off at 7 s.
    /// </summary>
    IEnumerator DoctorSetup()
    {
        yield return new WaitForSeconds(doctorAnimChanges[0]);
        doctorAnim.SetBool("talk", true);
        yield return new WaitForSeconds(doctorAnimChanges[1]);
        doctorAnim.SetBool("talk", false);

        yield return new WaitForSeconds(doctorAnimChanges[2]);
        doctorAnim.SetBool("talk", true);
        yield return new WaitForSeconds(doctorAnimChanges[3]);
        doctorAnim.SetBool("talk", false);


        yield return new WaitForSeconds(doctorAnimChanges[4]);
        doctorAnim.SetBool("talkb", true);
        yield return new WaitForSeconds(doctorAnimChanges[5]);
        doctorAnim.SetBool("talkb", false);

        yield return new WaitForSeconds(doctorAnimChanges[6]);
        doctorAnim.SetBool("talkb", true);
        yield return new WaitForSeconds(doctorAnimChanges[7]);
        doctorAnim.SetBool("talkb", false);
    }
}

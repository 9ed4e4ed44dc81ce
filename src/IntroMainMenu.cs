/*
 * Plays the main-menu intro. The TitleIntro coroutine reveals the background, eight title letters,
 * the title and the subtitle at the delays in waitTimes, then sets showOptions. The music starts
 * after timeMusic seconds and fades up. Update fades the black overlay out and the options canvas
 * in, enables menuScript, and disables this component once both the canvas and the music are at
 * full level. waitTimes needs at least 12 entries and titleLetters at least 8.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IntroMainMenu : MonoBehaviour
{
    public GameObject backGroundTitle;
    public GameObject subtitle;
    public GameObject titleMain;
    public List<GameObject> titleLetters;
    public List<float> waitTimes;
    public float fadeSpeed;

    public CanvasGroup blackImg;
    bool showOptions;
    public CanvasGroup optionsCanvas;
    public MainMenu menuScript;

    public AudioSource sceneMusic;
    public float timeMusic;
    public bool fadeIn;
    public float fadeMusicSpeed;
    public float musicMaxVolume;

    public AudioSource bigFall, smallFall;

    private void Awake()
    {
        // Hides the loading screen as soon as this scene's object wakes.
        SettingsGamemanagger.Instance.LoadingOff();
    }

    void Start()
    {
        
        StartCoroutine("TitleIntro");
        // The music fade waits for PlayMusic, since fadeIn stays false until then.
        Invoke("PlayMusic", timeMusic);
        SettingsGamemanagger.Instance.onPause = false;
    }

    void Update()
    {
        // The overlay fades out from the first frame, independently of the title sequence.
        if (blackImg.alpha > 0)
        {
            blackImg.alpha -= fadeSpeed * Time.deltaTime;
        }

        if (showOptions)
        {
            if (optionsCanvas.alpha < 1)
            {
                optionsCanvas.alpha += fadeSpeed * Time.deltaTime;
            }
            if (optionsCanvas.alpha >= 1)
            {
                // Disabling this component also stops the music fade below, so it is only disabled
                // once the music has started and reached its full volume.
                menuScript.enabled = true;
                if (fadeIn && sceneMusic.volume >= musicMaxVolume)
                {
                    this.enabled = false;
                }
            }
        }

        // Volume rises by fadeMusicSpeed per second until it reaches musicMaxVolume.
        if(fadeIn && sceneMusic.volume < musicMaxVolume)
        {
            sceneMusic.volume += fadeMusicSpeed * Time.deltaTime;
        }
    }

    void PlayMusic()
    {
        fadeIn = true;
        sceneMusic.Play();
        // Also lights option 0 in the main menu when the music starts.
        menuScript.VisualManagger(0);
    }

    /// <summary>
    /// Plays bigFall and smallFall when called.
    /// </summary>
    public void PlayBig()
    {
        bigFall.Play();
    }

    public void PlaySmall()
    {
        smallFall.Play();
    }


    IEnumerator TitleIntro()
    {
        // Each delay counts from the previous reveal, so the options appear after the sum of all
        // 12 waitTimes.
        yield return new WaitForSeconds(waitTimes[0]);
        backGroundTitle.SetActive(true);

        yield return new WaitForSeconds(waitTimes[1]);
        titleLetters[0].SetActive(true);

        yield return new WaitForSeconds(waitTimes[2]);
        titleLetters[1].SetActive(true);

        yield return new WaitForSeconds(waitTimes[3]);
        titleLetters[2].SetActive(true);

        yield return new WaitForSeconds(waitTimes[4]);
        titleLetters[3].SetActive(true);

        yield return new WaitForSeconds(waitTimes[5]);
        titleLetters[4].SetActive(true);

        yield return new WaitForSeconds(waitTimes[6]);
        titleLetters[5].SetActive(true);

        yield return new WaitForSeconds(waitTimes[7]);
        titleLetters[6].SetActive(true);

        yield return new WaitForSeconds(waitTimes[8]);
        titleLetters[7].SetActive(true);

        yield return new WaitForSeconds(waitTimes[9]);
        titleMain.SetActive(true);

        yield return new WaitForSeconds(waitTimes[10]);
        subtitle.SetActive(true);

        yield return new WaitForSeconds(waitTimes[11]);
        showOptions = true;

    }
}

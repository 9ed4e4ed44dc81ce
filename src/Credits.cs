/*
 * Runs the credits scene: the text in the chosen language is shown, and after three seconds the
 * music starts and the text scrolls. After timeChangeScene seconds, or an earlier skip, the screen
 * fades to black while the music fades out. Once the black screen is opaque, ChangeLevel waits
 * three more seconds and loads a scene chosen by game mode and language. The skip prompt for the
 * controller type and language appears after timeCanSkip seconds, and only from then does the
 * UISubmit button of the Rewired player playerId trigger the same exit as the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using Rewired;

public class Credits : MonoBehaviour
{
    public AudioMixer masterMixer;

    public AudioSource music;
    public bool scrollText;
    public float scrollSpeed;
    public GameObject canvasText;
    public GameObject canvasTextEsp, canvasTextEng;


    public CanvasGroup blackScreen;
    public float fadeSpeed;
    public bool FadeIn, fadeOut;

    public bool musicOff;

    public string LevelToLoad;

    public float timeChangeScene;


    public int playerId;
    private Player player;


    public bool canSkip;
    public float timeCanSkip;
    public List<GameObject> SkipObj;

    public string levelResetEsp;
    public string levelResetEng;

    // Start is called before the first frame update
    void Start()
    {

        if(SettingsGamemanagger.Instance.lenguage == "english")
        {
            canvasTextEng.SetActive(true);
        }
        if (SettingsGamemanagger.Instance.lenguage == "spanish")
        {
            canvasTextEsp.SetActive(true);
        }

        player = ReInput.players.GetPlayer(playerId);

        Invoke("ActivateControls", timeCanSkip);

        masterMixer.SetFloat("MasterVol", 0f); //resetar la calidad del audio al inicio de la pelicula. por las dudas

        Invoke("StartScroll", 3);

        // Offf can run both from this timer and from a skip; because the fade only runs while
        // alpha is below 1, a call after the screen is black does not start ChangeLevel again.
        Invoke("Offf", timeChangeScene);

        canvasText.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
       
        if(scrollText)
        {
            canvasText.transform.Translate(0, scrollSpeed * Time.deltaTime, 0);
            
        }

        // Alpha rises at fadeSpeed per second; with fadeSpeed 0.5 the screen is black after about
        // two seconds, and that starts the scene change.
        if (fadeOut && blackScreen.alpha< 1)
        {
            blackScreen.alpha += fadeSpeed * Time.deltaTime;
            if(blackScreen.alpha >= 1)
            {
                fadeOut = false;
                StartCoroutine(ChangeLevel());
            }
        }

        // The music uses the same fadeSpeed, so a source at volume 1 falls silent on the same
        // schedule as the black screen rises.
        if(musicOff && music.volume > 0)
        {
            music.volume -= fadeSpeed * Time.deltaTime;

        }

        #region skip
        if (canSkip)
        {
            // canSkip is cleared after the first press, so input triggers the exit only once.
            if (player.GetButtonDown("UISubmit"))
            {
                Offf();
                canSkip = false;
            }
        }
        #endregion
    }

    private void StartScroll()
    {
        music.Play();
        scrollText = true;
    }


    private void Offf()
    {
        musicOff = true;
        fadeOut = true;
    }
    IEnumerator ChangeLevel()
    {
        yield return new WaitForSeconds(3);

        // storyMode and arcadeMode are checked separately; if neither is set no scene loads, and
        // in arcade mode a language other than english or spanish loads nothing.
        if (SettingsGamemanagger.Instance.storyMode)
        {
            SceneManager.LoadScene(LevelToLoad);
        }

        if (SettingsGamemanagger.Instance.arcadeMode)
        {
            if (SettingsGamemanagger.Instance.lenguage == "english")
            {
                SceneManager.LoadScene(levelResetEng);
            }

            if (SettingsGamemanagger.Instance.lenguage == "spanish")
            {
                SceneManager.LoadScene(levelResetEsp);
            }
        }
    }

    void ActivateControls()
    {




        // SkipObj is indexed 0 to 3 as ps4 Spanish, ps4 English, xbox Spanish and xbox English, so
        // it needs four entries; other control types show no prompt, but skipping is still
        // enabled.
        if (SettingsGamemanagger.Instance.typeOfControlImages == "ps4")
        {
            if (SettingsGamemanagger.Instance.lenguage == "spanish")
            {
                //show ps4 skip spanish
                SkipObj[0].SetActive(true);
                
            }
            if (SettingsGamemanagger.Instance.lenguage == "english")
            {
                // show ps4 skip english

                SkipObj[1].SetActive(true);
                
            }

        }

        if (SettingsGamemanagger.Instance.typeOfControlImages == "xbox")
        {
            if (SettingsGamemanagger.Instance.lenguage == "spanish")
            {
                //show xbox skip spanish
                SkipObj[2].SetActive(true);
            }
            if (SettingsGamemanagger.Instance.lenguage == "english")
            {
                //show xbox skip english
                SkipObj[3].SetActive(true);
            }
        }

        canSkip = true;
    }
}

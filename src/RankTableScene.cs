/*
 * Runs a timed results sequence: the black screen clears, a first panel in the current language is
 * shown and later fades out, then the matching second panel fades in, and at goBlackTime the
 * screen and music fade out. After full black and a 3 second delay it loads the Spanish or English
 * follow-up scene; the first time through, it first shows two unlock messages, sets and saves
 * unlockedAlien, and waits 5 more seconds. Each list holds the Spanish panel at index 0 and the
 * English one at 1.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RankTableScene : MonoBehaviour
{
    public List<CanvasGroup> FirstMenusCg;
    public List<CanvasGroup> SecondMenusCg;
    public float fadeSpeed;
    public bool fadeFirstMenu;
    public bool spawnSecondMenu;
    public float timeChange;
    public float goBlackTime;
    public string changeEspScene;
    public string changeEngScene;
    public CanvasGroup blackScreen;
    public bool goBlack;
    public bool goClear;
    public AudioSource music;
    public bool fadeOutMusic;
    public GameObject textAlienUnlock;
    public GameObject textTurboUnlock;
    public TMP_Text alienText;
    public TMP_Text turboText;

    private void Start()
    {
        // A language other than the two checked strings shows no first panel and later loads no
        // scene.
        if(SettingsGamemanagger.Instance.lenguage == "spanish")
        {
            FirstMenusCg[0].alpha = 1;
        }
        else if (SettingsGamemanagger.Instance.lenguage == "english")
        {
            FirstMenusCg[1].alpha = 1;
        }
        Invoke("ChangeMenu", timeChange);
        Invoke("ChangeSceneMenu", goBlackTime);
        goClear = true;
    }

    private void Update()
    {
        if(goClear)
        {
            // Clearing runs at half speed: with fadeSpeed 1 the black screen takes 2 seconds to
            // clear but 1 second to darken.
            blackScreen.alpha -= (fadeSpeed/2) * Time.deltaTime;
            if(blackScreen.alpha <= 0)
            {
                goClear = false;
            }
        }
        if(goBlack)
        {
            blackScreen.alpha += fadeSpeed * Time.deltaTime;
            if(blackScreen.alpha >= 1)
            {
                goBlack = false;
                // goBlack is cleared in the same step, so ChangeScene is scheduled once, 3 seconds
                // after full black.
                Invoke("ChangeScene", 3);
            }
        }
       if(fadeFirstMenu)
        {
            FirstMenusCg[0].alpha -= fadeSpeed * Time.deltaTime;
            FirstMenusCg[1].alpha -= fadeSpeed * Time.deltaTime;
            // Both panels fade together, and the second menu starts only after both reach zero.
            if(FirstMenusCg[0].alpha <= 0 && FirstMenusCg[1].alpha <= 0)
            {
                fadeFirstMenu = false;
                spawnSecondMenu = true;
            }
        }
       if(spawnSecondMenu)
        {
            if(SettingsGamemanagger.Instance.lenguage == "spanish")
            {
                if (SecondMenusCg[0].alpha < 1)
                {
                    SecondMenusCg[0].alpha += fadeSpeed * Time.deltaTime;
                }
            }
            if (SettingsGamemanagger.Instance.lenguage == "english")
            {
                if (SecondMenusCg[1].alpha < 1)
                {
                    SecondMenusCg[1].alpha += fadeSpeed * Time.deltaTime;
                }
            }

        }
        if(fadeOutMusic)
        {
            if(music.volume > 0)
            {
                // Music fades at fadeSpeed per second and stops changing once the volume reaches
                // 0.
                music.volume -= fadeSpeed * Time.deltaTime;
            }
        }
        
    }

    private void ChangeMenu()
    {
        fadeFirstMenu = true;
    }
    private void ChangeSceneMenu()
    {
        goBlack = true;
        fadeOutMusic = true;
    }
    private void ChangeScene()
    {
        // With unlockedAlien already set the scene loads directly; otherwise the unlock messages
        // run first. The flag is checked before the coroutine sets it, so only one branch runs.
        if(SettingsGamemanagger.Instance.unlockedAlien)
        {
            if (SettingsGamemanagger.Instance.lenguage == "spanish")
            {
                SceneManager.LoadScene(changeEspScene);
            }
            if (SettingsGamemanagger.Instance.lenguage == "english")
            {
                SceneManager.LoadScene(changeEngScene);
            }
        }
        if(!SettingsGamemanagger.Instance.unlockedAlien)
        {
            if (SettingsGamemanagger.Instance.lenguage == "spanish")
            {
                alienText.text = "PERSONAJE -Z- DESBLOQUEADO";
                turboText.text = "VELOCIDAD TURBO DESBLOQUEADA";
                textAlienUnlock.SetActive(true);
                textTurboUnlock.SetActive(true);
            }
            if (SettingsGamemanagger.Instance.lenguage == "english")
            {
                alienText.text = "CHARACTER -Z- UNLOCKED";
                turboText.text = "TURBO SPEED UNLOCKED";
                textAlienUnlock.SetActive(true);
                textTurboUnlock.SetActive(true);
            }
            StartCoroutine("ChangingTheScene");
        }
    }

    IEnumerator ChangingTheScene()
    {
        // The flag is set and saved before the delays, so later runs skip the messages even if the
        // game closes during the wait.
        SettingsGamemanagger.Instance.unlockedAlien = true;
        SettingsGamemanagger.Instance.Save();
        yield return new WaitForSeconds(3);
        textAlienUnlock.SetActive(false);
        textTurboUnlock.SetActive(false);
        yield return new WaitForSeconds(2);
        if (SettingsGamemanagger.Instance.lenguage == "spanish")
        {
            SceneManager.LoadScene(changeEspScene);
        }
        if (SettingsGamemanagger.Instance.lenguage == "english")
        {
            SceneManager.LoadScene(changeEngScene);
        }
    }
}

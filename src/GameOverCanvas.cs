/*
 * Plays the game-over sequence once GameOverRoutine is started. The routine marks both players as
 * game over, shows localized text, fades the screen to black and the master volume down, then
 * loads a reset scene chosen by language. The coroutine only sets flags; Update performs the fades
 * and the one-time text setup. ResetGameOver undoes the volume and screen fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using TMPro;

public class GameOverCanvas : MonoBehaviour
{
    public CanvasGroup blackScreenGm;
    public float fadeSpeed;
    public bool goBlack;

    public TMP_Text gameOverText;
    public bool showText;

    public AudioMixer masterMixer;
    public float currentMasterVol;
    public float fadeSoundSpeed;
    public float normalMasterVol;

    public bool fadeOutSound;

    void Update()
    {

        if (goBlack)
        {
            if (blackScreenGm.alpha < 1)
            {
                blackScreenGm.alpha += fadeSpeed * Time.deltaTime;
            }
            if (blackScreenGm.alpha >= 1)
            {
                goBlack = false;
            }
        }


        if (showText)
        {
            if(SettingsGamemanagger.Instance.lenguage == "spanish")
            {
                gameOverText.text = "Juego Finalizado";
                gameOverText.gameObject.SetActive(true);
            }
            if(SettingsGamemanagger.Instance.lenguage == "english")
            {
                gameOverText.text = "Game Over";
                gameOverText.gameObject.SetActive(true);
            }
            // Cleared after one pass, so the text is set and shown once per request.
            showText = false;


        }

        // Nothing in this class clears fadeOutSound except ResetGameOver. Example: starting from 0
        // at fadeSoundSpeed 20, "MasterVol" reaches -100 after 5 s and keeps falling.
        if (fadeOutSound)
        {
            currentMasterVol -= fadeSoundSpeed * Time.deltaTime;
            SetMusicLvl(currentMasterVol);
        }
    }

    public void SetMusicLvl(float musicLvl)
    {
        masterMixer.SetFloat("MasterVol", musicLvl);
    }

    public IEnumerator GameOverRoutine()
    {
        // Volume fades start from 0 on each run.
        currentMasterVol = 0;
        SettingsGamemanagger.Instance.p1GameOver = true;
        SettingsGamemanagger.Instance.p2GameOver = true;

        yield return new WaitForSeconds(1f);
        showText = true;

        // The fade starts 5 s into the routine, the text is hidden at 10 s and the scene loads at
        // 12 s.
        yield return new WaitForSeconds(4f);
        fadeOutSound = true;
        goBlack = true;

        yield return new WaitForSeconds(5f);
        gameOverText.gameObject.SetActive(false);

        yield return new WaitForSeconds(2f);
        // A language other than spanish or english loads no scene.
        if(SettingsGamemanagger.Instance.lenguage == "spanish")
        {
            SceneManager.LoadScene("ResetSettingsEsp2");
        }
        if(SettingsGamemanagger.Instance.lenguage == "english")
        {
            SceneManager.LoadScene("ResetSettings2");
        }
        
    }

    public void ResetGameOver()
    {
        fadeOutSound = false;
        SetMusicLvl(0);
        blackScreenGm.alpha = 0;
    }

}

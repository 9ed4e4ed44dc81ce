/*
 * Runs a boot screen. After timeStart seconds the logo fades in, and 3 s later it fades out. After
 * 3 more seconds the flag panel fades in and a two-option language choice opens. Update carries
 * out every fade as per-frame alpha steps, while the MainLogo and ChangeScene coroutines only set
 * the flags that start each fade. Confirming a choice destroys rwdObject, fades the flags out and
 * loads the scene for the chosen language.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Rewired;

public class FirstScene : MonoBehaviour
{
    public CanvasGroup logo;
    /// <summary>
    /// Alpha change per second for the logo; the flag panel fades 1.5 times as fast.
    /// </summary>
    public float fadeSpeed;
    public bool fadeIn;
    public bool fadeOut;
    public float timeStart;
    public string LevelToLoadEsp, LevelToLoadEng;

    public CanvasGroup banderas;
    public Color colorOn, colorOff;

    public bool Confirmed;
    bool inFlags;
    bool canPlay;

    public int playerId;
    Player player;
    public bool pressingUp, pressingDown;

    /// <summary>
    /// 0 selects the Spanish flag and LevelToLoadEsp, 1 selects the English flag and
    /// LevelToLoadEng; Update keeps it in 0..1.
    /// </summary>
    public int currentOption;
    public Image espFlag, engFlag;

    bool goBlack;

    public GameObject rwdObject;

    void Start()
    {
        player = ReInput.players.GetPlayer(playerId);

        StartCoroutine("MainLogo");
        // Lights option 0 before any input; the Update handlers only redraw when the option
        // changes.
        VisualManagger(0);
    }

    void Update()
    {

        if (fadeIn)
        {
            if (logo.alpha < 1)
            {
                logo.alpha += fadeSpeed * Time.deltaTime;
            }
            if (logo.alpha >= 1)
            {
                fadeIn = false;

            }
        }

        if (fadeOut)
        {
            if (logo.alpha > 0)
            {
                logo.alpha -= fadeSpeed * Time.deltaTime;
            }
            if (logo.alpha <= 0)
            {
                fadeOut = false;
            }
        }

        if (inFlags)
        {
            if (banderas.alpha < 1)
            {
                banderas.alpha += fadeSpeed * 1.5f * Time.deltaTime;
            }
            if (banderas.alpha >= 1)
            {
                // Input is accepted only from the frame the flags are fully opaque.
                canPlay = true;
                inFlags = false;
            }
        }

        // Confirmed stops all further input, so a second press cannot start ChangeScene again.
        if (canPlay && !Confirmed)
        {
            // The latches clear only when the raw axis reads exactly 0, so holding the stick moves
            // the selection one step per push.
            if (player.GetAxisRaw("MoveVertical") == 0)
            {
                pressingDown = false;
                pressingUp = false;
            }
            if (player.GetAxisRaw("MoveVertical") < 0 && currentOption < 1 && !pressingDown)
            {
                pressingDown = true;
                currentOption += 1;
                VisualManagger(currentOption);
            }
            if (player.GetAxisRaw("MoveVertical") > 0 && currentOption > 0 && !pressingUp)
            {
                pressingUp = true;
                currentOption -= 1;
                VisualManagger(currentOption);
                
            }

            // This reduces to UISubmit or Jump pressed this frame.
            if (player.GetButtonDown("UISubmit") || (!player.GetButtonDown("UISubmit") && player.GetButtonDown("Jump")))
            {
                Confirmed = true;
                Destroy(rwdObject);
                StartCoroutine("ChangeScene");
            }

        }

        if (goBlack)
        {
            if (banderas.alpha > 0)
            {
                banderas.alpha -= fadeSpeed * 1.5f * Time.deltaTime;
            }
            if (banderas.alpha <= 0)
            {
                goBlack = false;
            }
        }
    }
    /// <summary>
    /// Resets both flags to colorOff, then lights the one for the index; an index other than 0 or 1
    /// leaves both off.
    /// </summary>
    void VisualManagger(int currentOption)
    {
        espFlag.color = colorOff;
        engFlag.color = colorOff;

        if (currentOption == 0)
        {
            espFlag.color = colorOn;
        }

        if (currentOption == 1)
        {
            engFlag.color = colorOn;
        }        
    }

    IEnumerator MainLogo()
    {
        // With timeStart 2: fade-in runs from 2 s to 5 s, fade-out from 5 s to 8 s, flags appear
        // at 8 s; fadeIn is cleared at 5 s even if alpha has not reached 1.
        yield return new WaitForSeconds(timeStart);
        fadeIn = true;

        yield return new WaitForSeconds(3);
        fadeIn = false;
        fadeOut = true;

        yield return new WaitForSeconds(3);
        inFlags = true;
    }

    IEnumerator ChangeScene()
    {
        // The load happens 2 s after the fade starts, whether or not the flags have reached alpha
        // 0.
        yield return new WaitForSeconds(1);
        goBlack = true;

        yield return new WaitForSeconds(2);
        if (currentOption == 0)
        {
            SceneManager.LoadScene(LevelToLoadEsp);
        }
        if (currentOption == 1)
        {
            SceneManager.LoadScene(LevelToLoadEng);
        }

    }
}

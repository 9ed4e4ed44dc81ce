/*
 * Coordinates the two character selectors. After startTime seconds it fades a black canvas out.
 * Each selector sets its ready flag and calls CheckPlayersStatus, which, once both flags are true,
 * locks both selectors and settles the two character and color strings in the settings singleton.
 * It then enables the story object or, in arcade mode, fades music and screen to black and loads
 * levelToLoad.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectionManagger : MonoBehaviour
{
    public SelectCharactersMaster p1master;
    public SelectCharacterP2 p2master;
    /// <summary>
    /// Set once both players are ready and never cleared here; the selectors read it to close their
    /// cancel window.
    /// </summary>
    public bool readyPlayers;
    public bool p1Ready;
    public bool p2Ready;
    public string levelToLoad;
    public CanvasGroup blackScreen;
    public float fadeSpeed;
    public bool goBlack;
    /// <summary>
    /// Drives the opening fade-in; cleared when alpha reaches 0 or when the fade to black begins.
    /// </summary>
    public bool startLevel;
    public float startTime;
    public AudioSource music;
    public float musicFadeSpeed;
    public GameObject storyManagger;

    private void Start()
    {
        // A player in game over counts as ready, so the other player alone can start play.
        if (SettingsGamemanagger.Instance.p1GameOver)
        {
            p1Ready = true;
        }
        if (SettingsGamemanagger.Instance.p2GameOver)
        {
            p2Ready = true;
        }
        // Invoke finds Starting by name; startTime is the delay in seconds before the fade-in.
        Invoke("Starting", startTime);
    }

    private void Update()
    {
        if (startLevel)
        {
            if (blackScreen.alpha > 0)
            {
                blackScreen.alpha -= fadeSpeed * Time.deltaTime;
            }
            if (blackScreen.alpha <= 0)
            {
                startLevel = false;
            }
        }
        if (goBlack)
        {
            if (music.volume > 0)
            {
                music.volume -= musicFadeSpeed * Time.deltaTime;
            }
            if (blackScreen.alpha < 1)
            {
                blackScreen.alpha += fadeSpeed * Time.deltaTime;
            }
        }
    }


    private void Starting()
    {
        startLevel = true;
    }
    /// <summary>
    /// Called by each selector after a confirm, and does nothing until both ready flags are true.
    /// CheckCharacters settles the strings before the story object is enabled or the scene load
    /// begins.
    /// </summary>
    public void CheckPlayersStatus()
    {
        if (p1Ready && p2Ready)
        {
            readyPlayers = true;
            // Stops both selectors from browsing or confirming; with readyPlayers set, cancelling
            // is also closed.
            p1master.canPlay = false;
            p2master.canPlay = false;
            CheckCharacters();

            // Story and arcade flags are checked separately; with neither set, the players stay
            // locked and nothing further happens here.
            if(SettingsGamemanagger.Instance.storyMode)
            {
                storyManagger.SetActive(true);
            }
            if (SettingsGamemanagger.Instance.arcadeMode)
            {
                StartCoroutine("ChangeSceneee");
            }

        }
    }

    /// <summary>
    /// With both players active, the same character and color are split apart. If both chose the
    /// first color, player two takes the second; if both chose the second, player one takes the
    /// first. For example, if both chose AsunaBlue, player one becomes AsunaRed.
    /// </summary>
    void CheckCharacters()
    {
        if (!SettingsGamemanagger.Instance.p2GameOver)
        {
            if (SettingsGamemanagger.Instance.p1Character == "Ray" && SettingsGamemanagger.Instance.p2Character == "Ray")
            {
                if (SettingsGamemanagger.Instance.p1CharacterColor == "RayGreen" && SettingsGamemanagger.Instance.p2CharacterColor == "RayGreen")
                {
                    SettingsGamemanagger.Instance.p2CharacterColor = "RayRed";
                }
                if (SettingsGamemanagger.Instance.p1CharacterColor == "RayRed" && SettingsGamemanagger.Instance.p2CharacterColor == "RayRed")
                {
                    SettingsGamemanagger.Instance.p1CharacterColor = "RayGreen";
                }
            }

            if (SettingsGamemanagger.Instance.p1Character == "Asuna" && SettingsGamemanagger.Instance.p2Character == "Asuna")
            {
                if (SettingsGamemanagger.Instance.p1CharacterColor == "AsunaRed" && SettingsGamemanagger.Instance.p2CharacterColor == "AsunaRed")
                {
                    SettingsGamemanagger.Instance.p2CharacterColor = "AsunaBlue";
                }
                if (SettingsGamemanagger.Instance.p1CharacterColor == "AsunaBlue" && SettingsGamemanagger.Instance.p2CharacterColor == "AsunaBlue")
                {
                    SettingsGamemanagger.Instance.p1CharacterColor = "AsunaRed";
                }
            }

            if (SettingsGamemanagger.Instance.p1Character == "Z" && SettingsGamemanagger.Instance.p2Character == "Z")
            {
                if(SettingsGamemanagger.Instance.p1CharacterColor == "Zorig" && SettingsGamemanagger.Instance.p2CharacterColor == "Zorig")
                {
                    SettingsGamemanagger.Instance.p2CharacterColor = "Zalt";
                }
                if (SettingsGamemanagger.Instance.p1CharacterColor == "Zalt" && SettingsGamemanagger.Instance.p2CharacterColor == "Zalt")
                {
                    SettingsGamemanagger.Instance.p1CharacterColor = "Zorig";
                }
            }
        }
        // With player two in game over, player two's character follows player one's: Ray gets
        // Asuna, Asuna gets Ray, and Z gets RayGreen. The first color maps to the first and the
        // second to the second.
        if (SettingsGamemanagger.Instance.p2GameOver)
        {
            if (SettingsGamemanagger.Instance.p1Character == "Ray")
            {                
                SettingsGamemanagger.Instance.p2Character = "Asuna";
                if (SettingsGamemanagger.Instance.p1CharacterColor == "RayGreen")
                {
                    SettingsGamemanagger.Instance.p2CharacterColor = "AsunaRed";
                }
                if (SettingsGamemanagger.Instance.p1CharacterColor == "RayRed" )
                {
                    SettingsGamemanagger.Instance.p2CharacterColor = "AsunaBlue";
                }
            }

            if (SettingsGamemanagger.Instance.p1Character == "Asuna")
            {
                SettingsGamemanagger.Instance.p2Character = "Ray";
                if (SettingsGamemanagger.Instance.p1CharacterColor == "AsunaRed")
                {
                    SettingsGamemanagger.Instance.p2CharacterColor = "RayGreen";
                }
                if (SettingsGamemanagger.Instance.p1CharacterColor == "AsunaBlue")
                {
                    SettingsGamemanagger.Instance.p2CharacterColor = "RayRed";
                }
            }

            if (SettingsGamemanagger.Instance.p1Character == "Z")
            {
                SettingsGamemanagger.Instance.p2Character = "Ray";
                SettingsGamemanagger.Instance.p2CharacterColor = "RayGreen";
            }
        }
    }

    IEnumerator ChangeSceneee()
    {
        yield return new WaitForSeconds(2);
        // Clearing startLevel stops a fade-in still running, so it does not work against the fade
        // to black.
        startLevel = false;
        goBlack = true;
        // Three seconds of fading come before the load. With fadeSpeed below one third per second,
        // the screen is not fully black yet.
        yield return new WaitForSeconds(3);
        SceneManager.LoadScene(levelToLoad);
    }
}

/*
 * Brings a level's players in and then fades the opening black screen away. Start records a
 * back-camera stage in the shared settings and launches PlayersOnStart. After timeOn seconds that
 * coroutine activates the character object picked by each player who is not game over, then sets
 * fade after fadeTime more seconds. Update acts only once fade is set: it lowers blackImg alpha,
 * and at zero it starts the heart enemies on back-camera levels and disables itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartLevelConfig : MonoBehaviour
{
    [Header("Players on Settings -----------")]
    public float timeOn;
    public float fadeTime;
    public List<GameObject> player1;
    public List<GameObject> player2;

    [Header("FadeOut Settings -----------")]
    public CanvasGroup blackImg;
    public float speed;
    /// <summary>
    /// Set at the end of PlayersOnStart; until then Update leaves the black image alone.
    /// </summary>
    bool fade;

    [Header("Stage Settings -----------")]
    public bool isBackCamLevel;
    public HearthManagger heartFirst;
    /// <summary>
    /// Guards StartEnemiesLoop so the heart enemies are started at most once.
    /// </summary>
    bool done;

    private void Start()
    {
        if(isBackCamLevel){
            SettingsGamemanagger.Instance.isBackCamStage = true;
        }
          
        StartCoroutine("PlayersOnStart");
    }

    private void Update()
    {
        if(blackImg.alpha>0 && fade){
            // Subtracts speed once per frame, not per second, so the fade length depends on frame
            // rate: speed 0.02 takes 50 frames to go from alpha 1 to 0.
            blackImg.alpha -= speed;
            if(blackImg.alpha<=0){
                if(isBackCamLevel && !done)
                {
                    // Start heart enemies
                    heartFirst.StartEnemiesLoop();
                    done = true;
                }
                // Disabling the component stops Update once the fade is finished.
                this.enabled = false;
            }
        }
    }

    // PLayers On Start Clap
    IEnumerator PlayersOnStart()
    {   
        yield return new WaitForSeconds(timeOn);
        // Each player list is indexed by character: 0 Ray, 1 Asuna, 2 Z. Any other name activates
        // nothing for that player.
        if(!SettingsGamemanagger.Instance.p1GameOver)
        {
            if(SettingsGamemanagger.Instance.p1Character == "Ray")
            {
                player1[0].SetActive(true);
            }

            if(SettingsGamemanagger.Instance.p1Character == "Asuna")
            {
                player1[1].SetActive(true);
            }

            if(SettingsGamemanagger.Instance.p1Character == "Z")
            {
                player1[2].SetActive(true);
            }
        }

       if(!SettingsGamemanagger.Instance.p2GameOver)
       {
            if(SettingsGamemanagger.Instance.p2Character == "Ray")
            {
                player2[0].SetActive(true);
            }

            if(SettingsGamemanagger.Instance.p2Character == "Asuna")
            {
                player2[1].SetActive(true);
            }

            if(SettingsGamemanagger.Instance.p2Character == "Z")
            {
                player2[2].SetActive(true);
            }
       }

        yield return new WaitForSeconds(fadeTime);
        fade = true;
    }
}

/*
 * Runs the end sequence of a stage: after set delays it freezes the players and fades out the
 * stage music, then shows the stage-clear canvas. Start schedules both timers with Invoke, and
 * Update acts each frame on the two flags they raise. Players are looked up by tag every frame and
 * each is frozen only once grounded, so one still in the air keeps moving until it lands. In
 * arcade mode a continue-lock object is shown from the start.
 */
using System.Collections.Generic;
using UnityEngine;

public class Stage7EndManagger : MonoBehaviour
{
    public List<GameObject> CurrentPlayers = new List<GameObject>();
    public GameObject canvasStageClear;

    public AudioSource stageMusic;
    public bool musicOut;
    public float fadeSpeed;
    public bool deactivatePlayersControls;
    public float deactivateTime;
    public float deactivateMusicTime;

    public GameObject lockContinues;

    /// <summary>
    /// Make the animator reset happen once per list slot, while the freeze itself is reapplied
    /// every frame.
    /// </summary>
    private bool p1checked;
    private bool p2checked;
    
    // Start is called before the first frame update
    void Start()
    {
        Invoke("DeactivatePlayers",deactivateTime);
        Invoke("DeactivateMusic",deactivateMusicTime);
        // Invoke counts in scaled time, so clearing any leftover slow-down or pause here keeps
        // both delays in real seconds.
        Time.timeScale = 1;

        if(SettingsGamemanagger.Instance.arcadeMode)
        {
            lockContinues.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {

        if(deactivatePlayersControls)
        {
            // Rebuilt each frame so a player who appears or disappears during the sequence is
            // picked up; counts other than 1 or 2 are skipped.
            CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
        
            if(CurrentPlayers.Count == 1 && CurrentPlayers[0].GetComponent<PlayerMovement>().ControllerGrounded)
            {
                CurrentPlayers[0].GetComponent<PlayerFixedZ>().holdZ = false;
                CurrentPlayers[0].GetComponent<PlayerWeapon>().enabled = false;
                CurrentPlayers[0].GetComponent<PlayerMovement>().enabled = false;
                CurrentPlayers[0].GetComponent<PlayerMovement>().anim.SetBool("Walk",false);
              if(!p1checked)
                {
                Animator anim = CurrentPlayers[0].GetComponent<PlayerMovement>().anim;
                    // Rebind followed by Update(0) returns the animator to its default state at
                    // once instead of letting the current clip finish.
                    anim.Rebind();
                    anim.Update(0f);    
                p1checked = true;
                
                } 
            }

            if(CurrentPlayers.Count == 2)
            {
                if(CurrentPlayers[0].GetComponent<PlayerMovement>().ControllerGrounded)
                {
                    CurrentPlayers[0].GetComponent<PlayerFixedZ>().holdZ = false;
                    CurrentPlayers[0].GetComponent<PlayerWeapon>().enabled = false;
                    CurrentPlayers[0].GetComponent<PlayerMovement>().enabled = false;
                    CurrentPlayers[0].GetComponent<PlayerMovement>().anim.SetBool("Walk",false);
                    
                    if(!p1checked)
                    {
                        Animator anim = CurrentPlayers[0].GetComponent<PlayerMovement>().anim;
                        anim.Rebind();
                        anim.Update(0f);    
                        p1checked = true;
                    }        
                }
                if(CurrentPlayers[1].GetComponent<PlayerMovement>().ControllerGrounded)
                {
                    CurrentPlayers[1].GetComponent<PlayerFixedZ>().holdZ = false;
                    CurrentPlayers[1].GetComponent<PlayerWeapon>().enabled = false;
                    CurrentPlayers[1].GetComponent<PlayerMovement>().enabled = false;
                    CurrentPlayers[1].GetComponent<PlayerMovement>().anim.SetBool("Walk",false);
                    
                    if(!p2checked)
                    {
                        Animator anim = CurrentPlayers[1].GetComponent<PlayerMovement>().anim;
                        anim.Rebind();
                        anim.Update(0f);    
                        p2checked = true;
                    }        
                }
            }
        }

        if(musicOut)
        {
            // Volume drops by fadeSpeed per second: from 1 with a fadeSpeed of 0.5 it reaches 0
            // after 2 seconds, and the stage-clear canvas follows 2 seconds later.
            if(stageMusic.volume >0)
            {
                stageMusic.volume -=  fadeSpeed * Time.deltaTime;  
            }
            if(stageMusic.volume <= 0)
            {
                // Clearing the flag first keeps EndStage from being invoked again on later frames.
                musicOut = false;
                Invoke("EndStage",2);
            }
        }
    }

    void DeactivatePlayers()
    {
        deactivatePlayersControls = true;
    }
    void DeactivateMusic()
    {
       
        musicOut = true;
    }

    void EndStage()
    {
        //play canvas score;
        canvasStageClear.SetActive(true);
        Time.timeScale = 1;
    }

    

}

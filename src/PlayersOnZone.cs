/*
 * Gates a stage section until the players gather in a trigger zone. OnTriggerEnter and
 * OnTriggerExit keep playersOnZone as the Player-tagged objects inside; Started, scheduled after
 * Start only when isEndStage is false, sets check and shows circleGreen. With check set, Update
 * refetches all players each frame, freezes grounded ones in the zone, and, while no continue
 * canvas shows, closes the zone when everyone is inside, when the one or two present players are
 * all frozen, or after timeWait seconds. Closing enables invisibleWall and flags bossScript, or at
 * the end stage activates endManagger and deactivates this zone.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayersOnZone : MonoBehaviour
{
    public BoxCollider invisibleWall;
    /// <summary>
    /// Players currently inside the trigger, kept free of duplicates; Update compares only its
    /// count with CurrentPlayers.
    /// </summary>
    public List<GameObject> playersOnZone;
    /// <summary>
    /// Arming flag; Update does nothing until Started sets it.
    /// </summary>
    public bool check;

    public Stage1Boss bossScript;

    public BoxCollider ambulanciaCollider;
    public GameObject circleGreen;

    public bool isEndStage;
    public GameObject endManagger;

    [Header("Ambulance part Settings -----")]
    public List<GameObject> CurrentPlayers = new List<GameObject>();

    public Leviathan2dFight levScript;
    public Health levHpScript;

    [Header("Continues Settings -----")]
    public GameObject p1ContinueCanvas;
    public GameObject p2ContinueCanvas;

    [Header("AntiGLitch Settings -----")]
    public float timeWait;
    public float elapsedTimeWait;
    /// <summary>
    /// Makes the timed close run once; the branches for frozen players also set it, so the timer
    /// cannot fire after them.
    /// </summary>
    public bool calledByTime;

    public LeviathanStreetAssistant fps1CamEventScript;
    public EndStageManagger fps2CamEventScript;

    private void Start()
    {
        // Only the normal stage schedules Started; the end stage instead enables levScript here.
        if(isEndStage == false)
        {
            Invoke("Started", 0.5f);
        }

        if(isEndStage == true)
        {
            levScript.enabled = true;
        }
    }



    private void Update()
    {



        if(check == true)
        {
            // Rebuilt from the scene each frame, so players that are removed or deactivated drop
            // out of the counts at once.
            CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
            //-----------------------------------Freeze everyone------------------------
            if (CurrentPlayers.Count > 0)
            {
                // Only players inside the zone and on the ground are frozen; an airborne player is
                // tried again on later frames, since this runs every frame while check is set.
                foreach (GameObject player in playersOnZone)
                {
                    if(player.GetComponent<PlayerMovement>().ControllerGrounded == true)
                    {
                        player.GetComponent<PlayerWeapon>().enabled = false;
                        player.GetComponent<PlayerMovement>().enabled = false;
                        player.GetComponent<PlayerMovement>().anim.SetBool("Walk", false);
                    }
                }
            }
            //---------------------------------------------------------------------------



            if (p1ContinueCanvas.activeInHierarchy == false && p2ContinueCanvas.activeInHierarchy == false)
            {

                if (isEndStage == false)//FPS 1
                {
                    // The wait advances only here, so time spent on a continue screen does not
                    // count toward closing.
                    elapsedTimeWait += Time.deltaTime;

                    if (elapsedTimeWait >= timeWait && calledByTime == false)
                    {
                        // Timed close: notifies fps1CamEventScript, then freezes every grounded
                        // player in the scene, not just those in the zone.
                        fps1CamEventScript.PlayersOff();

                        calledByTime = true;

                        foreach (GameObject player in CurrentPlayers)
                        {
                            if (player.GetComponent<PlayerMovement>().ControllerGrounded == true)
                            {
                                player.GetComponent<PlayerWeapon>().enabled = false;
                                player.GetComponent<PlayerMovement>().enabled = false;
                                player.GetComponent<PlayerMovement>().anim.SetBool("Walk", false);
                            }
                        }

                        invisibleWall.enabled = true;
                        bossScript.playersOnZone1 = true;
                        circleGreen.SetActive(false);
                    }



                    // Everyone inside, e.g. two players both in the zone gives 2 == 2. This branch
                    // leaves calledByTime unset and the object stays active, so it re-runs every
                    // frame the counts match.
                    if (CurrentPlayers.Count == playersOnZone.Count)
                    {
                        invisibleWall.enabled = true;
                        bossScript.playersOnZone1 = true;
                        circleGreen.SetActive(false);
                    }

                    // A lone player whose movement is already off, such as one frozen by the loop
                    // above, closes the zone without waiting for the timer.
                    if (CurrentPlayers.Count == 1 && CurrentPlayers[0].GetComponent<PlayerMovement>().enabled == false)
                    {
                        calledByTime = true;


                        foreach (GameObject player in CurrentPlayers)
                        {
                            if (player.GetComponent<PlayerMovement>().ControllerGrounded == true)
                            {
                                player.GetComponent<PlayerWeapon>().enabled = false;
                                player.GetComponent<PlayerMovement>().enabled = false;
                                player.GetComponent<PlayerMovement>().anim.SetBool("Walk", false);
                            }
                        }


                        invisibleWall.enabled = true;
                        bossScript.playersOnZone1 = true;
                        circleGreen.SetActive(false);
                    }


                    // Same for two players, both with movement off.
                    if (CurrentPlayers.Count == 2 && CurrentPlayers[0].GetComponent<PlayerMovement>().enabled == false && CurrentPlayers[1].GetComponent<PlayerMovement>().enabled == false)
                    {
                        calledByTime = true;

                        foreach (GameObject player in CurrentPlayers)
                        {
                            if (player.GetComponent<PlayerMovement>().ControllerGrounded == true)
                            {
                                player.GetComponent<PlayerWeapon>().enabled = false;
                                player.GetComponent<PlayerMovement>().enabled = false;
                                player.GetComponent<PlayerMovement>().anim.SetBool("Walk", false);
                            }
                        }

                        invisibleWall.enabled = true;
                        bossScript.playersOnZone1 = true;
                        circleGreen.SetActive(false);
                    }
                }






                // End-stage version with the same four ways to close, but each hands over to
                // endManagger and deactivates this zone, which stops Update and runs OnDisable.
                if (isEndStage == true)//FPS = 2
                {
                    elapsedTimeWait += Time.deltaTime;

                    if (elapsedTimeWait >= timeWait && calledByTime == false)
                    {
                        fps2CamEventScript.ObjectsOnOff();

                        calledByTime = true;

                        foreach (GameObject player in CurrentPlayers)
                        {
                            if (player.GetComponent<PlayerMovement>().ControllerGrounded == true)
                            {
                                player.GetComponent<PlayerWeapon>().enabled = false;
                                player.GetComponent<PlayerMovement>().enabled = false;
                                player.GetComponent<PlayerMovement>().anim.SetBool("Walk", false);
                            }
                        }


                        endManagger.SetActive(true);
                        endManagger.GetComponent<EndStageManagger>().goToPos1 = true;
                        circleGreen.SetActive(false);
                        gameObject.SetActive(false);
                    }


                    // Unlike the other end-stage branches, this one hands over without freezing
                    // anyone first.
                    if (CurrentPlayers.Count == playersOnZone.Count)
                    {
                        

                        


                        endManagger.SetActive(true);
                        endManagger.GetComponent<EndStageManagger>().goToPos1 = true;
                        circleGreen.SetActive(false);
                        gameObject.SetActive(false);
                    }

                    if (CurrentPlayers.Count == 1 && CurrentPlayers[0].GetComponent<PlayerMovement>().enabled == false)
                    {
                        calledByTime = true;
                        foreach (GameObject player in CurrentPlayers)
                        {
                            if (player.GetComponent<PlayerMovement>().ControllerGrounded == true)
                            {
                                player.GetComponent<PlayerWeapon>().enabled = false;
                                player.GetComponent<PlayerMovement>().enabled = false;
                                player.GetComponent<PlayerMovement>().anim.SetBool("Walk", false);
                            }
                        }


                        endManagger.SetActive(true);
                        endManagger.GetComponent<EndStageManagger>().goToPos1 = true;
                        circleGreen.SetActive(false);
                        gameObject.SetActive(false);
                    }


                    if (CurrentPlayers.Count == 2 && CurrentPlayers[0].GetComponent<PlayerMovement>().enabled == false && CurrentPlayers[1].GetComponent<PlayerMovement>().enabled == false)
                    {
                        calledByTime = true;
                        foreach (GameObject player in CurrentPlayers)
                        {
                            if (player.GetComponent<PlayerMovement>().ControllerGrounded == true)
                            {
                                player.GetComponent<PlayerWeapon>().enabled = false;
                                player.GetComponent<PlayerMovement>().enabled = false;
                                player.GetComponent<PlayerMovement>().anim.SetBool("Walk", false);
                            }
                        }

                        endManagger.SetActive(true);
                        endManagger.GetComponent<EndStageManagger>().goToPos1 = true;
                        circleGreen.SetActive(false);
                        gameObject.SetActive(false);
                    }
                }
            }
        }
    }


    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            // The Contains check keeps duplicates out, e.g. when one player has several colliders
            // entering.
            if(playersOnZone.Contains(other.gameObject) == false)
            {
                playersOnZone.Add(other.gameObject);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            // A player who leaves before the zone closes no longer counts as inside.
            if (playersOnZone.Contains(other.gameObject) == true)
            {
                playersOnZone.Remove(other.gameObject);
            }
        }
    }


    public void Started()
    {
        // Guard so repeated calls arm the zone only once.
        if (check == false)
        {
            check = true;
            circleGreen.SetActive(true);


            if (isEndStage == true)
            {
                // Only the end-stage setup also turns on levHpScript.shieldOn when arming.
                levHpScript.shieldOn = true;
            }
        }

    }

    private void OnDisable()
    {
        // Hides the marker whenever this zone is disabled, including its own deactivation at the
        // end stage.
        circleGreen.SetActive(false);
    }
}

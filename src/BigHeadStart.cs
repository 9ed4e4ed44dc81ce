/*
 * Holds players in place at the start of the boss sequence and then hands off to the boss.
 * timeCheck seconds after Start, Update begins searching each frame for Player-tagged objects.
 * Each grounded, living player has movement and weapon disabled, its shield turned on and its
 * animator reset. Once the single player, or both of two players, are ready, it activates
 * newGround and bigHead, sets the heart music to fade out and disables itself. ConfigPlayers,
 * called by BigHeadMovement when the boss lands, re-enables weapons, drops shields and puts
 * players into falling-stage mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class BigHeadStart : MonoBehaviour
{
    public List<GameObject> CurrentPlayers;
    public bool checkPlayers;
    public Animator p1Anim;
    public Animator p2Anim;
    public bool runToPos;
    /// <summary>
    /// Latched per player, so two players can become ready on different frames. Nothing here clears
    /// them.
    /// </summary>
    bool player1Ready, player2Ready;
    public bool endedTransition;
    public GameObject player1;
    public GameObject player2;
    public GameObject bigHead;

    public HeartMusic musicScript;

    public float timeCheck;

    public GameObject newGround;

    void Start()
    {
         
        Invoke("Checking", timeCheck);
    }

    void Update()
    {
        if (checkPlayers)
        {
            if (!runToPos)
            {
                CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));


                if (CurrentPlayers.Count == 1)
                {
                    // The animator is fetched only once. Rebind followed by Update(0f) reapplies
                    // its default state immediately.
                    if (p1Anim == null)
                    {
                        p1Anim = CurrentPlayers[0].GetComponent<PlayerMovement>().anim;
                        p1Anim.Rebind();
                        p1Anim.Update(0f);
                    }

                    // Only a grounded, living player is frozen, and an airborne or dead one is
                    // retried next frame.
                    if (CurrentPlayers[0].GetComponent<PlayerMovement>().ControllerGrounded == true && CurrentPlayers[0].GetComponent<Health>().dead == false)
                    {
                        CurrentPlayers[0].GetComponent<PlayerMovement>().enabled = false;
                        CurrentPlayers[0].GetComponent<PlayerWeapon>().enabled = false;
                        CurrentPlayers[0].GetComponent<Health>().shieldOn = true;
                        p1Anim.Rebind();
                        p1Anim.Update(0f);
                        runToPos = true;
                    }
                }
                if (CurrentPlayers.Count == 2)
                {
                    if (p1Anim == null)
                    {
                        p1Anim = CurrentPlayers[0].GetComponent<PlayerMovement>().anim;
                        p1Anim.Rebind();
                        p1Anim.Update(0f);
                    }
                    if (p2Anim == null)
                    {
                        p2Anim = CurrentPlayers[1].GetComponent<PlayerMovement>().anim;
                        p2Anim.Rebind();
                        p2Anim.Update(0f);
                    }


                    if (CurrentPlayers[0].GetComponent<PlayerMovement>().ControllerGrounded == true && CurrentPlayers[0].GetComponent<Health>().dead == false)
                    {
                        CurrentPlayers[0].GetComponent<PlayerMovement>().enabled = false;
                        CurrentPlayers[0].GetComponent<PlayerWeapon>().enabled = false;
                        CurrentPlayers[0].GetComponent<Health>().shieldOn = true;
                        p1Anim.Rebind();
                        p1Anim.Update(0f);
                        player1Ready = true;
                    }
                    if (CurrentPlayers[1].GetComponent<PlayerMovement>().ControllerGrounded == true && CurrentPlayers[1].GetComponent<Health>().dead == false)
                    {
                        CurrentPlayers[1].GetComponent<PlayerMovement>().enabled = false;
                        CurrentPlayers[1].GetComponent<PlayerWeapon>().enabled = false;
                        CurrentPlayers[1].GetComponent<Health>().shieldOn = true;
                        p2Anim.Rebind();
                        p2Anim.Update(0f);
                        player2Ready = true;
                    }
                    // Both latches must be set, so one frozen player waits for the other.
                    if (player1Ready && player2Ready)
                    {
                        runToPos = true;
                    }
                }
            }


            // Runs in the same frame that readiness is reached. Disabling the component stops any
            // further Update calls.
            if (runToPos)
            {
                newGround.SetActive(true);
                bigHead.SetActive(true);

                checkPlayers = false;
                musicScript.fadeOutHeart = true;
                this.enabled = false;
            }
        }
    }

    private void Checking()
    {
        checkPlayers = true;
    }
    /// <summary>
    /// Player counts other than one or two leave everything unchanged.
    /// </summary>
    public void ConfigPlayers()
    {
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));


        if (CurrentPlayers.Count == 1)
        {
            CurrentPlayers[0].GetComponent<PlayerMovement>().fallingStage = true;
            CurrentPlayers[0].GetComponent<PlayerMovement>().RayLength = 0;
            CurrentPlayers[0].GetComponent<PlayerMovement>().enabled = true;
            CurrentPlayers[0].GetComponent<PlayerWeapon>().enabled = true;
            CurrentPlayers[0].GetComponent<Health>().shieldOn = false;
        }
        // Unlike the one-player branch, this branch does not enable PlayerMovement.
        // BigHeadMovement's periodic CheckPlayersStats enables it.
        if (CurrentPlayers.Count == 2)
        {
            CurrentPlayers[0].GetComponent<PlayerMovement>().fallingStage = true;
            CurrentPlayers[0].GetComponent<PlayerMovement>().RayLength = 0;
            CurrentPlayers[0].GetComponent<PlayerWeapon>().enabled = true;
            CurrentPlayers[0].GetComponent<Health>().shieldOn = false;
            CurrentPlayers[1].GetComponent<PlayerMovement>().RayLength = 0;
            CurrentPlayers[1].GetComponent<PlayerMovement>().fallingStage = true;
            CurrentPlayers[1].GetComponent<PlayerWeapon>().enabled = true;
            CurrentPlayers[1].GetComponent<Health>().shieldOn = false;
        }
    }
}

/*
 * Runs a scripted room-to-room transition for one or two Player-tagged characters. Update works in
 * two phases. First it waits until every living player is grounded, and turns off each one's
 * PlayerMovement and PlayerWeapon as it lands. Then, with runToPos set, it walks the players along
 * x toward p1FinalPos while sliding MainCamera toward camNextPos. When the camera and the players
 * have both arrived, ResetThePlayers gives control back, starts the enemy loop on hManagger and
 * switches this component off. The two ContinueCanvas objects learn through onBackCamCinema that a
 * camera cinematic is running, and OnDisable clears that flag.
 */
using UnityEngine;

public class PlayerGoNextRoom : MonoBehaviour
{
    /// <summary>
    /// Rebuilt from a tag search on every frame of either phase; only counts of exactly 1 or 2 do
    /// anything, and any other count leaves the players untouched.
    /// </summary>
    public System.Collections.Generic.List<GameObject> CurrentPlayers = new System.Collections.Generic.List<GameObject>();

    public GameObject MainCamera;
    public Transform camNextPos;
    public float camSpeed;

    public Transform p1FinalPos;
    public float playersSpeed;

    /// <summary>
    /// Phase switch: false while waiting for players to land, true while walking the players and
    /// the camera; it is not cleared here, and endedTransition ends the second phase instead.
    /// </summary>
    public bool runToPos;

    /// <summary>
    /// Two-player readiness; each flag stays true once set, and runToPos needs both.
    /// </summary>
    bool player1Ready;
    bool player2Ready;

    public Animator p1Anim;
    public Animator p2Anim;

    /// <summary>
    /// Set once every player has reached its target x and stays true, so the transition then waits
    /// only on the camera.
    /// </summary>
    public bool playersOnPos;

    /// <summary>
    /// Final state; once true, both Update phases are skipped.
    /// </summary>
    public bool endedTransition;

    public HearthManagger hManagger;

    /// <summary>
    /// One-shot flag: when it is true at the start of phase two, the camera's right limit is
    /// changed and the flag is cleared.
    /// </summary>
    public bool preBoss;

    public ContinueCanvas p1ContinueC;
    public ContinueCanvas p2ContinueC;

    void Update()
    {
        // Phase one only runs while neither ContinueCanvas is active in the hierarchy; phase two
        // below does not check them.
        if (runToPos != true && endedTransition != true && p1ContinueC.gameObject.activeInHierarchy != true && p2ContinueC.gameObject.activeInHierarchy != true)
        {
            CurrentPlayers = new System.Collections.Generic.List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

            if (CurrentPlayers.Count == 1)
            {
                // The animator is cached and reset only on the first frame it is null. Rebind
                // returns it to its default state and Update(0f) applies that at once, before the
                // walk bools are set.
                if (p1Anim == null)
                {
                    p1Anim = CurrentPlayers[0].GetComponent<PlayerMovement>().anim;

                    if (CurrentPlayers[0].GetComponent<Health>().dead != true)
                    {
                        p1Anim.Rebind();
                        p1Anim.Update(0f);

                        p1Anim.SetBool("leftWalk", false);
                        p1Anim.SetBool("rightWalk", false);
                        p1Anim.SetBool("Crouch", false);
                        p1Anim.SetBool("forwardWalk", true);
                    }
                }

                // A player is frozen only when grounded and alive, so a player in mid-air keeps
                // control until landing; a dead sole player never sets runToPos, and phase one
                // repeats every frame.
                if (CurrentPlayers[0].GetComponent<PlayerMovement>().ControllerGrounded == true && CurrentPlayers[0].GetComponent<Health>().dead != true)
                {
                    CurrentPlayers[0].GetComponent<PlayerMovement>().enabled = false;
                    CurrentPlayers[0].GetComponent<PlayerWeapon>().enabled = false;
                    runToPos = true;
                }
            }

            // Same as the single-player case, but each player is tracked separately and runToPos
            // waits for both ready flags.
            if (CurrentPlayers.Count == 2)
            {
                if (p1Anim == null)
                {
                    p1Anim = CurrentPlayers[0].GetComponent<PlayerMovement>().anim;

                    if (CurrentPlayers[0].GetComponent<Health>().dead != true)
                    {
                        p1Anim.Rebind();
                        p1Anim.Update(0f);

                        p1Anim.SetBool("leftWalk", false);
                        p1Anim.SetBool("rightWalk", false);
                        p1Anim.SetBool("Crouch", false);
                        p1Anim.SetBool("forwardWalk", true);
                    }
                }

                if (p2Anim == null)
                {
                    p2Anim = CurrentPlayers[1].GetComponent<PlayerMovement>().anim;

                    if (CurrentPlayers[1].GetComponent<Health>().dead != true)
                    {
                        p2Anim.Rebind();
                        p2Anim.Update(0f);

                        p2Anim.SetBool("leftWalk", false);
                        p2Anim.SetBool("rightWalk", false);
                        p2Anim.SetBool("Crouch", false);
                        p2Anim.SetBool("forwardWalk", true);
                    }
                }


                if (CurrentPlayers[0].GetComponent<PlayerMovement>().ControllerGrounded == true && CurrentPlayers[0].GetComponent<Health>().dead != true)
                {
                    CurrentPlayers[0].GetComponent<PlayerMovement>().enabled = false;
                    CurrentPlayers[0].GetComponent<PlayerWeapon>().enabled = false;
                    player1Ready = true;
                }

                if (CurrentPlayers[1].GetComponent<PlayerMovement>().ControllerGrounded == true && CurrentPlayers[1].GetComponent<Health>().dead != true)
                {
                    CurrentPlayers[1].GetComponent<PlayerMovement>().enabled = false;
                    CurrentPlayers[1].GetComponent<PlayerWeapon>().enabled = false;
                    player2Ready = true;
                }

                // Example: player 1 lands on frame 10 and player 2 on frame 25; player 1 stays
                // frozen in between, and runToPos turns true on frame 25.
                if (player1Ready == true && player2Ready == true)
                {
                    runToPos = true;
                }       
            }
        }

        if (runToPos == true && endedTransition != true)
        {
            // Players are looked up afresh each frame, so the branch taken below depends only on
            // this frame's count.
            CurrentPlayers = new System.Collections.Generic.List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

            // Runs on the first frame of phase two only, because preBoss is cleared right after.
            if (preBoss == true)
            {
                MainCamera.GetComponent<CamPlataforma>().XLimitRightZ = 4;
                MainCamera.GetComponent<CamPlataforma>().NewZmaxPositionBackCam();
                preBoss = false;
            }

            if (CurrentPlayers.Count == 1)
            {
                
                // Only x is driven; y and z take the player's own current values, so the target
                // follows any vertical or depth motion.
                Vector3 player1 = new Vector3(p1FinalPos.transform.position.x, CurrentPlayers[0].transform.position.y, CurrentPlayers[0].transform.position.z);

                p1Anim = CurrentPlayers[0].GetComponent<PlayerMovement>().anim;
                p1Anim.SetBool("leftWalk", false);
                p1Anim.SetBool("rightWalk", false);
                p1Anim.SetBool("Crouch", false);
                p1Anim.SetBool("forwardWalk", true);


                // Example: playersSpeed 2 and deltaTime 0.02 give 0.04 units per frame, so a
                // player 2 units short of the target arrives after 50 frames.
                CurrentPlayers[0].transform.position = Vector3.MoveTowards(CurrentPlayers[0].transform.position, player1, playersSpeed * Time.deltaTime);                      

                // Exact equality works because MoveTowards returns the target itself once the
                // remaining distance fits within one step. The bools above are rewritten every
                // frame, so after arrival forwardWalk is set true and then false again on each
                // frame.
                if (CurrentPlayers[0].transform.position == player1)
                {
                    playersOnPos = true;
                    p1Anim.SetBool("forwardWalk", false);
                }

                // Repeated every frame so that movement and weapon stay off for a grounded, living
                // player throughout the walk.
                if (CurrentPlayers[0].GetComponent<PlayerMovement>().ControllerGrounded == true && CurrentPlayers[0].GetComponent<Health>().dead != true)
                {
                    CurrentPlayers[0].GetComponent<PlayerMovement>().enabled = false;
                    CurrentPlayers[0].GetComponent<PlayerWeapon>().enabled = false;
                }
            }

            if (CurrentPlayers.Count == 2)
            {
                Vector3 player1 = new Vector3(p1FinalPos.transform.position.x, CurrentPlayers[0].transform.position.y, CurrentPlayers[0].transform.position.z);

                CurrentPlayers[0].transform.position = Vector3.MoveTowards(CurrentPlayers[0].transform.position, player1, playersSpeed * Time.deltaTime);
                p1Anim = CurrentPlayers[0].GetComponent<PlayerMovement>().anim;
                p1Anim.SetBool("leftWalk", false);
                p1Anim.SetBool("rightWalk", false);
                p1Anim.SetBool("Crouch", false);
                p1Anim.SetBool("forwardWalk", true);
                if (CurrentPlayers[0].transform.position == player1)
                {
                    p1Anim.SetBool("forwardWalk", false);
                }
                if (CurrentPlayers[0].GetComponent<PlayerMovement>().ControllerGrounded == true && CurrentPlayers[0].GetComponent<Health>().dead != true)
                {
                    CurrentPlayers[0].GetComponent<PlayerMovement>().enabled = false;
                    CurrentPlayers[0].GetComponent<PlayerWeapon>().enabled = false;
                }


                // Player 2's target is 0.6 units further along x than player 1's, so the two do
                // not end on the same spot.
                Vector3 player2 = new Vector3(p1FinalPos.transform.position.x + 0.6f, CurrentPlayers[1].transform.position.y, CurrentPlayers[1].transform.position.z);
                CurrentPlayers[1].transform.position = Vector3.MoveTowards(CurrentPlayers[1].transform.position, player2, playersSpeed * Time.deltaTime);
                p2Anim = CurrentPlayers[1].GetComponent<PlayerMovement>().anim;
                p2Anim.SetBool("leftWalk", false);
                p2Anim.SetBool("rightWalk", false);
                p2Anim.SetBool("Crouch", false);
                p2Anim.SetBool("forwardWalk", true);
                if (CurrentPlayers[1].transform.position == player2)
                {
                    p2Anim.SetBool("forwardWalk", false);
                }

                // A player who arrived earlier stays on its target, so this check holds as soon as
                // the slower player arrives.
                if (CurrentPlayers[0].transform.position == player1 && CurrentPlayers[1].transform.position == player2)
                {
                    playersOnPos = true;
                }

                if (CurrentPlayers[1].GetComponent<PlayerMovement>().ControllerGrounded == true && CurrentPlayers[1].GetComponent<Health>().dead != true)
                {
                    CurrentPlayers[1].GetComponent<PlayerMovement>().enabled = false;
                    CurrentPlayers[1].GetComponent<PlayerWeapon>().enabled = false;
                }
            }

            // The camera moves every frame of phase two, independently of the players, at camSpeed
            // units per second.
            MainCamera.transform.position = Vector3.MoveTowards(MainCamera.transform.position, camNextPos.position, camSpeed * Time.deltaTime);

            // Both canvases are flagged as being in a camera cinematic for as long as the camera
            // is still travelling.
            if (MainCamera.transform.position != camNextPos.position)
            {
                p1ContinueC.onBackCamCinema = true;
                p2ContinueC.onBackCamCinema = true;
            }

            // The transition ends only when the camera and the players are all in place; whichever
            // finishes first waits for the other.
            if (MainCamera.transform.position == camNextPos.position && playersOnPos == true)
            {
                endedTransition = true;
                p1ContinueC.onBackCamCinema = false;
                p2ContinueC.onBackCamCinema = false;
                ResetThePlayers();
            }
        }       
    }


    void ResetThePlayers()
    {
        // A fresh lookup re-enables the players present now; counts other than 1 or 2 re-enable
        // nobody.
        CurrentPlayers = new System.Collections.Generic.List<GameObject>(GameObject.FindGameObjectsWithTag("Player")); //Get new list

        if (CurrentPlayers.Count == 1)
        {
            CurrentPlayers[0].GetComponent<PlayerMovement>().enabled = true;
            CurrentPlayers[0].GetComponent<PlayerWeapon>().enabled = true;
        }

        if (CurrentPlayers.Count == 2)
        {
            CurrentPlayers[0].GetComponent<PlayerMovement>().enabled = true;
            CurrentPlayers[0].GetComponent<PlayerWeapon>().enabled = true;
            CurrentPlayers[1].GetComponent<PlayerMovement>().enabled = true;
            CurrentPlayers[1].GetComponent<PlayerWeapon>().enabled = true;
        }

        // Enemy spawning is started through hManagger, and then the HearthManagger component on
        // this same GameObject is switched off.
        hManagger.enabled = true;
        hManagger.StartEnemiesLoop();
        GetComponent<HearthManagger>().enabled = false;

        // Disabling this component stops Update until something re-enables it, and it triggers
        // OnDisable.
        this.enabled = false;
    }

    /// <summary>
    /// Clears the cinematic flag on every disable, whether it comes from ResetThePlayers or from
    /// outside during the transition.
    /// </summary>
    private void OnDisable()
    {
        p1ContinueC.onBackCamCinema = false;
        p2ContinueC.onBackCamCinema = false;
    }
}

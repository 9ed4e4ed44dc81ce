/*
 * Holds a soldier still until its mesh is first drawn by a camera, then plays a short or long
 * intro animation. It re-enables SoldierMovement once a player comes within DistanceToActivate on
 * x, or once the timer for the chosen intro runs out. Start picks the intro length at random and
 * disables movement; Update first detects visibility, then runs the stop checks until IntroOff is
 * set.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoldierIntro : MonoBehaviour
{
    [Header("General Settings -----------")]
    public bool UseIntro;

    public bool UseDistance;
    public bool UseAutomatic;


    public SoldierMovement moveScript;
    public Animator anim;

    public List<GameObject> CurrentPlayers = new List<GameObject>();

    public SkinnedMeshRenderer charMesh;

    bool onCamera;

    [Header("Reset Settings -----------")]
    public float DistanceToClosestPlayer;
    public float DistanceToActivate;

    public float timeToautomaticActivateLong;
    public float TimetoAutomaticActivateShort;

    private float elapsedAutomatic;

    private bool IntroOff;

    private bool useLong;



    void Start()
    {
        // With the intro off this component stops and leaves the movement on.
        if(UseIntro == false)
        {
            enabled = false;
            return;
        }

        // An even roll: the else branch picks the long intro. Movement is disabled in both
        // branches and only StopIntro turns it back on.
        if (Random.Range(0,100) < 50)
        {
           moveScript.enabled = false;
        }

        else
        {
            moveScript.enabled = false;

            useLong = true;

        }

    }

    void Update()
    {
        // onCamera latches, so the intro trigger fires only on the first visible frame.
        if(charMesh.isVisible == true && onCamera == false)
        {
            onCamera = true;


            if (useLong == true)
            {
                anim.SetTrigger("introLong");
            }

            if(useLong == false)
            {
                anim.SetTrigger("introShort");
            }

            print("me veo");
        }


        if(IntroOff == false && onCamera == true)
        {
            if (UseDistance == true)
            {
                CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

                foreach (GameObject players in CurrentPlayers)
                {
                    // Measured on x only; the field keeps the value for the last player checked,
                    // not the smallest one.
                    DistanceToClosestPlayer = Mathf.Abs(players.transform.position.x - transform.position.x);

                    if (DistanceToClosestPlayer <= DistanceToActivate)
                    {
                        IntroOff = true;
                        StopIntro();
                    }


                }
            }


            if (UseAutomatic == true)
            {
                // The timer starts only once the soldier is visible. Setting IntroOff ends both
                // the distance and the timer checks after the first stop.
                elapsedAutomatic += Time.deltaTime;


                if (useLong == true)
                {
                    if (elapsedAutomatic >= timeToautomaticActivateLong)
                    {
                        elapsedAutomatic %= timeToautomaticActivateLong;

                        IntroOff = true;

                        StopIntro();



                    }
                }


                if (useLong == false)
                {
                    if (elapsedAutomatic >= TimetoAutomaticActivateShort)
                    {
                        elapsedAutomatic %= TimetoAutomaticActivateShort;

                        IntroOff = true;

                        StopIntro();



                    }
                }


            }



        }
    }


    void StopIntro()
    {
        anim.SetBool("StopIntro", true);
        anim.ResetTrigger("introShort");

        // Hands control back to the movement script after the StopIntro animator flag is set.
        moveScript.enabled = true;




        print(useLong);

    }

}

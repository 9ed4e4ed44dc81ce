/*
 * Moves a platform along X between targetA and targetB, or along Y between YtargetA and YtargetB,
 * and turns it on a timer while back is set. Players that enter its trigger are held in two
 * parallel lists, myChilds and playersMovementScript, which OnTriggerEnter fills, OnTriggerExit
 * empties and Update walks together. Each frame a shared ghost transform links those players to
 * the platform: a player whose PlayerMovement is neutral is snapped to the ghost, and any other
 * player drags the ghost to itself. Enemies are carried by parenting instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class Plataforma : MonoBehaviour
{
    public bool moveX;
    public bool moveY;
    public float speedX;
    public float speedY;
    /// <summary>
    /// First delay and repeat period of SetDirection, in seconds. Direction flips on this timer,
    /// not on arrival, so a period shorter than the travel time turns the platform before it
    /// reaches a target, and a longer one leaves it waiting there.
    /// </summary>
    public float timeChangeDir;
    public bool goLeft;
    public bool goUp;
    public Vector3 targetA;
    public Vector3 targetB;
    public Vector3 YtargetA;
    public Vector3 YtargetB;
    /// <summary>
    /// Element i pairs with playersMovementScript[i], so both lists must be added to and removed
    /// from together.
    /// </summary>
    public List<GameObject> myChilds;
    public List<PlayerMovement> playersMovementScript;
    public Transform ghost;
    public float divisor;
    /// <summary>
    /// While false, SetDirection changes nothing, so the platform stays at whichever target it
    /// reaches.
    /// </summary>
    public bool back;

    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("SetDirection", timeChangeDir, timeChangeDir);
    }

    // Update is called once per frame
    void Update()
    {
        if (moveX)
        {
            if (goLeft)
            {
                // MoveTowards never overshoots, so the platform settles exactly on targetA and
                // waits there until goLeft flips.
                transform.position = Vector3.MoveTowards(transform.position, targetA, speedX * Time.deltaTime);
                if (myChilds.Count > 0)
                {

                    foreach(GameObject o in myChilds)
                    {
                        // IndexOf returns the first match, which is this player's own slot because
                        // OnTriggerEnter refuses duplicates.
                        PlayerMovement s = playersMovementScript[myChilds.IndexOf(o)];
                        {
                            // Players share one ghost and are handled in list order. A non-neutral
                            // player moves the ghost to its X, and any neutral player later in the
                            // list takes that X. Example: with A non-neutral at x 3 followed by
                            // neutral B, B ends the frame at x 3; in the reverse order B gets the
                            // ghost's earlier X.
                            if (s.neutral)
                            {
                                o.transform.position = new Vector3(ghost.position.x, o.transform.position.y, o.transform.position.z);
                            }

                            if (!s.neutral)
                            {
                                ghost.transform.position = new Vector3(o.transform.position.x, ghost.transform.position.y, ghost.transform.position.z);
                            }
                        }
                        
                    }
                    
                }
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, targetB, speedX * Time.deltaTime);
                if (myChilds.Count > 0)
                {
                    foreach (GameObject o in myChilds)
                    {
                        PlayerMovement s = playersMovementScript[myChilds.IndexOf(o)];
                        {
                            if (s.neutral)
                            {
                                o.transform.position = new Vector3(ghost.position.x, o.transform.position.y, o.transform.position.z);
                            }

                            if (!s.neutral)
                            {
                                ghost.transform.position = new Vector3(o.transform.position.x, ghost.transform.position.y, ghost.transform.position.z);
                            }
                        }

                    }

                }
            }

        }
        // With moveX and moveY both set, both blocks run in the same frame, and each MoveTowards
        // starts from where the previous one left the platform.
        if (moveY)
        {
            if (goUp)
            {
                transform.position = Vector3.MoveTowards(transform.position, YtargetA, speedY * Time.deltaTime);
                if (myChilds.Count > 0)
                {
                    foreach (GameObject o in myChilds)
                    {

                        PlayerMovement s = playersMovementScript[myChilds.IndexOf(o)];
                        {
                            // A player with breakExternalY set is skipped in Y mode: it is not
                            // snapped and does not move the ghost.
                            if (!s.breakExternalY)
                            {
                                if (s.neutral)
                                {
                                    // Unlike the X branch, neutral players here also take the
                                    // ghost's Y.
                                    o.transform.position = new Vector3(ghost.position.x, ghost.transform.position.y, o.transform.position.z);
                                }

                                if (!s.neutral)
                                {
                                    ghost.transform.position = new Vector3(o.transform.position.x, ghost.transform.position.y, ghost.transform.position.z);
                                }
                            }

                        }

                    }
                }
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, YtargetB, speedY * Time.deltaTime);
                if (myChilds.Count > 0)
                {
                    foreach (GameObject o in myChilds)
                    {
                        PlayerMovement s = playersMovementScript[myChilds.IndexOf(o)];
                        {
                            if (!s.breakExternalY)
                            {
                                if (s.neutral)
                                {
                                    o.transform.position = new Vector3(ghost.position.x, ghost.transform.position.y, o.transform.position.z);
                                }

                                if (!s.neutral)
                                {
                                    ghost.transform.position = new Vector3(o.transform.position.x, ghost.transform.position.y, ghost.transform.position.z);
                                }
                            }

                        }

                    }
                }
            }

        }

    }

    /// <summary>
    /// Flips goLeft and goUp together, so the flag of an axis that isn't moving is toggled as well.
    /// </summary>
    void SetDirection()
    {
       if(back)
       {
            goLeft = !goLeft;
            goUp = !goUp;

       }
         
        
    }
     void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // Stops a player from being listed twice if the trigger fires again, which also keeps
            // the speed bonus from stacking.
            if (!myChilds.Contains(other.gameObject))
            {
                // Seeding the ghost at the player's X on entry keeps a neutral player from being
                // snapped to an old ghost position on the next frame.
                ghost.transform.position = new Vector3(other.transform.position.x, ghost.transform.position.y, ghost.transform.position.z);
                myChilds.Add(other.gameObject);
                playersMovementScript.Add(other.gameObject.GetComponent<PlayerMovement>());
                if (moveX)
                {
                    // Example: speedX 4 and divisor 2 add 2 to moveSpeed and store 2 in
                    // platformPlusSpeed. A divisor of 0 gives an infinite float, or NaN when
                    // speedX is also 0.
                    other.gameObject.GetComponent<PlayerMovement>().platformPlusSpeed = speedX/divisor;
                    other.gameObject.GetComponent<PlayerMovement>().moveSpeed += speedX / divisor;
                }
                if (moveY)
                {
                    other.gameObject.GetComponent<PlayerMovement>().breakExternalY = false;
                }
                 
            }
            
        }
        if (other.tag == "Enemy")
        {
            // Enemies are reparented instead and are unparented on exit.
            other.transform.parent = this.transform;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            if (myChilds.Contains(other.gameObject))
            {
                
                myChilds.Remove(other.gameObject);
                // Removes the component by value; with no duplicates this is the slot the player
                // held in myChilds, so the two lists stay aligned.
                playersMovementScript.Remove(other.gameObject.GetComponent<PlayerMovement>());
                other.gameObject.GetComponent<PlayerMovement>().platformPlusSpeed = 0;
                other.gameObject.GetComponent<PlayerMovement>().ResetMoveSpeedPlatform();
            }

        }
        // The parent check leaves an enemy alone if it has since been parented to something else.
        if (other.tag == "Enemy" && other.transform.parent == this.transform)
        {
            other.transform.parent = null;
        }
    }
}

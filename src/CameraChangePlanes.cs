/*
 * Moves one or two players to another depth plane in two stages. First, Update freezes grounded
 * players in playersOnZone and, once every tagged player is inside, schedules JumpToOtherPlane.
 * That call reconfigures the CamPlataforma on mainCamera, moves the waypoint paths onto each
 * player's x and switches Update to moving the players along the paths. Reaching the waypoint at
 * index 6 gives the players control again with a fixed z and releases the camera, while a separate
 * near-clip ramp runs alongside.
 */
using System.Collections.Generic;
using Rewired.ControllerExtensions;
using UnityEngine;

/// <summary>
/// Freezes grounded players standing in the trigger, then after a delay moves them along waypoint
/// paths to another depth plane while the camera follows; the players are released once they arrive.
/// </summary>
public class CameraChangePlanes : MonoBehaviour
{
    
    /// <summary>
    /// Set by Started half a second after Start and cleared by JumpToOtherPlane, so the freeze loop
    /// runs only between those two points.
    /// </summary>
    public bool check;
    public List<GameObject> CurrentPlayers = new List<GameObject>();
    public ParabolicMovement parabolicScriptp1;
    public ParabolicMovement parabolicScriptp2;
    public List<GameObject> playersOnZone;

    public bool checkFinish;

    public GameObject circleGreen;

    public bool p1Ready;
    public bool p2Ready;
    /// <summary>
    /// Guards the arrival block so the camera release and player reset happen only once.
    /// </summary>
    private bool letsGo = false;
    

    public Transform p1Finish;
    public Transform p2Finish;

    public bool p1Playing;
    public bool p2Playing;
    
    [Header("Jump Settings -----------")]
    public bool jump;
    public List<Transform> PathToFollow;
    public List<Transform> PathToFollowp2;
    public int currentPath;
    public int currentPathp2;
    public float Speed;
    public float DistanceToNextPath;
    public float DistanceToNextPathp2;
    public GameObject mainCamera;
    public Vector2 YandZvalues;
    public float timeCheck;
    public Vector3 distAnimacion;
    public float zposP1;
    public bool changeNear;
    public float changeSpeed;
    

    private void Start()
    {
        Invoke("Started", 0.5f);
    }

    private void Update()
    {
        if (check)
        {
            // Rebuilt every frame while check is on; once check is cleared the list is no longer
            // refreshed, so indices 0 and 1 keep pointing at the same players during the path
            // movement.
            CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

            if (CurrentPlayers.Count > 0)
            {
                foreach (var player in playersOnZone)
                {
                    // Only grounded players are frozen, so a player in the air keeps control until
                    // it lands inside the zone.
                    if (player.GetComponent<PlayerMovement>().ControllerGrounded)
                    {
                        int ID = player.GetComponent<PlayerWeapon>().playerId;

                        if (ID == 0)
                        {
                            p1Playing = true;
                        }

                        if (ID == 1)
                        {
                            p2Playing = true;
                        }
                        
                        // Releasing holdZ lets the path movement change z; ResetPlayer1 and the
                        // two-player arrival block turn it back on with a new zPos.
                        player.GetComponent<PlayerFixedZ>().holdZ = false;
                        player.GetComponent<PlayerWeapon>().enabled = false;
                        player.GetComponent<PlayerMovement>().enabled = false;
                        player.GetComponent<PlayerMovement>().anim.SetBool("Walk", false);
                    }
                }
            }
            
            // Equal counts means every tagged player is in the zone; jump is set before the Invoke
            // so the two-second delay is scheduled once, not every frame.
            if (CurrentPlayers.Count == playersOnZone.Count && !jump)
            {
                print("llame el salto wtf");
                jump = true;
                Invoke("JumpToOtherPlane", 2);
            }
        }


        if (checkFinish)
        {
            
            
            if (CurrentPlayers.Count == 1)
            {
                // Distance is measured before the move, so the index advances on the frame after
                // the player comes within 0.2 units of the node.
                DistanceToNextPath = Vector3.Distance(CurrentPlayers[0].transform.position, PathToFollow[currentPath].transform.position);
                // MoveTowards never overshoots: with Speed 5 and 0.02 s per frame the player moves
                // at most 0.1 units toward the node.
                CurrentPlayers[0].transform.position = Vector3.MoveTowards(CurrentPlayers[0].transform.position, PathToFollow[currentPath].position, Speed * Time.deltaTime);
            
                if (DistanceToNextPath < 0.2f && currentPath < PathToFollow.Count - 1)
                {
                    currentPath++;
                }

                
                // Arrival is judged by the node at index 6, so PathToFollow and PathToFollowp2
                // need at least seven nodes; Unity's Vector3 equality is approximate, so a
                // MoveTowards target counts as reached.
                if (CurrentPlayers[0].transform.position == PathToFollow[6].position && !letsGo)
                {
                    letsGo = true;
                    mainCamera.transform.parent = null;
                    mainCamera.GetComponent<CamPlataforma>().StaticWave = false;
                    // checkValue was already set in JumpToOtherPlane; SafeReset sets it again
                    // timeCheck seconds after the camera is unparented.
                    Invoke("SafeReset", timeCheck);
                    // ResetPlayer1 also clears checkFinish, which stops the path movement in both
                    // branches.
                    ResetPlayer1();
                    print("llegue");
                }
            }
            
            if (CurrentPlayers.Count == 2)
            {
                DistanceToNextPath = Vector3.Distance(CurrentPlayers[0].transform.position, PathToFollow[currentPath].transform.position);
                CurrentPlayers[0].transform.position = Vector3.MoveTowards(CurrentPlayers[0].transform.position, PathToFollow[currentPath].position, Speed * Time.deltaTime);
            
                if (DistanceToNextPath < 0.2f && currentPath < PathToFollow.Count - 1)
                {
                    currentPath++;
                }
                
                DistanceToNextPathp2 = Vector3.Distance(CurrentPlayers[1].transform.position, PathToFollowp2[currentPathp2].transform.position);
                CurrentPlayers[1].transform.position = Vector3.MoveTowards(CurrentPlayers[1].transform.position, PathToFollowp2[currentPathp2].position, Speed * Time.deltaTime);
            
                if (DistanceToNextPathp2 < 0.2f && currentPathp2 < PathToFollowp2.Count - 1)
                {
                    currentPathp2++;
                }

                // Both players must reach their node at index 6 before either one gets control
                // back.
                if (CurrentPlayers[0].transform.position == PathToFollow[6].position && CurrentPlayers[1].transform.position == PathToFollowp2[6].position && !letsGo)
                {
                    letsGo = true;
                    mainCamera.transform.parent = null;
                    mainCamera.GetComponent<CamPlataforma>().StaticWave = false;
                    Invoke("SafeReset", timeCheck);
                    CurrentPlayers[1].GetComponent<PlayerWeapon>().enabled = true;
                    CurrentPlayers[1].GetComponent<PlayerMovement>().enabled = true;
                    CurrentPlayers[1].GetComponent<PlayerMovement>().anim.SetBool("Jump", false);
                    // The second player is held at the z of PathToFollowp2[6], while ResetPlayer1
                    // holds the first at the fixed zposP1.
                    CurrentPlayers[1].GetComponent<PlayerFixedZ>().zPos = PathToFollowp2[6].position.z;
                    CurrentPlayers[1].GetComponent<PlayerFixedZ>().holdZ = true;
                    ResetPlayer1();
                }
            }
        }

        if (changeNear)
        {
            // The near clip plane grows by changeSpeed units per second; with changeSpeed 3 it
            // gains about 0.05 per frame at 60 fps until it passes 9.1, then it is set to 9.19 and
            // the ramp stops.
            mainCamera.GetComponent<Camera>().nearClipPlane += changeSpeed * Time.deltaTime;

            if (mainCamera.GetComponent<Camera>().nearClipPlane > 9.1f)
            {
                mainCamera.GetComponent<Camera>().nearClipPlane = 9.19f;
                changeNear = false;
            }
        }
        
    }





    private void JumpToOtherPlane()
    {
        foreach (var player in playersOnZone)
        {
            player.GetComponent<PlayerMovement>().anim.SetBool("Jump", true);
            
        }
        
        circleGreen.SetActive(false);
        // These CamPlataforma fields drive the camera's part of the plane change, which that
        // component carries out.
        mainCamera.GetComponent<CamPlataforma>().StaticWave = true;
        mainCamera.GetComponent<CamPlataforma>().DistanceValuesPlaneChange = new Vector3(distAnimacion.x, distAnimacion.y, distAnimacion.z);
        mainCamera.GetComponent<CamPlataforma>().YandZvalue = YandZvalues;
        mainCamera.GetComponent<CamPlataforma>().changePlane = true;
        mainCamera.GetComponent<CamPlataforma>().minCamXposition = 36;
        changeNear = true;


        // Clearing check stops the freeze loop and the CurrentPlayers refresh, while jump stays
        // true.
        check = false;
        
        
        // Each node keeps its y and z but takes the first player's current x, so the path moves
        // that player only in height and depth.
        foreach (var node in PathToFollow)
        {
            node.transform.position = new Vector3(CurrentPlayers[0].transform.position.x, node.transform.position.y, node.transform.position.z);
        }
        
        // The second path is realigned only when two players were found.
        if (CurrentPlayers.Count == 2)
        {
            foreach (var node in PathToFollowp2)
            {
                node.transform.position = new Vector3(CurrentPlayers[1].transform.position.x, node.transform.position.y, node.transform.position.z);
            }
        }
        
        



        
        // Starting next frame, Update moves the players along the paths.
        checkFinish = true;
        mainCamera.GetComponent<CamPlataforma>().checkValue = true;
    }


    private void SafeReset()
    {
        mainCamera.GetComponent<CamPlataforma>().checkValue = true;
    }
    
    
    
    
    //Contador de personajes-----------------
    private void OnTriggerEnter(Collider other)
    {
        // Entries are kept unique so that playersOnZone.Count can be compared with the number of
        // tagged players.
        if (other.tag == "Player")
        {
            if (playersOnZone.Contains(other.gameObject) == false)
            {
                playersOnZone.Add(other.gameObject);
                
                
            }
        }


    }
    
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            
            if (playersOnZone.Contains(other.gameObject) == true)
            {
                playersOnZone.Remove(other.gameObject);
                
                
                
            }
        }


    }

    private void Started()
    {
        check = true;
    }

    /// <summary>
    /// Gives control back to grounded players still in the zone and sets their Jump animation flag,
    /// without touching PlayerFixedZ.
    /// </summary>
    public void ResetPlayer()
    {
        foreach (var player in playersOnZone)
        {
            if (player.GetComponent<PlayerMovement>().ControllerGrounded)
            {
                player.GetComponent<PlayerMovement>().anim.SetBool("Walk", false);
                player.GetComponent<PlayerMovement>().anim.SetBool("Jump", true);
                player.GetComponent<PlayerWeapon>().enabled = true;
                player.GetComponent<PlayerMovement>().enabled = true;
            }

            
        }
    }
    
    /// <summary>
    /// Gives the first player control again, holds its depth at zposP1 and clears checkFinish so
    /// Update stops moving players.
    /// </summary>
    public void ResetPlayer1()
    {
        CurrentPlayers[0].GetComponent<PlayerWeapon>().enabled = true;
        CurrentPlayers[0].GetComponent<PlayerMovement>().enabled = true;
        CurrentPlayers[0].GetComponent<PlayerMovement>().anim.SetBool("Jump", false);
        CurrentPlayers[0].GetComponent<PlayerFixedZ>().zPos = zposP1;
        CurrentPlayers[0].GetComponent<PlayerFixedZ>().holdZ = true;
        checkFinish = false;

    }

  
    
}

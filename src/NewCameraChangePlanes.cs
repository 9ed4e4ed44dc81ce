/*
 * Freezes grounded players at a trigger and moves them to another depth plane once the camera has
 * scrolled past x = 25. Update starts the freeze loop when the camera crosses that point. When
 * every tagged player is in the zone, JumpToOtherPlane sets separate flags that move each player
 * along its waypoint path and slide the camera to new y and z values. Each player gets control
 * back on reaching its waypoint at index 6. When all moves have stopped, the camera's static mode
 * ends and SettingsGamemanagger is flagged.
 */
using System.Collections.Generic;
using Rewired.ControllerExtensions;
using UnityEngine;

public class NewCameraChangePlanes : MonoBehaviour
{
    public bool check;
    public List<GameObject> CurrentPlayers = new List<GameObject>();
    public List<GameObject> playersOnZone;
    
    
    
    public Transform p1Finish;
    public Transform p2Finish;
    public GameObject circleGreen;
    
    [Header("Jump Settings -----------")]
    public bool jump;
    public List<Transform> PathToFollow;
    public List<Transform> PathToFollowp2;
    public int currentPath;
    public int currentPathp2;
    public float Speed;
    
    [Header("Camera Settings -----------")]
    public GameObject mainCamera;
    public Vector2 YandZvalues;
    public float timeCheck;
    public Vector3 distAnimacion;
    public float zposP1;
    public float zposP2;
    public bool changeNear;
    public float changeSpeed;
    
    [Header("Action Settings -----------")]
    public bool moveP1;
    public bool moveP2;
    public bool moveCam;
    public bool checkAll;
    

    private void Start()
    {
        
    }

    private void Update()
    {
        // jump stays true after the move to the new plane, so this cannot restart the loop once
        // JumpToOtherPlane has run.
        if (mainCamera.transform.position.x > 25f && !check && !jump)
        {
            check = true;
        }
        
        
        
        
        
        
        
        
        
        
        if (check)
        {
            // Rebuilt only while check is on, so indices 0 and 1 keep pointing at the same players
            // while the move flags are active.
            CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

            if (CurrentPlayers.Count > 0)
            {
                foreach (var player in playersOnZone)
                {
                    if (player.GetComponent<PlayerMovement>().ControllerGrounded)
                    {
                        
                        
                        // OnTriggerEnter already freezes players that are grounded when they
                        // enter; this pass catches players in the zone who land later.
                        player.GetComponent<PlayerFixedZ>().holdZ = false;
                        player.GetComponent<PlayerWeapon>().enabled = false;
                        player.GetComponent<PlayerMovement>().enabled = false;
                        player.GetComponent<PlayerMovement>().anim.SetBool("Walk", false);
                    }
                }
            }
            
            // Equal counts means every tagged player is in the zone; setting jump first means the
            // two-second delay is scheduled only once.
            if (CurrentPlayers.Count == playersOnZone.Count && !jump)
            {
                print("llame el salto wtf");
                jump = true;
                Invoke("JumpToOtherPlane", 2);
            }
        }
        
        
        if (changeNear)
        {
            // Uses the same changeSpeed as the camera's y and z move; the near plane rises until
            // it passes 9.1, then it is fixed at 9.19.
            mainCamera.GetComponent<Camera>().nearClipPlane += changeSpeed * Time.deltaTime;

            if (mainCamera.GetComponent<Camera>().nearClipPlane > 9.1f)
            {
                mainCamera.GetComponent<Camera>().nearClipPlane = 9.19f;
                changeNear = false;
            }
        }

        if (moveP1)
        {
            CurrentPlayers[0].transform.position = Vector3.MoveTowards(CurrentPlayers[0].transform.position, PathToFollow[currentPath].position, Speed * Time.deltaTime);
            
            // The index advances only when the player sits on the node (Unity's approximate
            // Vector3 equality), so every node is reached in turn.
            if (CurrentPlayers[0].transform.position == PathToFollow[currentPath].position && currentPath < PathToFollow.Count - 1)
            {
                currentPath++;
            }
            
            // Arrival is judged by index 6, so each path needs at least seven nodes; moveP1 is
            // cleared first so ResetPlayer1 runs only once.
            if (CurrentPlayers[0].transform.position == PathToFollow[6].position)
            {
                moveP1 = false;
                ResetPlayer1();
                print("llegue p1");
            }
        }


        if (moveP2)
        {
            CurrentPlayers[1].transform.position = Vector3.MoveTowards(CurrentPlayers[1].transform.position, PathToFollowp2[currentPathp2].position, Speed * Time.deltaTime);
            
            if (CurrentPlayers[1].transform.position == PathToFollowp2[currentPathp2].position && currentPathp2 < PathToFollowp2.Count - 1)
            {
                currentPathp2++;
            }
            
            if (CurrentPlayers[1].transform.position == PathToFollowp2[6].position)
            {
                moveP2 = false;
                ResetPlayer2();
                print("llegue p2");
            }
        }


        if (moveCam)
        {
            // Only y and z change, and the current x is kept each frame, so the camera moves
            // toward YandZvalues, whose x field is the target y and whose y field is the target z.
            Vector3 targetPos = new Vector3(mainCamera.transform.position.x, YandZvalues.x, YandZvalues.y);
            mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, targetPos, changeSpeed * Time.deltaTime);
            
            if (mainCamera.transform.position == targetPos)
            {
                moveCam = false;
            }
        }

        // checkAll is raised in the same call that sets the move flags, so this runs once, after
        // the last player or camera move stops; with one player moveP2 is never set, so only the
        // first player and the camera count.
        if (checkAll && moveP1 == false && moveP2 == false && moveCam == false)
        {
            checkAll = false;
            mainCamera.GetComponent<CamPlataforma>().StaticWave = false;
            SettingsGamemanagger.Instance.isStage7TrainZ = true;
            print("llegaron todosssssssssssss");
        }
        
        
    } //---------------------------------------


    
    private void Started()
    {
        check = true;
    }
    
    
    
    //------------------------------------------FUNCIONES-------------------------------------------
    
    private void JumpToOtherPlane()
    {
        foreach (var player in playersOnZone)
        {
            player.GetComponent<PlayerMovement>().anim.SetBool("Jump", true);
        }

        circleGreen.SetActive(false);
        mainCamera.GetComponent<CamPlataforma>().StaticWave = true;
        mainCamera.GetComponent<CamPlataforma>().DistanceValuesPlaneChange = new Vector3(distAnimacion.x, distAnimacion.y, distAnimacion.z);
        mainCamera.GetComponent<CamPlataforma>().YandZvalue = YandZvalues;
        mainCamera.GetComponent<CamPlataforma>().changePlane = true;
        mainCamera.GetComponent<CamPlataforma>().minCamXposition = 36;
        changeNear = true;


        check = false;

        
        //revisa si solo hay un jugador o son dos
        if (CurrentPlayers.Count == 1)
        {
            // Each node's x is replaced with the player's x and its y and z are kept, so the path
            // moves the player only in height and depth.
            foreach (var node in PathToFollow)
            {
                node.transform.position = new Vector3(CurrentPlayers[0].transform.position.x, node.transform.position.y,node.transform.position.z);
                // The flag is set inside the loop, so a path with no nodes leaves its player where
                // it is.
                moveP1 = true;
            }
        }
        
        
        if (CurrentPlayers.Count == 2)
        {
            foreach (var node in PathToFollow)
            {
                node.transform.position = new Vector3(CurrentPlayers[0].transform.position.x, node.transform.position.y,node.transform.position.z);
                moveP1 = true;
            }
            
            foreach (var node in PathToFollowp2)
            {
                node.transform.position = new Vector3(CurrentPlayers[1].transform.position.x, node.transform.position.y,node.transform.position.z);
                moveP2 = true;
            }
        }
        
        

        mainCamera.GetComponent<CamPlataforma>().checkValue = true;
        moveCam = true;
        checkAll = true;
    }
    
    
    
    
    
    //-----------------------Detector que pausa los personajes--------------------
    private void OnTriggerEnter(Collider other)
    {
        // Only players grounded when they enter are frozen and added here; a player who enters in
        // the air is added only if it enters again while grounded.
        if (other.tag == "Player" && other.GetComponent<PlayerMovement>().ControllerGrounded)
        {
            other.GetComponent<PlayerFixedZ>().holdZ = false;
            other.GetComponent<PlayerWeapon>().enabled = false;
            other.GetComponent<PlayerMovement>().enabled = false;
            other.GetComponent<PlayerMovement>().anim.SetBool("Walk", false);
            
            if (playersOnZone.Contains(other.gameObject) == false) playersOnZone.Add(other.gameObject);



        }


    }
    
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            
            // Leaving removes the player, so the count check waits until that player comes back.
            if (playersOnZone.Contains(other.gameObject) == true) playersOnZone.Remove(other.gameObject);


        }


    }

    
    
    //------------------------Reset Players--------------------------------
    public void ResetPlayer1()
    {
        // Gives control back and holds depth at zposP1; ResetPlayer2 does the same for index 1
        // with zposP2.
        CurrentPlayers[0].GetComponent<PlayerWeapon>().enabled = true;
        CurrentPlayers[0].GetComponent<PlayerMovement>().enabled = true;
        CurrentPlayers[0].GetComponent<PlayerMovement>().anim.SetBool("Jump", false);
        CurrentPlayers[0].GetComponent<PlayerFixedZ>().zPos = zposP1;
        CurrentPlayers[0].GetComponent<PlayerFixedZ>().holdZ = true;


    }

    public void ResetPlayer2()
    {
        CurrentPlayers[1].GetComponent<PlayerWeapon>().enabled = true;
        CurrentPlayers[1].GetComponent<PlayerMovement>().enabled = true;
        CurrentPlayers[1].GetComponent<PlayerMovement>().anim.SetBool("Jump", false);
        CurrentPlayers[1].GetComponent<PlayerFixedZ>().zPos = zposP2;
        CurrentPlayers[1].GetComponent<PlayerFixedZ>().holdZ = true;
        
        
    }
    
    
}

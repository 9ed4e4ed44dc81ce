using UnityEngine;

/// <summary>
/// Moves the camera to a set point and then starts the enemy wave there.
/// </summary>
public class SensorCam : MonoBehaviour    //this script help to move the cam.
{
    public GameObject TheCamera;   //called by spawn force
    public CamPlataforma camScript;

    public bool camControlAccess; //this bool should be activated only in the middle of the path, and it is a secure to avoid control after some time.
    public float speedCam;
    private bool moveCamera;
    private Vector3 camTargetPosition;

    public ActivateSoldiers spawnerInfoReceiver; //component to activate when cam reaches position

    // Start is called before the first frame update
    void Start()
    {
        //take out this gameobject from the father to not break the X cam position
        transform.parent = null;
    }

    // Update is called once per frame
    void Update()
    {

        // Only x tracks the camera; y and z stay where placed.
        transform.position = new Vector3(TheCamera.transform.position.x,
                                            transform.position.y,
                                            transform.position.z);

        if(moveCamera)
        {
            TheCamera.transform.position = Vector3.MoveTowards(TheCamera.transform.position, camTargetPosition, speedCam * Time.deltaTime);

            // MoveTowards reaches the target exactly, so this match fires once the move ends.
            if (TheCamera.transform.position == camTargetPosition)
            {
                // StaticWave is set when the camera arrives, so CamPlataforma stops following
                // during the wave.
                camScript.StaticWave = true;
                moveCamera = false;
                //call function to open spawners
                spawnerInfoReceiver.SetEnemies();

            }

        }


        
    }

    public void MoveCamera(Transform targetPos, float moveSpeed)
    {
        // underControl stops CamPlataforma from moving the camera while this one does.
        camScript.underControl = true;
        camTargetPosition = targetPos.position;
        speedCam = moveSpeed;
        camControlAccess = true;
        moveCamera = true;

        
   
    }
}

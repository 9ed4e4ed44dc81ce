/*
 * Moves this object to techoPosLeftOnCam at jumpSpeed units per second. It then turns model3d to
 * roofRotation while sliding it toward roofModelPos. Update runs both moves from the goToRoof and
 * goToRoofRotate flags. JumpTest sets the first flag and, half a second later, the second, so the
 * two moves overlap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlienRoofRotation : MonoBehaviour
{
    public GameObject master;
    public Animator anim;
    public GameObject model3d;
    public Transform techoPosLeftOnCam;
    public float jumpSpeed;
    public bool goToRoof;
    public bool goToRoofRotate;
    public Quaternion roofRotation;
    public float rotationSpeed;
    public float zValue;
    public float modelYspeed;
    public Transform roofModelPos;
    public Transform groundModelPos;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (goToRoof)
        {
            transform.position = Vector3.MoveTowards(transform.position, techoPosLeftOnCam.position, jumpSpeed * Time.deltaTime);
            
            if (transform.position == techoPosLeftOnCam.position)
            {
                goToRoof = false;
                anim.SetBool("RoofJump", false);
            }
        }

        
        if (goToRoofRotate)
        {
            // RotateTowards takes a maximum angle in degrees, so with rotationSpeed 2 and 0.02 s
            // per frame the model turns at most 4 degrees that frame.
            float rotSpeed = rotationSpeed * 100 * Time.deltaTime;
            model3d.transform.rotation = Quaternion.RotateTowards(model3d.transform.rotation, roofRotation, rotSpeed);
            model3d.transform.position = Vector3.MoveTowards(model3d.transform.position, roofModelPos.position, modelYspeed *  Time.deltaTime);

            // Only the rotation ends this phase, so once model3d is aligned it stops wherever it
            // is, even if it has not reached roofModelPos.
            if (model3d.transform.rotation == roofRotation)
            {
                goToRoofRotate = false;
            }
        }
    }


    IEnumerator JumpTest()
    {
        goToRoof = true;
        yield return new WaitForSeconds(0.5f);
        goToRoofRotate = true;
    }
}

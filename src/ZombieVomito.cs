/*
 * Drops a projectile along its local y axis until a downward ray finds a Floor-tagged collider on
 * GroundLayer, then turns it into a stationary puddle: it stops moving, hides bulletModel, plays
 * vomitFx and enables bc. OnDisable restores the falling state so the object can be enabled again.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZombieVomito : MonoBehaviour
{
    public float speed;
    public bool onGround;
    public GameObject bulletModel;

    [Header("Raycast Settings -----------")]
    public Transform RaycastOrigin;
    public float RayLength;
    public LayerMask GroundLayer;

    public List<ParticleSystem> vomitFx;
    public GameObject bc;

    void OnDisable()
    {
        // Speed is restored to -1.5 units per second, downward along local y.
        speed = -1.5f;
        onGround = false;
        bulletModel.SetActive(true);
        foreach(ParticleSystem p in vomitFx)
        {
            p.Stop();
        }
    }


    // Update is called once per frame
    void Update()
    {
        transform.Translate(0, speed * Time.deltaTime, 0);
        RaycastGroundCheck();
    }
    private void RaycastGroundCheck()
    {
        Vector3 hitdown = this.gameObject.transform.TransformDirection(-Vector3.up);
        Debug.DrawRay(RaycastOrigin.position, hitdown * RayLength, Color.red);

        RaycastHit GroundHit;
        if (Physics.Raycast(RaycastOrigin.position, hitdown, out GroundHit, RayLength, GroundLayer))
        {
            if (GroundHit.transform.tag == "Floor")
            {
                // onGround makes the landing happen once; later floor hits change nothing.
                if (onGround == false)
                {
                    onGround = true;
                    speed = 0;
                    bulletModel.SetActive(false);
                    foreach (ParticleSystem par in vomitFx)
                    {
                        par.Play();
                    }
                    bc.SetActive(true);
                }
            } 
        }
    }
}

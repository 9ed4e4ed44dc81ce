/*
 * Moves a projectile toward targetPos each frame. On arrival it plays the explosion, stops its
 * trail effects, enables groundHitbox after delayTime and deactivates itself after 2 seconds.
 * OnEnable re-arms the collider and restarts the effects, so the same object can be reactivated
 * and fired again.
 */
using System.Collections.Generic;
using UnityEngine;

public class TurtleAcidBomb : MonoBehaviour
{
    public Transform targetPos;
    public float speed;
    public ParticleSystem explotion;
    public List<ParticleSystem> myFxs;
    public BoxCollider bc;
    public float delayTime;
    public GameObject groundHitbox;


    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, targetPos.position, speed * Time.deltaTime);

        if(transform.position == targetPos.position)
        {
        explotion.Play();
            foreach(ParticleSystem a in myFxs)
            {
                a.Stop();
            }
            // bc.enabled acts as a once-only latch: the object stays at the target for several
            // frames, but the two Invokes are scheduled only on the first of them because bc is
            // disabled just after.
            if(bc.enabled == true)
            {
                Invoke("HitBoxGroundOn", delayTime);
                Invoke("Offf", 2);
            }
        bc.enabled = false;

        }
    }


    void Offf()
    {
        gameObject.SetActive(false);
    }

    void HitBoxGroundOn()
    {
        groundHitbox.SetActive(true);
    }

    private void OnEnable()
    {
        bc.enabled = true;
        foreach (ParticleSystem a in myFxs)
        {
            a.Play();
        }
    }
}

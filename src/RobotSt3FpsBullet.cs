/*
 * A pooled homing bullet with two behaviours chosen by lastBulletFps. A last bullet keeps the
 * target its cannon gave it and stuns and damages that alien on contact. Any other bullet picks a
 * random active poison shot when it is enabled. When it has no target, it flies straight ahead
 * along its last heading. OnTriggerEnter reacts to three tags in the same way: it spawns a pooled
 * impact, applies damage and returns the bullet to the pool by deactivating it.
 */
using System.Collections.Generic;
using UnityEngine;

public class RobotSt3FpsBullet : MonoBehaviour
{

    [Header("General Settings -----------")]
    public float bulletSpeed;
    public bool lastBulletFps;
    
    [Header("Bullet Settings -----------")]
    public float Damage;
    public string typeOfDamage;
    public string impactTag;
    [Header("Attack Settings -----------")]
    public Transform target;

    public List<GameObject> PoisonBullets=new List<GameObject>();
    public List<GameObject> PoisonBulletsClose=new List<GameObject>();

    private void OnEnable()
    {
        // Runs on every pool reuse; a last bullet keeps the target its cannon set before activation.
        if(!lastBulletFps)
        {
            FindPoisonTarget();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // This branch needs a non-null target. MoveTowards returns the target point exactly once
        // the step covers the remaining distance, which makes the equality test reachable. For
        // example, with speed 20 and deltaTime 0.02 the step is 0.4, so a bullet 0.3 away lands
        // exactly on the target.
        if(lastBulletFps)
        {
            transform.position=Vector3.MoveTowards(transform.position,target.position,bulletSpeed*Time.deltaTime);
            transform.LookAt(target);

            if(transform.position==target.position)
            {
                GameObject missileExplotionObj = ObjectPooler.SharedInstance.GetPooledObject(impactTag);

                if(missileExplotionObj!=null)
                {
                    missileExplotionObj.transform.position=transform.position;
                    missileExplotionObj.SetActive(true);
                }

                gameObject.SetActive(false);
            }
        }

        if(!lastBulletFps)
        {
            if(target!=null)
            {
                // A poison shot that has been destroyed and pooled is dropped as a target, and the
                // frame ends here. From the next frame the bullet flies straight.
                if(!target.gameObject.activeInHierarchy)
                {
                    target=null;
                    return;
                }

                transform.position=Vector3.MoveTowards(transform.position,target.position,bulletSpeed*Time.deltaTime);
                transform.LookAt(target);

                if(transform.position==target.position && target.gameObject.activeInHierarchy)
                {
                    GameObject missileExplotionObj = ObjectPooler.SharedInstance.GetPooledObject(impactTag);

                    if(missileExplotionObj!=null)
                    {
                        missileExplotionObj.transform.position=transform.position;
                        missileExplotionObj.SetActive(true);
                    }

                    gameObject.SetActive(false);

                }
            }

            if(target==null)
            {
                // Translate moves along the local z axis, so the bullet keeps the heading set by
                // the last LookAt.
                transform.Translate(0,0,bulletSpeed*Time.deltaTime);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag=="Enemy")
        {
            // These effects go to target, not to the collider that was hit. The target needs
            // AlienSt3 and Health components. If the collider is the target itself, it takes both
            // these 100 points and the regular Damage below.
            if(lastBulletFps)
            {
                
                target.gameObject.GetComponent<AlienSt3>().anim.SetBool("FpsStun",true);
                target.gameObject.GetComponent<AlienSt3>().hitFpsFx.Play(); //ALIEN HITFX
                MasterAudio.AudioResources.PlayPlasmaExplotionBigImpact(); //ALIEN EXPLOTION SOUND
                target.gameObject.GetComponent<Health>().ReceiveDamage("Normal",100,gameObject); //FPS normal, 100 dmg
            
            }
            //explosion
            GameObject bulletExplotionObj = ObjectPooler.SharedInstance.GetPooledObject(impactTag);

            if(bulletExplotionObj!=null)
            {
                bulletExplotionObj.transform.position=transform.position;
                bulletExplotionObj.SetActive(true);
            }

            Health tgHealth = other.GetComponent<Health>();

            if(tgHealth!=null)
            {
                tgHealth.ReceiveDamage(typeOfDamage,Damage,gameObject);
            }
            gameObject.SetActive(false);
        } 

        // A floor hit follows the same sequence; the Health lookup only applies when the floor
        // object carries one.
        if(other.tag=="Floor")
        {
            //explosion
            GameObject bulletExplotionObj = ObjectPooler.SharedInstance.GetPooledObject(impactTag);

            if(bulletExplotionObj!=null)
            {
                bulletExplotionObj.transform.position=transform.position;
                bulletExplotionObj.SetActive(true);
            }

            Health tgHealth = other.GetComponent<Health>();

            if(tgHealth!=null)
            {
                tgHealth.ReceiveDamage(typeOfDamage,Damage,gameObject);
            }
            gameObject.SetActive(false);
        }

        if(other.tag=="PoisonBulletFps")
        {
            //explosion
            GameObject bulletExplotionObj = ObjectPooler.SharedInstance.GetPooledObject(impactTag);

            if(bulletExplotionObj!=null)
            {
                bulletExplotionObj.transform.position=transform.position;
                bulletExplotionObj.SetActive(true);
            }

            // The component is assumed to be present on every object tagged PoisonBulletFps; there
            // is no null check, unlike the Health branches.
            AlienSt3Bullet3d tgHealth = other.GetComponent<AlienSt3Bullet3d>();
            tgHealth.GetDamage(Damage);
            
            gameObject.SetActive(false);
        }


    }

    public void FindPoisonTarget()
    {
        PoisonBullets.Clear();
        PoisonBulletsClose.Clear();
        // FindGameObjectsWithTag returns only active objects, so shots that have already been
        // pooled are never picked.
        PoisonBullets=new List<GameObject>(GameObject.FindGameObjectsWithTag("PoisonBulletFps"));
        if(PoisonBullets.Count>0)
        {
            for(int i=0;i<PoisonBullets.Count;i++)
            {
                // Only shots more than 6 units away on the x axis qualify, whatever the list name
                // suggests. With the bullet at x 0, a shot at x 7 is kept and one at x -5 is
                // skipped. The y and z axes are ignored.
                if(Mathf.Abs(transform.position.x-PoisonBullets[i].transform.position.x)>6 && !PoisonBulletsClose.Contains(PoisonBullets[i]))
                {
                    PoisonBulletsClose.Add(PoisonBullets[i]);
                }
            }

            // When nothing qualifies, target is left as it was: the cannon's value or the one from
            // an earlier use of this pooled bullet.
            if(PoisonBulletsClose.Count>0)
            {
                // The int overload of Random.Range excludes its maximum, so the index runs from 0
                // to Count-1.
                int rndInt=Random.Range(0,PoisonBulletsClose.Count);
                target=PoisonBulletsClose[rndInt].transform;
            }
        }
    }
}

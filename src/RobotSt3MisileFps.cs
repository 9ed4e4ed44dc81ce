/*
 * A missile whose model spins about its roll axis and which, once finalTargetGo is set, homes on
 * finalTarget. It destroys itself on arrival, or on touching the player collider, which also kills
 * the player. All destruction goes through GetDamage: hit points at or below zero spawn a pooled
 * explosion and deactivate the object.
 */
using UnityEngine;

public class RobotSt3MisileFps : MonoBehaviour
{
    public bool finalTargetGo;
    public Transform finalTarget;
    public float fTargetSpeed;
    public GameObject missileModel3d;
    public float rotSpeed;

    [Header("Destroyed Settings -----------")]
    public float currentHp;
    public string impactTag;

    void Start()
    {
        // Start runs once per object, so the model's roll is not reset when a pooled missile is
        // enabled again.
        missileModel3d.transform.rotation=Quaternion.Euler(new Vector3(0,0,0));
    }

    // Update is called once per frame
    void Update()
    {
        missileModel3d.transform.Rotate(0,0,rotSpeed*Time.deltaTime);

        if(finalTargetGo)
        {
            transform.position=Vector3.MoveTowards(transform.position,finalTarget.position,fTargetSpeed*Time.deltaTime);
            transform.LookAt(finalTarget);

            if(transform.position==finalTarget.position)
            {
                // The flag is cleared first so that no further homing runs after arrival.
                finalTargetGo=false;
                // A 1999 hit destroys the missile unless it has more than 1999 hit points. For
                // example, 50 becomes -1949, which calls Destroyed.
                GetDamage(1999);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag== "FpsPlayerCollider")
        {
            GetDamage(1999);
            other.GetComponent<FpsDamageController>().PlayerDeath();
        }
    }

    public void GetDamage(float damage)
    {
        currentHp-=damage;

        if(currentHp<=0)
        {
            Destroyed();
        }
    }

    public void Destroyed()
    {
        GameObject missileExplotionObj = ObjectPooler.SharedInstance.GetPooledObject(impactTag);

        if(missileExplotionObj!=null)
        {
            missileExplotionObj.transform.position=transform.position;
            missileExplotionObj.SetActive(true);
            // The explosion sound only plays when the pool supplied an explosion object.
            MasterAudio.AudioResources.PlaySmallBombExplotion();
        }

        gameObject.SetActive(false);
    }
}

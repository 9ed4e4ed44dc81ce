/*
 * Moves a pooled projectile forward each frame, and after timerToFollow seconds turns it toward
 * enemyTarget at up to rotationSpeed degrees per second, aiming higher for targets whose names
 * start with Drone or Shebot. It bursts by spawning a pooled impact object from impactTag and
 * deactivating itself, either on touching an Enemy, Tank or Zombie collider (also passing damage
 * to its Health) or when elapsedTimerExplode reaches timerExplode. childObj is detached at Start
 * and made to follow and spin with the projectile; OnEnable and OnDisable set up and clear
 * per-shot state so the object can be reused from the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class BikeGrenade : MonoBehaviour
{
    public float speed;
    public float Damage;
    public string typeOfDamage;
    public float myZSpawnPos;
    public Transform enemyTarget;
    public float rotationSpeed;
    public bool followTarget;
    public float timerToFollow;
    public string impactTag;
    public GameObject hitboxOwner;
    public float timerExplode;
    public float elapsedTimerExplode;
    public GameObject childObj;
    public float rotSpeed;

    public float distance;
    public float directDistance;
    bool directo;

    public string enemyName;
    public bool isDrone;
    public bool isShebot;
    Vector3 dronePos;

    public bool upPress, dwPress;
    public GameObject leftTrail, rightTrail;
    public List<Vector3> trailsPositions;
    private void Start()
    {
        // Detached so its spin is independent of the projectile's heading; Update copies the
        // position back every frame.
        childObj.transform.parent = null;
    }
    void OnEnable()
    {
        isDrone = false;
        isShebot = false;
        enemyName = "";

        childObj.transform.position = transform.position;
        followTarget = false;
        // Homing turns on only after this delay; until then the shot flies straight along its
        // spawn heading.
        Invoke("StartChase", timerToFollow);
        childObj.SetActive(true);

        // The target type is read only when enemyTarget is already assigned at enable time; the
        // name prefixes pick the aim height used in Update.
        if (enemyTarget != null && enemyName == "")
        {
            enemyName = enemyTarget.name;
            if (enemyName.StartsWith("Drone"))
            {
                isDrone = true;
            }
            if (enemyName.StartsWith("Shebot"))
            {
                isShebot = true;
            }

        }

        // trailsPositions needs at least six entries: pair 0-1 is neutral, 2-3 is for upPress and
        // 4-5 is for dwPress. If both presses are set, the dwPress pair is written last and wins.
        if (!upPress && !dwPress)
        {
            leftTrail.transform.localPosition = trailsPositions[0]; ;
            rightTrail.transform.localPosition = trailsPositions[1];
        }

        if (upPress)
        {
            leftTrail.transform.localPosition = trailsPositions[2];
            rightTrail.transform.localPosition = trailsPositions[3];
        }


        if (dwPress)
        {
            leftTrail.transform.localPosition = trailsPositions[4];
            rightTrail.transform.localPosition = trailsPositions[5];
        }
           
        



    }
    void OnDisable()
    {
        
        // Clears per-shot state so the next pooled activation starts without a target, fuse time
        // or press flags.
        followTarget = false;
        elapsedTimerExplode = 0f;
        enemyTarget = null;
        childObj.SetActive(false);
        childObj.transform.position = transform.position;
        isDrone = false;
        isShebot = false;
        upPress = false;
        dwPress = false;
    }
    void Update()
    {
        childObj.transform.position = transform.position;
        // Spins the detached child around its y axis at rotSpeed degrees per second.
        childObj.transform.Rotate(0f, rotSpeed * Time.deltaTime, 0f);

        if (enemyTarget == null)
        {

            transform.position += transform.forward * Time.deltaTime * speed;
        }

        if (enemyTarget != null)
        {

            // Every branch moves forward at speed units per second; only the homing aim point
            // differs by target type.
            if (!isDrone && !isShebot)
            {
                transform.position += transform.forward * Time.deltaTime * speed;
                if (followTarget)
                {
                    Vector3 direction = enemyTarget.position - transform.position;
                    Quaternion rotation = Quaternion.LookRotation(direction);
                    // RotateTowards caps the turn per frame: rotationSpeed 180 at 60 fps turns at
                    // most 3 degrees per frame.
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, rotation, rotationSpeed * Time.deltaTime);
                }
            }

            if (isDrone)
            {
                transform.position += transform.forward * Time.deltaTime * speed;
                if (followTarget)
                {
                    // Aims 1.4 units above the target's position instead of at its origin.
                    dronePos = new Vector3(enemyTarget.position.x, enemyTarget.position.y + 1.4f, enemyTarget.position.z);
                    Vector3 direction = dronePos - transform.position;
                    Quaternion rotation = Quaternion.LookRotation(direction);
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, rotation, rotationSpeed * Time.deltaTime);
                }
            }
            if (isShebot)
            {
                transform.position += transform.forward * Time.deltaTime * speed;
                if (followTarget)
                {
                    // Aims 4 units above the target's position.
                    dronePos = new Vector3(enemyTarget.position.x, enemyTarget.position.y + 4f, enemyTarget.position.z);
                    Vector3 direction = dronePos - transform.position;
                    Quaternion rotation = Quaternion.LookRotation(direction);
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, rotation, rotationSpeed * Time.deltaTime);
                }
            }
        }

        // Lifetime fuse: e.g. timerExplode 2 makes a shot that hits nothing burst after about 2 s,
        // wherever it is.
        elapsedTimerExplode += Time.deltaTime;
        if (elapsedTimerExplode >= timerExplode)
        {
            // The pool may return null; then no impact effect is shown, but the shot still
            // deactivates.
            var hitG = ObjectPooler.SharedInstance.GetPooledObject(impactTag);

            if (hitG != null)
            {
                hitG.transform.position = transform.position;
                hitG.SetActive(true);
            }

            childObj.SetActive(false);
            gameObject.SetActive(false);

            MasterAudio.AudioResources.PlaySmallExplotionImpact();
        }


        
    }
    void StartChase()
    {
        followTarget = true;
    }
    void OnTriggerEnter(Collider other)
    {
        
        // The impact effect spawns even when the hit collider has no Health; damage is applied
        // only if one is found.
        if (other.tag == "Enemy" || other.tag == "Tank" || other.tag == "Zombie")
        {
            childObj.SetActive(false);
            var hit = ObjectPooler.SharedInstance.GetPooledObject(impactTag);

            if (hit != null)
            {
                hit.transform.position = transform.position;
                hit.SetActive(true);
            }

            var enemyHealth = other.GetComponent<Health>();
            if (enemyHealth != null)
            {
                enemyHealth.ReceiveDamage(typeOfDamage, Damage, hitboxOwner);
                childObj.SetActive(false);
            }

            childObj.SetActive(false);
            gameObject.SetActive(false);
        }

        // Touching a BulletLimit collider removes the shot with no impact effect or damage.
        if (other.tag == "BulletLimit")
        {
            childObj.SetActive(false);
            gameObject.SetActive(false);
        }
    }
}

using UnityEngine;

/// <summary>
/// Zombie dog: runs along x at the nearest living player and bites once within biteDistance (biteBc
/// on for biteTime, then biteRate to recover). AlienDeath sets isDead and turns bc and biteBc off;
/// from then on the dog stays where it fell and fades out timeOff seconds later, like the other
/// alien movers.
/// </summary>
public class ZombieDogMovement : MonoBehaviour
{
    [Header("General Settings -----------")]
    public bool isDead;
    public Animator anim;
    public GameObject model;
    public float runSpeed;
    public float rotSpeed;
    public Transform target;
    public BoxCollider bc;

    [Header("Bite Settings -----------")]
    public BoxCollider biteBc;
    public float biteDistance;
    public float biteTime;
    public float biteRate;
    public bool onBite;
    public AlienSounds soundScript;

    [Header("Dead Settings -----------")]
    public float timeOff;

    float direction = -1;
    float elapsedBite;
    float elapsedReset;
    bool invokeOnce;
    Quaternion rotRight = Quaternion.Euler(new Vector3(0, 90, 0));
    Quaternion rotLeft = Quaternion.Euler(new Vector3(0, 270, 0));

    void Start()
    {
        // The first bite needs no recovery.
        elapsedReset = biteRate;
    }

    void Update()
    {
        if (isDead)
        {
            onBite = false;
            anim.SetBool("Run", false);
            anim.SetBool("Attack", false);
            if (!invokeOnce)
            {
                invokeOnce = true;
                Invoke("OffDog", timeOff);
            }
            return;
        }

        if (onBite)
        {
            elapsedBite += Time.deltaTime;
            if (elapsedBite >= biteTime)
            {
                onBite = false;
                elapsedReset = 0;
                biteBc.enabled = false;
                anim.SetBool("Attack", false);
            }
            return;
        }

        elapsedReset += Time.deltaTime;
        FindTarget();

        bool run = target != null;
        if (target != null)
        {
            float distanceX = target.position.x - transform.position.x;
            direction = -1;
            if (distanceX >= 0)
            {
                direction = 1;
            }

            if (Mathf.Abs(distanceX) <= biteDistance)
            {
                run = false;
                if (elapsedReset >= biteRate)
                {
                    onBite = true;
                    elapsedBite = 0;
                    biteBc.enabled = true;
                    anim.SetBool("Attack", true);
                    soundScript.PlayAttack();
                }
            }
        }

        float step = rotSpeed * 100 * Time.deltaTime;
        Quaternion rot = rotLeft;
        if (direction > 0)
        {
            rot = rotRight;
        }
        model.transform.rotation = Quaternion.RotateTowards(model.transform.rotation, rot, step);

        if (run)
        {
            transform.position = transform.position + new Vector3(direction * runSpeed * Time.deltaTime, 0, 0);
        }
        anim.SetBool("Run", run);
    }

    /// <summary>
    /// Nearest living Player-tagged object on x; none leaves target null and the dog waits.
    /// </summary>
    void FindTarget()
    {
        target = ZombieMovement.NearestLivingPlayer(transform);
    }

    /// <summary>
    /// Hands the body to EnemySoldierFadeOut as the aracnid, roach and fly do.
    /// </summary>
    void OffDog()
    {
        GetComponent<EnemySoldierFadeOut>().enabled = true;
    }
}

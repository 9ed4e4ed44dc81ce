using UnityEngine;

/// <summary>
/// Zombie walker: shuffles along x toward the nearest living player and swings (attack hitbox on for
/// attackTime, then attackRate to recover) once within attackDistance. Without its head it no
/// longer sees anyone and just walks on the way it faces. DeadZombie stops it; the body is switched
/// off timeOff seconds later, or as soon as the flying parts are gone after a full explosion.
/// </summary>
public class ZombieMovement : MonoBehaviour
{
    [Header("General Settings -----------")]
    public bool isDead;
    public bool headOff;
    public bool fullbodyExplotionZombie;
    public Animator anim;
    public GameObject model;
    public float speed;
    public float rotSpeed;
    public Transform target;

    [Header("Attack Settings -----------")]
    public float attackDistance;
    public float attackTime;
    public float attackRate;
    public GameObject bcAttack;
    public bool onAttack;

    [Header("Dead Settings -----------")]
    public BoxCollider bc;
    public float timeOff;

    float direction = -1;
    float elapsedAttack;
    float elapsedReset;
    ZombieDamageSystem damageScript;
    Quaternion rotRight = Quaternion.Euler(new Vector3(0, 90, 0));
    Quaternion rotLeft = Quaternion.Euler(new Vector3(0, 270, 0));

    void Start()
    {
        damageScript = GetComponent<ZombieDamageSystem>();
        // The first swing needs no recovery.
        elapsedReset = attackRate;
    }

    void Update()
    {
        if (isDead)
        {
            // The parts hide when ZombieDamageSystem ends the explosion; nothing is left to show.
            if (fullbodyExplotionZombie && !damageScript.fullExplotion)
            {
                Offf();
            }
            return;
        }

        if (onAttack)
        {
            elapsedAttack += Time.deltaTime;
            if (elapsedAttack >= attackTime)
            {
                EndAttack();
            }
            return;
        }

        elapsedReset += Time.deltaTime;

        bool walk = true;
        if (headOff)
        {
            target = null;
        }
        else
        {
            FindTarget();
            walk = target != null;
            if (target != null)
            {
                float distanceX = target.position.x - transform.position.x;
                direction = -1;
                if (distanceX >= 0)
                {
                    direction = 1;
                }

                if (Mathf.Abs(distanceX) <= attackDistance)
                {
                    walk = false;
                    if (elapsedReset >= attackRate)
                    {
                        StartAttack();
                    }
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

        if (walk)
        {
            transform.position = transform.position + new Vector3(direction * speed * Time.deltaTime, 0, 0);
        }
        anim.SetBool("Walk", walk);
    }

    /// <summary>
    /// Nearest living Player-tagged object on x; none leaves target null.
    /// </summary>
    void FindTarget()
    {
        target = NearestLivingPlayer(transform);
    }

    /// <summary>
    /// The nearest Player-tagged object on x that is not dead, or null; the zombie dog hunts the same way.
    /// </summary>
    public static Transform NearestLivingPlayer(Transform from)
    {
        Transform nearest = null;
        float best = float.MaxValue;
        foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
        {
            Health hp = player.GetComponent<Health>();
            if (hp != null && hp.dead)
            {
                continue;
            }
            float distance = Mathf.Abs(player.transform.position.x - from.position.x);
            if (distance < best)
            {
                best = distance;
                nearest = player.transform;
            }
        }
        return nearest;
    }

    void StartAttack()
    {
        onAttack = true;
        elapsedAttack = 0;
        anim.SetBool("Walk", false);
        anim.SetBool("Attack", true);
        bcAttack.SetActive(true);
    }

    void EndAttack()
    {
        onAttack = false;
        elapsedReset = 0;
        anim.SetBool("Attack", false);
        bcAttack.SetActive(false);
    }

    public void DeadZombie()
    {
        if (isDead)
        {
            return;
        }
        isDead = true;
        if (onAttack)
        {
            EndAttack();
        }
        anim.SetBool("Walk", false);
        bc.enabled = false;
        Invoke("Offf", timeOff);
    }

    void Offf()
    {
        CancelInvoke("Offf");
        gameObject.SetActive(false);
    }
}

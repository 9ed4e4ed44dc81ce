/*
 * Moves a projectile in two legs, first to spawnTarget and then to finalTarget, each at its own
 * speed. Arriving at finalTarget with tankAttack set destroys it and deals 15 Normal damage to the
 * tank. Touching a collider tagged FpsPlayerCollider destroys it and calls PlayerDeath.
 * Destruction takes an impact effect from the shared ObjectPooler by impactTag and deactivates the
 * object.
 */
using UnityEngine;

public class AlienSt3Bullet3d : MonoBehaviour
{
    public bool firstTargetGo = false;
    public bool finalTargetGo = false;
    public Transform spawnTarget;
    public float spawnSpeed;
    public Transform finalTarget;
    public float fTargetSpeed;

    [Header("Destroyed Settings -----------")]
    public float currentHp;
    public string impactTag;
    public bool tankAttack;
    public Health tankHpScript;

    private void Start()
    {
        // Start runs only once per instance, so this sets the first leg only on the first enable.
        firstTargetGo = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (firstTargetGo)
        {
            transform.position = Vector3.MoveTowards(transform.position, spawnTarget.position, (spawnSpeed * Time.deltaTime));
            if(transform.position== spawnTarget.position)
            {
                firstTargetGo = false;
                finalTargetGo = true;
            }

        }

        if(finalTargetGo)
        {
            transform.position = Vector3.MoveTowards(transform.position, finalTarget.position, (fTargetSpeed * Time.deltaTime));
            // Without tankAttack the bullet stays at finalTarget with both flags cleared.
            if(transform.position == finalTarget.position)
            {
                firstTargetGo = false;
                finalTargetGo = false;

                if(tankAttack == true)
                {
                    print("le di al tanque!");
                    // Any currentHp up to 10000 drops to zero or below and forces Destroyed; e.g.
                    // 30 becomes -9970.
                    GetDamage(10000);
                    tankHpScript.ReceiveDamage("Normal", 15, gameObject);
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "FpsPlayerCollider")
        {
            print(other.name);
            GetDamage(10000);
            // Expects the tagged collider to carry an FpsDamageController.
            other.GetComponent<FpsDamageController>().PlayerDeath();
            print("IMPACTO A PLAYER");
        }
    }

    public void GetDamage(float damage)
    {
        currentHp -= damage;
        if(currentHp <= 0)
        {
            Destroyed();
        }
    }

    public void Destroyed()
    {
        // If the pool returns null, no effect appears, but the bullet is still deactivated.
        GameObject explosion = ObjectPooler.SharedInstance.GetPooledObject(impactTag);
        if (explosion != null)
        {
            explosion.transform.position = transform.position;
            explosion.SetActive(true);

        }
        gameObject.SetActive(false);
    }
}

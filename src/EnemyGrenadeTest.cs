/*
 * Runs a pooled thrown grenade. Each activation sets its launch velocity while the bomb model
 * spins. It explodes on a player, on anything carrying EnemyFriendlyFire, or after a timeout.
 * Explotion spawns a pooled effect, plays a sound and deactivates the grenade, and OnDisable then
 * clears its state for the next reuse.
 */
using static MasterAudio;
using UnityEngine;

public class EnemyGrenadeTest : MonoBehaviour
{
    [Header("Movement Settings -----------")]
    public float Xvalue;
    public float Yvalue;
    public Rigidbody rb;
    public float rotationValue;
    public float Xdistance;

    public GameObject bombModel;
    public float rotationSpeed;

    bool hit;
    [Header("Impact Settings -----------")]
    public string explotionTag;

    public string typeOfDamage;
    public float damage;
    public GameObject damageOwner;

    [Header("Automatic explotion ---------")]
    public float timeToExplode;
    float elapdsedAutoTime;


    void OnEnable()
    {
        //Grenade movement
        Vector3 playerForce = new Vector3(Xvalue, Yvalue, 0);
        // The launch vector is in the grenade's local space, so the spawner's rotation decides the
        // direction; for example, (5, 8, 0) throws 5 along its local x and 8 along its local y.
        rb.velocity = transform.TransformDirection(playerForce);
    }

    private void OnDisable()
    {
        hit = false;
        elapdsedAutoTime = 0;
    }
    // Update is called once per frame
    void Update()
    {
        // Spins by rotationSpeed degrees each frame, not scaled by frame time.
        bombModel.transform.Rotate(0, 0, rotationSpeed);

        elapdsedAutoTime += Time.deltaTime;

        if (elapdsedAutoTime >= timeToExplode)
        {
            elapdsedAutoTime %= timeToExplode;
            Explotion();
            
        }
    }

    private void OnTriggerEnter(Collider other)
    {

        // hit stops a second player contact from dealing damage again before the deactivation
        // takes effect.
        if (other.tag == "Player" && !hit)
        {

            hit = true;
            Health healthScript = other.GetComponent<Health>();

            if (healthScript != null)
            {
                healthScript.ReceiveDamage(typeOfDamage, damage, damageOwner);
            }

            Explotion();

        }

        if (other.gameObject.GetComponent<EnemyFriendlyFire>())
        {
            hit = true;
            Health healthScript = other.GetComponent<Health>();

            if (healthScript != null)
            {

                healthScript.ReceiveDamage(typeOfDamage, damage, damageOwner);
            }

            Explotion();
        }

        // Reaching the bullet limit removes the grenade without effect or damage.
        if(other.tag == "BulletLimit")
        {
            gameObject.SetActive(false);
        }


    }

    void Explotion()
    {
        GameObject newGo = ObjectPooler.SharedInstance.GetPooledObject(explotionTag);
        if (newGo != null)
        {
            newGo.transform.position = transform.position;
            newGo.SetActive(true);
        }

        MasterAudio.AudioResources.PlaySmallBombExplotion();
        gameObject.SetActive(false);
    }
}

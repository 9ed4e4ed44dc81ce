/*
 * Runs a pooled flesh head that tumbles on random axes while drifting sideways at currentSpeedX
 * and rising at speed, and deactivates once it passes YroofPos. Contact with a Player deals 10
 * Poison damage and contact with an Enemy deals 10 Normal damage; either one hides the model,
 * disables the collider and spawns a pooled burst. DestroyBall does the same without damage and
 * can mark the burst as fire or laser. OnDisable restores the model, the collider and the
 * hurtbox's health for the next activation.
 */
using UnityEngine;

public class FleshHeadFIght : MonoBehaviour
{
    public float YroofPos;
    public float speed;
    public float currentSpeedX;
    public float minX;
    public float maxX;
    public Transform goalPos;
    public GameObject model3d;
    public float rotSpeed;
    public float rotSpeedX;
    public float rotSpeedZ;
    public BoxCollider bc;
    public string bulletTag;
    public FleshHeadHurtbox hutboxScript;

    // Start is called before the first frame update
    void Start()
    {
        bc = GetComponent<BoxCollider>();
    }

    // Update is called once per frame
    void Update()
    {
        model3d.transform.Rotate(rotSpeedX * Time.deltaTime, rotSpeed * Time.deltaTime, rotSpeedZ * Time.deltaTime);
        // Translate moves along local axes. Only the model child spins, so the path keeps
        // following this transform's own orientation.
        transform.Translate(currentSpeedX * Time.deltaTime, speed * Time.deltaTime, 0);
        // Deactivating at the roof also fires OnDisable, which resets the head for reuse.
        if (transform.position.y>= YroofPos)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            other.GetComponent<Health>().ReceiveDamage("Poison", 10, gameObject);
            model3d.SetActive(false);
            bc.enabled = false;
            GameObject shot = ObjectPooler.SharedInstance.GetPooledObject(bulletTag);
            if (shot != null)
            {
                shot.transform.position = transform.position;
                shot.SetActive(true);
            }
        }
        if (other.tag == "Enemy")
        {
            // Enemy damage is skipped when there is no Health component, but the burst still
            // spawns.
            Health enemyHealth = other.GetComponent<Health>();
            if (enemyHealth != null)
            {
                enemyHealth.ReceiveDamage("Normal", 10, gameObject);
            }
            model3d.SetActive(false);
            bc.enabled = false;
            GameObject shot = ObjectPooler.SharedInstance.GetPooledObject(bulletTag);
            if (shot != null)
            {
                shot.transform.position = transform.position;
                shot.SetActive(true);
            }
        }
        
    }

    public void DestroyBall(string typeDeath)
    {
        model3d.SetActive(false);
        bc.enabled = false;
        GameObject shot = ObjectPooler.SharedInstance.GetPooledObject(bulletTag);
        if (shot != null)
        {
            shot.transform.position = transform.position;
            // Fire sets fireDeath, the plasma and laser types set laserDeath, and any other type
            // gets a plain burst. The pooled object is assumed to carry FleshExplode.
            if(typeDeath=="Fire")
            {
                shot.GetComponent<FleshExplode>().fireDeath = true;
            }
            if (typeDeath == "PlasmaExplotionBig" || typeDeath == "SmallLaser" || typeDeath == "BigLaser")
            {
                shot.GetComponent<FleshExplode>().laserDeath = true;
            }
            shot.SetActive(true);
        }
    }

    private void OnDisable()
    {
        model3d.SetActive(true);
        bc.enabled = true;
        hutboxScript.dead = false;
        // Every reuse starts the hurtbox with 5 hit points.
        hutboxScript.hpScript.CurrentHp = 5;
        hutboxScript.hpScript.enabled = true;
    }

    private void OnEnable()
    {
        // Integer Random.Range gives 10 to 69 degrees per second on each axis.
        rotSpeedX = Random.Range(10, 70);
        rotSpeed = Random.Range(10, 70);
        rotSpeedZ= Random.Range(10, 70);

    }
}

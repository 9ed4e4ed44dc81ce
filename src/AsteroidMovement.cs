/*
 * Moves a pooled object downward with a random spin, and deactivates it once it falls to a lower Y
 * threshold or touches the player. Every path ends in SetActive(false), which runs OnDisable.
 * OnDisable restores the model, the collider and the linked health state, so the next activation
 * starts fresh. OnEnable then rolls a new spin.
 */
using UnityEngine;
using Rewired;

public class AsteroidMovement : MonoBehaviour
{
    public float YroofPos;
    public float speed;
    public float currentSpeedX;
    public float minX;
    public float maxX;
    public Transform goalPos;

    public GameObject model3d;
    public float rotSpeed;//random
    public float rotSpeedX;//random
    public float rotSpeedZ;//random
    public BoxCollider bc;
    public string bulletTag;
    public ShipHealth hutboxScript;

    public float minRotX;
    public float minRotY;
    public float minRotZ;
    public float maxRotX;
    public float maxRotY;
    public float maxRotZ;
    public float startHp;
    // Start is called before the first frame update
    void Start()
    {


        bc = GetComponent<BoxCollider>();
        // The int overload excludes its max, so this gives 2, 3, 4 or 5, and speed ends up between
        // -2 and -5 units per second.
        float random = Random.Range(2, 6);
        speed = -random;

    }

    // Update is called once per frame
    void Update()
    {
        model3d.transform.Rotate(rotSpeedX * Time.deltaTime, rotSpeed * Time.deltaTime, rotSpeedZ * Time.deltaTime);
        // Translate uses local axes, so a negative speed moves the object down its own Y, scaled
        // by frame time.
        transform.Translate(currentSpeedX * Time.deltaTime, speed * Time.deltaTime, 0);

        // Reaching the threshold sends the object back to the pool rather than destroying it.
        if (transform.position.y <= YroofPos)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            ShipHealth shp = other.GetComponent<ShipHealth>();
            if (shp != null)
            {
                shp.ReceivingDamage(1);
            }
            hutboxScript.isDead = true;
            model3d.SetActive(false);
            bc.enabled = false;
            // Takes a destruction effect from the shared pool by tag; if none is returned, the
            // asteroid still vanishes, just without an effect.
            GameObject destructionObj = ObjectPooler.SharedInstance.GetPooledObject(bulletTag);
            if (destructionObj != null)
            {
                destructionObj.transform.position = transform.position;
                destructionObj.SetActive(true);
            }
            gameObject.SetActive(false);
        }
    }
    public void DestroyBall()
    {
        hutboxScript.isDead = true;
        model3d.SetActive(false);
        bc.enabled = false;
        GameObject destructionObj = ObjectPooler.SharedInstance.GetPooledObject(bulletTag);
        if (destructionObj != null)
        {
            destructionObj.transform.position = transform.position;
            destructionObj.SetActive(true);
        }
            gameObject.SetActive(false);       
    }
    private void OnDisable()
    {
        model3d.SetActive(true);
        bc.enabled = true;
        hutboxScript.isDead = false;
        // Resets health to startHp so a reused instance does not carry damage over from its
        // previous use.
        hutboxScript.currentHealth = startHp;
        hutboxScript.enabled = true;
    }
    private void OnEnable()
    {
        rotSpeedX = Random.Range(minRotX, maxRotX);
        rotSpeed = Random.Range(minRotY, maxRotY);
        rotSpeedZ = Random.Range(minRotZ, maxRotZ);
    }

}

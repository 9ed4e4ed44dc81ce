/*
 * Moves a bullet in two legs: toward targetPos at speed units per second, then, once exactly
 * there, toward targetPos2, deactivating on arrival. Touching a Player calls ReceiveDamage with
 * 1000 if it has Health, stops the bullet and deactivates it a second later; OnDisable restores
 * speed from moveSpeed, re-enables the collider and resets to the first leg.
 */
using UnityEngine;

public class SniperEyeBullet : MonoBehaviour
{
    public string impactTag;
    public string typeOfDamage;
    public GameObject hitboxOwner;

    public Vector3 targetPos;
    public Vector3 targetPos2;
    public float speed;
    public float moveSpeed;

    public SphereCollider bc;
    public bool automaticDirection;
    // Update is called once per frame
    void Update()
    {
        //estela roja lanza recto delante hasta diejota
        if(!automaticDirection)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos, speed * Time.deltaTime);

            // Exact equality works because MoveTowards returns the target itself once it is within
            // one step.
            if(transform.position == targetPos)
            {
                automaticDirection = true;
            }
        }
        if(automaticDirection)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos2, speed * Time.deltaTime);

            if(transform.position == targetPos2)
            {
                gameObject.SetActive(false);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Health playerHealth = other.GetComponent<Health>();
            if(playerHealth != null)
            {
                playerHealth.ReceiveDamage(typeOfDamage, 1000, hitboxOwner);
                bc.enabled = false;
            }
            speed = 0;
            Invoke("Offf", 1f);
        }
    }
    void Offf()
    {
        this.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        speed = moveSpeed;
        bc.enabled = true;
        automaticDirection = false;
    }
}

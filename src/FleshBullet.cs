/*
 * Moves a spinning projectile in a straight line toward goalPos and deactivates it on arrival.
 * Touching a Player deals 10 Poison damage, hides the model, disables the collider and spawns a
 * pooled burst; DestroyBall does the same without the damage. OnEnable restores the model and
 * collider for the next use.
 */
using UnityEngine;

public class FleshBullet : MonoBehaviour
{
    public float speed;
    public Transform goalPos;
    public GameObject model3d;
    public float rotSpeed;
    public BoxCollider bc;
    public string bulletTag;

    // Start is called before the first frame update
    void Start()
    {
        bc = GetComponent<BoxCollider>();
    }

    void OnEnable()
    {
        model3d.SetActive(true);
        // bc can still be unassigned here, because OnEnable runs before Start fills it in.
        if (bc != null) bc.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        model3d.transform.Rotate(0, rotSpeed * Time.deltaTime, 0);
        transform.position = Vector3.MoveTowards(transform.position, goalPos.position, speed * Time.deltaTime);
        // Exact equality works because MoveTowards lands on the goal once the remaining distance
        // fits within one step. A bullet that has hit something keeps flying invisibly until then.
        if(transform.position == goalPos.position)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // Assumes every Player carries a Health component.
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

        
    }

    public void DestroyBall()
    {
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

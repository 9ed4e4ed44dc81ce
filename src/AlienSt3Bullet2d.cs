/*
 * Drives a falling projectile that is reused by enabling and disabling it. A normal one moves to
 * spawnTarget and then drifts down while a repeating Switch call flips its sideways direction.
 * Reaching floorLevel, touching the player or tank, or a GetDamage call turns it into liquid,
 * which drops straight down, splashes and deactivates the object. A special one instead flies to
 * fPos and poisons the tank on arrival.
 */
using UnityEngine;

public class AlienSt3Bullet2d : MonoBehaviour
{
    public float timeSwitchh;
    public bool firstTargetGo = false;
    public Transform spawnTarget;
    public float spawnSpeed;
    public BoxCollider bc;

    [Header("Floating Settings -----------")]
    public bool finalTargetGo = false;
    /// <summary>
    /// World y at or below which the drift stops and the liquid splashes.
    /// </summary>
    public float floorLevel;
    public float floatingSpeed;
    public float fallSpeed;
    public bool goLeft;
    public bool destroyed;
    /// <summary>
    /// Once set, the flight blocks stop and only the liquid fall runs; it also blocks any further
    /// trigger hits.
    /// </summary>
    public bool dead;
    public bool onFloor;

    [Header("Destroyed Settings -----------")]
    public float waterFallSpeed;
    public GameObject bubbleObj;
    public GameObject LiquidObj;
    public GameObject GroundSplashObj;
    public float currentHp;
    public AudioSource waterSound;

    [Header("Special Settings -----------")]
    public Transform fPos;
    public bool specialBullet;
    public Health tankHpScript;

    private void Start()
    {
        // Start runs only once per instance, so later flights depend on OnDisable setting
        // firstTargetGo again.
        firstTargetGo = true;
    }

    private void OnEnable()
    {
        // Turns the collider back on after the floor landing or the special hit switched it off.
        bc.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (dead == false)
        {
            // The special bullet disables its own Health on arrival so it cannot take more hits,
            // and it deals 20 Poison to the tank once.
            if(specialBullet == true)
            {
                transform.position = Vector3.MoveTowards(transform.position, fPos.position, spawnSpeed * Time.deltaTime);
                if(transform.position == fPos.position)
                {
                    CreateLiquid();
                    dead = true;
                    GetComponent<Health>().enabled = false;
                    tankHpScript.ReceiveDamage("Poison", 20, gameObject);
                    bc.enabled = false;
                }


            }

            if (firstTargetGo == true && specialBullet == false)
            {
                transform.position = Vector3.MoveTowards(transform.position, spawnTarget.position, spawnSpeed * Time.deltaTime);
                if (transform.position == spawnTarget.position)
                {
                    firstTargetGo = false;
                    finalTargetGo = true;
                    // Starts flipping goLeft at once and then every timeSwitchh seconds; e.g. 0.5
                    // with floatingSpeed 2 sways one unit each way per half second while falling
                    // at fallSpeed.
                    InvokeRepeating("Switch", 0, timeSwitchh);
                }
            }

            // Translate works in the object's local axes, so a rotated bullet drifts along its own
            // x and y.
            if (finalTargetGo == true && specialBullet!= true && transform.position.y > floorLevel)
            {
                if (goLeft == true )
                {
                    transform.Translate(-floatingSpeed * Time.deltaTime,-fallSpeed * Time.deltaTime, 0);
                }

                if (goLeft!=true )
                {
                    transform.Translate(floatingSpeed * Time.deltaTime, -fallSpeed* Time.deltaTime, 0);
                }
            }

            // In the frame this fires, the dead block below also runs, so a bullet already at
            // floor level splashes in the same frame.
            if(transform.position.y <= floorLevel || destroyed == true)
            {
                dead = true;
                CreateLiquid();
            }
        }

        if(dead == true && onFloor==false)
        {
            if (transform.position.y > floorLevel)
            {
                transform.Translate(0, -waterFallSpeed * Time.deltaTime, 0);
            }

            if (transform.position.y <= floorLevel)
            {
                // The collider and Health are switched off before the splash so nothing can hit
                // the bullet afterward.
                bc.enabled = false;
                GetComponent<Health>().enabled = false;
                onFloor = true;
                FloorSplash();
            }
        }
    }

    void CreateLiquid()
    {
        waterSound.Play();
        bubbleObj.SetActive(false);
        LiquidObj.SetActive(true);
    }

    void FloorSplash()
    {
        CancelInvoke("Switch");
        waterSound.Play();
        // Unparenting keeps the splash visible after FloorSplash deactivates this object.
        GroundSplashObj.transform.parent = null;
        GroundSplashObj.transform.position = transform.position;
        GroundSplashObj.SetActive(true);
        gameObject.SetActive(false);
    }

    void Switch()
    {
        goLeft = !goLeft;
    }

    void OnTriggerEnter( Collider other)
    {
        if(specialBullet != true && dead !=true)
        {
            // The player takes 10 Poison and the tank takes 0.5; a missing Health component skips
            // only the damage.
            if (other.tag == "Player")
            {
                CreateLiquid();
                dead = true;

                var health = other.GetComponent<Health>();
                if (health != null)
                {
                    health.ReceiveDamage("Poison", 10, gameObject);
                }
            }

            if (other.tag == "Tank")
            {
                print("tank detected");
                CreateLiquid();
                dead = true;

                var healthTank = other.GetComponent<Health>();
                if (healthTank != null)
                {
                    healthTank.ReceiveDamage("Poison", 0.5f, gameObject);
                }
            }
        }

    }

    /// <summary>
    /// Damage from outside: any hit turns a live bullet into liquid, stops the sway and disables
    /// its Health, and calls on a dead bullet do nothing.
    /// </summary>
    public void GetDamage()
    {
        if(dead !=true)
        {
            CancelInvoke("Switch");
            CreateLiquid();
            dead = true;
            GetComponent<Health>().enabled = false;
        }
    }

    /// <summary>
    /// Pool reset: flags go back to their spawn state so the next enable starts with a fresh
    /// flight.
    /// </summary>
    private void OnDisable()
    {
        // Every new flight starts by drifting left.
        goLeft = true;
        dead = false;
        destroyed = false;
        onFloor = false;
        firstTargetGo = true;
        finalTargetGo = false;
        bubbleObj.SetActive(true);
        LiquidObj.SetActive(false);
    }
}

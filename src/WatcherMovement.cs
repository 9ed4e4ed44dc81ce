using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//Script for the movemente of the whole WatcherEnemy ;)
//Also you find the command that call each attack in order.
public class WatcherMovement : MonoBehaviour
{
    [Header("General Settings-----")]
    public bool activeEnemy;       // var from enemyWatch to activate enemy by TRIGGER
    private bool onIntro;    // to manage the end of the coming up of the watcher
    private bool sideMove;   // to start the attacks and the move right-left on the Z axis
    public float YlineUpPos;    // target for the coming up of the watcher
    public float groundYPos;    // target for the coming down of the watcher
    public float limitX; // this value means the Z axis when is going left it moves on Z+-limitX
    public float speed;    // speed of coming up and down on the Y axis
    public bool goLeft;     // to check the move right to left on the Z axis
    public Health hpScript;
    public AudioSource awakeSound;


    [Header("Child Settings-------")]
    public GameObject model3d;
    public Animator anim;
    public Transform upPos;    // the upPos and dwPos moves the 3d model on the Y a diferent speed
    public Transform dwPos;    // with this the watcher emulates a "Shuffle" movement in his 3d model.
    public float modelYSpeed;
    private bool goUp;

    [Header("Attack Settings-------")]
    public List<string> attacksOrder;  // the watcher attacks called from enemy own animation
    public int currentAttack;
    private bool checkAttacks; // to check the next attack when the watcher is on the attack position

    [Header("Death Settings-------")]
    public bool isDead;
    public bool autoKill;
    public WatcherAssistant assistantScript;
    public int deadCounter;

    /// <summary>
    /// Flow: EnemyAwake sets onIntro, the eye rises to YlineUpPos, then it sways along Z between
    /// -limitX and limitX and attacks at the turning points.
    /// </summary>
    private void Update()
    {
        if (isDead)
        {
            //Moving watcher down on the Y axis
            var goDown = new Vector3(this.transform.position.x, groundYPos, this.transform.position.z);
            // While dead the body sinks to groundYPos at half speed and the model drifts to upPos.
            this.transform.position = Vector3.MoveTowards(this.transform.position, goDown, speed / 2 * Time.deltaTime);

            //Moving the watcher 3d model up on the Y axis
            model3d.transform.position = Vector3.MoveTowards(model3d.transform.position, upPos.position, modelYSpeed * Time.deltaTime);
        }


        if (activeEnemy && isDead == false)
        {
            //Move watcher up on the Y axis
            if (onIntro)
            {
                var goUp = new Vector3(this.transform.position.x, YlineUpPos, this.transform.position.z);
                this.transform.position = Vector3.MoveTowards(this.transform.position, goUp, speed / 2 * Time.deltaTime);

                // Exact equality works here because MoveTowards lands exactly on the target once
                // the remaining distance fits in one step.
                if (this.transform.position == goUp)
                {
                    onIntro = false;
                    sideMove = true;                    
                }
            }

            if (sideMove)
            {
                //Move right and left only on the Z axis
                if (goLeft == true)
                {
                    this.transform.Translate(0, 0, speed * Time.deltaTime);

                    // Each turn sets checkAttacks, so at most one attack is armed per sweep.
                    if (this.transform.position.z > limitX)
                    {
                        goLeft = false;
                        checkAttacks = true;
                    }
                }
                
                // Not an else: on the frame goLeft turns false, the reverse step also runs, and
                // with limitX = 3 the eye barely moves back from z = 3.
                if (goLeft == false)
                {
                    this.transform.Translate(0, 0, -speed * Time.deltaTime);

                    if (this.transform.position.z < -limitX)
                    {
                        goLeft = true;
                        checkAttacks = true;
                    }
                }

                //Watcher 3d model moving up and down
                if (goUp == true)
                {
                    model3d.transform.position = Vector3.MoveTowards(model3d.transform.position, upPos.position, modelYSpeed * Time.deltaTime);

                    if (model3d.transform.position == upPos.position)
                    {
                        goUp = false;
                    }
                }

                if (goUp == false)
                {
                    model3d.transform.position = Vector3.MoveTowards(model3d.transform.position, dwPos.position, modelYSpeed * Time.deltaTime);

                    if (model3d.transform.position == dwPos.position)
                    {
                        goUp = true;
                    }
                }
            }

            //Check the attack of the actual position of the watcher with the especific attack righ down left
            //after each attack the next attack aways will be up +1
            //only calls once each attack
            if (checkAttacks)
            {
                // "Left" fires only while z > 1, "Center" only while -0.5 < z < 0.5, "Right" only
                // while z < -1; an entry whose zone is never crossed stalls the order.
                if (attacksOrder[currentAttack] == "Left" && this.transform.position.z > 1)
                {
                    checkAttacks = false;
                    anim.SetBool("attack", true);
                    
                    // The index wraps to 0 past the end, so attacksOrder repeats forever; an empty
                    // list makes the lookup above throw.
                    if (currentAttack < attacksOrder.Count)
                        currentAttack += 1;

                    if (currentAttack >= attacksOrder.Count)
                        currentAttack = 0;
                }

                // After an increment a later check in this same frame reads the next entry, but
                // checkAttacks is already false, so only one attack fires.
                if (attacksOrder[currentAttack] == "Center" && this.transform.position.z < 0.5f && this.transform.position.z > -0.5f)
                {
                    checkAttacks = false;
                    anim.SetBool("attack", true);

                    if (currentAttack < attacksOrder.Count)
                        currentAttack += 1;

                    if (currentAttack >= attacksOrder.Count)
                        currentAttack = 0;
                }

                if (attacksOrder[currentAttack] == "Right" && this.transform.position.z < -1)
                {
                    checkAttacks = false;
                    anim.SetBool("attack", true);

                    if (currentAttack < attacksOrder.Count)
                        currentAttack += 1;

                    if (currentAttack >= attacksOrder.Count)
                        currentAttack = 0;
                }                
            }
        }
    }

    public void EnemyStart()
    {

        StartCoroutine("EnemyAwake");
        
    }

    IEnumerator EnemyAwake()
    {
        anim.SetBool("awake", true);
        // Dropping the shield at once makes the eye damageable during the wake-up delay.
        hpScript.shieldOn = false;
        // Waits 0.4 s before the awake sound and 0.6 s more before rising, about 1 s in total, to
        // match the awake animation.
        yield return new WaitForSeconds(0.4f);
        awakeSound.Play();
        yield return new WaitForSeconds(0.6f);
        activeEnemy = true;
        onIntro = true;       
    }

    public void DeathWatcher()
    {
        anim.SetBool("dead", true);
        activeEnemy = false;
        isDead = true;

        // The fade-out starts 2 s later, giving the sink and the death animation time to play.
        Invoke("Offf", 2f);
    }

    private void Offf()
    {
        this.GetComponent<EnemySoldierFadeOut>().enabled = true;
    }


    // with this one the watcher sound dissapear as the n3d passes
    public void KilledWatcherAutomatic()
    {
        assistantScript.DeathWatchAuto("Fire");
    }

    /// <summary>
    /// Plays the death sound only when DeathWatch has not already run.
    /// </summary>
    public void AutoKillOnlySound()
    {
        if (deadCounter == 0)
        {
            assistantScript.deadSound.Play();
        }
    }
}

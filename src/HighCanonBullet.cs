/*
 * Moves a cannon shell in two phases: toward xTargetPos, then, after a timeToDrop wait there, down
 * to yTargetPos where it explodes. On impact it starts the explosion effect, enables the hitbox,
 * plays the sound at a random pitch and moves the shell far away, then deactivates it 3 seconds
 * later. OnDisable resets the phase state so the same object can be fired again.
 */
using UnityEngine;

public class HighCanonBullet : MonoBehaviour {
    public float xSpeed;
   public float ySpeed;
   public Transform xTargetPos;
   public Transform yTargetPos;
   public float timeToDrop;
   float elapsedTimetoDrop;
   bool drop;
   public ParticleSystem myExplotion;
   public GameObject explotionHitbox;
   bool goal;
   public AudioSource explotionSound;

   void Update()
   {
       if(!drop && !goal)
       {
       transform.position = Vector3.MoveTowards(transform.position, xTargetPos.position, xSpeed * Time.deltaTime);

       // MoveTowards lands exactly on the target when it is within one step, so exact equality
       // ends the horizontal phase; the wait time accumulates only while the shell sits there.
       if(transform.position == xTargetPos.position)
       {
           elapsedTimetoDrop += Time.deltaTime;
           if(elapsedTimetoDrop >= timeToDrop)
           {
               drop = true;
           }
       }
       }

       if(drop && !goal)
       {
           transform.position = Vector3.MoveTowards(transform.position, yTargetPos.position, ySpeed * Time.deltaTime);

           if(transform.position == yTargetPos.position)
           {
               myExplotion.Play();
               explotionHitbox.SetActive(true);
               goal = true;
               // The shell is moved far away instead of deactivated, so the effects can keep
               // running until Offf.
               transform.position = new Vector3(999,999,999);

							 // A random pitch between 0.8 and 1.1 varies repeated explosions.
							 float randomPitch = Random.Range(0.8f, 1.1f);
							 explotionSound.pitch = randomPitch;
							 explotionSound.Play();
							 Invoke("Offf", 3f);
           }

       }
   }

   void OnDisable()
   {
       drop = false;
       elapsedTimetoDrop = 0;
       goal = false;

   }

	 void Offf()
	 {
					 gameObject.SetActive(false);
	 }

}

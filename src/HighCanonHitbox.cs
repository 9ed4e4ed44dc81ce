/*
 * A short-lived damage hitbox: on enable, it schedules its collider to turn on after timeBcOn and
 * the object to deactivate after timeOff. Each Player it touches takes 20 damage once per
 * activation. OnDisable turns the collider off and clears the hit list, so every activation starts
 * fresh.
 */
using System.Collections.Generic;
using UnityEngine;

public class HighCanonHitbox : MonoBehaviour
{
        public List<GameObject> playersHitted;
        public string typeOfDamage;
        public float timeOff;
        public float timeBcOn;
        public BoxCollider bc;

        void OnEnable()
        {
            Invoke("Offf", timeOff);
            Invoke("HitBoxOn", timeBcOn);

        } 

        void OnTriggerEnter(Collider other)
        {
            if(other.tag == "Player") 
            {
                // The list stops a player who stays in or re-enters the trigger from being hit
                // again in the same activation; the player is listed even if no Health is found.
                if(!playersHitted.Contains(other.gameObject))
                {
                    playersHitted.Add(other.gameObject);
                    Health hp =  other.GetComponent<Health>();
                    if(hp != null) 
                    {
                        hp.ReceiveDamage(typeOfDamage, 20f, gameObject);
                    }
                }
            }
        }

        void OnDisable()
        {
						// Turning the collider off here means the next activation stays harmless
						// until HitBoxOn runs after timeBcOn.
						bc.enabled = false;
						playersHitted.Clear();
        }
			void Offf()
			{
				gameObject.SetActive(false);
			}
			void HitBoxOn()
			{
				bc.enabled = true;
			}
}

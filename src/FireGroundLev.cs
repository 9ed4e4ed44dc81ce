/*
 * Each time the object is enabled, it clears the fire's burned list so players can be burned
 * again, then uses three delays to turn the hitbox on, turn it off and deactivate the object.
 */
using UnityEngine;

public class FireGroundLev : MonoBehaviour
{
		public GameObject hitboxObj;
		public float timeHitboxOn;
		public float timeHitboxOff;
		public float timeOff;
		public FuegoStageDamage fireScript;


		void OnEnable()
		{
			fireScript.burnedPlayers.Clear();
			Invoke("PrenderHB", timeHitboxOn); 
			Invoke("ApagarHB", timeHitboxOff);
			Invoke("Offf", timeOff);
		}

		void PrenderHB()
		{
			hitboxObj.SetActive(true);
		}
		void ApagarHB()
		{
			hitboxObj.SetActive(false);
		}

		void Offf()
		{
			gameObject.SetActive(false);
		}
}

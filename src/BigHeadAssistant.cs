/*
 * Fires a boss's bullet volleys from a spawn point, alternating between two fixed groups of list
 * entries on each call and firing more bullets once the boss's health is 250 or lower. Calls do
 * nothing once the boss's health is zero or below. Each accepted call flips the wave flag and
 * plays the attack sound at a random pitch.
 */
using UnityEngine;

public class BigHeadAssistant : MonoBehaviour 
{
    public System.Collections.Generic.List<GameObject> Bullets;
    public Transform Spawner;
    public Health hpScript;
    public float ZPos;
    public bool firstWave;
    public AudioSource attackSound;
      
    /// <summary>
    /// Bullets needs at least ten entries: indices 0–4 serve the first wave and 5–9 the second.
    /// Example: with CurrentHp 300 and firstWave true, entries 0–2 fire and the next call uses 5–7.
    /// </summary>
    public void SpawnBullets()
    {
        if(hpScript.CurrentHp > 0)
        {
            if(firstWave)
            {
                foreach(GameObject b in Bullets)
                {
                    // Every bullet is moved, not just the ones about to fire. Z comes from ZPos
                    // rather than from the spawner.
                    b.transform.position = new Vector3(Spawner.position.x, Spawner.position.y, ZPos);
                }

                if(hpScript.CurrentHp > 250)
                {
                    Bullets[0].SetActive(true);
                    Bullets[1].SetActive(true);
                    Bullets[2].SetActive(true);
                }

                if(hpScript.CurrentHp <= 250)
                {
                    Bullets[0].SetActive(true);
                    Bullets[1].SetActive(true);
                    Bullets[2].SetActive(true);
                    Bullets[3].SetActive(true);
                    Bullets[4].SetActive(true);
                }
            }

            if(!firstWave)
            {
                foreach(GameObject b in Bullets)
                {
                    b.transform.position = new Vector3(Spawner.position.x, Spawner.position.y, ZPos);
                }

                if(hpScript.CurrentHp > 250)
                {
                    Bullets[5].SetActive(true);
                    Bullets[6].SetActive(true);
                    Bullets[7].SetActive(true);
                }

                if(hpScript.CurrentHp <= 250)
                {
                    Bullets[5].SetActive(true);
                    Bullets[6].SetActive(true);
                    Bullets[7].SetActive(true);
                    Bullets[8].SetActive(true);
                    Bullets[9].SetActive(true);
                }
            }

            // The flag flips only here, so the wave alternates only on calls made while the boss
            // is alive.
            firstWave = !firstWave;
            attackSound.pitch = Random.Range(0.9f, 1.15f);
            attackSound.Play();
        }
        
    }
}

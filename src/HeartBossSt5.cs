/*
 * Runs a boss stage in which soldiers spawn until a death sequence plays, after which the turtle
 * boss appears. Start schedules the first left spawn, and each spawn method schedules the other
 * side, so the loop continues only while isdead is false. HeartDeadExecution sets isdead, plays
 * effects, dissolves spheres, fades the camera music, hides objects, and then starts SpawnTurtle.
 * SpawnTurtle activates the turtle boss, starts its music and hides the heart one second later.
 * Update separately refills the slider while goSlider is set, and afterwards mirrors
 * hpScript.CurrentHp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HeartBossSt5 : MonoBehaviour
{
	public CamPlataforma camScript;
	public HeartMusic musicScript;
	public Slider turtleSlider;
    public CanvasGroup turtleCanvasGroup;
    public float refillSpeed;
    public float fadeSpeed;
	public Health hpScript;
    public bool goSlider;
    public HeartSound soundScript;
    public List<ParticleSystem> deathFxs;
    public List<DissolveSphere> dissolveScripts;
    public List<GameObject> objectsOff;
    public float offTimer;
    /// <summary>
    /// Latch that lets HeartDeadExecution run only once and stops further soldier spawns.
    /// </summary>
    bool isdead;
    public float timeTurtleOn;
    public GameObject turtleBoss;
    public GameObject heartObj;
    public AudioSource firedamageSound;
    bool fadeFireSound;
    public GameObject soldierPrefab;
    public GameObject soldierPrefabR;
    public Transform leftSpawner;
    public Transform rightSpawner;
    public float timeSoldiers;
    void Start()
    {
        // Begins the alternating spawn chain after 3 seconds.
        Invoke("SpawnLeftSoldier", 3);
    }

    
    void Update()
    {
        if(goSlider == true)
        {       
            // The maximum is reset to the current HP every frame, so the bar fills to whatever HP
            // is at that moment; e.g. with refillSpeed 50 and CurrentHp 100 it is full after about
            // 2 seconds.
            turtleSlider.maxValue = hpScript.CurrentHp;

            if(turtleCanvasGroup.alpha < 1)
            {
                turtleCanvasGroup.alpha += fadeSpeed * Time.deltaTime;
            }

            if (turtleSlider.value < turtleSlider.maxValue)
            {
                turtleSlider.value += refillSpeed * Time.deltaTime;
            }

			// The check runs after the increment, so the frame that reaches the maximum ends the
			// refill and clears hpScript.shieldOn.
			if (turtleSlider.value >= turtleSlider.maxValue)
			{
				goSlider = false;
				hpScript.shieldOn = false;
			}
        }
            
        if(goSlider == false)
        {
            // Only positive HP is copied; at zero or below the bar is hidden through its alpha
            // instead.
            if (hpScript.CurrentHp > 0)
            {
                turtleSlider.value = hpScript.CurrentHp;
            }

            if (hpScript.CurrentHp <= 0)
            {
                turtleCanvasGroup.alpha = 0;
				
            }
        }

        if (fadeFireSound)
        {
            firedamageSound.volume -= 0.4f * Time.deltaTime;
        }

    }

    /// <summary>
    /// Must be run with StartCoroutine. Timeline: effects and fire sound at 0 s, dissolve and music
    /// fade at 3 s, objects off at 5 s, SpawnTurtle started at 7 s, effects stopped and fire fade
    /// begun at 8 s.
    /// </summary>
    public IEnumerator HeartDeadExecution()
    {
        if(isdead == false)
        {
            isdead = true;
            // Cancels the pending spawn Invoke so no soldier appears after death.
            CancelInvoke();
            foreach (ParticleSystem a in deathFxs)
            {
                a.Play();
            }

            firedamageSound.Play();

            yield return new WaitForSeconds(3);

            foreach (DissolveSphere g in dissolveScripts)
            {
                g.enabled = true;
                g.StartMatDissolve();            
            }
            camScript.fadeOutMusic = true;

            yield return new WaitForSeconds(2);

            foreach (GameObject b in objectsOff)
            {
                b.SetActive(false);
            }

            yield return new WaitForSeconds(2);

            // SpawnTurtle's own timeTurtleOn wait runs alongside the remaining second of this
            // coroutine.
            StartCoroutine("SpawnTurtle");

            yield return new WaitForSeconds(1);

            foreach (ParticleSystem a in deathFxs)
            {
                a.Stop();
            }
            fadeFireSound = true;
        }
    }
     
    IEnumerator SpawnTurtle()
    {
        yield return new WaitForSeconds(timeTurtleOn);
        turtleBoss.SetActive(true);
        musicScript.StartTHeMusic();
        Invoke("Offf", 1);
    }

    void Offf()
    {
        heartObj.SetActive(false);
    }

    /// <summary>
    /// Spawn order: left, wait timeSoldiers, right, wait timeSoldiers, left again.
    /// </summary>
    void SpawnLeftSoldier()
    {
        if(isdead == false)
        {
            Instantiate(soldierPrefab, leftSpawner.position, leftSpawner.rotation);
            Invoke("SpawnRightSoldier", timeSoldiers);
        }   
    }

    void SpawnRightSoldier()
    {
        if(isdead == false)
        {
            Instantiate(soldierPrefabR, rightSpawner.position, rightSpawner.rotation);
            Invoke("SpawnLeftSoldier", timeSoldiers);
        }
    }

}

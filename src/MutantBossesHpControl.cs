/*
 * Tracks the shared health of the two mutant bosses on a UI slider. While the shield is up, the
 * bar refills toward its maximum. Once the shield is off, the bar mirrors currentHp, which drops
 * only through ReceiveDamage. When currentHp reaches zero, the fight ends: the choreography stops
 * and the end object is activated.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MutantBossesHpControl : MonoBehaviour {
    public List<GameObject> CurrentPlayers = new List<GameObject>();
    public float increaseHpSpeed;
    public Health redHp;
    public Health blueHp;
    public Slider bossSlider;
    public float currentHp;
    public bool ShieldOff;
    public bool dead;
    public MutantBossesCoreo coreoScript;
    public List<GameObject> mutantbosses;
    public GameObject endManagger;
	// Use this for initialization
	void Start () {
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

        // With two or more objects tagged Player, health and refill speed grow by half, for
        // example 1000 becomes 1500.
        if (CurrentPlayers.Count > 1)
        {
            currentHp *= 1.5f;
            increaseHpSpeed *= 1.5f;
        }
    
        bossSlider.maxValue = currentHp;
	}
	
    void Update () {
		if(ShieldOff == false && dead == false)
        {
            if(bossSlider.value < bossSlider.maxValue)
            {
                bossSlider.value += increaseHpSpeed * Time.deltaTime;
            }
        }

        if(ShieldOff)
        {
            bossSlider.value = currentHp;
            if(currentHp <= 0)
            {
                // Clearing ShieldOff and setting dead means neither Update branch runs again.
                ShieldOff = false;
                dead = true;
                bossSlider.gameObject.SetActive(false);
                coreoScript.StopAllCoroutines();
                coreoScript.StopAllAttacks();
                coreoScript.enabled = false;
                endManagger.SetActive(true);
            }
        }

	}

    /// <summary>
    /// Damage that arrives while the shield is up is dropped, not saved for later.
    /// </summary>
    public void ReceiveDamage(float damage)
    {
        if(ShieldOff)
        {
            currentHp -= damage;
        }
    }
}

/*
 * Tracks enemy-tagged colliders inside this trigger volume without duplicates. Enter and exit
 * events add and remove them. After a 1 s delay, a check repeats every 0.25 s and prunes entries
 * that are dead, inactive or more than 20 units behind this object on x.
 */
using System.Collections.Generic;
using UnityEngine;

public class BikeBigSensor : MonoBehaviour
{
    public List<GameObject> EnemiesOnScreen = new List<GameObject>();

    void Start()
    {
        InvokeRepeating("CheckEnemiesOnScreen", 1f, 0.25f);
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy" && !EnemiesOnScreen.Contains(other.gameObject))
        {
            EnemiesOnScreen.Add(other.gameObject);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Enemy" && EnemiesOnScreen.Contains(other.gameObject))
        {
            EnemiesOnScreen.Remove(other.gameObject);
        }
    }
    private void CheckEnemiesOnScreen()
    {
        if (EnemiesOnScreen.Count > 0)
        {
            for (int i = 0; i < EnemiesOnScreen.Count; i++)
            {
                var enemyHpCheck = EnemiesOnScreen[i].GetComponent<Health>();
                // Groups as (has Health and is dead) or behind or inactive; e.g. with the sensor
                // at x=50, an enemy at x=29 is dropped.
                if (enemyHpCheck != null && enemyHpCheck.dead || EnemiesOnScreen[i].transform.position.x < transform.position.x - 20f || !EnemiesOnScreen[i].activeInHierarchy)
                {
                    EnemiesOnScreen.Remove(EnemiesOnScreen[i]);
                }
            }
        }
    }
}

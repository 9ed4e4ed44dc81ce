/*
 * Deals damage once to each Enemy-tagged collider entering the trigger per activation; clearing
 * the list on disable lets a reused hitbox hit the same enemies again.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerBombShipHitbox : MonoBehaviour
{
    public List<GameObject> damagedEnemies;
    public float damage;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy")
        {
            if (!damagedEnemies.Contains(other.gameObject))
            {
                damagedEnemies.Add(other.gameObject);
                other.GetComponent<ShipHealth>().ReceivingDamage(damage);
            }
        }
    }

    private void OnDisable()
    {
        damagedEnemies.Clear();
    }
}

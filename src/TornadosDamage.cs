/*
 * Damages unshielded players in this trigger at most once per two seconds each, using
 * burnedPlayers as a cooldown list. The list is emptied when a player leaves the trigger or when
 * this component is disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class TornadosDamage : MonoBehaviour
{
    public List<GameObject> burnedPlayers;
    public float Damage;
    public string typeOfDamage;

    public bool enemyBurned;

    public GameObject player1;
    public GameObject player2;

    private void OnTriggerStay(Collider other)
    {
        if(other.tag == "Player")
        {
            ShipHealth otherHP = other.GetComponent<ShipHealth>();

            // A ship already in the list is skipped. For example, a player staying inside for five
            // seconds is hit at about 0, 2 and 4 seconds. The ship must have ShipHealth and
            // PlayerShipMovement.
            if (!otherHP.shieldOn && !burnedPlayers.Contains(other.gameObject))
            {
                if (other.GetComponent<PlayerShipMovement>().playerId == 0)
                {
                    player1 = other.gameObject;
                    Invoke("ResetearPlayer", 2f);
                }

                if (other.GetComponent<PlayerShipMovement>().playerId == 1)
                {
                    player2 = other.gameObject;
                    Invoke("ResetearPlayer2", 2f);
                }


                    // The ship is added before damage is applied, so later frames in the same stay
                    // are skipped until the timed reset.
                    burnedPlayers.Add(other.gameObject);
                otherHP.ReceivingDamage(Damage);
            }

        }
    }

    /// <summary>
    /// Called by Invoke two seconds after player one was hit. It lifts that ship's cooldown.
    /// </summary>
    void ResetearPlayer()
    {
        if(burnedPlayers.Contains(player1))
        {
            burnedPlayers.Remove(player1);
        }
    }

    void ResetearPlayer2()
    {
        if(burnedPlayers.Contains(player2))
        {
            burnedPlayers.Remove(player2);
        }
     
    }

    /// <summary>
    /// Leaving ends the cooldown early, so re-entering causes an immediate hit.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if(burnedPlayers.Contains(other.gameObject))
        {
            burnedPlayers.Remove(other.gameObject);
        }
    }

    private void OnDisable()
    {
        // If enemyBurned was set, the fire-damage sound flag at index 2 is cleared and the fire
        // sound is stopped.
        if(enemyBurned)
        {
            MasterAudio.AudioResources.FireDamaging[2] = false;
            MasterAudio.AudioResources.StopFireDamage();
            enemyBurned = false;
        }
        burnedPlayers.Clear();
    }
}

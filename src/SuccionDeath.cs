/*
 * Swallows players who touch this trigger without a shield. Each captured ship is pulled to the
 * mouth while it shrinks. It is then teleported to an away position, hit for 3 damage, restored to
 * normal scale and freed to be caught again. Player id 0 and 1 are tracked separately. When told
 * to switch off, it waits until no capture is in progress before deactivating.
 */
using System.Collections.Generic;
using UnityEngine;

public class SuccionDeath : MonoBehaviour
{
    public Vector3 minScale;
    public Vector3 awayPos;
    public Vector3 awayPosp2;
    public Vector3 normalScale;
    public List<GameObject> burnedPlayers;
    public bool comprimirP1;
    public bool comprimirP2;
    public GameObject player1;
    public GameObject player2;
    public bool killedp1;
    public bool killedp2;
    public float compressionSpeed;
    public Transform mouthPos;
    public float speedGo;
    public bool off;

    void Update()
    {
        if (comprimirP1)
        {
            player1.transform.position = Vector3.MoveTowards(player1.transform.position, mouthPos.position, speedGo * Time.deltaTime);

            // The scale shrinks by compressionSpeed per second on each axis. For example, from
            // scale 1 at speed 2, x drops below 0.1 after about 0.45 s.
            player1.transform.localScale = player1.transform.localScale - new Vector3(compressionSpeed * Time.deltaTime, compressionSpeed * Time.deltaTime, compressionSpeed * Time.deltaTime);
            if (player1.transform.localScale.x < 0.1f)
            {
                player1.transform.localScale = minScale;
                comprimirP1 = false;
                Killp1();
            }
        }

        if (comprimirP2)
        {
            player2.transform.position = Vector3.MoveTowards(player2.transform.position, mouthPos.position, speedGo * Time.deltaTime);

            player2.transform.localScale = player2.transform.localScale - new Vector3(compressionSpeed * Time.deltaTime, compressionSpeed * Time.deltaTime, compressionSpeed * Time.deltaTime);
            if (player2.transform.localScale.x < 0.1f)
            {
                player2.transform.localScale = minScale;
                comprimirP2 = false;
                Killp2();
            }
        }


        // off is set from outside, as SuccionHitbox does. Deactivation waits until both captures
        // have finished, so no player is left shrunken.
        if (off)
        {
            if (!comprimirP1 && !comprimirP2)
            {
                gameObject.SetActive(false);
            }
        }
    }


    private void OnTriggerStay(Collider other)
    {
    
        if (other.tag == "Player")
        {
            // burnedPlayers keeps a ship from being captured again while its capture is still
            // running. The ship must have both ShipHealth and PlayerShipMovement.
            if (!other.GetComponent<ShipHealth>().shieldOn && !burnedPlayers.Contains(other.gameObject))
            {
                burnedPlayers.Add(other.gameObject);

                if (other.GetComponent<PlayerShipMovement>().playerId == 0)
                {
                    player1 = other.gameObject;
                    comprimirP1 = true;
                }

                if (other.GetComponent<PlayerShipMovement>().playerId == 1)
                {
                    player2 = other.gameObject;
                    comprimirP2 = true;
                }
            }
        }

       
    }

    /// <summary>
    /// The 3 damage goes through ReceivingDamage, so it has no effect if that ship's shield is on
    /// by then.
    /// </summary>
    void Killp1()
    {
        player1.transform.position = awayPos;
        player1.GetComponent<ShipHealth>().ReceivingDamage(3);
        player1.transform.localScale = normalScale;
        burnedPlayers.Remove(player1);
        player1 = null;
    }

    void Killp2()
    {
        player2.transform.position = awayPosp2;
        player2.GetComponent<ShipHealth>().ReceivingDamage(3);
        player2.transform.localScale = normalScale;
        burnedPlayers.Remove(player2);
        player2 = null;
    }
}

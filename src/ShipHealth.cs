/*
 * Tracks a ship's health and applies hits through ReceivingDamage. On reaching zero it runs death
 * handling chosen by independent flags: player, enemy ship or asteroid. More than one of these can
 * apply to the same object.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipHealth : MonoBehaviour
{
    public bool isDead;
    public float currentHealth;

    public bool shieldOn;

    public bool notShip;

    public bool playerShip;
    public PlayerShipDamage playerDmgScript;
    public PlayerShipData dataScript;

    public bool isEnemyShip;
    public BoxCollider bc;
    public ParticleSystem explotionFx;
    public List<AudioClip> explotionClips;
    public AudioSource explotionSound;
    public GameObject childModel;
    public OvniMovement moveScript;
    public SelfDeactivate deactivateScript;
    public string trashPartsTag;

    public bool imAsteroid;
    public AsteroidMovement moveScriptAsteroid;

    /// <summary>
    /// A hit is ignored entirely while shieldOn is true. Health can go below zero.
    /// </summary>
    public void ReceivingDamage(float damage)
    {
        if(!shieldOn)
        {
            currentHealth -= damage;

            if(!notShip)
            {
                MasterAudio.AudioResources.PlayNormalMetalImpact();
            }

            if (playerShip)
            {
                playerDmgScript.CheckShipStats();
                dataScript.RefreshLifePoints();
            }

            if (currentHealth <= 0)
            {
                isDead = true;

                // A dead player ship turns its shield on, so every later hit is ignored. It also
                // marks its movement script as dead.
                if(playerShip)
                {
                    shieldOn = true;
                    GetComponent<PlayerShipMovement>().isDead = true;
                }

                // An enemy ship stops colliding, plays an explosion, hides its model, halts, and
                // enables its self-deactivation. Random.Range with ints excludes the top value, so
                // any clip in the list can be picked, and the list must not be empty.
                if(isEnemyShip)
                {
                    bc.enabled = false;
                    explotionFx.Play();
                    explotionSound.clip = explotionClips[Random.Range(0, explotionClips.Count)];
                    explotionSound.Play();
                    childModel.SetActive(false);
                    moveScript.speed = 0;
                    deactivateScript.enabled = true;
                    GameObject trashPart = ObjectPooler.SharedInstance.GetPooledObject(trashPartsTag);
                    if (trashPart != null)
                    {
                        trashPart.transform.position = transform.position;
                        trashPart.SetActive(true);
                    }

                }
                if(imAsteroid)
                {
                    moveScriptAsteroid.DestroyBall();
                }
            }
                

        }
          
    }
}

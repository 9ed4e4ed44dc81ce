/*
 * Serves the watcher's animation and death events: it clears the attack flag, fires the first
 * inactive bullet from its own list at the spawner, and plays death effects by damage type.
 * DeathWatch runs the full death through WatcherMovement and sets deadCounter to 1, which keeps
 * AutoKillOnlySound from playing the death clip again; DeathWatchAuto only disables the collider
 * and plays the effect.
 */
using System.Collections.Generic;
using UnityEngine;

//This scrip works only to place the bullets active or disactive.
//Also to trigger the death more effects for the watcher eye.
public class WatcherAssistant : MonoBehaviour
{
    public WatcherMovement moveScript;
    public List<GameObject> myBullets;
    public Transform spawner;
    public BoxCollider bc;
    public ParticleSystem fireFx;
    public ParticleSystem lightningFx;

    public AudioSource attackSound;
    public AudioSource deadSound;

    public AudioSource fireSound;

    public AudioSource lightSound;


    public void ResetAttack()
    {
        moveScript.anim.SetBool("attack", false);
    }

    public void ShootAttack()
    {
        attackSound.Play();

        // The attack sound has already played, so when every bullet is active the shot is silent
        // of bullets but not of sound.
        for (int i = 0; i < myBullets.Count; i++)
        {
            if (myBullets[i].activeInHierarchy == false)
            {
                myBullets[i].transform.position = spawner.position;
                // Unparenting lets the bullet travel on its own instead of following the watcher's
                // movement.
                myBullets[i].transform.parent = null;
                myBullets[i].SetActive(true);

                return;
            }
        }
    }

    public void DeathWatch(string typeOfDeath)
    {
        moveScript.DeathWatcher();
        bc.enabled = false;

        if (typeOfDeath == "Fire")
        {
            fireFx.Play();
            fireSound.Play();
        }

        if (typeOfDeath == "SmallLaser" || typeOfDeath == "BigLaser")
        {
            lightningFx.Play();
            lightSound.Play();
        }

        deadSound.Play();

        moveScript.deadCounter = 1;
    }


    public void DeathWatchAuto(string typeOfDeath) // is automatic calls by the weakness script
    {
        bc.enabled = false;

        if (typeOfDeath == "Fire")
        {
            fireFx.Play();
            fireSound.Play();
        }

        if (typeOfDeath == "SmallLaser" || typeOfDeath == "BigLaser")
        {
            lightningFx.Play();
            lightSound.Play();
        }
    }
}

/*
 * Runs a timed destruction sequence for a wall. Fire effects and sound start first, and one second
 * later every listed DissolveSphere is enabled and begins dissolving. After timerOff more seconds
 * the heart, back wall, nests, vines and, if killFrontWalls is set, the front walls are hidden.
 * Fire stops half a second later, and two seconds after that the next-room script is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DissolveManaggerWall : MonoBehaviour
{
    public List<DissolveSphere> dissolveWallScripts;

    public GameObject hearth;
    public GameObject backWall;
    public List<GameObject> bottomNests;
    public List<GameObject> heartVines;

    public float timerOff;
    public List<ParticleSystem> fireFx;
    public AudioSource fireSound;
    public PlayerGoNextRoom nextRoomScript;

    public List<GameObject> frontWalls;
    public bool killFrontWalls;


    /// <summary>
    /// Starts the coroutine by its string name, so renaming DestroyTheWall breaks this call; each
    /// call starts another independent run.
    /// </summary>
    public void DestroyedWall(){
        StartCoroutine("DestroyTheWall");
    }
    IEnumerator DestroyTheWall()
    {
        foreach (var item in fireFx)
        {
            item.Play();
        }
        fireSound.Play();

        yield return new WaitForSeconds(1f);
        
        foreach (var item in dissolveWallScripts)
        {
            item.enabled = true;
            item.StartMatDissolve();
        }
        // With timerOff at 2, objects hide at 3 s, fire stops at 3.5 s and the next room is
        // enabled at 5.5 s.
        yield return new WaitForSeconds(timerOff);
        hearth.SetActive(false);
        backWall.SetActive(false);

        foreach (var item in bottomNests)
        {
            item.SetActive(false);
        }
        foreach (var item in heartVines)
        {
            item.SetActive(false);
        }
        if(killFrontWalls)
        {
            foreach (var item in frontWalls)
            {
                item.SetActive(false);
            }
        }
        

        yield return new WaitForSeconds(.5f);

        foreach (var item in fireFx)
        {
            item.Stop();
        }
        fireSound.Stop();

        yield return new WaitForSeconds(2f);
        nextRoomScript.enabled = true; 
    }
}

/*
 * Relays calls to the bike's other components. It toggles the BoxCollider hitbox, passes deaths to
 * BikePlayerDeath while disabling the collider, and forwards the three camera-mode switches to
 * PlayerMoveBike. It also offers a coroutine that shows the player-number canvas for timeCanvasOff
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class playerBikeHitbox : MonoBehaviour
{
    public int playerId;
    public PlayerMoveBike moveScript;
    public BikePlayerDeath deathScript;
    public BoxCollider bc;
    public GameObject rider;
    public GameObject bike;
    public bool crashedWall;

    public PlayerData dataScript; 
    public GameObject master;

    public GameObject canvasPlayerNumber;
    public float timeCanvasOff;
      
    public void HitboxOff()
    {
        bc.enabled = false;
    }

    public void HitboxOn()
    {
        bc.enabled = true;
    }

    public void DeathInfo(string typeOfDeath)
    {
        deathScript.Death(typeOfDeath);
        bc.enabled = false;
    }

    public void BikerReceiveInfoFromBoss()
    {
        moveScript.PlayerReceiveInfo();
    }

    public void BikerReceiveInfo2()
    {
        moveScript.PlayerReceiveInfo2();
    }

    public void bikerReceiveInformation3()
    {
        moveScript.PlayerReceiveInfo3();
    }

    /// <summary>
    /// Must be started with StartCoroutine; calling it directly only creates the iterator and runs
    /// none of its body.
    /// </summary>
    public IEnumerator ShowPlayerNumber()
    {
       canvasPlayerNumber.SetActive(true);
       yield return new WaitForSeconds(timeCanvasOff);
       canvasPlayerNumber.SetActive(false);
    }
}

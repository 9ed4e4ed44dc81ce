/*
 * Sends a respawn index to every object tagged "Player" through its PlayerFadeRespawn component,
 * and retries every half second while none are found.
 */
using System.Collections.Generic; 
using UnityEngine;

public class ChangeRespawnPositionFixed : MonoBehaviour
{

    public List<GameObject> CurrentPlayers = new List<GameObject>();
    public List<PlayerFadeRespawn> plRespawnScripts;

    public int numOfRespawnCheck;
    

    public void UpdatePlayersRespawnPos(int numOfRespawn)
    {
        plRespawnScripts.Clear();
        CurrentPlayers.Clear();

        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
        // Kept so that CheckAgain can repeat the call with the same index.
        numOfRespawnCheck = numOfRespawn;

        if (CurrentPlayers.Count > 0)
        {
            foreach (GameObject pl in CurrentPlayers)
            {
                plRespawnScripts.Add(pl.GetComponent<PlayerFadeRespawn>());
            }

            foreach (PlayerFadeRespawn fadeScript in plRespawnScripts)
            {
                fadeScript.numOfRespawnPosition = numOfRespawn;
            }
        }

        // When no player is found, Invoke schedules CheckAgain, which calls this method again. The
        // retries stop once at least one player exists.
        if(CurrentPlayers.Count < 1)
        {
            Invoke("CheckAgain", 0.5f);
        }
    }

    void CheckAgain()
    {
        UpdatePlayersRespawnPos(numOfRespawnCheck);
    }
}

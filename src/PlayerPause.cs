/*
 * Lets each player pause a stage scene with Start. A press is accepted only when that player is
 * neither game over nor on a continue screen and the previous press has been released; it pauses
 * the game, tells the pause menu which player opened it and activates it, then disables every
 * listed PlayerPause so no one can pause again until a menu re-enables them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;

public class PlayerPause : MonoBehaviour
{
    public int playerId;
    Player player;
    public SettingsGamemanagger gmScript;
    public bool pressedStart;
    public bool pressedStartp2;
    public List<PlayerPause> pauseScripts;
    public GameObject pauseMenu;

    private void Start()
    {
        player = ReInput.players.GetPlayer(playerId);
    }

    private void Update()
    {
        // Scenes whose name does not begin with "Stage" ignore the Start button entirely.
        if(SceneManager.GetActiveScene().name.StartsWith("Stage"))
        {
            // Releasing Start re-arms the latch.
            if (player.GetButtonUp("Start") && playerId == 0)
            {
                pressedStart = false;
            }
            if (playerId == 0 && !gmScript.p1GameOver && !pressedStart && !gmScript.p1OnContinue && !SettingsGamemanagger.Instance.p1OnContinueMenu && player.GetButtonDown("Start"))
            {

                pressedStart = true;
                SettingsGamemanagger.Instance.PauseGame();
                // Set before SetActive so PauseMenu's OnEnable fetches this player.
                pauseMenu.GetComponent<PauseMenu>().playerId = 0;
                pauseMenu.SetActive(true);
                foreach (PlayerPause script in pauseScripts)
                {
                    script.enabled = false;
                }
                
            }
            if (player.GetButtonUp("Start") && playerId == 1)
            {
                pressedStartp2 = false;
            }
            if (playerId == 1 && !gmScript.p2GameOver && !pressedStartp2 && !gmScript.p2OnContinue && !SettingsGamemanagger.Instance.p2OnContinueMenu && player.GetButtonDown("Start"))
            {

                pressedStartp2 = true;
                SettingsGamemanagger.Instance.PauseGame();
                pauseMenu.GetComponent<PauseMenu>().playerId = 1;
                pauseMenu.SetActive(true);
                foreach (PlayerPause script in pauseScripts)
                {
                    script.enabled = false;
                }

            }
        }
        
    }



}

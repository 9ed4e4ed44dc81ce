/*
 * Waits while the controls-mapper canvas held by the settings singleton is open, then unpauses the
 * game, clears the Start latches on every listed PlayerPause, re-enables them and disables itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class PauseMenuAssistant : MonoBehaviour
{
    public GameObject canvasObj;
    public List<PlayerPause> pauseScripts;


    private void OnEnable()
    {
        canvasObj = SettingsGamemanagger.Instance.newChildMapper;
    }

    private void Update()
    {
        if(!canvasObj.activeInHierarchy)
        {
            SettingsGamemanagger.Instance.UnPauseGame();
            foreach (PlayerPause script in pauseScripts)
            {
                script.pressedStart = false;
                script.pressedStartp2 = false;
                script.enabled = true;
            }
            enabled = false;
        }
    }
}

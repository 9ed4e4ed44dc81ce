/*
 * Coordinates weapon selection after a stage is chosen. Start shows player 1's menu and shows
 * player 2's only while player 2 is still in the game; otherwise it marks player 2 ready. Once
 * both ready flags are true, Update starts the selection menu's ChangeSceneee coroutine, hides off
 * and plays the proceed sound.
 */
using UnityEngine;

public class StoryModeSelectWeapon : MonoBehaviour
{
    public StoryModeSelectionMenu scriptLoadLevel;
    public int levelSelected;
    public GameObject player1wpnMenu;
    public GameObject player2wpnMenu;
    public bool player1Ready;
    public bool player2Ready;
    public bool changeLevel;
    public GameObject off;
    public AudioSource selectedSound;
    public AudioSource proceedSound;

    private void Start()
    {
        levelSelected = scriptLoadLevel.currentOption;
        player1wpnMenu.SetActive(true);

        if(!SettingsGamemanagger.Instance.p2GameOver)
        {
            player2wpnMenu.SetActive(true);
        }

        if(SettingsGamemanagger.Instance.p2GameOver)
        {
            player2Ready = true;
        }
    }

    private void Update()
    {
        // changeLevel latches so the scene change starts only once.
        if(!changeLevel && player1Ready && player2Ready)
        {
            changeLevel = true;
            // Started on the selection menu, so it loads that menu's chosen level from
            // levelToLoad.
            scriptLoadLevel.StartCoroutine("ChangeSceneee");
            off.SetActive(false);

            proceedSound.Play();
        }
    }

    public void playSelectedSound()
    {
        // The select sound is skipped once both players are ready.
        if(!player1Ready || !player2Ready)
        {
            selectedSound.Play();
        }
        
    }
}

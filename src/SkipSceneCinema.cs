/*
 * Lets a Rewired player skip a cutscene. Start gets the player for playerId, and after
 * timeCanSkip, ActivateControls shows a skip prompt chosen by controller type and language and
 * enables skipping. A press of UISubmit or Jump then calls the skip method of each scene script
 * whose flag is set and disables further skips. In the ending scene, it also starts lowering the
 * mixer's master volume each frame.
 */
using Rewired;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class SkipSceneCinema : MonoBehaviour
{
    public int playerId;
    private Player player; // The Rewired Player
    public bool canSkip;
    public float timeCanSkip;
    public List <GameObject> SkipObj;


    [Header("pre Stage 1 Settings --------")]
    public bool preStage1Scene;
    public Helicoptero3d preScene1ManaggerScript;

    [Header("pre Stage 2 Settings --------")]
    public bool preStage2Scene;
    public PreStage2 preScene2ManaggerScript;


    [Header("pre Stage 3 and 4 Settings --------")]
    public bool preStage3Scene;
    public PreStage3 preScene3ManaggerScript;

    [Header("pre Stage 5 Settings --------")]
    public bool preStage5Scene;
    public Prestage5 preScene5ManaggerScript;


    [Header("pre Stage 6 Settings --------")]
    public bool preStage6Scene;
    public PreStage6 preScene6ManaggerScript;

    [Header("pre Stage 8 Settings --------")]
    public bool preStage8Scene;
    public PreStage8 preScene8ManaggerScript;

    [Header("Ending Settings --------")]
    public bool endingScene;
    public Helicoptero3d endingManaggerScript;
    public AudioMixer masterMixer;
    public float currentMasterVol;
    public float fadeSoundSpeed;
    public float normalMasterVol;
    public bool fadeOutSound;

    void Start()
    {
        player = ReInput.players.GetPlayer(playerId);

        Invoke("ActivateControls",timeCanSkip);
    }
   
    void Update()
    {
        if (canSkip == true)
        {
            // Passes when either UISubmit or Jump was pressed this frame.
            if (player.GetButtonDown("UISubmit") || (!player.GetButtonDown("UISubmit") && player.GetButtonDown("Jump")))
            {
                // Every flag is checked, so several set flags all fire on one press; each one
                // clears canSkip, which blocks a second skip.
                if(preStage1Scene == true)
                {
                    preScene1ManaggerScript.TimeChange();
                    canSkip = false;
                }
                if (preStage2Scene == true)
                {
                    preScene2ManaggerScript.ChangeStage2();
                    canSkip = false;
                }
                if (preStage3Scene == true)
                {
                    preScene3ManaggerScript.StartFade();
                    canSkip = false;
                }

                if (preStage5Scene == true)
                {
                    preScene5ManaggerScript.StartFade();
                    canSkip = false;
                }

                if (preStage6Scene == true)
                {
                    preScene6ManaggerScript.StartFade();
                    canSkip = false;
                }

                if(preStage8Scene == true)
                {
                    preScene8ManaggerScript.StartFade();
                    canSkip = false;
                }

                if(endingScene == true)
                {
                    endingManaggerScript.TimeChange();
                    fadeOutSound = true;
                    canSkip = false;
                }

            }
        }

        if(endingScene == true)
        {
            if(fadeOutSound == true)
            {
                // Falls by fadeSoundSpeed per second; for example, starting at 0 with a speed of
                // 20, the mixer value is -40 after two seconds.
                currentMasterVol -= fadeSoundSpeed * Time.deltaTime;
                SetMusicLvl(currentMasterVol);
            }
        }
    }

    public void SetMusicLvl(float musicLvl)
    {
        // Writes to the mixer's exposed parameter named MasterVol.
        masterMixer.SetFloat("MasterVol", musicLvl);
    }

    void ActivateControls()
    {
        // Prompt indices are 0 for PS4 Spanish, 1 for PS4 English, 2 for Xbox Spanish and 3 for
        // Xbox English; any other combination shows no prompt, but skipping is still enabled.
        if (SettingsGamemanagger.Instance.typeOfControlImages == "ps4")
        {
            if(SettingsGamemanagger.Instance.lenguage == "spanish")
            {
                SkipObj[0].SetActive(true);
            }
            if (SettingsGamemanagger.Instance.lenguage == "english")
            {
                SkipObj[1].SetActive(true);
            }
        }

        if (SettingsGamemanagger.Instance.typeOfControlImages == "xbox")
        {
            if (SettingsGamemanagger.Instance.lenguage == "spanish")
            {
                SkipObj[2].SetActive(true);
            }
            if (SettingsGamemanagger.Instance.lenguage == "english")
            {
                SkipObj[3].SetActive(true);
            }
        }

        canSkip = true;
    }
}
